/*
 * Runs a networked hero's mana, experience, levels, casting-hand particles and ability slots using
 * Unity's legacy networking. The owning client sets up mana regeneration and the UI in Start and
 * tracks XP itself. It asks the server to level up through a Command, and the server relays the
 * change by ClientRpc so every client applies the same stat increases. Casting effects and
 * spell-slot changes take the same Command-to-ClientRpc route, with effectList shared between
 * spawning and clearing. frStart records that mana setup has run, so OnEnable restarts
 * regeneration only after setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Hero : NetworkBehaviour
{
    public int max_Mana;
    public int Cur_Mana { get; private set; }
    public int Level { get; private set; }
    public int CurrentXP { get; private set; }

    [HideInInspector] public Ability_BtnScript AbiBtn_1;
    [HideInInspector] public Ability_BtnScript AbiBtn_2;
    [HideInInspector] public Ability_BtnScript AbiBtn_3;
    public List<Ability> HeroAbilityList = new List<Ability>();

    public Ability SpellOne;
    public Ability SpellTwo;
    public Ability SpellThree;

    public Transform[] Casting_Hands;
    public GameObject DingEffect;
    public GameObject Casting_Ps;

    public Stat manaRegenTime;
    public Stat manaRegenAmount;

    /// <summary>
    /// Seconds between regeneration ticks, set to 100 divided by manaRegenTime's value.
    /// </summary>
    private float mRegenT;

    /// <summary>
    /// XP needed for the next level; each level-up adds 20 to it and resets CurrentXP to 0.
    /// </summary>
    public int RequierdXP;
    private int maxLvl = 10;
    /// <summary>
    /// Cleared when a level-up request is sent, so further GainXp calls send no second request
    /// before the RPC arrives; RpcLevelUp sets it back to true below level 10.
    /// </summary>
    private bool canLvLup = true;
    private bool frStart;

    private Unit unitHero;
    private Health healthHero;
    private Weapon_Hand WeaponRef;
    private OffHandHolder OffHandRef;
    private AbilityUiController Auc;

    private List<GameObject> effectList = new List<GameObject>();

    private void Start()
    {
        Level = 1;

        unitHero = GetComponent<Unit>();
        healthHero = GetComponent<Health>();
        WeaponRef = GetComponentInChildren<Weapon_Hand>();
        OffHandRef = GetComponentInChildren<OffHandHolder>();

        // Every copy caches its components, but only the owning client sets up mana, regeneration
        // and the UI.
        if (!hasAuthority)
        {
            return;
        }

        Cur_Mana = max_Mana;
        // For example, a manaRegenTime value of 20 gives a tick every 5 seconds.
        mRegenT = 100f / manaRegenTime.GetValue();

        StartCoroutine(ManaRegen());

        Auc = GameObject.FindGameObjectWithTag("AUC").GetComponent<AbilityUiController>();
        Auc.AbiUIStart(this);
        GameObject MH = GameObject.FindGameObjectWithTag("Main-Hand").gameObject;
        WeaponRef.StartUI(MH);
        GameObject OH = GameObject.FindGameObjectWithTag("Off-Hand").gameObject;
        OffHandRef.StartUI(OH);

        frStart = true;
    }

    private void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so regeneration is restarted here,
        // but only once setup has given mRegenT a value.
        if (frStart)
            StartCoroutine(ManaRegen());
    }

    public void ForceStart()
    {
        // A second way to run the mana setup; the frStart guard keeps it from running again after
        // Start or an earlier call, which would start a second regeneration loop.
        if (!frStart)
        {
            Cur_Mana = max_Mana;
            mRegenT = 100f / manaRegenTime.GetValue();

            StartCoroutine(ManaRegen());

            GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>().FullHeroUI.SetActive(true);

            frStart = true;
        }
    }

    public void UseMana(int mana)
    {
        Cur_Mana -= mana;
    }

    private IEnumerator ManaRegen()
    {
        // Each tick adds manaRegenAmount, capped at max_Mana, and then starts a new coroutine
        // instead of looping.
        yield return new WaitForSeconds(mRegenT);
        if (Cur_Mana < max_Mana)
        {
            Cur_Mana += manaRegenAmount.GetValue();
            if (Cur_Mana > max_Mana)
            { Cur_Mana = max_Mana; }
        }
        StartCoroutine(ManaRegen());
    }
    public void GainXp(int xp)
    {
        // XP still builds up while canLvLup is false, so it counts toward the check on the next
        // call.
        CurrentXP += xp;
        if (canLvLup)
        {
            if (hasAuthority)
            {
                if (CurrentXP >= RequierdXP && Level < maxLvl)
                {
                    canLvLup = false;
                    CmdLevelUp();
                }
            }
        }
    }

    [Command]
    private void CmdLevelUp()
    {
        // The server only relays the request; Level and the stats change on each client inside
        // RpcLevelUp.
        RpcLevelUp();
        Debug.Log("CmdLevelUp: form " + Level + " to " + (Level + 1));
    }
    [ClientRpc]
    private void RpcLevelUp()
    {
        GameObject dE = Instantiate(DingEffect, transform.position, transform.rotation);
        Destroy(dE.gameObject, 3);

        // Level starts at 1 and only grows here, so case 1 is never reached from a normal
        // level-up.
        Level += 1;
        switch (Level)
        {
            // At level 10 canLvLup stays false, so GainXp sends no more requests. This is the only
            // level that raises both attack speed and attack damage.
            case 10:
                Debug.Log("LevelUP:" + Level);
                canLvLup = false;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackSpeed.AddBaseValue(10);
                unitHero.attackDamage.AddBaseValue(2);

                // Only the owning client adds to the Books count, so the book is counted once
                // rather than on every client.
                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 9:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                // Levels 6 and 9 raise attack speed; levels 2 to 5, 7 and 8 raise attack damage.
                unitHero.attackSpeed.AddBaseValue(10);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 8:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 7:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 6:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackSpeed.AddBaseValue(10);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 5:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 4:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 3:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.RpcTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 2:
                Debug.Log("LevelUP:" + Level);
                canLvLup = true;
                CurrentXP = 0;
                RequierdXP += 20;

                healthHero.max_health += 50;
                healthHero.CmdTakeHeal(50);
                max_Mana += 10;
                Cur_Mana += 10;

                unitHero.attackDamage.AddBaseValue(2);

                if (hasAuthority) { healthHero.playerRefH.Books += 1; }
                break;
            case 1:
                Debug.LogError("LevelUP:" + Level);
                break;
            default:
                Debug.LogError("Incorrect Level:" + Level);
                break;
        }
    }

    [Command]
    public void CmdCastingHandsEffect()
    {
        // Spawns one particle object per hand on the server. It parents the object there and then
        // tells the clients to attach it too.
        foreach (Transform cH in Casting_Hands)
        {
            GameObject CstgPs = Instantiate(Casting_Ps, cH.position, Quaternion.identity);
            NetworkServer.Spawn(CstgPs);
            CstgPs.transform.parent = cH;
            RpcCastPar(CstgPs);
        }
    }
    [ClientRpc]
    private void RpcCastPar(GameObject eft)
    {
        effectList.Add(eft);
        // The hand is chosen by the effect's position in the list modulo the hand count. With two
        // hands, effects 0, 1 and 2 go to hands 0, 1 and 0.
        eft.transform.parent = Casting_Hands[effectList.IndexOf(eft) % Casting_Hands.Length];
        eft.transform.localPosition = Vector3.zero;
        
    }

    [Command]
    public void CmdClearHandEffect()
    {
        RpcClearHandEffect();
    }
    [ClientRpc]
    public void RpcClearHandEffect()
    {
        foreach (GameObject eft in effectList)
        {
            // Each effect is destroyed after a one-second delay, and the list is emptied so the
            // next cast's indices start again at hand 0.
            Destroy(eft, 1);
        }
        effectList.Clear();
    }

    public void DisableBtns()
    {
        // The buttons are assigned from outside and may be missing, so each one is null-checked.
        if (AbiBtn_1 != null)
        { AbiBtn_1.Btn.interactable = false; }
        if (AbiBtn_2 != null)
        { AbiBtn_2.Btn.interactable = false; }
        if (AbiBtn_3 != null)
        { AbiBtn_3.Btn.interactable = false; }
    }
    public void EnableBtns()
    {
        if (AbiBtn_1 != null)
        { AbiBtn_1.Btn.interactable = true; }
        if (AbiBtn_2 != null)
        { AbiBtn_2.Btn.interactable = true; }
        if (AbiBtn_3 != null)
        { AbiBtn_3.Btn.interactable = true; }
    }

    [Command]
    public void CmdChangeAbili(int Spell, int inSpellList)
    {
        // The index is checked on the server because the RPCs index HeroAbilityList directly.
        if (inSpellList < 0 || inSpellList >= HeroAbilityList.Count)
        {
            Debug.LogError("Wrong " + inSpellList + " Nummber");
            return;
        }
        // Spell picks slot 1, 2 or 3; any other value is only logged.
        if (Spell == 1)
        {
            RpcChange_SpellOne(inSpellList);
        }
        else if (Spell == 2)
        {
            RpcChange_SpellTwo(inSpellList);
        }
        else if (Spell == 3)
        {
            RpcChange_SpellThree(inSpellList);
        }
        else
        { Debug.LogError("Wrong " + Spell + " Nummber"); }
    }
    [ClientRpc]
    private void RpcChange_SpellOne(int sp)
    {
        SpellOne = HeroAbilityList[sp];
    }
    [ClientRpc]
    private void RpcChange_SpellTwo(int sp)
    {
        SpellTwo = HeroAbilityList[sp];
    }
    [ClientRpc]
    private void RpcChange_SpellThree(int sp)
    {
        SpellThree = HeroAbilityList[sp];
    }
}
