/*
 * Copies an ability asset's inspector values onto the Target_Ability component of the object
 * passed to Initialize. When that object has a Hero, it also hands the Hero the casting particle
 * object. Both trigger methods then call CastSpell on the stored component, so Initialize must run
 * before either trigger or trgAbl is still null.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Ability/Target")]
public class Ability_Target : Ability
{
    Target_Ability trgAbl;
    Hero heror;

    public int Amount;
    public int ManaCost;
    public float ProjectileSpeed;
    public bool isHealing;

    public bool hasHitEffect;
    public bool hasCastingTime;
    public float CastingTime;
    public GameObject projectile;
    public GameObject castingPs;

    public override void Initialize(GameObject obj)
    {
        trgAbl = obj.GetComponent<Target_Ability>();
        trgAbl.Amount = Amount;
        trgAbl.prjSpd = ProjectileSpeed;
        trgAbl.manaCost = ManaCost;
        trgAbl.isHealingSpell = isHealing;
        trgAbl.Projectile = projectile;
        trgAbl.hasExplo = hasHitEffect;

        trgAbl.hasCastTime = hasCastingTime;
        trgAbl.CastTime = CastingTime;

        heror = obj.GetComponent<Hero>();
        if (heror != null)
        {
            heror.Casting_Ps = castingPs;
        }
    }

    public override void TriggerAbility(int btn)
    {
        // Only the button path clears hasCasted before casting; TriggerAbility_NoBtn leaves it as
        // it is.
        trgAbl.hasCasted = false;
        trgAbl.whatBtn = btn;
        trgAbl.CastSpell();
    }

    public override void TriggerAbility_NoBtn()
    {
        trgAbl.CastSpell();
    }
}
