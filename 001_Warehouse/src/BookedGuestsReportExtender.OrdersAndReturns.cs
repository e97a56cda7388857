/*
 * Builds SQL text for operation lists and reports (purchases, purchase returns, returns, sales and
 * warranty cards) and stores and deletes transformation records. The SQL is assembled from
 * StringTable fragments, column aliases from fieldTranslations, and pieces the dataProvider
 * generates per query, such as lot columns, joins, price columns and group-by lists. The text is
 * then handed to dataProvider for execution. Report methods first pass the Operations table, the
 * number and type fields and an OperationType to the query, then run it. The transformation
 * methods share one alias string, cached in extraText and built from BookingInExtraFields.
 * AddUpdateTransformation picks update or insert inside a single transaction.
 */
using System;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Data;
using Warehouse.Data;
using Warehouse.Data.Model;

internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
	/// <summary>
	/// Builds a purchase report by appending fragment-plus-alias pairs in a fixed order, so each
	/// fragment sits between the columns it separates. Moving or dropping one pair shifts every
	/// later column in the SQL.
	/// </summary>
	public DataQueryResult ReportPurchaseOrders(DataQuery query)
	{
		// SELECT
		string select = StringTable.GetString2(-1981927182) + fieldTranslations.GetFieldAlias(DataField.OperationNumber) + StringTable.GetString2(-1981927215) + fieldTranslations.GetFieldAlias(DataField.OperationDate);
		select += StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias(DataField.PartnerName) + StringTable.GetString2(-1981927294) + fieldTranslations.GetFieldAlias(DataField.LocationName);
		select += StringTable.GetString2(-1981927320) + fieldTranslations.GetFieldAlias(DataField.UserName) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias(DataField.OperationDetailNote);
		// The lot columns come from the query, so the selected column set can differ from one call
		// to the next; GetReportLotJoin below supplies the matching join.
		select += StringTable.GetString2(-1981926956) + dataProvider.GetReportLotSelect(query);
		select += StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias(DataField.ItemCode);
		// Purchase reports take their price columns from GetOperationPriceInColumns; the sale and
		// return reports use the PriceOut variant with the same two flags.
		select += StringTable.GetString2(-1981927035) + dataProvider.GetOperationPriceInColumns(query, true, false);
		select += StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.ItemName);
		// The status column is added only in the purchase and sales order reports, not in the two
		// return reports.
		select += StringTable.GetString2(-1981927015) + dataProvider.GetOperationStatusColumn(query);
		// FROM
		string from = StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981927042);

		// Runs after the text is built and before execution. The sale, return and warranty reports
		// make the same call and differ only in the OperationType they pass.
		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.Purchase);
		return dataProvider.ExecuteDataQuery(query, select + from);
	}

	public DataQueryResult ReportPurchaseOrdersByTotal(DataQuery query)
	{
		// Arguments bind to the template's placeholders by position ({0} to {13}), so their order
		// must match the template exactly. The lot select, lot join and lot group come from the
		// same query, so they stay consistent with each other.
		string select = string.Format(StringTable.GetString2(-1981925694),
			fieldTranslations.GetFieldAlias(DataField.OperationNumber), fieldTranslations.GetFieldAlias(DataField.OperationDate),
			fieldTranslations.GetFieldAlias(DataField.PartnerName), fieldTranslations.GetFieldAlias(DataField.LocationName),
			fieldTranslations.GetFieldAlias(DataField.UserName), fieldTranslations.GetFieldAlias(DataField.OperationDetailNote),
			dataProvider.GetReportLotSelect(query), dataProvider.GetReportLotJoin(query), StringTable.GetString2(-1981903656),
			fieldTranslations.GetFieldAlias(DataField.OperationDetailPriceIn), fieldTranslations.GetFieldAlias(DataField.OperationDetailQuantity),
			dataProvider.GetOperationDetailTotalIn(query), fieldTranslations.GetFieldAlias(DataField.OperationDetailTotalIn),
			dataProvider.GetReportLotGroup(query));

		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.Purchase);
		return dataProvider.ExecuteDataQuery(query, select);
	}

	public IManageableListModel<T> GetAllPurchaseReturns<T>(DataQuery query)
	{
		// The provider's shared location/partner aliases and group-by fill positions {0} and {1}
		// of the template; GetAllReturns and GetAllSalesOrders follow the same pattern.
		var select = string.Format(StringTable.GetString2(-1981926343),
			dataProvider.OperationMainLocationPartnerAliases, dataProvider.OperationMainLocationPartnerGroupBy);

		return dataProvider.ExecuteDataQuery<T>(query, select);
	}

	/// <summary>
	/// Same layout as ReportPurchaseOrders but with its own separator fragments and closing FROM
	/// fragment, and without a status column.
	/// </summary>
	public DataQueryResult ReportPurchaseReturns(DataQuery query)
	{
		// SELECT
		string select = StringTable.GetString2(-1981879678) + fieldTranslations.GetFieldAlias(DataField.OperationNumber) + StringTable.GetString2(-1981879681) + fieldTranslations.GetFieldAlias(DataField.OperationDate);
		select += StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias(DataField.PartnerName) + StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias(DataField.LocationName);
		select += StringTable.GetString2(-1981879790) + fieldTranslations.GetFieldAlias(DataField.UserName) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias(DataField.OperationDetailNote);
		select += StringTable.GetString2(-1981879517) + dataProvider.GetReportLotSelect(query);
		select += StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias(DataField.ItemCode);
		// Purchase returns use the PriceIn columns, like purchase orders.
		select += StringTable.GetString2(-1981880128) + dataProvider.GetOperationPriceInColumns(query, true, false);
		select += StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.ItemName);
		// FROM
		string from = StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981926082);

		// Tags the query with OperationType.PurchaseReturn before execution.
		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.PurchaseReturn);
		return dataProvider.ExecuteDataQuery(query, select + from);
	}

	public IManageableListModel<T> GetAllReturns<T>(DataQuery query)
	{
		var select = string.Format(StringTable.GetString2(-1981924734),
			dataProvider.OperationMainLocationPartnerAliases, dataProvider.OperationMainLocationPartnerGroupBy);

		return dataProvider.ExecuteDataQuery<T>(query, select);
	}

	/// <summary>
	/// Same layout as ReportPurchaseReturns, except that prices come from the PriceOut columns.
	/// </summary>
	public DataQueryResult ReportReturns(DataQuery query)
	{
		// SELECT
		string select = StringTable.GetString2(-1981879678) + fieldTranslations.GetFieldAlias(DataField.OperationNumber) + StringTable.GetString2(-1981879681) + fieldTranslations.GetFieldAlias(DataField.OperationDate);
		select += StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias(DataField.PartnerName) + StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias(DataField.LocationName);
		select += StringTable.GetString2(-1981927439) + fieldTranslations.GetFieldAlias(DataField.UserName) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias(DataField.OperationDetailNote);
		select += StringTable.GetString2(-1981879517) + dataProvider.GetReportLotSelect(query);
		select += StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias(DataField.ItemCode);
		select += StringTable.GetString2(-1981880128) + dataProvider.GetOperationPriceOutColumns(query, true, false);
		select += StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.ItemName);
		// FROM
		string from = StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981924473);

		// Tags the query with OperationType.Return, the only difference in identity from the
		// purchase-return report.
		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.Return);
		return dataProvider.ExecuteDataQuery(query, select + from);
	}

	public IManageableListModel<T> GetAllSaleDescriptions<T>(DataQuery query)
	{
			// Only the first filter on the Operations table with field OperationDetailStatus is
			// considered; any later matching filters are left untouched.
			var operationTypeFilter = query.Filters.FirstOrDefault(f => f.Table == DbTable.Operations && f.Field == DataField.OperationDetailStatus);
			string filterOperationType;
			// Cases: no filter, null or empty Values, a null first value, or -1 all pick the first
			// fragment; 2 picks the second; any other value, such as 1, picks the third. Values[0]
			// is unboxed as int, so it must hold a boxed int.
			if (operationTypeFilter?.Values == null || operationTypeFilter.Values.Length == 0 || operationTypeFilter.Values[0] == null || (int)operationTypeFilter.Values[0] == -1)
			{
				filterOperationType = StringTable.GetString2(-1981924597);
			}
			else if ((int)operationTypeFilter.Values[0] == 2)
			{
				filterOperationType = StringTable.GetString2(-1981925149);
			}
			else
			{
				filterOperationType = StringTable.GetString2(-1981925129);
			}

			// The filter may be absent, hence the null check. When present, it is marked invalid
			// after its value has been turned into the fragment held in filterOperationType.
			if (operationTypeFilter != null)
			{
				operationTypeFilter.IsValid = false;
			}
			// Starts from the shared location/partner aliases, then adds detail columns as
			// name-plus-alias pairs using GetFieldName and GetFieldAlias.
			var select = StringTable.GetString2(-1981925178) + dataProvider.OperationMainLocationPartnerAliases;
			select += StringTable.GetString2(-1981927035) + fieldTranslations.GetFieldName(DataField.OperationDetailReferenceId) + StringTable.GetString2(-1981874222) + fieldTranslations.GetFieldAlias(DataField.OperationDetailReferenceId);
			select += StringTable.GetString2(-1981927035) + fieldTranslations.GetFieldName(DataField.OperationDetailAvailableQuantity) + StringTable.GetString2(-1981874222) + fieldTranslations.GetFieldAlias(DataField.OperationDetailAvailableQuantity);
			// The total column is an expression from GetOperationDetailTotalOut, computed for this
			// query rather than read from a fixed field.
			select += StringTable.GetString2(-1981925210) + fieldTranslations.GetFieldAlias(DataField.ItemMeasUnit) + StringTable.GetString2(-1981874876) + dataProvider.GetOperationDetailTotalOut(query);
			select += StringTable.GetString2(-1981874908) + fieldTranslations.GetFieldAlias(DataField.ItemBarcode);
			select += StringTable.GetString2(-1981925307) + fieldTranslations.GetFieldAlias(DataField.OperationDetailDiscount) + StringTable.GetString2(-1981925332) + fieldTranslations.GetFieldAlias(DataField.OperationDetailVatOut);
			select += StringTable.GetString2(-1981925358) + fieldTranslations.GetFieldAlias(DataField.PartnerCode) + StringTable.GetString2(-1981874265) + fieldTranslations.GetFieldAlias(DataField.PartnerCity);
			// The chosen status fragment is spliced in before the shared group-by, so it takes
			// part in the SQL ahead of grouping.
			select += StringTable.GetString2(-1981924917) + filterOperationType + StringTable.GetString2(-1981923711) + dataProvider.OperationMainLocationPartnerGroupBy + StringTable.GetString2(-1981923752);

			return dataProvider.ExecuteDataQuery<T>(query, select);
	}

	public LazyListModel<T> GetAllSalesOrders<T>(DataQuery query)
	{
			// Fills the sales-order list template with the shared aliases and group-by, in that
			// order.
			var select = string.Format(StringTable.GetString2(-1981923350),
				dataProvider.OperationMainLocationPartnerAliases, dataProvider.OperationMainLocationPartnerGroupBy);

			return dataProvider.ExecuteDataQuery<T>(query, select);
	}

	/// <summary>
	/// Mirrors ReportPurchaseOrders, including the status column, but uses PriceOut columns and its
	/// own closing FROM fragment.
	/// </summary>
	public DataQueryResult ReportSalesOrders(DataQuery query)
	{
		// SELECT
		string select = StringTable.GetString2(-1981927182) + fieldTranslations.GetFieldAlias(DataField.OperationNumber) + StringTable.GetString2(-1981927215) + fieldTranslations.GetFieldAlias(DataField.OperationDate);
		select += StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias(DataField.PartnerName) + StringTable.GetString2(-1981927294) + fieldTranslations.GetFieldAlias(DataField.LocationName);
		select += StringTable.GetString2(-1981927320) + fieldTranslations.GetFieldAlias(DataField.UserName) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias(DataField.OperationDetailNote);
		select += StringTable.GetString2(-1981926956) + dataProvider.GetReportLotSelect(query);
		select += StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias(DataField.ItemCode);
		select += StringTable.GetString2(-1981927035) + dataProvider.GetOperationPriceOutColumns(query, true, false);
		select += StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias(DataField.ItemName);
		select += StringTable.GetString2(-1981927015) + dataProvider.GetOperationStatusColumn(query);
		// FROM
		string from = StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981924113);

		// Tags the query with OperationType.Sale.
		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.Sale
		);
		return dataProvider.ExecuteDataQuery(query, select + from);
	}

	public DataQueryResult ReportSalesOrdersByTotal(DataQuery query)
	{
		// Passes fifteen arguments, one more than the purchase version, because the sale price
		// also comes as a provider expression (GetOperationDetailPriceOut) before its alias.
		string select = string.Format(StringTable.GetString2(-1981924237),
			fieldTranslations.GetFieldAlias(DataField.OperationNumber), fieldTranslations.GetFieldAlias(DataField.OperationDate),
			fieldTranslations.GetFieldAlias(DataField.PartnerName), fieldTranslations.GetFieldAlias(DataField.LocationName),
			fieldTranslations.GetFieldAlias(DataField.UserName), fieldTranslations.GetFieldAlias(DataField.OperationDetailNote),
			dataProvider.GetReportLotSelect(query), dataProvider.GetReportLotJoin(query), StringTable.GetString2(-1981903656),
			dataProvider.GetOperationDetailPriceOut(query), fieldTranslations.GetFieldAlias(DataField.OperationDetailPriceOut),
			fieldTranslations.GetFieldAlias(DataField.OperationDetailQuantity), dataProvider.GetOperationDetailTotalOut(query),
			fieldTranslations.GetFieldAlias(DataField.OperationDetailTotalOut), dataProvider.GetReportLotGroup(query));

		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.Sale);
		return dataProvider.ExecuteDataQuery(query, select);
	}

	public LazyListModel<T> GetAllTransformations<T>()
	{
			// The alias list comes from GetTransformationAliases, so it is computed once and
			// reused on every call.
			var select = string.Format(StringTable.GetString2(-1981938722), GetTransformationAliases());
			return dataProvider.ExecuteLazyModel<T>(select);
	}

	public T GetTransformationById<T>(long id)
	{
			// Uses the same cached aliases as the list query, so a single row and the list rows
			// map the same fields.
			var query = string.Format(StringTable.GetString2(-1981938844), GetTransformationAliases());
			// The id is passed as a parameter under the same name that DeleteTransformation uses.
			return dataProvider.ExecuteObject<T>(query, new DbParam(StringTable.GetString2(-1981939487), id));
	}

	public void AddUpdateTransformation(object transformation)
	{
			// The helper gathers the object's fields into Parameters, which feed the existence
			// check, the update and the insert.
			var sqlHelper = dataProvider.GetSqlHelper();
			sqlHelper.AddObject(transformation);
			// Adds the timestamp field to the helper's UpdateTimeStamps list before any statement
			// runs.
			sqlHelper.UpdateTimeStamps.Add(DataField.TransformationTimeStamp);
			using (var transaction = new DbTransaction(dataProvider, System.Data.IsolationLevel.ReadCommitted))
			{
				// The scalar result decides the branch: 1 updates, 0 inserts, and any other count
				// throws.
				var val = dataProvider.ExecuteScalar<long>(StringTable.GetString2(-1981939469), sqlHelper.Parameters);
				if (val == 1) // Update Transformation.
				{
					// The SET list leaves out TransformationId, which stays as the key. Exactly
					// one affected row is required; otherwise the exception carries a parameter
					// value from the helper.
					val = dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981939543), sqlHelper.GetSetStatement(DataField.TransformationId)), sqlHelper.Parameters);
					if (val != 1)
					{
						throw new Exception(string.Format(StringTable.GetString2(-1981939559), sqlHelper.GetParameterValue(StringTable.GetString2(-1981939638))));
					}
				}
				else if (val == 0) // Insert new Transformation.
				{
					// Inserts every column except TransformationId, then requires exactly one
					// affected row.
					val = dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981939631), sqlHelper.GetColumnsAndValuesStatement(DataField.TransformationId)), sqlHelper.Parameters);
					if (val != 1)
					{
						throw new Exception(StringTable.GetString2(-1981939653));
					}
					// Writes the id produced by the insert back through the helper, using
					// GetLastAutoId inside the same transaction.
					sqlHelper.SetObjectValue(DataField.TransformationId, dataProvider.GetLastAutoId());
				}
				else
				{
					throw new Exception(StringTable.GetString2(-1981939685));
				}
				// Reached only when no exception was thrown, so any failed branch leaves the
				// transaction uncompleted.
				transaction.Complete();
			}
	}

	public void DeleteTransformation(long id)
	{
			var parameter = new DbParam(StringTable.GetString2(-1981939487), id);
			// Deletes in a single statement without a transaction, keyed by the same parameter
			// name as GetTransformationById.
			dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981939293), parameter);
	}

	public string GetTransformationAliases()
	{
			// Lazy cache: the first call builds the string from GetTransformationFields and stores
			// it in extraText; later calls return it unchanged.
			return extraText ?? (extraText = dataProvider.GetAliasesString(GetTransformationFields()));
	}

	public DataField[] GetTransformationFields()
	{
			// Returns the shared BookingInExtraFields array itself, not a copy.
			return BookingInExtraFields;
	}

	public LazyListModel<T> GetAllWarrantyCards<T>(DataQuery query)
	{
			// The warranty-card type is written into the SQL text as its int value at position
			// {1}, between the aliases and the group-by.
			var select = string.Format(StringTable.GetString2(-1981939299),
				dataProvider.OperationMainLocationPartnerAliases, (int)OperationType.WarrantyCard, dataProvider.OperationMainLocationPartnerGroupBy);

			return dataProvider.ExecuteDataQuery<T>(query, select);
	}

	public DataQueryResult ReportWarrantyCards(DataQuery query)
	{
		// Eleven positional arguments: nine column aliases, then the warranty-card type as an int,
		// then one more fragment.
		string select = string.Format(StringTable.GetString2(-1981938032),
			fieldTranslations.GetFieldAlias(DataField.OperationNumber), fieldTranslations.GetFieldAlias(DataField.OperationDate), fieldTranslations.GetFieldAlias(DataField.OperationDetailSerialNumber), fieldTranslations.GetFieldAlias(DataField.OperationDetailWarrantyPeriod),
			fieldTranslations.GetFieldAlias(DataField.PartnerName), fieldTranslations.GetFieldAlias(DataField.LocationName),
			fieldTranslations.GetFieldAlias(DataField.UserName), fieldTranslations.GetFieldAlias(DataField.OperationDetailNote), fieldTranslations.GetFieldAlias(DataField.ItemCode),
			(int)OperationType.WarrantyCard, StringTable.GetString2(-1981903656));

		// Tags the query with OperationType.WarrantyCard, the same type already embedded in the
		// SQL text.
		query.SetComplexId(DbTable.Operations, DataField.OperationNumber, DataField.OperationType, OperationType.WarrantyCard);
		return dataProvider.ExecuteDataQuery(query, select);
	}
}
