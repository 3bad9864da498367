// Stand-in for the Unity engine: not Unity's code. There is no navigation mesh: the ground is flat
// and an agent walks a straight line on it to its destination, moved once a frame by the engine loop.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        Vector3 currentVelocity;
        bool pathSet;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool isStopped;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public bool hasPath
        {
            get { return pathSet; }
        }

        public bool pathPending
        {
            get { return false; }
        }

        /// <summary>Zero when stopped or arrived.</summary>
        public Vector3 velocity
        {
            get { return pathSet && !isStopped ? currentVelocity : Vector3.zero; }
        }

        public float remainingDistance
        {
            get { return pathSet ? Vector3.Distance(transform.position, target) : 0f; }
        }

        /// <summary>
        /// The destination is taken on the ground the agent walks, at its own height.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = new Vector3(target.x, transform.position.y, target.z);
            pathSet = true;
            return true;
        }

        public void ResetPath()
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        internal void Move(float deltaTime)
        {
            if (!pathSet || isStopped || deltaTime <= 0f)
            {
                return;
            }
            Vector3 toTarget = target - transform.position;
            float distance = toTarget.magnitude;
            float step = speed * deltaTime;
            if (distance - step <= stoppingDistance || distance < 1e-4f)
            {
                if (distance > stoppingDistance)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target, distance - stoppingDistance);
                }
                pathSet = false;
                currentVelocity = Vector3.zero;
                return;
            }
            currentVelocity = toTarget / distance * speed;
            transform.position = transform.position + currentVelocity * deltaTime;
        }
    }
}
