using System;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// Settings whose types come from the data, entity and device layers.
    /// </summary>
    public abstract partial class ConfigurationHolderBase
    {
        private ItemsManagementType itemsManagementType;
        private PriceType stockTakingPrice;
        private BarcodeType saleBarCodeType;
        private BasePaymentType defaultPaymentTypeDb;

        [ConfigurationMember("AveragePrice", DbKey = "ItemsManagementType")]
        public ItemsManagementType ItemsManagementType
        {
            get { return itemsManagementType; }
            set { SetValueConfig(ref itemsManagementType, value); }
        }

        [ConfigurationMember("Purchase", DbKey = "StockTakingPrice")]
        public PriceType StockTakingPrice
        {
            get { return stockTakingPrice; }
            set { SetValueConfig(ref stockTakingPrice, value); }
        }

        [ConfigurationMember("Code128", DbKey = "SaleBarCodeType")]
        public BarcodeType SaleBarCodeType
        {
            get { return saleBarCodeType; }
            set { SetValueConfig(ref saleBarCodeType, value); }
        }

        [ConfigurationMember("Cash", DbKey = "DefaultPaymentType")]
        public BasePaymentType DefaultPaymentTypeDb
        {
            get { return defaultPaymentTypeDb; }
            set { SetValueConfig(ref defaultPaymentTypeDb, value); }
        }

        /// <summary>
        /// The payment type offered first when paying; kept in the database as DefaultPaymentTypeDb.
        /// </summary>
        public BasePaymentType DefaultPaymentType
        {
            get { return DefaultPaymentTypeDb; }
            set { DefaultPaymentTypeDb = value; }
        }

        /// <summary>
        /// Matches sale details of services (items kept without stock), which fiscal devices count apart.
        /// </summary>
        public Func<OperationDetail, bool> IsServiceByGroup
        {
            get { return detail => Item.Cache.GetById(detail.ItemId)?.IsNonInventory == true; }
        }
    }
}
