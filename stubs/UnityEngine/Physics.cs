// Stand-in for Unity's Camera, Physics, colliders and Rigidbody: ray casts against collider shapes and trigger enter/exit (Unity cannot be had here).
// Camera projection: the camera looks along its transform's forward; screen pixels (0..Screen.width, 0..Screen.height) map to the view
// through fieldOfView (vertical, perspective), so ScreenPointToRay(WorldToScreenPoint(p)) passes through p.
// Triggers: each frame, before Update, overlapping collider pairs (one isTrigger, one with a Rigidbody on it or a parent) get
// OnTriggerEnter(other) when they start to overlap and OnTriggerExit(other) when they stop (world bounds overlap).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> _all = new List<Camera>();

        [SerializeField] private float _fieldOfView = 60f;
        [SerializeField] private float _nearClipPlane = 0.3f;

        public Camera() => _all.Add(this);

        public static Camera main => _all.Where(c => !c._destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera")).FirstOrDefault();

        public float fieldOfView { get => _fieldOfView; set => _fieldOfView = value; }
        /// <summary>
        /// Read-only in this stub and always worked out from Screen.width and Screen.height;
        /// Unity's Camera.aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        private Vector2 HalfExtent(float distance)
        {
            float h = Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        private Vector2 ToNdc(Vector3 screen) => new Vector2(screen.x / Screen.width * 2f - 1f, screen.y / Screen.height * 2f - 1f);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var ndc = ToNdc(pos);
            var t = transform;
            var h = HalfExtent(1f);
            var local = new Vector3(ndc.x * h.x, ndc.y * h.y, 1f);
            return new Ray(t.position + t.rotation * (local * _nearClipPlane), t.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (position - t.position);
            var e = HalfExtent(local.z);
            float nx = e.x == 0f ? 0f : local.x / e.x, ny = e.y == 0f ? 0f : local.y / e.y;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (var h in Hits(ray, maxDistance, layerMask))
            {
                if (found && h.distance >= hitInfo.distance) continue;
                hitInfo = h;
                found = true;
            }
            return found;
        }

        private static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            foreach (var c in Collider.Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var hit, maxDistance)) yield return hit;
            }
        }

        /// <summary>
        /// Only trigger enter and exit messages come from this step. Unity also sends
        /// OnTriggerStay, sends OnCollisionEnter/Exit between non-trigger colliders, and moves
        /// rigidbodies; none of that happens here.
        /// </summary>
        internal static void Step()
        {
            var cols = Collider.Active().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                    if (_touching.Contains(key)) continue;
                    Lifecycle.SendMessage(a.gameObject, "OnTriggerEnter", b);
                    Lifecycle.SendMessage(b.gameObject, "OnTriggerEnter", a);
                }
            }
            foreach (var (a, b) in _touching)
            {
                if (now.Contains((a, b)) || a._destroyed || b._destroyed) continue;
                Lifecycle.SendMessage(a.gameObject, "OnTriggerExit", b);
                Lifecycle.SendMessage(b.gameObject, "OnTriggerExit", a);
            }
            _touching.Clear();
            _touching.UnionWith(now);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Both flags are only stored. No code here moves a Rigidbody, so a body with useGravity
        /// never falls, unlike in Unity.
        /// </summary>
        [SerializeField] private bool _isKinematic;
        [SerializeField] private bool _useGravity = true;

        public bool isKinematic { get => _isKinematic; set => _isKinematic = value; }
        public bool useGravity { get => _useGravity; set => _useGravity = value; }
    }

    public class Collider : Component
    {
        private static readonly List<Collider> _all = new List<Collider>();

        [SerializeField] private bool _enabled = true;
        [SerializeField] private bool _isTrigger;

        public Collider() => _all.Add(this);

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get => _isTrigger; set => _isTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal static IEnumerable<Collider> Active()
        {
            _all.RemoveAll(c => c._destroyed);
            return _all.Where(c => c._enabled && c._gameObject.activeInHierarchy).ToArray();
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Intersect(ray, out var point, out var normal)) return false;
            float d = Vector3.Distance(ray.origin, point);
            if (d > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = point, normal = normal, distance = d };
            return true;
        }

        internal virtual bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            point = normal = default;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 center { get => _center; set => _center = value; }
        public Vector3 size { get => _size; set => _size = value; }

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(_center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(transform.TransformPoint(_center + Vector3.Scale(corner, _size)));
                }
                return b;
            }
        }

        internal override bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            var t = transform;
            var o = t.InverseTransformPoint(ray.origin);
            var dir = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            var local = new Bounds(_center, _size);
            point = normal = default;
            if (dir.sqrMagnitude < 1e-20f || local.Contains(o)) return false;
            var localRay = new Ray(o, dir);
            if (!local.IntersectRay(localRay, out float dist)) return false;
            var lp = localRay.GetPoint(dist);
            point = t.TransformPoint(lp);
            var rel = lp - _center;
            var n = Vector3.zero;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float s = _size[i] == 0f ? 0f : Mathf.Abs(rel[i]) / (_size[i] * 0.5f);
                if (s <= best) continue;
                best = s;
                n = Vector3.zero;
                n[i] = Mathf.Sign(rel[i]);
            }
            normal = t.TransformDirection(n);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;

        public float radius { get => _radius; set => _radius = value; }

        private float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return _radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(_center), Vector3.one * (2f * WorldRadius));

        internal override bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            var c = transform.TransformPoint(_center);
            float r = WorldRadius;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            float disc = b * b - q;
            point = normal = default;
            if (disc < 0f || q <= 0f) return false;
            float s = Mathf.Sqrt(disc), t = -b - s;
            if (t < 0f) t = -b + s;
            if (t < 0f) return false;
            point = ray.GetPoint(t);
            normal = (point - c).normalized;
            return true;
        }
    }
}
