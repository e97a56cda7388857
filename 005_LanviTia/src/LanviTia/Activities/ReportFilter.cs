using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Business.Reporting;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Reporting;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Activities
{
    /// <summary>
    /// The filters of one report (the reports menu entry "root"): one row per filter of the
    /// report; Show runs the report and opens ReportResult with the rows
    /// (LastReportResult). The filters entered are kept for the next run of the same report.
    /// </summary>
    [Activity(Icon = "@drawable/report")]
    internal class ReportFilter : BaseActivity
    {
        private static readonly Dictionary<string, List<DataFilter>> lastDataFilters = new Dictionary<string, List<DataFilter>>();

        [AndroidView]
        private LinearLayout lilFilters = null;

        [AndroidView]
        private Button btnRunReport = null;

        private ReportEntryNode node;
        private ReportQueryBase report;
        private readonly List<ReportFilterBase> filters = new List<ReportFilterBase>();

        /// <summary>
        /// The rows of the report run last, shown by ReportResult.
        /// </summary>
        public static AndroidDataQueryResult LastReportResult { get; private set; }

        protected override string PageName => "Report Filter";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (AutoLoginUser())
                return;

            SetNavigatedContentView(Resource.Layout.report_filter);

            node = ApplicationDomain.ReportsTree.FindNode(Intent.GetStringExtra("root"));
            report = node?.CreateReport();
            if (report == null)
            {
                Finish();
                return;
            }

            Title = ReportNodeAdapter.GetCaption(node);

            foreach (FilterBase filter in report.Filters)
            {
                var row = CreateFilterRow(filter);
                if (row == null)
                    continue;

                filters.Add(row);
                lilFilters.AddView(row.EntryWidget, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }

            List<DataFilter> saved;
            if (lastDataFilters.TryGetValue(node.Name, out saved))
                filters.SetDataFilters(saved);

            btnRunReport.Text = Translator.GetString("Show");
            btnRunReport.Click += (sender, e) => RunReport();
        }

        /// <summary>
        /// The row that edits the filter; null for a kind of filter the screen has no row for.
        /// </summary>
        private ReportFilterBase CreateFilterRow(FilterBase filter)
        {
            if (filter is FilterDateRange dateRange)
                return new ReportFilterDateRange(this, dateRange);
            if (filter is FilterFind find)
                return new ReportFilterFind(this, find);
            if (filter is FilterRange range)
                return new ReportFilterRange(this, range);
            if (filter is FilterCompare compare)
                return new ReportFilterCompare(this, compare);
            if (filter is FilterChoose<int> chooseInt)
                return new Reporting.ReportFilterChoose(this, chooseInt);

            // FilterChoose<T> of another value type (e.g. long ids).
            for (Type type = filter.GetType(); type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(FilterChoose<>))
                {
                    var rowType = typeof(ReportFilterChoose<>).MakeGenericType(type.GetGenericArguments());
                    return (ReportFilterBase)Activator.CreateInstance(rowType, this, filter);
                }

            return null;
        }

        private void RunReport()
        {
            foreach (var row in filters)
                if (!row.ValidateFilter(true, false))
                {
                    LongToast(string.Format(Translator.GetString("The value of \"{0}\" is not valid!"), row.LabelWidget.Text));
                    return;
                }

            // The rows write their values to the report's filters.
            lastDataFilters[node.Name] = filters.Select(row => row.GetDataFilter()).ToList();
            string title = Title;

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                var result = report.ExecuteReport(report.GetDataQuery());
                LastReportResult = result as AndroidDataQueryResult ?? (result == null ? null : new AndroidDataQueryResult(result));
                // A report the device prints (the fiscal reports) gives the empty result: no rows to show.
                if (LastReportResult == AndroidDataQueryResult.Empty)
                    return;

                RunOnUiThread(() =>
                {
                    var intent = new Intent(this, typeof(ReportResult));
                    intent.PutExtra("reportTitle", title);
                    intent.PutExtra("root", node.Name);
                    StartVerifiedActivity(intent);
                });
            }, Translator.GetString("Calculating..."));
        }
    }
}
