// Stand-in for Unity's UnityEngine.AI: NavMeshAgent moving in a straight line toward its destination (Unity cannot be had here).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> _all = new List<NavMeshAgent>();

        [SerializeField] private float _speed = 3.5f;
        [SerializeField] private float _stoppingDistance;
        [SerializeField] private float _angularSpeed = 120f;
        [SerializeField] private bool _updateRotation = true;
        private Vector3 _destination;

        public NavMeshAgent() => _all.Add(this);

        public float speed { get => _speed; set => _speed = value; }
        public float stoppingDistance { get => _stoppingDistance; set => _stoppingDistance = value; }
        public float angularSpeed { get => _angularSpeed; set => _angularSpeed = value; }
        public bool updateRotation { get => _updateRotation; set => _updateRotation = value; }
        public bool updatePosition { get; set; } = true;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnNavMesh => isActiveAndEnabled;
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
            _destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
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
            if (!hasPath || isStopped || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            var pos = transform.position;
            var to = _destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(_stoppingDistance, 1e-4f))
            {
                velocity = Vector3.zero;
                return;
            }
            var dir = to / dist;
            float step = Mathf.Min(_speed * dt, dist - _stoppingDistance);
            velocity = dir * _speed;
            if (updatePosition) transform.position = pos + dir * step;
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (_updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true };
            return true;
        }
    }
}
