namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A line of a transfer: the item leaves the source location and arrives at the target one.
    /// Priced at the purchase price.
    /// </summary>
    public class TransferDetail : PriceInOperationDetail
    {
        public TransferDetail()
        {
            sign = -1;
            lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
        }

        public TransferDetail(OperationDetail detail, bool fullCopy)
            : this()
        {
            Populate(detail, fullCopy);
        }

        public override bool UsesSavedLots
        {
            get { return true; }
        }

        public override bool GetUsePriceIn()
        {
            return usePriceIn ?? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;
        }
    }
}
