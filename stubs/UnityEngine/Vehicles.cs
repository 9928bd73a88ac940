// Stand-in for the Unity engine (UnityEngine): wheels, constant forces and the navigation agent. Plain: they keep
// the state they are given; nothing is simulated (a wheel stays on the ground and does not turn).
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float motorTorque { get; set; }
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
        public Vector3 destination { get; set; }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public float speed { get; set; }
    }
}
