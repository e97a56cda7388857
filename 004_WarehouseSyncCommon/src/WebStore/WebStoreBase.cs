/*
 * Holds the settings shared by every web store connection, plus the factory and option lists used
 * to pick one. The settable properties are per-store configuration. The abstract members are fixed
 * by each subclass and marked JsonIgnore, so Json.NET neither writes nor reads them.
 * GetWebStoreByType maps a WebStoreType to a new instance of its subclass that holds only default
 * values. GetAllWebStoreTypes and GetWebStoreAutoSyncIntervals return value/label pairs, and the
 * interval labels are translated at call time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Warehouse.Business;

namespace Warehouse.Sync.Common.WebStore
{
    public abstract class WebStoreBase
    {
        public Guid Id { get; set; }
        public Guid ReplicaId { get; set; }
        public long LocationId { get; set; }
        public long UserId { get; set; }
        public int PriceGroup { get; set; }
        public int AutoSyncInterval { get; set; }
        public DateTime? LastSyncTimestamp { get; set; }
        public long? IncludedItemsTagId { get; set; }
        /// <summary>
        /// This is fixed by the subclass rather than configured, and JsonIgnore keeps it out of
        /// serialized output and away from deserialization.
        /// </summary>
        [JsonIgnore] public abstract WebStoreType WebStoreType { get; }
        [JsonIgnore] public abstract string WebStoreTypeName { get; }
        /// <summary>
        /// These are plain strings; nothing in this class checks them against
        /// WebStoreItemMatchFields or any other list.
        /// </summary>
        public string MatchSeldaNexItemsBy { get; set; }
        public string MatchWebStoreItemsBy { get; set; }
        public MissingEntityAction MissingItemsAction { get; set; }
        public long? DefaultItemId { get; set; }
        /// <summary>
        /// This map is null on a new instance, because the constructor does not create it.
        /// </summary>
        public Dictionary<string, string> ReceivingItemMap { get; set; }
        [JsonIgnore] public abstract string[] WebStoreItemMatchFields { get; }
        [JsonIgnore] public abstract string[] WebStoreItemFields { get; }
        /// <summary>
        /// Unlike the nullable LastSyncTimestamp, this starts at DateTime.MinValue until it is set.
        /// </summary>
        public DateTime LastOrderUpdate { get; set; }
        public string MatchSeldaNexPartnersBy { get; set; }
        public string MatchWebStorePartnersBy { get; set; }
        public MissingEntityAction MissingPartnersAction { get; set; }
        public long? DefaultPartnerId { get; set; }
        public Dictionary<string, string> ReceivingPartnerMap { get; set; }
        [JsonIgnore] public abstract string[] WebStorePartnerMatchFields { get; }
        [JsonIgnore] public abstract string[] WebStorePartnerFields { get; }
        public string Status { get; set; }
        public string ErrorDescription { get; set; }

        protected WebStoreBase()
        {
            // Only PriceGroup gets a non-default start value. AutoSyncInterval stays 0, which is
            // the value paired with the disabled label in GetWebStoreAutoSyncIntervals.
            PriceGroup = 1;
        }

        /// <summary>
        /// Returns a new instance with constructor defaults only (PriceGroup 1, Id empty, no
        /// credentials), so the caller must fill in the configuration. An enum value with no case,
        /// such as an undefined integer cast to WebStoreType, throws ArgumentOutOfRangeException.
        /// </summary>
        public static WebStoreBase GetWebStoreByType(WebStoreType webStoreType)
        {
            switch (webStoreType)
            {
                case WebStoreType.Amazon:
                    return new AmazonWebStore();
                case WebStoreType.AmazonCOUK:
                    return new AmazonCOUKWebStore();
                case WebStoreType.AmazonDE:
                    return new AmazonDEWebStore();
                case WebStoreType.AmazonFR:
                    return new AmazonFRWebStore();
                case WebStoreType.AmazonJP:
                    return new AmazonJPWebStore();
                case WebStoreType.AmazonCN:
                    return new AmazonCNWebStore();
                case WebStoreType.AmazonCA:
                    return new AmazonCAWebStore();
                case WebStoreType.AmazonIT:
                    return new AmazonITWebStore();
                case WebStoreType.OpenCart:
                    return new OpenCartWebStore();
                case WebStoreType.Magento:
                    return new MagentoWebStore();
                case WebStoreType.WooCommerce:
                    return new WooCommerceWebStore();
                default:
                    throw new ArgumentOutOfRangeException("webStoreType");
            }
        }

        /// <summary>
        /// Builds a new array of type and display-name pairs on each call, in the order listed.
        /// These labels are fixed strings and are not translated.
        /// </summary>
        public static KeyValuePair<WebStoreType, string>[] GetAllWebStoreTypes()
        {
            return new KeyValuePair<WebStoreType, string>[]
            {
                new KeyValuePair<WebStoreType, string>(WebStoreType.Amazon, "Amazon"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonCOUK, "Amazon UK"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonDE, "Amazon DE"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonFR, "Amazon FR"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonJP, "Amazon JP"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonCN, "Amazon CN"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonCA, "Amazon CA"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.AmazonIT, "Amazon IT"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.Magento, "Magento"),
                new KeyValuePair<WebStoreType, string>(WebStoreType.WooCommerce, "WooCommerce")
            };
        }

        /// <summary>
        /// Pairs each interval value with a label looked up through Translator on every call, so
        /// the labels follow whatever language is active at that moment. 0 is the disabled entry.
        /// </summary>
        public static KeyValuePair<int, string>[] GetWebStoreAutoSyncIntervals()
        {
            return new[]
            {
                new KeyValuePair<int, string>(0, Translator.GetString("WebStoreSyncIntervalDisabled")),
                new KeyValuePair<int, string>(10, Translator.GetString("WebStoreSyncInterval10")),
                new KeyValuePair<int, string>(20, Translator.GetString("WebStoreSyncInterval20")),
                new KeyValuePair<int, string>(30, Translator.GetString("WebStoreSyncInterval30")),
                new KeyValuePair<int, string>(60, Translator.GetString("WebStoreSyncInterval60")),
                new KeyValuePair<int, string>(120, Translator.GetString("WebStoreSyncInterval120")),
                new KeyValuePair<int, string>(180, Translator.GetString("WebStoreSyncInterval180"))
            };
        }
    }
}
