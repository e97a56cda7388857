using System;
using System.Collections.Generic;

namespace Warehouse.Data
{
    /// <summary>
    /// The records of the fiscal receipts printed for operations (table ECRReceipts).
    /// </summary>
    public abstract partial class DataProvider
    {
        /// <summary>Writes a receipt record (an ECRReceipt): an update when its id names a row, else an insert (its Id is set).</summary>
        public void AddUpdateECRReceipt(object receipt)
        {
            AddUpdateEntity("ECRReceipts", "ECRReceiptId", receipt);
        }

        /// <summary>
        /// The receipt records that match every given value (a null value matches any); from and
        /// to bound the receipt time, both inclusive. Newest first.
        /// </summary>
        public List<T> GetECRReceipts<T>(OperationType? operationType, long? operationId, string ecrId, long? receiptNumber, string fMemoryId,
            DateTime? from, DateTime? to)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            Action<string, string, object> add = (condition, name, value) =>
            {
                where.Add(condition);
                parameters.Add(new DbParam(name, value));
            };

            if (operationType.HasValue)
                add("ECRReceiptOperationType = @type", "@type", operationType.Value);
            if (operationId.HasValue)
                add("ECRReceiptOperationId = @operation", "@operation", operationId.Value);
            if (ecrId != null)
                add("ECRReceiptECRID = @ecr", "@ecr", ecrId);
            if (receiptNumber.HasValue)
                add("ECRReceiptNumber = @number", "@number", receiptNumber.Value);
            if (fMemoryId != null)
                add("ECRReceiptFMemoryID = @memory", "@memory", fMemoryId);
            if (from.HasValue)
                add("ECRReceiptTimestamp >= @from", "@from", from.Value);
            if (to.HasValue)
                add("ECRReceiptTimestamp <= @to", "@to", to.Value);

            return GetAllEntities<T>("ECRReceipts", where.Count > 0 ? string.Join(" AND ", where) : null,
                "ECRReceiptTimestamp DESC, ECRReceiptId DESC", parameters.ToArray());
        }

        /// <summary>Deletes the receipt records made (ExecutionTime) before the date.</summary>
        public void DeleteECRReceiptsBefore(DateTime date)
        {
            ExecuteNonQuery("DELETE FROM ECRReceipts WHERE ECRReceiptExecutionTime < @date", new DbParam("@date", date));
        }
    }
}
