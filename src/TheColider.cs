/*
 * Trigger volume that, while isActive, damages Health components of other teams or heals same-team
 * ones by Final_Amount, crediting damage to Father.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TheColider : MonoBehaviour {

    public int Final_Amount = 0;
    public int Team_coli = 0;
	public bool isActive = false;
	public bool isHealing = false;
	public GameObject Father;

	void OnTriggerEnter (Collider other) {
		if(isActive){
			// Colliders without Health are ignored.
			Health otherHealth = other.GetComponent<Health>();
			if(otherHealth != null && !isHealing && otherHealth.TeamH != Team_coli){
				otherHealth.RpcTakeDamage(Final_Amount, Father);
			}
			else if(otherHealth != null && isHealing && otherHealth.TeamH == Team_coli){
				otherHealth.RpcTakeHeal(Final_Amount);
			}
}

		}	 
	}
