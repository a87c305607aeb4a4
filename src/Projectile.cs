/*
 * Fires a networked projectile that homes in on a target set by a client RPC. Each frame it turns
 * toward the target and moves toward it at moveSpeed units per second. Within 1 unit it starts
 * either three heal ticks or one damage hit through the target's Health component. It then stops
 * particle emission and destroys itself 3 seconds later. If the target is gone, it fades out the
 * same way, just once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;

public class Projectile : NetworkBehaviour 
{
    public float moveSpeed;
    public int AmountH = 0;
    public ParticleSystem[] PS;
    public bool isHealingSpell;
    public bool isHitEffect;

    /// <summary>
    /// These flags latch: hasReachedTrg stops turning and starts the effect coroutine only once,
    /// and noTrg makes NoTarget run only once.
    /// </summary>
    bool hasReachedTrg = false;
    bool noTrg = false;

    AudioSource audi;
    public AudioClip multiHit;
    public GameObject Target;
    public GameObject father;
    public GameObject hitPS;

    void Start()
    {
        audi = GetComponent<AudioSource>();
    }

	
	void Update () 
	{
        if (Target != null)
        {
            // Distance is measured before this frame's move, so the arrival check below uses the
            // position from before the step.
            float distance = Vector3.Distance(transform.position, Target.transform.position);
        
            if (!hasReachedTrg)
            {
                Vector3 targetDir = Target.transform.position - transform.position;
                // moveSpeed also serves as the largest turn per frame in radians, and it is not
                // scaled by deltaTime.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, moveSpeed, 0.0f);
                transform.rotation = Quaternion.LookRotation(newDir);
            }

            // MoveTowards stops at the target instead of overshooting, and it keeps following
            // after arrival so the lingering effects stay on the target.
            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, moveSpeed * Time.deltaTime);

            if (distance < 1 && !hasReachedTrg)
            {
                if (Target != null)
                {
                    if (true == isHealingSpell)
                    {
                        StartCoroutine(StartHeal(AmountH));
                    }
                    else
                    {
                        StartCoroutine(StartDamage(AmountH));
                    }
                    
                    hasReachedTrg = true;
                }
            }
        }
        else if(!noTrg)
        {
            noTrg = true;
            NoTarget();
        }
	}

    void NoTarget()
    {
        for (int i = 0; i < PS.Length; i++)
        {
            // New particles stop, but existing ones live out the 3 second delay before the
            // destroy.
            PS[i].enableEmission = false;
        }
        Destroy(gameObject, 3f);
    }

    [ClientRpc]
    public void RpcSpellMove(GameObject target, int Heal, float prjSpd, bool isHl,bool hsH)
    {
        Target = target;
        AmountH = Heal;
        moveSpeed = prjSpd;
        isHealingSpell = isHl;
        isHitEffect = hsH;
    }

    IEnumerator StartHeal(int Amount)
    {
        if (isHitEffect && hitPS != null)
        {
            GameObject clone = Instantiate(hitPS, transform.position, transform.rotation);
            Destroy(clone.gameObject,3f);
        }
        Target.GetComponent<Health>().RpcTakeHeal(Amount);
        audi.PlayOneShot(multiHit);
        // Three ticks 1.2s apart: with Amount 10 the target gets 30 over 2.4s, and the object is
        // removed 3s after the last 1.2s wait, 6.6s after arrival.
        yield return new WaitForSeconds(1.2f);
        Target.GetComponent<Health>().RpcTakeHeal(Amount);
        audi.PlayOneShot(multiHit);
        yield return new WaitForSeconds(1.2f);
        Target.GetComponent<Health>().RpcTakeHeal(Amount);
        audi.PlayOneShot(multiHit);
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < PS.Length; i++)
        {
            PS[i].enableEmission = false;
        }
        Destroy(gameObject, 3f);
    }

    IEnumerator StartDamage(int Amount)
    {
        if (isHitEffect && hitPS != null)
        {
            GameObject clone = Instantiate(hitPS, transform.position, transform.rotation);
            Destroy(clone.gameObject,3f);
        }
        for (int i = 0; i < PS.Length; i++)
        {
            PS[i].enableEmission = false;
        }
        // Emission stops first, and the damage lands 0.1s later.
        yield return new WaitForSeconds(0.1f);

        // father is passed along as the source of the damage.
        Target.GetComponent<Health>().RpcTakeDamage(Amount, father);
        Destroy(gameObject, 3f);
    }
}
