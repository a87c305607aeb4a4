/*
 * Lets a hero cast an area "rain" ability over the network. CastSpell is the entry point: it
 * switches the team's Click component into AOE targeting, or finishes a cast already in progress.
 * RainSpell checks mana and death and starts the matching button's cooldown. It then either asks
 * the server at once to spawn a RainSys object at the chosen point, or, for abilities with a cast
 * time, starts a cast on the first call and spawns on the second. hasCasted and PosMemory carry
 * the state between those two calls.
 */
using UnityEngine.Networking;
using UnityEngine;


public class Rain_Ability : NetworkBehaviour {

    Unit UnitRef;
    Hero HeroRef;
    Health HealthRef;
    ThePlayer _playerRef;
    public Click ClickRef;
    public Transform SpawnPoint;

    /// <summary>
    /// The Ability last picked by SpellOne/Two/Three; it is handed to Unit.CastSpellAbility when a
    /// timed cast begins.
    /// </summary>
    Ability abiMemory;
    /// <summary>
    /// TimeItRains, Amount and Dmg are not used here; they go unchanged to RainSys as duration,
    /// count and damage.
    /// </summary>
    public float TimeItRains;
    public int Amount;
    public int Dmg;

    public int manaCost;
    public bool isHealingSpell;
    
    public float CastTime;
    public bool hasCastTime;

    Ability_BtnScript AbiBtn;
    Ability_BtnScript AbiBtn2;
    Ability_BtnScript AbiBtn3;

    /// <summary>
    /// Expected to be 1, 2 or 3. Any other value skips both Initialize and the cooldown, but the
    /// rain is still cast.
    /// </summary>
    public int whatBtn;
    /// <summary>
    /// Set only by WhatTeamStart, and passed to every spawned rain.
    /// </summary>
    public int TeamRainAbi;

    /// <summary>
    /// True between the call that starts a timed cast and the call that completes it.
    /// </summary>
    public bool hasCasted;
    public GameObject FatherRef;
    public GameObject RainGameObject;
    /// <summary>
    /// Target point saved when a timed cast starts, so that CastSpell can replay it once the cast
    /// is done.
    /// </summary>
    public Vector3 PosMemory;


    private void Start () {

        HealthRef = GetComponent <Health> ();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();
        FatherRef = this.gameObject;

        // Deferred by half a second; ClickRefStart reads CombatSystem.PlayerList and
        // HealthRef.playerRefH.
        Invoke("ClickRefStart", 0.5f);

        if (hasAuthority) {
            // Unity objects convert to bool as "still exists", so all three buttons must be found
            // now. Otherwise the search is retried once per second.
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

        // The polling stops only after all three buttons have been found.
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null) {

            CancelInvoke("LookForBtn");

        }
    }

