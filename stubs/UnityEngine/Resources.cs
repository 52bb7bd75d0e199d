// Stand-in for Unity's Resources and Random (Unity cannot be had here).
// Host API: Resources.Register(path, obj) makes obj loadable by Resources.Load(path).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _registry = new Dictionary<string, Object>();

        public static void Register(string path, Object obj) => _registry[path] = obj;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance) =>
            _registry.TryGetValue(path, out var o) && o && systemTypeInstance.IsInstanceOfType(o) ? o : null;

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindLive(typeof(T), true).Cast<T>().ToArray();
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, so value lies in [0, 1). Unity's Random.value can also
        /// return 1.0.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
    }
}
