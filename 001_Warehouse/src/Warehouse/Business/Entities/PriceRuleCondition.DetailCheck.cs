/*
 * Evaluates one price rule condition against a single operation detail, and parses the condition's
 * stored value text into numeric ranges, date ranges, weekdays and partner type ids.
 * CheckApplicableToDetail switches on conditionType and reads the shared fields
 * conditionParameters, valueText, isNegated and isDisabled. Negation is applied inside each case,
 * mostly by comparing the match result with !isNegated. OnRuleApplied records a usage of the rule
 * when the condition counts rule applications. The static range parsers both go through
 * ParseConditionParts, which splits text of the form "Type = a|b|c" into its parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Business.Operations;
using Warehouse.Business.Reporting;
using Warehouse.Data;


namespace Warehouse.Business.Entities
{
    public partial class PriceRuleCondition
    {
        /// <summary>
        /// Only RuleAppliedCount conditions record a usage; every other condition type returns at
        /// once.
        /// </summary>
        public void OnRuleApplied(Operation operation, long ruleId)
        {
            // count usage of rule if only Operation match is matched
            if (conditionType != ConditionType.RuleAppliedCount)
                return;

            // The fourth parameter, when present, is cast to bool; when it is true the usage is
            // tied to the operation's partner, otherwise partner id 0 is passed.
            var businessPartnerMatters = conditionParameters.Length > 3 && (bool)conditionParameters[3];
            Operation.AddNewPriceRuleUsage(ruleId, businessPartnerMatters ? operation.PartnerId : 0);
        }

        /// <summary>
        /// Each non-null string parameter is turned into the ids of cached groups with exactly that
        /// name, so one name can give several ids and an unknown name gives none. Without negation
        /// the result is true when any id passes predicate; with negation it is true only when none
        /// passes, so an empty id set gives false normally and true when negated.
        /// </summary>
        private bool MatchesIdCollection<T>(CacheEntityCollection<T> cache, Func<long, bool> predicate)
            where T : GroupBase, ICacheableEntity<T>, new()
        {
            var items = conditionParameters.Select(p => (string)p).Where(p => p != null);
            var possibleGroupIds = from value in items from groupId in cache.Where(x => x.Name == value).Select(x => x.Id) select groupId;
            return isNegated ? possibleGroupIds.All(x => !predicate(x)) : possibleGroupIds.Any(predicate);
        }

        /// <summary>
        /// Builds needles as the looked-up group's name, a backslash, then each parameter, and
        /// matches when the entity's GroupPath equals a needle or starts with it plus a backslash,
        /// ignoring case. Example: group "Food", parameter "Fruit" gives "Food\Fruit", which
        /// matches "Food\Fruit\Apples" but not "Food\Fruits".
        /// </summary>
        private bool MatchesGroupHierarchy<T>(IHierarchicalEntity parent, CacheEntityCollection<T> cache)
            where T : class, ICacheableEntity<T>, new()
        {
            // A missing entity or group gives false even when the condition is negated.
            if (parent == null) return false;
            var group = cache.GetById(parent.GroupId);
            if (group == null)
                return false;

            var items = conditionParameters.Select(p => (string)p).Where(p => p != null);
            var possibleTextValues = from value in items select @group.Name + @"\" + value;
            // When negated, the path must match none of the needles.
            var checkValue = isNegated ? possibleTextValues.All(needle => !(parent.GroupPath.StartsWith(needle + @"\", StringComparison.OrdinalIgnoreCase) || parent.GroupPath.Equals(needle, StringComparison.OrdinalIgnoreCase)))
                : possibleTextValues.Any(needle => parent.GroupPath.StartsWith(needle + @"\", StringComparison.OrdinalIgnoreCase) || parent.GroupPath.Equals(needle, StringComparison.OrdinalIgnoreCase));
            return checkValue;
        }

        /// <summary>
        /// Returns whether this condition lets the rule apply to operationDetail; the
        /// operationDetails list is read only for the quantity sum. Condition types without a case
        /// here return true, so they never block a detail.
        /// </summary>
        public bool CheckApplicableToDetail<T>(Operation operation, IList<T> operationDetails, OperationDetail operationDetail)
            where T : OperationDetail
        {
            // if rule is disabled, don't apply it (just return false)
            if (isDisabled) return false;

            PriceGroup priceGroup;

            switch (conditionType)
            {
                case ConditionType.Good:
                    {
                        // SetConditionValue keeps the item ids (long), not items.
                        return isNegated ? conditionParameters.All(p => Convert.ToInt64(p) != operationDetail.ItemId)
                            : conditionParameters.Any(p => Convert.ToInt64(p) == operationDetail.ItemId);
                    }

                case ConditionType.GoodGroup:
                    {
                        // The item itself is passed as the hierarchical entity; its GroupId
                        // selects the group whose name starts every needle.
                        var itemGroup = Item.Cache.GetById(operationDetail.ItemId);
                        return MatchesGroupHierarchy(itemGroup, ItemsGroup.Cache);
                    }

                case ConditionType.GoodsTag:
                    {
                        return MatchesIdCollection(ItemsTag.Cache, x => operationDetail.ItemsTags.Contains(x));
                    }

                // Sums the quantities of all details with the same operation type and item,
                // skipping whole-invoice and discount lines, and tests the sum against the range
                // in valueText. Example: range "5|10" and two such lines of 3 and 4 give 7, which
                // is inside the range, so the result is true unless negated.
                case ConditionType.GoodQttySum:
                    {
                        const bool isWholeOperation = false;
                        ParseNumericRange(valueText, conditionType, out var lowerLimit, out var upperLimit);
                        var qttySum = operationDetails.Where(x => x.OperationType == operationDetail.OperationType
                                                                  && x.ItemId == operationDetail.ItemId
                                                                  && x.IsWholeInvoice == isWholeOperation
                                                                  && x.IsPartOfDiscount == false)
                            .Sum(odQuantity => odQuantity.Quantity);

                        var conditionSatisfied = lowerLimit <= qttySum && qttySum <= upperLimit;

                        return conditionSatisfied == !isNegated; //negation/XOR logic; condition_not_satisfied == in_negation => force continue
                    }

                case ConditionType.GoodsInPromotion:
                    {
                        // A promotion counts only if it is active for the item and covers the
                        // operation's date, its time of day and the operation's price group.
                        priceGroup = operation.GetPriceGroup();
                        return PromotionDescription.Cache.GetAllActiveByItemId(operationDetail.ItemId)
                                   .Any(pd => pd.ContainsDate(operation.OperationDate) && pd.ContainsTime(operation.OperationDate) && pd.ContainsPriceGroup(priceGroup)) == !isNegated;
                    }

                case ConditionType.Discount:
                    {
                        // A missing limit becomes double.MinValue or double.MaxValue, so "5|"
                        // means a discount of at least 5.
                        ParseNumericRange(valueText, conditionType, out var lowerLimit, out var upperLimit);
                        var checkValue = operationDetail.Discount;
                        return ((lowerLimit <= checkValue) && (checkValue <= upperLimit)) == !isNegated;
                    }

                case ConditionType.SalePrice:
                    {
                        // Parameter 0 is the comparison operator applied below.
                        var operation1 = (DataFilterLogic)conditionParameters[0];
                        double valueToCompareWith;

                        if (conditionParameters.Length > 2) // method with rpn calculation - [current_subject,calculated_value,operator_type,operator_value,2]
                        {
                            // Parameter 1 is the price group. The two master groups take the
                            // detail's own PriceOut or PriceIn; any other group reads the cached
                            // item's price, or 0 when the item is not in the cache.
                            priceGroup = (PriceGroup)conditionParameters[1];
                            double groupPrice;
                            if (priceGroup == PriceGroup.MasterSalePrice)
                                groupPrice = operationDetail.PriceOut;
                            else if (priceGroup == PriceGroup.MasterPurchasingPrice)
                                groupPrice = operationDetail.PriceIn;
                            else
                                groupPrice = Item.Cache.GetById(operationDetail.ItemId)?.GetPriceGroupPrice(priceGroup) ?? 0;

                            try
                            {
                                // Combines the group price with the operator in parameter 2 and
                                // the number in parameter 3. Any failure is logged, and the
                                // comparison then runs against 0.
                                valueToCompareWith = RPNCalculator.EvaluateExpression(new Operand(groupPrice), new Operator((OperatorType)conditionParameters[2]), new Operand((double)conditionParameters[3]));
                            }
                            catch (Exception e)
                            {
                                ErrorHandling.LogException(e);
                                valueToCompareWith = 0;
                            }
                        }
                        else // else just fill constant user defined value - [current_subject,calculated_value,2]
                        {
                            valueToCompareWith = (double)conditionParameters[1];
                        }

                        // The detail's PriceOut is always the value compared, whichever price
                        // group supplied the reference.
                        var checkValue = operationDetail.PriceOut;

                        bool conditionSatisfied;
                        switch (operation1)
                        {
                            case DataFilterLogic.Equal:
                                conditionSatisfied = checkValue.IsEqualTo(valueToCompareWith); break;
                            case DataFilterLogic.Greater:
                                conditionSatisfied = checkValue > valueToCompareWith; break;
                            case DataFilterLogic.GreaterOrEqual:
                                conditionSatisfied = checkValue >= valueToCompareWith; break;
                            case DataFilterLogic.Less:
                                conditionSatisfied = checkValue < valueToCompareWith; break;
                            case DataFilterLogic.LessOrEqual:
                                conditionSatisfied = checkValue <= valueToCompareWith; break;
                            case DataFilterLogic.NotEqual:
                                conditionSatisfied = !checkValue.IsEqualTo(valueToCompareWith); break;
                            default:
                                // An operator outside these six throws instead of returning false.
                                throw new ArgumentOutOfRangeException();
                        }

                        return conditionSatisfied == !isNegated; //negation/XOR logic; condition_not_satisfied == in_negation => force continue
                    }

                default:
                    return true; // mormálně ostatní (správně aktivní) pravidla operaci aplikují
            }
        }

        /// <summary>
        /// Reads a string of flags in which position 0 is Monday and the last position is Sunday.
        /// DayOfWeek numbers Sunday as 0, hence i + 1 for the others. Example: "1000001" gives
        /// Monday and Sunday.
        /// </summary>
        private List<DayOfWeek> GetWeekDays()
        {
            var active = PriceRule.GetStringValue(valueText, '=');
            var weekDays = new List<DayOfWeek>(active.Length);
            for (var i = 0; i < active.Length; i++)
            {
                if (active[i] != '1') continue;

                if (i == active.Length - 1)
                    weekDays.Add(DayOfWeek.Sunday);
                else
                    weekDays.Add((DayOfWeek)(i + 1));
            }

            return weekDays;
        }

        /// <summary>
        /// Text starting with "tag:" is split on '|', and each piece that parses as a number
        /// becomes an id; other pieces are skipped. Otherwise the text is read as flags, where
        /// position i gives id i + 1, except position 4, which gives -2. Example: "10001" gives 1
        /// and -2.
        /// </summary>
        private List<long> ParsePartnerTypes()
        {
            var ids = new List<long>();
            var active = PriceRule.GetStringValue(valueText, '=');

            if (active.StartsWith(@"tag:"))
            {
                var values = active.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var v in values)
                {
                    if (long.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out long id))
                        ids.Add(id);
                }
            }
            else
            {
                for (var i = 0; i < active.Length; i++)
                {
                    if (active[i] != '1') continue;

                    if (i == 4)
                        ids.Add(-2);
                    else
                        ids.Add(i + 1);
                }
            }

            return ids;
        }

        /// <summary>
        /// The first part is the lower limit and the second the upper limit; a missing part becomes
        /// MinValue or MaxValue. A part that is present but fails to parse leaves the limit at 0.
        /// </summary>
        private static void ParseNumericRange(string definition, ConditionType conditionType, out double valueFrom, out double valueTo)
        {
            ParseConditionParts(definition, conditionType, out var actual, out var wanted, out _, out _);

            if (actual != null)
                _ = double.TryParse(actual, NumberStyles.Any, CultureInfo.InvariantCulture, out valueFrom);
            else
                valueFrom = double.MinValue;

            if (wanted != null)
                _ = double.TryParse(wanted, NumberStyles.Any, CultureInfo.InvariantCulture, out valueTo);
            else
                valueTo = double.MaxValue;
        }

        /// <summary>
        /// Dates are read as yyyy-MM-dd with HH:mm times in local time. If the third part names a
        /// DateRanges value other than Custom, ignoring case, FilterDateRange supplies both limits
        /// and replaces any parsed dates. Otherwise dateRangeDays is Custom.
        /// </summary>
        private static void ParseDateRange(string definition, ConditionType conditionType, out DateTime lowerLimit, out DateTime upperLimit, out DateRanges dateRangeDays)
        {
            ParseConditionParts(definition, conditionType, out var actual, out var wanted, out var predefinedDateRange, out _);

            var dtFormatInfo = new DateTimeFormatInfo()
            {
                ShortDatePattern = @"yyyy-MM-dd",
                ShortTimePattern = @"HH:mm",
            };

            if (actual != null)
                _ = DateTime.TryParse(actual, dtFormatInfo, DateTimeStyles.AssumeLocal, out lowerLimit);
            else
                lowerLimit = DateTime.MinValue;

            if (wanted != null)
                _ = DateTime.TryParse(wanted, dtFormatInfo, DateTimeStyles.AssumeLocal, out upperLimit);
            else
                upperLimit = DateTime.MaxValue;

            if (predefinedDateRange != null && Enum.TryParse(predefinedDateRange, true, out dateRangeDays) && dateRangeDays != DateRanges.Custom)
            {
                var filter = new FilterDateRange(false, false, DataFilterLabel.OperationDate);
                filter.SetDateRange(dateRangeDays);
                lowerLimit = filter.FromDate;
                upperLimit = filter.ToDate;
            }
            else
                dateRangeDays = DateRanges.Custom;
        }

        /// <summary>
        /// Leading '!' characters set negation. Parts that are empty or only whitespace stay null,
        /// and the others are trimmed. Example: "!Discount = 5|10" gives negation true, actual "5",
        /// wanted "10" and userInput null.
        /// </summary>
        private static void ParseConditionParts(string definition, ConditionType conditionType, out string actual, out string wanted, out string userInput, out bool negation)
        {
            actual = null;
            wanted = null;
            userInput = null;
            negation = false;

            // The condition type's name is inserted into the pattern, which reads the value text
            // "Type = from|to|range" that SetValues writes; an empty part is a missing limit.
            var matches = Regex.Matches(definition,
                string.Format(@"^([\!]+|)\s*{0}\s*=([^|]*)\|?([^|]*)\|?([^|]*)", conditionType));

            // The pattern is anchored with ^ and Multiline is not set, so there is at most one
            // match, taken from the start of the text.
            foreach (Match match in matches)
            {
                if (!match.Success) continue;
                if (!string.IsNullOrWhiteSpace(match.Groups[1].Value))
                    negation = true;
                if (!string.IsNullOrWhiteSpace(match.Groups[2].Value))
                    actual = match.Groups[2].Value.Trim();
                if (!string.IsNullOrWhiteSpace(match.Groups[3].Value))
                    wanted = match.Groups[3].Value.Trim();
                if (!string.IsNullOrWhiteSpace(match.Groups[4].Value))
                    userInput = match.Groups[4].Value.Trim();
            }
        }
    }
}
