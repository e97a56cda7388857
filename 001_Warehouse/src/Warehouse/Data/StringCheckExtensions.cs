namespace Warehouse.Data
{
    public static class StringCheckExtensions
    {
        /// <summary>
        /// True when the text has at least one character that is not white space.
        /// </summary>
        public static bool IsNotNullOrWhiteSpace(this string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }
    }
}
