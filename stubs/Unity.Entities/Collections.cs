// Stand-in for Unity's Unity.Collections package: NativeArray over a managed array (Unity cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator
    {
        Temp,
        TempJob,
        Persistent
    }

    public enum NativeArrayOptions
    {
        ClearMemory
    }

    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        private T[] _array;

        /// <summary>
        /// The allocator and options are ignored: the contents live in a managed array that always
        /// starts zeroed, where Unity allocates native memory with the given allocator.
        /// </summary>
        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            _array = new T[length];
        }

        public NativeArray(T[] array, Allocator allocator)
        {
            _array = (T[])array.Clone();
        }

        internal static NativeArray<T> Wrap(T[] array) => new NativeArray<T> { _array = array };

        internal T[] Array => _array ?? throw new ObjectDisposedException("NativeArray has been disposed");

        public int Length => Array.Length;

        public T this[int index]
        {
            get => Array[index];
            set => Array[index] = value;
        }

        public void Dispose() => _array = null;

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Array).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class NativeSortExtension
    {
        public static void Sort<T>(this NativeArray<T> array) where T : struct, IComparable<T> => System.Array.Sort(array.Array);
    }
}
