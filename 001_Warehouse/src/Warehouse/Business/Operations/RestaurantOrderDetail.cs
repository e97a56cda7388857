/*
 * Describes one restaurant order line as a sale detail whose sign field is zero, whose totals are
 * based on price plus VAT, and whose referenceDocumentId packs a combo set id and a combo id
 * together. Each instance lazily loads and caches, per tag id, the combo set and modifier class
 * tags for its item and the items under each tag, ordered by code. These caches are excluded from
 * JSON serialization. Before its properties are committed, the line drops any "iHISets" property
 * tied to its own detail id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Operations
{
    public class RestaurantOrderDetail : SaleDetail
    {
        private OperationType? operationType;
        [JsonIgnore]
        private ItemsTag[] allComboSetTags;
        [JsonIgnore]
        private Dictionary<long, List<Item>> allComboIngredientsByComboSetTagId;
        [JsonIgnore]
        private ItemsTag[] allModifierClassTags;
        [JsonIgnore]
        private Dictionary<long, List<Item>> allModifiersByModifierClassTagId;

        /// <summary>
        /// Chains to the detail constructor with no source detail, then sets lot to "N/A" for a
        /// freshly created line.
        /// </summary>
        public RestaurantOrderDetail()
          : this(null)
        {
            this.sign = 0;
            this.lot = "N/A";
        }

        public RestaurantOrderDetail(OperationDetail operationDetail)
          : base(operationDetail, false)
        {
            this.sign = 0;
            this.baseTotalOnPricePlusVAT = true;
        }

        [JsonIgnore]
        [DbColumn(DataField.OperationType, true)]
        public OperationType? OperationType
        {
            get
            {
                return this.operationType;
            }
            set
            {
                this.operationType = value;
            }
        }

        /// <summary>
        /// Holds the low three decimal digits of referenceDocumentId. With 12345 stored, ComboId is
        /// 345, and setting it to 7 keeps the set part and stores 12007.
        /// </summary>
        [JsonIgnore]
        public long ComboId
        {
            get
            {
                return this.referenceDocumentId %1000L;
            }
            set
            {
                this.referenceDocumentId = this.referenceDocumentId / 1000L * 1000L + value;
            }
        }

        /// <summary>
        /// Holds the digits above the low three. With 12345 stored, ComboSetId is 12, and setting
        /// it to 4 keeps ComboId and stores 4345.
        /// </summary>
        [JsonIgnore]
        public long ComboSetId
        {
            get
            {
                return this.referenceDocumentId / 1000L;
            }
            set
            {
                this.referenceDocumentId = value * 1000L + this.referenceDocumentId % 1000L;
            }
        }

        /// <summary>
        /// Reports -1 to availability checks regardless of the zero sign field.
        /// </summary>
        public override int SignForAvailabilityWarning
        {
            get
            {
                return -1;
            }
        }

        public override void CommitProperties(Operation operation, bool trackChanges, bool annulling, Func<OperationDetail, OperationProperty, bool> trackDetailIdChange = null)
        {
            if (this.properties != null)
            {
                // Walks backwards so that RemoveAt does not shift entries not yet visited.
                for (int index = this.properties.Count - 1; index >= 0; --index)
                {
                    OperationProperty property = this.properties[index];
                    if ((property.Key == "iHISets") && ((long?)property.IntValue == this.detailId))
                    {
                        this.properties.RemoveAt(index);
                        // Only properties already saved (positive Id) are deleted from storage;
                        // unsaved ones are just dropped from the list.
                        if (property.Id > 0L)
                            OperationProperty.Delete(property.Id);
                    }
                }
            }
            // Runs after the removal, so the base commit no longer sees the dropped entries.
            base.CommitProperties(operation, trackChanges, annulling, trackDetailIdChange);
        }

        public ItemsTag[] GetAllComboSets()
        {
            // Loaded once per instance, but a null result is not cached and would be fetched again
            // on the next call.
            return this.allComboSetTags ?? (this.allComboSetTags = ItemsTag.GetAllForItemAndGroup(this.ItemId, GroupType.ComboSets, TagConnectionType.Default));
        }

        public List<Item> GetComboIngredients(long tagId)
        {
            if (this.allComboIngredientsByComboSetTagId == null)
                this.allComboIngredientsByComboSetTagId = new Dictionary<long, List<Item>>();
            List<Item> list;
            if (!this.allComboIngredientsByComboSetTagId.TryGetValue(tagId, out list))
            {
                // Codes are left-padded with zeros to 10 characters so that numeric codes sort by
                // value: "7" becomes "0000000007" and sorts before "12".
                list = Item.GetAll(new long?(), new long[1]
                {
          tagId
                }, false, false, false, ItemType.ComboIngredient, ItemType.None).OrderBy<Item, string>((Func<Item, string>)(item => item.Code.PadLeft(10, '0'))).ToList<Item>();
                this.allComboIngredientsByComboSetTagId[tagId] = list;
            }
            return list;
        }

        public ItemsTag[] GetAllModifierClasses()
        {
            return this.allModifierClassTags ?? (this.allModifierClassTags = ItemsTag.GetAllForItemAndGroup(this.ItemId, GroupType.ModifierClasses, TagConnectionType.Default));
        }

        public List<Item> GetModifiers(long tagId)
        {
            if (this.allModifiersByModifierClassTagId == null)
                this.allModifiersByModifierClassTagId = new Dictionary<long, List<Item>>();
            List<Item> list;
            if (!this.allModifiersByModifierClassTagId.TryGetValue(tagId, out list))
            {
                // Uses the same caching and ordering as GetComboIngredients, but the item type
                // filter goes in the other item type position of Item.GetAll.
                list = Item.GetAll(new long?(), new long[1]
                {
          tagId
                }, false, false, false, ItemType.None, ItemType.Modifier).OrderBy<Item, string>((Func<Item, string>)(item => item.Code.PadLeft(10, '0'))).ToList<Item>();
                this.allModifiersByModifierClassTagId[tagId] = list;
            }
            return list;
        }
    }
}
