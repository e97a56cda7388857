namespace Warehouse.Business.Entities
{
    public partial class PriceRuleCondition
    {
        /// <summary>
        /// What a price rule condition tests. The value is kept with the rule, so new members go
        /// at the end.
        /// </summary>
        public enum ConditionType
        {
            /// <summary>
            /// Parse matches these names against formula text, ignoring case, so renaming a member
            /// makes saved formulas that use the old name fail to parse.
            /// </summary>
            Partner,
            PartnerTag,
            PartnerGroup,
            PartnersBirthday,
            Object,
            ObjectTag,
            ObjectGroup,
            SourceObject,
            SourceObjectTag,
            SourceObjectGroup,
            TargetObject,
            TargetObjectTag,
            TargetObjectGroup,
            User,
            UserTag,
            UserGroup,
            LoggedInUser,
            LoggedInUserTag,
            LoggedInUserGroup,
            Good,
            GoodsTag,
            GoodGroup,
            ContainsGood,
            /// <summary>
            /// TypeToString shows this as "Contains GTag", since no space goes between two
            /// capitals.
            /// </summary>
            ContainsGTag,
            ContainsGGroup,
            GoodsInPromotion,
            ContainsGoodsInPromotion,
            Workstation,
            WorkstationGroup,
            TargetOperationType,
            OperationStatus,
            Event,
            Time,
            Date,
            Weekdays,
            TurnoverPeriod,
            TurnoverSum,
            DocumentSum,
            GoodQttySum,
            PaymentSum,
            UnpaidDocumentsSum,
            Discount,
            PaymentTypeUsed,
            DatabaseUpdated,
            SalePrice,
            RuleAppliedCount
        }
    }
}
