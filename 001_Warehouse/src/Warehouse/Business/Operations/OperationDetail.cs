using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.AdvancedOperations.Entities;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// One line of an operation: an item, its quantity, prices, discount, VAT and lot.
    /// Prices are kept as entered: with VAT when the configuration says prices include VAT,
    /// without it otherwise (GetWithVAT / GetWithoutVAT convert).
    /// </summary>
    public partial class OperationDetail : ICloneable, INotifyPropertyChanged
    {
        #region Events the item type managers hook into

        public static event EventHandler<BeforeItemEvaluateArgs> BeforeItemEvaluate;
        public static event EventHandler<AfterItemEvaluateArgs> AfterItemEvaluate;
        public static event EventHandler<AfterItemEvaluateArgs> AfterItemPopulate;
        public static event EventHandler<AfterPriceInEvaluateArgs> AfterPriceInEvaluate;
        public static event EventHandler<OperationDetailArgs> OnAutoProduceRequest;
        public static event EventHandler<OperationDetailArgs> OnCheckPricesRequest;
        public static event EventHandler<OperationDetailArgs> OnQuickSaleChangePriceRequest;
        public static event EventHandler<OperationDetailArgs> OnValidateQuantity;
        public static event EventHandler OnSignReset;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        protected long detailId = -1;
        protected long itemId = -1;
        protected string itemCode;
        protected string itemName;
        protected string itemName2;
        protected string itemBarcode;
        protected string itemCatalog;
        protected ItemType itemType;
        protected long itemGroupId;
        protected string mUnitName;
        protected double measureRatio = 1;
        protected double quantity;
        protected double originalQuantity;
        protected double maxQuantity;
        protected double originalPriceIn;
        protected double originalPriceOut;
        protected double discount;
        protected double originalDiscount;
        protected long vatGroupId = -1;
        protected VATGroup vatGroup;
        protected double vatInDb;
        protected double vatOutDb;
        protected double currencyRate = 1;
        protected int sign;
        protected long lotId = 1;
        protected string lot = string.Empty;
        protected string serialNumber;
        protected DateTime? expirationDate;
        protected DateTime? productionDate;
        protected string lotLocation;
        protected long referenceDocumentId;
        protected string note;
        protected string originalNote;
        protected DateTime createdAt;
        protected DateTime timeStamp;
        protected bool? usePriceIn;
        protected bool baseTotalOnPricePlusVAT;
        protected bool manualSalePrice;
        protected bool isDirty;
        protected List<OperationProperty> properties;
        protected OperationType detailOperationType = Warehouse.Data.OperationType.Any;

        #endregion

        public OperationDetail()
        {
        }

        #region Identity and item

        [DbColumn(DataField.OperationDetailId)]
        public long DetailId
        {
            get { return detailId; }
            set { detailId = value; }
        }

        /// <summary>
        /// Same as DetailId: the id of the line in the database.
        /// </summary>
        [JsonIgnore]
        public long Id
        {
            get { return detailId; }
        }

        [DbColumn(DataField.ItemId)]
        public long ItemId
        {
            get { return itemId; }
            set
            {
                if (itemId == value)
                    return;

                itemId = value;
                isDirty = true;
                OnPropertyChanged(nameof(ItemId));
            }
        }

        /// <summary>
        /// The item the line had when it was loaded (a changed item must be written off the old
        /// one).
        /// </summary>
        [JsonIgnore]
        public long OriginalItemId { get; set; } = -1;

        /// <summary>
        /// For lines made from a recipe: the product the recipe was added for.
        /// </summary>
        [JsonIgnore]
        public long FinalProductId { get; set; } = -1;

        [DbColumn(DataField.ItemCode, true)]
        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        /// <summary>
        /// The code shown for the line: the item code.
        /// </summary>
        [JsonIgnore]
        public string Code
        {
            get { return itemCode; }
        }

        [DbColumn(DataField.ItemName, true)]
        public string ItemName
        {
            get { return itemName; }
            set
            {
                if (itemName == value)
                    return;

                itemName = value;
                OnPropertyChanged(nameof(ItemName));
            }
        }

        public string ItemName2
        {
            get { return string.IsNullOrEmpty(itemName2) ? itemName : itemName2; }
            set { itemName2 = value; }
        }

        [DbColumn(DataField.ItemBarcode, true)]
        public string ItemBarcode
        {
            get { return itemBarcode; }
            set { itemBarcode = value; }
        }

        public string ItemCatalog
        {
            get { return itemCatalog; }
            set { itemCatalog = value; }
        }

        [DbColumn(DataField.ItemType, true)]
        public ItemType ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }

        public long ItemGroupId
        {
            get { return itemGroupId; }
            set { itemGroupId = value; }
        }

        [DbColumn(DataField.ItemMeasUnit, true)]
        public string MUnitName
        {
            get { return mUnitName; }
            set { mUnitName = value; }
        }

        /// <summary>
        /// How many base units one unit of the line holds (1 unless a second measure is used).
        /// </summary>
        public double MeasureRatio
        {
            get { return measureRatio; }
            set { measureRatio = value; }
        }

        [JsonIgnore]
        public OperationType OperationType
        {
            get { return detailOperationType; }
            set { detailOperationType = value; }
        }

        #endregion

        #region Quantity

        [DbColumn(DataField.OperationDetailQuantity)]
        public virtual double Quantity
        {
            get { return quantity; }
            set
            {
                if (quantity.IsEqualTo(value))
                    return;

                quantity = value;
                isDirty = true;
                OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// The quantity the line had when it was loaded.
        /// </summary>
        [JsonIgnore]
        public double OriginalQuantity
        {
            get { return originalQuantity; }
            set { originalQuantity = value; }
        }

        /// <summary>
        /// The most the quantity may be set to (e.g. what is left to return); 0 means no limit.
        /// </summary>
        [JsonIgnore]
        public double MaxQuantity
        {
            get { return maxQuantity; }
            set { maxQuantity = value; }
        }

        /// <summary>
        /// +1 the line brings stock in, -1 takes it out, 0 does not move stock.
        /// </summary>
        public int Sign
        {
            get { return sign; }
            set { sign = value; }
        }

        /// <summary>
        /// The sign availability warnings use; lines that do not move stock yet may still warn.
        /// </summary>
        public virtual int SignForAvailabilityWarning
        {
            get { return sign; }
        }

        public void ResetSign(int value)
        {
            sign = value;
            OnSignReset?.Invoke(this, EventArgs.Empty);
        }

        [JsonIgnore]
        public bool InsufficientAvailability { get; set; }

        #endregion

        #region Prices

        [DbColumn(DataField.OperationDetailPriceIn)]
        public double OriginalPriceIn
        {
            get { return originalPriceIn; }
            set
            {
                if (originalPriceIn.IsEqualTo(value))
                    return;

                originalPriceIn = value;
                isDirty = true;
                OnPropertyChanged(nameof(OriginalPriceIn));
            }
        }

        [DbColumn(DataField.OperationDetailPriceOut)]
        public double OriginalPriceOut
        {
            get { return originalPriceOut; }
            set
            {
                if (originalPriceOut.IsEqualTo(value))
                    return;

                originalPriceOut = value;
                isDirty = true;
                OnPropertyChanged(nameof(OriginalPriceOut));
            }
        }

        [DbColumn(DataField.OperationDetailDiscount)]
        public double Discount
        {
            get { return discount; }
            set
            {
                if (discount.IsEqualTo(value))
                    return;

                discount = value;
                isDirty = true;
                OnPropertyChanged(nameof(Discount));
            }
        }

        /// <summary>
        /// The discount the line had before price rules changed it.
        /// </summary>
        [JsonIgnore]
        public double OriginalDiscount
        {
            get { return originalDiscount; }
            set { originalDiscount = value; }
        }

        /// <summary>
        /// The amount the discount takes off the line, with VAT.
        /// </summary>
        [JsonIgnore]
        public double DiscountValue
        {
            get
            {
                double price = GetUsePriceIn() ? OriginalPriceInPlusVAT : OriginalPriceOutPlusVAT;
                return Currency.Round(quantity * price * discount / 100, TotalsPriceType);
            }
        }

        /// <summary>
        /// The purchase price after the discount. Setting it sets the price before the discount
        /// that gives this price with the current discount.
        /// </summary>
        [JsonIgnore]
        public double PriceIn
        {
            get { return Currency.Round(originalPriceIn * (100 - discount) / 100, PriceType.Purchase); }
            set { OriginalPriceIn = UndoDiscount(value); }
        }

        /// <summary>
        /// The sale price after the discount. Setting it sets the price before the discount that
        /// gives this price with the current discount.
        /// </summary>
        [JsonIgnore]
        public double PriceOut
        {
            get { return Currency.Round(originalPriceOut * (100 - discount) / 100, PriceType.Sale); }
            set { OriginalPriceOut = UndoDiscount(value); }
        }

        private double UndoDiscount(double discountedPrice)
        {
            return Number.IsZero(100 - discount) ? discountedPrice : discountedPrice * 100 / (100 - discount);
        }

        [JsonIgnore]
        public double OriginalPriceInPlusVAT
        {
            get { return GetWithVAT(originalPriceIn, true); }
        }

        [JsonIgnore]
        public double OriginalPriceOutPlusVAT
        {
            get { return GetWithVAT(originalPriceOut, false); }
        }

        [JsonIgnore]
        public double OriginalPricePlusVAT
        {
            get { return GetUsePriceIn() ? OriginalPriceInPlusVAT : OriginalPriceOutPlusVAT; }
        }

        [JsonIgnore]
        public double PriceInPlusVAT
        {
            get { return GetWithVAT(PriceIn, true); }
        }

        [JsonIgnore]
        public double PriceOutPlusVAT
        {
            get { return GetWithVAT(PriceOut, false); }
        }

        /// <summary>
        /// The sale price was typed in by hand and is not to be replaced by item prices.
        /// </summary>
        [JsonIgnore]
        public bool ManualSalePrice
        {
            get { return manualSalePrice; }
            set { manualSalePrice = value; }
        }

        /// <summary>
        /// Items with a fixed price keep it whatever price group or rule applies.
        /// </summary>
        [JsonIgnore]
        public bool UsesConstantPrice
        {
            get
            {
                var args = new OperationDetailArgs();
                OnCheckPricesRequest?.Invoke(this, args);
                return args.Result == true || manualSalePrice;
            }
        }

        [JsonIgnore]
        public bool BaseTotalOnPricePlusVAT
        {
            get { return baseTotalOnPricePlusVAT; }
            set { baseTotalOnPricePlusVAT = value; }
        }

        [JsonIgnore]
        public double CurrencyRate
        {
            get { return currencyRate; }
            set { currencyRate = Number.IsZero(value) ? 1 : value; }
        }

        public virtual bool GetUsePriceIn()
        {
            return usePriceIn ?? false;
        }

        [JsonIgnore]
        public virtual PriceType TotalsPriceType
        {
            get { return GetUsePriceIn() ? PriceType.PurchaseTotal : PriceType.SaleTotal; }
        }

        public virtual void OriginalPriceInEvaluate(double value, Operation operation = null)
        {
            double oldValue = originalPriceIn;
            OriginalPriceIn = value;
            OnAfterPriceInEvaluate(operation, oldValue);
        }

        public virtual void OriginalPriceOutEvaluate(double value)
        {
            OriginalPriceOut = value;
        }

        protected void OnAfterPriceInEvaluate(Operation operation, double oldValue)
        {
            AfterPriceInEvaluate?.Invoke(this, new AfterPriceInEvaluateArgs { Operation = operation, OldValue = oldValue });
        }

        /// <summary>
        /// Warns when the new purchase price makes the sale price lower than the purchase price.
        /// </summary>
        protected internal void CheckForPurchasePriceChange(Operation operation)
        {
            if (!BusinessDomain.AppConfiguration.WarnPricesSaleLowerThanPurchase || itemId <= 0)
                return;

            Item item = Item.Cache.GetById(itemId);
            if (item != null && item.RetailPrice < PriceIn)
                BusinessDomain.OnErrorMessage(new MessageEventArgs(string.Format(Translator.GetString("The sale price of \"{0}\" is lower than its purchase price!"), itemName), ErrorSeverity.Warning));
        }

        /// <summary>
        /// Sets the purchase price the item has at the location.
        /// </summary>
        protected virtual void ResetPriceIn(long locationId, Item newItem)
        {
            OriginalPriceInEvaluate(newItem.Cost * measureRatio / currencyRate);
        }

        /// <summary>
        /// Sets the sale price of the item in the price group.
        /// </summary>
        protected virtual void ResetPriceOut(PriceGroup priceGroup, Item newItem)
        {
            double price = newItem.GetPriceGroupPrice(priceGroup);
            if (Number.IsZero(price))
                price = newItem.RetailPrice;

            OriginalPriceOutEvaluate(price * measureRatio / currencyRate);
        }

        #endregion

        #region VAT

        [JsonIgnore]
        public VATGroup VatGroup
        {
            get { return vatGroup ?? (vatGroup = VATGroup.Cache.GetById(VatGroupId)); }
            set
            {
                vatGroup = value;
                vatGroupId = value?.Id ?? -1;
            }
        }

        public long VatGroupId
        {
            get { return vatGroupId >= 0 ? vatGroupId : Item.Cache.GetById(itemId)?.VatGroupId ?? -1; }
            set
            {
                vatGroupId = value;
                vatGroup = null;
            }
        }

        [JsonIgnore]
        public string VatGroupCode
        {
            get { return VatGroup?.Code; }
        }

        [JsonIgnore]
        public double VatPercent
        {
            get { return VatGroup?.VatValue ?? 0; }
        }

        public double VatInDb
        {
            get { return vatInDb; }
            set { vatInDb = value; }
        }

        [DbColumn(DataField.OperationDetailVatOut)]
        public double VatOutDb
        {
            get { return vatOutDb; }
            set { vatOutDb = value; }
        }

        /// <summary>
        /// Works out the VAT of one unit that is stored with the line.
        /// </summary>
        protected virtual void VatEvaluate()
        {
            vatInDb = PriceInPlusVAT - GetWithoutVAT(PriceIn, PriceType.Purchase);
            vatOutDb = PriceOutPlusVAT - GetWithoutVAT(PriceOut, PriceType.Sale);
        }

        /// <summary>
        /// A stored price or total with its VAT.
        /// </summary>
        public double GetWithVAT(double value, bool priceIn)
        {
            if (BusinessDomain.AppConfiguration.VATIncluded)
                return value;

            return value * (100 + VatPercent) / 100;
        }

        /// <summary>
        /// A stored price or total without its VAT.
        /// </summary>
        public double GetWithoutVAT(double value, PriceType priceType)
        {
            if (!BusinessDomain.AppConfiguration.VATIncluded)
                return value;

            return Currency.Round(value * 100 / (100 + VatPercent), priceType);
        }

        /// <summary>
        /// The value to store for a price given without VAT.
        /// </summary>
        public double SetWithoutVAT(double value)
        {
            return BusinessDomain.AppConfiguration.VATIncluded ? value * (100 + VatPercent) / 100 : value;
        }

        /// <summary>
        /// The value to store for a price given with VAT.
        /// </summary>
        public double SetWithVAT(double value)
        {
            return BusinessDomain.AppConfiguration.VATIncluded ? value : value * 100 / (100 + VatPercent);
        }

        #endregion

        #region Totals

        [JsonIgnore]
        public double Total
        {
            get { return Currency.Round(quantity * (GetUsePriceIn() ? PriceIn : PriceOut), TotalsPriceType); }
        }

        [JsonIgnore]
        public virtual double TotalPlusVAT
        {
            get { return Currency.Round(GetWithVAT(Total, GetUsePriceIn()), TotalsPriceType); }
        }

        [JsonIgnore]
        public double TotalWithoutVAT
        {
            get { return GetWithoutVAT(Total, TotalsPriceType); }
        }

        [JsonIgnore]
        public double TotalVAT
        {
            get { return TotalPlusVAT - TotalWithoutVAT; }
        }

        #endregion

        #region Lot

        [DbColumn(DataField.LotId)]
        public long LotId
        {
            get { return lotId; }
            set { lotId = value; }
        }

        /// <summary>
        /// The number (batch) of the line's lot.
        /// </summary>
        [DbColumn(DataField.Lot, true)]
        public string LotNumber
        {
            get { return lot; }
            set { lot = value; }
        }

        [DbColumn(DataField.LotSerialNumber, true)]
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        [DbColumn(DataField.LotExpirationDate, true)]
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        public DateTime? ProductionDate
        {
            get { return productionDate; }
            set { productionDate = value; }
        }

        [DbColumn(DataField.LotLocation, true)]
        public string LotLocation
        {
            get { return lotLocation; }
            set { lotLocation = value; }
        }

        /// <summary>
        /// Lines whose lots are chosen from the saved lots of the item (outgoing lines) rather
        /// than entered.
        /// </summary>
        public virtual bool UsesSavedLots
        {
            get { return false; }
        }

        /// <summary>
        /// Gives the line a lot; null clears it (lots are chosen again on save).
        /// </summary>
        public void LotEvaluate(Lot newLot)
        {
            if (newLot == null)
            {
                lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
                lot = string.Empty;
                return;
            }

            SetLot(newLot);
        }

        internal void SetLot(Lot newLot)
        {
            lotId = newLot.ID;
        }

        #endregion

        #region Other columns

        [DbColumn(DataField.OperationDetailReferenceId)]
        public long ReferenceDocumentId
        {
            get { return referenceDocumentId; }
            set { referenceDocumentId = value; }
        }

        [DbColumn(DataField.OperationDetailNote)]
        public string Note
        {
            get { return note; }
            set
            {
                if (note == value)
                    return;

                note = value;
                isDirty = true;
                OnPropertyChanged(nameof(Note));
            }
        }

        [JsonIgnore]
        public string OriginalNote
        {
            get { return originalNote; }
            set { originalNote = value; }
        }

        [DbColumn(DataField.CreatedAt)]
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set { createdAt = value; }
        }

        [DbColumn(DataField.TimeStamp)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// The date the line is reserved for (bookings, orders); the creation time otherwise.
        /// </summary>
        [JsonIgnore]
        public virtual DateTime ReservationDate
        {
            get { return createdAt; }
        }

        [JsonIgnore]
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        #endregion

        #region Item evaluation

        /// <summary>
        /// False when the item cannot be used in a line (an item type manager refused it).
        /// </summary>
        public bool CheckItemCanEvaluate(ref Item item)
        {
            if (item == null)
                return false;

            var args = new BeforeItemEvaluateArgs { Item = item };
            BeforeItemEvaluate?.Invoke(this, args);
            return !args.Cancelled;
        }

        public bool CheckItemCanEvaluate(Item item)
        {
            return CheckItemCanEvaluate(ref item);
        }

        /// <summary>
        /// Fills the line from the item: names, measure, VAT group and, when asked, prices.
        /// </summary>
        public virtual bool ItemEvaluate(ItemEvaluateArgs a)
        {
            Item item = a.Item;
            if (!CheckItemCanEvaluate(ref item))
                return false;

            bool itemChanged = itemId != item.Id;
            itemId = item.Id;
            itemCode = item.Code;
            itemName = item.Name;
            itemName2 = item.Name2;
            itemBarcode = item.BarCode;
            itemCatalog = item.Catalog;
            itemType = item.Type;
            itemGroupId = item.GroupId;
            mUnitName = item.MUnit;
            vatGroupId = item.VatGroupId;
            vatGroup = null;
            AfterItemPopulate?.Invoke(this, new AfterItemEvaluateArgs { Item = item });

            if (a.UpdatePrice || itemChanged)
            {
                ResetPriceIn(a.LocationId, item);
                if (!UsesConstantPrice)
                    ResetPriceOut(a.PriceGroup, item);
            }

            if (Number.IsZero(quantity))
                Quantity = 1;

            isDirty = true;
            var after = new AfterItemEvaluateArgs { Item = item, CanEvaluateQuantity = true, OperationType = detailOperationType };
            AfterItemEvaluate?.Invoke(this, after);
            if (after.EvaluatedQuantity != null)
                Quantity = after.EvaluatedQuantity.Value;

            OnPropertyChanged(nameof(ItemId));
            return true;
        }

        /// <summary>
        /// Items that are produced automatically from their recipe when missing.
        /// </summary>
        public bool ItemCanBeAutoProduced()
        {
            if (!BusinessDomain.AppConfiguration.AutoProduction || itemId <= 0)
                return false;

            var args = new OperationDetailArgs();
            OnAutoProduceRequest?.Invoke(this, args);
            if (args.Cancelled)
                return false;

            Item item = Item.Cache.GetById(itemId);
            return item != null && !item.IsManualProductionOnly;
        }

        /// <summary>
        /// True when the item is sold by weight and an electronic scale may measure it.
        /// </summary>
        public bool CheckMeasuringWeightIsAvailable()
        {
            Item item = Item.Cache.GetById(itemId);
            return item != null && item.IsAutoWeighing;
        }

        /// <summary>
        /// Marks the line when the location does not have the quantity it takes out.
        /// </summary>
        public virtual void CheckForInsufficiency(Operation operation, long locationId, bool forceCheck = false, bool subtractRestaurantOrders = false)
        {
            if (!forceCheck && (BusinessDomain.AppConfiguration.AllowNegativeAvailability || SignForAvailabilityWarning >= 0 || itemId <= 0 || ItemCanBeAutoProduced()))
            {
                InsufficientAvailability = false;
                return;
            }

            double taken = operation.DetailsBase.Where(d => d.ItemId == itemId).Sum(d => (d.Quantity - d.OriginalQuantity) * d.MeasureRatio);
            InsufficientAvailability = Item.GetAvailability(itemId, locationId, subtractRestaurantOrders: subtractRestaurantOrders) - taken < 0;
        }

        public virtual void CheckLotForInsufficiency(bool isAdditionalDetail)
        {
            InsufficientAvailability = BusinessDomain.AppConfiguration.ItemsManagementUseLots && UsesSavedLots && itemId > 0 && lotId < 0;
        }

        #endregion

        #region Properties

        [JsonIgnore]
        public List<OperationProperty> Properties
        {
            get { return properties ?? (properties = new List<OperationProperty>()); }
            set { properties = value; }
        }

        [JsonIgnore]
        public bool HasLoadedProperties
        {
            get { return properties != null; }
        }

        private OperationProperty GetProperty(string key)
        {
            return Properties.FirstOrDefault(p => p.Key == key);
        }

        public string GetStringPropertyValue(string key)
        {
            return GetProperty(key)?.StringValue;
        }

        public long? GetIntPropertyValue(string key)
        {
            return GetProperty(key)?.IntValue;
        }

        public long[] GetIntPropertiesValues(string key)
        {
            return Properties.Where(p => p.Key == key && p.IntValue != null).Select(p => p.IntValue.Value).ToArray();
        }

        public DateTime? GetDateTimePropertyValue(string key)
        {
            return GetProperty(key)?.DateValue;
        }

        /// <summary>
        /// Properties taken off the line; the saved ones are deleted on commit.
        /// </summary>
        private List<OperationProperty> removedProperties = new List<OperationProperty>();

        private void RemoveProperty(OperationProperty property)
        {
            Properties.Remove(property);
            removedProperties.Add(property);
        }

        /// <summary>
        /// Sets the value of the property with the key, adding it when missing; null removes it.
        /// Returns true when the value changed.
        /// </summary>
        public bool SetPropertyValue(string key, object value)
        {
            OperationProperty property = GetProperty(key);
            if (value == null)
            {
                if (property == null)
                    return false;

                RemoveProperty(property);
                isDirty = true;
                return true;
            }

            if (property == null)
            {
                property = new OperationProperty { Key = key };
                Properties.Add(property);
            }

            bool changed = Operation.SetPropertyObjectValue(property, value);
            if (changed)
                isDirty = true;

            return changed;
        }

        /// <summary>
        /// Replaces every property with the key by one property per value. Returns true when the
        /// values changed.
        /// </summary>
        public bool SetPropertiesValues(string key, IEnumerable<long> values)
        {
            long[] newValues = values?.ToArray() ?? new long[0];
            if (GetIntPropertiesValues(key).SequenceEqual(newValues))
                return false;

            foreach (OperationProperty property in Properties.Where(p => p.Key == key).ToList())
                RemoveProperty(property);

            foreach (long value in newValues)
                Properties.Add(new OperationProperty { Key = key, IntValue = value });

            isDirty = true;
            return true;
        }

        /// <summary>
        /// Writes the properties of the line, tied to the operation and the line id. The
        /// properties of a line taken out of the operation (quantity 0) are deleted.
        /// </summary>
        public virtual void CommitProperties(Operation operation, bool trackChanges, bool annulling, Func<OperationDetail, OperationProperty, bool> trackDetailIdChange = null)
        {
            foreach (OperationProperty property in removedProperties.Where(p => p.Id > 0))
                OperationProperty.Delete(property.Id);
            removedProperties.Clear();

            if (properties == null)
                return;

            foreach (OperationProperty property in properties)
            {
                property.OperationType = operation.OperationType;
                property.OperationNumber = operation.Id;
                property.OperationDetailId = detailId;
                if (annulling)
                    property.Status = OperationProperty.StatusType.Inactive;

                bool track = trackChanges && (trackDetailIdChange == null || trackDetailIdChange(this, property));
                Operation.CommitProperty(property, track);
            }
        }

        #endregion

        #region Copying

        /// <summary>
        /// Called after the line was read from the database: what it was loaded with is
        /// remembered to tell changes later.
        /// </summary>
        internal void OnLoaded()
        {
            OriginalItemId = itemId;
            originalQuantity = quantity;
            originalNote = note;
            originalDiscount = discount;
            if (Number.IsZero(maxQuantity))
                maxQuantity = quantity;
            isDirty = false;
        }

        internal void CopyFrom(OperationDetail detail, bool fullCopy)
        {
            Populate(detail, fullCopy);
        }

        /// <summary>
        /// Copies the item, quantity, prices and lot of another line. A full copy also takes its
        /// id, note, reference and properties.
        /// </summary>
        protected virtual void Populate(OperationDetail detail, bool fullCopy)
        {
            if (detail == null)
                return;

            itemId = detail.itemId;
            itemCode = detail.itemCode;
            itemName = detail.itemName;
            itemName2 = detail.itemName2;
            itemBarcode = detail.itemBarcode;
            itemCatalog = detail.itemCatalog;
            itemType = detail.itemType;
            itemGroupId = detail.itemGroupId;
            mUnitName = detail.mUnitName;
            measureRatio = detail.measureRatio;
            quantity = detail.quantity;
            originalPriceIn = detail.originalPriceIn;
            originalPriceOut = detail.originalPriceOut;
            discount = detail.discount;
            originalDiscount = detail.originalDiscount;
            vatGroupId = detail.vatGroupId;
            vatGroup = detail.vatGroup;
            currencyRate = detail.currencyRate;
            lotId = detail.lotId;
            lot = detail.lot;
            serialNumber = detail.serialNumber;
            expirationDate = detail.expirationDate;
            productionDate = detail.productionDate;
            lotLocation = detail.lotLocation;
            manualSalePrice = detail.manualSalePrice;
            PopulatePriceRules(detail);
            isDirty = true;

            if (!fullCopy)
                return;

            detailId = detail.detailId;
            note = detail.note;
            originalNote = detail.originalNote;
            originalQuantity = detail.originalQuantity;
            maxQuantity = detail.maxQuantity;
            referenceDocumentId = detail.referenceDocumentId;
            createdAt = detail.createdAt;
            timeStamp = detail.timeStamp;
            properties = detail.properties?.Select(p => (OperationProperty)p.Clone()).ToList();
        }

        public virtual object Clone()
        {
            var clone = (OperationDetail)MemberwiseClone();
            clone.properties = properties?.Select(p => (OperationProperty)p.Clone()).ToList();
            clone.removedProperties = new List<OperationProperty>();
            clone.PropertyChanged = null;
            return clone;
        }

        /// <summary>
        /// A copy of the line as another line type. A new copy gets no id.
        /// </summary>
        public T Clone<T>(bool fullCopy, bool keepId) where T : OperationDetail, new()
        {
            var copy = new T();
            copy.Populate(this, fullCopy);
            if (!keepId)
                copy.detailId = -1;

            return copy;
        }

        #endregion

        /// <summary>
        /// Copies what price rules did to a line (implemented with the price rules).
        /// </summary>
        partial void PopulatePriceRules(OperationDetail detail);

        protected virtual void OnPropertyChanged(string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
