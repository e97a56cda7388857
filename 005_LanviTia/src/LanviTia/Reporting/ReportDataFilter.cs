/*
 * Builds Android report-filter rows. Each row is a LinearLayout holding a label and, for choose
 * filters, a spinner, while a Warehouse.Business.Reporting filter object holds the filter's actual
 * state. ReportFilterBase<T> forwards clear and set calls to that object and then writes its
 * ColumnVisible back through the setter. ReportFilterChoose<T> fills the spinner from the filter's
 * key/value pairs, copies the selected key into the filter before building a DataFilter, and
 * reselects filter.Value after one is applied.
 */
using System.Linq;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	abstract class ReportEntryBase
	{
		protected readonly Activities.BaseActivity context;
		protected readonly Android.Widget.LinearLayout entry;
		protected readonly Android.Widget.TextView lblFieldName;

		public Android.Widget.TextView LabelWidget => lblFieldName;

		public Android.Widget.LinearLayout EntryWidget => entry;

		/// <summary>
		/// In this base class the getter always returns true and any assignment is ignored.
		/// </summary>
		public virtual bool ColumnVisible { get => true; set { } }

		protected ReportEntryBase(Activities.BaseActivity context)
		{
			this.context = context;

			// Orientation is read from the system configuration only here, at construction:
			// vertical in portrait and horizontal otherwise, so the label and widget either stack
			// or sit side by side.
			entry = new Android.Widget.LinearLayout(context)
			{
				Orientation = Android.Content.Res.Resources.System.Configuration.Orientation == Android.Content.Res.Orientation.Portrait ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal
			};

			lblFieldName = new Android.Widget.TextView(context);
		}

		protected virtual void InitializeLabel()
		{
		}
	}

	abstract class ReportFilterBase<T> : ReportFilterBase where T : Warehouse.Business.Reporting.FilterBase
	{
		protected readonly T filter;

		/// <summary>
		/// The getter always returns true, so only the setter has an effect. It writes through to
		/// filter unless ConstantVisibility is set, in which case the value is dropped.
		/// </summary>
		public override bool ColumnVisible
		{
			get => true;

			set
			{
				if (filter.ConstantVisibility)
				{
					return;
				}
				filter.ColumnVisible = value;
			}
		}

		protected ReportFilterBase(Activities.BaseActivity context, T filter) : base(context, filter)
		{
			this.filter = filter;
			ColumnVisible = filter.ColumnVisible;
			// The label is set here and not in ReportEntryBase because the override reads filter,
			// which is assigned only in this constructor.
			InitializeLabel();
		}

		protected override void InitializeLabel()
		{
			base.InitializeLabel();
			lblFieldName.Text = filter.GetLabel();
		}

		public override void ClearFilter()
		{
			filter.Clear();
			ColumnVisible = filter.ColumnVisible;
		}

		public override void SetDataFilter(DataFilter dataFilter)
		{
			filter.SetDataFilter(dataFilter);
			ColumnVisible = filter.ColumnVisible;
		}

		protected static bool Equal(Warehouse.Data.DataFilter dataFilter, Warehouse.Data.DataFilter oldDataFilter)
		{
			// The length checks run before the element loops, so dataFilter.FilteredFields[i] and
			// dataFilter.Values[i] stay in range. The && chain stops at the first difference.
			// Elements are matched by index with object.Equals: for example, [a, b] against [a, c]
			// gives 1 match out of 2, so the result is false.
			return oldDataFilter.CombineLogic == dataFilter.CombineLogic && oldDataFilter.Logic == dataFilter.Logic && oldDataFilter.ShowColumns == dataFilter.ShowColumns && oldDataFilter.FilteredFields.Length == dataFilter.FilteredFields.Length && oldDataFilter.Values.Length == dataFilter.Values.Length && oldDataFilter.FilteredFields.Where((t, i) => Equals(t, dataFilter.FilteredFields[i])).Count() == dataFilter.FilteredFields.Length && oldDataFilter.Values.Where((t, i) => Equals(t, dataFilter.Values[i])).Count() == dataFilter.Values.Length;
		}
	}

	class ReportFilterChoose : ReportFilterChoose<int>
	{
		public ReportFilterChoose(Activities.BaseActivity context, bool alwaysOn, bool enabled, System.Collections.Generic.KeyValuePair<int, string>[] values, Warehouse.Business.DataFilterLabel fLabel,
			params Warehouse.Data.DbField[] fNames)
			: base(context, alwaysOn, enabled, values, fLabel, fNames)
		{
			// Only this convenience constructor sets -1. The constructor that takes a ready-made
			// filter keeps that filter's InvalidValue.
			InvalidValue = -1;
		}

		public ReportFilterChoose(Activities.BaseActivity context, Warehouse.Business.Reporting.FilterChoose<int> filter) : base(context, filter)
		{
		}
	}

	class ReportFilterChoose<T> : ReportFilterBase<Warehouse.Business.Reporting.FilterChoose<T>>
	{
		private Android.Widget.Spinner cboValues;

		public T InvalidValue
		{
			get => filter.InvalidValue;
			set => filter.InvalidValue = value;
		}

		public ReportFilterChoose(Activities.BaseActivity context, bool alwaysOn, bool enabled, System.Collections.Generic.KeyValuePair<T, string>[] values, Warehouse.Business.DataFilterLabel fLabel,
			params Warehouse.Data.DbField[] fNames)
			: this(context, new Warehouse.Business.Reporting.FilterChoose<T>(alwaysOn, enabled, values, fLabel, fNames))
		{
		}

		public ReportFilterChoose(Activities.BaseActivity context, Warehouse.Business.Reporting.FilterChoose<T> filter) : base(context, filter)
		{
			InitializeWidgets();
			ColumnVisible = filter.ColumnVisible;
		}

		private void InitializeWidgets()
		{
			cboValues = new Android.Widget.Spinner(context);
			// The spinner is loaded with a null selected value here. SetDataFilter later reloads
			// it with filter.Value.
			ComponentHelper.Load(cboValues, context, filter.Values, "Key", "Value", null);
			entry.AddView(cboValues);
			// A weight of 1 lets the spinner take the row's remaining space beside or below the
			// label.
			cboValues.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent) { Weight = 1f };

			InitializeLabel();
		}

		public override bool ValidateFilter(bool selectErrors, bool skipNulls)
		{
			return true;
		}

		public override void ClearFilter()
		{
			base.ClearFilter();
			cboValues.SetSelection(0);
		}

		public override DataFilter GetDataFilter()
		{
			// The spinner selection is copied into the filter first because filter.GetDataFilter
			// builds its result from the filter's own data.
			filter.SetData(ComponentHelper.GetSelectedValue(cboValues));
			return filter.GetDataFilter();
		}

		public override void SetDataFilter(DataFilter dataFilter)
		{
			base.SetDataFilter(dataFilter);
			ComponentHelper.Load(cboValues, context, filter.Values, "Key", "Value", filter.Value);
		}
	}
}
