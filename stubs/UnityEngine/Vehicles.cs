// Stand-in for the Unity engine (UnityEngine): wheels, constant forces and the navigation agent. Plain: they keep
// the state they are given; nothing is simulated (a wheel stays on the ground and does not turn). The navigation
// agent is real where it is plain logic: with no mesh, it walks its transform straight toward its destination at its
// speed each frame (the engine steps it after Update) and stops within its stopping distance; every point asked of
// NavMesh lies on it.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float motorTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; internal set; }
        public bool isGrounded { get; internal set; } = true;
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 goal;
        bool hasPath;
        public Vector3 destination { get { return hasPath ? goal : transform.position; } set { goal = value; hasPath = true; } }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8;
        public float angularSpeed { get; set; } = 120;
        public float stoppingDistance { get; set; }
        public float baseOffset { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; set; }
        public float remainingDistance { get { return Vector3.Distance(destination, transform.position); } }
        public Vector3 desiredVelocity
        {
            get { return remainingDistance > stoppingDistance ? (destination - transform.position).normalized * speed : Vector3.zero; }
        }

        internal void Step(float deltaTime)
        {
            if (remainingDistance > stoppingDistance) transform.position = Vector3.MoveTowards(transform.position, destination, speed * deltaTime);
        }
    }

    public struct NavMeshHit { public Vector3 position; }
    public class NavMeshPath { }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }
}
