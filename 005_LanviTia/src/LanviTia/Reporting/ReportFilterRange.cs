using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    /// <summary>
    /// A range (from … to) of the filter's field; either side may stay empty.
    /// </summary>
    class ReportFilterRange : ReportFilterBase<FilterRange>
    {
        private readonly EditText txtFrom;
        private readonly EditText txtTo;

        public ReportFilterRange(Activities.BaseActivity context, FilterRange filter) : base(context, filter)
        {
            txtFrom = new EditText(context) { Text = filter.From, Hint = Translator.GetString("From") };
            txtTo = new EditText(context) { Text = filter.To, Hint = Translator.GetString("To") };
            // Each box writes its side of the range to the filter on every change; an empty box
            // leaves that side empty.
            txtFrom.TextChanged += (sender, e) => filter.From = txtFrom.Text;
            txtTo.TextChanged += (sender, e) => filter.To = txtTo.Text;
            entry.AddView(txtFrom, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
            entry.AddView(txtTo, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
        }

        public override void ClearFilter()
        {
            base.ClearFilter();
            // Setting Text raises TextChanged, which writes the same values back to the filter.
            txtFrom.Text = filter.From;
            txtTo.Text = filter.To;
        }

        public override DataFilter GetDataFilter()
        {
            // Copies both boxes before building the data filter, so it matches the screen.
            filter.From = txtFrom.Text;
            filter.To = txtTo.Text;
            return filter.GetDataFilter();
        }

        public override void SetDataFilter(DataFilter dataFilter)
        {
            base.SetDataFilter(dataFilter);
            txtFrom.Text = filter.From;
            txtTo.Text = filter.To;
        }
    }
}
