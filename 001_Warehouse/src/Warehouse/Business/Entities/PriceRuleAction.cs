using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// What a price rule does when its conditions hold. In the rule formula an action is written
    /// as "Type = value|value|…" and the actions of a rule are joined by " and ", e.g.
    /// "Then (Discount = 10 and AddGood = 42|1)".
    /// </summary>
    public class PriceRuleAction
    {
        /// <summary>
        /// The kinds of actions. The formula names them, so the order does not matter.
        /// </summary>
        public enum ActionType
        {
            /// <summary>Stops the operation.</summary>
            Stop,
            /// <summary>Sends an e-mail: recipients, message.</summary>
            Email,
            /// <summary>Sends an e-mail to the partner of the operation: message.</summary>
            EmailPartner,
            /// <summary>Adds an item to the line: item id, quantity for each item of the line, price.</summary>
            AddGood,
            /// <summary>Adds an item to the operation: item id, quantity, price.</summary>
            AddGlobalGood,
            /// <summary>Sets the price of the line: price.</summary>
            Price,
            /// <summary>Sets the discount of the line: percent.</summary>
            Discount,
            /// <summary>Raises the discount of the line to at least: percent.</summary>
            IncreaseDiscountUpTo,
            /// <summary>Lowers the discount of the line to at most: percent.</summary>
            MaxDiscount,
            /// <summary>Sets the VAT group of the line: VAT group id.</summary>
            VATGroup,
            /// <summary>Adds a service charge line: item id, percent of the operation total.</summary>
            ServiceCharge,
            /// <summary>Pays the operation: payment type id, percent of the total (100 when not given).</summary>
            Payment,
            /// <summary>Asks for an advance payment from the partner: amount.</summary>
            AskAdvancePayment,
            /// <summary>Advance payments may not be used for the operation.</summary>
            DisableAdvancePayments,
            /// <summary>Missing items of the line are not produced automatically.</summary>
            DisableAutomaticProduction,
            /// <summary>The payment type offered first: payment type id.</summary>
            DefaultPaymentType,
            /// <summary>Sets the state of the operation: state number.</summary>
            OperationStatus,
            /// <summary>Goes on only when a user was impersonated for the rule, else stops.</summary>
            ImpersonateUserOrStop
        }

        private const string ActionSeparator = " and ";
        private const char ValueSeparator = '|';

        /// <summary>
        /// Raised by <see cref="ActionType.AskAdvancePayment"/>; the handler asks the user for the
        /// advance of the partner.
        /// </summary>
        public static event EventHandler<PriceRuleAskAdvanceEventArgs> AdvancePaymentAsked;

        private readonly ActionType type;
        private object[] values;

        public PriceRuleAction(ActionType type, params object[] values)
        {
            if (!Enum.IsDefined(typeof(ActionType), type))
                throw new ArgumentOutOfRangeException(nameof(type));

            this.type = type;
            SetValues(values);
        }

        public ActionType Type
        {
            get { return type; }
        }

        public object[] Values
        {
            get { return values; }
        }

        /// <summary>
        /// Sets the values; numbers are kept as numbers (ids as long, amounts as double), texts as
        /// texts. A value of the wrong kind throws <see cref="ArgumentOutOfRangeException"/>.
        /// </summary>
        private void SetValues(object[] newValues)
        {
            newValues = newValues ?? new object[0];
            var result = new object[newValues.Length];
            for (int i = 0; i < newValues.Length; i++)
            {
                object value = newValues[i];
                if (value == null || value is string s && s.Length == 0)
                {
                    result[i] = null;
                    continue;
                }

                try
                {
                    switch (GetValueKind(type, i))
                    {
                        case ValueKind.Id:
                            result[i] = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                            break;
                        case ValueKind.Number:
                            result[i] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                            break;
                        default:
                            result[i] = Convert.ToString(value, CultureInfo.InvariantCulture);
                            break;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    throw new ArgumentOutOfRangeException(nameof(values), value, ex.Message);
                }
            }

            values = result;
        }

        private enum ValueKind
        {
            Id,
            Number,
            Text
        }

        private static ValueKind GetValueKind(ActionType actionType, int index)
        {
            switch (actionType)
            {
                case ActionType.Email:
                case ActionType.EmailPartner:
                    return ValueKind.Text;
                case ActionType.AddGood:
                case ActionType.AddGlobalGood:
                case ActionType.ServiceCharge:
                case ActionType.Payment:
                    return index == 0 ? ValueKind.Id : ValueKind.Number;
                case ActionType.VATGroup:
                case ActionType.DefaultPaymentType:
                case ActionType.OperationStatus:
                    return ValueKind.Id;
                default:
                    return ValueKind.Number;
            }
        }

        private long GetId(int index)
        {
            return values.Length > index && values[index] != null ? Convert.ToInt64(values[index], CultureInfo.InvariantCulture) : -1;
        }

        private double? GetNumber(int index)
        {
            return values.Length > index && values[index] != null ? Convert.ToDouble(values[index], CultureInfo.InvariantCulture) : (double?)null;
        }

        private string GetText(int index)
        {
            return values.Length > index ? values[index] as string : null;
        }

        #region Formula

        /// <summary>
        /// The formula of one action: "Type = value|value".
        /// </summary>
        public string Formula
        {
            get
            {
                return type + " = " + string.Join(ValueSeparator.ToString(), values.Select(FormatValue));
            }
        }

        private static string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;

            // The separators of the formula cannot be kept inside a text value.
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace(ValueSeparator, ' ').Replace(')', ' ');
        }

        /// <summary>
        /// The formula of the actions of a rule, to be put in "Then (…)".
        /// </summary>
        public static string GetActionsFormula(IEnumerable<PriceRuleAction> actions)
        {
            return string.Join(ActionSeparator, actions.Select(a => a.Formula));
        }

        /// <summary>
        /// Reads the actions of "Then (…)" (an "Else (…)" part is ignored) into <paramref name="actions"/>.
        /// False when an action cannot be read.
        /// </summary>
        public static bool Parse(string expression, List<PriceRuleAction> actions)
        {
            if (expression == null)
                return false;

            Match match = Regex.Match(expression, @"^\s*Then \((?<ACTIONS>.*?)\)(\s*Else \(.*\))?\s*$");
            string body = match.Success ? match.Groups["ACTIONS"].Value : expression;

            foreach (string part in body.Split(new[] { ActionSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                string name = (equals >= 0 ? part.Substring(0, equals) : part).Trim();
                if (!Enum.TryParse(name, true, out ActionType actionType) || !Enum.IsDefined(typeof(ActionType), actionType))
                    return false;

                object[] actionValues = equals >= 0
                    ? PriceRule.GetStringValue(part).Split(ValueSeparator).Cast<object>().ToArray()
                    : new object[0];
                if (actionValues.Length == 1 && string.IsNullOrEmpty((string)actionValues[0]))
                    actionValues = new object[0];

                try
                {
                    actions.Add(new PriceRuleAction(actionType, actionValues));
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            string valuesText = string.Join(", ", values.Where(v => v != null).Select(v => Convert.ToString(v, CultureInfo.CurrentCulture)));
            return valuesText.Length > 0
                ? string.Format("{0}: {1}", Translator.GetString(type.ToString()), valuesText)
                : Translator.GetString(type.ToString());
        }

        #endregion

        #region Comparison

        public PriceRuleAction Clone()
        {
            return new PriceRuleAction(type, (object[])values.Clone());
        }

        /// <summary>
        /// True when both actions are of the same type and, unless <paramref name="ignoreValues"/>,
        /// have the same values.
        /// </summary>
        public bool IsEqual(PriceRuleAction other, bool ignoreValues)
        {
            if (ReferenceEquals(other, null) || other.type != type)
                return false;

            if (ignoreValues)
                return true;

            return values.Length == other.values.Length && values.Zip(other.values, Equals).All(e => e);
        }

        #endregion

        #region Apply

        /// <summary>
        /// Applies an action that works on the whole operation.
        /// </summary>
        public PriceRule.Result Apply(PriceRule rule, Operation operation)
        {
            switch (type)
            {
                case ActionType.Stop:
                    ShowMessage(rule);
                    return PriceRule.Result.StopOperation;

                case ActionType.ImpersonateUserOrStop:
                    return rule.ImpersonatedUserId.HasValue ? PriceRule.Result.Success : PriceRule.Result.StopOperation;

                case ActionType.Email:
                    SendEmail(rule, GetText(0), GetText(1));
                    return PriceRule.Result.Success;

                case ActionType.EmailPartner:
                    SendEmail(rule, Partner.Cache.GetById(operation.PartnerId)?.Email, GetText(0));
                    return PriceRule.Result.Success;

                case ActionType.AddGlobalGood:
                    return AddItem(operation, GetId(0), GetNumber(1) ?? 1, GetNumber(2), PriceRule.AppliedActions.PromotionalItem);

                case ActionType.ServiceCharge:
                    return AddServiceCharge(operation);

                case ActionType.Payment:
                    return AddPayment(operation);

                case ActionType.AskAdvancePayment:
                    AdvancePaymentAsked?.Invoke(rule, new PriceRuleAskAdvanceEventArgs(operation.PartnerId, GetNumber(0) ?? 0));
                    return PriceRule.Result.Success;

                case ActionType.OperationStatus:
                    operation.SetPropertyValue(SysProp.IntOperationState, GetId(0));
                    return PriceRule.Result.Success;

                default:
                    // The line actions have nothing to do on the whole operation; the flags
                    // (default payment type, disabled advances or production) are read where needed.
                    return PriceRule.Result.Success;
            }
        }

        /// <summary>
        /// Applies an action to one line of the operation.
        /// </summary>
        public PriceRule.Result Apply<T>(PriceRule rule, OperationDetail detail, Operation operation, long locationId) where T : OperationDetail, new()
        {
            double? number = GetNumber(0);
            switch (type)
            {
                case ActionType.Price:
                    if (number == null)
                        return PriceRule.Result.Success;

                    if (operation.GetUsePriceIn())
                        detail.OriginalPriceInEvaluate(number.Value, operation);
                    else
                        detail.OriginalPriceOutEvaluate(number.Value);
                    detail.AppliedPriceRules |= PriceRule.AppliedActions.PriceChanged;
                    return PriceRule.Result.Success;

                case ActionType.Discount:
                    if (number == null)
                        return PriceRule.Result.Success;

                    detail.Discount = Math.Max(0, Math.Min(100, number.Value));
                    detail.AppliedPriceRules |= PriceRule.AppliedActions.DiscountChanged;
                    return PriceRule.Result.Success;

                case ActionType.IncreaseDiscountUpTo:
                    if (number != null && detail.Discount < number.Value)
                    {
                        detail.Discount = Math.Min(100, number.Value);
                        detail.AppliedPriceRules |= PriceRule.AppliedActions.DiscountChanged;
                    }
                    return PriceRule.Result.Success;

                case ActionType.MaxDiscount:
                    if (number != null && detail.Discount > number.Value)
                    {
                        detail.Discount = Math.Max(0, number.Value);
                        detail.AppliedPriceRules |= PriceRule.AppliedActions.MaxDiscountChanged;
                    }
                    return PriceRule.Result.Success;

                case ActionType.VATGroup:
                    long vatGroupId = GetId(0);
                    if (vatGroupId > 0 && VATGroup.Cache.GetById(vatGroupId) != null)
                    {
                        detail.VatGroupId = vatGroupId;
                        detail.AppliedPriceRules |= PriceRule.AppliedActions.VATGroupChanged;
                    }
                    return PriceRule.Result.Success;

                case ActionType.AddGood:
                    detail.AppliedPriceRules |= PriceRule.AppliedActions.PromotionalItemSource;
                    return AddItem(operation, GetId(0), (GetNumber(1) ?? 1) * detail.Quantity, GetNumber(2), PriceRule.AppliedActions.PromotionalItem);

                default:
                    return Apply(rule, operation);
            }
        }

        private static void ShowMessage(PriceRule rule)
        {
            BusinessDomain.OnPriceRuleMessage(new MessageEventArgs(
                string.Format(Translator.GetString("The price rule \"{0}\" stopped the operation."), rule.Name), ErrorSeverity.Warning));
        }

        private static void SendEmail(PriceRule rule, string recipients, string message)
        {
            if (string.IsNullOrWhiteSpace(recipients))
                return;

            EmailServer.SendEmailAsync(recipients, rule.Name, message ?? string.Empty, false);
        }

        /// <summary>
        /// Adds a new line to the operation through its own AddNewDetail, so the line has the detail
        /// type of the operation.
        /// </summary>
        private static OperationDetail AddNewDetail(Operation operation)
        {
            MethodInfo addNewDetail = operation.GetType().GetMethod("AddNewDetail", BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            return addNewDetail?.Invoke(operation, null) as OperationDetail;
        }

        private static PriceRule.Result AddItem(Operation operation, long itemId, double quantity, double? price, PriceRule.AppliedActions flag)
        {
            Item item = itemId > 0 ? Item.Cache.GetById(itemId) : null;
            if (item == null || quantity <= 0)
                return PriceRule.Result.NoRulesApplied;

            OperationDetail line = AddNewDetail(operation);
            if (line == null)
                return PriceRule.Result.NoRulesApplied;

            line.ItemEvaluate(new ItemEvaluateArgs { Item = item, PriceGroup = operation.GetPriceGroup(), LocationId = operation.LocationId, UpdatePrice = true });
            line.Quantity = quantity;
            if (price.HasValue)
            {
                if (operation.GetUsePriceIn())
                    line.OriginalPriceInEvaluate(price.Value, operation);
                else
                    line.OriginalPriceOutEvaluate(price.Value);
            }
            line.AppliedPriceRules |= flag;
            return PriceRule.Result.Success;
        }

        private PriceRule.Result AddServiceCharge(Operation operation)
        {
            long itemId = GetId(0);
            double percent = GetNumber(1) ?? 0;
            Item item = itemId > 0 ? Item.Cache.GetById(itemId) : null;
            if (item == null || percent <= 0)
                return PriceRule.Result.NoRulesApplied;

            // The charge is taken from the lines that are not charges themselves.
            double total = operation.DetailsBase
                .Where(d => (d.AppliedPriceRules & PriceRule.AppliedActions.ServiceChargeItem) == 0)
                .Sum(d => d.Total);
            double price = Currency.Round(total * percent / 100, PriceType.Sale);

            OperationDetail line = operation.DetailsBase.FirstOrDefault(d => d.ItemId == itemId && (d.AppliedPriceRules & PriceRule.AppliedActions.ServiceChargeItem) != 0);
            if (line == null)
            {
                line = AddNewDetail(operation);
                if (line == null)
                    return PriceRule.Result.NoRulesApplied;

                line.ItemEvaluate(new ItemEvaluateArgs { Item = item, PriceGroup = operation.GetPriceGroup(), LocationId = operation.LocationId, UpdatePrice = true });
                line.Quantity = 1;
                line.AppliedPriceRules |= PriceRule.AppliedActions.ServiceChargeItem;
            }

            line.OriginalPriceOutEvaluate(price);
            return PriceRule.Result.Success;
        }

        private PriceRule.Result AddPayment(Operation operation)
        {
            long paymentTypeId = GetId(0);
            if (paymentTypeId <= 0 || PaymentType.Cache.GetById(paymentTypeId) == null)
                return PriceRule.Result.NoRulesApplied;

            double percent = GetNumber(1) ?? 100;
            double amount = Currency.Round(operation.TotalPlusVAT * percent / 100, operation.TotalsPriceType);
            if (amount <= 0)
                return PriceRule.Result.Success;

            var payment = new Payment(operation, paymentTypeId, PaymentMode.Paid) { Quantity = amount };
            payment.CommitChanges(true);
            operation.Payments.Add(payment);
            return PriceRule.Result.Success;
        }

        #endregion
    }
}
