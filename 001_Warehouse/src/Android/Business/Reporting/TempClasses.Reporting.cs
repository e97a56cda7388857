/*
 * Defines the report queries for BG/NRA purchases and sales, business-date turnover, and sales and
 * purchases by document, item or location, each deriving from ReportQueryBase. The constructor of
 * each runs first: it sets a translated Name and registers filters with AppendFilter and, in most
 * reports, a sort order with AppendOrder. Later, ExecuteReport receives a DataQuery. Some reports
 * first append hidden-column filters to it. Every report then passes the query to a matching
 * method on the static BusinessDomain.DataAccessProvider, wraps the result in
 * AndroidDataQueryResult, and builds a view model, either automatically or from an explicit column
 * list.
 */
using Android.Business;
using System.Text;
using System.Runtime.CompilerServices;
using System.Data;

namespace Android.Business.Reporting {
	/// <summary>
	/// BG/NRA purchases overview report. It filters on operation number, operation date-time,
	/// location name and operator user name. Its view model comes from AutoGenerateViewModel, so no
	/// column list is written in this class.
	/// </summary>
	public class ReportQueryBGNRAPurchasesOverview : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryBGNRAPurchasesOverview() {
			// The English literal goes through Translator.GetString when the object is
			// constructed, so the stored Name follows the translation active at that moment.
			Name = Warehouse.Business.Translator.GetString("BG/NRA Purchases overview");
			// Each of the four filters here gets the same two leading boolean arguments (true,
			// true). The turnover and by-items reports further down vary them.
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			// The date filter column differs by report: OPER_DATETIME here and in the
			// returned-sales and sales overviews, OPER_TIMESTAMP in sales detail, OPER_DATE in the
			// document and item reports, PAY_DATE in turnover.
			AppendFilter(new Warehouse.Business.Reporting.FilterDateTimeRange(true, true, Warehouse.Business.DataFilterLabel.OperationDateTime, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATETIME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			// The sort fields are the same four fields the filters cover, listed in the same
			// order.
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.OPER_DATETIME,
				Warehouse.Data.DataField.LOC_NAME,
				Warehouse.Data.DataField.OPUSER_NAME
			}));
		}

		/// <summary>
		/// Hands the query to the provider unchanged; unlike the document and item reports, no
		/// hidden-column filters are added first.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{

			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportBGNRAPurchasesOverview(dataQuery)).AutoGenerateViewModel();
		}

	}


	/// <summary>
	/// Returned-sales report. It uses the purchases-overview filters plus a find filter on the ECR
	/// receipt ECRID.
	/// </summary>
	public class ReportQueryBGNRAReturnedSales : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryBGNRAReturnedSales() {
			Name = Warehouse.Business.Translator.GetString("BG/NRA Returned sales");
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterDateTimeRange(true, true, Warehouse.Business.DataFilterLabel.OperationDateTime, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATETIME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			// The ECR receipt ECRID filter appears in the returned-sales, sales-detail and
			// sales-overview reports, but not in the purchases overview.
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.ECRReceiptECRID, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.ECRRCPT_ECRID
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			// ECRRCPT_ECRID is filterable but is not among the sort fields.
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.OPER_DATETIME,
				Warehouse.Data.DataField.LOC_NAME,
				Warehouse.Data.DataField.OPUSER_NAME
			}));
		}

		/// <summary>
		/// Same flow as the purchases overview: unchanged query to ReportBGNRAReturnedSales, then
		/// an automatically generated view model.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportBGNRAReturnedSales(dataQuery)).AutoGenerateViewModel();
		}

	}

	/// <summary>
	/// Sales-detail report. Its filter set matches the returned-sales report, but the date filter
	/// uses a different column and the sort order is shorter.
	/// </summary>
	public class ReportQueryBGNRASalesDetail : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryBGNRASalesDetail() {
			Name = Warehouse.Business.Translator.GetString("BG/NRA Sales detail");
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			// The label is OperationDate, but the field is OPER_TIMESTAMP and the filter type is
			// still a date-time range. Label and column are chosen independently here.
			AppendFilter(new Warehouse.Business.Reporting.FilterDateTimeRange(true, true, Warehouse.Business.DataFilterLabel.OperationDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_TIMESTAMP
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.ECRReceiptECRID, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.ECRRCPT_ECRID
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			// Only three sort fields; the timestamp column used by the date filter is not among
			// them.
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.LOC_NAME,
				Warehouse.Data.DataField.OPUSER_NAME
			}));
		}

		/// <summary>
		/// Passes the query untouched to ReportBGNRASalesDetail and lets AutoGenerateViewModel
		/// choose the columns.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{

			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportBGNRASalesDetail(dataQuery)).AutoGenerateViewModel();
		}

	}

	/// <summary>
	/// Sales-overview report. Its filters and sort order are identical to the returned-sales
	/// report; only the provider method called in ExecuteReport differs.
	/// </summary>
	public class ReportQueryBGNRASalesOverview : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryBGNRASalesOverview() {
			Name = Warehouse.Business.Translator.GetString("BG/NRA Sales overview");
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterDateTimeRange(true, true, Warehouse.Business.DataFilterLabel.OperationDateTime, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATETIME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.ECRReceiptECRID, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.ECRRCPT_ECRID
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.OPER_DATETIME,
				Warehouse.Data.DataField.LOC_NAME,
				Warehouse.Data.DataField.OPUSER_NAME
			}));
		}

		/// <summary>
		/// Calls ReportBGNRASalesOverview with the unmodified query and auto-generates the view
		/// model.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportBGNRASalesOverview(dataQuery)).AutoGenerateViewModel();
		}

	}

	/// <summary>
	/// Turnover report grouped on payment data. It registers no sort order, and its filter flags
	/// vary from filter to filter instead of all being (true, true).
	/// </summary>
	public class ReportQueryBusinessDateTurnover : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryBusinessDateTurnover() {
			Name = Warehouse.Business.Translator.GetString("Business date turnover");
			// A date range (not date-time) on PAY_DATE, with a first flag of false. The first flag
			// is also false for the operator and payment-type filters.
			AppendFilter(new Warehouse.Business.Reporting.FilterDateRange(false, true, Warehouse.Business.DataFilterLabel.PaymentDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PAY_DATE
			}));
			// The partner and location filters pass (true, false), the reverse of the date,
			// operator and payment-type filters.
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.PartnerName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PARTNER_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			// This filter targets OPUSER_BUSINESS_DATE_NAME rather than OPUSER_NAME. That is the
			// same operator field requested as a view-model column in ExecuteReport below.
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(false, true, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_BUSINESS_DATE_NAME
			}));
			// A choice filter whose options come from PaymentType.GetAllFilters(); the long type
			// argument is the type of value each choice carries for PAY_PAYT_ID.
			AppendFilter(new Warehouse.Business.Reporting.FilterChoose<long>(false, true, Warehouse.Business.Entities.PaymentType.GetAllFilters(), Warehouse.Business.DataFilterLabel.PaymentTypeId, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PAY_PAYT_ID
			})
			{
				// The object initializer assigns InvalidValue after the FilterChoose constructor
				// has run, before the filter is appended.
				InvalidValue = -1L
			});
			// A compare filter on the payment amount, with both flags true.
			AppendFilter(new Warehouse.Business.Reporting.FilterCompare(true, true, Warehouse.Business.DataFilterLabel.PaymentAmount, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PAY_AMOUNT
			}));
		}

		/// <summary>
		/// Reads BusinessDayStartEndTime and CalculateTurnoverUsingOperationUser from
		/// AppConfiguration on every call, not in the constructor, so a settings change applies to
		/// the next run of an existing report object. The view model gets exactly four columns:
		/// payment date, business-date operator name, payment type id and amount.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			return new AndroidDataQueryResult(Warehouse.Business.BusinessDomain.DataAccessProvider.ReportTurnover(dataQuery, Warehouse.Business.BusinessDomain.AppConfiguration.BusinessDayStartEndTime, Warehouse.Business.BusinessDomain.AppConfiguration.CalculateTurnoverUsingOperationUser)).GenerateViewModel(new object[]
			{

				Warehouse.Data.DataField.PAY_DATE,

				Warehouse.Data.DataField.OPUSER_BUSINESS_DATE_NAME,

				Warehouse.Data.DataField.PAY_PAYT_ID,

				Warehouse.Data.DataField.PAY_AMOUNT
			});
		}

	}

	/// <summary>
	/// Purchases-by-document report. Its constructor differs from ReportQuerySales only in Name and
	/// in the operation type given to AppendOperTypeAddonFilters. Its ExecuteReport differs in the
	/// provider method and the total-amount column.
	/// </summary>
	public class ReportQueryPurchases : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQueryPurchases() {
			Name = Warehouse.Business.Translator.GetString("Purchases by documents");
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterDateRange(true, true, Warehouse.Business.DataFilterLabel.OperationDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.PartnerName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PARTNER_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			// Operator name is the only filter in this constructor with (true, false); the other
			// four pass (true, true).
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			// The inherited base-class method is called with OperationType.Purchase after the five
			// explicit filters and before the sort order is appended.
			AppendOperTypeAddonFilters(Warehouse.Data.OperationType.Purchase);
			// Item name and code are sort fields here even though no constructor filter covers
			// them; both are among the hidden fields ExecuteReport adds.
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.OPER_DATE,
				Warehouse.Data.DataField.OPDET_ITEM_NAME,
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}));
		}

		/// <summary>
		/// Before querying, appends twelve DataFilter entries, one per field, each with only
		/// ShowColumns = false set: item code, name, three barcode fields, barcode type, tax-group
		/// code and name, location address, currency code, locked flag and locked-by. They go into
		/// the Filters of the DataQuery passed in, so the caller's query object is what gets
		/// extended.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_1
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_2
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE_TYPE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_ADDRESS
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.CURR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED_BY
			}){
				ShowColumns = false
			});
			// The column list mixes DbField constants with a translated "Currency" string, which
			// is why it is an object[]; the string is translated on every call. Purchases use
			// OPER_PURCHASE_TOTALAMOUNT_WITHTAX_CURRENCY, while sales use
			// OPER_TOTALAMOUNT_WITHTAX_CURRENCY.
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportPurchasesByTotal(dataQuery)).GenerateViewModel(new object[]
			{

				Warehouse.Data.DataField.OPER_NO,

				Warehouse.Data.DataField.OPER_DATE,

				Warehouse.Data.DataField.LOC_NAME,

				Warehouse.Data.DataField.PARTNER_NAME,

				Warehouse.Business.Translator.GetString("Currency"),

				Warehouse.Data.DataField.OPER_PURCHASE_TOTALAMOUNT_WITHTAX_CURRENCY
			});
		}

	}

	/// <summary>
	/// Sales-by-document report. It mirrors ReportQueryPurchases but uses OperationType.Sales and
	/// the sales provider and total column.
	/// </summary>
	public class ReportQuerySales : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQuerySales() {
			Name = Warehouse.Business.Translator.GetString("Sales by documents");
			AppendFilter(new Warehouse.Business.Reporting.FilterRange(true, true, Warehouse.Business.DataFilterLabel.OperationNumber, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterDateRange(true, true, Warehouse.Business.DataFilterLabel.OperationDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.PartnerName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PARTNER_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			// The operation-type add-on filters for Sales are appended in the same position as in
			// the purchases report: after the explicit filters, before the order.
			AppendOperTypeAddonFilters(Warehouse.Data.OperationType.Sales);
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_NO,
				Warehouse.Data.DataField.OPER_DATE,
				Warehouse.Data.DataField.OPDET_ITEM_NAME,
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}));
		}

		/// <summary>
		/// Adds the same twelve hidden-column filters, in the same order, as the
		/// purchases-by-document report.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_1
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_2
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE_TYPE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_ADDRESS
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.CURR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED_BY
			}){
				ShowColumns = false
			});
			// ReportSalesByTotal receives the query with the hidden filters already added. The
			// view model lists six columns, including the translated "Currency" header and the
			// sales total in currency.
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportSalesByTotal(dataQuery)).GenerateViewModel(new object[]
			{

				Warehouse.Data.DataField.OPER_NO,

				Warehouse.Data.DataField.OPER_DATE,

				Warehouse.Data.DataField.LOC_NAME,

				Warehouse.Data.DataField.PARTNER_NAME,

				Warehouse.Business.Translator.GetString("Currency"),

				Warehouse.Data.DataField.OPER_TOTALAMOUNT_WITHTAX_CURRENCY
			});

		}

	}

	/// <summary>
	/// Sales-by-items report. Most filters pass (true, false); only the item-name filter passes
	/// (true, true). It is the only class in this file that overrides HelpFile.
	/// </summary>
	public class ReportQuerySalesByItems : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQuerySalesByItems() {
			Name = Warehouse.Business.Translator.GetString("Sales by items");
			AppendFilter(new Warehouse.Business.Reporting.FilterDateRange(true, false, Warehouse.Business.DataFilterLabel.OperationDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.ItemCode, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.ItemName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_NAME
			}));
			// A single barcode filter covers three fields: the main barcode and both additional
			// barcodes.
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.ItemBarcode, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE,
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_1,
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_2
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.PartnerName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PARTNER_NAME
			}));
			// Six sort fields, starting with the operation date, then item code and name,
			// location, partner and operator.
			AppendOrder(new Warehouse.Business.Reporting.Order(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATE,
				Warehouse.Data.DataField.OPDET_ITEM_CODE,
				Warehouse.Data.DataField.OPDET_ITEM_NAME,
				Warehouse.Data.DataField.LOC_NAME,
				Warehouse.Data.DataField.PARTNER_NAME,
				Warehouse.Data.DataField.OPUSER_NAME
			}));
		}


		/// <summary>
		/// Returns a fixed help key string; the other reports here keep whatever the base class
		/// provides.
		/// </summary>
		public override string HelpFile {
			get {
				return "H_SRPT_SALESITEMS";
			}
		}

		/// <summary>
		/// Adds seven hidden-column filters: barcode type, tax-group code and name, location
		/// address, currency code, locked-by and locked, with locked-by before locked. The item
		/// code, name and barcode fields are not added here because the constructor's filters
		/// already reference them.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE_TYPE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_ADDRESS
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.CURR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED_BY
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED
			}){
				ShowColumns = false
			});
			// Only two view-model columns: item name and the OPDET_SALES value from
			// ReportSalesByItems.
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportSalesByItems(dataQuery)).GenerateViewModel(new object[]
			{

				Warehouse.Data.DataField.OPDET_ITEM_NAME,

				Warehouse.Data.DataField.OPDET_SALES
			});
		}

	}

	/// <summary>
	/// Sales-by-locations report. Its filters match sales by items except that location name passes
	/// (true, true) and item name passes (true, false). It registers no sort order.
	/// </summary>
	public class ReportQuerySalesByLocations : Warehouse.Business.Reporting.ReportQueryBase {

		public ReportQuerySalesByLocations() {
			Name = Warehouse.Business.Translator.GetString("Sales by locations");
			AppendFilter(new Warehouse.Business.Reporting.FilterDateRange(true, false, Warehouse.Business.DataFilterLabel.OperationDate, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_DATE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.ItemCode, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_CODE
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.ItemName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.ItemBarcode, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE,
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_1,
				Warehouse.Data.DataField.OPDET_ITEM_ADDITIONAL_BARCODE_2
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, true, Warehouse.Business.DataFilterLabel.LocationName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.OperationsUserName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPUSER_NAME
			}));
			AppendFilter(new Warehouse.Business.Reporting.FilterFind(true, false, Warehouse.Business.DataFilterLabel.PartnerName, new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.PARTNER_NAME
			}));
		}

		/// <summary>
		/// Adds six hidden-column filters. Compared with sales by items, OPER_LOCKED_BY is not
		/// among them.
		/// </summary>
		public override Warehouse.Data.DataQueryResult ExecuteReport(Warehouse.Data.DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITEM_BARCODE_TYPE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPDET_ITAXGR_NAME
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.LOC_ADDRESS
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.CURR_CODE
			}){
				ShowColumns = false
			});
			dataQuery.Filters.Add(new Warehouse.Data.DataFilter(new Warehouse.Data.DbField[]
			{
				Warehouse.Data.DataField.OPER_LOCKED
			}){
				ShowColumns = false
			});
			// Two view-model columns, location name and OPDET_SALES, taken from
			// ReportSalesByLocations.
			return new AndroidDataQueryResult(
	          Warehouse.Business.BusinessDomain.DataAccessProvider.ReportSalesByLocations(dataQuery)).GenerateViewModel(new object[]
			{

				Warehouse.Data.DataField.LOC_NAME,

				Warehouse.Data.DataField.OPDET_SALES
			});
		}

	}
}
