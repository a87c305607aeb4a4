/*
 * Health starts at 50; damage subtracts it, and the first drop to zero or below clamps it to 0 and
 * marks the object dead.
 */
using UnityEngine;

public class Test_Attacked : MonoBehaviour {
    public int MaxHealth;
    public int CurHealth;

    public bool isDead;
	
	// Use this for initialization
	void Start () {
        MaxHealth = 50;
        CurHealth = MaxHealth;
    }

	
	public void TakeDamage (int amount) {
        CurHealth -= amount;

        if (!isDead && CurHealth <= 0)
        {
            CurHealth = 0;
            isDead = true;
        }
	}
}
