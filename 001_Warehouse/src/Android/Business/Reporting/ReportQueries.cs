/*
 * Defines five report queries for the Android reporting screens, each built the same way. Each
 * constructor sets a translated Name, appends filters on data fields and registers one Order. Its
 * ExecuteReport runs the matching DataAccessProvider report method with the given DataQuery and
 * wraps the result in an AndroidDataQueryResult, whose view model turns raw cells into display
 * strings. Four of the reports let AutoGenerateViewModel pair every column with its header; the
 * app log report picks its cells explicitly.
 */
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Business.Resources;
using Warehouse.Data;

namespace Android.Business.Reporting
{
	public class ReportQueryAppLogEntries : ReportQueryBase
	{
		public ReportQueryAppLogEntries()
		{
			// Name is the translator's text for this report's message type.
			Name = Translator.GetString(MessageType.ReportAppLogEntries);

			//filters
			AppendFilter(new FilterDateTimeRange(true, true, DataFilterLabel.AppLogTimeStamp, DataField.AppLogTimeStamp));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.AppLogMessage, DataField.AppLogMessage));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.UserName, DataField.UserName));

			//sorting
			AppendOrder(new Order(DataField.AppLogTimeStamp, DataField.UserName, DataField.AppLogMessage));
		}

		/// <summary>
		/// The cells alternate label and value: timestamp label, timestamp, an empty label,
		/// message, user label, user name, access label, access level, so eight strings per row.
		/// Only the four fields are exported, as raw values. A field missing from the result's
		/// Columns drops its value cell while its label stays.
		/// </summary>
		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			return new AndroidDataQueryResult(BusinessDomain.DataAccessProvider.ReportAppLogEntries(dataQuery))
						.GenerateViewModel(
							Translator.GetReportFieldColumnName(DataField.AppLogTimeStamp), DataField.AppLogTimeStamp,
							string.Empty, DataField.AppLogMessage,
							Translator.GetReportFieldColumnName(DataField.UserName), DataField.UserName,
							Translator.GetReportFieldColumnName(DataField.UserAccessLevel), DataField.UserAccessLevel);
		}
	}

	public class ReportQueryBGNRAAnnulledSales : ReportQueryBase
	{
		public ReportQueryBGNRAAnnulledSales()
		{
			Name = Translator.GetString(MessageType.ReportBGNRA_AnnuledSales);

			//filters
			AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
			AppendFilter(new FilterDateTimeRange(true, true, DataFilterLabel.OperationDateTime, DataField.OperationDateTime));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.ECRReceiptECRID, DataField.ECRReceiptECRID));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.OperationsUserName, DataField.OperationUserName));

			//sorting
			AppendOrder(new Order(
				DataField.OperationNumber,
				DataField.OperationDateTime,
				DataField.LocationName,
				DataField.OperationUserName));
		}

		/// <summary>
		/// AutoGenerateViewModel gives two cells per result column, header then formatted value, so
		/// the cell count follows the columns the provider returns, not the filters declared here.
		/// </summary>
		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			return new AndroidDataQueryResult(BusinessDomain.DataAccessProvider.ReportBGNRAAnnulledSales(dataQuery)).AutoGenerateViewModel();
		}
	}

	public class ReportQueryBGNRAItemsFlow : ReportQueryBase
	{
		public ReportQueryBGNRAItemsFlow()
		{
			Name = Translator.GetString(MessageType.ReportBGNRA_ItemsFlow);

			//filters
			AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.ItemCode, DataField.ItemCode));

			//sorting
			AppendOrder(new Order(DataField.OperationDate, DataField.LocationName));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			// Same wrapping as the annulled sales report: one header and one value cell per
			// returned column.
			return new AndroidDataQueryResult(BusinessDomain.DataAccessProvider.ReportBGNRAItemsFlow(dataQuery)).AutoGenerateViewModel();
		}
	}

	public class ReportQueryBGNRAListClients : ReportQueryBase
	{
		public ReportQueryBGNRAListClients()
		{
			Name = Translator.GetString(MessageType.ReportBGNRA_ListClients);

			//filters
			AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerCode, DataField.PartnerCode));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerName, DataField.PartnerName));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerBulstat, DataField.PartnerBulstat));

			//sorting
			AppendOrder(new Order(DataField.PartnerCode, DataField.PartnerName, DataField.PartnerBulstat));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			// Same wrapping, so partner columns are shown in the order the provider returns them.
			return new AndroidDataQueryResult(BusinessDomain.DataAccessProvider.ReportBGNRAListClients(dataQuery)).AutoGenerateViewModel();
		}
	}

	public class ReportQueryBGNRAListItems : ReportQueryBase
	{
		public ReportQueryBGNRAListItems()
		{
			Name = Translator.GetString(MessageType.ReportBGNRA_ListItems);

			//filters
			AppendFilter(new FilterFind(true, true, DataFilterLabel.ItemCode, DataField.ItemCode));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.ItemName, DataField.ItemName));

			//sorting
			AppendOrder(new Order(DataField.ItemCode, DataField.ItemName));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			// Same wrapping, with every returned column both shown and exported.
			return new AndroidDataQueryResult(BusinessDomain.DataAccessProvider.ReportBGNRAListItems(dataQuery)).AutoGenerateViewModel();
		}
	}
}
