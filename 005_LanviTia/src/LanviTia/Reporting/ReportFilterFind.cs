using Android.Views;
using Android.Widget;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    /// <summary>
    /// A text to look for in the filter's fields.
    /// </summary>
    class ReportFilterFind : ReportFilterBase<FilterFind>
    {
        private readonly EditText txtText;

        public ReportFilterFind(Activities.BaseActivity context, FilterFind filter) : base(context, filter)
        {
            txtText = new EditText(context) { Text = filter.Text };
            // Every edit goes to the filter at once, so the filter holds the text without waiting
            // for GetDataFilter.
            txtText.TextChanged += (sender, e) => filter.Text = txtText.Text;
            entry.AddView(txtText, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
        }

        public override void ClearFilter()
        {
            base.ClearFilter();
            // Setting Text raises TextChanged, which writes the same text back to the filter.
            txtText.Text = filter.Text;
        }

        public override DataFilter GetDataFilter()
        {
            // Copies the box once more, so the data filter is built from what is on screen.
            filter.Text = txtText.Text;
            return filter.GetDataFilter();
        }

        public override void SetDataFilter(DataFilter dataFilter)
        {
            base.SetDataFilter(dataFilter);
            txtText.Text = filter.Text;
        }
    }
}
