/*
 * Asset for an area rain ability: Initialize copies damage or healing, amount, duration and
 * casting time onto the unit's Rain_Ability, and the triggers cast the spell there.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Ability/Rain")]
public class Ability_Rain : Ability
{
    Rain_Ability rnAbl;
    Hero heror;
    public int Amount;
    public int Damage;
    public float Durration;
    public int ManaCost;
    public bool isHealing;
    public bool hasCastingTime;
    public float CastingTime;
    public GameObject Rain;
    public GameObject castingPs;


    public override void Initialize(GameObject obj)
    {

        rnAbl = obj.GetComponent<Rain_Ability>();

        rnAbl.Amount = Amount;
        rnAbl.Dmg = Damage;
        rnAbl.manaCost = ManaCost;
        rnAbl.isHealingSpell = isHealing;
        rnAbl.RainGameObject = Rain;
        rnAbl.TimeItRains = Durration;
        rnAbl.hasCastTime = hasCastingTime;
        rnAbl.CastTime = CastingTime;
        // This runs only after every field above has been copied onto the component.
        rnAbl.WhatTeamStart();
        heror = obj.GetComponent<Hero>();
        if (heror != null)
        {
            heror.Casting_Ps = castingPs;
        }
    }
    public override void TriggerAbility(int btn)
    {
        // hasCasted is reset only on the button path; TriggerAbility_NoBtn casts without clearing
        // it or setting whatBtn.
        rnAbl.hasCasted = false;
        rnAbl.whatBtn = btn;
        rnAbl.CastSpell();
    }
    public override void TriggerAbility_NoBtn()
    {
        rnAbl.CastSpell();
    }
    
}
