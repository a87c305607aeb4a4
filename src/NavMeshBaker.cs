/*
 * Bakes this object's NavMeshSurface at runtime, one second after the object starts.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshBaker : MonoBehaviour {
	
	NavMeshSurface _surfus;
	// Use this for initialization
	void Start () {
		_surfus = gameObject.GetComponent<NavMeshSurface> ();

		Invoke ("GetTheSurfacesInList", 1f);
	}

	void GetTheSurfacesInList(){
		_surfus.BuildNavMesh ();
	}

}
