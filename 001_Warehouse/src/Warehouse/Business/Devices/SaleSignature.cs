using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// What the fiscal authority returned for a receipt: its ids, the verification code and QR
    /// text, and the texts printed under the receipt.
    /// </summary>
    public class SaleSignature
    {
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string CustomerId { get; set; }
        public string CustomerIdType { get; set; }
        public string CustomerName { get; set; }
        public string CustomerTaxNumber { get; set; }
        public string CustomerTelephone { get; set; }
        public long DailyReceiptId { get; set; }
        public long ReceiptId { get; set; }
        public long ZReportId { get; set; }
        public DateTime FiscalDateTime { get; set; }
        public string ReceiptVerificationCode { get; set; }
        public string ReceiptVerificationQRCode { get; set; }
        /// <summary>The device number printed under the receipt.</summary>
        public string DeviceId { get; set; }
        /// <summary>Information for the business only.</summary>
        public string InternalInfo { get; set; }
        /// <summary>Information printed for the customer.</summary>
        public string ReceiptInfo { get; set; }
    }
}
