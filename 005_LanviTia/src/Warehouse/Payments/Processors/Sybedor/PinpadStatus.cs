/*
 * Holds a Reversal and a Boolean EndOfDayRequred flag, with no behaviour.
 */
using System;

namespace Warehouse.Payments.Processors.Sybedor
{
    class PinpadStatus
    {
        public Reversal Rvrsl;
        public Boolean EndOfDayRequred;
    }
}
