using System;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class Operation
    {
        /// <summary>
        /// Checks whether the operation may be turned into one of the target type (e.g. an order
        /// into a sale): it must be saved, not annulled and have details, and no price rule may
        /// stop the transformation.
        /// </summary>
        public virtual bool CheckCanTransform(OperationType targetType)
        {
            if (id <= 0 || state == OperationState.Cancelled || DetailsBase.Count == 0)
                return false;

            return PriceRule.ApplyOnTransformationStarted(this, targetType);
        }

        /// <summary>
        /// The same checks for a transformation to any type (the report screen's "create as sale/purchase"),
        /// telling the reason through <paramref name="showRefusal"/> when the operation itself cannot be
        /// transformed; refusing price rules show their own messages.
        /// </summary>
        public bool CheckCanTransform(Action<string> showRefusal)
        {
            string reason = null;
            if (id <= 0)
                reason = Translator.GetString("The operation is not saved.");
            else if (state == OperationState.Cancelled)
                reason = Translator.GetString("The operation is annulled.");
            else if (DetailsBase.Count == 0)
                reason = Translator.GetString("The operation has no details.");

            if (reason != null)
            {
                showRefusal?.Invoke(reason);
                return false;
            }

            return PriceRule.ApplyOnTransformationStarted(this, OperationType.Any);
        }
    }
}
