/*
 * Runs infection on the server and a periodic life drain on this unit; StartUnitDrainLife stores
 * the drain rate and amount that CmdInfect later passes to an infected target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Summon_Unit : NetworkBehaviour {
    private Health health;

    public float repeatTime = 0;
    public int DrainAmount = 0;

    [Command]
    public void CmdInfect(GameObject targ) {
        Health targHealth;
        targHealth = targ.GetComponent<Health>();
        if (targHealth != null && targHealth.isInfectAble == true && targHealth.isInvincible == false) {
            StartCoroutine(Infect(targHealth));
        }
    }

    /// <summary>
    /// Needs StartUnitDrainLife to have run first, because that is the only place health is
    /// assigned; after 0.3 seconds the target gets this unit's team and drain settings.
    /// </summary>
    IEnumerator Infect(Health trg) {
        yield return new WaitForSeconds(0.3f);
        Debug.Log("Infect Summon_Unit" + gameObject);
        trg.RpcInfectThis(health.TeamH, repeatTime, DrainAmount);

    }

    public void StartUnitDrainLife(float retTim, int amt) {
        health = GetComponent<Health>();
        repeatTime = retTim;
        DrainAmount = amt;
        InvokeRepeating("LifeDrain", 5, retTim);
    }

    void LifeDrain() {
        health.CmdDrainLife(DrainAmount);   
    }
}
