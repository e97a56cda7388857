/*
 * Gives price rule conditions value equality: IsEqual compares the type, the exception flag and
 * optionally the value sets, and ==, != and Equals wrap it with null checks.
 */
using System;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    public partial class PriceRuleCondition
    {
        #region Equals & hash code

        public bool IsEqual(PriceRuleCondition a, bool ignoreValues)
        {
            var b = this;

            if (Equals(a, null)) { return false; }

            if (a.EqualityType != EqualityType) { return false; }
            if (ignoreValues == false)
            {
                // The two containment checks make the value sets match regardless of order or
                // repeat counts, so values {1,2,2} and {2,1} compare equal.
                if (a.EqualityValues.Any(e => !b.EqualityValues.Contains(e))) { return false; }
                if (b.EqualityValues.Any(e => !a.EqualityValues.Contains(e))) { return false; }
            }

            if (a.EqualityIsException != EqualityIsException) { return false; }

            return true;
        }

        public static bool operator ==(PriceRuleCondition a, PriceRuleCondition b)
        {
            bool a_null = ReferenceEquals(a, null), b_null = ReferenceEquals(b, null);
            return (a_null && b_null) || (!a_null && !b_null && a.IsEqual(b, ignoreValues: false));
        }

        public static bool operator !=(PriceRuleCondition a, PriceRuleCondition b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Unlike ==, this also requires both objects to have the exact same runtime type.
            return !ReferenceEquals(obj, null) && (ReferenceEquals(this, obj) || (obj.GetType() == GetType() && IsEqual((PriceRuleCondition)obj, ignoreValues: false)));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the fields compared even when ignoreValues is true are hashed, so
                // conditions that IsEqual finds equal either way share a hash; unchecked lets the
                // multiply wrap on overflow.
                var result = EqualityIsException.GetHashCode();
                result = (result * 397) ^ (int)EqualityType;
                return result;
            }
        }

        #endregion Equals & hash code
    }
}
