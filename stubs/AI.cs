// Stand-in for Unity's navigation agent (UnityEngine.AI), for running the game's scripts without
// Unity: the agent walks straight to its destination, with no nav mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 target;
        bool hasTarget;
        public float speed = 3.5f;
        public float stoppingDistance;

        public bool isStopped { get; set; }

        // The straight path is ready as soon as the destination is set.
        public bool pathPending
        {
            get { return false; }
        }

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set
            {
                target = value;
                hasTarget = true;
            }
        }

        // 0 once there, as Update counts it, whatever rounding a parent's transform adds.
        public float remainingDistance
        {
            get
            {
                float distance = Vector3.Distance(transform.position, destination);
                return distance < 1e-4f ? 0f : distance;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        void Update()
        {
            Vector3 way = destination - transform.position;
            if (isStopped || way.sqrMagnitude < 1e-8f)
                return;
            float step = speed * Time.deltaTime;
            transform.position = step >= way.magnitude ? destination : transform.position + way.normalized * step;
            way.y = 0f;
            if (way.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
