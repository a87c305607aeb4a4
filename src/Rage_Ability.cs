/*
 * Casts a timed buff on the owning hero. CastRage checks mana and whether the hero is alive. It
 * initializes the hero spell for slot whatBtn locally and through a server command, starts that
 * slot's UI cooldown, asks the server to run RageTimer and spends mana. RageTimer applies
 * dmgModifier and atkSpdModifier, doubles the animation speed and shows a hand effect. After Durr
 * seconds it removes the same modifiers and resets the speed and effect. The owning client finds
 * the three ability buttons by tag, polling once a second until they exist.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;
using System.Collections;

public class Rage_Ability : NetworkBehaviour {

    Ability abiMemory;

    Health HealthRef;
    Hero HeroRef;
    ThePlayer _playerRef;
    Unit UnitRef;
    public Click ClickRef;

    Ability_BtnScript AbiBtn;
    Ability_BtnScript AbiBtn2;
    Ability_BtnScript AbiBtn3;

    public int whatBtn;

    public int dmgModifier;
    public int atkSpdModifier;
    public float Durr;
    public int manaCost;

    void Start()
    {
        HealthRef = GetComponent<Health>();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();

        // Only the owning client looks up UI buttons.
        if (hasAuthority)
        {
            if (GameObject.FindGameObjectWithTag("Ability_1") && GameObject.FindGameObjectWithTag("Ability_2") && GameObject.FindGameObjectWithTag("Ability_3") != null)
            {
                AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
            }
            else
                InvokeRepeating("LookForBtn", 1, 1);
        }
    }

    void LookForBtn()
    {
        AbiBtn = GameObject.FindGameObjectWithTag("Ability_1")?.GetComponent<Ability_BtnScript>();
        AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2")?.GetComponent<Ability_BtnScript>();
        AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3")?.GetComponent<Ability_BtnScript>();
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null)
        {
            CancelInvoke("LookForBtn");
        }
    }

    public void CastRage()
    {
        // This gate covers everything. A whatBtn outside 1 to 3 skips the spell and cooldown but
        // still starts the buff and spends mana.
        if (HeroRef.Cur_Mana >= manaCost && HealthRef.isDead == false)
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
                    // When the button reference is missing, it is fetched here and no cooldown is
                    // started on this cast.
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

            else if (whatBtn == 3)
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
            // The buff is started on the server, and the mana is deducted locally afterward.
            CmdRageInitialize();
            HeroRef.UseMana(manaCost);
        }
    }

    void SpellOne()
    {
        // The spell is initialized locally first, and the Cmd call repeats it on the server so
        // both sides set it up.
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;

        CmdSpellOne();
    }

    void SpellTwo()
    {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;

        CmdSpellTwo();
    }

    void SpellThree()
    {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;

        CmdSpellThree();
    }

    #region SOLO
    [Command]
    void CmdSpellOne()
    {
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;
    }

    [Command]
    void CmdSpellTwo()
    {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;
    }

    [Command]
    void CmdSpellThree()
    {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;
    }
    #endregion SOLO

    [Command]
    public void CmdRageInitialize()
    {
        Debug.Log("CmdBuffSpell");
        // The coroutine runs on the server's instance of this component.
        StartCoroutine(RageTimer());
    }

    IEnumerator RageTimer()
    {
        Rage();
        // For example, with Durr 5 the modifiers stay applied for 5 seconds.
        yield return new WaitForSeconds(Durr);
        CalmDown();
    }

    void Rage()
    {
        CmdRage();
        HeroRef.CmdCastingHandsEffect();
        // The animation plays at double speed during the buff, and CalmDown sets it back to 1.
        UnitRef.CmdChangeAnimSpeed(2f);
    }

    [Command]
    void CmdRage()
    {
        UnitRef.RpcBuff_Unit(dmgModifier,atkSpdModifier);
    }

    void CalmDown()
    {
        CmdCalmDown();
        HeroRef.CmdClearHandEffect();
        UnitRef.CmdChangeAnimSpeed(1f);
    }

    [Command]
    void CmdCalmDown()
    {
        // The same dmgModifier and atkSpdModifier values are passed as in CmdRage, so changing
        // them during Durr makes the removal differ from the buff.
        UnitRef.RpcDeBuff_Unit(dmgModifier,atkSpdModifier);
    }
}
