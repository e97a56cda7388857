using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A line of a sale: the item goes out of the location at its sale price.
    /// </summary>
    public partial class SaleDetail : PriceOutOperationDetail
    {
        public SaleDetail()
        {
            sign = -1;
            lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
        }

        public SaleDetail(OperationDetail detail)
            : this(detail, false)
        {
        }

        public SaleDetail(OperationDetail detail, bool fullCopy)
            : this()
        {
            if (detail != null)
                Populate(detail, fullCopy);
        }

        public override bool UsesSavedLots
        {
            get { return true; }
        }
    }
}
