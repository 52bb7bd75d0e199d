/*
 * Shared component holding the box's label. Equality and hash follow the Label object, so boxes
 * with different labels get different shared values.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public struct WarehouseBoxCounterData : ISharedComponentData, IEquatable<WarehouseBoxCounterData>
    {
        public TextMesh Label;
        public bool Equals(WarehouseBoxCounterData other)
        {
            return Equals(Label, other.Label);
        }

        public override bool Equals(object obj)
        {
            return obj is WarehouseBoxCounterData other && Equals(other);
        }

        public override int GetHashCode()
        {
            // A null label hashes to 0, which matches Equals, since Equals treats two null labels
            // as equal.
            return Label != null ? Label.GetHashCode() : 0;
        }

        public static bool operator ==(WarehouseBoxCounterData left, WarehouseBoxCounterData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(WarehouseBoxCounterData left, WarehouseBoxCounterData right)
        {
            return !left.Equals(right);
        }
    }
}
