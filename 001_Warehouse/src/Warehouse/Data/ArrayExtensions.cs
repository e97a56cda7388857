using System;
using System.Collections.Generic;

namespace Warehouse.Data
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// True when <paramref name="value"/> equals one of <paramref name="values"/>, e.g.
        /// <c>state.IsIn ( OperationState.Committed, OperationState.ClosedPartial )</c>.
        /// </summary>
        public static bool IsIn<T>(this T value, params T[] values)
        {
            if (values == null)
                return false;

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            foreach (T item in values)
                if (comparer.Equals(value, item))
                    return true;

            return false;
        }

        /// <summary>
        /// True when both arrays are null, or both hold the same items in the same order.
        /// </summary>
        public static bool IsSame<T>(this T[] array, T[] other)
        {
            if (ReferenceEquals(array, other))
                return true;
            if (array == null || other == null || array.Length != other.Length)
                return false;

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < array.Length; i++)
                if (!comparer.Equals(array[i], other[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// The position of the first item that matches <paramref name="predicate"/>, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (source == null)
                return -1;
            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            int index = 0;
            foreach (T item in source)
            {
                if (predicate(item))
                    return index;

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Calls <paramref name="action"/> for each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            foreach (T item in source)
                action(item);
        }
    }
}