    void ClickRefStart() {

        if (hasAuthority) {
            // If several players share the team, the last match in the list wins.
            foreach (GameObject PlayLst in CombatSystem.PlayerList) {

                if (PlayLst.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {

                    ClickRef = PlayLst.GetComponent<Click>();

                }

            }
        }

        if (HealthRef.playerRefH != null) {
            _playerRef = HealthRef.playerRefH;
        }

    }


    /// <summary>
    /// The team is copied only when Health has a player reference; FatherRef is restored if it was
    /// cleared.
    /// </summary>
    public void WhatTeamStart () {

        if (HealthRef.playerRefH != null) {
            TeamRainAbi = HealthRef.TeamH;

            Debug.Log("Team " + TeamRainAbi);
        }

        if (FatherRef == null) {
            FatherRef = this.gameObject;
        }
    }

    void SpellOne() {

        // Runs Initialize locally and then on the server through CmdSpellOne, so abiMemory is set
        // on both sides.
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

    //AOE abi here. 

    public void RainSpell(Vector3 pos) {


        // A dead hero or one without enough mana gets no effect and no state change.
        if (HeroRef.Cur_Mana >= manaCost && !HealthRef.isDead) {

            if (whatBtn == 1) {

                SpellOne();
                AbiBtn.StartCooldown();

            } else if (whatBtn == 2) {

                SpellTwo();
                AbiBtn2.StartCooldown();

            } else if (whatBtn == 3) {

                SpellThree();
                AbiBtn3.StartCooldown();

            }

            

            // Instant cast: spawn, charge mana and stop casting in a single call.
            if (!hasCastTime ) {

                CmdRainSpell(pos, Dmg, Amount, TimeItRains, isHealingSpell);
                HeroRef.UseMana(manaCost);

                UnitRef.CmdStopCasting(false);

                Debug.Log("RainSpell  - !hasCastTime - CmdTrgSpell");

            } else {

                // Second call of a timed cast: spawn and charge mana now, then reset hasCasted so
                // the next use starts a new cast.
                if (hasCasted) {
                    CmdRainSpell(pos, Dmg, Amount, TimeItRains, isHealingSpell);
                    HeroRef.UseMana(manaCost);
                    hasCasted = false;

                    Debug.Log("RainSpell  - hasCasted - CmdTrgSpell");

                    HeroRef.CmdClearHandEffect();

                } else {

                    // First call of a timed cast: no mana is spent yet, and the point is stored
                    // for later.
                    UnitRef.CastSpellAbility(abiMemory, CastTime);
                    hasCasted = true;
                    PosMemory = pos;

                    Debug.Log("RainSpell  - !hasCasted - CastSpellAbility");
                    HeroRef.CmdCastingHandsEffect();

                }
                
            }

        }

    }

    [Command]
    public void CmdRainSpell(Vector3 spwpos, int dmg, int amu, float dur, bool heal) {

        // Runs on the server. The object is spawned before RainSys is configured, and the values
        // reach clients through RpcInitilazeRain.
        GameObject RainOj = Instantiate(RainGameObject, spwpos, Quaternion.identity);

        NetworkServer.Spawn(RainOj);

        RainSys RainSysO = RainOj.GetComponent <RainSys> ();


        RainSysO.Father = FatherRef;
          
        RainSysO.RpcInitilazeRain(dmg, amu, dur, heal, TeamRainAbi);

         

        Debug.Log("CmdRainSpell");
    }

    [ClientRpc]
    public void RpcRainSpell(Vector3 spwpos, int dmg, int amu, float dur, bool heal) {

        GameObject RainOj = Instantiate(RainGameObject, spwpos, Quaternion.identity);

        NetworkServer.Spawn(RainOj);

        RainSys RainSysO = RainOj.GetComponent<RainSys>();

        RainSysO.Father = FatherRef;

        RainSysO.RpcInitilazeRain(dmg, amu, dur, heal, TeamRainAbi);


        Debug.Log("RpcRainSpell");
    }

    public void CastSpell() {

        if (HeroRef.Cur_Mana >= manaCost && !hasCastTime) {

            ClickRef.SwitchStateSpellAoe(isHealingSpell);
            Debug.Log("CastSpell  - !hasCastTime - ClickRef");


        } else if (hasCastTime ) {

            // Completes the pending cast at PosMemory; RainSpell checks the mana again.
            if (hasCasted) {

                RainSpell(PosMemory);
                Debug.Log("CastSpell  - hasCastTime && hasCasted - TargetSpell");

            } else if (HeroRef.Cur_Mana >= manaCost) {

                if (ClickRef != null) {
                    ClickRef.SwitchStateSpellAoe(isHealingSpell);
                    Debug.Log("CastSpell  - hasCastTime && !hasCasted - ClickRef");

                } else {
                    // When no Click has been found yet, this call only looks it up, so AOE
                    // targeting starts on the next call.
                    foreach (GameObject PlayLst in CombatSystem.PlayerList) {

                        if (PlayLst.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {

                            ClickRef = PlayLst.GetComponent<Click>();

                        }

                    }
                }

            }

        } 

    }

}
