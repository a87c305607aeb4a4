/*
 * Casts an area buff from a hero. CastBuff checks mana and death, initializes the hero's ability
 * for the pressed button locally and on the server, starts that button's cooldown, asks the server
 * to run the buff and spends the mana. On the server, SpellTheBuff stops any cast, applies the
 * buff to allies around the hero, waits Durr seconds and takes the same values off again. It does
 * this through the EffectedUnits and EffectedHealths lists, which Buff fills and DeBuff empties.
 * Only Healing and Offence change anything. On the owning client, Start finds the three ability
 * buttons by tag and the player's Click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Buff_Ability : NetworkBehaviour
{
    Ability abiMemory;

    private Hero HeroRef;
    private Health HealthRef;
    private ThePlayer _playerRef;
    private Unit UnitRef;
    /// <summary>
    /// Filled by ClickRefStart with the Click of the last player in CombatSystem.PlayerList whose
    /// team matches this object's Health team.
    /// </summary>
    public Click ClickRef;

    Transform pos;

    /// <summary>
    /// Reset to Non in Start. Buff and DeBuff each switch on its value at the moment they run, and
    /// Non, Defence and Movement do nothing.
    /// </summary>
    public BuffType ChoosenBuff;

    Ability_BtnScript AbiBtn, AbiBtn2, AbiBtn3;

    /// <summary>
    /// Selects the hero spell CastBuff uses: 1, 2 or 3. Any other value initializes no spell and
    /// starts no cooldown, yet CastBuff still calls CmdBuffSpell and spends mana.
    /// </summary>
    public int whatBtn;

    //General values
    public int TeamBuffAbi;

    //Values
    public int dmgModifier;
    /// <summary>
    /// Together with dmgModifier, passed to RpcBuff_Unit for an Offence buff and to RpcDeBuff_Unit
    /// afterwards. Stat ignores a zero modifier, so 0 leaves that stat untouched.
    /// </summary>
    public int atkSpdModifier;

    public int armModifier;

    /// <summary>
    /// Passed unchanged to Health.RpcBuff_Health and RpcDEBuff_Health for a Healing buff.
    /// </summary>
    public int regAmModifier;
    public int regTiModifier;

    /// <summary>
    /// Seconds between Buff and DeBuff in SpellTheBuff.
    /// </summary>
    public float Durr;

    /// <summary>
    /// Radius of the OverlapSphere in Buff, also drawn as the selection gizmo.
    /// </summary>
    public float range;
    public int manaCost;

    public enum BuffType
    {
        Healing,
        Defence,
        Offence,
        Movement,
        Non,
    }

    /// <summary>
    /// Holds the objects Buff changed so DeBuff can undo exactly those. An object with two matching
    /// colliders is added twice, and later undone twice.
    /// </summary>
    List<Unit> EffectedUnits = new List<Unit>();
    List<Health> EffectedHealths = new List<Health>();

    void Start()
    {
        HealthRef = GetComponent<Health>();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();

        pos = gameObject.transform;

        ChoosenBuff = BuffType.Non;

        // Button and Click lookups happen only on the client with authority over this object.
        if (hasAuthority)
        {
            Invoke("ClickRefStart", 0.5f);

            // The && chain relies on Unity's object-to-bool conversion, so all three tagged
            // objects must exist right now. Otherwise LookForBtn retries every second, starting
            // one second from now.
            if (GameObject.FindGameObjectWithTag("Ability_1") && GameObject.FindGameObjectWithTag("Ability_2") && GameObject.FindGameObjectWithTag("Ability_3") != null)
            {
                AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
            }
            else
            {
                InvokeRepeating("LookForBtn", 1f, 1f);
            }
        }
    }

    void LookForBtn()
    {
        AbiBtn = GameObject.FindGameObjectWithTag("Ability_1")?.GetComponent<Ability_BtnScript>();
        AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2")?.GetComponent<Ability_BtnScript>();
        AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3")?.GetComponent<Ability_BtnScript>();

        // Polling stops once all three buttons are found. A tagged object without
        // Ability_BtnScript yields null and keeps the polling running.
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null)
        {
            CancelInvoke("LookForBtn");
        }
    }

    void ClickRefStart()
    {
        foreach (GameObject play in CombatSystem.PlayerList)
        {
            // Each matching player overwrites ClickRef, so the last match in the list wins.
            if (play.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH)
            {
                ClickRef = play.GetComponent<Click>();
            }
        }

        if (HealthRef.playerRefH != null)
        {
            _playerRef = HealthRef.playerRefH;
        }
    }

    /// <summary>
    /// When Health has no player reference, TeamBuffAbi keeps its previous value.
    /// </summary>
    void WhatTeamStart()
    {
        if (HealthRef.playerRefH != null)
        {
            TeamBuffAbi = HealthRef.TeamH;
        }
    }

    public void CastBuff()
    {
        // Mana is checked here but spent only after the spell, cooldown and CmdBuffSpell calls
        // below.
        if (HeroRef.Cur_Mana >= manaCost && !HealthRef.isDead)
        {
            if (whatBtn == 1)
            {
                SpellOne();
                if (AbiBtn != null)
                {
                    AbiBtn.StartCooldown();
                }
                else
                {
                    // When the button is missing, no cooldown starts for this cast; the lookup
                    // only serves later casts.
                    AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                }
            }
            else if (whatBtn == 2)
            {
                SpellTwo();
                if (AbiBtn2 != null)
                {
                    AbiBtn2.StartCooldown();
                }
                else
                {
                    AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                }
            }
            else if(whatBtn == 3)
            {
                SpellThree();
                if (AbiBtn3 != null)
                {
                    AbiBtn3.StartCooldown();
                }
                else
                {
                    AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
                }
            }
            CmdBuffSpell();
            HeroRef.UseMana(manaCost);
        }
    }

    /// <summary>
    /// Initializes the hero's first spell here and, through CmdSpellOne, again on the server, so
    /// whatever Initialize sets up exists on both sides. SpellTwo and SpellThree do the same for
    /// the other spells.
    /// </summary>
    void SpellOne()
    {
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;
        WhatTeamStart();
        CmdSpellOne();
    }

    void SpellTwo()
    {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;
        WhatTeamStart();
        CmdSpellTwo();
    }

    void SpellThree()
    {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;
        WhatTeamStart();
        CmdSpellThree();
    }

    #region ServerUse
    /// <summary>
    /// Command bodies run on the server, repeating the local setup there.
    /// </summary>
    [Command]
    void CmdSpellOne()
    {
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;
        WhatTeamStart();
    }

    [Command]
    void CmdSpellTwo()
    {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;
        WhatTeamStart();
    }

    [Command]
    void CmdSpellThree()
    {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;
        WhatTeamStart();
    }

    #endregion

    [Command]
    public void CmdBuffSpell()
    {
        Debug.Log("CmdBuffSpell");
        StartCoroutine(SpellTheBuff());
    }

    /// <summary>
    /// Runs on the server: stops the hero's cast through Unit, applies the buff, waits Durr
    /// seconds, then removes it. Example: Offence with dmgModifier 5 adds 5 to each allied Unit's
    /// attack damage modifiers and, Durr seconds later, removes one 5 again.
    /// </summary>
    IEnumerator SpellTheBuff()
    {
        Debug.Log("SpellTheBuff");
        UnitRef.CmdStopCasting(false);

        Buff();

        yield return new WaitForSeconds(Durr);

        DeBuff();
    }

    void Buff()
    {
        Debug.Log(dmgModifier);
        // Layer mask 256 limits the search to colliders on layer 8.
        Collider[] colls = Physics.OverlapSphere(pos.position, range, 256);
        // One counter serves both loops, which works because only one case runs.
        int i = 0;

        switch (ChoosenBuff)
        {
            case BuffType.Healing:
                for (; i < colls.Length; i++)
                {
                    GameObject gaho = colls[i].gameObject;
                    // This local HealthRef hides the field of the same name inside the loop.
                    Health HealthRef = gaho.GetComponent<Health>();
                    // Healing reaches same-team objects but skips buildings. The caster is
                    // included when its own collider is in range.
                    if (HealthRef != null && HealthRef.TeamH == TeamBuffAbi && !HealthRef.isBuilding)
                    {
                        HealthRef.RpcBuff_Health(regAmModifier, regTiModifier);
                        EffectedHealths.Add(HealthRef);
                    }
                }
                break;
            case BuffType.Defence:
                break;
            case BuffType.Offence:
                for (; i < colls.Length; i++)
                {
                    GameObject gao = colls[i].gameObject;
                    Unit UnitRefb = gao.GetComponent<Unit>();
                    // Offence has no building check, only the team test.
                    if (UnitRefb != null && UnitRefb.TeamU == TeamBuffAbi)
                    {
                        UnitRefb.RpcBuff_Unit(dmgModifier, atkSpdModifier);
                        EffectedUnits.Add(UnitRefb);
                    }
                }
                break;
            case BuffType.Movement:
                break;
            case BuffType.Non:
                break;
            default:
                break;
        }
    }

    void DeBuff()
    {
        switch (ChoosenBuff)
        {
            case BuffType.Healing:
                foreach (Health heapp in EffectedHealths)
                {
                    // Objects destroyed during the buff compare equal to null and are skipped.
                    if (heapp != null)
                    {
                        heapp.RpcDEBuff_Health(regAmModifier, regTiModifier);
                    }
                }
                // Emptying the list after undoing keeps the next cast from undoing these objects
                // again.
                EffectedHealths.Clear();
                break;
            case BuffType.Defence:
                break;
            case BuffType.Offence:
                foreach (Unit UnitRef in EffectedUnits)
                {
                    if (UnitRef != null)
                    {
                        UnitRef.RpcDeBuff_Unit(dmgModifier, atkSpdModifier);
                    }
                }
                EffectedUnits.Clear();
                break;
            case BuffType.Movement:
                break;
            case BuffType.Non:
                break;
            default:
                break;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
