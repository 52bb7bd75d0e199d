// Stand-in for Unity's Unity.Mathematics package (Unity cannot be had here).
#pragma warning disable CS8981
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float3 : IEquatable<float3>
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Only addition and scaling by a float are defined here, while Unity's float3 also has
        /// subtraction, division, negation and componentwise operators.
        /// </summary>
        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator *(float3 a, float b) => new float3(a.x * b, a.y * b, a.z * b);
        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);

        public bool Equals(float3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is float3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"float3({x}f, {y}f, {z}f)";
    }

    [Serializable]
    public struct float4 : IEquatable<float4>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public float3 xyz => new float3(x, y, z);

        public bool Equals(float4 o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object o) => o is float4 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => $"float4({x}f, {y}f, {z}f, {w}f)";
    }

    [Serializable]
    public struct quaternion : IEquatable<quaternion>
    {
        public float4 value;

        public quaternion(float x, float y, float z, float w)
        {
            value = new float4(x, y, z, w);
        }

        public static readonly quaternion identity = new quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Only the conversion from Quaternion exists here, while Unity's quaternion also converts
        /// implicitly back to Quaternion.
        /// </summary>
        public static implicit operator quaternion(Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);

        public bool Equals(quaternion o) => value.Equals(o.value);
        public override bool Equals(object o) => o is quaternion q && Equals(q);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => $"quaternion({value.x}f, {value.y}f, {value.z}f, {value.w}f)";
    }

    /// <summary>
    /// There is no ToString override here, so a matrix prints as its type name, unlike Unity's
    /// float4x4, which lists its elements.
    /// </summary>
    [Serializable]
    public struct float4x4 : IEquatable<float4x4>
    {
        public float4 c0;
        public float4 c1;
        public float4 c2;
        public float4 c3;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3)
        {
            this.c0 = c0;
            this.c1 = c1;
            this.c2 = c2;
            this.c3 = c3;
        }

        // Translation * Rotation * Scale, as Unity's TRS: columns are the scaled rotated axes, the last column the position.
        public static float4x4 TRS(float3 translation, quaternion rotation, float3 scale)
        {
            var x = math.rotate(rotation, new float3(1f, 0f, 0f)) * scale.x;
            var y = math.rotate(rotation, new float3(0f, 1f, 0f)) * scale.y;
            var z = math.rotate(rotation, new float3(0f, 0f, 1f)) * scale.z;
            return new float4x4(new float4(x.x, x.y, x.z, 0f), new float4(y.x, y.y, y.z, 0f), new float4(z.x, z.y, z.z, 0f),
                new float4(translation.x, translation.y, translation.z, 1f));
        }

        public bool Equals(float4x4 o) => c0.Equals(o.c0) && c1.Equals(o.c1) && c2.Equals(o.c2) && c3.Equals(o.c3);
        public override bool Equals(object o) => o is float4x4 m && Equals(m);
        public override int GetHashCode() => HashCode.Combine(c0, c1, c2, c3);
    }

    public static class math
    {
        public static float abs(float x) => Math.Abs(x);
        public static int min(int a, int b) => Math.Min(a, b);
        public static float min(float a, float b) => Math.Min(a, b);
        public static float max(float a, float b) => Math.Max(a, b);
        public static float round(float x) => MathF.Round(x, MidpointRounding.ToEven);
        public static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float3 rotate(quaternion q, float3 v)
        {
            var u = q.value.xyz;
            var t = cross(u, v) * 2f;
            return v + t * q.value.w + cross(u, t);
        }
    }
}
