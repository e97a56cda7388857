/*
 * Small helpers that return the first element of a list or array, or the type's default when it is
 * empty, and that append the tail of a string to a StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class CollectionHelpers
{
    internal static T FirstItemOrDefault<T>(List<T> list)
    {
        // A null list throws instead of returning default.
        if (list == null)
        {
            throw new ArgumentNullException();
        }
        if (list.Count > 0)
        {
            return list[0];
        }
        return default(T);
    }

    internal static T FirstElementOrDefault<T>(T[] array)
    {
        if (array == null)
        {
            throw new ArgumentNullException();
        }
        if (array.Length != 0)
        {
            return array[0];
        }
        return default(T);
    }

    /// <summary>
    /// Appends value from startIndex to its end; for example, "abcdef" with startIndex 2 appends
    /// "cdef".
    /// </summary>
    internal static StringBuilder AppendFrom(StringBuilder builder, string value, int startIndex)
    {
        return builder.Append(value, startIndex, value.Length - startIndex);
    }
}
