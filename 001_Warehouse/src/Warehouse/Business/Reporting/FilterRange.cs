using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A range filter (numbers such as operation numbers): the rows whose field lies between the
    /// two entered values; a side left empty is open.
    /// </summary>
    public class FilterRange : FilterBase
    {
        public FilterRange(bool canChangeVisibility, bool columnVisible, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, fieldFunction, fields)
        {
        }

        /// <summary>
        /// The lower bound as entered; empty for an open side.
        /// </summary>
        public string From { get; set; } = string.Empty;

        /// <summary>
        /// The upper bound as entered; empty for an open side.
        /// </summary>
        public string To { get; set; } = string.Empty;

        public override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(From) || !string.IsNullOrWhiteSpace(To); }
        }

        public override void Clear()
        {
            base.Clear();
            From = string.Empty;
            To = string.Empty;
        }

        protected override DataFilterLogic GetLogic()
        {
            return DataFilterLogic.InRange;
        }

        protected override object[] GetValues()
        {
            return new object[] { ToValue(From), ToValue(To) };
        }

        protected override void SetValues(DataFilterLogic logic, object[] values)
        {
            From = values.Length > 0 && values[0] != null ? values[0].ToString() : string.Empty;
            To = values.Length > 1 && values[1] != null ? values[1].ToString() : string.Empty;
        }

        /// <summary>
        /// A whole number stays a number, so it compares as one; other text is compared as text.
        /// </summary>
        private static object ToValue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            long number;
            if (long.TryParse(text.Trim(), out number))
                return number;

            return text.Trim();
        }
    }
}
