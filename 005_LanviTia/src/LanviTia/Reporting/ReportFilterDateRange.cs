using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    /// <summary>
    /// A period: a preset (today, this month, …) or two picked dates. Every change is written to
    /// the filter at once, so the screen that owns the filter reads the period from it.
    /// </summary>
    class ReportFilterDateRange : ReportFilterBase<FilterDateRange>
    {
        private readonly Spinner spnRange;
        private readonly Button btnFrom;
        private readonly Button btnTo;
        private readonly LinearLayout lilDates;
        /// <summary>
        /// True while ShowDates sets the spinner, so the ItemSelected this raises is not taken as
        /// the user's choice.
        /// </summary>
        private bool updating;

        public ReportFilterDateRange(Activities.BaseActivity context, FilterDateRange filter) : base(context, filter)
        {
            var column = new LinearLayout(context) { Orientation = Orientation.Vertical };

            spnRange = new Spinner(context);
            // Distinct drops enum names that share one value, so each range appears once in the
            // spinner.
            var ranges = Enum.GetValues(typeof(DateRanges)).Cast<DateRanges>().Distinct()
                .Select(r => new KeyValuePair<int, string>((int)r, r == DateRanges.Custom ? Translator.GetString("Dates") : FilterDateRange.GetDateRangeName(r)))
                .ToArray();
            ComponentHelper.Load(spnRange, context, ranges, "Key", "Value", (int)filter.DateRange);
            spnRange.ItemSelected += (sender, e) =>
            {
                // Ignores the selection event raised by ShowDates itself.
                if (updating)
                    return;

                var range = (DateRanges)Convert.ToInt32(ComponentHelper.GetSelectedValue(spnRange));
                if (range != DateRanges.Custom)
                    filter.SetDateRange(range);
                else if (filter.DateRange != DateRanges.Custom)
                {
                    // Custom starts from the dates of the preset shown so far.
                    var from = filter.FromDate;
                    var to = filter.ToDate;
                    filter.FromDate = from;
                    filter.ToDate = to;
                }
                // Refreshes the buttons, which are enabled only for a custom period.
                ShowDates();
            };
            column.AddView(spnRange);

            lilDates = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            btnFrom = new Button(context);
            btnTo = new Button(context);
            // The pickers write straight to the filter. The buttons are enabled only for Custom,
            // so a preset's dates are never changed by hand.
            btnFrom.Click += (sender, e) => PickDate(filter.FromDate, date => filter.FromDate = date);
            btnTo.Click += (sender, e) => PickDate(filter.ToDate, date => filter.ToDate = date);
            lilDates.AddView(btnFrom, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
            lilDates.AddView(btnTo, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
            column.AddView(lilDates);

            entry.AddView(column, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Weight = 1f });
            ShowDates();
        }

        private void PickDate(DateTime current, Action<DateTime> set)
        {
            // An unset date (MinValue) opens the picker at today.
            if (current == DateTime.MinValue)
                current = BusinessDomain.Today;

            // DatePickerDialog counts months from 0, hence Month - 1: March is passed as 2.
            new DatePickerDialog(context, (sender, e) =>
            {
                set(e.Date);
                ShowDates();
            }, current.Year, current.Month - 1, current.Day).Show();
        }

        /// <summary>
        /// Shows the period of the filter: the preset in the spinner, the dates on the buttons
        /// (which are changed only for a custom period).
        /// </summary>
        private void ShowDates()
        {
            // The guard covers only the spinner update and is cleared before the buttons change.
            updating = true;
            ComponentHelper.SetSelectedValue(spnRange, (int)filter.DateRange);
            updating = false;

            btnFrom.Text = FormatDate(filter.FromDate);
            btnTo.Text = FormatDate(filter.ToDate);
            bool custom = filter.DateRange == DateRanges.Custom;
            btnFrom.Enabled = custom;
            btnTo.Enabled = custom;
        }

        private static string FormatDate(DateTime date)
        {
            // MinValue stands for no date and is shown as "...".
            return date == DateTime.MinValue ? "..." : BusinessDomain.GetFormattedDate(date);
        }

        public override void ClearFilter()
        {
            base.ClearFilter();
            // The base call resets the filter; the controls are then redrawn from it.
            ShowDates();
        }

        public override void SetDataFilter(DataFilter dataFilter)
        {
            base.SetDataFilter(dataFilter);
            ShowDates();
        }
    }
}
