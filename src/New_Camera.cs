/*
 * The main camera: it moves to look straight down at the player's base.
 */
using UnityEngine;

public class New_Camera : MonoBehaviour {

    public Vector3 BasePos;
    public Transform HeroTrans;

    public void SetDesPos_Base()
    {
        transform.position = new Vector3(BasePos.x, transform.position.y, BasePos.z);
    }
}
