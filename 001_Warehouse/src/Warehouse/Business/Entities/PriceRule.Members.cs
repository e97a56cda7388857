using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members of PriceRule that other files use and PriceRule.cs lacks.
    /// </summary>
    public partial class PriceRule
    {
        private static readonly PriceRuleCondition.ConditionType[] manageableTypes =
        {
            PriceRuleCondition.ConditionType.Object,
            PriceRuleCondition.ConditionType.ObjectTag,
            PriceRuleCondition.ConditionType.ObjectGroup,
            PriceRuleCondition.ConditionType.Date,
            PriceRuleCondition.ConditionType.Time,
            PriceRuleCondition.ConditionType.Weekdays
        };

        /// <summary>
        /// True when the rule is enabled.
        /// </summary>
        public bool IsActive
        {
            get { return Enabled; }
        }

        /// <summary>
        /// The conditions on the location or the date of the operation: the ones whose outcome
        /// changes when a booking is moved to another room or date, so the rule must be applied
        /// again.
        /// </summary>
        public List<PriceRuleCondition> ManageableConditionTypes
        {
            get { return conditions.Where(c => manageableTypes.Contains(c.Type)).ToList(); }
        }
    }
}
