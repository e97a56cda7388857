/*
 * Runs database maintenance and document queries through the shared dataProvider and
 * fieldTranslations. Large deletions repeat a size-limited statement until nothing is left to
 * delete. Cash book balances are split into two slots by a sign flag. SaveLocalAdjustments writes
 * a per-location dictionary in the same shape MergeLocalAdjustments builds. Operations and
 * payments are updated in place or gathered for one bulk insert, and report and list methods fill
 * SQL templates from the string table with field aliases and provider fragments before running
 * them against a DataQuery.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Data;
using Warehouse.Data;
using Warehouse.Data.Model;

internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
  /// <summary>
  /// dataProvider.LimitDelete is appended to the statement and the empty-bodied loop runs it again
  /// until a pass reports zero affected rows, so a large log is removed in several smaller deletes
  /// rather than one.
  /// </summary>
  public void DeleteApplicationLogEntries(DateTime logDate)
  {
    DbParam parameter = new DbParam(StringTable.GetString2(-1981889256), (object) logDate);
    while (dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981882584) + dataProvider.LimitDelete, parameter) > 0);
  }

  /// <summary>
  /// Uses the same chunked-delete loop and the same parameter name as DeleteApplicationLogEntries;
  /// only the statement text differs.
  /// </summary>
  public void DeleteTransformations(DateTime localTransformationDate)
  {
    DbParam parameter = new DbParam(StringTable.GetString2(-1981889256), (object) localTransformationDate);
    while (dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981883227) + dataProvider.LimitDelete, parameter) > 0);
  }

  /// <summary>
  /// Reads (flag, amount) rows for the location and places each amount by its flag: Value1 &gt; 0
  /// goes to the first slot, anything else to the second. No rows gives (0, 0). One row (1, 250)
  /// gives (250, 0), and (0, 250) gives (0, 250). With two or more rows only the first two are
  /// read: rows (0, 40) and (1, 90) give (90, 40).
  /// </summary>
  public ObjectsContainer<double, double> GetCashBookBalances(long locationId)
  {
    List<ObjectsContainer<int, double>> objectsContainerList = dataProvider.ExecuteList<ObjectsContainer<int, double>>(StringTable.GetString2(-1981883311), new DbParam(StringTable.GetString2(-1981903911), (object) locationId));
    switch (objectsContainerList.Count)
    {
      case 0:
        return new ObjectsContainer<double, double>(0.0, 0.0);
      case 1:
        return objectsContainerList[0].Value1 > 0 ? new ObjectsContainer<double, double>(objectsContainerList[0].Value2, 0.0) : new ObjectsContainer<double, double>(0.0, objectsContainerList[0].Value2);
      default:
        return objectsContainerList[0].Value1 > 0 ? new ObjectsContainer<double, double>(objectsContainerList[0].Value2, objectsContainerList[1].Value2) : new ObjectsContainer<double, double>(objectsContainerList[1].Value2, objectsContainerList[0].Value2);
    }
  }

  /// <summary>
  /// Unlike the other chunked deletes, LimitDelete is placed into the statement through
  /// string.Format rather than appended to the end; the loop still stops on the first pass that
  /// affects no rows.
  /// </summary>
  public void DeleteCashBookEntries(DateTime cashBookDate, long locationId)
  {
    DbParam parameter1 = new DbParam(StringTable.GetString2(-1981889256), (object) cashBookDate);
    DbParam parameter2 = new DbParam(StringTable.GetString2(-1981903911), (object) locationId);
    while (dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981882942), (object) dataProvider.LimitDelete), parameter1, parameter2) > 0);
  }

  /// <summary>
  /// The -100 location value here matches the tempLocationId used by SaveLocalAdjustments. The
  /// do-while fetches a batch of rows and hands them to ProcessInBatches with DeleteAdjustmentRows.
  /// It ends only when the fetch returns an empty list, so each pass has to remove the rows the
  /// fetch found.
  /// </summary>
  public void DeleteLocalPeriodAdjustments()
  {
    DbParam parameter1 = new DbParam(StringTable.GetString2(-1981903993), (object) -100L);
    List<ObjectsContainer<int, long>> locationIdList;
    do
    {
      locationIdList = dataProvider.ExecuteList<ObjectsContainer<int, long>>(StringTable.GetString2(-1981883043), parameter1);
      // ToList hands ProcessInBatches a new list, so nothing it does to that list changes
      // locationIdList.Count, which the loop condition reads.
      this.ProcessInBatches(locationIdList.ToList<ObjectsContainer<int, long>>(), new Action<string, DbParam[], string, DbParam[]>(DeleteAdjustmentRows));
    }
    while (locationIdList.Count > 0);
    // These two statements run once, after the batched deletes have emptied the fetch, and reuse
    // the same -100 parameter.
    dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981930819), parameter1);
    dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981930901), parameter1);
  }

  /// <summary>
  /// Folds one session's (key, opDate) pairs into the dictionary for locationId, creating that
  /// dictionary on first use. Keys above 1000 and opDate values from -10 to -1 are ignored. An
  /// opDate below -10 is stored under -key, keeping the smallest value seen. An opDate of 0 or more
  /// is stored under key, keeping the largest. Example: key 5 with -20 then -15 leaves [-5] = -20;
  /// with 3 then 7 it leaves [5] = 7.
  /// </summary>
  private void MergeLocalAdjustments(
    Dictionary<long, Dictionary<int, long>> localLocationIdAdjustments,
    List<ObjectsContainer<int, long>> sessionAdjustments,
    long locationId)
  {
    long num;
    Dictionary<int, long> adjustments;
    if (!localLocationIdAdjustments.TryGetValue(locationId, out adjustments))
    {
      adjustments = new Dictionary<int, long>();
      localLocationIdAdjustments[locationId] = adjustments;
    }
    foreach (ObjectsContainer<int, long> sessionAdjustment in sessionAdjustments)
    {
      int key = sessionAdjustment.Value1;
      if (key <= 1000)
      {
        long opDate = sessionAdjustment.Value2;
        if (!(-10L <= opDate & opDate < 0L))
        {
          if (opDate < -10L)
          {
            if (!adjustments.TryGetValue(-key, out num) || num > opDate)
              adjustments[-key] = opDate;
          }
          else if (!adjustments.TryGetValue(key, out num) || num < opDate)
            adjustments[key] = opDate;
        }
      }
    }
  }

  /// <summary>
  /// Writes each merged entry with two statements. The key's sign only chooses which string-table
  /// fragment is formatted into the first statement, and Math.Abs restores the original key for the
  /// parameter. Example: entry [-5] = -20 binds 5 and picks the fragment for negative keys. The
  /// second statement stores the value together with SqlHelper's current date and update-time SQL
  /// values.
  /// </summary>
  private void SaveLocalAdjustments(
    Dictionary<long, Dictionary<int, long>> localLocationIdAdjustments)
  {
    SqlHelper sqlHelper = dataProvider.GetSqlHelper();
    // Both statements for every entry also bind the fixed -100 location parameter.
    DbParam tempLocationId = new DbParam(StringTable.GetString2(-1981903993), (object) -100L);
    foreach (KeyValuePair<long, Dictionary<int, long>> adjustment in localLocationIdAdjustments)
    {
      DbParam dbParam1 = new DbParam(StringTable.GetString2(-1981903911), (object) adjustment.Key);
      foreach (KeyValuePair<int, long> keyValuePair in adjustment.Value)
      {
        DbParam dbParam2 = new DbParam(StringTable.GetString2(-1981906470), (object) Math.Abs(keyValuePair.Key));
        DbParam dbParam3 = new DbParam(StringTable.GetString2(-1981930919), (object) keyValuePair.Value);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981930964), (object) (keyValuePair.Key < 0 ? StringTable.GetString2(-1981896031) : StringTable.GetString2(-1981896055))), dbParam1, dbParam2, tempLocationId);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981930614), (object) sqlHelper.CurrentDateValue, (object) sqlHelper.CurrentUpdateDateTimeValue), dbParam1, dbParam3, dbParam2, tempLocationId);
      }
    }
  }

  /// <summary>
  /// Union adds OperationId to the non-DB field list, dropping any duplicate. The same array then
  /// goes to GetParameters, CheckForChanges, GetSetStatement and GetColumns, so the inserted
  /// columns line up with each parameter list.
  /// </summary>
  public void AddUpdateOperation(object connectedUser, IEnumerable<object> operations)
  {
    DataField[] dataFieldArray = DataProvider.OperationNonDBFields.Union<DataField>((IEnumerable<DataField>) new DataField[1]
    {
      DataField.OperationId
    }).ToArray<DataField>();
    SqlHelper sqlHelper = (SqlHelper) null;
    List<List<DbParam>> dbParamListList = new List<List<DbParam>>();
    foreach (object operation1 in operations)
    {
      // A fresh SqlHelper is built for each operation, loaded with the user first and then the
      // operation, so parameters from one item do not carry into the next.
      sqlHelper = dataProvider.GetSqlHelper();
      sqlHelper.AddObject(connectedUser);
      sqlHelper.AddObject(operation1);
      // Convert.ToInt64 turns a null id into 0. An id of 0 or less skips the lookup and counts as
      // a new row, and so does a positive id whose lookup finds no row.
      long objectAs = Convert.ToInt64(sqlHelper.GetObjectValue(DataField.OperationId));
      Dictionary<string, object> dictionary = objectAs <= 0L ? (Dictionary<string, object>) null : dataProvider.ExecuteObject(StringTable.GetString2(-1981931277), sqlHelper.Parameters);
      if (dictionary == null)
        dbParamListList.Add(sqlHelper.GetParameters(dataFieldArray));
      else if (sqlHelper.CheckForChanges(dictionary, dataFieldArray))
      {
        string objectSetStatement = sqlHelper.GetSetStatement(dataFieldArray);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981931355), (object) objectSetStatement), sqlHelper.Parameters);
      }
    }
    // With an empty sequence sqlHelper stays null and nothing is inserted. The bulk insert takes
    // its columns from the last item's helper, so every item has to produce the same column set.
    if (sqlHelper == null || dbParamListList.Count <= 0)
      return;
    dataProvider.BulkInsert(StringTable.GetString2(-1981931382), sqlHelper.GetColumns(dataFieldArray), dbParamListList, StringTable.GetString2(-1981931367));
  }

  /// <summary>
  /// Same insert-or-update pattern as AddUpdateOperation, keyed on the pay id. New rows take their
  /// parameters without the four listed fields, matching the insert columns.
  /// </summary>
  public void AddUpdatePayments(IEnumerable<object> paymentDetails)
  {
    DataField[] dataFieldArray = new DataField[4]
    {
      DataField.PayId,
      DataField.SubsidProc,
      DataField.Quantity,
      DataField.OperationType
    };
    SqlHelper sqlHelper = (SqlHelper) null;
    List<List<DbParam>> dbParamListList = new List<List<DbParam>>();
    foreach (object paymentDetail in paymentDetails)
    {
      sqlHelper = dataProvider.GetSqlHelper();
      sqlHelper.AddObject(paymentDetail);
      long objectAs = Convert.ToInt64(sqlHelper.GetObjectValue(DataField.PayId));
      // As with operations, a null or non-positive pay id, or a positive one with no matching row,
      // sends the payment to the bulk-insert list.
      Dictionary<string, object> dictionary = objectAs <= 0L ? (Dictionary<string, object>) null : dataProvider.ExecuteObject(StringTable.GetString2(-1981931450), sqlHelper.Parameters);
      if (dictionary == null)
        dbParamListList.Add(sqlHelper.GetParameters(dataFieldArray));
      else if (sqlHelper.CheckForChanges(dictionary, dataFieldArray))
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981931478), (object) sqlHelper.GetSetStatement(dataFieldArray)), sqlHelper.Parameters);
    }
    // Returns early when the input was empty or nothing new was found. Otherwise the rows are sent
    // in one bulk insert, using columns taken from the last payment's helper.
    if (sqlHelper == null || dbParamListList.Count <= 0)
      return;
    dataProvider.BulkInsert(StringTable.GetString2(-1981931503), sqlHelper.GetColumns(dataFieldArray), dbParamListList, StringTable.GetString2(-1981931038));
  }

  public long GetOperationsCountByItemId(long itemId)
  {
    // 1000 is formatted with the invariant culture so that it enters the SQL text as plain digits
    // whatever the thread culture. It is the same literal that MergeLocalAdjustments uses as its
    // key limit.
    return dataProvider.ExecuteScalar<long>(string.Format(StringTable.GetString2(-1981931070), (object) 1000.ToString((IFormatProvider) CultureInfo.InvariantCulture)), new DbParam(StringTable.GetString2(-1981887862), (object) itemId));
  }

  public List<ObjectsContainer<OperationType, long>> GetAllOperationsByItemId(
    long itemId)
  {
    // Builds its text the same way as GetOperationsCountByItemId, but returns (operation type, id)
    // pairs instead of a count.
    return dataProvider.ExecuteList<ObjectsContainer<OperationType, long>>(string.Format(StringTable.GetString2(-1981931184), (object) 1000.ToString((IFormatProvider) CultureInfo.InvariantCulture)), new DbParam(StringTable.GetString2(-1981887862), (object) itemId));
  }

  public DataQueryResult ReportItemsSalesSummary(DataQuery query, int itemTypeIdFilter)
  {
    // Ten values fill template slots 0 to 9. itemTypeIdFilter is an int written into the SQL text
    // itself, not bound as a parameter. The price column comes from the query, so it can differ
    // from call to call.
    return dataProvider.ExecuteDataQuery(query, string.Format(StringTable.GetString2(-1981929877), (object) fieldTranslations.GetFieldAlias((DbField) DataField.ItemCode), (object) fieldTranslations.GetFieldAlias((DbField) DataField.ItemDescr), (object) fieldTranslations.GetFieldAlias((DbField) DataField.Quantity), (object) fieldTranslations.GetFieldAlias((DbField) DataField.MeasureMin), (object) dataProvider.GetOperationDetailMeasureColumn(), (object) dataProvider.GetOperationDetailPriceOut(query), (object) fieldTranslations.GetFieldAlias((DbField) DataField.MeasureQty), (object) fieldTranslations.GetFieldAlias((DbField) DataField.MeasureQtyMin), (object) StringTable.GetString2(-1981903656), (object) itemTypeIdFilter));
  }

  public DataQueryResult ReportItemsPurchasesSummary(DataQuery query, int itemTypeIdFilter)
  {
    // Nine values fill slots 0 to 8. This differs from the sales summary: the TotalMeasureQuantity
    // alias takes the place of the price and MeasureQty columns, so this template's slot numbers
    // do not match the sales one.
    return dataProvider.ExecuteDataQuery(query, string.Format(StringTable.GetString2(-1981929700), (object) fieldTranslations.GetFieldAlias((DbField) DataField.ItemCode), (object) fieldTranslations.GetFieldAlias((DbField) DataField.ItemDescr), (object) fieldTranslations.GetFieldAlias((DbField) DataField.Quantity), (object) fieldTranslations.GetFieldAlias((DbField) DataField.MeasureMin), (object) dataProvider.GetOperationDetailMeasureColumn(), (object) fieldTranslations.GetFieldAlias((DbField) DataField.TotalMeasureQuantity), (object) fieldTranslations.GetFieldAlias((DbField) DataField.MeasureQtyMin), (object) StringTable.GetString2(-1981903656), (object) itemTypeIdFilter));
  }

  public LazyListModel<T> GetAllDebitNotes<T>(DataQuery query)
  {
    // The provider's alias list and GROUP BY text fill slots 0 and 1 of the template, and
    // ExecuteDataQuery<T> returns the rows as a lazy list of T. The offer, proforma and
    // purchase-order lists follow the same pattern with their own templates.
    string str1 = dataProvider.OperationMainLocationPartnerAliases;
    string str2 = dataProvider.OperationMainLocationPartnerGroupBy;
    string sqlStatement = string.Format(StringTable.GetString2(-1981930097), (object) str1, (object) str2);
    return dataProvider.ExecuteDataQuery<T>(query, sqlStatement);
  }

  public T GetDebitNoteDocumentById<T>(long documentId)
  {
    // Fills the template with the document default aliases and the SubsidProc alias, then reads a
    // single T bound to documentId.
    string sqlStatement = string.Format(StringTable.GetString2(-1981928883), (object) dataProvider.DocumentDefaultAliases, (object) fieldTranslations.GetFieldAlias((DbField) DataField.SubsidProc));
    return dataProvider.ExecuteObject<T>(sqlStatement, new DbParam(StringTable.GetString2(-1981874661), (object) documentId));
  }

  public DataQueryResult ReportDebitNotesIssued(DataQuery query)
  {
    // The in and out total columns are read from the query while the string is built, which
    // happens before SetComplexId changes that query below. Two of the columns are wrapped in the
    // provider's cast-to-long statement.
    string str = StringTable.GetString2(-1981874206) + dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981928636)) + StringTable.GetString2(-1981874222) + fieldTranslations.GetFieldAlias((DbField) DataField.FolderID) + StringTable.GetString2(-1981874265) + fieldTranslations.GetFieldAlias((DbField) DataField.FolderCode) + StringTable.GetString2(-1981874286) + dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981928666)) + StringTable.GetString2(-1981874432) + fieldTranslations.GetFieldAlias((DbField) DataField.BudgetId) + StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias((DbField) DataField.DateExpiration) + StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias((DbField) DataField.DateShipping) + StringTable.GetString2(-1981874415) + fieldTranslations.GetFieldAlias((DbField) DataField.PartnerId) + StringTable.GetString2(-1981875099) + fieldTranslations.GetFieldAlias((DbField) DataField.PartnerCode) + StringTable.GetString2(-1981875144) + fieldTranslations.GetFieldAlias((DbField) DataField.MeasureMin) + StringTable.GetString2(-1981874700) + fieldTranslations.GetFieldAlias((DbField) DataField.TotalMainValue) + StringTable.GetString2(-1981874757) + fieldTranslations.GetFieldAlias((DbField) DataField.TotalValue) + StringTable.GetString2(-1981874876) + dataProvider.GetOperationDetailTotalIn(query) + StringTable.GetString2(-1981874908) + fieldTranslations.GetFieldAlias((DbField) DataField.QuantityIn) + StringTable.GetString2(-1981874904) + fieldTranslations.GetFieldAlias((DbField) DataField.QuantityLead) + StringTable.GetString2(-1981889794) + fieldTranslations.GetFieldAlias((DbField) DataField.QuantityLag) + StringTable.GetString2(-1981874876) + dataProvider.GetOperationDetailTotalOut(query) + StringTable.GetString2(-1981874908) + fieldTranslations.GetFieldAlias((DbField) DataField.QuantityOut) + StringTable.GetString2(-1981928704);
    // Sets the debit-note operation type on the query before it is executed.
    query.SetComplexId(DbTable.OperationTable, DataField.FolderLinkId, DataField.BeingUpdate, (object) OperationType.DebitNote);
    return dataProvider.ExecuteDataQuery(query, str);
  }

  public LazyListModel<T> GetAllOffers<T>(DataQuery query)
  {
    string str1 = dataProvider.OperationMainLocationPartnerAliases;
    string str2 = dataProvider.OperationMainLocationPartnerGroupBy;
    string sqlStatement = string.Format(StringTable.GetString2(-1981927684), (object) str1, (object) str2);
    return dataProvider.ExecuteDataQuery<T>(query, sqlStatement);
  }

  public DataQueryResult ReportOffers(DataQuery query)
  {
    // The lot select and lot join fragments both depend on the query, and they sit at the two
    // points of the template where the column list and the joins go.
    string str = StringTable.GetString2(-1981879678) + fieldTranslations.GetFieldAlias((DbField) DataField.ItemCode) + StringTable.GetString2(-1981879681) + fieldTranslations.GetFieldAlias((DbField) DataField.ItemDescr) + StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias((DbField) DataField.DateExpiration) + StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias((DbField) DataField.DateShipping) + StringTable.GetString2(-1981927439) + fieldTranslations.GetFieldAlias((DbField) DataField.Quantity) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias((DbField) DataField.PartnerId) + StringTable.GetString2(-1981879517) + dataProvider.GetReportLotSelect(query) + StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias((DbField) DataField.MeasureMin) + StringTable.GetString2(-1981880128) + dataProvider.GetOperationPriceOutColumns(query, true, false) + StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias((DbField) DataField.PriceExtra) + StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981927968);
    // Sets the offer type on the query before it is executed. Apart from the final string-table
    // fragment, this is the same text ReportProformaInvoices builds.
    query.SetComplexId(DbTable.OperationDetailTable, DataField.ItemCode, DataField.ItemId, (object) OperationType.Offer);
    return dataProvider.ExecuteDataQuery(query, str);
  }

  public LazyListModel<T> GetAllProformaInvoices<T>(DataQuery query)
  {
    string str1 = dataProvider.OperationMainLocationPartnerAliases;
    string str2 = dataProvider.OperationMainLocationPartnerGroupBy;
    string sqlStatement = string.Format(StringTable.GetString2(-1981928076), (object) str1, (object) str2);
    return dataProvider.ExecuteDataQuery<T>(query, sqlStatement);
  }

  public DataQueryResult ReportProformaInvoices(DataQuery query)
  {
    // Same concatenation as ReportOffers; only the closing string-table fragment differs.
    string str = StringTable.GetString2(-1981879678) + fieldTranslations.GetFieldAlias((DbField) DataField.ItemCode) + StringTable.GetString2(-1981879681) + fieldTranslations.GetFieldAlias((DbField) DataField.ItemDescr) + StringTable.GetString2(-1981879725) + fieldTranslations.GetFieldAlias((DbField) DataField.DateExpiration) + StringTable.GetString2(-1981879751) + fieldTranslations.GetFieldAlias((DbField) DataField.DateShipping) + StringTable.GetString2(-1981927439) + fieldTranslations.GetFieldAlias((DbField) DataField.Quantity) + StringTable.GetString2(-1981879453) + fieldTranslations.GetFieldAlias((DbField) DataField.PartnerId) + StringTable.GetString2(-1981879517) + dataProvider.GetReportLotSelect(query) + StringTable.GetString2(-1981879496) + fieldTranslations.GetFieldAlias((DbField) DataField.MeasureMin) + StringTable.GetString2(-1981880128) + dataProvider.GetOperationPriceOutColumns(query, true, false) + StringTable.GetString2(-1981880188) + fieldTranslations.GetFieldAlias((DbField) DataField.PriceExtra) + StringTable.GetString2(-1981927614) + dataProvider.GetReportLotJoin(query) + StringTable.GetString2(-1981926807);
    // Sets the proforma-invoice type on the query before it is executed, so offers and proforma
    // invoices stay apart.
    query.SetComplexId(DbTable.OperationDetailTable, DataField.ItemCode, DataField.ItemId, (object) OperationType.ProformaInvoice);
    return dataProvider.ExecuteDataQuery(query, str);
  }

  public LazyListModel<T> GetAllPurchaseOrders<T>(DataQuery query)
  {
    // Uses the same alias and GROUP BY slots as the other document lists, filled into the
    // purchase-order template.
    string str1 = dataProvider.OperationMainLocationPartnerAliases;
    string str2 = dataProvider.OperationMainLocationPartnerGroupBy;
    string sqlStatement = string.Format(StringTable.GetString2(-1981926403), (object) str1, (object) str2);
    return dataProvider.ExecuteDataQuery<T>(query, sqlStatement);
  }
}
