using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Operations
{
    public partial class OperationDetail
    {
        [JsonIgnore]
        public PriceRule.AppliedActions AppliedPriceRules { get; set; }

        /// <summary>
        /// Lets price rules change the line even when it is already saved.
        /// </summary>
        [JsonIgnore]
        public bool AllowPriceRuleApplyWhenSaved { get; set; }

        /// <summary>
        /// True for discount lines (items of the Discount type).
        /// </summary>
        [JsonIgnore]
        public bool IsPartOfDiscount
        {
            get { return (itemType & ItemType.Discount) == ItemType.Discount; }
        }

        /// <summary>
        /// True for lines that stand for the whole invoice (a discount or charge on the total).
        /// </summary>
        [JsonIgnore]
        public bool IsWholeInvoice
        {
            get { return itemId <= 0 || (itemType & ItemType.DistributedCharge) == ItemType.DistributedCharge; }
        }

        /// <summary>
        /// Puts back the price and discount the item has for the price groups, undoing what
        /// price rules changed.
        /// </summary>
        public void UndoPriceRuleChanges<T1, T2>(Operation<T1, T2> operation, PriceGroup partnerPriceGroup, PriceGroup locationPriceGroup)
            where T1 : OperationDetail, new()
            where T2 : OperationDetail, new()
        {
            UndoPriceRuleChanges((Operation)operation, partnerPriceGroup, locationPriceGroup);
        }

        /// <summary>
        /// Undoes the price rules with the price groups of the operation's partner and location.
        /// </summary>
        public void UndoPriceRuleChanges(Operation operation)
        {
            PriceGroup partnerPriceGroup = Partner.Cache.GetById(operation.PartnerId)?.PriceGroup ?? PriceGroup.RegularPrice;
            PriceGroup locationPriceGroup = Entities.Location.Cache.GetById(operation.LocationId)?.PriceGroup ?? PriceGroup.RegularPrice;
            UndoPriceRuleChanges(operation, partnerPriceGroup, locationPriceGroup);
        }

        private void UndoPriceRuleChanges(Operation operation, PriceGroup partnerPriceGroup, PriceGroup locationPriceGroup)
        {
            if (AppliedPriceRules == PriceRule.AppliedActions.None)
                return;

            Item item = Item.Cache.GetById(itemId);
            if (item != null && (AppliedPriceRules & PriceRule.AppliedActions.PriceChanged) != 0 && !UsesConstantPrice)
            {
                if (GetUsePriceIn())
                    ResetPriceIn(operation?.LocationId ?? -1, item);
                else
                    ResetPriceOut(partnerPriceGroup != PriceGroup.RegularPrice ? partnerPriceGroup : locationPriceGroup, item);
            }

            if ((AppliedPriceRules & (PriceRule.AppliedActions.DiscountChanged | PriceRule.AppliedActions.MaxDiscountChanged)) != 0)
                Discount = originalDiscount;

            AppliedPriceRules &= PriceRule.AppliedActions.AutomaticallyAdded | PriceRule.AppliedActions.PromotionalItemSource;
        }

        /// <summary>
        /// Applies to this line the price rules that act on single lines of the operation.
        /// </summary>
        public void ApplyPriceRules(Operation operation, PriceGroup partnerPriceGroup, PriceGroup locationPriceGroup)
        {
            UndoPriceRuleChanges(operation, partnerPriceGroup, locationPriceGroup);
            var lines = new BindList<OperationDetail> { this };
            foreach (PriceRule rule in PriceRule.GetAllForOperation(operation).Where(r => !r.IsGlobal && !r.IsAfterSaveAction && r.CheckApplicableToOperation(operation)))
            {
                if (!rule.CheckApplicableToDetail(operation, lines, this))
                    continue;

                PriceRule.Result result = rule.Apply(this, lines, operation);
                if (result == PriceRule.Result.StopRules || result == PriceRule.Result.StopOperation)
                    break;
            }
        }

        partial void PopulatePriceRules(OperationDetail detail)
        {
            AppliedPriceRules = detail.AppliedPriceRules;
        }
    }
}
