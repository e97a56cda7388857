/*
 * Carries a partner id and a double value as event data; both are set once by the constructor and
 * exposed through read-only properties.
 */
using System;

namespace Warehouse.Business.Entities
{
    public class PriceRuleAskAdvanceEventArgs : EventArgs
    {
        private readonly long _partnerId;
        private readonly double _value;

        public PriceRuleAskAdvanceEventArgs(long partnerId, double value)
        {
            _partnerId = partnerId;
            _value = value;
        }

        public long PartnerId => _partnerId;

        public double Value => _value;
    }
}
