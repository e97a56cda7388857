using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The record of a fiscal (cash register) receipt printed for an operation: the device, its
    /// fiscal memory, the receipt number and the text that identifies the sale to the tax office.
    /// </summary>
    public class ECRReceipt
    {
        /// <summary>
        /// The <see cref="Status"/> of a receipt the tax office has accepted.
        /// </summary>
        public const string ValidatedStatus = "Validated";

        #region Properties

        [DbColumn(DataField.ECRReceiptId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.ECRReceiptOperationId)]
        public long OperationId { get; set; } = -1;

        [DbColumn(DataField.ECRReceiptOperationType)]
        public OperationType OperationType { get; set; } = OperationType.Any;

        [DbColumn(DataField.ECRReceiptType)]
        public ECRReceiptType ReceiptType { get; set; } = ECRReceiptType.Standard;

        /// <summary>
        /// The number of the receipt given by the device or the program.
        /// </summary>
        [DbColumn(DataField.ECRReceiptNumber)]
        public long ReceiptId { get; set; }

        /// <summary>
        /// The serial number of the device.
        /// </summary>
        [DbColumn(DataField.ECRReceiptECRID, 255)]
        public string ECRID { get; set; }

        /// <summary>
        /// The serial number of the fiscal memory of the device.
        /// </summary>
        [DbColumn(DataField.ECRReceiptFMemoryID, 255)]
        public string ECRFMemoryID { get; set; }

        /// <summary>
        /// The identifier of the receipt as the tax office knows it.
        /// </summary>
        [DbColumn(DataField.ECRReceiptUID, 255)]
        public string ECRReceiptID { get; set; }

        /// <summary>
        /// True when the receipt carries everything a fiscal annulment must refer to: the receipt number,
        /// the device serial number, its fiscal memory number and the unique sale number.
        /// </summary>
        public bool CheckContainsFullUniqueSaleNumberInfo()
        {
            return ReceiptId > 0 && !string.IsNullOrEmpty(ECRID) && !string.IsNullOrEmpty(ECRFMemoryID) && !string.IsNullOrEmpty(ECRReceiptID);
        }

        /// <summary>
        /// The fiscal text of the receipt (for example the unique sale number).
        /// </summary>
        [DbColumn(DataField.ECRReceiptDescription, 1000)]
        public string Description { get; set; }

        [DbColumn(DataField.ECRReceiptStatus, 255)]
        public string Status { get; set; }

        /// <summary>
        /// The time of the receipt as printed on it.
        /// </summary>
        [DbColumn(DataField.ECRReceiptTimestamp)]
        public DateTime Timestamp { get; set; } = DateTime.Now;

        /// <summary>
        /// The time the receipt record was made.
        /// </summary>
        [DbColumn(DataField.ECRReceiptExecutionTime)]
        public DateTime ExecutionTime { get; set; } = DateTime.Now;

        /// <summary>
        /// The time the receipt was really printed, when it differs from <see cref="ExecutionTime"/>.
        /// </summary>
        [DbColumn(DataField.ECRReceiptActualExecutionTime)]
        public DateTime? ActualExecutionTime { get; set; }

        private object operation;

        /// <summary>
        /// The operation of the receipt, read on first use.
        /// </summary>
        [JsonIgnore]
        public object Object
        {
            get
            {
                if (operation == null && OperationId > 0)
                    operation = Operation.GetById(OperationType, OperationId);
                return operation;
            }
            set { operation = value; }
        }

        #endregion

        /// <summary>
        /// True when the fiscal text holds a unique sale number: device number, operator code and
        /// sale number, e.g. "DT000123-0007-0000042".
        /// </summary>
        public bool CheckContainsUniqueSaleNumber()
        {
            return !string.IsNullOrWhiteSpace(Description) &&
                Regex.IsMatch(Description, @"[A-Za-z0-9]{8}-[A-Za-z0-9]{4}-\d{7}");
        }

        public void CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateECRReceipt(this);
        }

        #region Static methods

        /// <summary>
        /// The receipts of the operation, newest first.
        /// </summary>
        public static List<ECRReceipt> GetForOperation(Operation operation)
        {
            if (operation == null || operation.Id <= 0 || BusinessDomain.DataAccessProvider == null)
                return new List<ECRReceipt>();

            List<ECRReceipt> receipts = Get(operation.OperationType, operation.Id);
            foreach (ECRReceipt receipt in receipts)
                receipt.Object = operation;

            return receipts;
        }

        /// <summary>
        /// The receipts that match every given value (a null value matches any), newest first.
        /// </summary>
        public static List<ECRReceipt> Get(OperationType? operationType = null, long? operationId = null, string serialNumber = null,
            string receiptNumber = null, string eCRFMemoryID = null, DateTime? fromDate = null, DateTime? toDate = null)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new List<ECRReceipt>();

            long? number = null;
            if (!string.IsNullOrWhiteSpace(receiptNumber))
            {
                if (!long.TryParse(receiptNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parsed))
                    return new List<ECRReceipt>();
                number = parsed;
            }

            return BusinessDomain.DataAccessProvider.GetECRReceipts<ECRReceipt>(operationType, operationId,
                string.IsNullOrEmpty(serialNumber) ? null : serialNumber, number,
                string.IsNullOrEmpty(eCRFMemoryID) ? null : eCRFMemoryID,
                fromDate?.Date, toDate?.Date.AddDays(1).AddTicks(-1)).ToList();
        }

        /// <summary>
        /// Saves the receipt of an operation once it is printed: the receipt the operation carries
        /// (a standard one when it has none) gets the operation, the type and, when the device
        /// reported one, the receipt number.
        /// </summary>
        public static ECRReceipt OnCashReceiptCreated(Operation operation, Device device = null, ECRReceiptType? receiptType = null, string receiptId = null)
        {
            if (operation == null)
                return null;

            ECRReceipt receipt = operation.Receipt ?? new ECRReceipt();
            receipt.OperationId = operation.Id;
            receipt.OperationType = operation.OperationType;
            receipt.Object = operation;
            if (receiptType.HasValue)
                receipt.ReceiptType = receiptType.Value;
            if (!string.IsNullOrWhiteSpace(receiptId) && long.TryParse(receiptId, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
                receipt.ReceiptId = number;

            DateTime now = DateTime.Now;
            if (receipt.Id > 0)
                receipt.ActualExecutionTime = now;
            else
                receipt.ExecutionTime = now;

            receipt.CommitChanges();
            operation.Receipt = receipt;
            return receipt;
        }

        /// <summary>
        /// Deletes the receipts made before the date.
        /// </summary>
        public static void DeleteBefore(DateTime date)
        {
            BusinessDomain.DataAccessProvider.DeleteECRReceiptsBefore(date.Date);
        }

        #endregion
    }
}
