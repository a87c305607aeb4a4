/*
 * Asset for a buff ability: Initialize copies its modifiers, mana cost and duration onto the
 * unit's Buff_Ability component, and the trigger methods then cast the buff through that cached
 * component.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Ability/Buff")]
public class Ability_Buff : Ability
{
    public enum BuffType { Healing, Defence, Offence, Movement};
    Buff_Ability buffAbl;
    public int Damage_Modifier;
    public int AttackSpeed_Modifier;
    [Space]
    public int Armor_Modifier;
    public int RegenAmount_Modifier;
    public int RegenTime_Modifier;
    public int ManaCost;
    public float Duration;
    public BuffType Buff;

    /// <summary>
    /// This must run before either trigger, since both use the component found here, and the unit
    /// must carry a Buff_Ability.
    /// </summary>
    public override void Initialize(GameObject obj)
    {
        buffAbl = obj.GetComponent<Buff_Ability>();
        buffAbl.dmgModifier = Damage_Modifier;
        buffAbl.atkSpdModifier = AttackSpeed_Modifier;
        buffAbl.armModifier = Armor_Modifier;
        buffAbl.regAmModifier = RegenAmount_Modifier;
        buffAbl.regTiModifier = RegenTime_Modifier;
        buffAbl.manaCost = ManaCost;
        buffAbl.Durr = Duration;
        
        // The two BuffType enums are separate types, so each value is mapped by name; a value with
        // no case leaves ChoosenBuff as it was.
        switch (Buff)
        {
            case BuffType.Healing:

                buffAbl.ChoosenBuff = Buff_Ability.BuffType.Healing;

                break;
            case BuffType.Defence:

                buffAbl.ChoosenBuff = Buff_Ability.BuffType.Defence;

                break;
            case BuffType.Offence:

                buffAbl.ChoosenBuff = Buff_Ability.BuffType.Offence;

                break;
            case BuffType.Movement:

                buffAbl.ChoosenBuff = Buff_Ability.BuffType.Movement;

                break;
        }

    }

    public override void TriggerAbility(int btn)
    {
        buffAbl.whatBtn = btn;
        buffAbl.CastBuff();

    }
    public override void TriggerAbility_NoBtn()
    {
        buffAbl.CastBuff();
    }
}
