using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class BookingSaleDetail
    {
        public BookingSaleDetail()
        {
        }

        /// <summary>
        /// A booking line made from a line of one of the booking's sales; the booking line it was
        /// sold for is looked up among the booking's own lines.
        /// </summary>
        public BookingSaleDetail(SaleDetail saleDetail, Booking booking)
        {
            CopyFrom(saleDetail, true);
            long? sourceDetailId = SourceDetailId;
            if (sourceDetailId != null && booking != null)
                SourceDetail = booking.AdditionalDetails.FirstOrDefault(bd => bd.DetailId == sourceDetailId);
        }

        /// <summary>
        /// The booking line this sale line was made for (the same as SourceDetailId).
        /// </summary>
        [JsonIgnore]
        public long? BookingDetailId
        {
            get { return SourceDetailId; }
            set { SourceDetailId = value; }
        }

        /// <summary>
        /// The booking line this sale line is linked to (the same as SourceDetailId).
        /// </summary>
        [JsonIgnore]
        public long? LinkedSaleDetailId
        {
            get { return SourceDetailId; }
            set { SourceDetailId = value; }
        }

        /// <summary>
        /// Whether the line stays with its linked booking line (follows its location) instead of
        /// being recalculated with the stay.
        /// </summary>
        [JsonIgnore]
        public bool LockedToLinkedSaleDetail
        {
            get { return (GetIntPropertyValue(nameof(LockedToLinkedSaleDetail)) ?? 0) > 0; }
            set
            {
                if (SetPropertyValue(nameof(LockedToLinkedSaleDetail), value ? (object)1L : null))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// The step of the stay (day or hour of the billing interval) the line is billed for: its
        /// sale date.
        /// </summary>
        [JsonIgnore]
        public System.DateTime ProcessDate
        {
            get { return SaleDate; }
        }

        /// <summary>
        /// The item the line sells (the same as ItemId).
        /// </summary>
        [JsonIgnore]
        public long ProductId
        {
            get { return ItemId; }
        }

        /// <summary>
        /// The code the sale lines of one guest (one sale) are grouped under.
        /// </summary>
        [JsonIgnore]
        public string PartnerCode
        {
            get { return GetStringPropertyValue(nameof(PartnerCode)); }
            set
            {
                if (SetPropertyValue(nameof(PartnerCode), value))
                    OnPropertyChanged();
            }
        }
    }
}
