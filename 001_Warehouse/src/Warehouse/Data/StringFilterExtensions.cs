using System;
using System.Linq;

namespace Warehouse.Data
{
    public static class StringFilterExtensions
    {
        /// <summary>
        /// The characters of the text that match the predicate, in order: "12-34 AB".Filter (
        /// char.IsDigit ) is "1234". Null stays null.
        /// </summary>
        public static string Filter(this string text, Func<char, bool> predicate)
        {
            if (text == null)
                return null;

            return new string(text.Where(predicate).ToArray());
        }
    }
}
