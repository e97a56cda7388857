using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A text filter: the rows whose field (any of the fields) contains the entered text.
    /// </summary>
    public class FilterFind : FilterBase
    {
        public FilterFind(bool canChangeVisibility, bool columnVisible, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, fieldFunction, fields)
        {
        }

        /// <summary>
        /// The text looked for; empty for none.
        /// </summary>
        public string Text { get; set; } = string.Empty;

        public override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(Text); }
        }

        public override void Clear()
        {
            base.Clear();
            Text = string.Empty;
        }

        protected override DataFilterLogic GetLogic()
        {
            return DataFilterLogic.Contains;
        }

        protected override object[] GetValues()
        {
            return new object[] { IsValid ? Text.Trim() : string.Empty };
        }

        protected override void SetValues(DataFilterLogic logic, object[] values)
        {
            Text = values.Length > 0 && values[0] != null ? values[0].ToString() : string.Empty;
        }
    }
}
