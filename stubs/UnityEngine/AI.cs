// Stand-in for UnityEngine.AI.NavMeshAgent: moves its transform straight toward the destination at
// its speed, facing it, on the ground plane, keeping its radius clear of the other agents.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float radius = 0.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool hasPath;
        public Vector3 velocity;
        Vector3 target;

        public bool pathPending => false;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasPath = true; }
        }

        public bool SetDestination(Vector3 position)
        {
            destination = position;
            return true;
        }

        public float remainingDistance => hasPath ? Flat(target - transform.position).magnitude : 0;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal void Move(float dt, List<NavMeshAgent> agents)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !hasPath || remainingDistance <= stoppingDistance || dt == 0) return;
            var way = Flat(target - transform.position);
            float step = System.Math.Min(speed * dt, way.magnitude);
            velocity = way.normalized * speed;
            transform.rotation = Quaternion.LookRotation(way);
            transform.position += way.normalized * step;
            // avoidance: a moving agent gives way to the others, stepping out of their radius
            foreach (var other in agents)
            {
                var apart = Flat(transform.position - other.transform.position);
                if (other != this && other.enabled && apart.magnitude < radius + other.radius)
                    transform.position += apart.normalized * (radius + other.radius - apart.magnitude);
            }
        }
    }
}
