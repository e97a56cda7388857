/*
 * Builds SQL text for listing and reporting waste and write-off operations and hands it, with a
 * DataQuery, to the class's dataProvider; it also holds private helpers that run fixed sequences
 * of removal statements. The two list methods pass only a FROM/JOIN clause, with {0} and {1}
 * filled from provider fragments, and get back a LazyListModel. The two report methods choose
 * price columns by a direction flag and assemble a full SELECT from fieldTranslations aliases and
 * lot fragments read from the filter. They then bind the filter to Operations with a fixed
 * operation type and execute it. Each removal helper formats string-table statements with a lot
 * condition and then, always or only for a non-blank condition, a main statement with its own
 * parameters.
 */
using System;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.Data.SQL;
using Warehouse.AdvancedOperations.Business;
using Warehouse.AdvancedOperations.Business.Data;

/// <summary>
/// Methods to manage wastes and write-offs
/// </summary>
internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
    /// <summary>
    /// Get a collection of wastes with the given filter
    /// </summary>
    /// <typeparam name="T">Type for loaded entities</typeparam>
    /// <param name="filter">DataFilter to query wastes</param>
    /// <returns>A collection of wastes</returns>
    public LazyListModel<T> GetAllWastes<T>(DataQuery filter)
    {
        // Holds only the FROM/JOIN part of the query. {0} receives OperationMainLocationAliases
        // and {1} receives OperationMainLocationGroupBy, placed between the Customers join and the
        // CustomUnits join.
        string tableQuery = string.Format(@" 
                FROM WarehouseMovements 

                LEFT JOIN WorkOrders ON (WorkOrders.Id=WarehouseMovements.WorkOrderId)
                LEFT JOIN Customers ON (Customers.Id=WorkOrders.CustomerId)
                {0}
                {1}                   
                
                LEFT JOIN CustomUnits ON (EntityLogicalGroups.EntityPresentationId=CustomUnits.Id)

                LEFT JOIN Articles ON (Articles.Id=CustomUnits.ArticleId)

                LEFT JOIN UnitTypes ON (UnitTypes.Id=CustomUnits.UnitTypeId)",
                                        
                                dataProvider.OperationMainLocationAliases,
                                dataProvider.OperationMainLocationGroupBy
                            );

        // No SELECT list is written here. The report methods, by contrast, pass a complete
        // statement to the non-generic ExecuteDataQuery.
        return dataProvider.ExecuteDataQuery<T>(filter, tableQuery);
    }

    /// <summary>
    /// Generates a DataTable to show wastes report
    /// </summary>
    /// <param name="filter">DataFilter to load data</param>
    /// <param name="isInputReport">If true retrieves incoming data, otherwise outgoing</param>
    /// <returns>A DataTable</returns>
    public DataQueryResult ReportWastes(DataQuery filter, bool isInputReport)
    {
        // The direction flag picks the price-in or price-out column fragment, both built with
        // (filter, true, false). The fragment is spliced directly after the EntityWasteTotal alias
        // with no comma between them, so a non-empty fragment has to start with its own comma.
        string priceColumns = isInputReport ?
                dataProvider.GetOperationPriceInColumns(filter, true, false) :
                dataProvider.GetOperationPriceOutColumns(filter, true, false);

        // The same flag also sets the alias of the EntityTotal column inside the AuxQuery2
        // subquery, TotalInput or TotalOutput. This is the only place the flag reaches the join
        // part of the statement.
        string mainColumns = isInputReport ?
            "Operations.EntityTotal TotalInput" : "Operations.EntityTotal TotalOutput";

        // AuxQuery cross-joins four aggregate subqueries that each yield one row, so its grand
        // totals repeat on every result row. Every subquery counts only rows whose EntityState has
        // bit 128 set. The detail sums are rounded to 6 places and the TotalPrice sums to 2; for
        // example, a detail sum of 10.1234567 becomes 10.123457. In the WHERE clause, ISNULL keeps
        // rows that have no matching WarehouseMovements row, since the Radiactive test then sees
        // 0. The provider's lot group fragment is appended last.
        string totalDescription =
            $@"SELECT {

    fieldTranslations.GetFieldAlias(DataField.OperationId)}, {
    fieldTranslations.GetFieldAlias(DataField.OperationNumber)}, {
    fieldTranslations.GetFieldAlias(DataField.CreationDate)}, {
    fieldTranslations.GetFieldAlias(DataField.WorkOrder)}, {
    fieldTranslations.GetFieldAlias(DataField.CustomUnitId)}, {
    fieldTranslations.GetFieldAlias(DataField.DetailMeasure)}, {
    dataProvider.GetReportLotSelect(filter)},LotDescription {

    dataProvider.GetOperationDetailMeasureColumn()},
   {fieldTranslations.GetFieldAlias(DataField.InefectiveAmount)}, Sum(Operations.EntityTotal) EntityWasteTotal {

    priceColumns}, SUM(AuxQuery. EntityWasteTotal)  AS EntityWasteTotal {

   fieldTranslations.GetFieldAlias(DataField.VolumeUnit)
},
   AuxQuery.EntityInputTotal, AuxQuery.EntityOutputTotal, AuxQuery.TotalInput, AuxQuery.TotalOutput, Sum(AuxQuery. VolumeTotal)  AS VolumeTotal
                FROM (
                    Select * From ( 
                        Select Round(Sum(WarehouseMovementDetail.EntityTotal), 6) EntityInputTotal FROM WarehouseMovementDetail 
                        LEFT JOIN Operations On Operations.Id = WarehouseMovementDetail.WarehouseMovementId
                        WHERE Operations.EntityState & 128 = 128 AND Operations.OperationType in (13,14)
                    ) aux_entity,
                    (
                        Select Round(Sum(WarehouseMovementInvoiceDetail.EntityTotal), 6) EntityOutputTotal FROM WarehouseMovementInvoiceDetail 
                        LEFT JOIN Operations On Operations.Id = WarehouseMovementInvoiceDetail.WarehouseMovementInvoiceId
                        WHERE Operations.EntityState & 128 = 128 AND Operations.OperationType in (28,29)
                    ) aux_entity_output, 
                    (
                        Select Round(Sum(WarehouseMovements.TotalPrice), 2) TotalInput FROM WarehouseMovements WHERE EntityState & 128 = 128 and OperationType in (14) 
                    ) aux_move, 
                        (Select Round(Sum (WarehouseMovements.TotalPrice), 2) TotalOutput From WarehouseMovements Where EntityState & 128 = 128 and OperationType in (29)
                    ) aux_outgoing) AS AuxQuery

                INNER JOIN WarehouseMovementDetail ON (WarehouseMovementDetail. WarehouseMovementId = Operations.Id)

                LEFT JOIN EntityLogicalGroups ON (EntityLogicalGroups.LogicalAreaId = WarehouseMovementDetail.LogicalAreaId)

                LEFT JOIN WarehouseMovements ON (WarehouseMovements. WarehouseMovementDetailId = WarehouseMovementDetail.Id And Radiactive = 0)

                LEFT JOIN WorkOrders ON (WorkOrders.Id = WarehouseMovements.WorkOrderId)
                LEFT JOIN Customers ON (Customers.Id = WorkOrders.CustomerId)
            {dataProvider.GetReportLotJoin(filter)}
                LEFT JOIN CustomUnits ON (EntityLogicalGroups.EntityPresentationId=CustomUnits.Id)

                LEFT JOIN Articles ON (Articles.Id=CustomUnits.ArticleId)

                LEFT JOIN UnitTypes ON (UnitTypes.Id = CustomUnits.UnitTypeId)
        INNER JOIN (Select 
                Operations.Id, 
                (Select WarehouseMovementId From WarehouseMovementDetail Where Id =WarehouseMovements.WarehouseMovementDetailId) WarehouseMovementId, 
                Operations.EntityTotal OutputTotal,
                {mainColumns}

                FROM Operations WHERE Operations.EntityState & 128 = 128 and Operations.OperationType = 28
        ) AS AuxQuery2 ON (AuxQuery2.WarehouseMovementId = AuxQuery.Id)
            WHERE Operations.EntityState & 128 = 128 AND Operations.OperationType in (13,14)
            AND ISNULL(WarehouseMovements.Radiactive, 0)=0
            {dataProvider.GetReportLotGroup(filter)}";

        // The filter is bound to the Operations table with the Waste operation type
        // before it runs, so each row's id names a waste operation.
        filter.SetComplexId(DbTable.Operations, DataField.OperationId, DataField.OperationType, OperationType.Waste);
        // All lot fragments above were read from the filter before SetComplexId ran. Moving the
        // binding earlier would let those fragments see the bound filter.
        return dataProvider.ExecuteDataQuery(filter, totalDescription);
    }

    /// <summary>
    /// Get a collection of write-offs with the given filter
    /// </summary>
    /// <typeparam name="T">Type for loaded entities</typeparam>
    /// <param name="filter">DataFilter to query write-offs</param>
    /// <returns>A collection of write-offs</returns>
    public LazyListModel<T> GetAllWriteOffs<T>(DataQuery filter)
    {
        // Follows the same pattern as GetAllWastes but fills {0} and {1} with the partner variants
        // of the location aliases and group-by fragment.
        string tableQuery = string.Format(
                            @" 
                FROM WarehouseMovements 

                LEFT JOIN WorkOrders ON (WorkOrders.Id=WarehouseMovements.WorkOrderId)
                LEFT JOIN Customers ON (Customers.Id=WorkOrders.CustomerId)
                {0}
                {1}

                LEFT JOIN CustomUnits ON (EntityLogicalGroups.EntityPresentationId=CustomUnits.Id)

                LEFT JOIN Articles ON (Articles.Id=CustomUnits.ArticleId)

                LEFT JOIN UnitTypes ON (UnitTypes.Id=CustomUnits.UnitTypeId)",
                                            
                                dataProvider.OperationMainLocationPartnerAliases,
                                dataProvider.OperationMainLocationPartnerGroupBy
                            );

        // Returns the lazily loaded list built from this FROM clause and the filter.
        return dataProvider.ExecuteDataQuery<T>(filter, tableQuery);
    }

    /// <summary>
    /// Generates a DataTable to show write-off report
    /// </summary>
    /// <param name="filter">DataFilter to load data</param>
    /// <param name="isInReport">If true retrieves incoming data, otherwise outgoing</param>
    /// <returns>A DataTable</returns>
    public DataQueryResult ReportWriteOffs(DataQuery filter, bool isInReport)
    {
        // Chooses the price columns the same way as ReportWastes. The fragment is again placed
        // right after the EntityWasteTotal alias with no comma of its own.
        string priceColumns = isInReport ? 
                dataProvider.GetOperationPriceInColumns(filter, true, false) : 
                dataProvider.GetOperationPriceOutColumns(filter, true, false);

        // AuxQuery takes TOP 1 row from Operations carrying the two rounded TotalPrice sums. If
        // Operations has no rows, AuxQuery is empty and the INNER JOIN returns nothing. Otherwise
        // "on 1=1" pairs that single row with every WarehouseMovements row; for example, 3
        // movements give 3 rows with the same TotalInput and TotalOutput. This statement has no
        // WHERE clause and no lot group fragment of its own.
        string tableQuery = $@" 

                SELECT {

       fieldTranslations.GetFieldAlias(DataField.OperationId)}, {
       fieldTranslations.GetFieldAlias(DataField.OperationNumber)}, {
       fieldTranslations.GetFieldAlias(DataField.CreationDate)}, {
       fieldTranslations.GetFieldAlias(DataField.WorkOrder)}, {
       fieldTranslations.GetFieldAlias(DataField.CustomUnitId)}, {
       fieldTranslations.GetFieldAlias(DataField.DetailMeasure)}, {
       dataProvider.GetReportLotSelect(filter)},LotDescription,
      {fieldTranslations.GetFieldAlias(DataField.InefectiveAmount)}, Sum(Operations.EntityTotal) EntityWasteTotal {

       priceColumns}, SUM(AuxQuery. EntityWasteTotal)  AS EntityWasteTotal {

      fieldTranslations.GetFieldAlias(DataField.VolumeUnit)
  }, AuxQuery.TotalInput, AuxQuery.TotalOutput, Sum(AuxQuery. VolumeTotal)  AS VolumeTotal FROM (  
                SELECT TOP 1 (Select  Round(Sum(WarehouseMovements.TotalPrice), 2) FROM WarehouseMovements WHERE EntityState & 128 = 128 and OperationType in (14)) AS TotalInput, (Select Round(Sum (WarehouseMovements.TotalPrice), 2)  FROM WarehouseMovements WHERE EntityState & 128 = 128 and OperationType in (29))  AS TotalOutput FROM Operations ) AS AuxQuery
                INNER JOIN WarehouseMovements on 1=1 

                LEFT JOIN WorkOrders ON (WorkOrders.Id=WarehouseMovements.WorkOrderId)
                LEFT JOIN Customers ON (Customers.Id=WorkOrders.CustomerId)

                {dataProvider.GetReportLotJoin(filter)}

                LEFT JOIN CustomUnits ON (EntityLogicalGroups.EntityPresentationId=CustomUnits.Id)

                LEFT JOIN Articles ON (Articles.Id=CustomUnits.ArticleId)

                LEFT JOIN UnitTypes ON (UnitTypes.Id=CustomUnits.UnitTypeId)";

        // Binds the filter to the WriteOff operation type. As in the waste report, this happens
        // after the lot fragments were built from the unbound filter.
        filter.SetComplexId(DbTable.Operations, DataField.OperationId, DataField.OperationType, OperationType.WriteOff);
        // Returns the report rows as a DataQueryResult.
        return dataProvider.ExecuteDataQuery(filter, tableQuery);
    }

    /// <summary>
    /// Runs the lot removal statements and, when a main condition is given, the main removal statement
    /// </summary>
    private void RemoveLotRecords(string lotCondition, DbParam[] lotParameters, string mainCondition, DbParam[] mainParameters)
    {
        // Each entry is a format string whose {0} receives lotCondition, and all four entries run
        // with the same lotParameters. The calls run one after another, so if one throws, the
        // later statements in this helper do not run.
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935623), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935744), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935800), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935842), lotCondition), lotParameters);
        // A null, empty or whitespace-only mainCondition skips the main statement, and
        // mainParameters is then left unused.
        if (!string.IsNullOrWhiteSpace(mainCondition))
        {
            dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), mainCondition), mainParameters);
        }
    }

    /// <summary>
    /// Runs the lot detail removal statements and, when a main condition is given, the main removal statement
    /// </summary>
    private void RemoveLotDetailRecords(string lotCondition, DbParam[] lotParameters, string mainCondition, DbParam[] mainParameters)
    {
        // Runs the same sequence as RemoveLotRecords without its first entry. The remaining
        // entries keep the same order, and the main statement stays conditional.
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935744), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935800), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935842), lotCondition), lotParameters);
        if (!string.IsNullOrWhiteSpace(mainCondition))
        {
            dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), mainCondition), mainParameters);
        }
    }

    /// <summary>
    /// Runs the lot removal statements followed by the main removal statement
    /// </summary>
    private void RemoveLotRecordsWithMain(string lotCondition, DbParam[] lotParameters, string mainCondition, DbParam[] mainParameters)
    {
        // Unlike RemoveLotRecords, the main statement always runs here. A null mainCondition is
        // formatted as an empty string rather than causing the statement to be skipped.
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935623), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935744), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935800), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935842), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), mainCondition), mainParameters);
    }

    /// <summary>
    /// Runs the short set of lot removal statements followed by the main removal statement
    /// </summary>
    private void RemoveLotRecordsShort(string lotCondition, DbParam[] lotParameters, string mainCondition, DbParam[] mainParameters)
    {
        // Uses two string-table entries that none of the other helpers use, both with
        // lotParameters, then runs the main statement unconditionally.
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936537), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936608), lotCondition), lotParameters);
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), mainCondition), mainParameters);
    }

    /// <summary>
    /// Runs a single lot removal statement and, when a main condition is given, the main removal statement
    /// </summary>
    private void RemoveLotLinkRecords(string lotCondition, DbParam[] lotParameters, string mainCondition, DbParam[] mainParameters)
    {
        // Runs only the entry that the other lot helpers run third, then the main statement under
        // the same blank-condition rule.
        dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981935800), lotCondition), lotParameters);
        if (!string.IsNullOrWhiteSpace(mainCondition))
        {
            dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), mainCondition), mainParameters);
        }
    }
}
