/*
 * The rain of an area spell: it strikes a number of times over its duration, healing the
 * caster's team or damaging the others within its radius, then it is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class RainSys : NetworkBehaviour {

    public GameObject Father;
    public float radius = 4f;

    [ClientRpc]
    public void RpcInitilazeRain(int dmg, int amount, float duration, bool heal, int team)
    {
        StartCoroutine(Rain(dmg, amount, duration, heal, team));
    }

    IEnumerator Rain(int dmg, int amount, float duration, bool heal, int team)
    {
        for (int i = 0; i < amount; i++)
        {
            yield return new WaitForSeconds(duration / amount);
            foreach (Collider coll in Physics.OverlapSphere(transform.position, radius))
            {
                Health health = coll.GetComponent<Health>();
                if (health == null || health.isDead)
                    continue;
                if (heal && health.TeamH == team)
                    health.RpcTakeHeal(dmg);
                else if (!heal && health.TeamH != team)
                    health.CmdTakeDmg_Spell(dmg, Father);
            }
        }
        Destroy(gameObject);
    }
}
