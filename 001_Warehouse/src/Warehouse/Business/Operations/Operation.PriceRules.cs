using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public abstract partial class Operation
    {
        /// <summary>
        /// Checks whether the operation may be turned into one of the target type (e.g. an order
        /// into a sale): it must be saved, not annulled and have details, and no price rule may
        /// stop the transformation.
        /// </summary>
        public virtual bool CheckCanTransform ( OperationType targetType )
        {
            if (id <= 0 || state == OperationState.Cancelled || DetailsBase.Count == 0)
                return false;

            return PriceRule.ApplyOnTransformationStarted ( this, targetType );
        }
    }
}
