using System;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Entities
{
    /// <summary>
    /// Raised before an item is put into an operation line; setting Cancelled refuses the item.
    /// </summary>
    public class BeforeItemEvaluateArgs : EventArgs
    {
        public Item Item { get; set; }

        public bool Cancelled { get; set; }
    }

    /// <summary>
    /// Raised after an item was put into an operation line. A handler may give the quantity to use
    /// (e.g. weighed on a scale) in EvaluatedQuantity.
    /// </summary>
    public class AfterItemEvaluateArgs : EventArgs
    {
        public Item Item { get; set; }

        public bool CanEvaluateQuantity { get; set; }

        public OperationType OperationType { get; set; }

        public double? EvaluatedQuantity { get; set; }
    }

    /// <summary>
    /// Raised after the purchase price of a line changed; OldValue is the price before.
    /// </summary>
    public class AfterPriceInEvaluateArgs : EventArgs
    {
        public Operation Operation { get; set; }

        public double OldValue { get; set; }
    }

    /// <summary>
    /// How a distributed charge (transport, customs) is spread over the purchase lines.
    /// </summary>
    public enum DistributedChargeMethods
    {
        Total,
        Quantity,
        PurchasePrice
    }
}
