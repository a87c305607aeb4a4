/*
 * Asset for a summon ability: Initialize hands the summoned unit, its timing, life drain, mana
 * cost and effects to the unit's Summon_Ability, and the triggers call SummonSpell on it.
 */
using UnityEngine;
[CreateAssetMenuAttribute(menuName = "Ability/Summon")]
public class Ability_Summon : Ability
{
    Summon_Ability sumBili;
    Hero heror;

    public int ManaCost;
    public bool hasCastingTime;
    public float CastingTime;
    public float RepeatTime;
    public int LifeDrain;
    public GameObject SummoneUnit;
    public GameObject SummonPs;
    public GameObject castingPs;



    public override void Initialize(GameObject obj)
    {

        sumBili = obj.GetComponent<Summon_Ability>();

        
        sumBili.UnitSummonGo = SummoneUnit;
        sumBili.UnitDurration = RepeatTime;
        sumBili.LifeDrainAmount = LifeDrain;
        sumBili.manaCost = ManaCost;
        sumBili.hasCastTime = hasCastingTime;
        sumBili.CastTime = CastingTime;
        sumBili.SummonEffectPs = SummonPs;
        // WhatTeamStart runs last, after every setting is on the component.
        sumBili.WhatTeamStart();

        heror = obj.GetComponent<Hero>();
        if (heror != null)
        {
            heror.Casting_Ps = castingPs;
        }
    }
    public override void TriggerAbility(int btn)
    {
        // As with the other casting abilities, hasCasted and whatBtn are set only when a button
        // fires the ability.
        sumBili.hasCasted = false;
        sumBili.whatBtn = btn;
        sumBili.SummonSpell();
    }
    public override void TriggerAbility_NoBtn() 
    {
        sumBili.SummonSpell();

    }
}
