/*
 * A serializable array with one slot per enum value, the slot being that value's place in
 * Enum.GetValues order. Each read or write first grows the backing array to the enum's count, so
 * data saved with fewer entries still reads.
 */
using System;
using UnityEngine;

namespace GameOn.EnumedArray
{
    [Serializable]
    public class EnumedArray<TValue, TEnum> where TEnum : struct, Enum
    {
        private static readonly TEnum[] EnumValues = (TEnum[]) Enum.GetValues(typeof(TEnum));

        [SerializeField] private TValue[] _values;

        public int Length => Values.Length;

        private TValue[] Values
        {
            get
            {
                if (_values == null || _values.Length < EnumValues.Length)
                {
                    // Resize keeps existing entries and fills new ones with default(TValue); a
                    // longer array is left as is, so Length can exceed the enum count.
                    Array.Resize(ref _values, EnumValues.Length);
                }

                return _values;
            }
        }

        public TValue GetValue(TEnum enumValue)
        {
            return Values[IndexOf(enumValue)];
        }

        public TValue GetValue(int index)
        {
            return Values[index];
        }

        public void SetValue(TEnum enumValue, TValue value)
        {
            Values[IndexOf(enumValue)] = value;
        }

        private static int IndexOf(TEnum enumValue)
        {
            // A value not defined in the enum gives -1 here, and the indexing that follows throws
            // IndexOutOfRangeException.
            return Array.IndexOf(EnumValues, enumValue);
        }
    }
}
