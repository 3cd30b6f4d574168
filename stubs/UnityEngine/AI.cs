// Stand-in for the Unity engine's UnityEngine.AI: an agent that walks straight toward its
// destination while enabled and not stopped.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 m_destination;
        bool m_hasDestination;
        public float speed = 3.5f;
        /// <summary>
        /// Unused here: the stub moves at full speed at once, while Unity's agent speeds up at this
        /// rate.
        /// </summary>
        public float acceleration = 8;
        public bool isStopped;

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_hasDestination = false;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            m_destination = target;
            m_hasDestination = true;
            return true;
        }

        internal override void Tick()
        {
            if (!enabled || isStopped || !m_hasDestination)
            {
                return;
            }
            Vector3 toGo = m_destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = toGo.magnitude <= step ? m_destination : transform.position + toGo.normalized * step;
        }
    }
}
