/*
 * Holds position, rotation and scale as serializable component data, with constructors that fill
 * in identity rotation and unit scale when these are not given. TransformDataArray wraps a
 * serialized array of these values behind IReadOnlyList, while its own setters still allow
 * resizing and replacing elements.
 */
using System;
using System.Collections.Generic;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common
{
    [Serializable]
    public struct TransformData : IComponentData
    {
        /// <summary>
        /// Fields are private with getter-only properties, so a value changes only by building a
        /// new struct or through serialization.
        /// </summary>
        [SerializeField] private Vector3 _position;
        [SerializeField] private Quaternion _rotation;
        [SerializeField] private Vector3 _scale;

        public Vector3 Position => _position;
        public Quaternion Rotation => _rotation;
        public Vector3 Scale => _scale;

        public TransformData(Vector3 position)
        {
            _position = position;
            _rotation = Quaternion.identity;
            _scale = Vector3.one;
        }
        
        public TransformData(Vector3 position, Quaternion rotation)
        {
            _position = position;
            _rotation = rotation;
            _scale = Vector3.one;
        }
        
        public TransformData(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            _position = position;
            _rotation = rotation;
            _scale = scale;
        }
        
        /// <summary>
        /// Copies world position and rotation but local scale, so under a scaled parent the stored
        /// scale is not the world scale.
        /// </summary>
        public TransformData(Transform transform)
        {
            _position = transform.position;
            _rotation = transform.rotation;
            _scale = transform.localScale;
        }
    }

    [Serializable]
    public class TransformDataArray : IReadOnlyList<TransformData>
    {
        [SerializeField] private TransformData[] _transforms;

        public IEnumerator<TransformData> GetEnumerator()
        {
            // The cast gives a typed enumerator over the underlying array.
            return ((IEnumerable<TransformData>)_transforms).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get => _transforms.Length;
            // Array.Resize keeps existing elements and fills new slots with default TransformData,
            // which has zero scale and an all-zero quaternion rather than identity.
            set => Array.Resize(ref _transforms, value);
        }

        public TransformData this[int index]
        {
            get => _transforms[index];
            // Writes go straight into the serialized array, and out-of-range indices throw just as
            // they do for the array itself.
            set => _transforms[index] = value;
        }
    }
}
