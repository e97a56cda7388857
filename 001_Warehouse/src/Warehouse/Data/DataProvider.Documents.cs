using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Documents (invoices) and their links to operations, transfers, sale lists, currencies and
    /// company records.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Documents

        /// <summary>Document values that are not [DbColumn] members, by column (the property of the same name).</summary>
        private static readonly string[] DocumentPlainColumns = { "TaxDate", "PartnerId", "Recipient", "Provider", "PaymentMethod", "OperationType" };

        /// <summary>
        /// Saves the document (a new one gets its Id) and links it to the operations; its number is
        /// taken in the document numbers so that GetNextDocumentId skips it.
        /// </summary>
        public void AddUpdateDocument(object document, long[] operationIds)
        {
            BeginTransaction();
            try
            {
                AddUpdateEntity("Documents", "DocumentDocumentId", document);
                var documentId = ToLong(GetEntityValue(document, DataField.DocumentDocumentId));
                var plain = DocumentPlainColumns.Select(c => Col(c, GetPlainProperty(document, c))).ToList();
                var parameters = plain.Select((v, i) => new DbParam("@p" + i, v.Value)).ToList();
                parameters.Add(new DbParam("@id", documentId));
                ExecuteNonQuery("UPDATE Documents SET " + string.Join(", ", plain.Select((v, i) => Quote(v.Key) + " = @p" + i)) + " WHERE DocumentDocumentId = @id",
                    parameters.ToArray());

                var operationType = GetPlainProperty(document, "OperationType");
                foreach (var operationId in operationIds ?? new long[0])
                    if (!Exists("DocumentOperations", "DocumentId = @document AND OperationNumber = @operation",
                        new DbParam("@document", documentId), new DbParam("@operation", operationId)))
                        InsertRow("DocumentOperations", Col("DocumentId", documentId), Col("OperationType", operationType), Col("OperationNumber", operationId));

                var number = ToLong(GetEntityValue(document, DataField.DocumentNumber));
                var location = 0L;
                if (number > 0 && !Exists("DocumentNumbers", "DocumentNumber = @number", new DbParam("@number", number)))
                    InsertRow("DocumentNumbers", Col("LocationId", location), Col("DocumentNumber", number));
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        public void DeleteDocument(long documentId)
        {
            ExecuteNonQuery("DELETE FROM DocumentOperations WHERE DocumentId = @id", new DbParam("@id", documentId));
            DeleteEntity("Documents", "DocumentDocumentId", documentId);
        }

        public bool IsDocumentNumberUsed(long number)
        {
            return Exists("Documents", "DocumentNumber = @number", new DbParam("@number", number));
        }

        /// <summary>Links the document to the operation number another device gave its operation (instead of the old links).</summary>
        public void SetDocumentOperationId(long documentId, long operationId)
        {
            ExecuteNonQuery("UPDATE DocumentOperations SET OperationNumber = @operation WHERE DocumentId = @id",
                new DbParam("@operation", operationId), new DbParam("@id", documentId));
        }

        public List<string> GetDocumentRecipientSuggestions(long partnerId)
        {
            return ExecuteList<string>("SELECT Recipient FROM Documents WHERE PartnerId = @partner AND Recipient IS NOT NULL AND Recipient <> '' " +
                "GROUP BY Recipient ORDER BY MAX(DocumentDocumentId) DESC", new DbParam("@partner", partnerId));
        }

        public List<string> GetDocumentProviderSuggestions()
        {
            return ExecuteList<string>("SELECT Provider FROM Documents WHERE Provider IS NOT NULL AND Provider <> '' GROUP BY Provider ORDER BY MAX(DocumentDocumentId) DESC");
        }

        /// <summary>The document of the type linked to the operation, or default.</summary>
        public T GetDocumentForOperation<T>(long operationId, OperationType operationType, OperationType documentType)
        {
            var document = ExecuteObject<T>("SELECT d.* FROM Documents d JOIN DocumentOperations l ON l.DocumentId = d.DocumentDocumentId " +
                "WHERE l.OperationNumber = @operation AND l.OperationType = @type AND d.DocumentType = @documentType ORDER BY d.DocumentDocumentId DESC LIMIT 1",
                new DbParam("@operation", operationId), new DbParam("@type", operationType), new DbParam("@documentType", documentType));
            if (document == null)
                return document;

            var row = ExecuteObject("SELECT * FROM Documents WHERE DocumentDocumentId = @id", new DbParam("@id", GetEntityValue(document, DataField.DocumentDocumentId)));
            foreach (var column in DocumentPlainColumns)
            {
                object value;
                if (row != null && row.TryGetValue(column, out value) && value != null)
                    SetPlainProperty(document, column, value);
            }
            return document;
        }

        #endregion

        #region Transfers and sales

        /// <summary>
        /// Saves a transfer as AddUpdateOperation does: the lines leave its location and arrive at
        /// its target location. Without increaseStoreAvailability the target's store is left as it
        /// is (another database keeps it); a line that becomes empty (annulled) takes the quantity
        /// back from the target only with increaseStoreAvailabilityOnAnnul.
        /// </summary>
        public void AddUpdateTransfer<T>(object transfer, IEnumerable<T> details, bool increaseStoreAvailability, bool increaseStoreAvailabilityOnAnnul,
            ItemsManagementType itemsManagement, bool allowNegativeAvailability)
        {
            SaveOperation(transfer, details.Cast<object>(), false, false, increaseStoreAvailability, increaseStoreAvailabilityOnAnnul, allowNegativeAvailability);
        }

        /// <summary>Sale headers that pass the query's filters, newest first.</summary>
        public LazyListModel<T> GetAllSales<T>(DataQuery dataQuery)
        {
            return GetOperationList<T>(OperationType.Sale, new List<string>(), new List<DbParam>(), dataQuery);
        }

        #endregion

        #region Currencies and company records

        public List<T> GetAllCurrencies<T>()
        {
            return GetAllEntities<T>("Currencies", null, "CurrencyId");
        }

        public T GetCurrencyById<T>(long id)
        {
            return GetEntity<T>("Currencies", "CurrencyId", id);
        }

        public T GetCurrencyByCode<T>(string code)
        {
            return GetEntity<T>("Currencies", "CurrencyCode", code);
        }

        public T GetCurrencyByName<T>(string name)
        {
            return GetEntity<T>("Currencies", "CurrencyName", name);
        }

        public T GetCompanyRecordById<T>(long id)
        {
            return GetEntity<T>("CompanyRecords", "CompanyId", id);
        }

        /// <summary>The company record with the lowest id, or default.</summary>
        public T GetDefaultCompanyRecord<T>()
        {
            return ExecuteObject<T>("SELECT * FROM CompanyRecords ORDER BY CompanyId LIMIT 1");
        }

        #endregion
    }
}
