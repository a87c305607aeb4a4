/*
 * Casts a targeted projectile spell for a networked hero. CastSpell is the entry point: it either
 * switches the team's Click into targeting or, partway through a timed cast, fires at the
 * remembered target. TargetSpell checks mana and life and starts the button cooldown. It then
 * either sends the projectile at once or, with a cast time, starts casting on the first call and
 * fires on the second. The server spawns the projectile in CmdTrgSpell.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Target_Ability : NetworkBehaviour {
    Unit UnitRef;
    Hero HeroRef;
    Health HealthRef;
    private ThePlayer _playerRef;
    public Click ClickRef;
    public Transform SpawnPoint;
    //AbilitySetup
    Ability abiMemory;
    public int Amount = 0;
    public int manaCost = 0;
    public float prjSpd = 0;
    public bool isHealingSpell = false;
    public bool hasExplo = false;
    public float CastTime = 0;
    public bool hasCastTime = false;

    private Ability_BtnScript AbiBtn;
    private Ability_BtnScript AbiBtn2;
    private Ability_BtnScript AbiBtn3;
    public int whatBtn = 0;
    public bool hasCasted = false;
    public GameObject Projectile;
    public GameObject TrgMemory;


	void Start () {
        HealthRef = GetComponent<Health>();
        HeroRef = GetComponent<Hero>();
        UnitRef = GetComponent<Unit>();

        // Only the owning client finds the ability buttons and, 0.5 seconds later, the team's
        // Click; missing buttons are retried each second.
        if (hasAuthority) {
            Invoke("ClickRefStart", 0.5f);
            if (GameObject.FindGameObjectWithTag("Ability_1") && GameObject.FindGameObjectWithTag("Ability_2") && GameObject.FindGameObjectWithTag("Ability_3") != null) {
                AbiBtn = GameObject.FindGameObjectWithTag("Ability_1").GetComponent<Ability_BtnScript>();
                AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2").GetComponent<Ability_BtnScript>();
                AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3").GetComponent<Ability_BtnScript>();
            } else {
                InvokeRepeating("LookForBtn", 1f, 1f);
            }
        }
    }



    void LookForBtn() {
        AbiBtn = GameObject.FindGameObjectWithTag("Ability_1")?.GetComponent<Ability_BtnScript>();
        AbiBtn2 = GameObject.FindGameObjectWithTag("Ability_2")?.GetComponent<Ability_BtnScript>();
        AbiBtn3 = GameObject.FindGameObjectWithTag("Ability_3")?.GetComponent<Ability_BtnScript>();
        // Cancels the retry only when all three buttons have been found.
        if (AbiBtn && AbiBtn2 && AbiBtn3 != null) {
            CancelInvoke("LookForBtn");
        }
    }


    void ClickRefStart() {
        // The last player in PlayerList whose team matches supplies ClickRef.
        foreach (var player in CombatSystem.PlayerList) {
            if (player.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {
                ClickRef = player.GetComponent<Click>();
            }
        }
        if (HealthRef.playerRefH != null) {
            _playerRef = HealthRef.playerRefH;
        }
    }


    public void TargetSpell(GameObject target) {
		if (HeroRef.Cur_Mana >= manaCost && !HealthRef.isDead) {
            // The selected button must already be set, since there is no tag lookup here; a
            // whatBtn outside 1 to 3 skips spell setup and the cooldown.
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

            // Instant spells fire, spend mana and stop casting at once; timed spells use
            // hasCasted: the first call starts CastSpellAbilityTrg and stores the target in
            // TrgMemory, and the second fires, spends mana and clears hasCasted.
            if (!hasCastTime) {
                CmdTrgSpell(target, Projectile, Amount, prjSpd, isHealingSpell, hasExplo);
				HeroRef.UseMana (manaCost);
                UnitRef.CmdStopCasting(true);
                Debug.Log ("TargetSpell  - !hasCastTime - CmdTrgSpell");

			} else {
				if (hasCasted) {
                    CmdTrgSpell(target, Projectile, Amount, prjSpd, isHealingSpell, hasExplo);
                    HeroRef.UseMana(manaCost);
                    hasCasted = false;
					Debug.Log ("TargetSpell  - hasCasted - CmdTrgSpell");
                    HeroRef.CmdClearHandEffect();




                }else {
					
					UnitRef.CastSpellAbilityTrg (abiMemory, target, CastTime, true);
					hasCasted = true;
					TrgMemory = target;
					Debug.Log ("TargetSpell  - !hasCasted - CastSpellAbility");
                    HeroRef.CmdCastingHandsEffect();
				}
			}
		}
	}

    [Command]//execiute on the server
    public void CmdTrgSpell(GameObject trg, GameObject prj,int amu, float spd, bool ish, bool hsH) {
		// Builds the projectile from this component's server-side fields, not from the passed
		// arguments; father is set after the RPC is sent.
		GameObject spellBomb = Instantiate (Projectile, SpawnPoint.position, transform.rotation);
		NetworkServer.Spawn(spellBomb);
		Projectile hitProj = spellBomb.GetComponent<Projectile>();
		hitProj.RpcSpellMove (trg, Amount, prjSpd, isHealingSpell, hasExplo);
        hitProj.father = gameObject;
	}



    
    [ClientRpc]//function executed on all clients
    public void RpcTrgSpell(GameObject trg, GameObject prj,int amu, float spd, bool ish, bool hsH) {
        GameObject spellBomb = Instantiate(Projectile, SpawnPoint.position, transform.rotation);
        NetworkServer.Spawn(spellBomb);
        Projectile hitProj = spellBomb.GetComponent<Projectile>();
        hitProj.RpcSpellMove(trg, amu, spd, ish, hsH);
    }

    /// <summary>
    /// For example, with hasCastTime, hasCasted and TrgMemory all set, it fires at TrgMemory; with
    /// hasCasted false and enough mana, it enters targeting through ClickRef, or, if ClickRef is
    /// null, only looks it up, so that call does not enter targeting.
    /// </summary>
    public void CastSpell() {

            // An instant spell switches Click into targeting, passing the healing flag, when mana
            // is sufficient.
            if (HeroRef.Cur_Mana >= manaCost && !hasCastTime) {
                ClickRef.SwitchStateSpell(isHealingSpell);
                Debug.Log("CastSpell  - !hasCastTime - ClickRef");
            } else if (hasCastTime) {
                if (hasCasted && TrgMemory != null) {
                    TargetSpell(TrgMemory);
                    Debug.Log("CastSpell  - hasCastTime && hasCasted - TargetSpell");
                } else {
                    if (HeroRef.Cur_Mana >= manaCost) {
                        if (ClickRef != null) {
                            ClickRef.SwitchStateSpell(isHealingSpell);
                            Debug.Log("CastSpell  - hasCastTime && !hasCasted - ClickRef");
                        } else {
                        foreach (var player in CombatSystem.PlayerList) {
                            if (player.GetComponent<ThePlayer>().playerTeam == HealthRef.TeamH) {
                                ClickRef = player.GetComponent<Click>();
                                }}
                            }

                    }

                }
            }
    }


    /// <summary>
    /// Each SpellN prepares the hero's spell locally and repeats it on the server through the
    /// matching Cmd, so abiMemory is set on both.
    /// </summary>
    void SpellOne () {
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;

        CmdSpellOne();
    }
    void SpellTwo () {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;

        CmdSpellTwo();
    }
    void SpellThree () {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;

        CmdSpellThree();
    }

    [Command]

    void CmdSpellOne () {
        HeroRef.SpellOne.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellOne;
     }
    [Command]
    void CmdSpellTwo () {
        HeroRef.SpellTwo.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellTwo;
    }
    [Command]
    void CmdSpellThree () {
        HeroRef.SpellThree.Initialize(HeroRef.gameObject);
        abiMemory = HeroRef.SpellThree;
    }

}
