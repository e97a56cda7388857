/*
 * Extends a sale detail with what a booking needs: the sale's id, date, users and location, a link
 * back to the booking detail it came from, and an invoice number. GetFromSaleDetail builds one by
 * cloning a plain SaleDetail and filling these values from its Sale and the booking's detail list.
 * Once an invoice number above zero is set, CheckEditingAllowed throws ReadOnlyOperationException.
 * EnableAutoCheckForEditing hooks that check to PropertyChanged, so a later property change
 * throws.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class BookingSaleDetail : SaleDetail
    {
        /// <summary>
        /// -1 and an empty string mean no location; GetFromSaleDetail looks up a name only for ids
        /// above zero.
        /// </summary>
        private long _locationId = -1;
        private string _locationName = string.Empty;

        [DbColumn(DataField.LocationId)]
        public long LocationId
        {
            get => _locationId;
            set
            {
                if (_locationId == value)
                {
                    return;
                }

                _locationId = value;
                OnPropertyChanged();
            }
        }

        [DbColumn(DataField.LocationName)]
        public string LocationName
        {
            get => _locationName;
            set
            {
                if (_locationName == value)
                {
                    return;
                }

                _locationName = value;
                OnPropertyChanged();
            }
        }

        // Other properties:
        private DateTime _saleDate;
        private long _saleId;
        private long _saleUserId;
        private long _saleLoggedInUserId;
        [JsonIgnore] public BookingDetail SourceDetail { get; set; }
        [JsonIgnore] public long? SourceDetailId { 
            get => GetIntPropertyValue(nameof(SourceDetailId)); 
            // Stored in the base class property store rather than in a field. Zero, negative and
            // null values are all stored as null, and a change is raised only when
            // SetPropertyValue returns true.
            set
            {
                if (SetPropertyValue(nameof(SourceDetailId), value > 0 ? value : null))
                {
                    OnPropertyChanged();
                }
            } }
        [JsonIgnore] public BookingSaleDetail SourceSaleDetail { get; set; }
        [JsonIgnore] public double? OriginalPriceOutBeforePackages { get; set; }
        [JsonIgnore] public long? InvoiceNumber { get; set; }

        public DateTime SaleDate
        {
            get => _saleDate;
            set
            {
                if (_saleDate == value)
                {
                    return;
                }

                _saleDate = value;
                OnPropertyChanged();
            }
        }

        public long SaleId
        {
            get => _saleId;
            set
            {
                if (_saleId == value)
                {
                    return;
                }

                _saleId = value;
                OnPropertyChanged();
            }
        }

        public long SaleUserId
        {
            get => _saleUserId;
            set
            {
                if (_saleUserId == value)
                {
                    return;
                }

                _saleUserId = value;
                OnPropertyChanged();
            }
        }

        public long SaleLoggedInUserId
        {
            get => _saleLoggedInUserId;
            set
            {
                if (_saleLoggedInUserId == value)
                {
                    return;
                }

                _saleLoggedInUserId = value;
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged(string property = null)
        {
            base.OnPropertyChanged(property);
            // After the base handling, a change to the property named by this string table entry
            // clears OriginalPriceOutBeforePackages.
            if (property == StringTable.GetString2(-1981934780))
            {
                OriginalPriceOutBeforePackages = null;
            }
        }

        public static BookingSaleDetail GetFromSaleDetail(Sale sale, SaleDetail saleDetail,
            BindList<BookingDetail> bookingDetails)
        {
            var bookingSaleDetail = saleDetail.Clone<BookingSaleDetail>(false, true);
            bookingSaleDetail.SaleId = sale.Id;
            bookingSaleDetail.SaleDate = sale.Date;
            bookingSaleDetail.SaleUserId = sale.UserId;
            bookingSaleDetail.SaleLoggedInUserId = sale.LoggedInUserId;
            // A time held on the sale in DetailsSaleTimeProperty is added to SaleDate as seconds.
            // For example, a SaleDate at midnight and a time of 13:45 give 49,500 seconds, so
            // SaleDate becomes 13:45 on that day. Any time already in SaleDate is kept and added
            // to.
            var time = sale.GetDateTimePropertyValue(sale.DetailsSaleTimeProperty);
            if (time != null)
            {
                bookingSaleDetail.SaleDate = bookingSaleDetail.SaleDate.AddSeconds(time.Value.TimeOfDay.TotalSeconds);
            }

            bookingSaleDetail.LocationId = sale.LocationId;
            if (bookingSaleDetail.LocationId > 0)
            {
                // LocationName becomes null if the cache has no location with that id.
                bookingSaleDetail.LocationName = Location.Cache.GetById(bookingSaleDetail.LocationId)?.Name;
            }

            // SourceDetailId comes across in the clone; SourceDetail stays null when no booking
            // detail has a matching DetailId.
            var linkedDetailId = bookingSaleDetail.SourceDetailId;
            if (linkedDetailId != null)
            {
                bookingSaleDetail.SourceDetail = bookingDetails.FirstOrDefault(bd => bd.DetailId == linkedDetailId);
            }

            return bookingSaleDetail;
        }

        public void CheckEditingAllowed()
        {
            // Only a positive invoice number blocks editing; a null or zero number lets the call
            // return.
            if (InvoiceNumber != null && InvoiceNumber > 0)
            {
                throw new ReadOnlyOperationException
                {
                    Reason = ReadOnlyOperationException.ErrorReason.IssuedInvoice,
                    SaleId = _saleId,
                    InvoiceNumber = (long) InvoiceNumber
                };
            }
        }

        private bool ChangedAllowed()
        {
            return !(InvoiceNumber != null && InvoiceNumber > 0);
        }

        public void EnableAutoCheckForEditing()
        {
            // Does nothing while editing is allowed, so the check is attached only to details that
            // already carry an invoice.
            if (ChangedAllowed())
            {
                return;
            }
            
            // Removing the handler before adding it keeps it from being attached twice when this
            // is called more than once.
            PropertyChanged -= SaleDetail_PropertyChanged;
            PropertyChanged += SaleDetail_PropertyChanged;
        }

        public void DisableAutoCheckForEditing()
        {
            PropertyChanged -= SaleDetail_PropertyChanged;
        }

        /// <summary>
        /// Runs on each property change. When editing is blocked, it detaches itself before
        /// rethrowing, so the next changes do not throw until EnableAutoCheckForEditing is called
        /// again.
        /// </summary>
        private void SaleDetail_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                CheckEditingAllowed();
            }
            catch (Exception)
            {
                DisableAutoCheckForEditing();
                throw;
            }
        }
        
    }
}
