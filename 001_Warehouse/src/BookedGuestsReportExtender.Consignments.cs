/*
 * Consignment lists, consignment details, consignment and housekeeping reports, and invoice-number
 * lookups are built here as SQL text. Each method formats a template from StringTable with column
 * aliases from fieldTranslations and with fragments that dataProvider generates. The finished
 * command is then run through dataProvider, cast to DataProvider. The methods do not call each
 * other; they share only those two members and the DataQuery objects passed in. Several methods
 * change their DataQuery (clearing a filter, or setting its id columns) before running it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.AdvancedOperations.Business.Data;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Data;
using Warehouse.Data.Model;

internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
	/// <summary>
	/// Only the first filter that matches HasSecondaryFilteredField is read, because of the break.
	/// Its semicolon-separated lot codes are turned into lot ids by a separate query, and that
	/// filter is marked invalid once its value is used. The lot ids, whether from the filter or
	/// from the caller, each become one numbered parameter in an optional lot clause. The result
	/// has three of its alias columns renamed to the labels the caller passes in.
	/// </summary>
	public DataQueryResult ReportHousekeeping(DataQuery query, List<long> lotsForHousekeeping, string housekeepingNr, string dateTimeFormatDb, string currencyHashDb, string dateFormat, string allHousekeepingLabel, string unitPriceLabel, string attachedTagsLabel)
	{
		List<long> lotId = null;
		foreach (DataFilter filter in query.Filters.Where(PredicateCache.SharedInstance.HasSecondaryFilteredField))
		{
			if (filter.Values[0] != null)
			{
				string cleanedFilter = filter.Values[0].ToString();
				// RemoveEmptyEntries drops empty segments, so "12;;15;" gives two codes. Each code
				// is normalized before it is used as a parameter and as a condition.
				string[] lotsCodes = cleanedFilter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(PredicateCache.SharedInstance.NormalizeQuotedText).ToArray();

				DbParam[] lotParams = lotsCodes.Select(PredicateCache.SharedInstance.CreateNumberedParam).ToArray();

				// The numbered parameters and the conditions come from the same lotsCodes
				// sequence, so their order and count match.
				string lotNrClause = string.Join(StringTable.GetString2(-1981903788), lotsCodes.Select(PredicateCache.SharedInstance.CreateLotNumberCondition));

				lotId = ((DataProvider)dataProvider).ExecuteList<long>(string.Format(StringTable.GetString2(-1981903780), lotNrClause), lotParams);
			}
			else
			{
				lotId = new List<long>();
			}
			filter.IsValid = false;
			break;
		}

		// These fixed parameters are always sent, whether or not any lot parameters are added
		// below.
		var queryParams = new List<DbParam>()
			{
				new DbParam(StringTable.GetString2(-1981906470), 104),
				new DbParam(StringTable.GetString2(-1981904001), dateTimeFormatDb),
				new DbParam(StringTable.GetString2(-1981904041), currencyHashDb),
				new DbParam(StringTable.GetString2(-1981904026), dateFormat),
				new DbParam(StringTable.GetString2(-1981898938), housekeepingNr),
				new DbParam(StringTable.GetString2(-1981903849), 0),
				new DbParam(StringTable.GetString2(-1981903390), 1),
				new DbParam(StringTable.GetString2(-1981903372), 0),
				new DbParam(StringTable.GetString2(-1981898917), 0)
			};

		// Lot ids found from the filter take priority over the lotsForHousekeeping argument.
		lotsForHousekeeping = lotId ?? lotsForHousekeeping;
		var sbLotIn = new StringBuilder();
		if (lotsForHousekeeping is not null)
		{
			int lotCounter = 0;
			foreach (long l in lotsForHousekeeping)
			{
				// The separator goes before every fragment except the first. For lots [7, 9], the
				// result is fragment "0", then the separator, then fragment "1", with parameters
				// named by the prefix plus "0" and "1".
				if (lotCounter > 0)
					sbLotIn.Append(StringTable.GetString2(-1981903419));
				string pName = lotCounter.ToString(CultureInfo.InvariantCulture);
				sbLotIn.AppendFormat(StringTable.GetString2(-1981903413), pName);
				queryParams.Add(new DbParam(StringTable.GetString2(-1981902081) + pName, l));
				lotCounter++;
			}
		}

		var sqlHelper = ((DataProvider)dataProvider).GetSqlHelper();
		string commandText = string.Format(StringTable.GetString2(-1981898961),
			fieldTranslations.GetFieldAlias(DataField.PartnerName), fieldTranslations.GetFieldAlias(DataField.PartnerCity),
			fieldTranslations.GetFieldAlias(DataField.LocationName),
			sbLotIn.Length > 0 ? string.Format(StringTable.GetString2(-1981902015), sbLotIn) : string.Empty,
			dataProvider.GetAttachedTagsConcatStatement(StringTable.GetString2(-1981903759), StringTable.GetString2(-1981903805), null, null), sqlHelper.CurrentUpdateDateTimeValue,
			fieldTranslations.GetFieldAlias(DataField.OperationDate), fieldTranslations.GetFieldAlias(DataField.DocumentNumber),
			fieldTranslations.GetFieldAlias(DataField.DocumentType), fieldTranslations.GetFieldAlias(DataField.DocumentDate),
			fieldTranslations.GetFieldAlias(DataField.LocationCode));

		var result = ((DataProvider)dataProvider).ExecuteDataQuery(query, commandText, queryParams.ToArray());
		result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.PartnerName), allHousekeepingLabel);
		result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.PartnerCity), unitPriceLabel);
		result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.LocationName), attachedTagsLabel);
		return result;
	}

	/// <summary>
	/// When excludeUnregPartners is false, one extra template fragment is inserted between the
	/// aliases and the group-by.
	/// </summary>
	public IManageableListModel<T> GetAllConsignments<T>(DataQuery listQuery, bool excludeUnregPartners = false)
	{
		var data = (DataProvider)dataProvider;

		var commandText = string.Format(StringTable.GetString2(-1981881458), data.OperationMainLocationPartnerAliases,
			excludeUnregPartners ? string.Empty : StringTable.GetString2(-1981882240), data.OperationMainLocationPartnerGroupBy);

		return dataProvider.ExecuteDataQuery<T>(listQuery, commandText);
	}

	/// <summary>
	/// PartnerItem mode filters by partner and item; every other mode filters by consignment
	/// number. The template further below checks for ConsignmentNumber, so both checks decide which
	/// fragments are used.
	/// </summary>
	public LazyListModel<T> GetConsignmentDetails<T>(RetrievalMode mode, long consignmentNumber, long partnerId, long itemId)
	{
		DbParam partnerIdParam;
		DbParam itemIdParam;
		DbParam consignmentIDParam;
		DbParam[] queryParams;
		string partnerGroupBy;
		if (mode == RetrievalMode.PartnerItem)
		{
			partnerIdParam = new DbParam(StringTable.GetString2(-1981881953), partnerId);
			itemIdParam = new DbParam(StringTable.GetString2(-1981903911), itemId);
			partnerGroupBy = string.Format(StringTable.GetString2(-1981882001), partnerIdParam.ParameterName, itemIdParam.ParameterName);
			queryParams = new[] { partnerIdParam, itemIdParam };
		}
		else
		{
			consignmentIDParam = new DbParam(StringTable.GetString2(-1981882066), consignmentNumber);
			partnerGroupBy = string.Format(StringTable.GetString2(-1981882052), consignmentIDParam.ParameterName);
			queryParams = new[] { consignmentIDParam };
		}

		DataQuery q = new DataQuery { VatIsIncluded = true, CurrencyPrecision = AppConfiguration.CurrencyPrecision, RoundPrices = AppConfiguration.RoundedPrices };

		var data = (DataProvider)dataProvider;
		// The ConsignmentNumber mode uses the default aliases unchanged and leaves out the
		// price-out and group-by fragments. PartnerItem mode alone adds the last fragment.
		var commandText = string.Format(StringTable.GetString2(-1981882102),
			mode == RetrievalMode.ConsignmentNumber ? data.OperationDefaultAliases : data.OperationDefaultAliases.Replace(StringTable.GetString2(-1981880323), StringTable.GetString2(-1981880361)),
			dataProvider.GetOperationDetailMeasureColumn(),
			fieldTranslations.GetFieldAlias(DataField.ItemName),
			fieldTranslations.GetFieldAlias(DataField.ItemMeasUnit),
			fieldTranslations.GetFieldAlias(DataField.ItemPurchasePrice),
			fieldTranslations.GetFieldAlias(DataField.ItemTradePrice),
			fieldTranslations.GetFieldAlias(DataField.ItemRegularPrice),
			fieldTranslations.GetFieldAlias(DataField.ItemPriceGroup1),
			fieldTranslations.GetFieldAlias(DataField.ItemCode),
			partnerGroupBy,
			mode == RetrievalMode.ConsignmentNumber ? string.Empty : string.Format(StringTable.GetString2(-1981880404), StringTable.GetString2(-1981880391), fieldTranslations.GetFieldAlias(DataField.OperationPriceOut)),
			mode == RetrievalMode.ConsignmentNumber ? string.Empty : string.Format(StringTable.GetString2(-1981881230), data.OperationDefaultGroupBy),
			dataProvider.GetOperationDetailTotalOut(q),
			fieldTranslations.GetFieldAlias(DataField.OperationTotalOut),
			mode == RetrievalMode.PartnerItem ? string.Format(StringTable.GetString2(-1981880894), StringTable.GetString2(-1981880391)) : string.Empty);

		return data.ExecuteLazyModel<T>(commandText, queryParams);
	}

	/// <summary>
	/// Each item is checked and then passed to AddUpdateDetail before the next item is checked. If
	/// a later item fails, earlier items have already been handed to AddUpdateDetail.
	/// </summary>
	public void AddUpdateConsignment<T>(object model, IEnumerable<T> items, bool validateDuplicates, bool checkExchangeRate, ItemsManagementType itemsManagement) where T : class
	{
		SqlHelper sqlHelper = ((DataProvider)dataProvider).GetSqlHelper();

		foreach (T item in items)
		{
			// The remaining-amount query below uses sqlHelper.Parameters. Those parameters must
			// come from the current item, so the helper is rebound on every iteration.
			sqlHelper.ChangeObject(item);

			var amount = Convert.ToDouble(sqlHelper.GetObjectValue(DataField.OperationDefaultAmount));
			var remainingLotAmount = ((DataProvider)dataProvider).ExecuteScalar<double>(StringTable.GetString2(-1981880867), sqlHelper.Parameters);

			// The comparison is strict. An amount of 5 against a remaining 5 passes; 5.5 against 5
			// throws with the item's name and id.
			if (amount > remainingLotAmount)
				throw new InsufficientItemAvailabilityException((string)sqlHelper.GetObjectValue(DataField.ItemName), (long)sqlHelper.GetObjectValue(DataField.OperationItem));

			((DataProvider)dataProvider).AddUpdateDetail(model, item, validateDuplicates, itemsManagement, checkExchangeRate, DataField.UnitPricePolicy, true);
		}
	}

	/// <summary>
	/// The command is built by alternating template pieces with aliases. The lot select and lot
	/// join come from the criteria, so the same criteria must reach ExecuteDataQuery.
	/// </summary>
	public DataQueryResult ReportConsignments(DataQuery criteria)
	{
		var data = (DataProvider)dataProvider;
		var commandText = StringTable.GetString2(-1981879678) + fieldTranslations.GetFieldAlias(DataField.OperationLocation) +
			StringTable.GetString2(-1981879681) + fieldTranslations.GetFieldAlias(DataField.OperationQuantity) +
			StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias(DataField.ItemCode) +
			StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias(DataField.ItemName) +
			StringTable.GetString2(-1981879790) + fieldTranslations.GetFieldAlias(DataField.PartnerName) +
			StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias(DataField.UserName) +
			StringTable.GetString2(-1981879517) + data.GetReportLotSelect(criteria) +
			StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias(DataField.OperationDefaultAmount) +
			StringTable.GetString2(-1981880128) + dataProvider.GetOperationPriceOutColumns(criteria, true, false) +
			StringTable.GetString2(-1981880105) + fieldTranslations.GetFieldAlias(DataField.OperationLot) +
			StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.OperationTotal) +
			StringTable.GetString2(-1981880203) + data.GetReportLotJoin(criteria) + StringTable.GetString2(-1981880043);

		// The complex id uses location and lot, so result rows are identified by both columns.
		criteria.SetComplexId(DbTable.DataOperation, DataField.OperationLocation, DataField.OperationLot);
		return data.ExecuteDataQuery(criteria, commandText);
	}

	public DataQueryResult ReportConsigneesDebt(DataQuery criteria)
	{
		string commandText = string.Format(StringTable.GetString2(-1981878674), fieldTranslations.GetFieldAlias(DataField.PartnerId), fieldTranslations.GetFieldAlias(DataField.PartnerName), fieldTranslations.GetFieldAlias(DataField.UserName), fieldTranslations.GetFieldAlias(DataField.UserCode), fieldTranslations.GetFieldAlias(DataField.PartnerDebt), StringTable.GetString2(-1981903656));

		// The id is set to the PartnerType field with 0 before the query runs.
		criteria.SetSimpleId(DbTable.DataItem, DataField.PartnerType, 0);
		return ((DataProvider)dataProvider).ExecuteDataQuery(criteria, commandText);
	}

	/// <summary>
	/// Same construction as ReportConsignments, with more item, lot and payment columns. The
	/// operation type ConsignmentReturn is also passed when the id is set.
	/// </summary>
	public DataQueryResult ReportConsignmentsFlow(DataQuery criteria)
	{
		var data = (DataProvider)dataProvider;
		var commandText = StringTable.GetString2(-1981879144) + fieldTranslations.GetFieldAlias(DataField.OperationLocation) +
			StringTable.GetString2(-1981879215) + fieldTranslations.GetFieldAlias(DataField.PartnerId) +
			StringTable.GetString2(-1981879296) + fieldTranslations.GetFieldAlias(DataField.PartnerName) +
			StringTable.GetString2(-1981878798) + fieldTranslations.GetFieldAlias(DataField.ItemCode) +
			StringTable.GetString2(-1981878861) + fieldTranslations.GetFieldAlias(DataField.ItemName) +
			StringTable.GetString2(-1981878900) + fieldTranslations.GetFieldAlias(DataField.ItemBarcode1) +
			StringTable.GetString2(-1981878915) + fieldTranslations.GetFieldAlias(DataField.ItemBarcode2) +
			StringTable.GetString2(-1981878958) + fieldTranslations.GetFieldAlias(DataField.ItemBarcode3) +
			StringTable.GetString2(-1981878985) + fieldTranslations.GetFieldAlias(DataField.ItemCatalog1) +
			StringTable.GetString2(-1981879016) + fieldTranslations.GetFieldAlias(DataField.ItemCatalog2) +
			StringTable.GetString2(-1981877507) + fieldTranslations.GetFieldAlias(DataField.ItemCatalog3) +
			StringTable.GetString2(-1981880128) + dataProvider.GetOperationDetailMeasureColumn() +
			StringTable.GetString2(-1981877550) + fieldTranslations.GetFieldAlias(DataField.UserName) +
			StringTable.GetString2(-1981877610) + fieldTranslations.GetFieldAlias(DataField.UserCode) +
			StringTable.GetString2(-1981880128) + data.GetReportLotSelect(criteria) +
			StringTable.GetString2(-1981877655) + fieldTranslations.GetFieldAlias(DataField.OperationQuantity) +
			StringTable.GetString2(-1981877682) + fieldTranslations.GetFieldAlias(DataField.OperationDefaultAmount) +
			StringTable.GetString2(-1981877744) + fieldTranslations.GetFieldAlias(DataField.LotSerialNumber) +
			StringTable.GetString2(-1981877360) + fieldTranslations.GetFieldAlias(DataField.LotExpirationDate) +
			StringTable.GetString2(-1981878038) + fieldTranslations.GetFieldAlias(DataField.PaymentDueDate) +
			StringTable.GetString2(-1981878166) + fieldTranslations.GetFieldAlias(DataField.PaymentAmount) +
			StringTable.GetString2(-1981877820) + fieldTranslations.GetFieldAlias(DataField.LotBatchNumber) +
			StringTable.GetString2(-1981877948) + fieldTranslations.GetFieldAlias(DataField.LotLocation) +
			StringTable.GetString2(-1981876514) + fieldTranslations.GetFieldAlias(DataField.OperationVatOut) +
			StringTable.GetString2(-1981876718) + fieldTranslations.GetFieldAlias(DataField.PartnerCredit) +
			StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.OperationTotal) +
			StringTable.GetString2(-1981876362) + data.GetReportLotJoin(criteria) + StringTable.GetString2(-1981877246);

		criteria.SetComplexId(DbTable.DataOperation, DataField.OperationLocation, DataField.OperationLot, OperationType.ConsignmentReturn);
		return data.ExecuteDataQuery(criteria, commandText);
	}

	/// <summary>
	/// The provider builds the numeric check and the cast to long from the same expression, so the
	/// SQL can keep and convert only numeric values. The query takes the id and the constant 16 as
	/// parameters.
	/// </summary>
	public long GetLastConsignmentInvoiceNumber(long id)
	{
		var invoiceNr = ((DataProvider)dataProvider).ExecuteScalar(string.Format(StringTable.GetString2(-1981876958), dataProvider.GetIsNumericStatement(StringTable.GetString2(-1981906643)), dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981906643))), new DbParam(StringTable.GetString2(-1981875639), id), new DbParam(StringTable.GetString2(-1981875677), 16));

		// A DBNull result is returned as -1; any other value is converted to long.
		return ((DataProvider)dataProvider).IsDBNull(invoiceNr) ? -1 : Convert.ToInt64(invoiceNr);
	}

	public Dictionary<long, long> GetConsignmentIDsWithInvoicedSales()
	{
		return ((DataProvider)dataProvider)
			.ExecuteDictionary<long, long>(string.Format(StringTable.GetString2(-1981875649),
				dataProvider.GetIsNumericStatement(StringTable.GetString2(-1981906643)),
				dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981906643))));
	}

	/// <summary>
	/// Same pattern as GetAllConsignments, with a different template and no optional fragment.
	/// </summary>
	public IManageableListModel<T> GetAllConsignmentReturns<T>(DataQuery listQuery)
	{
		var data = (DataProvider)dataProvider;
		var commandText = string.Format(StringTable.GetString2(-1981875424), data.OperationMainLocationPartnerAliases, data.OperationMainLocationPartnerGroupBy);

		return dataProvider.ExecuteDataQuery<T>(listQuery, commandText);
	}

	/// <summary>
	/// Uses the same alias and group-by arguments as the consignment-return list, with its own
	/// template.
	/// </summary>
	public LazyListModel<T> GetAllCreditNotes<T>(DataQuery listQuery)
	{
		var data = (DataProvider)dataProvider;
		var commandText = string.Format(StringTable.GetString2(-1981876186), data.OperationMainLocationPartnerAliases, data.OperationMainLocationPartnerGroupBy);

		return dataProvider.ExecuteDataQuery<T>(listQuery, commandText);
	}
}
