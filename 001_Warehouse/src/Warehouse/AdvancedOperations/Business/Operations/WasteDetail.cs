using Warehouse.Business;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public class WasteDetail : PriceInOperationDetail
    {
        public WasteDetail()
            : base()
        {
            sign = -1;
            // Lot -1 when lots are managed, otherwise the fixed lot 1.
            lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
        }

        #region Properties

        public override bool UsesSavedLots
        {
            get { return true; }
        }

        #endregion

        public override bool GetUsePriceIn()
        {
            // An explicit usePriceIn wins over the user's setting.
            return !usePriceIn.HasValue ? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice : usePriceIn.Value;
        }
    }
}
