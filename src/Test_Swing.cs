/*
 * Moves Sword around an ellipse, Width along x and Height along z, at an angular speed that first
 * rises and then decays.
 */
using UnityEngine;

public class Test_Swing : MonoBehaviour {
    public float TimeCounter;
    public float Speed;

    public float Height;
    public float Width;

    public float RealSpeed;
    public GameObject Sword;

    public bool hitMaxSpeed;

    public bool isOver;
    public float x;
    public float y;
    public float z;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (isOver == false)
        {
            TimeCounter += Time.deltaTime * RealSpeed;

            // Speed climbs by 1 per frame until it reaches Speed. Once hitMaxSpeed is set it only
            // falls, by 0.2 per frame, and the swing ends at 0.
            if (Speed > RealSpeed && hitMaxSpeed == false)
            {
                RealSpeed += 1;
            }
            else
            {
                RealSpeed -= 0.2f;
            }

            if (RealSpeed >= Speed)
                hitMaxSpeed = true;

            if (RealSpeed <= 0)
                isOver = true;

            x = Mathf.Sin(TimeCounter) * Width;
            y = 0;
            z = Mathf.Cos(TimeCounter) * Height;

            Sword.transform.localPosition = new Vector3(x, y, z);
        }
    }
}
