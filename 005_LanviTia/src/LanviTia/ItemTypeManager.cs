/*
 * Shows item-type warnings from the shared base logic as a long toast on the current activity.
 */
using Warehouse.AdvancedOperations.Entities;

namespace LanviTia
{
    internal class ItemTypeManager : ItemTypeManagerBase
    {
        protected override void ShowWarning(string message)
        {
            ComponentHelper.LongToast(ApplicationDomain.CurrentActivity, message);
        }
    }
}
