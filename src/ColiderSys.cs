/*
 * Runs one networked swipe. Clients receive the amount, heal flag and team through
 * RpcInitilazeSwipe and turn back by StartAngle. A coroutine then sweeps the object through the
 * given yaw while its collider is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ColiderSys : NetworkBehaviour
{
    public ParticleSystem ps;
    public TheColider theColi;

    public float StartAngle;
    IEnumerator SwingSwipe(Vector3 byAngle, float inTime)
    {
        Quaternion fromAngle = transform.rotation;
        Quaternion toAgn = Quaternion.Euler(transform.eulerAngles + byAngle);
        // t runs from 0 to 1 over inTime seconds; e.g. inTime 0.5 at 60 fps adds about 0.033 per
        // frame. Particles emit only between 10% and 90% of the sweep.
        for (float t = 0f; t < 1; t += Time.deltaTime / inTime)
        {
            theColi.isActive = true;

            if (t > 0.1f && t <= 0.9f && !ps.enableEmission)
            {
                ps.enableEmission = true;
            }else if(t > 0.9f && ps.enableEmission)
            {
                ps.enableEmission = false;
            }

            transform.rotation = Quaternion.Lerp(fromAngle, toAgn, t);
            yield return null;
        }

        ps.enableEmission = false;
        theColi.isActive = false;
        // The object is destroyed three seconds after the sweep ends.
        Destroy(gameObject, 3);
    }

    [ClientRpc]
    public void RpcInitilazeSwipe(int amo, bool isH, float angl, float tim, int team)
    {
        theColi.Final_Amount = amo;
        theColi.isHealing = isH;
        theColi.Team_coli = team;
        transform.localEulerAngles += new Vector3(0, -StartAngle, 0);

        StartCoroutine(SwingSwipe(Vector3.up * angl, tim));
    }
}
