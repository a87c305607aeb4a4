/*
 * Casts a swipe ability for a networked hero. The owning client picks one of the hero's three
 * spells and UI buttons, spends mana and, through server commands, spawns a swipe object that
 * deals damage or heals. CastSwipe is the entry point; with a cast time it takes two calls, the
 * first starting the cast and the second releasing the swipe. The Cmd spell methods repeat the
 * client's spell setup on the server and set the team there.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Swipe_Ability : NetworkBehaviour {
    Hero HeroRef;
    Health HealthRef;
    private ThePlayer _playerRef;
    Unit UnitRef;

    public Click ClickRef;

    //AbilitySetup
    Ability abiMemory;

    private Ability_BtnScript AbiBtn;
    private Ability_BtnScript AbiBtn2;
    private Ability_BtnScript AbiBtn3;

    public int whatBtn = 0;
    public int TeamSwipeAbi = 0;
    public float CastTime = 0;
    public bool hasCastTime = false;
    public int Amount = 0;
    public int manaCost = 0;
    public bool hasExplo = false;
    public bool isHealS = false;
    public float _ToAngle = 0;
    public float _OverTime = 0;
    public Transform SpawnPoint;
    public bool hasCasted = false;
    public GameObject FatherRef;
    public GameObject Swiper;



    void Start() {
        HealthRef = GetComponent<Health>();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();

        // Default swipe owner; WhatTeamStart restores it on the server if it is null.
        FatherRef = gameObject;

        // Only the owning client looks up the ability buttons and the team's Click; if any button
        // is missing now, LookForBtn retries once a second.
        if (hasAuthority) {
            Invoke("ClickRefStart", 0.5f);
            if (GameObject.FindGameObjectWithTag("Ability_1") && GameObject.FindGameObjectWithTag("Ability_2") && GameObject.FindGameObjectWithTag("Ability_3") != null) {
                AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
            }else {
                InvokeRepeating("LookForBtn", 1f, 1f);
                }
}
    }
    void LookForBtn() {
        AbiBtn = GameObject.FindGameObjectWithTag("Ability_1")?.GetComponent<Ability_BtnScript>();
        AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2")?.GetComponent<Ability_BtnScript>();
        AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3")?.GetComponent<Ability_BtnScript>();
        // Polling stops only once all three buttons are found.
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null) {
            CancelInvoke("LookForBtn");
        }
    }
    void ClickRefStart() {
        // If several players share this hero's team, the last match in PlayerList supplies
        // ClickRef.
        foreach (var player in CombatSystem.PlayerList) {
            if (player.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {
                ClickRef = player.GetComponent<Click>();
            }
        }
        if (HealthRef.playerRefH != null) {
            _playerRef = HealthRef.playerRefH;
        }
    }
    /// <summary>
    /// Called from the Cmd spell methods, so TeamSwipeAbi is set on the server copy, where
    /// CmdSwipeSpell reads it; it stays unchanged while the hero has no player reference.
    /// </summary>
    void WhatTeamStart() {
        if (HealthRef.playerRefH != null) {
            TeamSwipeAbi = HealthRef.TeamH;
        }
        if (FatherRef == null) {
            FatherRef = gameObject; 
        }
    }

    public void CastSwipe() {

		// Dead heroes and heroes short of manaCost do nothing; the button cooldown starts on every
		// accepted call, including the first call of a timed cast.
		if (HeroRef.Cur_Mana >= manaCost && !HealthRef.isDead) {

			// whatBtn 1 to 3 picks the spell and button, finding the button by tag if it was never
			// set; any other value skips both and keeps the previous abiMemory.
			if (whatBtn == 1) {
			    if (AbiBtn != null){
				    AbiBtn.StartCooldown();
			    }else {
				    AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
				    AbiBtn.StartCooldown();
			    }
				SpellOne();
            }
            else if (whatBtn == 2) {
                if (AbiBtn2 != null) {
                    AbiBtn2.StartCooldown();
                }
                else {
                    AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                    AbiBtn2.StartCooldown();
                }
                SpellTwo();
            }
            else if (whatBtn == 3) {
                if (AbiBtn3 != null) {
                    AbiBtn3.StartCooldown();
                }
                else {
                    AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
                    AbiBtn3.StartCooldown();
                }
                SpellThree();
            }


			// With no cast time, the swipe and the mana cost happen at once; otherwise hasCasted
			// toggles: call one starts the cast (false to true), and call two spawns the swipe,
			// spends mana and resets it to false.
			if (!hasCastTime) {
                CmdSwipeSpell();
                HeroRef.UseMana(manaCost);
				Debug.Log ("CmdSwipeSpell  - !hasCastTime - CmdTrgSpell");

			}else {
				if(hasCasted){
                    CmdSwipeSpell();
                    HeroRef.UseMana(manaCost);
					hasCasted = false;
					Debug.Log ("CmdSwipeSpell  - hasCasted - CmdTrgSpell");
                    HeroRef.CmdClearHandEffect();




                }else {

					UnitRef.CastSpellAbility (abiMemory, CastTime, false);
					hasCasted = true;
					Debug.Log ("CmdSwipeSpell  - !hasCasted - CastSpellAbility");
                    HeroRef.CmdCastingHandsEffect();

                }
			}
		}
}
    /// <summary>
    /// Prepares the chosen spell locally, then asks the server to do the same and to set the team.
    /// </summary>
    void SpellOne() {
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
        WhatTeamStart();

	}
    [Command]
    void CmdSpellTwo() {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;
        WhatTeamStart();
    }
    [Command]
    void CmdSpellThree() {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;
        WhatTeamStart();
    }

    /// <summary>
    /// Server only: spawns the swipe at SpawnPoint with this object's rotation, makes FatherRef its
    /// owner and sends the server-side fields to all clients to start it.
    /// </summary>
    [Command]
    public void CmdSwipeSpell() {
		GameObject newSwipe = Instantiate(Swiper, SpawnPoint.position, transform.rotation);
		NetworkServer.Spawn(newSwipe);
		ColiderSys colRef = newSwipe.GetComponent<ColiderSys>();
		colRef.theColi.Father = FatherRef;
		colRef.RpcInitilazeSwipe (Amount, isHealS, _ToAngle, _OverTime, TeamSwipeAbi);
	}
}
