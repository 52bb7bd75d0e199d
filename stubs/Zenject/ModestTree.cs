// Stand-in for the ModestTree helpers that ship with Zenject (Zenject is not served by any registry here).
using System.Collections.Generic;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static int IndexOf<T>(this IList<T> list, T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < list.Count; i++)
            {
                if (comparer.Equals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
