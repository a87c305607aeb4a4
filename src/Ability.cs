/*
 * Base asset for a hero ability: its book cost, icon and cooldown, and two ways to fire it.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Ability : ScriptableObject
{
    public int BookCost;
    public Sprite AbilitySprite;

    public float AbilityCooldown = 1f;

    public abstract void Initialize(GameObject obj);

    public abstract void TriggerAbility(int btn);

    public abstract void TriggerAbility_NoBtn();
}
