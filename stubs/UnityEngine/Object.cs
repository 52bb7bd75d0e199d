// Stand-in for Unity's UnityEngine.Object and ScriptableObject: identity, fake-null, Destroy, Instantiate, FindObject(s)OfType (Unity cannot be had here).
// Instantiate clones a GameObject tree with its components' serialized fields, remapping references inside the tree to the clones.
// Host API: Object.AllLive lists every live (not destroyed) object in creation order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private static readonly SortedDictionary<int, Object> _live = new SortedDictionary<int, Object>();
        private static readonly List<(Object obj, float at)> _pendingDestroy = new List<(Object obj, float at)>();

        private readonly int _id;
        internal string _name = "";
        internal bool _destroyed;

        public Object()
        {
            _id = ++_nextId;
            _live[_id] = this;
        }

        public static IEnumerable<Object> AllLive => _live.Values.ToArray();

        public string name
        {
            get => this is Component c ? c._gameObject._name : _name;
            set
            {
                if (this is Component c) c._gameObject._name = value;
                else _name = value;
            }
        }

        public int GetInstanceID() => _id;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => _id;

        private static bool IsNull(Object o) => o is null || o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            _pendingDestroy.Add((obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    go.DestroyTree();
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    c._gameObject.DestroyComponent(c);
                    break;
                default:
                    Lifecycle.Send(obj, Lifecycle.Msg.OnDisable);
                    Lifecycle.Send(obj, Lifecycle.Msg.OnDestroy);
                    obj.MarkDestroyed();
                    break;
            }
        }

        internal void MarkDestroyed()
        {
            _destroyed = true;
            _live.Remove(_id);
        }

        internal static void ProcessPendingDestroys()
        {
            if (_pendingDestroy.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < _pendingDestroy.Count; i++)
            {
                if (_pendingDestroy[i].at > Time.time) continue;
                due.Add(_pendingDestroy[i].obj);
                _pendingDestroy.RemoveAt(i--);
            }
            foreach (var o in due) DestroyImmediate(o);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?._gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._sceneHandle = SceneManager.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type, bool includeInactive) => FindLive(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindLive(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindLive(typeof(T), includeInactive).Cast<T>().ToArray();

        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            foreach (var o in AllLive)
            {
                if (o._destroyed || !type.IsInstanceOfType(o)) continue;
                var go = o as GameObject ?? (o as Component)?._gameObject;
                if (go != null && !includeInactive && !go.activeInHierarchy) continue;
                yield return o;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

        private static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var rootGo = original as GameObject ?? (original as Component)?._gameObject;
            if (rootGo == null)
            {
                var copy = (Object)FieldCloner.CreateInstance(original.GetType());
                FieldCloner.CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                Lifecycle.Send(copy, Lifecycle.Msg.Awake);
                Lifecycle.Send(copy, Lifecycle.Msg.OnEnable);
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var cloneRoot = CloneTree(rootGo, map, pairs);
            cloneRoot._name = rootGo._name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                FieldCloner.CopyFields(from, to, map);
                if (from is Behaviour fb) ((Behaviour)to).SetEnabledRaw(fb.enabled);
            }

            var src = rootGo.transform;
            var dst = cloneRoot.transform;
            dst.LinkParent(parent);
            if (position.HasValue)
            {
                dst.position = position.Value;
                dst.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                dst.position = src.position;
                dst.rotation = src.rotation;
            }
            if (parent == null) cloneRoot._sceneHandle = SceneManager.CreationHandle;
            if (cloneRoot.activeInHierarchy) Lifecycle.ActivateTree(cloneRoot);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name, src.transform.GetType(), src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            var st = src.transform;
            var dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            pairs.Add((st, dt));
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                var cc = go.AddComponentRaw(c.GetType());
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in st)
            {
                var cg = CloneTree(child._gameObject, map, pairs);
                cg.transform.LinkParent(dt);
            }
            return go;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)FieldCloner.CreateInstance(type);
            Lifecycle.Send(so, Lifecycle.Msg.Awake);
            Lifecycle.Send(so, Lifecycle.Msg.OnEnable);
            return so;
        }
    }

    // Unity's serialization rules as Instantiate uses them: public or [SerializeField] fields, not [NonSerialized],
    // of serializable types; Object references remapped through the clone map, everything else deep-copied.
    internal static class FieldCloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        public static object CreateInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        public static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            }
            return _fields[type] = list.ToArray();
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType && typeof(Unity.Entities.IComponentData).IsAssignableFrom(t)) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone. Unity's serializer does not keep null for
            // arrays, lists or fields of serializable class types. Without [SerializeReference], a
            // clone made by Unity gets an empty array or list or a new default instance in such a
            // field.
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (depth > 10) return t.IsValueType ? v : null;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsValueType)
            {
                var box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, map, depth);
                return box;
            }
            if (!IsSerializable(t)) return v;
            // The copy is made with the value's runtime type. Without [SerializeReference],
            // Unity's serializer stores only the declared field type, so a derived instance held
            // in a base-typed field comes back as the base type.
            var n = CreateInstance(t);
            CopyFields(v, n, map, depth);
            return n;
        }
    }
}
