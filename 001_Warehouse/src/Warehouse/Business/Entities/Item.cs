using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A good, a service or another kind of item (see <see cref="ItemType"/>). Items belong to an
    /// items group and a VAT group, have a purchase price, a wholesale and a retail price and
    /// eight more price groups. An item may have add-on unit items (e.g. a box of 12 of it): those
    /// point to it with ParentId.
    /// </summary>
    public class Item : ICacheableEntity<Item>, ICatalogCacheableEntity<Item>, IGroupGetEntity<Item>, IIdentifiableEntity, IPersistableEntity<Item>, IStrongEntity, IHierarchicalEntity
    {
        #region Error Codes

        public enum ErrorCodes
        {
            NameEmpty,
            NameExists,
            CodeEmpty,
            CodeExists,
            BarCodeExists,
            BarCode2Exists,
            BarCode3Exists,
            MesUnitEmpty
        }

        #endregion

        private static readonly CacheEntityCollection<Item> cache = new CacheEntityCollection<Item>();

        /// <summary>
        /// Asked by GetForOperationType whether an item suits an operation type; without a handler
        /// every item suits every type.
        /// </summary>
        public static event EventHandler<ItemMatchesOperationTypeArgs> MatchesOperationTypeRequest;

        #region Properties

        [DbColumn(DataField.ItemId)]
        public long Id { get; set; } = -1;

        [ExchangeProperty("Code", false, DataField.NotSet)]
        [DbColumn(DataField.ItemCode, 255)]
        public string Code { get; set; } = string.Empty;

        [ExchangeProperty("Name", true, DataField.NotSet)]
        [DbColumn(DataField.ItemName, 255)]
        public string Name { get; set; } = string.Empty;

        [ExchangeProperty("Barcode", false, DataField.NotSet)]
        [DbColumn(DataField.ItemBarcode1, 255)]
        public string BarCode { get; set; } = string.Empty;

        [ExchangeProperty("Barcode 2", false, DataField.NotSet)]
        [DbColumn(DataField.ItemBarcode2, 255)]
        public string BarCode2 { get; set; } = string.Empty;

        [ExchangeProperty("Barcode 3", false, DataField.NotSet)]
        [DbColumn(DataField.ItemBarcode3, 255)]
        public string BarCode3 { get; set; } = string.Empty;

        [ExchangeProperty("Catalog", false, DataField.NotSet)]
        [DbColumn(DataField.ItemCatalog1, 255)]
        public string Catalog { get; set; } = string.Empty;

        [ExchangeProperty("Catalog 2", false, DataField.NotSet)]
        [DbColumn(DataField.ItemCatalog2, 255)]
        public string Catalog2 { get; set; } = string.Empty;

        [ExchangeProperty("Catalog 3", false, DataField.NotSet)]
        [DbColumn(DataField.ItemCatalog3, 255)]
        public string Catalog3 { get; set; } = string.Empty;

        [ExchangeProperty("Description", false, DataField.NotSet)]
        [DbColumn(DataField.ItemDescription, 255)]
        public string Description { get; set; } = string.Empty;

        [ExchangeProperty("Measurement unit", false, DataField.NotSet)]
        [DbColumn(DataField.ItemMeasUnit, 255)]
        public string MUnit { get; set; } = string.Empty;

        [ExchangeProperty("Purchase price", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPurchasePrice)]
        public double Cost { get; set; }

        [ExchangeProperty("Wholesale price", false, DataField.NotSet)]
        [DbColumn(DataField.ItemTradePrice)]
        public double WholesalePrice { get; set; }

        [ExchangeProperty("Retail price", false, DataField.NotSet)]
        [DbColumn(DataField.ItemRegularPrice)]
        public double RetailPrice { get; set; }

        [ExchangeProperty("Price group 1", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup1)]
        public double PriceGroup1 { get; set; }

        [ExchangeProperty("Price group 2", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup2)]
        public double PriceGroup2 { get; set; }

        [ExchangeProperty("Price group 3", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup3)]
        public double PriceGroup3 { get; set; }

        [ExchangeProperty("Price group 4", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup4)]
        public double PriceGroup4 { get; set; }

        [ExchangeProperty("Price group 5", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup5)]
        public double PriceGroup5 { get; set; }

        [ExchangeProperty("Price group 6", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup6)]
        public double PriceGroup6 { get; set; }

        [ExchangeProperty("Price group 7", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup7)]
        public double PriceGroup7 { get; set; }

        [ExchangeProperty("Price group 8", false, DataField.NotSet)]
        [DbColumn(DataField.ItemPriceGroup8)]
        public double PriceGroup8 { get; set; }

        /// <summary>
        /// The display name, which falls back to Name when no second name is set.
        /// </summary>
        [ExchangeProperty("Name 2", false, DataField.NotSet)]
        [DbColumn(DataField.ItemName2, 255)]
        public string Name2
        {
            get { return !string.IsNullOrWhiteSpace(name2) ? name2 : Name; }
            set { name2 = value; }
        }

        /// <summary>
        /// How many base units one unit of this item is; 1 unless it is an add-on unit item.
        /// </summary>
        [DbColumn(DataField.ItemMeasUnitRatio)]
        public double MUnitRatio { get; set; } = 1;

        [DbColumn(DataField.ItemMinQuantity)]
        public double MinimalQuantity { get; set; }

        [DbColumn(DataField.ItemNominalQuantity)]
        public double NominalQuantity { get; set; }

        [DbColumn(DataField.ItemType)]
        public ItemType Type { get; set; } = ItemType.Good;

        [DbColumn(DataField.ItemIsAutoWeighing)]
        public bool IsAutoWeighing { get; set; }

        /// <summary>
        /// True when the item is never produced automatically from its recipe.
        /// </summary>
        [DbColumn(DataField.ItemIsManualProductionOnly)]
        public bool IsManualProductionOnly { get; set; }

        [DbColumn(DataField.ItemVatGroupId)]
        public long VatGroupId { get; set; } = VATGroup.DefaultId;

        [DbColumn(DataField.GroupId)]
        public long GroupId { get; set; } = 1;

        /// <summary>
        /// Id of the item whose add-on unit this item is, or -1.
        /// </summary>
        [DbColumn(DataField.ItemParentId)]
        public long ParentId { get; set; } = -1;

        [DbColumn(DataField.DeletedFlag)]
        public int DeletedDb { get; set; }

        /// <summary>
        /// The available quantity, filled by the lists that read it with the item.
        /// </summary>
        [DbColumn(DataField.Quantity, true)]
        public double Quantity { get; set; }

        /// <summary>
        /// The stored flag is -1 for a deleted item.
        /// </summary>
        public bool Deleted
        {
            get { return DeletedDb == -1; }
            set { DeletedDb = value ? -1 : 0; }
        }

        /// <summary>
        /// A non-inventory item (a service) has no availability.
        /// </summary>
        public bool IsNonInventory
        {
            get { return (Type & ItemType.Service) == ItemType.Service; }
            set { SetType(ItemType.Service, value); }
        }

        public bool IsDiscount
        {
            get { return (Type & ItemType.Discount) == ItemType.Discount; }
            set { SetType(ItemType.Discount, value); }
        }

        public bool IsDistributedCharge
        {
            get { return (Type & ItemType.DistributedCharge) == ItemType.DistributedCharge; }
            set { SetType(ItemType.DistributedCharge, value); }
        }

        /// <summary>
        /// The price of a variable price item is entered at the sale.
        /// </summary>
        public bool IsVariablePrice
        {
            get { return (Type & ItemType.Variable) == ItemType.Variable; }
            set { SetType(ItemType.Variable, value); }
        }

        public bool IsAddonUnitItem
        {
            get { return ParentId > 0 && (Type & ItemType.AddonUnit) == ItemType.AddonUnit; }
        }

        /// <summary>
        /// True when add-on unit items point to this item.
        /// </summary>
        public bool HasAddonUnitItems
        {
            get
            {
                if (!hasAddonUnitItems.HasValue)
                    hasAddonUnitItems = Id > 0 && (Type & ItemType.PackagingUnit) == ItemType.PackagingUnit && GetAllByParentId(Id).Any(i => i.IsAddonUnitItem);

                return hasAddonUnitItems.Value;
            }
        }

        /// <summary>
        /// True when the saved item has add-on properties (ItemProperty rows, read through ItemProperty.Cache).
        /// </summary>
        public bool HasAddonProperties
        {
            get { return Id > 0 && ItemProperty.Cache.Get(Id).Count > 0; }
        }

        /// <summary>
        /// The path of the item's group, e.g. "Drinks\Juices".
        /// </summary>
        public string GroupPath
        {
            get { return GroupBase<ItemsGroup>.GetPath<ItemsGroup>(Math.Abs(GroupId), ItemsGroup.Cache); }
        }

        /// <summary>
        /// The item's properties, read on first use; new ones added here are saved by
        /// CommitChanges.
        /// </summary>
        public List<ItemProperty> Properties
        {
            get
            {
                if (properties == null)
                    properties = Id > 0 ? ItemProperty.GetAll(Id) : new List<ItemProperty>();

                return properties;
            }
        }

        public static CacheEntityCollection<Item> Cache
        {
            get { return cache; }
        }

        #endregion

        #region Prices

        /// <summary>
        /// The item's price in the price group; with vatIncluded it has the item's VAT added when
        /// prices are kept without VAT.
        /// </summary>
        public double GetPriceGroupPrice(PriceGroup priceGroup, bool vatIncluded = false)
        {
            double price;
            switch (priceGroup)
            {
                case PriceGroup.Cost:
                    price = Cost;
                    break;
                case PriceGroup.Wholesale:
                    price = WholesalePrice;
                    break;
                case PriceGroup.PriceGroup1:
                    price = PriceGroup1;
                    break;
                case PriceGroup.PriceGroup2:
                    price = PriceGroup2;
                    break;
                case PriceGroup.PriceGroup3:
                    price = PriceGroup3;
                    break;
                case PriceGroup.PriceGroup4:
                    price = PriceGroup4;
                    break;
                case PriceGroup.PriceGroup5:
                    price = PriceGroup5;
                    break;
                case PriceGroup.PriceGroup6:
                    price = PriceGroup6;
                    break;
                case PriceGroup.PriceGroup7:
                    price = PriceGroup7;
                    break;
                case PriceGroup.PriceGroup8:
                    price = PriceGroup8;
                    break;
                default:
                    price = RetailPrice;
                    break;
            }

            return vatIncluded ? GetPriceWithVAT(price, PriceType.Sale) : price;
        }

        public void SetPriceGroupPrice(PriceGroup priceGroup, double price)
        {
            switch (priceGroup)
            {
                case PriceGroup.Cost:
                    Cost = price;
                    break;
                case PriceGroup.Wholesale:
                    WholesalePrice = price;
                    break;
                case PriceGroup.PriceGroup1:
                    PriceGroup1 = price;
                    break;
                case PriceGroup.PriceGroup2:
                    PriceGroup2 = price;
                    break;
                case PriceGroup.PriceGroup3:
                    PriceGroup3 = price;
                    break;
                case PriceGroup.PriceGroup4:
                    PriceGroup4 = price;
                    break;
                case PriceGroup.PriceGroup5:
                    PriceGroup5 = price;
                    break;
                case PriceGroup.PriceGroup6:
                    PriceGroup6 = price;
                    break;
                case PriceGroup.PriceGroup7:
                    PriceGroup7 = price;
                    break;
                case PriceGroup.PriceGroup8:
                    PriceGroup8 = price;
                    break;
                default:
                    RetailPrice = price;
                    break;
            }
        }

        /// <summary>
        /// The item column that holds the price of the price group.
        /// </summary>
        public static DataField GetPriceGroupField(PriceGroup priceGroup)
        {
            switch (priceGroup)
            {
                case PriceGroup.Cost:
                    return DataField.ItemPurchasePrice;
                case PriceGroup.Wholesale:
                    return DataField.ItemTradePrice;
                case PriceGroup.PriceGroup1:
                    return DataField.ItemPriceGroup1;
                case PriceGroup.PriceGroup2:
                    return DataField.ItemPriceGroup2;
                case PriceGroup.PriceGroup3:
                    return DataField.ItemPriceGroup3;
                case PriceGroup.PriceGroup4:
                    return DataField.ItemPriceGroup4;
                case PriceGroup.PriceGroup5:
                    return DataField.ItemPriceGroup5;
                case PriceGroup.PriceGroup6:
                    return DataField.ItemPriceGroup6;
                case PriceGroup.PriceGroup7:
                    return DataField.ItemPriceGroup7;
                case PriceGroup.PriceGroup8:
                    return DataField.ItemPriceGroup8;
                default:
                    return DataField.ItemRegularPrice;
            }
        }

        /// <summary>
        /// The price with the item's VAT added, when prices are kept without VAT; with VAT-inclusive
        /// prices the price as it is.
        /// </summary>
        public double GetPriceWithVAT(double price, PriceType priceType)
        {
            if (BusinessDomain.AppConfiguration.VATIncluded)
                return price;

            VATGroup vatGroup = VATGroup.Cache.GetById(VatGroupId);
            if (vatGroup == null)
                return price;

            return Currency.Round(price * (100d + vatGroup.VatValue) / 100d, priceType);
        }

        #endregion

        #region Methods

        public Item CommitChanges()
        {
            bool isNew = Id < 0;
            BusinessDomain.DataAccessProvider.AddUpdateItem(this);
            if (properties != null)
                foreach (ItemProperty property in properties.Where(p => p.IsDirty || p.Id <= 0))
                {
                    property.ItemId = Id;
                    property.CommitChanges();
                }

            ApplicationLogEntry.AddNew(isNew
                ? string.Format(Translator.GetString("Item \"{0}\" was added"), Name)
                : string.Format(Translator.GetString("Item \"{0}\" was updated"), Name));
            return cache.Set(this, true);
        }

        public void Delete()
        {
            if (Id > 0)
                Delete(Id);
        }

        public static void Delete(long itemId)
        {
            BusinessDomain.DataAccessProvider.DeleteItem(itemId);
            cache.Remove(itemId);
        }

        public static DeletePermission RequestDelete(long itemId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteItem(itemId);
        }

        /// <summary>
        /// The item to use in an operation of the type: the item itself when it suits the type,
        /// else the first of its add-on unit items (or its base item) that does.
        /// </summary>
        public Item GetForOperationType(OperationType operationType)
        {
            if (MatchesOperationType(this, operationType))
                return this;

            IEnumerable<Item> candidates = IsAddonUnitItem
                ? new[] { cache.GetById(ParentId) }
                : HasAddonUnitItems ? GetAllByParentId(Id).Where(i => i.IsAddonUnitItem) : Enumerable.Empty<Item>();

            return candidates.FirstOrDefault(i => i != null && MatchesOperationType(i, operationType)) ?? this;
        }

        private static bool MatchesOperationType(Item item, OperationType operationType)
        {
            var handler = MatchesOperationTypeRequest;
            if (handler == null)
                return true;

            var args = new ItemMatchesOperationTypeArgs { Item = item, ForOperationType = operationType };
            handler(item, args);
            return args.Result;
        }

        /// <summary>
        /// The items of a group (all when null) that carry the tags (any when null), of the types
        /// in includeTypes (any when None) and of none of the types in excludeTypes. With
        /// loadAvailability each item's Quantity holds its availability in all locations.
        /// </summary>
        public static IManageableListModel<Item> GetAll(long? groupId, long[] tagIds, bool onlyAvailable, bool includeDeleted, bool loadAvailability, ItemType includeTypes, ItemType excludeTypes = ItemType.None)
        {
            return BusinessDomain.DataAccessProvider.GetAllItems<Item>(groupId, tagIds, onlyAvailable, includeDeleted, loadAvailability, includeTypes, excludeTypes);
        }

        /// <summary>
        /// The add-on unit items of an item.
        /// </summary>
        public static Item[] GetAllByParentId(long parentId)
        {
            return BusinessDomain.DataAccessProvider.GetItemsByParentId<Item>(parentId);
        }

        /// <summary>
        /// The quantity of the item available in the location; restaurant orders are subtracted
        /// when subtractRestaurantOrders says so (or, when null, the configuration does).
        /// </summary>
        public static double GetAvailability(long itemId, long locationId, bool? subtractRestaurantOrders = null)
        {
            bool subtract = subtractRestaurantOrders ?? BusinessDomain.AppConfiguration.SubtractRestaurantOrdersFromAvailability;
            return BusinessDomain.DataAccessProvider.GetItemAvailability(itemId, locationId, subtract);
        }

        /// <summary>
        /// The price, discount and date of the last purchase of the item in the location.
        /// </summary>
        public static ObjectsContainer<double, double, DateTime> GetLastPurchasePriceDiscountDate(long itemId, long locationId)
        {
            return BusinessDomain.DataAccessProvider.GetItemLastPurchasePriceDiscountDate(itemId, locationId);
        }

        /// <summary>
        /// An item that has a negative availability in some location, or null.
        /// </summary>
        public static Item GetWithNegativeAvailability()
        {
            return BusinessDomain.DataAccessProvider.GetItemWithNegativeAvailability<Item>();
        }

        public static Item GetById(long itemId)
        {
            Item item = BusinessDomain.DataAccessProvider.GetItemById<Item>(itemId);
            cache.Set(item);
            return item;
        }

        public static Item[] GetByIds(params long[] itemIds)
        {
            return BusinessDomain.DataAccessProvider.GetItemsByIds<Item>(itemIds);
        }

        public static Item GetByCode(string itemCode)
        {
            Item item = BusinessDomain.DataAccessProvider.GetItemByCode<Item>(itemCode);
            cache.Set(item);
            return item;
        }

        public static Item GetByName(string itemName)
        {
            Item item = BusinessDomain.DataAccessProvider.GetItemByName<Item>(itemName);
            cache.Set(item);
            return item;
        }

        /// <summary>
        /// The item with the barcode in any of its three barcode fields.
        /// </summary>
        public static Item GetByBarCode(string barCode)
        {
            if (string.IsNullOrWhiteSpace(barCode))
                return null;

            Item item = BusinessDomain.DataAccessProvider.GetItemByBarcode<Item>(barCode);
            cache.Set(item);
            return item;
        }

        /// <summary>
        /// The item with the catalogue number in any of its three catalogue fields.
        /// </summary>
        public static Item GetByCatalog(string catalog)
        {
            if (string.IsNullOrWhiteSpace(catalog))
                return null;

            Item item = BusinessDomain.DataAccessProvider.GetItemByCatalog<Item>(catalog);
            cache.Set(item);
            return item;
        }

        private void SetType(ItemType flag, bool value)
        {
            Type = value ? Type | flag : Type & ~flag;
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            if (!EntityValidation.ValidateNameAndCode(this, callback, state, (int)ErrorCodes.NameEmpty,
                                                         "Item {0} already exists", ErrorSeverity.Warning, (int)ErrorCodes.NameExists,
                                                         "Item code {0} is already in use", ErrorSeverity.Warning, (int)ErrorCodes.CodeExists))
                return false;

            if (!ValidateBarCode(BarCode, ErrorCodes.BarCodeExists, callback, state) ||
                 !ValidateBarCode(BarCode2, ErrorCodes.BarCode2Exists, callback, state) ||
                 !ValidateBarCode(BarCode3, ErrorCodes.BarCode3Exists, callback, state))
                return false;

            if (string.IsNullOrWhiteSpace(MUnit) && !callback(new ValidationErrorArgs(Translator.GetString("Measurement unit is empty"),
                                                                                            ErrorSeverity.Error, (int)ErrorCodes.MesUnitEmpty, state)))
                return false;

            return true;
        }

        private bool ValidateBarCode(string barCode, ErrorCodes code, ValidateCallback callback, StateHolder state)
        {
            if (string.IsNullOrWhiteSpace(barCode))
                return true;

            Item duplicate = GetByBarCode(barCode);
            if (duplicate == null || duplicate.Id == Id)
                return true;

            return callback(new ValidationErrorArgs(string.Format(Translator.GetString("Barcode {0} is already used by item {1}"), barCode, duplicate.Name),
                                                       ErrorSeverity.Warning, (int)code, state, duplicate));
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            return MemberwiseClone();
        }

        public Item GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public Item GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public Item GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public Item GetEntityByCatalog(string catalog)
        {
            return GetByCatalog(catalog);
        }

        public Item[] GetEntitiesById(params long[] ids)
        {
            return GetByIds(ids);
        }

        public IEnumerable<Item> GetAllEntities()
        {
            return GetAll(null, null, false, false, false, ItemType.None);
        }

        #endregion

        /// <summary>
        /// The group of the item (the same as GroupId), as the price rule conditions name it.
        /// </summary>
        public long GoodsGroupId
        {
            get { return GroupId; }
        }

        /// <summary>
        /// The first tag attached to the item itself, or -1 when it has none.
        /// </summary>
        public long GoodsTagId
        {
            get
            {
                if (Id <= 0 || BusinessDomain.DataAccessProvider == null)
                    return -1;

                ItemsTag tag = ItemsTag.GetAllForItem(Id, GroupType.Standard, TagConnectionType.Direct).FirstOrDefault();
                return tag?.Id ?? -1;
            }
        }

        private string name2 = string.Empty;
        private bool? hasAddonUnitItems;
        private List<ItemProperty> properties;
    }
}
