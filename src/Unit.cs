/*
 * A unit or hero on the field: it follows move, attack and attack-move orders, attacks enemies
 * within its range every 100 / attack speed seconds, takes buffs, weapon modifiers and upgrades,
 * and casts abilities that have a casting time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

public class Unit : NetworkBehaviour {

    /// <summary>
    /// Compared with each enemy's Health.TeamH in NearestEnemy; changed by CmdChangeTeamU.
    /// </summary>
    public int TeamU;
    public bool isHeroU;
    public bool isRangeUnit;
    /// <summary>
    /// Measured to the target's edge, because DistanceTo subtracts the target's sizeRange.
    /// </summary>
    public float AttackRange = 2f;
    public Stat attackDamage;
    /// <summary>
    /// The attack interval is 100 divided by this value, so 50 gives one hit every 2 seconds. A
    /// value of 0 gives an infinite interval and no further hit.
    /// </summary>
    public Stat attackSpeed;
    public NavMeshAgent navMeshAgent;
    public GameObject selectedMarker;

    [HideInInspector] public Click clickRef;
    [HideInInspector] public bool CurrentlySelected;
    [HideInInspector] public Vector3 movOrdPos;
    [HideInInspector] public Vector3 atkOrdPos;

    Health health;
    Animator anim;
    GameObject target;
    bool isMoving;
    bool isAttackMoving;
    bool isCasting;
    Coroutine castRoutine;
    /// <summary>
    /// Time.time at which Fight may strike again.
    /// </summary>
    float nextAttack;

    void Awake()
    {
        health = GetComponent<Health>();
        anim = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Each frame: drop a dead or inactive target, end a move on arrival, pick the nearest enemy
    /// only while idle, then fight it or continue an attack-move. A dead or casting unit does
    /// nothing.
    /// </summary>
    void Update()
    {
        if (health.isDead || isCasting)
            return;

        if (target != null && (!target.activeInHierarchy || target.GetComponent<Health>().isDead))
            target = null;

        // While isMoving is set no enemy is picked, so a plain move passes enemies by.
        if (isMoving && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            isMoving = false;

        if (target == null && !isMoving)
            target = NearestEnemy();

        if (target != null)
        {
            Fight();
        }
        else if (isAttackMoving)
        {
            navMeshAgent.isStopped = false;
            // The destination is set again each frame, so after a fight ends the unit heads back
            // to atkOrdPos.
            navMeshAgent.SetDestination(atkOrdPos);
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
                isAttackMoving = false;
        }
    }

    float DistanceTo(GameObject other)
    {
        // Example: centres 5 apart and a target sizeRange of 1.5 give 3.5. The other object must
        // have a Health.
        return Vector3.Distance(transform.position, other.transform.position) - other.GetComponent<Health>().sizeRange;
    }

    GameObject NearestEnemy()
    {
        if (clickRef == null)
            return null;

        GameObject nearest = null;
        // Starting at AttackRange keeps out any enemy beyond range. With range 2 and enemies at
        // 1.8 and 1.2, the one at 1.2 wins; on equal distances the later enemy wins.
        float nearestDist = AttackRange;
        foreach (GameObject enemy in clickRef.EnemyObjects)
        {
            if (enemy == null || !enemy.activeInHierarchy)
                continue;
            Health enemyHealth = enemy.GetComponent<Health>();
            if (enemyHealth.isDead || enemyHealth.TeamH == TeamU)
                continue;
            float dist = DistanceTo(enemy);
            if (dist <= nearestDist)
            {
                nearest = enemy;
                nearestDist = dist;
            }
        }
        return nearest;
    }

    void Fight()
    {
        // Out of range, the unit chases, with the destination refreshed each frame.
        if (DistanceTo(target) > AttackRange)
        {
            navMeshAgent.isStopped = false;
            navMeshAgent.SetDestination(target.transform.position);
            return;
        }

        navMeshAgent.isStopped = true;
        Face(target);
        if (Time.time >= nextAttack)
        {
            nextAttack = Time.time + 100f / attackSpeed.GetValue();
            anim.SetTrigger("Attack");
            target.GetComponent<Health>().RpcTakeDamage(attackDamage.GetValue(), gameObject);

            // A unit with Summon_Unit also infects the target on every hit.
            Summon_Unit summon = GetComponent<Summon_Unit>();
            if (summon != null)
            {
                summon.CmdInfect(target);
            }
        }
    }

    void Face(GameObject other)
    {
        Vector3 dir = other.transform.position - transform.position;
        // Flattening keeps the unit upright. A zero direction is skipped because LookRotation
        // cannot use it.
        dir.y = 0;
        if (dir != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(dir);
    }

    /// <summary>
    /// The marker mirrors CurrentlySelected, which must be set before this call.
    /// </summary>
    public void ClickMe()
    {
        if (selectedMarker != null)
            selectedMarker.SetActive(CurrentlySelected);
    }

    [Command]
    public void CmdMoveOrder(Vector3 pos)
    {
        // Every order first cancels a running cast.
        CmdStopCasting(false);
        target = null;
        isAttackMoving = false;
        isMoving = true;
        navMeshAgent.isStopped = false;
        navMeshAgent.SetDestination(pos);
    }

    [Command]
    public void CmdAttackMoveOrder(Vector3 pos)
    {
        CmdStopCasting(false);
        target = null;
        isMoving = false;
        isAttackMoving = true;
        atkOrdPos = pos;
        navMeshAgent.isStopped = false;
        navMeshAgent.SetDestination(pos);
    }

    [Command]
    public void CmdAttackOrder(GameObject trg)
    {
        CmdStopCasting(false);
        isMoving = false;
        isAttackMoving = false;
        // No team check is made here: Fight will chase and hit any object given, as long as it has
        // a Health.
        target = trg;
    }

    [Command]
    public void CmdChangeTeamU(int n)
    {
        TeamU = n;
    }

    [Command]
    public void CmdAddAttackModifiers(int dmg, int spd)
    {
        // Same stat change as RpcBuff_Unit, but as a Command it runs on the server only.
        attackDamage.AddModifier(dmg);
        attackSpeed.AddModifier(spd);
    }

    [Command]
    public void CmdUpgraded(int arm, int dmg)
    {
        health.RpcUpgArm(arm);
        // Upgrades raise the base value, which RemoveModifier cannot undo.
        attackDamage.AddBaseValue(dmg);
    }

    [ClientRpc]
    public void RpcBuff_Unit(int dmg, int spd)
    {
        attackDamage.AddModifier(dmg);
        attackSpeed.AddModifier(spd);
    }

    [ClientRpc]
    public void RpcDeBuff_Unit(int dmg, int spd)
    {
        // List.Remove drops one equal entry, so the values must match those given to RpcBuff_Unit.
        attackDamage.RemoveModifier(dmg);
        attackSpeed.RemoveModifier(spd);
    }

    [Command]
    public void CmdChangeAnimSpeed(float speed)
    {
        anim.speed = speed;
    }

    public void CastSpellAbility(Ability ability, float castTime, bool isTrg = false)
    {
        CastSpellAbilityTrg(ability, null, castTime, isTrg);
    }

    public void CastSpellAbilityTrg(Ability ability, GameObject trg, float castTime, bool isTrg)
    {
        // Any earlier cast is stopped first. The handle is kept so CmdStopCasting can stop this
        // one.
        CmdStopCasting(isTrg);
        castRoutine = StartCoroutine(Casting(ability, trg, castTime));
    }

    IEnumerator Casting(Ability ability, GameObject trg, float castTime)
    {
        // While isCasting is set, Update returns at once, so the unit stands still and picks no
        // target.
        isCasting = true;
        target = null;
        isMoving = false;
        isAttackMoving = false;
        navMeshAgent.isStopped = true;
        if (trg != null)
            Face(trg);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);

        isCasting = false;
        castRoutine = null;
        navMeshAgent.isStopped = false;
        // A stopped cast never reaches this point, and a unit that died meanwhile triggers
        // nothing.
        if (!health.isDead)
            ability.TriggerAbility_NoBtn();
    }

    [Command]
    public void CmdStopCasting(bool isTrg)
    {
        if (castRoutine != null)
        {
            StopCoroutine(castRoutine);
            // The hero's hand effect is cleared only when a cast was actually running.
            if (isHeroU)
                GetComponent<Hero>().CmdClearHandEffect();
        }
        castRoutine = null;
        isCasting = false;
    }
}
