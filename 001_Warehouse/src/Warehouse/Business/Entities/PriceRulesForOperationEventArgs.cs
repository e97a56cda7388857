using System;
using System.Collections.Generic;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Event data of PriceRule.GettingPriceRulesForOperation: handlers may add or remove rules in
    /// <see cref="PriceRules"/> for this operation.
    /// </summary>
    public class PriceRulesForOperationEventArgs : EventArgs
    {
        public Operation Operation { get; set; }

        public List<PriceRule> PriceRules { get; set; }
    }
}
