using System;

namespace Warehouse.Data
{
    public static class ExceptionMessageExtensions
    {
        /// <summary>
        /// Whether the message of the exception or of one of its inner exceptions contains the
        /// text (ordinal, case-insensitive), e.g. a database error wrapped by the provider.
        /// </summary>
        public static bool ContainsInnerMessage(this Exception ex, string text)
        {
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                if (current.Message != null && current.Message.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }

            return false;
        }
    }
}
