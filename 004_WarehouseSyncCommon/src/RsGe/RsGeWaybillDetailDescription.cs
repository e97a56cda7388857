namespace Warehouse.Sync.Common.RsGe
{
    /// <summary>
    /// One line of an rs.ge waybill.
    /// </summary>
    public class RsGeWaybillDetailDescription
    {
        public string ItemName { get; set; }
        public string ItemBarcode { get; set; }
        public string ItemUnit { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Total { get; set; }
        /// <summary>The VAT type code the waybill service uses.</summary>
        public string RsGeVatType { get; set; }
        /// <summary>The VAT group code of the local document line.</summary>
        public string TaxCode { get; set; }
    }
}
