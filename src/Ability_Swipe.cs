/*
 * Asset for a sweeping strike: Initialize copies the amount, angle, sweep time, hit effect and
 * casting time onto the unit's Swipe_Ability, and the triggers call CastSwipe on it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Ability/Swipe")]
public class Ability_Swipe : Ability
{
    Swipe_Ability swipAbl;
    Hero heror;
    public int Amount;
    public int ManaCost;

    public bool hasHitEffect;
    public bool isHealing;

    public bool hasCastingTime;
    public float CastingTime;
    /// SWIPEY VARIBLES
    
    public float Angle;
    public float TimeToSwipe;
    public GameObject SwipeGo;
    public GameObject castingPs;



    public override void Initialize(GameObject obj)
    {

        swipAbl = obj.GetComponent<Swipe_Ability>();

        swipAbl.Amount = Amount;
        swipAbl.manaCost = ManaCost;
        swipAbl.hasExplo = hasHitEffect;
        swipAbl.isHealS = isHealing;
        // TimeToSwipe and Angle go to _OverTime and _ToAngle, so the inspector names differ from
        // the component's field names.
        swipAbl._OverTime = TimeToSwipe;
        swipAbl._ToAngle = Angle;
        swipAbl.Swiper = SwipeGo;
        swipAbl.hasCastTime = hasCastingTime;
        swipAbl.CastTime = CastingTime;
        heror = obj.GetComponent<Hero>();
        if (heror != null)
        {
            heror.Casting_Ps = castingPs;
        }
    }
    public override void TriggerAbility(int btn)
    {
        // Clearing hasCasted and setting whatBtn happen only on the button path, before CastSwipe
        // runs.
        swipAbl.hasCasted = false;
        swipAbl.whatBtn = btn;
        swipAbl.CastSwipe();
    }
    public override void TriggerAbility_NoBtn()
    {
        swipAbl.CastSwipe();

    }
}
