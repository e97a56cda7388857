/*
 * Shows the most recent report result from ReportFilter.LastReportResult as a list, and lets the
 * user add a totals footer, export the rows to a file, or act on the operation behind a row. Every
 * step reads that shared static result instead of holding its own copy, so the adapter, the
 * totals, the export and Refresh all work on the same data. Export takes two steps: a dialog
 * stores the chosen exporter id and file name in fields, and the system create-document picker
 * then returns to OnActivityResult, which writes the file on a background thread. Long-pressing a
 * row of an operations report opens per-type action dialogs (annul, edit, transform), each gated
 * by restriction checks, and each path ends in Refresh, which reloads the shared result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Business.Reporting;
using LanviTia.Controls;
using System.Linq;
using System.Text;
using LanviTia.Adapters;
using System.IO;
using System.Data;
using Warehouse.Data;
using Warehouse.Business;
using Android.Business;
using Android.Business.Hardware;
using Warehouse.Business.Entities;
using Warehouse.Business.Licensing;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Exchange;
using Warehouse.Data.Model;
using Warehouse.Business.Operations;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/report")]
	class ReportResult : BaseListActivity
	{
        /// <summary>
        /// Request codes passed to StartActivityForResult so OnActivityResult can tell a returning
        /// edit screen from a returning file picker; the two values must stay different.
        /// </summary>
        private const int EDIT_OPERATION_REQUEST_CODE = 111;
        private const int CHOOSE_EXPORT_FILE_REQUEST_CODE = 222;

        /// <summary>
        /// Raised once with the shown result when the activity is first created; raised only when
        /// there is no saved state, so recreating the activity does not raise it again.
        /// </summary>
        public static event EventHandler<EntityActionEventArgs<DataQueryResult>> ReportResultDisplayed;

		private ReportResultAdapter adapter;
		/// <summary>
		/// Set once the footer view has been built; after that, ShowTotals only makes the existing
		/// footer visible again instead of summing and adding a second view.
		/// </summary>
		private bool totalsComputed = false;
		/// <summary>
		/// Row of per-column sums built by OnTotalsComputed; GetExportData appends it to the export
		/// while the footer is visible.
		/// </summary>
		private LazyTableDataRow totalsRow;

		/// <summary>
		/// Kept between the export dialog and OnActivityResult, because the file picker runs as a
		/// separate activity and its result arrives in a later callback.
		/// </summary>
		private string selectedExchangerId;
		private string selectedFileName;
		
		protected override string PageName
		{
			get { return "Report Result"; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			OnCreateNavigated(bundle);

            // When AutoLoginUser returns true, setup stops here, and the list gets no adapter
            // during this call.
            if (AutoLoginUser())
                return;

			Title = this.Intent.GetStringExtra("reportTitle");

            var res = ReportFilter.LastReportResult;

            // With no stored result the list is left without an adapter; the other handlers read
            // LastReportResult again themselves.
            if (res == null)
                return;

			this.adapter = new ReportResultAdapter(res, this);
			this.livBaseList.Adapter = this.adapter;

            // Checking bundle for null means the event fires on the first creation only, not when
            // Android rebuilds the activity from saved state.
            if (ReportResultDisplayed != null && bundle == null)
                ReportResultDisplayed(this, new EntityActionEventArgs<DataQueryResult>(res));
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.activity_report_result, menu);

			ComponentHelper.SetTitle(menu.FindItem(Resource.Id.miTotals), Translator.GetString("Totals"));

            // Export is allowed by default and is restricted only for operations reports whose id
            // constants fix one operation type; any other report keeps it enabled.
            bool enableExportSetting = true;
            var rr = ReportFilter.LastReportResult;
            if (rr != null)
            {
                if (rr.Table == DbTable.TB_OPERATION)
                {
                    // IdConstants holds the fixed key/value pairs of the report; an OPERATION_TYPE
                    // entry means every row belongs to one operation type, so that type's export
                    // permission applies.
                    var operTypeCid = rr.IdConstants.IndexOf(p => p.Key == DataField.OPERATION_TYPE);
                    if (operTypeCid >= 0)
                    {
                        try
                        {
                            // The constant is converted to the enum; if the conversion throws, the
                            // exception is logged and export stays enabled.
                            var operType = (OperationType)Enum.ToObject(typeof(OperationType), rr.IdConstants[operTypeCid].Value);
                            switch (operType)
                            {
                                case OperationType.Sale:
                                    enableExportSetting = BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsSalebtnExport");
                                    break;

                                case OperationType.Delivery:
                                    enableExportSetting = BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsDeliverybtnExport");
                                    break;

                                case OperationType.Waste:
                                    enableExportSetting = BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsWastebtnExport");
                                    break;

                                case OperationType.SalesOrder:
                                    enableExportSetting = BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsOrdersbtnExport");
                                    break;

                                case OperationType.PurchaseOrder:
                                    enableExportSetting = BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsRequestsbtnExport");
                                    break;
                            }

                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.LogException(ex);
                        }
                    }
                }
            }

			var itemExport = menu.FindItem(Resource.Id.miExport);
            // The Export item stays visible only when at least one exporter is registered and the
            // permission check above passed; otherwise it is hidden.
            if (ApplicationDomain.DataExporters.Count > 0 && enableExportSetting)
                ComponentHelper.SetTitle(itemExport, Translator.GetString("Export"));
			else
				itemExport.SetVisible(false);

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.miExport:
                    ChooseExportType();
					break;

				case Resource.Id.miTotals:
					// The totals item toggles: the footer's current visibility decides whether
					// this press hides or shows it.
					if (this.lilFooter.Visibility == ViewStates.Visible)
						this.HideTotals();
					else
						this.ShowTotals();
					break;

				default:
					return base.OnOptionsItemSelected(item);
			}

			return true;
		}

        private void ChooseExportType()
        {
			var layout = LayoutInflater.Inflate(Resource.Layout.report_result_export_selector, null);
			layout.FindViewById<TextView>(Resource.Id.txtExportTypeTitle).Text = Translator.GetString("Export type:");
			layout.FindViewById<TextView>(Resource.Id.txtFileNameTitle).Text = Translator.GetString("File name:");
			var txtFileName = layout.FindViewById<EditText>(Resource.Id.txtFileName);

            // Only exporters that are available and write a file are offered, sorted by
            // ExchangeType so the spinner order is stable.
            var exporters = ApplicationDomain.DataExporters
				.Where(e => e.IsAvailable && e.UsesFile)
				.OrderBy(e => e.ExchangeType)
				.ToArray()
				;

            var spReportExportType = layout.FindViewById<Spinner>(Resource.Id.spReportExportType);
            // Each selection swaps the file name's extension for the new exporter's default while
            // keeping the base name. Example: "sales.csv" with an exporter whose extension is
            // ".xlsx" becomes "sales.xlsx", and an empty box becomes "report.xlsx".
            spReportExportType.ItemSelected += (sender, args) => {
                IDataExporter selectedExporter = (IDataExporter)spReportExportType.GetSelectedValue();
                txtFileName.Text = string.IsNullOrWhiteSpace(txtFileName.Text) ? ("report" + selectedExporter.DefaultFileExtension) : (Path.GetFileNameWithoutExtension(txtFileName.Text) + selectedExporter.DefaultFileExtension);
            };

            var config = BusinessDomain.AppConfiguration;
            // The spinner starts on the exporter used last (config.LastExporter); when none
            // matches, FirstOrDefault yields null and that is passed as the selection.
            ComponentHelper.Load(spReportExportType, this, exporters, null, "ExchangeType", exporters.FirstOrDefault(e => e.ExchangeId == config.LastExporter));

            AlertDialog alertDialog = new AlertDialog.Builder(this)
            .SetView(layout)
            .SetPositiveButton(Translator.GetString("OK"), (@object, args) => {
				IDataExporter selectedExporter = (IDataExporter)spReportExportType.GetSelectedValue();
				// The choices go into fields rather than being used here, because the export
				// itself runs only after the picker returns to OnActivityResult.
				selectedExchangerId = selectedExporter.ExchangeId;
				selectedFileName = txtFileName.Text;

				// The public Documents directory is created if it is missing, and its path is
				// handed to the picker as the starting folder.
				var resDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments);
				resDir.Mkdirs();
				// ACTION_CREATE_DOCUMENT lets the user choose where the file goes; the typed file
				// name is only the suggested title. The MIME type given is text/csv for every
				// exporter.
				Intent intent = new Intent(Intent.ActionCreateDocument);
				intent.AddCategory(Intent.CategoryOpenable);
				intent.SetType("text/csv");
				intent.PutExtra(Intent.ExtraTitle, this.selectedFileName);

				// Optionally, specify a URI for the directory that should be opened in
				// the system file picker when your app creates the document.
				intent.PutExtra(DocumentsContract.ExtraInitialUri, new Java.Net.URI(resDir.Path));
				// The picker result comes back in OnActivityResult with this code; data.Data there
				// holds the URI of the created document.
				StartActivityForResult(intent, CHOOSE_EXPORT_FILE_REQUEST_CODE);
			})
            .SetNegativeButton(Translator.GetString("Cancel"), (@object, args) => {})
            .Show();
        }


		/// <summary>
		/// Builds a DataTable from the whole shared result and passes it to an exporter. Column
		/// setup takes one of two paths: when ExportColumnIndexes is set, only those columns are
		/// used, with typed columns and translated captions; otherwise it falls back to as many
		/// string columns as the first row has display values.
		/// </summary>
		DataExchangeSet GetExportData()
		{
			var result = ReportFilter.LastReportResult;
			var data = result.Result;

			var headerDataTypes = new List<DataType>();

			// Columns are added without names, so the DataTable gives them default names; the
			// Caption carries the header text.
			var dataRows = new DataTable("ListViewTable");
			if (result.ExportColumnIndexes != null)
			{
				for (int i = 0; i < result.ExportColumnIndexes.Length; i++)
				{
					int colIndex = result.ExportColumnIndexes[i];
					ColumnInfo ci = result.Columns[colIndex];

					// Each header type comes from the report field's data type, kept in step with
					// the DataTable columns for the exporter.
					headerDataTypes.Add(ReportProvider.GetDataFieldType(ci.Field));

					DataColumn dc = new DataColumn();
					// A column's CLR type is taken from the first row's value; a null first value,
					// or an empty result, makes it a string column.
					if (data.Count > 0)
					{
						var val = data[0][colIndex];
						dc.DataType = val == null ? typeof(string) : val.GetType();
					}
					else
						dc.DataType = typeof(string);
					dc.Caption = Translator.GetReportFieldColumnName(ci.Field);
					dataRows.Columns.Add(dc);
				}
			}
			else
			{
				string[] values;
				try
				{
					// CellViewModel of the first row only sets the column count. On an empty
					// result data[0] throws, values becomes empty, and the table gets no columns.
					values = result.CellViewModel(data[0]);
				}
				catch (Exception)
				{
					values = new string[0];
				}

				// Fallback columns are typed OBJECT for the exporter and string in the table, with
				// their index as caption. Example: 4 display values give captions "0" to "3".
				for (int i = 0; i < values.Length; i++)
				{
					headerDataTypes.Add(DataType.OBJECT);
					dataRows.Columns.Add(new DataColumn() { DataType = typeof(string), Caption = i.ToString() });
				}
			}

			// Every row of the result is exported, not only the rows on screen; a row whose values
			// cannot be read is added as all nulls with one slot per column, so the row count
			// still matches.
			for (int i = 0; i < data.Count; i++)
			{
				object[] vals;
				try
				{
					vals = result.GetExportValues(data[i]);
				}
				catch (Exception)
				{
					vals = new object[dataRows.Columns.Count];
				}
				dataRows.Rows.Add(vals);
			}

			// The totals row is appended only while the footer is showing and after it has been
			// computed, so hidden totals are left out of the export.
			if (this.lilFooter.Visibility == ViewStates.Visible && this.totalsRow != null)
			{
				object[] vals;
				try
				{
					// A cell without a total is empty text, which a number or date column can't hold: it goes in as null.
					vals = result.GetExportValues(this.totalsRow).Select(v => string.Empty.Equals(v) ? null : v).ToArray();
				}
				catch (Exception)
				{
					vals = new object[dataRows.Columns.Count];
				}
				dataRows.Rows.Add(vals);
			}

            // The third argument passes whether the footer is visible, which matches whether a
            // totals row was appended above.
            return new DataExchangeSet(Title, dataRows, this.lilFooter.Visibility == ViewStates.Visible, headerDataTypes.ToArray(), null);
		}

		/// <summary>
		/// Sums every numeric column (INT, MONEY, DECIMAL, RATE) across all rows, then builds the
		/// footer. Large results are summed off the UI thread behind a progress dialog; small ones
		/// are summed inline. Both paths finish in OnTotalsComputed.
		/// </summary>
		private void ShowTotals()
        {
            // The footer view was already built and added; showing it again needs no new sums.
            if (totalsComputed)
			{
				this.lilFooter.Visibility = ViewStates.Visible;
				return;
			}

			// indexes maps a result column index to a slot in sums. Example: columns [Name:
			// string, Qty: INT, Price: MONEY] give indexes {1→0, 2→1} and sums [0, 0].
			Dictionary<int, int> indexes = new Dictionary<int, int>(); 
			List<double> sums = new List<double>();

			var res = ReportFilter.LastReportResult;
			if (res == null)
				return;
			var data = res.Result;

			// The loop bound comes from data.Columns while the field comes from res.Columns at the
			// same index, so both lists are taken to line up by position.
			for (int i = 0; i < data.Columns.Count; i++)
			{
				var field = res.Columns[i].Field;
				var dataType = ReportProvider.GetDataFieldType(field);
				switch (dataType)
				{
					case DataType.INT:
					case DataType.MONEY:
					case DataType.DECIMAL:
					case DataType.RATE:
						indexes.Add(i, sums.Count);
						sums.Add(0);
						break;

					default:
						break;
				}
			}

			var total = data.Count;
			try
			{
				// More than 10000 rows are summed on a background thread so the UI stays
				// responsive; the dialog shows progress.
				if (total > 10000)
				{
					var dialog = CustomProgressDialog.Create(this, Translator.GetString("Calculating..."));
					dialog.Show();

					// sums and indexes are captured by the background lambda and handed to
					// OnTotalsComputed on the UI thread once the loop ends.
					DataHelper.FireAndForget(() => {
						for (int i = 0; i < total; i++)
						{
							foreach (var kv in indexes)
							{
								sums[kv.Value] += Convert.ToDouble(data[i][kv.Key]);
							}

							// Progress is posted every 1000 rows, not every row, to limit
							// UI-thread posts. Example: total 25000 at i = 5000 gives
							// 5000*100/25000 = 20 percent.
							if (i % 1000 == 0)
							{
								var newProgress = Math.Min((i * 100) / total, 100);
								newProgress = Math.Max(newProgress, 0);

								this.RunOnUiThread(() => dialog.SetProgressWithText(newProgress));
							}
						}

						// Dismissing the dialog and building the footer both touch views, so they
						// run on the UI thread after the last row.
						this.RunOnUiThread(() => { 
							dialog.Dismiss(); 
							OnTotalsComputed(indexes, sums); 
						});
					});
				}
				else
				{
					for (int i = 0; i < total; i++)
					{
						foreach (var kv in indexes)
						{
							sums[kv.Value] += Convert.ToDouble(data[i][kv.Key]);
						}
					}

					OnTotalsComputed(indexes, sums);
				}
			}
			catch (ArgumentOutOfRangeException) 
			{
				// the list was changed while computing
			}
        }

		/// <summary>
		/// Turns the sums into a footer row and shows it: summed columns get their double total,
		/// other columns get empty text, and the adapter renders the row like a data row, which is
		/// then restyled.
		/// </summary>
		private void OnTotalsComputed(Dictionary<int, int> indexes, List<double> sums)
		{
			var res = ReportFilter.LastReportResult;
			var data = res.Result;

			this.totalsRow = new LazyTableDataRow();
			// Example: with indexes {1→0, 2→1} and sums [12, 340.5], the row is ["", 12.0, 340.5].
			for (int i = 0; i < data.Columns.Count; i++)
				this.totalsRow[i] = indexes.TryGetValue(i, out int sumIndex) ? (object)sums[sumIndex] : string.Empty;

			// The adapter is asked for a fresh view (no convert view) so the footer does not share
			// a recycled list row.
			var view = this.adapter.GetView(this.totalsRow, null);
			view.SetBackgroundColor(ComponentHelper.GetColorFromAttribute(this, Resource.Attribute.DataGridRowFooter_Background));

			// Every TextView inside the footer gets the foreground colour so the text stands out
			// against the footer background.
			foreach (var textView in ComponentHelper.GetAllChildViews<TextView>(view))
				textView.SetTextColor(ComponentHelper.GetColorFromResource(this, Resource.Color.fgColor));

			view.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

			this.lilFooter.AddView(view);
			this.lilFooter.Visibility = ViewStates.Visible;
			// The flag is set only after the view is added, so a later ShowTotals reuses this
			// footer instead of adding another.
			this.totalsComputed = true;
		}

		/// <summary>
		/// Only hides the footer; the computed row and its view stay, so showing again is instant
		/// and reuses the old sums.
		/// </summary>
		private void HideTotals()
		{
			if (this.lilFooter.Visibility == ViewStates.Visible)
				this.lilFooter.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Long press on a row: builds the row's entity id from the report's id fields and, for
		/// operations reports, offers actions that depend on the operation type and the user's
		/// permissions. Other tables, or reports with no id fields, do nothing beyond the early
		/// returns.
		/// </summary>
		protected override void OnListItemLongClick(ListView l, View v, int position, long id)
		{
			var reportResult = ReportFilter.LastReportResult;

            var table = reportResult.Table;
            if (table == null)
                return;

            // Without id fields a row cannot be traced back to its entity, so a long press does
            // nothing.
            var idFields = reportResult.IdFields;
            if (idFields == null || idFields.Length == 0)
                return;

            // The id is read from the pressed row through the report's columns, then the report's
            // fixed constants are merged in, so a value such as OPERATION_TYPE is found even when
            // it is not a column.
            var dim = new SourceItemId(table.Value, new RowReader(reportResult.Result[position], reportResult.Columns), idFields);
            dim.AddConstants(reportResult.IdConstants);

            BusinessDomain.FeedbackProvider.TrackEvent("Feature", "Open Entity from Report");
            
            // Only operation rows get actions; other tables return after the tracking event.
            if (table == DbTable.TB_OPERATION)
            {
                var operObj = dim[DataField.OPERATION_TYPE];
                if (operObj == null)
                    return;
                
                // Both the type and the internal id must convert; a failure is logged and the
                // press is ignored.
                var operId = dim[DataField.OPERATION_INT_ID];
                OperationType operType;
                long operIntId;
                try
                {
                    operType = (OperationType)Enum.ToObject(typeof(OperationType), operObj);

                    operIntId = Convert.ToInt64(operId);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                    return;
                }

                switch (operType)
                {
                    case OperationType.Sale:
                        // Sales build their own menu instead of using HandleOperationLongClick:
                        // there is no Edit item, and Annul is offered only with the sale
                        // permission and when no invoice has been issued for the sale.
                        var items = new List<KeyValuePair<int, string>>();
                        if (BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsSale") &&
                            Invoice.GetIssuedForOperation(operIntId, operType) == null)
                        {
                            items.Add(new KeyValuePair<int, string>(Resource.Id.miAnnul, Translator.GetString("Annul")));
                        }

                        // With no actions allowed, no dialog is shown.
                        if (items.Count == 0)
                            break;

                        new AlertDialog.Builder(this)
                        .SetTitle(string.Format(Translator.GetString("Sale No. {0}"), Operation.GetFormattedOperationNumber(operIntId)))
                        .SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (o, args) =>
                        {
                            // args.Which is the position in the adapter, which was built from
                            // items in the same order, so it picks the matching key.
                            var key = items[args.Which].Key;
                            switch (key)
                            {
                                case Resource.Id.miAnnul:
                                    new AlertDialog.Builder(this)
                                    .SetMessage(Translator.GetString("Are you sure you want to annul this sale?"))
                                    .SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
                                    {
                                        // Annulling a sale may query receipts and use the fiscal
                                        // device, so it runs off the UI thread; UI work is posted
                                        // back with RunOnUiThread.
                                        DataHelper.FireAndForget(() =>
                                        {
                                            try
                                            {
                                                var sale = Sale.GetById(operIntId);
                                                if (sale == null)
                                                    return;
                                                // Only a receipt of type Purchase for this sale
                                                // counts here; when there is none, FirstOrDefault
                                                // yields null.
                                                sale.Receipt = ECRReceipt.GetForOperation(sale).FirstOrDefault(r => r.ReceiptType == ECRReceiptType.Purchase);
                                                // Without a receipt, or when the receipt lacks the
                                                // full unique sale number info, the sale is annulled
                                                // without printing; otherwise the user chooses
                                                // whether to print a receipt annulment.
                                                if (sale.Receipt == null || !sale.Receipt.CheckContainsFullUniqueSaleNumberInfo())
                                                {
                                                    sale.Annul();
                                                    this.RunOnUiThread(() => Refresh());
                                                } 
                                                else
                                                {
                                                    this.RunOnUiThread(() =>
                                                    {
                                                        new AlertDialog.Builder(this)
                                                        .SetMessage(Translator.GetString("Do you want to print cash receipt annulment?"))
                                                        .SetPositiveButton(Translator.GetString("Yes"), (o2, args2) =>
                                                        {
                                                            DataHelper.FireAndForget(() =>
                                                            {
                                                                // will retry printing only if user wants it
                                                                HardwareErrorResponse response = new HardwareErrorResponse();
                                                                // Retry is reset at the start of each pass, so the
                                                                // loop repeats only when HandleHardwareError sets it
                                                                // for this failure.
                                                                do
                                                                {
                                                                    response.Retry = false;
                                                                    try
                                                                    {
                                                                        sale.AnnulAndPrint();
                                                                        this.RunOnUiThread(() => Refresh());
                                                                    }
                                                                    catch (HardwareErrorException ex)
                                                                    {
                                                                        // if the error has license limitation error, no need to retry printing anything
                                                                        if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
                                                                        {
                                                                            // The error is marked as handled before it goes to
                                                                            // the device manager; the user is then asked whether
                                                                            // to open license management, and the loop stops
                                                                            // without retrying.
                                                                            ex.Error.SetInformation("ErrorHandled");
                                                                            BusinessDomain.DeviceManager.HandleHardwareError(ex);
                                                                            this.RunOnUiThread(() =>
                                                                            {
                                                                                new AlertDialog.Builder(this)
                                                                                .SetMessage(Translator.GetString("To print receipts you need a license! Open the SeldaNex licensing?"))
                                                                                .SetNegativeButton(Translator.GetString("No"), (sender, args3) =>
                                                                                {
                                                                                    // nothing to do atm
                                                                                })
                                                                                .SetPositiveButton(Translator.GetString("Yes"), (sender, args3) =>
                                                                                {
                                                                                    DataHelper.FireAndForget(() =>
                                                                                    {
                                                                                        Warehouse.Sync.SyncHelper.OpenManagement(true, true);
                                                                                    });
                                                                                })
                                                                                .Show();
                                                                            });
                                                                            break;
                                                                        }

                                                                        // For other hardware errors, the device manager's
                                                                        // response decides whether to try printing again.
                                                                        response = BusinessDomain.DeviceManager.HandleHardwareError(ex);
                                                                        if (!response.Retry)
                                                                            break;
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        // Any non-hardware failure is logged, reported with
                                                                        // a toast, and ends the loop.
                                                                        ErrorHandling.LogException(ex);
                                                                        LongToast(Translator.GetString("An error occurred while saving the operation!"));
                                                                        break;
                                                                    }
                                                                }
                                                                while (response.Retry);
                                                            });
                                                        })
                                                        .SetNegativeButton(Translator.GetString("No"), (o2, args2) =>
                                                        {
                                                            // Choosing not to print still annuls the sale,
                                                            // without the device.
                                                            DataHelper.FireAndForget(() =>
                                                            {
                                                                try
                                                                {
                                                                    sale.Annul();
                                                                    this.RunOnUiThread(() => Refresh());
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    ErrorHandling.LogException(ex);
                                                                }
                                                            });
                                                        })
                                                        .Show();
                                                    });
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                ErrorHandling.LogException(ex);
                                            }
                                        });
                                    })
                                    .SetNegativeButton(Translator.GetString("No"), (o1, args1) =>
                                    {
                                        // nothing to do here
                                    })
                                    .Show();
                                    break;
                            }
                        })
                        .Show();
                        break;

                    // Purchases and deliveries share one permission and both open the
                    // OperationPurchase screen for editing.
                    case OperationType.Purchase:
                    case OperationType.Delivery:
                        if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsDelivery"))
                            return;

                        // The annul delegate loads the operation by id and annuls it; when no such
                        // operation exists, ?. skips the call.
                        HandleOperationLongClick<OperationPurchase>(
                            operIntId, 
                            Translator.GetString("Purchase No. {0}"), 
                            Translator.GetString("Are you sure you want to annul this purchase?"),
                            operationId => Purchase.GetById(operationId)?.Annul());
                        break;

                    case OperationType.Waste:
                        if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsWaste"))
                            return;

                        HandleOperationLongClick<OperationWaste>(
                            operIntId,
                            Translator.GetString("Waste No. {0}"),
                            Translator.GetString("Are you sure you want to annul this waste?"),
                            operationId => Warehouse.AdvancedOperations.Business.Operations.Waste.GetById(operationId)?.Annul());
                        break;

                    case OperationType.SalesOrder:
                        if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsOrders"))
                            return;

                        // Sales orders add a "Create as a sale" item when the user may make sales;
                        // that item is handled by the second delegate, since the shared handler
                        // covers only Edit and Annul.
                        HandleOperationLongClick<OperationSalesOrder>(
                            operIntId,
                            Translator.GetString("Sales Order No. {0}"),
                            Translator.GetString("Are you sure you want to annul this sales order?"),
                            operationId => Warehouse.AdvancedOperations.Business.Operations.SalesOrder.GetById(operationId)?.Annul(),
                            menuItems =>
                            {
                                if (BusinessDomain.RestrictionTree.HasAccess("mnuOperSales"))
                                    menuItems.Add(new KeyValuePair<int, string>(Resource.Id.miTransformToSale, Translator.GetString("Create as a sale")));
                            },
                            (operationId, key) =>
                            {
                                switch (key)
                                {
                                    case Resource.Id.miTransformToSale:
                                        var salesOrder = Warehouse.AdvancedOperations.Business.Operations.SalesOrder.GetById(operationId);
                                        if (salesOrder == null)
                                            return;
                                        // CheckCanTransformOperation shows the reason in a dialog
                                        // when the order cannot be transformed.
                                        if (!CheckCanTransformOperation(salesOrder))
                                            return;

                                        new AlertDialog.Builder(this)
                                        .SetMessage(Translator.GetString("Are you sure you want to create a sale based on this sales order?"))
                                        .SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
                                        {
                                            // Price rules run when the transformation starts; if
                                            // they return false, no sale screen is opened.
                                            if (!PriceRule.ApplyOnTransformationStarted(salesOrder, OperationType.Sale))
                                                return;

                                            // The new sale screen gets the order's location,
                                            // partner and id so it can be filled from the order.
                                            var saleIntent = new Intent(this, typeof(OperationSale));
                                            saleIntent.PutExtra("locationId", salesOrder.LocationId);
                                            saleIntent.PutExtra("customerId", salesOrder.PartnerId);
                                            saleIntent.PutExtra("salesOrderId", operationId);
                                            this.StartActivity(saleIntent);
                                        })
                                        .SetNegativeButton(Translator.GetString("No"), (o1, args1) =>
                                        {
                                            // nothing to do here
                                        })
                                        .Show();
                                        break;
                                }
                            }
                            );
                        break;

                    case OperationType.PurchaseOrder:
                        if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditDocsRequests"))
                            return;

                        HandleOperationLongClick<OperationPurchaseOrder>(
                            operIntId,
                            Translator.GetString("Purchase Order No. {0}"),
                            Translator.GetString("Are you sure you want to annul this purchase order?"),
                            operationId => Warehouse.AdvancedOperations.Business.Operations.PurchaseOrder.GetById(operationId)?.Annul(),
                            menuItems =>
                            {
                                // Receiving as a purchase also needs purchase prices to be visible
                                // to the logged-in user, not only the deliveries permission.
                                if (BusinessDomain.RestrictionTree.HasAccess("mnuOperDeliveries") && !BusinessDomain.LoggedInUser.HideItemsPurchasePrice)
                                    menuItems.Add(new KeyValuePair<int, string>(Resource.Id.miTransformToPurchase, Translator.GetString("Receive as a purchase")));
                            },
                            (operationId, key) =>
                            {
                                switch (key)
                                {
                                    case Resource.Id.miTransformToPurchase:
                                        var purchaseOrder = Warehouse.AdvancedOperations.Business.Operations.PurchaseOrder.GetById(operationId);
                                        if (purchaseOrder == null)
                                            return;
                                        if (!CheckCanTransformOperation(purchaseOrder))
                                            return;

                                        new AlertDialog.Builder(this)
                                        .SetMessage(Translator.GetString("Are you sure you want to receive a purchase based on this purchase order?"))
                                        .SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
                                        {
                                            if (!PriceRule.ApplyOnTransformationStarted(purchaseOrder, OperationType.Delivery))
                                                return;

                                            // Same hand-off as the sale case above, with the
                                            // purchase order id under "purchaseOrderId" and the
                                            // partner under "customerId".
                                            var purchaseIntent = new Intent(this, typeof(OperationPurchase));
                                            purchaseIntent.PutExtra("locationId", purchaseOrder.LocationId);
                                            purchaseIntent.PutExtra("customerId", purchaseOrder.PartnerId);
                                            purchaseIntent.PutExtra("purchaseOrderId", operationId);
                                            this.StartActivity(purchaseIntent);
                                        })
                                        .SetNegativeButton(Translator.GetString("No"), (o1, args1) =>
                                        {
                                            // nothing to do here
                                        })
                                        .Show();
                                        break;
                                }
                            }
                            );
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Shared action dialog for the editable operation types. T is the activity that edits the
        /// operation. Edit and Annul are always listed first, extra items can be appended by
        /// tryAppendAction, and any key other than Edit or Annul goes to tryHandleAction.
        /// </summary>
        private void HandleOperationLongClick<T>(long operationId, string title, string annulMessage, Action<long> annulAction, Action<List<KeyValuePair<int,string>>> tryAppendAction = null, Action<long, int> tryHandleAction = null)
        {
            var items = new List<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int, string>(Resource.Id.miEdit, Translator.GetString("Edit")),
                new KeyValuePair<int, string>(Resource.Id.miAnnul, Translator.GetString("Annul"))
            };
            // Items are appended after Edit and Annul, so the first two positions never change.
            tryAppendAction?.Invoke(items);

            new AlertDialog.Builder(this)
            .SetTitle(string.Format(title, Operation.GetFormattedOperationNumber(operationId)))
            .SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (o, args) =>
            {
                // The tapped position indexes the same list that fed the adapter, including the
                // appended items.
                var key = items[args.Which].Key;
                switch (key)
                {
                    case Resource.Id.miAnnul:
                        new AlertDialog.Builder(this)
                        .SetMessage(annulMessage)
                        .SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
                        {
                            try
                            {
                                // Unlike the sale path, this annul runs on the UI thread, and the
                                // refresh starts only if it did not throw; an exception is logged.
                                annulAction(operationId);
                                this.Refresh();
                            }
                            catch (Exception ex)
                            {
                                ErrorHandling.LogException(ex);
                            }
                        })
                        .SetNegativeButton(Translator.GetString("No"), (o1, args1) =>
                        {
                            // nothing to do here
                        })
                        .Show();
                        break;

                    case Resource.Id.miEdit:
                        // The edit screen receives the operation id and is started for a result,
                        // so a successful edit triggers Refresh in OnActivityResult.
                        var intent = new Intent(this, typeof(T));
                        intent.PutExtra("operationId", operationId);
                        this.StartActivityForResult(intent, EDIT_OPERATION_REQUEST_CODE);
                        break;

                    default:
                        // Keys handled by neither case go to the caller's handler; without one,
                        // they are ignored.
                        tryHandleAction?.Invoke(operationId, key);
                        break;
                }
            })
            .Show();
        }

        /// <summary>
        /// Returns the operation's own answer; when it cannot be transformed, the callback shows
        /// the given message in a dialog on this activity.
        /// </summary>
        private bool CheckCanTransformOperation(Operation operation)
        {
            return operation.CheckCanTransform(message =>
            {
                new AlertDialog.Builder(this)
                    .SetMessage(message)
                    .SetNeutralButton(Translator.GetString("OK"), (sender, args) => { })
                    .Show();
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any result other than Ok (such as a cancelled picker or an edit screen closed
            // without saving) does nothing.
            if (resultCode != Result.Ok)
                return;

            if(requestCode == EDIT_OPERATION_REQUEST_CODE)
            {
                Refresh();
            }
            else if(requestCode == CHOOSE_EXPORT_FILE_REQUEST_CODE)
            {
                // The picker's intent carries the document URI; without it there is nowhere to
                // write.
                if(data == null)
                    return;

                DataHelper.FireAndForget(() => {
                    // The exporter is looked up again by the stored id; if it is no longer
                    // registered, nothing is written.
                    var exporter = ApplicationDomain.DataExporters.FirstOrDefault(e => e.ExchangeId == selectedExchangerId);
                    if (exporter == null)
                        return;

                    // The chosen document is opened for writing through the content resolver,
                    // since the picker gives a content URI rather than a file path.
                    var stream = this.ContentResolver.OpenOutputStream(data.Data, "w");
                    var settings = new ExportSettings();
                    settings.FileName = selectedFileName;
                    settings.ToFile = true;
                    // The exporter hands its text lines to this callback instead of writing a file
                    // itself. The writer uses UTF-8 without a byte order mark and leaves the
                    // stream open, so the finally block can still flush and close it.
                    settings.CustomSaveLines = lines =>
                    {
                        using (var tw = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
                        {
                            foreach (var line in lines)
                            {
                                tw.WriteLine(line);
                            }
                            tw.Flush();
                        }
                    };
                    try
                    {
                        // GetExportData reads lilFooter.Visibility from this background thread to
                        // decide whether totals are included.
                        exporter.Export(settings, GetExportData());
                        var config = BusinessDomain.AppConfiguration;
                        // The last used exporter is saved only after a successful export;
                        // ChooseExportType uses it as the spinner's initial choice next time.
                        config.LastExporter = exporter.ExchangeId;
                        config.SaveSetting(() => config.LastExporter);
                        // The message shows the file name typed in the dialog; the picker may have
                        // saved the document under a different name or folder.
                        LongToast(Translator.GetString("File saved at:") + " " + settings.FileName);
                    }
                    catch (LicenseLimitationException ex)
                    {
                        MessageError.ShowDialog(ex.Message, ErrorSeverity.Warning, ex);
                    }
                    catch (IOException ex)
                    {
                        MessageError.ShowDialog(string.Format(Translator.GetString("Error occurred while saving export to \"{0}\". Please check if you have write permissions to that location."), settings.FileName), ErrorSeverity.Warning, ex);
                    }
                    catch (Exception ex)
                    {
                        MessageError.ShowDialog(Translator.GetString("Error occurred while performing export."), ErrorSeverity.Warning, ex);
                    }
                    finally
                    {
                        // Runs whether the export succeeded or failed, so the document stream is
                        // always flushed and closed.
                        stream.Flush();
                        stream.Close();
                    }
                });
            }
        }

        /// <summary>
        /// Reloads the shared result after an operation changes: Restart runs off the UI thread
        /// behind a non-cancelable spinner, and the count is read there too, so the UI thread only
        /// dismisses the dialog and updates the list.
        /// </summary>
        private void Refresh()
        {
            var prog = new ProgressDialog(this);
            prog.SetProgressStyle(ProgressDialogStyle.Spinner);
            prog.SetMessage(Translator.GetString("Loading..."));
            prog.SetCancelable(false);
            prog.Show();

            DataHelper.FireAndForget(() => {
                var res = ReportFilter.LastReportResult;
                // Restart reloads the same result object the adapter already holds, so notifying
                // the adapter is enough and no new adapter is needed.
                res.Result.Restart();
                var resultCount = res.Result.Count;
                this.RunOnUiThread(() => {
                    prog.Dismiss();
                    if (resultCount == 0)
                        LongToast(Translator.GetString("No data available"));

                    // The list is redrawn from the reloaded data; an empty result also shows a
                    // toast. The footer and totalsComputed are left as they were.
                    this.adapter.NotifyDataSetChanged();
                });
            });
        }
    }
}
