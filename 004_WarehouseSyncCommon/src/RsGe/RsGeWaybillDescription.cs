using System;

namespace Warehouse.Sync.Common.RsGe
{
    /// <summary>
    /// A waybill of the Georgian revenue service (rs.ge) as the connector reads it from, or sends it to, the
    /// waybill service.
    /// </summary>
    public class RsGeWaybillDescription
    {
        /// <summary>The service's id of the waybill (0 when not found or not yet saved).</summary>
        public int Id { get; set; }
        /// <summary>The waybill number.</summary>
        public string Number { get; set; }
        /// <summary>The waybill type code.</summary>
        public string Type { get; set; }
        public string Status { get; set; }
        public int ConfirmationStatus { get; set; }
        public string ParentId { get; set; }
        public int ServiceUserId { get; set; }

        public DateTime? CreatedAt { get; set; }
        public DateTime? ActivatedAt { get; set; }
        public DateTime? BeganAt { get; set; }
        public DateTime? DeliveredAt { get; set; }
        public DateTime? ClosedAt { get; set; }

        public string SellerName { get; set; }
        public string SellerTin { get; set; }
        public string BuyerName { get; set; }
        public string BuyerTin { get; set; }
        public string StartAddress { get; set; }
        public string EndAddress { get; set; }

        public string DeliveryType { get; set; }
        public string DriverName { get; set; }
        public string DriverTin { get; set; }
        public string DriverCarNumber { get; set; }

        public decimal Total { get; set; }
        public string Note { get; set; }

        public RsGeWaybillDetailDescription[] Details { get; set; }
    }
}
