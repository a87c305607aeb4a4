/*
 * Lets a hero summon a unit over the network, using the same mana, cooldown and two-step cast-time
 * flow as the other abilities. No target is chosen: the server creates the unit at SpawnPoint and
 * gives authority over it to the owning player's connection. It then sets the unit's team, starts
 * its life drain and shows a spawn effect for three seconds. _playerRef, found by ClickRefStart,
 * and TeamSumAbi, set by WhatTeamStart, must both be ready before the summon.
 */
using UnityEngine.Networking;
using UnityEngine;


public class Summon_Ability : NetworkBehaviour {


    Unit UnitRef;
    Hero HeroRef;
    Health HealthRef;
    ThePlayer _playerRef;
    public Click ClickRef;


    /// <summary>
    /// UnitDurration and LifeDrainAmount go unchanged to Summon_Unit.StartUnitDrainLife.
    /// </summary>
    public float UnitDurration;
    public int LifeDrainAmount;

    Ability abiMemory;

    public int manaCost;

    public float CastTime;
    public bool hasCastTime;

    public Transform SpawnPoint;

    public bool hasCasted;

    Ability_BtnScript AbiBtn;
    Ability_BtnScript AbiBtn2;
    Ability_BtnScript AbiBtn3;

    public int whatBtn;
    /// <summary>
    /// Written only by WhatTeamStart and applied to each summoned unit's Health.
    /// </summary>
    public int TeamSumAbi;
    public GameObject UnitSummonGo;
    public GameObject SummonEffectPs;
    

    private void Start() {

        HealthRef = GetComponent<Health>();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();

        Invoke("ClickRefStart", 0.5f);

        if (hasAuthority) {
            // All three buttons must exist now; otherwise they are searched for once per second.
            if (GameObject.FindGameObjectWithTag("Ability_1") && GameObject.FindGameObjectWithTag("Ability_2") && GameObject.FindGameObjectWithTag("Ability_3") != null) {
                AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
            } else {
                InvokeRepeating("LookForBtn", 1, 1);
            }

        }

    }

    void LookForBtn() {
        AbiBtn = GameObject.FindGameObjectWithTag("Ability_1")?.GetComponent<Ability_BtnScript>();
        AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2")?.GetComponent<Ability_BtnScript>();
        AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3")?.GetComponent<Ability_BtnScript>();

        // Polling continues until all three tags are found.
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null) {

            CancelInvoke("LookForBtn");

        }
    }


    void ClickRefStart() {

        if (hasAuthority) {
            foreach (GameObject PlayLst in CombatSystem.PlayerList) {

                if (PlayLst.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {

                    ClickRef = PlayLst.GetComponent<Click>();
                    
                }

            }
        }

        // _playerRef is the connection owner that CmdSummonSpell grants authority to.
        if ( HealthRef.playerRefH != null ) {
            _playerRef = HealthRef.playerRefH ;
        }
        
    }


    public void WhatTeamStart () {

        if (HealthRef.playerRefH != null) {
            TeamSumAbi = HealthRef.TeamH;

            Debug.Log("Team " + TeamSumAbi);
        }
    }

    void SpellOne() {

        // Initialize runs locally and again on the server, so abiMemory is set on both.
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellOne;
        
        CmdSpellOne();

    }

    void SpellTwo() {

        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellTwo;

        CmdSpellTwo();

    }

    void SpellThree() {

        HeroRef.SpellThree.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellThree;

        CmdSpellThree();

    }

    [Command]
    void CmdSpellOne() {

        HeroRef.SpellOne.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellOne;

    }

    [Command]
    void CmdSpellTwo() {

        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellTwo;

    }

    [Command]
    void CmdSpellThree() {

        HeroRef.SpellThree.Initialize(HeroRef.gameObject);

        abiMemory = HeroRef.SpellThree;

    }

    //Summon Unit here here. 

    public void SummonSpell() {

        // Without enough mana, or while dead, nothing happens.
        if (HeroRef.Cur_Mana >= manaCost && !HealthRef.isDead) {

            if (whatBtn == 1) {

                // If the button was never found, it is looked up by tag here as a fallback.
                if (AbiBtn != null) {

                    AbiBtn.StartCooldown();

                } else {

                    AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                    AbiBtn.StartCooldown();

                }

                SpellOne();

            } else if (whatBtn == 2) {

                if (AbiBtn2 != null) {

                    AbiBtn2.StartCooldown();

                } else {
                    AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                    AbiBtn2.StartCooldown();
                }



                SpellTwo();

            } else if (whatBtn == 3) {

                if (AbiBtn3 != null) {

                    AbiBtn3.StartCooldown();

                } else {
                    AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
                    AbiBtn3.StartCooldown();
                }


                SpellThree();

            }
            

            // Instant summon: the server spawns the unit and mana is charged right away.
            if (!hasCastTime) {

                CmdSummonSpell();

                HeroRef.UseMana(manaCost);

                Debug.Log("SummonSpell  - !hasCastTime - CmdTrgSpell");

                
            } else {

                // Second call of a timed cast: summon, charge mana, and clear hasCasted.
                if (hasCasted) {

                    CmdSummonSpell();

                    HeroRef.UseMana(manaCost);

                    hasCasted = false;

                    Debug.Log("SummonSpell  - hasCasted - CmdTrgSpell");

                    HeroRef.CmdClearHandEffect();

                } else {

                    // First call: the cast starts and no mana is spent until the next call.
                    UnitRef.CastSpellAbility(abiMemory, CastTime);
                    hasCasted = true;

                    Debug.Log("SummonSpell  - !hasCasted - CastSpellAbility");
                    HeroRef.CmdCastingHandsEffect();

                }
            }

        }

    }

    [Command]
    public void CmdSummonSpell() {

        // Placed at SpawnPoint with this hero's rotation.
        GameObject UnitSumOj = Instantiate(UnitSummonGo, SpawnPoint.position, this.transform.rotation);

        // The owning client gets authority over the summon; _playerRef must already be set.
        NetworkServer.SpawnWithClientAuthority(UnitSumOj, _playerRef.connectionToClient);

        UnitSumOj.GetComponent<Health>().CmdChangeTeam_NoColor(TeamSumAbi);

        UnitSumOj.GetComponent<Summon_Unit>().StartUnitDrainLife(UnitDurration, LifeDrainAmount);

        GameObject SummonEffectPsObj = Instantiate(SummonEffectPs, SpawnPoint.position, this.transform.rotation);

        NetworkServer.Spawn(SummonEffectPsObj);

        // The effect object is removed three seconds after it spawns.
        Destroy(SummonEffectPsObj.gameObject, 3);


    }


}
