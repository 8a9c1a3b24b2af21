// Stand-in for Unity's NavMeshAgent (Unity is not on this machine): there is no nav mesh; the agent
// walks in a straight line to its destination at `speed`, turning toward it at `angularSpeed`.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized]
        private Vector3? m_Destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public float baseOffset { get; set; }
        public bool isOnNavMesh { get { return true; } }

        public float remainingDistance
        {
            get { return m_Destination.HasValue ? Vector3.Distance(transform.position, m_Destination.Value) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            return true;
        }

        private void Update()
        {
            if (!m_Destination.HasValue)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 to = m_Destination.Value - position;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f)
            {
                return;
            }
            float dt = Time.deltaTime;
            transform.position = Vector3.MoveTowards(position, m_Destination.Value, Math.Min(speed * dt, left));
            if (to.x * to.x + to.z * to.z > 1e-6f)
            {
                // Upright turn toward the way it walks, at most angularSpeed degrees per second.
                float yaw = transform.eulerAngles.y;
                float target = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
                float delta = Mathf.Repeat(target - yaw + 180f, 360f) - 180f;
                float step = angularSpeed * dt;
                transform.rotation = Quaternion.Euler(0f, yaw + Mathf.Clamp(delta, -step, step), 0f);
            }
        }
    }
}
