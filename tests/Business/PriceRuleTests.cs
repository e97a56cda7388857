/*
 * Saves price rules and payment account rules, reads them back by id or from GetAll, and applies
 * price rules to an unsaved sale line. Each sale is built by hand in the same order: AddNewDetail,
 * ItemEvaluate at location 1, the quantity, then ApplyPriceRules, so the rule sees the line's
 * final quantity and price. Expected discounts and totals follow from a retail price of 10 and a
 * 10 percent rule.
 */
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Xunit;

namespace Tests.Business
{
    /// <summary>A saved price rule is read back and applied to a sale line as it is added and checked again before saving, as OperationSale does.</summary>
    [Collection("Database")]
    public class PriceRuleTests
    {
        [Fact]
        public void SavedDiscountRuleIsAppliedToASale()
        {
            var item = new Item { Name = "Cookie", RetailPrice = 10, MUnit = "pcs" }.CommitChanges();
            var rule = new PriceRule { Name = "Cookie -10%", Enabled = true };
            // The condition's values are the item ids it matches, here only the new item's id.
            rule.Conditions.Add(new PriceRuleCondition(PriceRuleCondition.ConditionType.Good, new object[] { item.Id }, false));
            rule.Actions.Add(new PriceRuleAction(PriceRuleAction.ActionType.Discount, 10));
            rule.Operations.Add(OperationType.Sale);
            rule.CommitChanges();

            PriceRule read = PriceRule.GetById(rule.Id);
            // Assert.Single fails unless the stored rule kept exactly one operation, and returns
            // that operation for the comparison.
            Assert.Equal(OperationType.Sale, Assert.Single(read.Operations));

            var sale = new Sale { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            SaleDetail detail = sale.AddNewDetail();
            detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            detail.Quantity = 2;
            // Rules are applied only after the quantity is set, so any quantity condition is
            // checked against 2.
            detail.ApplyPriceRules(sale, PriceGroup.RegularPrice, PriceGroup.RegularPrice);

            // The check before saving must let the sale through. After it the line's discount is
            // 10 and the total is 2 × 10 = 20 less 10 percent, 18.
            Assert.NotEqual(PriceRule.Result.StopOperation, PriceRule.ApplyBeforeOperationSaved(sale));
            Assert.Equal(10, detail.Discount);
            Assert.Equal(18, sale.TotalPlusVAT);
        }

        [Fact]
        public void SavedQuantityRangeRuleAppliesFromItsLowerLimit()
        {
            var item = new Item { Name = "Muffin", RetailPrice = 10, MUnit = "pcs" }.CommitChanges();
            var rule = new PriceRule { Name = "Muffin 3+ -10%", Enabled = true };
            rule.Conditions.Add(new PriceRuleCondition(PriceRuleCondition.ConditionType.Good, new object[] { item.Id }, false));
            // The range gives 3 as its lower limit and null as its upper one.
            rule.Conditions.Add(new PriceRuleCondition(PriceRuleCondition.ConditionType.GoodQttySum, new object[] { 3d, null }, false));
            rule.Actions.Add(new PriceRuleAction(PriceRuleAction.ActionType.Discount, 10));
            rule.Operations.Add(OperationType.Sale);
            rule.CommitChanges();

            // Each quantity gets a fresh sale and line, so a discount from one pass cannot carry
            // into the next.
            foreach (var quantity in new[] { 2d, 3d })
            {
                var sale = new Sale { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
                SaleDetail detail = sale.AddNewDetail();
                detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
                detail.Quantity = quantity;
                detail.ApplyPriceRules(sale, PriceGroup.RegularPrice, PriceGroup.RegularPrice);
                // 2 is below the limit and gets no discount; 3 is at the limit and gets 10, so the
                // lower limit counts as inside the range.
                Assert.Equal(quantity < 3 ? 0 : 10, detail.Discount);
            }
        }

        [Fact]
        public void SavedPaymentAccountRuleIsReadBack()
        {
            var account = new PaymentAccount { Name = "Bank" }.CommitChanges();
            var rule = new PaymentAccountRule { Name = "Bank for sales", PaymentAccount = account };
            rule.Conditions.Add(new PriceRuleCondition(PriceRuleCondition.ConditionType.Partner, new object[] { 1L }, false));
            rule.Conditions.Add(new PriceRuleCondition(PriceRuleCondition.ConditionType.User, new object[] { 1L }, false));
            rule.Operations.Add(OperationType.Sale);
            rule.CommitChanges();

            // GetAll can return rules saved by other tests, so the rule is picked by its id;
            // Single also fails if it is missing or appears twice.
            PaymentAccountRule read = Assert.Single(PaymentAccountRule.GetAll(), r => r.Id == rule.Id);
            Assert.Equal(2, read.Conditions.Count);
            Assert.Equal(OperationType.Sale, Assert.Single(read.Operations));
            Assert.Equal(account.Id, read.PaymentAccount.Id);
        }
    }
}
