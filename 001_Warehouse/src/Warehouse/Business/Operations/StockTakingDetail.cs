using Newtonsoft.Json;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A line of a stock-taking: the counted (entered) quantity of an item, which is the line's
    /// quantity, and the quantity the location was expected to have. Saving moves the location's
    /// stock by the difference between the count and what the store holds.
    /// </summary>
    public class StockTakingDetail : PriceInOperationDetail
    {
        private double enteredQuantity;
        private double expectedQuantity;

        public StockTakingDetail()
        {
            sign = 1;
            lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
        }

        public StockTakingDetail(OperationDetail detail, bool fullCopy)
            : this()
        {
            Populate(detail, fullCopy);
        }

        [JsonIgnore]
        public double EnteredQuantity
        {
            get { return detailId > 0 && Number.IsZero(enteredQuantity) ? Quantity : enteredQuantity; }
            set
            {
                enteredQuantity = value;
                Quantity = value;
                OnPropertyChanged(nameof(EnteredQuantity));
            }
        }

        [JsonIgnore]
        public double ExpectedQuantity
        {
            get { return expectedQuantity; }
            set
            {
                expectedQuantity = value;
                OnPropertyChanged(nameof(ExpectedQuantity));
            }
        }

        public override bool UsesSavedLots
        {
            get { return true; }
        }

        public override bool GetUsePriceIn()
        {
            return usePriceIn ?? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;
        }

        protected override void Populate(OperationDetail detail, bool fullCopy)
        {
            base.Populate(detail, fullCopy);
            var other = detail as StockTakingDetail;
            if (other == null)
                return;

            enteredQuantity = other.enteredQuantity;
            expectedQuantity = other.expectedQuantity;
        }
    }
}
