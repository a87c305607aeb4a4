// Stand-in for the Unity engine: NavMeshAgent (straight-line moves) and NavMeshSurface. Not the engine.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 3.5f;
        [field: SerializeField] public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 destination { get; set; }

        public float remainingDistance
        {
            get { if (!hasPath) return 0f; var d = destination - transform.position; d.y = 0; return d.magnitude; }
        }

        /// <summary>
        /// Unity's agent follows a baked NavMesh path and returns false when it cannot request one;
        /// this stub always returns true and moves in a straight line.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; }

        internal static void StepAll()
        {
            foreach (var a in FindObjectsOfType<NavMeshAgent>())
            {
                if (!a.enabled) a.ResetPath();
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                float dist = a.remainingDistance, step = Mathf.Min(a.speed * EngineLoop.DeltaTime, dist - a.stoppingDistance);
                if (a.isStopped || step <= 0f) continue;
                var t = a.transform;
                var dir = a.destination - t.position; dir.y = 0; dir /= dist;
                t.position += dir * step;
                t.rotation = Quaternion.LookRotation(dir);
            }
        }
    }

    public class NavMeshSurface : MonoBehaviour
    {
        public bool isBuilt { get; private set; }
        public void BuildNavMesh() => isBuilt = true;
    }
}
