/*
 * Tracks hit points, armor and health regeneration for a networked unit, hero or building, and
 * drives its health bar, hit sounds, rewards and death. Damage reaches RpcTakeDamage directly or
 * through CmdTakeDmg_Spell. There armor is subtracted with a floor of 1, and reaching zero hands
 * off to CmdDeath, CmdHeroDeath or CmdBaseDestroy according to HealthClass. Each of these Commands
 * repeats its work on clients through a matching ClientRpc. Heals, drains, armor modifiers and
 * team changes follow the same Command-then-ClientRpc path, so each client applies the change to
 * its own copy. OnEnable sets the type flags and starts regeneration. Half a second later
 * CmdListStart links the object to its team's player and registers it with CombatSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.AI;

public class Health : NetworkBehaviour
{
    public enum UnitType
    {
        Hero = 0,
        Unit = 1,
        Building = 2,
    }
    /// <summary>
    /// Chosen in the Inspector; OnEnable turns it into the isHero, isBuilding and isInfectAble
    /// flags, and RpcTakeDamage uses it to pick the death command.
    /// </summary>
    public UnitType HealthClass;
    public bool isHero { get; private set; }
    public bool isBuilding { get; private set; }
    /// <summary>
    /// Only UnitType.Unit sets this to true.
    /// </summary>
    public bool isInfectAble { get; private set; }
    public bool isInvincible;

    public int TeamH;
    /// <summary>
    /// Guards CmdListStart so the object is registered with CombatSystem only once. OnEnable runs
    /// again when a deactivated hero is re-enabled and would otherwise invoke the registration
    /// again.
    /// </summary>
    private bool hasSpawned;
    public float sizeRange;

    /// <summary>
    /// The infection fields are filled by RpcInfectThis and read by SpawnZombie when the unit dies.
    /// </summary>
    private bool isInfected;
    private int zombteam;
    private float repTimeZomb;
    private int DrnAmuZomb;


    public int max_health;
	/// <summary>
	/// Starts at 0 and is filled to max_health by OnEnable and RespawnHero.
	/// </summary>
	public int cur_health { get; private set; } = 0;

    public Stat armor;
    
    public Stat healthRegenTime;
    public Stat healthRegenAmount;
    private float hRegenT;


    public int gold;
    public int exp;
    public bool isDead;
    /// <summary>
    /// Makes sure gold and exp are paid once per life; RespawnHero clears it.
    /// </summary>
    private bool rewardGiven;


    private float velo;
    /// <summary>
    /// Last health fraction computed by Healthbar, used by Update as the target for the trailing
    /// damage bar.
    /// </summary>
    private float val;

    /// <summary>
    /// Used directly as a per-frame Lerp factor, not as a duration in seconds.
    /// </summary>
    public float smoothTime;
    /// <summary>
    /// Seconds the damage bar waits before it starts catching up; copied into pDelay after each
    /// catch-up, so pDelay starts at 0 and the first hit has no wait.
    /// </summary>
    public float Delay;
    private float pDelay;

    private bool canDamp;


    public Image health_bar;
    public Image damage_bar;

    public Light UnitLight;
    public GameObject healthBarGO;
    public GameObject PopupText;
    public GameObject GroundBuffHealth;
    public GameObject ZombieGO;
    public Color UnitColor;
    public Color fullColor;
    public Color midColor;
    public Color lowColor;

    private AudioSource audioSource;
    public AudioClip[] hitSound;
    public AudioClip ArrowHit;
    public AudioClip deathSound;


    [HideInInspector] public Click clickRefH;
    [HideInInspector] public ThePlayer playerRefH;
    [HideInInspector] public BaseSpawner baseRef;
    [HideInInspector] public Unit UnitRef;
    [HideInInspector] public Animator anim;

    void OnEnable()
    {
        audioSource = GetComponent<AudioSource>();
        cur_health = max_health;

        if (anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }

        
        // Deferred by half a second; CmdListStart reads CombatSystem.PlayerList and UnitRef, which
        // must be populated by then.
        Invoke("CmdListStart", 0.5f);

        // With the global option off, only non-hero bars are hidden; heroes always keep theirs.
        if (!CombatSystem.ShowUnitHealthBar)
        {
            if (HealthClass != UnitType.Hero)
            {
                if (healthBarGO != null)
                {
                    healthBarGO.SetActive(false);
                }
            }
        }


        switch (HealthClass)
        {
            case UnitType.Unit:
                isHero = false;
                isBuilding = false;
                isInfectAble = true;
                UnitRef = GetComponent<Unit>();

                // Regeneration starts only if the amount is above 0 at enable time. A later buff
                // that raises it from 0 does not start the coroutine.
                if (healthRegenAmount.GetValue() > 0)
                {
                    // The tick interval is 100 divided by healthRegenTime, so a value of 20 gives
                    // one heal every 5 seconds.
                    hRegenT = 100f / healthRegenTime.GetValue();
                    StartCoroutine(HealthRegen());
                }
                break;
            case UnitType.Hero:
                isInfectAble = false;
                isHero = true;
                isBuilding = false;
                UnitRef = GetComponent<Unit>();

                if (healthRegenAmount.GetValue() > 0)
                {
                    hRegenT = 100f / healthRegenTime.GetValue();
                    StartCoroutine(HealthRegen());
                }

                break;
            // Buildings leave UnitRef unset and never regenerate.
            case UnitType.Building:
                isInfectAble = false;
                isHero = false;
                isBuilding = true;
                break;
        }
    }


    /// <summary>
    /// Brings a deactivated hero back with full health and a fresh reward flag, then re-registers
    /// it. Its buttons are re-enabled only on the client that owns it.
    /// </summary>
    public void RespawnHero()
    {
        cur_health = max_health;
        isDead = false;
        rewardGiven = false;

        UnitRef.navMeshAgent.enabled = true;

        Healthbar();
        CombatSystem.addUnitRespawned(this);
        if (hasAuthority)
        {
            Hero hHero = GetComponent<Hero>();
            if (hHero != null)
            {
                hHero.EnableBtns();

            }
        }

        Debug.Log("RespawnHero");
    }

    [Command]
    void CmdListStart()
    {
        if (!hasSpawned)
        {
            // Every player whose team matches overwrites the references, so the last match wins.
            // If none match, clickRefH and playerRefH stay null.
            foreach (GameObject tempPlayer in CombatSystem.PlayerList)
            {
                if (tempPlayer.GetComponent<ThePlayer>().playerTeam == TeamH)
                {
                    this.clickRefH = tempPlayer.GetComponent<Click>();
                    this.playerRefH = tempPlayer.GetComponent<ThePlayer>();
                    switch (HealthClass)
                    {
                        case UnitType.Unit:
                            UnitRef.clickRef = clickRefH;
                            break;
                        case UnitType.Hero:
                            UnitRef.clickRef = clickRefH;
                            // Heroes also keep their team's spawn base.
                            baseRef = playerRefH.SpawnBase.GetComponent<BaseSpawner>();
                            break;
                    }
                }
            }
            CombatSystem.addAllUnitsList(this);
            hasSpawned = true;
        }
    }


    [Command]
    public void CmdChangeTeam_NoColor(int n)
    {
        TeamH = n;

        UnitRef.CmdChangeTeamU(n);
        RpcChangePlayerTeam_NoColor(n);
    }
    [ClientRpc]
    void RpcChangePlayerTeam_NoColor(int n)
    {
        this.TeamH = n;
    }

    [Command]
    public void CmdChangeTeam(int n, Color teamColor)
    {
        TeamH = n;
        UnitColor = teamColor;
        UnitLight.color = this.UnitColor;

        UnitRef.CmdChangeTeamU(n);
        RpcChangePlayerTeam(n, teamColor);
    }
    [ClientRpc]
    void RpcChangePlayerTeam(int n, Color teamColor)
    {
        this.TeamH = n;
        UnitColor = teamColor;
        UnitLight.color = this.UnitColor;
    }

    [ClientRpc]
    public void RpcUpgArm(int a)
    {
        armor.AddBaseValue(a);
         Debug.Log("RpcUpgArm " + gameObject + a);
    }


    /// <summary>
    /// Only heroes and buildings animate the trailing damage bar. While it differs from the health
    /// bar, pDelay counts down. Once it reaches 0, the bar eases toward val each frame: with
    /// smoothTime 0.1, going from 1.0 toward 0.6 gives 0.96 and then 0.924.
    /// </summary>
    void Update()
    {

        if(isHero || isBuilding)
        {
            float d = damage_bar.fillAmount;
            if (damage_bar.fillAmount != health_bar.fillAmount && !canDamp)
            {
                pDelay -= Time.deltaTime;
                if (pDelay <= 0)
                {
                    canDamp = true;
                }

            }

            if (canDamp)
            {
                damage_bar.fillAmount = Mathf.Lerp(d, val, smoothTime);

                // The test is a signed difference, so after a heal the damage bar lies below the
                // health bar and snaps up at once.
                if (damage_bar.fillAmount - health_bar.fillAmount < 0.001)
                {
                    damage_bar.fillAmount = health_bar.fillAmount;
                    canDamp = false;
                    pDelay = Delay;
                }
            }
        }
        
    }

    /// <summary>
    /// Reads healthRegenTime again on every tick, so buffs change the next interval. The coroutine
    /// restarts itself without end until Unity stops it when the object is disabled or destroyed.
    /// </summary>
    IEnumerator HealthRegen()
    {
        yield return new WaitForSeconds(100f / healthRegenTime.GetValue());
        {
            if (cur_health < max_health)
            {
                CmdTakeHeal(healthRegenAmount.GetValue());
                // RpcTakeHeal also clamps when it arrives; this clamps the local value right after
                // the command call.
                if(cur_health > max_health)
                {
                    cur_health = max_health;
                }
            }
            StartCoroutine(HealthRegen());
        }
    }

    [ClientRpc]
	public void RpcTakeDamage(int amount, GameObject murderer)
	{
        if (!isDead)
        {
            amount -= armor.GetValue();
            amount = Mathf.Clamp(amount, 1, int.MaxValue);
            cur_health -= amount;
            Healthbar();

            audioSource.pitch = Random.Range(0.96f, 1.1f);
            Unit temp = murderer.GetComponent<Unit>();
            if (temp.isRangeUnit)
            {
                audioSource.PlayOneShot(ArrowHit);
            }
            else
            {
                // The integer form of Random.Range excludes the upper bound, so only hitSound[0]
                // or hitSound[1] is ever played.
                int hitIndex = Random.Range(0, 2);
          
                audioSource.PlayOneShot(hitSound[hitIndex]);
            }

            // Health is clamped at 0 and the death Command for this HealthClass is called.
            if (cur_health <= 0)
            {
                cur_health = 0;
                switch (HealthClass)
                {
                    case UnitType.Unit:
                        Debug.Log("Unit Is Dead");
                        CmdDeath();

                        break;
                    case UnitType.Hero:
                        Debug.Log("Hero Is Dead");
                        CmdHeroDeath();
                        break;
                    case UnitType.Building:
                        Debug.Log("Base Is Destroyed");
                        CmdBaseDestroy();
                        break;
                }


                // Gold goes to the killer's player bank and exp to that player's hero. The
                // floating gold text shows only on the killer's local machine. A killer without a
                // Health component gives no reward, but the flag is still set.
                if (!rewardGiven)
                {
                    Health temp2 = murderer.GetComponent<Health>();

                    if (temp2 != null)
                    {
                        temp2.playerRefH.goldInBank += gold;
                        temp2.playerRefH.HeroRef.GainXp(exp);
                        if (temp2.playerRefH.isLocalPlayer)
                        {
                            PopupText.SetActive(true);
                            PopupText.GetComponent<TextFloat>().SetText(gold.ToString());
                        }
                    }
                    rewardGiven = true;
                }


                // Restores the normal pitch after the random pitch used for the hit sound.
                audioSource.pitch = 1;
                audioSource.PlayOneShot(deathSound, 1f);

            }
        }

    }

    [Command]
	public void CmdTakeHeal(int amount)
	{
        RpcTakeHeal(amount);
    }

    [Command]
    public void CmdDrainLife(int amount)
    {
        RpcDrainLive(amount);
    }
    [ClientRpc]
    void RpcDrainLive(int amount)
    {

        cur_health -= amount;
        Healthbar();

        if (cur_health <= 0)
        {
            cur_health = 0;
            CmdDeath();
        }
    }

    [Command]
    public void CmdTakeDmg_Spell(int amount, GameObject caster)
    {
        RpcTakeDamage(amount, caster);
    }

    [ClientRpc]
    public void RpcTakeHeal(int amount)
    {
        cur_health += amount;
        if (cur_health > max_health)
        {
            cur_health = max_health;
        }
        Healthbar();
    }

    #region death things -------------------------------------------------

    [Command]
    void CmdDeath()
    {
        if (!isDead)
        {
            isDead = true;
            CombatSystem.RemoveFromList_AllUnits(this);

            UnitRef.navMeshAgent.enabled = false;
            RpcDeath();
            Destroy(gameObject, 2f);


            int temp = Random.Range(1, 3);
            anim.SetTrigger("Death" + temp);

            GameObject tempUI = GameObject.FindGameObjectWithTag("ListUI");
            UI_selection tempSelect = tempUI.GetComponent<UI_selection>();

            tempSelect.RemoveUnitToUI(gameObject);

            Collider tempcoll = GetComponent<Collider>();
            if(tempcoll != null)
            {
                tempcoll.enabled = false;
            }
            if (isInfected)
            {
                SpawnZombie();
            }
        }

    }
    #region RPC
    [ClientRpc]
    void RpcDeath()
    {
        if (!isDead)
        {
            isDead = true;
            CombatSystem.RemoveFromList_AllUnits(this);
            UnitRef.navMeshAgent.enabled = false;

            int temp = Random.Range(1, 3);
            anim.SetTrigger("Death" + temp);
            Destroy(gameObject, 2f);

            GameObject tempUI = GameObject.FindGameObjectWithTag("ListUI");
            UI_selection tempSelect = tempUI.GetComponent<UI_selection>();
            tempSelect.RemoveUnitToUI(gameObject);

            Collider tempcoll = GetComponent<Collider>();
            if (tempcoll != null)
            {
                tempcoll.enabled = false;
            }
        }

    }
    #endregion
    [Command]
    void CmdHeroDeath()
    {
        isDead = true;
        CombatSystem.RemoveFromList_AllUnits(this);
        UnitRef.navMeshAgent.enabled = false;

        RpcHeroDeath();

        if (hasAuthority)
        {
            playerRefH.MyUI.RespawningHero();
            Hero hHero = GetComponent<Hero>();
            if (hHero != null)
            {
                hHero.DisableBtns();

            }
        }

        int temp = Random.Range(1, 3);
        anim.SetTrigger("Death" + temp);
        Invoke("DisableHero", 3f);
    }
    #region RPC 
    [ClientRpc]
    void RpcHeroDeath()
    {
        isDead = true;
        CombatSystem.RemoveFromList_AllUnits(this);
        UnitRef.navMeshAgent.enabled = false;
        if (hasAuthority)
        {
            playerRefH.MyUI.RespawningHero();
            Hero hHero = GetComponent<Hero>();
            if (hHero != null)
            {
                hHero.DisableBtns();
            }
        }

        int temp = Random.Range(1, 3);
        anim.SetTrigger("Death" + temp);
        Invoke("DisableHero", 3f);
    }

    #endregion

    void DisableHero()
    {
        gameObject.SetActive(false);
    }



    #endregion



    #region base related death
    [Command]
    public void CmdBaseDestroy()
    {
        RpcBaseDestroy();
        isDead = true;
        CombatSystem.RemoveFromList_AllUnits(this);

        gameObject.GetComponent<BaseSpawner>().isDead = true;
        Destroy(gameObject, 2f);
    }
    #region RPC
    [ClientRpc]
    void RpcBaseDestroy()
    {
        isDead = true;
        CombatSystem.RemoveFromList_AllUnits(this);
        gameObject.GetComponent<BaseSpawner>().isDead = true;
        Destroy(gameObject, 2f);
    }
    #endregion
    #endregion

    void Healthbar()
    {
        if (isHero || isBuilding)
        {
            val = cur_health * 1f / max_health;
            health_bar.fillAmount = val;

            if (val >= 0.5f)
            {
                float t = ((val - 0.5f) / (1f - 0.5f));
                health_bar.GetComponent<Image>().color = Color.Lerp(midColor, fullColor, t);
            }
            else if (val < 0.8f && val >= 0.1)
            {
                float t = ((val - 0.1f) / (0.5f - 0.1f));
                health_bar.GetComponent<Image>().color = Color.Lerp(lowColor, midColor, t);
            }
            else if (val < 0.1f)
            {
                health_bar.GetComponent<Image>().color = lowColor;
            }
        }
        else
        {
            health_bar.fillAmount = cur_health * 1f / max_health;
            health_bar.GetComponent<Image>().color = Color.Lerp(lowColor, fullColor, health_bar.fillAmount);
        }


    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawWireSphere(transform.position, sizeRange);
    }

    [ClientRpc]
    public void RpcBuff_Health(int RegenAmount, int RegenTime)
    {
        GroundBuffHealth.SetActive(true);
        if (RegenAmount > 0)
        {
            healthRegenAmount.AddModifier(RegenAmount);
        }
        if (RegenTime > 0)
        {
            healthRegenTime.AddModifier(RegenTime);
        }
    }

    [ClientRpc]
    public void RpcDEBuff_Health(int RegenAmount, int RegenTime)
    {
        GroundBuffHealth.SetActive(false);
        if (RegenAmount > 0)
        {
            healthRegenAmount.RemoveModifier(RegenAmount);
        }
        if (RegenTime > 0)
        {
            healthRegenTime.RemoveModifier(RegenTime);
        }
    }


    [Command]
    public void CmdAddModifiers(int arm)
    {
        RpcMod(arm);
    }

    [ClientRpc]
    void RpcMod(int a)
    {
        armor.AddModifier(a);
    }
    [Command]
    public void CmdRemoveModifiers(int arm)
    {
        RpcRemMod(arm);
    }

    [ClientRpc]
    void RpcRemMod(int a)
    {
        armor.RemoveModifier(a);
    }



    [ClientRpc]
    public void RpcInfectThis(int zombTeam, float repTim, int DrA)
    {
        if (!isInfected && !isBuilding && !isHero)
        {
            isInfected = true;
            zombteam = zombTeam;
            repTimeZomb = repTim;
            DrnAmuZomb = DrA;
            Debug.Log("RpcInfectThis" + gameObject);
        }
    }
    void SpawnZombie()
    {


        ThePlayer tempPlayer;
        bool foundPlayer = false;
        foreach (GameObject tempPlay in CombatSystem.PlayerList)
        {
            if (tempPlay.GetComponent<ThePlayer>().playerTeam == zombteam)
            {
                tempPlayer = tempPlay.GetComponent<ThePlayer>();

                if (!foundPlayer)
                {
                    if (ZombieGO != null)
                    {

                        GameObject tempClone = Instantiate(ZombieGO, transform.position, transform.rotation);

                        NetworkServer.SpawnWithClientAuthority(tempClone, tempPlayer.connectionToClient);
                        tempClone.GetComponent<Health>().CmdChangeTeam_NoColor(zombteam);
                        tempClone.GetComponent<Summon_Unit>().StartUnitDrainLife(repTimeZomb, DrnAmuZomb);
                        foundPlayer = true;
                    }
                }
            }
        }
    }

}
