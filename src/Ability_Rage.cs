/*
 * Asset for a rage ability: Initialize copies damage, attack speed, mana cost and duration onto
 * the unit's Rage_Ability, and the triggers fire the rage through that component.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Ability/Rage")]
public class Ability_Rage : Ability
{
    Rage_Ability RA;
    Hero heror;
    public int DamageModifier;
    public int AttackSpeedModifier;
    public int ManaCost;
    public float Duration;
    public GameObject HandsParticleEffect;

    public override void Initialize(GameObject obj)
    {
        RA = obj.GetComponent<Rage_Ability>();
        RA.dmgModifier = DamageModifier;
        RA.atkSpdModifier = AttackSpeedModifier;
        RA.manaCost = ManaCost;
        RA.Durr = Duration;

        heror = obj.GetComponent<Hero>();
        // Only units with a Hero component get HandsParticleEffect as their casting effect; other
        // units still receive the rage settings.
        if (heror != null )
        {
            heror.Casting_Ps = HandsParticleEffect;
        }
    }
        
    public override void TriggerAbility(int btn)
    {
        RA.whatBtn = btn;
        RA.CastRage();
    }
    public override void TriggerAbility_NoBtn()
    {
        RA.CastRage();
    }
}
