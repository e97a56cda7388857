using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The state of a condition and its formula. A condition is written "Type = value|value|…"
    /// (the text the parsing in SetConditionValue reads), led by "!" when it is negated; the
    /// conditions of a rule are joined by " and " inside "If (…)", an exception condition led by
    /// "Except ".
    /// </summary>
    public partial class PriceRuleCondition
    {
        private const string ConditionSeparator = " and ";
        private const string ExceptionPrefix = "Except ";
        private const string NegationPrefix = "!";
        private const char ValueSeparator = '|';

        private ConditionType conditionType;
        /// <summary>
        /// The condition type paired with this one (a turnover period goes with a turnover sum).
        /// </summary>
        private ConditionType? secondaryType;
        /// <summary>
        /// The value text, "Type = value|value".
        /// </summary>
        private string valueText;
        private object[] conditionParameters;
        private string formula;
        private bool isNegated;
        private bool isException;
        private bool isDisabled;
        private bool hasRange;
        private bool hasMinimum;
        private bool hasMaximum;

        public PriceRuleCondition(ConditionType type, object[] values, bool isException)
        {
            conditionType = type;
            this.isException = isException;
            SetValues(values);
        }

        /// <summary>
        /// A condition from its formula ("Type = value|value", led by "!" when negated).
        /// </summary>
        public PriceRuleCondition(ConditionType type, string formula, bool isException)
        {
            conditionType = type;
            this.isException = isException;
            SetFormula(formula ?? string.Empty);
        }

        #region Properties

        public ConditionType Type
        {
            get { return conditionType; }
        }

        /// <summary>
        /// True for a condition under which the rule is not applied even when the others hold.
        /// </summary>
        public bool IsException
        {
            get { return isException; }
        }

        public string Formula
        {
            get { return formula; }
        }

        /// <summary>
        /// The type compared by IsEqual.
        /// </summary>
        private ConditionType EqualityType
        {
            get { return conditionType; }
        }

        /// <summary>
        /// The values compared by IsEqual.
        /// </summary>
        private object[] EqualityValues
        {
            get { return conditionParameters ?? new object[0]; }
        }

        /// <summary>
        /// The exception flag compared by IsEqual.
        /// </summary>
        private bool EqualityIsException
        {
            get { return isException; }
        }

        #endregion

        public PriceRuleCondition SetIsException(bool value)
        {
            isException = value;
            return this;
        }

        /// <summary>
        /// Sets the values of the condition; the negation is kept.
        /// </summary>
        public void SetValues(params object[] values)
        {
            string valueText = conditionType + " = " + string.Join(ValueSeparator.ToString(), (values ?? new object[0]).Select(FormatValue));
            formula = (isNegated ? NegationPrefix : string.Empty) + valueText;
            SetConditionValue(valueText);
        }

        private void SetFormula(string text)
        {
            text = text.Trim();
            isNegated = text.StartsWith(NegationPrefix, StringComparison.Ordinal);
            string valueText = isNegated ? text.Substring(NegationPrefix.Length).Trim() : text;
            formula = (isNegated ? NegationPrefix : string.Empty) + valueText;
            SetConditionValue(valueText);
        }

        private static string FormatValue(object value)
        {
            string text;
            switch (value)
            {
                case null:
                    return string.Empty;
                case DateTime date:
                    text = date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    break;
                case bool flag:
                    text = flag ? "true" : "false";
                    break;
                case Enum e:
                    text = e.ToString();
                    break;
                case IIdentifiableEntity entity:
                    text = entity.Id.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }

            // The separators of the formula cannot be kept inside a value.
            return text.Replace(ValueSeparator, ' ').Replace(")", string.Empty);
        }

        /// <summary>
        /// The payment types (ids) a PaymentTypeUsed condition names.
        /// </summary>
        private IEnumerable<long> GetPaymentTypesUsed()
        {
            return PriceRule.GetLongValues(valueText).Cast<long>();
        }

        #region Formula of a rule

        /// <summary>
        /// The formula of the conditions of a rule, to be put in "If (…)".
        /// </summary>
        public static string GetFormula(IEnumerable<PriceRuleCondition> conditions)
        {
            return string.Join(ConditionSeparator, conditions.Select(c => (c.isException ? ExceptionPrefix : string.Empty) + c.formula));
        }

        /// <summary>
        /// Reads the conditions of "If (…)" into <paramref name="conditions"/>. False when a condition
        /// names no known type.
        /// </summary>
        public static bool Parse(string expression, List<PriceRuleCondition> conditions)
        {
            if (expression == null)
                return false;

            Match match = Regex.Match(expression, @"^\s*If \((?<CONDITIONS>.*)\)\s*$");
            string body = match.Success ? match.Groups["CONDITIONS"].Value : expression;

            foreach (string part in body.Split(new[] { ConditionSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string text = part.Trim();
                bool exception = text.StartsWith(ExceptionPrefix, StringComparison.Ordinal);
                if (exception)
                    text = text.Substring(ExceptionPrefix.Length).Trim();

                string typeText = text.StartsWith(NegationPrefix, StringComparison.Ordinal) ? text.Substring(NegationPrefix.Length) : text;
                int equals = typeText.IndexOf('=');
                string name = (equals >= 0 ? typeText.Substring(0, equals) : typeText).Trim();
                if (!Enum.TryParse(name, true, out ConditionType type) || !Enum.IsDefined(typeof(ConditionType), type))
                    return false;

                conditions.Add(new PriceRuleCondition(type, text, exception));
            }

            return true;
        }

        #endregion

        #region Names

        /// <summary>
        /// The shown name of a condition type, its words translated ("PartnerTag" → "Partner Tag").
        /// </summary>
        public static string TypeToString(ConditionType type)
        {
            string name = type.ToString();
            var words = new StringBuilder(name.Length + 8);
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                    words.Append(' ');
                words.Append(name[i]);
            }

            return Translator.GetString(words.ToString());
        }

        private static Dictionary<ConditionType, string> allMissingErrors;

        /// <summary>
        /// For each condition type, the text shown when the condition names values that are not found
        /// (for example a deleted partner).
        /// </summary>
        private static Dictionary<ConditionType, string> AllMissingErrors
        {
            get
            {
                return allMissingErrors ?? (allMissingErrors = Enum.GetValues(typeof(ConditionType)).Cast<ConditionType>()
                    .ToDictionary(t => t, t => Translator.GetString("the values of the condition were not found")));
            }
        }

        public override string ToString()
        {
            return ToMarkupString(null);
        }

        #endregion
    }
}
