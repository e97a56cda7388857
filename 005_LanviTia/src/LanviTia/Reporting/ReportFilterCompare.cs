using System.Collections.Generic;
using System.Globalization;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    /// <summary>
    /// A number and how the filter's field compares with it (=, ≠, &gt;, ≥, &lt;, ≤).
    /// </summary>
    class ReportFilterCompare : ReportFilterBase<FilterCompare>
    {
        /// <summary>
        /// The keys are DataFilterLogic values cast to int, so the selected key converts straight
        /// back to the filter's logic. The texts are only the signs shown in the spinner.
        /// </summary>
        private static readonly KeyValuePair<int, string>[] logics =
        {
            new KeyValuePair<int, string> ( (int) DataFilterLogic.Equal, "=" ),
            new KeyValuePair<int, string> ( (int) DataFilterLogic.NotEqual, "\u2260" ),
            new KeyValuePair<int, string> ( (int) DataFilterLogic.Greater, ">" ),
            new KeyValuePair<int, string> ( (int) DataFilterLogic.GreaterOrEqual, "\u2265" ),
            new KeyValuePair<int, string> ( (int) DataFilterLogic.Less, "<" ),
            new KeyValuePair<int, string> ( (int) DataFilterLogic.LessOrEqual, "\u2264" )
        };

        private readonly Spinner spnLogic;
        private readonly EditText txtValue;

        public ReportFilterCompare(Activities.BaseActivity context, FilterCompare filter) : base(context, filter)
        {
            spnLogic = new Spinner(context);
            ComponentHelper.Load(spnLogic, context, logics, "Key", "Value", (int)filter.Logic);
            txtValue = new EditText(context);
            entry.AddView(spnLogic);
            entry.AddView(txtValue, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
            ShowValues();
        }

        private void ShowValues()
        {
            ComponentHelper.SetSelectedValue(spnLogic, (int)filter.Logic);
            // A null value shows an empty box. The number is written in the current culture, the
            // same culture ReadValues parses with.
            txtValue.Text = filter.Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private void ReadValues()
        {
            // Null when nothing is selected; the filter then keeps the logic it had.
            var logic = ComponentHelper.GetSelectedValue(spnLogic);
            if (logic != null)
                filter.Logic = (DataFilterLogic)System.Convert.ToInt32(logic);

            double value;
            // Text that is not a number in the current culture gives a null value. For example,
            // "1,5" reads as 1.5 only where the comma is the decimal separator.
            filter.Value = double.TryParse(txtValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
        }

        public override bool ValidateFilter(bool selectErrors, bool skipNulls)
        {
            ReadValues();
            // An empty box is accepted even when the filter is not valid. Only text that leaves
            // the filter invalid is an error.
            if (filter.IsValid || string.IsNullOrWhiteSpace(txtValue.Text))
                return true;

            if (selectErrors)
                txtValue.RequestFocus();
            return false;
        }

        public override void ClearFilter()
        {
            base.ClearFilter();
            ShowValues();
        }

        public override DataFilter GetDataFilter()
        {
            // Reads the controls first, so the data filter matches the screen.
            ReadValues();
            return filter.GetDataFilter();
        }

        public override void SetDataFilter(DataFilter dataFilter)
        {
            base.SetDataFilter(dataFilter);
            ShowValues();
        }
    }
}
