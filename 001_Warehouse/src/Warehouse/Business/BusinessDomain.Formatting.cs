using System;
using System.Globalization;

namespace Warehouse.Business
{
    public static partial class BusinessDomain
    {
        /// <summary>
        /// As GetFormattedDate ( DateTime ) for a report cell: a date, or a value that converts to one;
        /// null, DBNull and anything else give an empty text.
        /// </summary>
        public static string GetFormattedDate(object value)
        {
            DateTime date;
            return TryGetDate(value, out date) ? GetFormattedDate(date) : string.Empty;
        }

        public static string GetFormattedTime(object value)
        {
            DateTime date;
            return TryGetDate(value, out date) ? GetFormattedTime(date) : string.Empty;
        }

        public static string GetFormattedDateTime(object value)
        {
            DateTime date;
            return TryGetDate(value, out date) ? GetFormattedDateTime(date) : string.Empty;
        }

        private static bool TryGetDate(object value, out DateTime date)
        {
            // MinValue only fills the out parameter; callers do not use it when false is returned.
            date = DateTime.MinValue;
            if (value == null || value is DBNull)
                return false;

            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }

            // Text is read with the invariant culture, so stored values parse the same on every
            // device culture. Values that cannot convert give an empty text instead of an
            // exception.
            try
            {
                date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }
    }
}
