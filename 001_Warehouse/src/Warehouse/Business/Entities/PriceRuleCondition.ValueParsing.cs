/*
 * Turns a condition's raw value text into a typed parameter array chosen by the condition type,
 * and derives the range flags and the disabled state from it. SetConditionValue stores the text in
 * valueText and clears the flags and conditionParameters. It then parses the text through
 * PriceRule helpers, ParseDateRange, ParseNumericRange or regular expressions, or assigns fixed
 * values. The array's shape differs per type, so callers must know the type before indexing it.
 * conditionType must be set before the text, and re-setting identical text returns early without
 * reparsing even if conditionType has changed since.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
  public partial class PriceRuleCondition
  {
    // set condition string and convert it to condition parameters
    private void SetConditionValue(string json)
    {
      // setting unchanged value will not execute the params conversion
      if (valueText == json) { return; } // compare strings with ==

      // Cleared on every new text, so a type without ranges never keeps flags left by a previous
      // value.
      hasRange = false;
      hasMinimum = false;
      hasMaximum = false;

      valueText = json;
      // Every early exit below leaves this null, so the final check marks the condition disabled
      // whenever the text cannot be parsed.
      conditionParameters = null; // mark condition values as not set

      Match m; // regex helper
      DateTime startDate, endDate;
      DateRanges dateRange;
      double min, max;
      switch (conditionType)
      {
        // single ID condition
        case ConditionType.Partner:
        case ConditionType.PartnerTag:
        case ConditionType.Object:
        case ConditionType.ObjectTag:
        case ConditionType.SourceObject:
        case ConditionType.SourceObjectTag:
        case ConditionType.TargetObject:
        case ConditionType.TargetObjectTag:
        case ConditionType.User:
        case ConditionType.UserTag:
        case ConditionType.LoggedInUser:
        case ConditionType.LoggedInUserTag:
        case ConditionType.Good:
        case ConditionType.GoodsTag:
        case ConditionType.ContainsGood:
        case ConditionType.ContainsGTag:
        case ConditionType.Workstation:
        case ConditionType.TargetOperationType:
        case ConditionType.OperationStatus:
          // Whatever PriceRule.GetLongValues returns becomes the parameter array as-is; one entry
          // per ID parsed from the text.
          conditionParameters = PriceRule.GetLongValues(valueText);
          break;

        // single string condition
        case ConditionType.PartnerGroup:
        case ConditionType.ObjectGroup:
        case ConditionType.SourceObjectGroup:
        case ConditionType.TargetObjectGroup:
        case ConditionType.UserGroup:
        case ConditionType.LoggedInUserGroup:
        case ConditionType.GoodGroup:
        case ConditionType.ContainsGGroup:
        case ConditionType.WorkstationGroup:
        case ConditionType.Event:
          // Same as the ID case, but entries stay strings.
          conditionParameters = PriceRule.GetStringValues(valueText);
          break;

        // date range condition
        // conditionValue{0} = start of range OR DateTime.MinValue
        // conditionValue{1} = end of range OR DateTime.MaxValue
        // conditionValue{2} = DateRanges value
        case ConditionType.Time:
        case ConditionType.Date:
        case ConditionType.TurnoverPeriod:
          ParseDateRange(valueText, conditionType, out startDate, out endDate,
                         out dateRange);
          conditionParameters = new object[] { startDate, endDate, dateRange };
          hasRange = true;
          // DateTime.MinValue and DateTime.MaxValue act as open-end markers, so a range with only
          // an end date gets hasMinimum false and hasMaximum true.
          hasMinimum = startDate != DateTime.MinValue;
          hasMaximum = endDate != DateTime.MaxValue;

          // turnover period condition is paired with a turnover sum condition
          if (conditionType == ConditionType.TurnoverPeriod)
          {
            // secondaryType is assigned only here and is not cleared at the top of the method.
            secondaryType = ConditionType.TurnoverSum;
          }
          break;

        // numeric range condition
        // conditionValue{0} = min OR null (no start)
        // conditionValue{1} = max OR null (no end)
        case ConditionType.DocumentSum:
        case ConditionType.TurnoverSum:
        case ConditionType.GoodQttySum:
        case ConditionType.PaymentSum:
        case ConditionType.UnpaidDocumentsSum:
        case ConditionType.Discount:
          // Open ends arrive as double.MinValue and double.MaxValue and are stored as null, e.g. a
          // parsed minimum of 100 with no maximum gives {100.0, null}.
          ParseNumericRange(valueText, conditionType, out min, out max);
          hasRange = true;
          hasMinimum = !Number.IsEqualTo(min, double.MinValue);
          hasMaximum = !Number.IsEqualTo(max, double.MaxValue);

          // turnover sum condition also carries the turnover period date range
          if (conditionType == ConditionType.TurnoverSum)
          {
            // The same text is parsed a second time as a TurnoverPeriod, giving the five-element
            // array {min, max, start, end, range} instead of two elements.
            ParseDateRange(valueText, ConditionType.TurnoverPeriod, out startDate, out endDate,
                           out dateRange);
            conditionParameters = new object[] { hasMinimum ? (object)min : null,
                                                 hasMaximum ? (object)max : null, startDate, endDate,
                                                 dateRange };
          }
          else
          {
            conditionParameters = new object[] { hasMinimum ? (object)min : null,
                                                 hasMaximum ? (object)max : null };
          }
          break;

        case ConditionType.Weekdays:
          // One element that wraps the whole GetWeekDays result.
          conditionParameters = new object[] { GetWeekDays() };
          break;

        case ConditionType.PaymentTypeUsed:
          // Each payment type is boxed so the result fits the object array.
          conditionParameters = GetPaymentTypesUsed()
                                .Cast<object>()
                                .ToArray();
          break;

        case ConditionType.DatabaseUpdated:
          // A fixed value; valueText plays no part.
          conditionParameters = new object[] { 30 };
          break;

        case ConditionType.PartnersBirthday:
          ParseNumericRange(valueText, conditionType, out min, out max);
          hasRange = true;
          hasMinimum = !Number.IsEqualTo(min, double.MinValue);
          hasMaximum = !Number.IsEqualTo(max, double.MaxValue);
          // Unlike the other numeric ranges, open ends become 0d rather than null, so this array
          // never holds a null and the final all-null check cannot disable it.
          conditionParameters = new object[] { hasMinimum ? (object)min : 0d, hasMaximum ? (object)max : 0d };
          break;

        case ConditionType.GoodsInPromotion:
        case ConditionType.ContainsGoodsInPromotion:
          // A fixed single string from StringTable, independent of valueText; the condition is
          // disabled only if that lookup yields null.
          conditionParameters = new object[] { StringTable.GetString2(-1981815957) };
          break;

        // sale price condition: filter logic, optional price group with operator, and value
        case ConditionType.SalePrice:
          // The fuller pattern, with named groups for logic, price group, operator and value, is
          // tried first; the simpler one below is used only when this one fails.
          m = Regex.Match(valueText, StringTable.GetString2(-1981815952));
          if (m.Success)
          {
            DataFilterLogic logic;
            string logicValue = m.Groups[StringTable.GetString2(-1981816038)].Value;
            // Any unrecognised logic token breaks out of the switch with conditionParameters still
            // null, so the condition ends up disabled.
            if (logicValue == StringTable.GetString2(-1981896031))
              logic = DataFilterLogic.IsLessThan;
            else if (logicValue == StringTable.GetString2(-1981815907))
              logic = DataFilterLogic.IsLessThanOrEqualTo;
            else if (logicValue == StringTable.GetString2(-1981896055))
              logic = DataFilterLogic.IsGreaterThan;
            else if (logicValue == StringTable.GetString2(-1981815936))
              logic = DataFilterLogic.IsGreaterThanOrEqualTo;
            else if (logicValue == StringTable.GetString2(-1981832540))
              logic = DataFilterLogic.IsEqualTo;
            else if (logicValue == StringTable.GetString2(-1981816593))
              logic = DataFilterLogic.IsNotEqualTo;
            else
              break;

            string priceGroupName = m.Groups[StringTable.GetString2(-1981816586)].Value;
            // Reverse lookup of the alias dictionary by value; a name with no match yields the
            // default of the key type rather than an error.
            var sourcePriceGroup = PriceRule.PriceGroupAliases
                                            .Where(x => x.Value == priceGroupName)
                                            .Select(x => x.Key)
                                            .FirstOrDefault();

            OperatorType sourcePriceOperator;
            // As with the logic token, an unknown operator breaks out and leaves the condition
            // disabled.
            string operatorValue = m.Groups[StringTable.GetString2(-1981816583)].Value;
            if (operatorValue == StringTable.GetString2(-1981921663))
              sourcePriceOperator = OperatorType.Plus;
            else if (operatorValue == StringTable.GetString2(-1981909794))
              sourcePriceOperator = OperatorType.Minus;
            else if (operatorValue == StringTable.GetString2(-1981826532))
              sourcePriceOperator = OperatorType.Multiply;
            else if (operatorValue == StringTable.GetString2(-1981915396))
              sourcePriceOperator = OperatorType.Divide;
            else
              break;

            // Order is {logic, price group, operator, value}. double.Parse uses the invariant
            // culture, so a '.' decimal separator is expected, and text it cannot parse throws
            // here instead of disabling the condition.
            conditionParameters = new object[]
            {
              logic,
              sourcePriceGroup,
              sourcePriceOperator,
              double.Parse(m.Groups[StringTable.GetString2(-1981816626)].Value, CultureInfo.InvariantCulture)
            };
          }
          else if ((m = Regex.Match(valueText, StringTable.GetString2(-1981816622)))
                   .Success)
          {
            // The simpler pattern carries only logic and value, producing a two-element array. It
            // maps the same logic tokens as the branch above.
            DataFilterLogic logic;
            string logicValue = m.Groups[StringTable.GetString2(-1981816038)].Value;
            if (logicValue == StringTable.GetString2(-1981896031))
              logic = DataFilterLogic.IsLessThan;
            else if (logicValue == StringTable.GetString2(-1981815907))
              logic = DataFilterLogic.IsLessThanOrEqualTo;
            else if (logicValue == StringTable.GetString2(-1981896055))
              logic = DataFilterLogic.IsGreaterThan;
            else if (logicValue == StringTable.GetString2(-1981815936))
              logic = DataFilterLogic.IsGreaterThanOrEqualTo;
            else if (logicValue == StringTable.GetString2(-1981832540))
              logic = DataFilterLogic.IsEqualTo;
            else if (logicValue == StringTable.GetString2(-1981816593))
              logic = DataFilterLogic.IsNotEqualTo;
            else
              break;

            conditionParameters = new object[]
            {
              logic,
              double.Parse(m.Groups[StringTable.GetString2(-1981816626)].Value, CultureInfo.InvariantCulture) // value is a number
            };
          }
          else
          {
            // Text matching neither pattern falls back to {IsGreaterThan, 0}, so this case stays
            // enabled, while the unknown-token breaks above leave it disabled.
            conditionParameters = new object[]
            {
              DataFilterLogic.IsGreaterThan,
              0d
            };
          }
          break;

        case ConditionType.RuleAppliedCount:
          // The string list is read by position: count, time distance, time unit and the
          // logged-in-user flag, then replaced by typed values.
          conditionParameters = PriceRule.GetStringValues(valueText);

          // Each TryParse that fails or is skipped leaves its default, so a list with only one
          // entry "5" gives {5, 0, default DateUnits, false}.
          var valueNo = 0;
          if (conditionParameters.Length > 0 && conditionParameters[0] != null)
          {
            int.TryParse(conditionParameters[0].ToString(), out valueNo);
          }
          var timeDistanceValue = 0;
          if (conditionParameters.Length > 1 && conditionParameters[1] != null)
          {
            int.TryParse(conditionParameters[1].ToString(), out timeDistanceValue);
          }
          var timeUnit = default(DateUnits);
          if (conditionParameters.Length > 2 && conditionParameters[2] != null)
          {
            // The unit name is matched ignoring case.
            Enum.TryParse<DateUnits>(conditionParameters[2].ToString(), true, out timeUnit);
          }
          var useLoggedInUser = false;
          if (conditionParameters.Length > 3 && conditionParameters[3] != null)
          {
            bool.TryParse(conditionParameters[3].ToString(), out useLoggedInUser);
          }
          // Always four non-null elements, so this case is never disabled by the check below.
          conditionParameters = new object[] { valueNo, timeDistanceValue, timeUnit, useLoggedInUser };
          break;
      }

      // All returns true on an empty array, so a text that parses to no values disables the
      // condition just as a null result does.
      isDisabled = conditionParameters == null || conditionParameters.All(v => v == null);
    }
  }
}
