// Stand-in for Unity's AI module (UnityEngine.AI). There is no navmesh: Host.Step moves the agent's
// transform straight toward its destination at its speed each frame.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
    }
}
