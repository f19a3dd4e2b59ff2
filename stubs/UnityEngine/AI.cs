// Stand-in for Unity's engine: NavMeshAgent. No navigation mesh: the agent moves in a straight line.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 target;

        public float speed { get; set; } = 3.5f;

        public bool isStopped { get; set; }

        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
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

        internal override bool Ticks => true;

        // Update phase: speed × deltaTime toward the destination, landing exactly on it.
        internal override void Tick()
        {
            if (!hasPath || isStopped)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
