/*
 * Pressing P snaps the yaw to -60. A coroutine then turns the object by ToAngle about up over
 * OverTime seconds, emitting particles in the middle of the swing.
 */
using UnityEngine;
using System.Collections;

public class Test_Swing2 : MonoBehaviour {
    public float ToAngle;
    public float OverTime;

    public Transform Ball;

    public ParticleSystem ps;

    public float Reach;

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.P))
        {
            transform.eulerAngles = new Vector3(0, -60, 0);
            StartCoroutine(RotateThis(Vector3.up * ToAngle, OverTime, Reach));
        }
	}


    IEnumerator RotateThis(Vector3 byAngle, float inTime, float rch)
    {
        var fromAngle = transform.rotation;
        var toAgn = Quaternion.Euler(transform.eulerAngles + byAngle);



        // t goes from 0 to 1 in frame-time steps over inTime; at 60 fps an inTime of 0.5 gives
        // about 30 frames, with emission on for t between 0.1 and 0.9.
        for (var t = 0f; t < 1; t += ((Time.deltaTime) / inTime))
        {

            if(t > 0.1f && t <= 0.9f && ps.enableEmission == false)
            {
                ps.enableEmission = true;
                
            }else if(t > 0.9f && ps.enableEmission == true)
            {
                ps.enableEmission = false;
            }

            transform.rotation = Quaternion.Lerp(fromAngle, toAgn, t);
            yield return null;
        }

        // The loop ends before t reaches 1, so this snaps the object to the exact end rotation.
        transform.rotation = toAgn;
        ps.enableEmission = false;
    }


}
