/*
 * Data access for warehouse reports and stock bookkeeping: looking up and reporting credit notes,
 * summarizing stock movements and their first and last dates, updating input prices and taxes, and
 * keeping per-location item and lot availability. Every method runs its SQL through dataProvider,
 * and the SQL text is always built from StringTable fragments. The report and summary queries also
 * splice in column aliases from fieldTranslations, so that field must always match the current
 * provider, which the Provider setter ensures by assigning both together. Most values are bound as
 * DbParam objects, but some go straight into the SQL text: the operation-type filter, the lot
 * quantity tolerance, and detail ids that the provider inlines. RecalculateItemsPriceIn calls
 * RecalculateItemPriceIn once per item, and SetItemLotAvailability reuses the single-row statement
 * that DeleteItemAvailability runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Data;
using Warehouse.Business.Entities;
using Warehouse.Data;

sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
    /// <summary>
    /// Obtiene el detalle de la nota de crédito seleccionada
    /// </summary>
    /// <typeparam name="T">Tipo de dato para devolver los resultados</typeparam>
    /// <param name="id">Identificador del documento</param>
    /// <returns>Detalle de la nota de crédito</returns>        
    public T GetCreditNoteDocumentById<T>(long id) {
        // The template is filled with string.Format: slot 0 gets the provider's default document
        // aliases and slot 1 gets the alias of the return-type id column, so the SQL follows the
        // current provider's naming.
        string query = string.Format(StringTable.GetString2(-1981874460),
            dataProvider.DocumentDefaultAliases,
            fieldTranslations.GetFieldAlias(DataField.IDTIPODEVOLUCION));

        // The id is bound under the same parameter name that DeleteItemAvailability and
        // SetItemLotAvailability use to target a single row.
        return dataProvider.ExecuteObject<T>(query,
            new DbParam(StringTable.GetString2(-1981874661), id));
    }

    /// <summary>
    /// Obtiene el resumen de las notas de crédito emitidas al cliente
    /// </summary>
    /// <param name="parameters">Criterios para filtrar los resultados</param>
    /// <returns>Consulta con los datos obtenidos</returns>
    public Warehouse.Data.DataQueryResult ReportCreditNotesIssued(Warehouse.Data.DataQuery parameters) {

        // The SELECT is built by joining fixed fragments with column aliases taken from
        // fieldTranslations, so the column names follow the provider's mapping.
        // GetCastAsLongStatement emits a cast in the provider's own syntax. The in and out totals
        // come from GetOperationDetailTotalIn/Out, and these are given the same DataQuery so they
        // see the caller's criteria. Each total is wrapped in the same pair of fragments.
        var sql = StringTable.GetString2(-1981874206)
            + this.dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981906643))
            + StringTable.GetString2(-1981874222)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.NRODOCUMENTO)
            + StringTable.GetString2(-1981874265)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.FECHA)
            + StringTable.GetString2(-1981874286)
            + this.dataProvider.GetCastAsLongStatement(StringTable.GetString2(-1981874388))
            + StringTable.GetString2(-1981874432)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.REFERENCIA)
            + StringTable.GetString2(-1981879725)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.TIPOIMPRESION)
            + StringTable.GetString2(-1981879751)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.TIPODOCREFERENCIA)
            + StringTable.GetString2(-1981874415)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.NROSERIE)
            + StringTable.GetString2(-1981875099)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.SERIE)
            + StringTable.GetString2(-1981875144)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.IDEMPRESA)
            + StringTable.GetString2(-1981874700)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.TOTALSINIVA)
            + StringTable.GetString2(-1981874757)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.TOTALIVA)
            + StringTable.GetString2(-1981874876)
            + this.dataProvider.GetOperationDetailTotalIn(parameters)
            + StringTable.GetString2(-1981874908)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.TOTALCONIVA)
            + StringTable.GetString2(-1981874904)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.ORIGENDESTINO)
            + StringTable.GetString2(-1981889794)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.CARRITOENTREGADO)
            + StringTable.GetString2(-1981874876)
            + this.dataProvider.GetOperationDetailTotalOut(parameters)
            + StringTable.GetString2(-1981874908)
            + this.fieldTranslations.GetFieldAlias(Warehouse.Data.DataField.CARRITORECIBIDO)
            + StringTable.GetString2(-1981889914);
        
        // This is applied to the caller's DataQuery before ExecuteDataQuery runs, so the
        // credit-note operation type and the header id columns are in place when the query runs.
        // The caller's object is modified.
        parameters.SetComplexId(DbTable.TABLE_HEADER, DataField.IDDOCUMENTO, DataField.OPERACION, Warehouse.Data.OperationType.CreditNote);

        return this.dataProvider.ExecuteDataQuery(parameters, sql);
    }

    /// <summary>
    /// Obtiene o establece el proveedor de acceso a datos
    /// </summary>        
    public Warehouse.Data.DataProvider Provider
    {
        get
        {
            return this.dataProvider;
        }
        set
        {
            // Only the SQL-specific DataProvider is accepted. A null value, or a provider of any
            // other type, leaves both fields unchanged without any error.
            var sqlProvider = value as Warehouse.Data.SQL.DataProvider;
            // Assigning the same provider again does nothing, so fieldTranslations is only
            // refreshed when the provider actually changes.
            if (this.dataProvider != sqlProvider && sqlProvider != null)
            {
                this.dataProvider = sqlProvider;
                // The field alias table is swapped in the same step as the provider, because every
                // query builder here mixes provider calls with fieldTranslations aliases.
                this.fieldTranslations = sqlProvider.FieldsTable;
            }
        }
    }

    /// <summary>
    /// Obtiene el resumen de movimientos del depósito entre las fechas especificadas y opcionalmente para el documento indicado
    /// </summary>
    /// <typeparam name="T">Tipo de datos de salida del método</typeparam>
    /// <param name="fromDate">Fecha desde</param>
    /// <param name="toDate">Fecha hasta</param>
    /// <param name="operationType">Operación. Si es nulo, obtiene todas las operaciones</param>
    /// <returns>Lista de objetos con el resumen de las operaciones</returns>
    public List<T> GetOperationDetailsSummary<T>(DateTime? fromDate, DateTime? toDate, int? operationType)
    {            
        // The four operation-type codes (out, MOut, in, MIn) are always bound, whatever filters
        // are chosen.
        var parameters = new List<DbParam>()
        {
            new DbParam(StringTable.GetString2(-1981890446), (int)OperationType.Out),
            new DbParam(StringTable.GetString2(-1981890496), (int)OperationType.MOut),
            new DbParam(StringTable.GetString2(-1981890479), (int)OperationType.In),
            new DbParam(StringTable.GetString2(-1981890514), (int)OperationType.MIn)
        };
        // Each filter stays an empty string unless its argument has a value, so an absent filter
        // simply drops out of the concatenated SQL.
        var filterDate = string.Empty;
        var filterDocumentType = string.Empty;
        var filterOperationType = string.Empty;

        if (fromDate.HasValue) {
            filterDate = StringTable.GetString2(-1981890498);
            parameters.Add(new DbParam(StringTable.GetString2(-1981890543), fromDate.Value));
        }

        if (toDate.HasValue)
        {
            // The upper date bound is kept in filterDocumentType. It is appended right after
            // filterDate, so either bound can be used alone or both together.
            filterDocumentType = StringTable.GetString2(-1981890078);
            parameters.Add(new DbParam(StringTable.GetString2(-1981890105), toDate.Value));
        }

        if (operationType.HasValue) {
            // The operation type is written into the SQL text as an integer rather than bound as a
            // parameter. For example, 5 appends the fragment followed by "5".
            filterOperationType = StringTable.GetString2(-1981890102) + operationType.Value.ToString();
        }

        // The select list uses provider aliases for warehouse, product, packaging, detail, cost,
        // company, partner, price and location. The date filters go before one fixed fragment and
        // the operation filter goes after it.
        var query = StringTable.GetString2(-1981890084)
            + this.fieldTranslations.GetFieldAlias(DataField.IDALMACEN)
            + StringTable.GetString2(-1981890136)
            + this.fieldTranslations.GetFieldAlias(DataField.IDPRODUCTO)
            + StringTable.GetString2(-1981890162)
            + this.fieldTranslations.GetFieldAlias(DataField.UNIDADESEMBALAJE)
            + StringTable.GetString2(-1981890152)
            + this.fieldTranslations.GetFieldAlias(DataField.IDEMBALAJE)
            + StringTable.GetString2(-1981890190)
            + this.fieldTranslations.GetFieldAlias(DataField.IDDETALLE)
            + StringTable.GetString2(-1981890232)
            + this.fieldTranslations.GetFieldAlias(DataField.COSTEVALORUNIDAD)
            + StringTable.GetString2(-1981890272)
            + this.fieldTranslations.GetFieldAlias(DataField.IDEMPRESA)
            + StringTable.GetString2(-1981890246)
            + this.fieldTranslations.GetFieldAlias(DataField.CLIENTEPROVEEDOR)
            + StringTable.GetString2(-1981890284)
            + this.fieldTranslations.GetFieldAlias(DataField.PVPSINIVA)
            + StringTable.GetString2(-1981888789)
            + this.fieldTranslations.GetFieldAlias(DataField.LOCALIZACION)
            + StringTable.GetString2(-1981888831)
            + filterDate + filterDocumentType
            + StringTable.GetString2(-1981888900)
            + filterOperationType;

        // Only the parameters collected above are sent: four when there is no date filter, and up
        // to six when both dates are given.
        return this.dataProvider.ExecuteList<T>(query, parameters.ToArray());

    }

    /// <summary>
    /// Obtiene la fecha de la primera operación realizada en el sistema
    /// </summary>        
    /// <returns>Fecha de la operación</returns>
    public DateTime? GetFirstOperationDate()
    {
        // This binds the same four operation-type codes as GetOperationDetailsSummary. The result
        // type is a nullable date.
        return this.dataProvider.ExecuteScalar<DateTime?>(StringTable.GetString2(-1981888986),
            new DbParam(StringTable.GetString2(-1981890446), (int)OperationType.Out),
            new DbParam(StringTable.GetString2(-1981890496), (int)OperationType.MOut),
            new DbParam(StringTable.GetString2(-1981890479), (int)OperationType.In),
            new DbParam(StringTable.GetString2(-1981890514), (int)OperationType.MIn));            
    }

    /// <summary>
    /// Obtiene la fecha de la última operación realizada en el sistema
    /// </summary>
    /// <returns>Fecha de la operación</returns>
    public DateTime? GetLastOperationDate()
    {
        // Mirrors GetFirstOperationDate, differing only in the statement text.
        return this.dataProvider.ExecuteScalar<DateTime?>(StringTable.GetString2(-1981888605),
            new DbParam(StringTable.GetString2(-1981890446), (int)OperationType.Out),
            new DbParam(StringTable.GetString2(-1981890496), (int)OperationType.MOut),
            new DbParam(StringTable.GetString2(-1981890479), (int)OperationType.In),
            new DbParam(StringTable.GetString2(-1981890514), (int)OperationType.MIn));
    }

    /// <summary>
    /// Actualiza el precio de entrada de detalles del tipo entrada.
    /// </summary>
    /// <param name="detailIds">Identificadores de detalle a actualizar.</param>
    /// <param name="priceIn">Nuevo precio de entrada.</param>        
    public void UpdateOperationDetailsPriceIn(IList<long> detailIds, double priceIn) {
        // Caps a batch at 1000 ids even when the provider reports a higher limit or none at all.
        const int MAX_PARAMS = 1000;

        // An empty list returns before any statement runs.
        if (detailIds.Count == 0)
            return;
        
        // param is the index of the first id not yet sent. numberOfPendingItems counts the ids
        // left.
        var param = 0;
        var numberOfPendingItems = detailIds.Count;
        while (numberOfPendingItems > 0)
        {
            // The batch size is the smallest of the provider's MaxParams (unbounded when null),
            // the pending count and 1000. For example, 2500 ids with no provider limit run as
            // batches of 1000, 1000 and 500.
            var maxParams = Math.Min(this.dataProvider.MaxParams ?? int.MaxValue, numberOfPendingItems);
            maxParams = Math.Min(maxParams, MAX_PARAMS);
            var subList = new List<string>();
            var parameterList = new List<DbParam>();
            // Each batch binds the new price once, and every statement in the loop reuses it.
            parameterList.Add(new DbParam(StringTable.GetString2(-1981888736), priceIn));
            for (var i = param; i < param + maxParams; i++)
            {
                // Parameter names carry the absolute index i rather than a per-batch counter, so
                // the names in a later batch continue from the earlier ones (1000, 1001, and so
                // on).
                var parameter = new DbParam(string.Concat(StringTable.GetString2(-1981888720), i.ToString(CultureInfo.InvariantCulture)), detailIds[i]);
                // When the provider can inline the id, its literal is used in the SQL and no
                // parameter is added. Otherwise the parameter is bound. Either way the out string
                // goes into the value list.
                if (!this.dataProvider.TryGetInlinedParameter(parameter, out var parameterDbValue))
                {
                    parameterList.Add(parameter);
                }

                subList.Add(parameterDbValue);
            }
                            
            // The ids are joined with the same separator that UpdateOperationDetailsVatIn uses for
            // its operation list.
            var values = string.Join(StringTable.GetString2(-1981903788), subList);

            this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981888762) + values + StringTable.GetString2(-1981889288),
                parameterList.ToArray());

            // Both counters move by the number of ids actually emitted, which is maxParams, so the
            // loop ends exactly when every id has been sent.
            param += subList.Count;
            numberOfPendingItems -= subList.Count;
        }
    }

    /// <summary>
    /// Actualiza los impuestos operaciones posteriores a la fecha indicada
    /// </summary>
    /// <param name="date">Fecha de desde</param>
    /// <param name="operationTypes">Operaciones a las que aplicar</param>
    /// <param name="recalculateDetails">Establece si deben recalcularse las líneas</param>
    public void UpdateOperationDetailsVatIn(DateTime date, OperationType[] operationTypes, bool recalculateDetails) {
        // Each operation type is turned into its data representation and joined into a list that
        // is written into the SQL text.
        var values = string.Join(StringTable.GetString2(-1981903788), operationTypes.Select(op => op.ToDataRepresentationString()));

        // recalculateDetails picks between two statements around the same value list. Both bind
        // only the date.
        this.dataProvider.ExecuteNonQuery(recalculateDetails
            ? StringTable.GetString2(-1981889053) + values + StringTable.GetString2(-1981889139)
            : StringTable.GetString2(-1981889344) + values + StringTable.GetString2(-1981889383),
            new DbParam(StringTable.GetString2(-1981889256), date));

    }

    /// <summary>
    /// Actualiza el precio de los artículos del depósito.
    /// </summary>
    /// <param name="itemId">Identificador del artículo.</param>
    /// <param name="idWarehouseOwned">Localización</param>
    /// <param name="priceIn">Precio de entrada del artículo.</param>        
    public void UpdateItemPriceIn(long itemId, long idWarehouseOwned, double priceIn) {
        // When idWarehouseOwned is 0, the statement bound only to price and item runs first. This
        // is the same statement RecalculateItemPriceIn uses to store its result.
        if (idWarehouseOwned == 0) {
            this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887763), 
            new DbParam(StringTable.GetString2(-1981887816), priceIn), new DbParam(StringTable.GetString2(-1981887862), itemId));
        }
        // This location-scoped statement runs on every call, including when idWarehouseOwned is 0,
        // and binds the location as a third parameter.
        this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887843), 
            new DbParam(StringTable.GetString2(-1981887816), priceIn), new DbParam(StringTable.GetString2(-1981887862), itemId), new DbParam(StringTable.GetString2(-1981903911), idWarehouseOwned));
    }

    /// <summary>
    /// Recalcula los precios de entrada del artículo.
    /// </summary>
    /// <param name="itemId">Identificador del artículo.</param>
    /// <param name="itemsManagementType">Gestión de artículos.</param>        
    public void RecalculateItemPriceIn(long itemId, ItemsManagementType itemsManagementType)
    {
        double averagePrice;
        switch (itemsManagementType) {                 
            case ItemsManagementType.Price:
                // In Price mode the price comes from one scalar query, keyed by the item and by
                // the out and MIn operation codes plus the literals 7 and 8.
                averagePrice = this.dataProvider.ExecuteScalar<double>(StringTable.GetString2(-1981888333),
                    new DbParam(StringTable.GetString2(-1981887862), itemId),
                    new DbParam(StringTable.GetString2(-1981888286), (int)OperationType.Out),
                    new DbParam(StringTable.GetString2(-1981888261), (int)OperationType.MIn),
                    new DbParam(StringTable.GetString2(-1981888298), 7),
                    new DbParam(StringTable.GetString2(-1981888347), 8));
                break;
            case ItemsManagementType.Average:
            case ItemsManagementType.AverageLocation:
            case ItemsManagementType.PriceLocation:
                {
                    // In the average and location modes, the provider computes an average price
                    // for the item with zero location and company arguments and every option flag
                    // off.
                    averagePrice = this.dataProvider.CalculateAveragePrice(itemId, 0, 0, false, false, null, false);
                    // A zero average triggers a fallback to the item's latest purchase, which the
                    // query keys with the same parameters as the Price case.
                    if (Number.IsZero(averagePrice))
                    {
                        double tmp = 0;
                        // Caso que no haya stock actual. Se obtiene la última compra
                        using (IDataReader oReader = this.dataProvider.ExecuteReader(StringTable.GetString2(-1981887987),
                new DbParam(StringTable.GetString2(-1981887862), itemId),
                new DbParam(StringTable.GetString2(-1981888286), (int)OperationType.Out),
                new DbParam(StringTable.GetString2(-1981888261), (int)OperationType.MIn),
                new DbParam(StringTable.GetString2(-1981888298), 7),
                new DbParam(StringTable.GetString2(-1981888347), 8)))
                        {
                            // Only the first row is read, and the break stops further reads.
                            // Column 0 is an amount and column 1 is the divisor.
                            while (oReader.Read())
                            {
                                averagePrice = this.dataProvider.GetDBValue<double>(oReader.GetValue(0));
                                tmp = this.dataProvider.GetDBValue<double>(oReader.GetValue(1));
                                break;
                            }
                        }

                        // The price is only divided when the divisor is nonzero. For example, 150
                        // and 10 give 15. If there are no rows, averagePrice stays 0.
                        if (!Number.IsZero(tmp))
                            averagePrice = averagePrice / tmp;
                    }
                }
                break;                
            // Any other management type returns before anything is written.
            default:
                return;
        }

        // The result is rounded to purchase-price precision before it is stored against the item.
        this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887763),
            new DbParam(StringTable.GetString2(-1981887816), Currency.Round(averagePrice, PriceType.Purchase)),
            new DbParam(StringTable.GetString2(-1981887862), itemId));
    }

    /// <summary>
    /// Recalucula los precios de entrada de los artículos.
    /// </summary>
    /// <param name="itemsManagementType">Gestión de artículos.</param>        
    public void RecalculateItemsPriceIn(ItemsManagementType itemsManagementType)
    {
        // Only the four types that RecalculateItemPriceIn handles go ahead. Any other type returns
        // before the item list is queried.
        switch (itemsManagementType)
        {
            case ItemsManagementType.Average:
            case ItemsManagementType.Price:                    
            case ItemsManagementType.AverageLocation:                    
            case ItemsManagementType.PriceLocation:
                break;
            default:
                return;
        }
        // The item ids are all loaded first, then each item is recalculated one by one, so there
        // is one or two queries plus one update per item.
        var items = this.dataProvider.ExecuteList<long>(StringTable.GetString2(-1981888079));

        foreach (var idItem in items)
        {
            this.RecalculateItemPriceIn(idItem, itemsManagementType);
        }
    }

    /// <summary>
    /// Establece la disponibilidad de un artículo.
    /// </summary>
    /// <param name="itemId">Identificador del artículo.</param>
    /// <param name="idWarehouseOwned">Ubicación.</param>
    /// <param name="quantity">Cantidad del artículo.</param>
    /// <param name="priceIn">Precio de entrada del artículo.</param>
    /// <param name="quantityDecimals">Decimales de cantidad a calcular.</param>
    public void SetItemAvailability(long itemId, long idWarehouseOwned, double quantity, double priceIn, int quantityDecimals)
    {
        // Reads the current quantity for this location and item (Value1, which may be null) and an
        // integer flag (Value2).
        var itemNowData = this.dataProvider.ExecuteObject<ObjectsContainer<double?, int>>(StringTable.GetString2(-1981888103),
    new DbParam(StringTable.GetString2(-1981888230), idWarehouseOwned),
    new DbParam(StringTable.GetString2(-1981887862), itemId));
        // The write is skipped only when a quantity exists, the flag equals 1, and the stored and
        // new quantities match after rounding to quantityDecimals. For example, with 2 decimals,
        // 4.999 and 5.001 both round to 5.00, so nothing is written.
        if (itemNowData.Value1.HasValue && itemNowData.Value2 == 1)
        {
            if (Number.IsEqualTo(
                    Number.Round(itemNowData.Value1.Value, quantityDecimals),
                    Number.Round(quantity, quantityDecimals)))
            {
                return;
            }
        }

        // The first statement is bound only to location and item. The second then adds quantity
        // and price. Both always run in this order once the early return has not happened.
        this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981886738), 
                new DbParam(StringTable.GetString2(-1981888230), idWarehouseOwned),
                new DbParam(StringTable.GetString2(-1981887862), itemId));

        this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981886807),
                new DbParam(StringTable.GetString2(-1981888230), idWarehouseOwned), 
                new DbParam(StringTable.GetString2(-1981887862), itemId),
                new DbParam(StringTable.GetString2(-1981886970), quantity),
                new DbParam(StringTable.GetString2(-1981886966), priceIn));
    }

    /// <summary>
    /// Establece la disponibilidad de lotes de un artículo.
    /// </summary>
    /// <param name="itemId">Identificador del artículo.</param>
    /// <param name="idWarehouseOwned">Ubicación.</param>
    /// <param name="quantity">Cantidad del artículo.</param>
    /// <param name="priceIn">Precio de entrada del artículo.</param>
    /// <param name="lot">Texto de referencia del lote.</param>
    /// <param name="expirationDate">Fecha de expiración del lote</param>
    /// <param name="quantityDecimals">Decimales de cantidad a calcular.</param>
    /// <param name="quantityWeight">Decimales de peso unitario.</param>
    public long SetItemLotAvailability(long itemId, long idWarehouseOwned, double quantity, double priceIn, string lot, long expirationDate, int quantityDecimals, int quantityWeight)
    {
        // This one parameter array is passed to the lookup, insert and removal statements below,
        // so all of them see the same six names.
        var parameters = new DbParam[]
        {
            new DbParam(StringTable.GetString2(-1981887862), itemId),
            new DbParam(StringTable.GetString2(-1981903911), idWarehouseOwned),
            new DbParam(StringTable.GetString2(-1981886946), quantity),
            new DbParam(StringTable.GetString2(-1981887816), priceIn),
            new DbParam(StringTable.GetString2(-1981886485), lot),
            new DbParam(StringTable.GetString2(-1981886479), expirationDate)
        };
        // The tolerance is written into the SQL text, so it is formatted with no group separator
        // and a fixed decimal separator, whatever the current culture is.
        var numberFormat = new NumberFormatInfo()
        {
            NumberGroupSeparator = string.Empty,
            NumberDecimalSeparator = StringTable.GetString2(-1981886523)
        };
        // The tolerance is half a unit at quantityWeight decimals. For example, a weight of 3
        // gives 0.0005.
        var quantityMaxDeviation = (Math.Pow(10, -quantityWeight) * 0.5).ToString(numberFormat);
        // Gets the matching lot rows for item, location, lot and expiration, within the tolerance.
        // Each row holds an id (Value1), a quantity (Value2) and an int (Value3).
        var itemNowData = this.dataProvider.ExecuteArray<ObjectsContainer<long, double, int>>(
            StringTable.GetString2(-1981886515) + quantityMaxDeviation + StringTable.GetString2(-1981887263),
    parameters);
        if (itemNowData.Length == 0)
        {
            // With no existing lot, a zero or negative quantity needs no row at all, so -1 is
            // returned without writing.
            if (Number.IsZero(quantity) || quantity < 0)
            {
                return -1;
            }
        }

        if (itemNowData.Length == 0)
        {
            // Añadir lote
            this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887278), parameters);

            return this.dataProvider.GetLastAutoId();
        }
        else if (Number.IsZero(quantity) || quantity < 0)
        {
            // Eliminar lote
            this.dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981887432),
quantityMaxDeviation), parameters);

            return -1;
        }

        // Every matching row except the last is removed by id with the same statement
        // DeleteItemAvailability uses, which leaves a single row to keep.
        for (int i = 0; i < itemNowData.Length - 1; i++)
        {
            this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887129),
                new DbParam(StringTable.GetString2(-1981874661), itemNowData[i].Value1));
        }

        var lastElement = itemNowData[itemNowData.Length - 1];
        
        // Si son iguales (decimales propios de la serie)
        if (Number.IsZero(System.Math.Round(Math.Abs(lastElement.Value2 - quantity), quantityDecimals)))
        {
            return lastElement.Value1;
        }

        // Otherwise the shared parameters are extended with the new quantity and the kept row's
        // id, and the statement runs against that row.
        this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887168),
            parameters.Union(new DbParam[] { new DbParam(StringTable.GetString2(-1981887174), quantity), new DbParam(StringTable.GetString2(-1981874661), lastElement.Value1) }).ToArray());

        // Both the unchanged and the updated path return the id of the row that was kept.
        return lastElement.Value1;
    }

    /// <summary>
    /// Elimina la disponibilidad de un artículo.
    /// </summary>
    /// <param name="ids">Identificadores a eliminar.</param>
    public void DeleteItemAvailability(params long[] ids)
    {
        // One statement runs per id, and an empty call runs none.
        foreach (var id in ids)
        {
            this.dataProvider.ExecuteNonQuery(StringTable.GetString2(-1981887129),
                new DbParam(StringTable.GetString2(-1981874661), id));                
        }
    }

    /// <summary>
    /// Obtiene las ubicaciones utilizadas antes de la fecha indicada.
    /// </summary>
    /// <param name="date">Fecha límite</param>
    /// <returns>Identificadores de las ubicaciones</returns>
    public List<long> GetUsedLocationIdsBefore(DateTime date)
    {
        // The date is bound under the same parameter name that UpdateOperationDetailsVatIn uses.
        return this.dataProvider.ExecuteList<long>(StringTable.GetString2(-1981887220),
            new DbParam(StringTable.GetString2(-1981889256), date));
    }
}
