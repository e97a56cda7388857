using System;
using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A number filter: the rows whose field compares with the entered number as chosen (equal,
    /// greater, less or equal, ...).
    /// </summary>
    public class FilterCompare : FilterBase
    {
        public FilterCompare(bool canChangeVisibility, bool columnVisible, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, fieldFunction, fields)
        {
            Logic = DataFilterLogic.Equal;
        }

        /// <summary>
        /// How the field is compared with <see cref="Value"/>.
        /// </summary>
        public DataFilterLogic Logic { get; set; }

        /// <summary>
        /// The number compared with; null for none.
        /// </summary>
        public double? Value { get; set; }

        public override bool IsValid
        {
            get { return Value.HasValue; }
        }

        public override void Clear()
        {
            base.Clear();
            Logic = DataFilterLogic.Equal;
            Value = null;
        }

        protected override DataFilterLogic GetLogic()
        {
            return Logic;
        }

        protected override object[] GetValues()
        {
            return new object[] { Value };
        }

        protected override void SetValues(DataFilterLogic logic, object[] values)
        {
            Logic = logic;
            Value = null;
            if (values.Length == 0 || values[0] == null)
                return;

            try
            {
                Value = Convert.ToDouble(values[0], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
        }
    }
}
