/*
 * Holds a restaurant order: its lines, its key-value properties and the receipt it was printed on.
 * It saves them in one database transaction and can turn them into a Sale. Properties load lazily,
 * only once. For orders that are not wholesale orders, each saved string value gets a
 * "location/partner/user//" tag, and loading keeps only order-level values that carry this order's
 * tag. CommitChanges loads properties and may check stock or run automatic production. It gives a
 * new order an id, marks changed saved lines with their original id and kitchen statuses, and then
 * writes lines and properties. Lines read from storage are reordered so that all lines of one
 * combo sit together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations;

public class RestaurantOrder : OperationWithPropertiesBase<RestaurantOrderDetail>, IReceiptOperation
{
    #region Public properties

    public override List<OperationProperty> Properties
    {
        get
        {
            // Loads operation and line properties on first access; later reads return the same
            // cached list.
            LoadProperties();

            return properties;
        }
    }

    public ECRReceipt Receipt { get; set; }

    /// <summary>
    /// The sale screen finishes the order as a sale, so its payment may use the partner's advances.
    /// </summary>
    public override bool CanUseAdvancePayments { get { return true; } }

    #endregion


    #region Public methods

    public RestaurantOrder()
    {
        operationType = OperationType.RestaurantOrder;
        Details = new BindList<RestaurantOrderDetail>();
        // Prices on new orders are taken as VAT-inclusive; CreateSale and CreateDeltaSale set the
        // same flag on the sales they build.
        BasePricesOnPricePlusVAT = true;
    }


    public override void Commit()
    {
        // Uses CommitChanges defaults: no change logging, no stock check or automatic production,
        // commit tracking on, and location 1 for a new id.
        CommitChanges();
    }


    public virtual void CommitChanges(bool logChanges = false, bool logNewDetailChanges = false, long? mainAvailabilityLocation = null, bool checkAvailability = false, bool trackCommitChanges = true)
    {
        using var transaction = new DbTransaction(BusinessDomain.DataAccessProvider);
        // Line properties must already be filled from storage before the tracking step below
        // appends to them; otherwise a later lazy load could replace the lists.
        LoadAllProperties();
        transaction.SnapshotObject(this);

        if (logChanges)
        {
            LogChanges(newDetailChanges: logNewDetailChanges);
        }

        // The stock check runs only when the caller asks for it and names a location; with
        // automatic production enabled, production replaces the check.
        if (checkAvailability && mainAvailabilityLocation != null)
        {
            if (BusinessDomain.AppConfiguration.AutoProduction)
            {
                var context = new AutoProductionContext(mainAvailabilityLocation.Value);
                AutomaticProduction(context);
            }
            else if (!BusinessDomain.AppConfiguration.AllowNegativeAvailability)
            {
                var itemIds = new Dictionary<long, double>();
                // Only the rise over the originally saved quantity needs stock, summed per item.
                // Two lines of item 5 raised from 1 to 3 and from 0 to 1 need 3 units. With 2
                // units available, the exception names the first line of that item.
                foreach (var detail in details.Where(x => x.DetailId >= 0L || x.Quantity > 0))
                {
                    var quantity = detail.Quantity - detail.OriginalQuantity;

                    if (quantity > 0)
                    {
                        itemIds.TryGetValue(detail.ItemId, out var q);
                        itemIds[detail.ItemId] = q + quantity;
                    }
                }

                foreach (var idA in itemIds)
                {
                    if (Item.GetAvailability(idA.Key, mainAvailabilityLocation.Value) < idA.Value)
                    {
                        throw new InsufficientItemAvailabilityException(details.First(x => x.ItemId == idA.Key).ItemName);
                    }
                }
            }
        }

        // The operation type must also be below ShiftMark for the order to count as new.
        var isNew = State == OperationState.New && operationType < OperationType.ShiftMark;

        if (isNew)
        {
            // Marking lines as loaded keeps a later LoadDetails call from replacing the in-memory
            // lines by a reload under the new id.
            detailsLoaded = true;
            // Without a location, location 1 is used to create the id.
            id = BusinessDomain.DataAccessProvider.CreateNewOperationId(operationType, mainAvailabilityLocation ?? 1L, State);
        }

        var itemsToCommit = new List<RestaurantOrderDetail>();

        if (trackCommitChanges)
        {
            foreach (var detail in details.Where(x => x.IsDirty))
            {
                // A changed line already saved (positive id) records its own id as the
                // original-detail-id property. Its saved kitchen-status properties are cloned with
                // id -1 so they are written again as new rows. The clones are gathered first and
                // added afterwards, because adding while enumerating the same list would fail.
                if (detail.DetailId > 0L)
                {
                    detail.Properties.Add(new OperationProperty
                                          {
                                              Key = PROPERTY_ORIGINAL_DETAIL_ID,
                                              IntValue = detail.DetailId,
                                          });


                    var newProperties = new List<OperationProperty>();

                    foreach (var property in detail.Properties.Where(x => x.Id > 0L && x.Key.IsIn(OperationProperty.KitchenStatusKeys)))
                    {
                        var p = (OperationProperty)property.Clone();
                        p.Id = -1;
                        newProperties.Add(p);
                    }

                    detail.Properties.AddRange(newProperties);
                }

                // Dirty lines whose quantity and note are unchanged are written separately,
                // keeping their original creation time; this list stays empty when tracking is
                // off.
                if (Number.IsEqualTo(detail.Quantity, detail.OriginalQuantity) && detail.Note == detail.OriginalNote)
                {
                    itemsToCommit.Add(detail);
                }
            }
        }


        if (itemsToCommit.Count > 0)
        {
            using (new DateTimeContext { UseOriginalCreatedAtDateTime = true })
            {
                BusinessDomain.DataAccessProvider.AddUpdateOperation<RestaurantOrderDetail>(this, itemsToCommit, overwrite: false, trackCommitChanges: trackCommitChanges);
            }
            // When the order itself is not dirty, only dirty lines are written; otherwise every
            // line is. Lines already written above are excluded, and removed lines are added so
            // their removal is stored.
            BusinessDomain.DataAccessProvider.AddUpdateOperation<RestaurantOrderDetail>(this, (!isDirty ? details.Where(x => x.IsDirty) : details).Where(x => !itemsToCommit.Contains(x)).Concat(RemovedDetails),
                                                                                        false, trackCommitChanges: trackCommitChanges);
        }
        else
        {
            BusinessDomain.DataAccessProvider.AddUpdateOperation<RestaurantOrderDetail>(this, (!isDirty ? details.Where(x => x.IsDirty) : details).Concat(RemovedDetails),
                                                                                        false, trackCommitChanges: trackCommitChanges);
        }

        // The predicate accepts unsaved properties (id <= 0) and saved ones whose key is neither
        // the original-detail-id nor a kitchen status; && binds tighter than ||. The second
        // argument is true for a saved order whose line quantities sum to zero.
        CommitProperties(trackCommitChanges, !isNew && details.Sum(x => x.Quantity).IsZero(),
                         (operationDetail, property) => property.Id <= 0L || property.Key != PROPERTY_ORIGINAL_DETAIL_ID && !property.Key.IsIn(OperationProperty.KitchenStatusKeys));

        AfterOperationSaved(!isNew);

        // Nothing is completed if any earlier step threw, including the stock exception.
        transaction.Complete();
    }


    public Sale CreateSale(bool skipOldDetails, bool skipDeletedNewDetails = true, bool cloneProperties = false)
    {
        // The sale is dated today and keeps the receipt; a negative, unsaved id is carried over,
        // while a positive one is not.
        var operation = CloneOperationBody<Sale>();
        operation.Date = BusinessDomain.Today;
        operation.Receipt = Receipt;

        if (id < 0L)
        {
            operation.Id = id;
        }

        operation.OperationType = OperationType.WholesaleOrder;
        operation.BasePricesOnPricePlusVAT = true;

        foreach (var priceRuleId in AppliedPriceRules)
        {
            operation.AppliedPriceRules.Add(priceRuleId);
        }

        // Removed lines go to the sale only when the caller keeps deleted new lines.
        if (!skipDeletedNewDetails)
        {
            operation.RemovedDetails.AddRange(RemovedDetails);
        }

        foreach (var detail in details)
        {
            // With skipOldDetails, only unsaved lines (negative id) are copied. With
            // skipDeletedNewDetails, unsaved lines of zero quantity are dropped: a new line of
            // quantity 0 is skipped, while a saved line of quantity 0 is kept.
            if (!skipOldDetails || detail.DetailId < 0L)
            {
                if (!skipDeletedNewDetails || detail.DetailId >= 0L || !detail.Quantity.IsZero())
                {
                    var saleDetail = new SaleDetail(detail);

                    // Unless this order is already a wholesale order, line ids are reset to -1 so
                    // the sale's lines are written as new rows.
                    if (operationType != OperationType.WholesaleOrder)
                    {
                        saleDetail.DetailId = -1L;
                    }

                    if (cloneProperties && detail.Properties.Count > 0)
                    {
                        // Cloned properties get id -1 so they are saved as new rows of the sale
                        // instead of pointing at this order's rows.
                        saleDetail.Properties = detail.Properties.Select(x =>
                                                                         {
                                                                             var p = (OperationProperty)x.Clone();
                                                                             p.Id = -1L;
                                                                             return p;
                                                                         }).ToList();
                    }

                    operation.Details.Add(saleDetail);
                }
            }
        }

        operation.Note = Note;
        // The note is stored both as the operation note and as the note property, without the
        // final flag.
        operation.SetPropertyValue(PROPERTY_NOTE, Note, false);

        return operation;
    }


    public Sale CreateDeltaSale(bool skipNotes)
    {
        var operation = CloneOperationBody<Sale>();
        operation.OperationType = OperationType.WholesaleOrder;
        operation.BasePricesOnPricePlusVAT = true;

        foreach (var detail in details)
        {
            // Only saved lines (id >= 0) are compared. A line goes into the delta when its
            // quantity changed, or its note changed and notes are not skipped.
            if (detail.DetailId >= 0L)
            {
                if (!Number.IsEqualTo(detail.OriginalQuantity, detail.Quantity)
                    || !skipNotes && !Str.IsEqualTo(detail.OriginalNote, detail.Note))
                {
                    operation.Details.Add(new SaleDetail(detail));
                }
            }
        }

        return operation;
    }


    public void SplitQuantityIncrements()
    {
        // A saved line whose quantity rose is split in two: the original keeps its saved quantity,
        // and a new unsaved clone right after it holds the rise. A line raised from 2 to 5 stays
        // at 2, followed by a new line of 3. Pre-incrementing i skips the inserted clone.
        for (var i = 0; i < details.Count; i++)
        {
            var originalDetail = details[i];

            if (originalDetail.DetailId > 0L)
            {
                var incrementQuantity = originalDetail.Quantity - originalDetail.OriginalQuantity;

                if (incrementQuantity > 0)
                {
                    var newDetail = (RestaurantOrderDetail)originalDetail.Clone();
                    newDetail.DetailId = -1L;
                    // The clone has no properties and minimum timestamps, so it carries no saved
                    // kitchen state or times from the original line.
                    newDetail.Properties = null;
                    newDetail.Quantity = incrementQuantity;
                    newDetail.OriginalQuantity = incrementQuantity;
                    newDetail.MaxQuantity = incrementQuantity;
                    newDetail.TimeStamp = DateTime.MinValue;
                    newDetail.CreatedAt = DateTime.MinValue;
                    details.Insert(++i, newDetail);

                    originalDetail.Quantity = originalDetail.OriginalQuantity;
                    originalDetail.MaxQuantity = originalDetail.OriginalQuantity;
                }
            }
        }
    }


    public override void LoadAllProperties()
    {
        LoadProperties();
    }


    public override void BeforePropertyCommit(OperationProperty property)
    {
        // Wholesale-order properties are stored untagged.
        if (operationType == OperationType.WholesaleOrder)
        {
            return;
        }

        var logInfo = $"{locationId}/{partnerId}/{userId}";

        // A null value is stored as the bare tag, e.g. "3/7/2//" for location 3, partner 7, user
        // 2.
        if (property.StringValue == null)
        {
            property.StringValue = $"{logInfo}//";

            return;
        }

        // A value not already in "n/n/n//text" form is prefixed with the tag: "Table 4" becomes
        // "3/7/2//Table 4". A value tagged with other ids is left unchanged.
        if (!Regex.IsMatch(property.StringValue, "^[0-9]+/[0-9]+/[0-9]+//.+"))
        {
            property.StringValue = $"{logInfo}//{property.StringValue}";
        }
    }


    public override void AfterPropertyCommit(OperationProperty property)
    {
        if (property.StringValue != null)
        {
            // Removes the "a/b/c//" prefix, so after commit and load the value held in memory
            // is the value without its tag.
            property.StringValue = Regex.Replace(property.StringValue, @"^\d+/\d+/\d+//", "");
        }
    }


    public virtual RestaurantOrder GetRestaurantOrder()
    {
        // The clone keeps the receipt and removed lines, and takes the id only when it is a saved,
        // positive id. Its properties are loaded at once from that id.
        var receipt = this.Clone<RestaurantOrder, RestaurantOrderDetail>();
        receipt.Receipt = Receipt;
        receipt.RemovedDetails.AddRange(RemovedDetails);

        if (id > 0L)
        {
            receipt.id = id;
        }

        receipt.LoadAllProperties();

        return receipt;
    }


    #endregion


    #region Private & protected methods

    private void LoadProperties()
    {
        // A non-null list means properties are already loaded, so each instance reads storage at
        // most once.
        if (properties != null) return;

        List<OperationProperty> allProperties;

        if (id > 0L)
        {
            allProperties = OperationProperty.GetAll(operationType: operationType, operationId: id);

            // Lines whose operation type is above ShiftMark get their properties fetched by line
            // id, since the query by operation id does not cover them.
            var additionalDetailIds = details.Where(x => x.OperationType > OperationType.ShiftMark && x.DetailId > 0L).Select(x => x.DetailId).ToArray();

            if (additionalDetailIds.Length > 0)
            {
                allProperties.AddRange(OperationProperty.GetAll(detailIds: additionalDetailIds));
            }

            if (operationType == OperationType.WholesaleOrder)
            {
                // Only order-level properties (no line id) are exposed, with any tag stripped in
                // place.
                this.properties = allProperties.Where(x => x.OperationDetailId == null).Select(x =>
                                                                                              {
                                                                                                  AfterPropertyCommit(x);
                                                                                                  return x;
                                                                                              }).ToList();
            }
            else
            {
                // Order-level values are kept only when they begin with this order's own tag. A
                // null value or another order's tag is filtered out, and kept values are stripped
                // in place.
                var logInfo = $"{locationId}/{partnerId}/{userId}//";

                // The tag must appear at the start of the value.
                this.properties = allProperties.Where(x => x.StringValue != null && x.StringValue.StartsWith(logInfo, StringComparison.Ordinal) && x.OperationDetailId == null)
                                               .Select(x =>
                                                       {
                                                           AfterPropertyCommit(x);
                                                           return x;
                                                       }).ToList();
            }
        }
        else
        {
            // An order without a positive id has nothing stored, so it starts with an empty list
            // and its lines get empty property lists.
            allProperties = new List<OperationProperty>();
            this.properties = allProperties;
        }

        // Lines that have not loaded properties take, from the same fetched set, those whose line
        // id matches their own; additionalDetails are filled the same way.
        foreach (var detail in details.Where(x => !x.HasLoadedProperties))
        {
            detail.Properties = allProperties.Where(x => x.OperationDetailId == detail.DetailId).ToList();
        }

        foreach (var detail in additionalDetails.Where(x => !x.HasLoadedProperties))
        {
            detail.Properties = allProperties.Where(x => x.OperationDetailId == detail.DetailId).ToList();
        }
    }


    /// <summary>
    /// Za dekomponovani combo daje mu specijalnu sortirajucu vrednost, da bi se svi dekomponovani detalji istog combo-a nalazili na jednom mestu
    /// </summary>
    protected IEnumerable<RestaurantOrderDetail> ArrangeComboDetails(IList<RestaurantOrderDetail> newDetails)
    {
        // When no line belongs to a combo, the list is returned as is, in its original order.
        if (newDetails.All(x => x.ComboId == 0))
        {
            return newDetails;
        }

        // The sort key is ComboId × 1000 plus the position of the line's combo set among the sets
        // of that combo's root line (ComboSetId 0). For combo 4 and set position 2 the key is
        // 4002. Lines outside combos get key 0 and come first; OrderBy is stable, so equal keys
        // keep their order.
        return newDetails.OrderBy(x =>
                                  {
                                      var comboId = x.ComboId;
                                      var comboSortControl = comboId * 1000;

                                      if (comboSortControl > 0)
                                      {
                                          //  Saljemo najsortiraniji set, s obzirom da detalji komponenti moraju pratiti svoj set
                                          var comboSet = newDetails.FirstOrDefault(y => y.ComboSetId == 0L && y.ComboId == comboId);

                                          if (comboSet != null)
                                          {
                                              var sets = comboSet.GetAllComboSets();
                                              comboSortControl += sets.IndexOf(y => y.Id == x.ComboSetId);
                                          }
                                      }

                                      return comboSortControl;
                                  });
    }


    #endregion


    #region Static methods

    public static LazyListModel<RestaurantOrder> Get(
        long? locationId,
        long? customerId,
        long? userId,
        DateTime? from = null,
        DateTime? to = null,
        bool loadDetails = true,
        bool loadCorrections = false,
        DateTime? loadDeletedAfter = null)
    {
        // A null location becomes an empty array before the call to the array overload.
        return Get(locationId == null ? Array.Empty<long>() : new[] { locationId.Value }, customerId, userId,
                   from, to, loadDetails, loadCorrections, loadDeletedAfter);
    }


    public static LazyListModel<RestaurantOrder> Get(
        long[] locationIds,
        long? customerId,
        long? userId,
        DateTime? from,
        DateTime? to,
        bool loadDetails,
        bool loadCorrections,
        DateTime? loadDeletedAfter)
    {
        var filter = ReportProvider.CreateDataQuery();
        var lazyList = BusinessDomain.DataAccessProvider.GetRestaurantOrders<RestaurantOrder>(locationIds, customerId, userId, from, to, filter, loadDeletedAfter);

        if (loadDetails)
        {
            // Loading lines walks the whole lazy list, reading every order's lines from storage at
            // once.
            foreach (var restaurantOrder in lazyList)
            {
                restaurantOrder.LoadDetails(loadCorrections);
            }
        }

        return lazyList;
    }


    public static RestaurantOrder GetById(long operationId, long locationId)
    {
        var restaurantOrder = BusinessDomain.DataAccessProvider.GetRestaurantOrderById<RestaurantOrder>(operationId, locationId);
        // An order that was not found comes back as null without loading lines.
        restaurantOrder?.LoadDetails(false);

        return restaurantOrder;
    }

    #endregion


    #region Override methods

    protected override string LogCancelledOperation()
    {
        var saleNumberInfo = string.Empty;
        var receipt = Receipt;

        // The receipt's description is appended only when the receipt holds a unique sale number.
        if (receipt?.CheckContainsUniqueSaleNumber() == true)
        {
            saleNumberInfo += LogDelimiter + receipt.Description;
        }

        return base.LogCancelledOperation() + saleNumberInfo;
    }


    protected override string GetVoidOperationLogMessage()
    {
        // Without an assigned receipt, the first receipt stored for this operation is used.
        var receipt = Receipt ?? CollectionHelpers.FirstItemOrDefault(ECRReceipt.GetForOperation(this));
        var saleNumberInfo = string.Empty;

        if (receipt?.CheckContainsUniqueSaleNumber() == true)
        {
            saleNumberInfo += LogDelimiter + receipt.Description;
        }

        return base.GetVoidOperationLogMessage() + saleNumberInfo;
    }


    protected override void LoadDetailsInternal(bool loadCorrections)
    {
        // Once lines are loaded, including after a new order gets its id, a reload does not
        // replace the in-memory lines.
        if (detailsLoaded) return;

        details.Clear();

        details.AddRange(
                         ArrangeComboDetails(BusinessDomain.DataAccessProvider.GetRestaurantOrderDetails<RestaurantOrderDetail>(id, locationId, partnerId, userId, date, loadCorrections))
                        );

        OnDetailsLoaded();
        // Filling lines from storage is not a user change, so the order is marked clean after
        // loading.
        IsDirty = false;
        detailsLoaded = true;
    }

    #endregion
}
