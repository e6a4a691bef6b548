// Stand-in for UnityEngine.AI.NavMeshAgent: only what the game calls. There is no navmesh: an agent walks in
// a straight line to its destination at its speed on game time, once a frame after the scripts' Update.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3? target;

        static NavMeshAgent()
        {
            EngineHost.AfterUpdate += WalkAll;
        }

        public float speed { get; } = 3.5f;

        public bool isStopped { get; set; }

        /// <summary>Where the agent walks to; before one is set, where it stands.</summary>
        public Vector3 destination
        {
            get { return target ?? transform.position; }
            set { target = value; }
        }

        /// <summary>The next corner of the path: with no navmesh the path is straight, so its end.</summary>
        public Vector3 steeringTarget { get { return destination; } }

        private static void WalkAll(float deltaTime)
        {
            if (deltaTime <= 0f) return;
            foreach (NavMeshAgent agent in EngineHost.FindAll<NavMeshAgent>().ToList())
            {
                if (agent.destroyed || !agent.isActiveAndEnabled || agent.isStopped || agent.target == null) continue;
                agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.target.Value, agent.speed * deltaTime);
            }
        }
    }
}
