// Stand-in for Unity's UnityEngine.AI: NavMeshAgent moving in a straight line toward its destination (Unity cannot be had here).
// Each frame (PlayerLoop) an active, enabled, not stopped agent with a destination moves its transform toward it at speed * Time.deltaTime,
// stopping at stoppingDistance, and turns to face its way along the ground plane.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> _all = new List<NavMeshAgent>();

        [SerializeField] private float _speed = 3.5f;
        [SerializeField] private float _stoppingDistance;
        private Vector3 _destination;

        public NavMeshAgent() => _all.Add(this);

        public float speed { get => _speed; set => _speed = value; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public Vector3 nextPosition => transform.position + velocity * Time.deltaTime;

        public Vector3 destination
        {
            get => hasPath ? _destination : transform.position;
            set => SetDestination(value);
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, _destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            _destination = new Vector3(target.x, transform.position.y, target.z); // the navmesh is the ground the agent stands on
            hasPath = true;
            return true;
        }

        internal static void StepAll()
        {
            _all.RemoveAll(a => a._destroyed);
            foreach (var a in _all.ToArray())
                if (a.isActiveAndEnabled) a.Step(Time.deltaTime);
        }

        private void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped || dt <= 0f) return;
            var pos = transform.position;
            var to = _destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(_stoppingDistance, 1e-4f)) return;
            var dir = to / dist;
            velocity = dir * _speed;
            transform.position = pos + dir * Mathf.Min(_speed * dt, dist - _stoppingDistance);
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
