/*
 * Holds a rule that, when all of its conditions hold, assigns a payment account and an optional
 * turnover type to payments of selected operation types. The rule is stored as a single Formula
 * string of the form "conditions and operations=list => accountId|turnoverId". ParseFormula
 * rebuilds the conditions, operations and ids from that string after loading (GetAll, GetById),
 * and CommitChanges writes the string back before saving. A formula longer than 1000 characters is
 * kept in a CustomConfig record keyed by the rule id. ApplyForPayment picks a matching enabled
 * rule from the shared cache and copies its ids onto a payment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

using Encoding = System.Text.Encoding;

namespace Warehouse.Business.Entities
{
	public partial class PaymentAccountRule : IStrongEntity, ICloneable
	{
		#region Nested types

		// ReSharper disable once InconsistentNaming
		public enum ErrorCodes { NameEmpty, NoConditions, InvalidPaymentAccount, NoOperations }

		#endregion

		#region Private data

		private long m_Id;
		private string m_Name;
		/// <summary>
		/// Holds the formula text whenever it is too long for the 1000-character Formula column, so
		/// it must be looked up before parsing.
		/// </summary>
		private CustomConfig m_FormulaConfig;
		private string m_Formula;
		/// <summary>
		/// Kept in step with m_Enabled by both property setters: 0 means disabled, any other value
		/// means enabled.
		/// </summary>
		private int m_EnabledDB;
		private bool m_Enabled;
		private int m_Priority;
		private readonly List<PriceRuleCondition> m_Conditions = new List<PriceRuleCondition>();
		/// <summary>
		/// The id is the value that is persisted and compared; m_PaymentAccount is only a cached
		/// lookup for it.
		/// </summary>
		private long m_PaymentAccountId;
		private PaymentAccount m_PaymentAccount;
		/// <summary>
		/// A null id means payments keep their current turnover type.
		/// </summary>
		private long? m_TurnoverTypeId;
		private TurnoverType m_TurnoverType;
		private readonly List<OperationType> m_Operations = new List<OperationType>();

		#endregion

		#region Ctors

		/// <summary>
		/// The field starts false, so this assignment also sets m_EnabledDB to -1.
		/// </summary>
		public PaymentAccountRule()
		{
			Enabled = true;
		}

		#endregion

		#region Static properties

		private static readonly CachePaymentAccountRulesCollection m_Cache = new CachePaymentAccountRulesCollection();

		#endregion

		#region Instance properties

		[DbColumn(DataField.PriceRuleId)]
		public long Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		[DbColumn(DataField.PriceRuleName, 255)]
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// Private get/set method pair around the overflow config, used by ParseFormula and
		/// CommitChanges.
		/// </summary>
		private CustomConfig FormulaConfig()
		{
			return m_FormulaConfig;
		}

		private void FormulaConfig(CustomConfig config)
		{
			m_FormulaConfig = config;
		}

		[DbColumn(DataField.PriceRuleExpression, 1000)]
		public string Formula
		{
			get { return m_Formula; }
			set { m_Formula = value; }
		}

		[DbColumn(DataField.PriceRuleEnabled)]
		public int EnabledDB
		{
			get
			{
				return m_EnabledDB;
			}
			set
			{
				// The value is only stored when it changes; for example, 5 gives Enabled true
				// while EnabledDB keeps 5.
				if (m_EnabledDB != value)
				{
					m_EnabledDB = value;
					m_Enabled = value != 0;
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					// True is stored as -1 and false as 0.
					m_EnabledDB = value ? -1 : 0;
				}
			}
		}

		[DbColumn(DataField.PriceRuleValue)]
		public int Priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}

		public List<PriceRuleCondition> Conditions => m_Conditions;

		[Newtonsoft.Json.JsonIgnore]
		public PaymentAccount PaymentAccount
		{
			get
			{
				// The cached object is refetched when the id has changed, such as after
				// ParseFormula sets a new m_PaymentAccountId.
				if (m_PaymentAccount == null || m_PaymentAccount.Id != m_PaymentAccountId)
				{
					m_PaymentAccount = PaymentAccount.Cache.GetById(m_PaymentAccountId);
				}
				return m_PaymentAccount;
			}
			set
			{
				m_PaymentAccount = value;
				// Setting null records -1 as the id.
				m_PaymentAccountId = value?.Id ?? -1;
			}
		}

		[Newtonsoft.Json.JsonIgnore]
		public TurnoverType TurnoverType
		{
			get
			{
				// A null id always yields null without a cache lookup.
				if (m_TurnoverType == null || m_TurnoverType.Id != m_TurnoverTypeId)
					m_TurnoverType = m_TurnoverTypeId != null ? TurnoverType.Cache.GetById(m_TurnoverTypeId.Value) : null;
				return m_TurnoverType; 
			}
			set 
			{
				m_TurnoverType = value;
				m_TurnoverTypeId = value?.Id;
			}
		}

		public List<OperationType> Operations => m_Operations;

		private bool HasDocumentSumCondition()
		{
			// True when any condition is of the DocumentSum type.
			return m_Conditions.Any(a => a.Type == PriceRuleCondition.ConditionType.DocumentSum);
		}

		#endregion

		#region Static properties

		public static CachePaymentAccountRulesCollection Cache => m_Cache;

		#endregion

		#region Public methods

		public override string ToString()
		{
			var sb = new StringBuilder();
			// The first condition uses the "and" predicate template, and the rest use the plain
			// one; with no conditions, the "If" block is left out.
			if (m_Conditions.Count > 0)
			{
				sb.AppendLine(Translator.GetString("If"));
				sb.AppendLine(string.Format(Translator.GetString("formula_predicate_and_logic", "<"), m_Conditions[0]));
				for (int i = 1; i < m_Conditions.Count; i++)
				{
					sb.AppendLine(string.Format(Translator.GetString("formula_predicate"), m_Conditions[i]));
				}
			}
			// Without a turnover type, the translated "as_is" text is shown.
			sb.AppendFormat("{0}{1}{2}({3}) {4} ({5})", Translator.GetString("and"), Environment.NewLine, Translator.GetString("assign"), PaymentAccount?.Name, Translator.GetString("to"), TurnoverType?.Name ?? Translator.GetString("as_is"));
			sb.AppendFormat("{0} {1} {2}", 
				Translator.GetString("for"), 
				Environment.NewLine, 
				string.Join(Environment.NewLine, m_Operations.Select(Translator.GetOperationTypeGlobalName)));
			return sb.ToString();
		}

		public bool ParseFormula()
		{
			// The marker means the real text lives in the config record with category
			// "PaymentAccountRules" and key Id; the method fails if no record exists.
			if (Formula == FormulaStoredInConfig)
			{
				if (FormulaConfig() == null)
				{
					FormulaConfig(CollectionHelpers.FirstItemOrDefault(CustomConfig.Get("PaymentAccountRules", string.Empty, Id.ToString(CultureInfo.InvariantCulture), string.Empty, null, null, false)));
				}
				if (FormulaConfig() == null)
				{
					return false;
				}
				Formula = Encoding.UTF8.GetString(FormulaConfig().Data);
			}
			// Example: "C and operations=1,2 => 5|3" splits into "C and operations=1,2" and "5|3";
			// any other number of parts fails.
			var parts = Formula.Split(new[] { " => " }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 2) 
				return false;
			var leftPart = parts[0];
			// The left side splits at the last " and ", since the conditions are joined by " and "
			// too; the operation list is the remainder, starting with " and ".
			var idx = leftPart.LastIndexOf(" and ", StringComparison.Ordinal);
			if (idx < 0)
				return false;
			var conditionString = leftPart.Substring(0, idx);
			var operationsString = leftPart.Substring(idx);
			var rightPart = parts[1];

			// The condition list is rebuilt from scratch on each parse.
			m_Conditions.Clear();
			if (!PriceRuleCondition.Parse(conditionString, m_Conditions))
				return false;
			if (!ParseOperations(operationsString))
				return false;

			if (string.IsNullOrWhiteSpace(rightPart))
				return false;
			// "5|3" gives account 5 and turnover 3, while "5" gives account 5 and a null turnover.
			var assignParts = rightPart.Split('|');
			if (!long.TryParse(assignParts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out m_PaymentAccountId))
			{
				return false;
			}
			if (assignParts.Length > 1)
			{
				long value;
				if (!long.TryParse(assignParts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out value))
				{
					return false;
				}
				m_TurnoverTypeId = value;
			}
			else
			{
				m_TurnoverTypeId = null;
			}
			return true;
		}

		// ReSharper disable once InconsistentNaming
		public static object[] GetLongValues(string expression)
		{
			// Reads the text after the first '=', splits it on '|', and drops any piece that does
			// not parse; "x=1|a|3" gives the boxed longs 1 and 3.
			var strValue = GetStringValue(expression);
			if (strValue == null)
				return new object[0];
			var strValues = strValue.Split('|');
			var values = new List<long>();
			foreach (var s in strValues)
			{
				long temp;
				if (long.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out temp))
				{
					values.Add(temp);
				}
			}
			return values.Cast<object>().ToArray();
		}

		// ReSharper disable once InconsistentNaming
		public static long? GetLongValue(string expression)
		{
			// Returns null when the expression is null or its value text is not a valid long.
			var strValue = GetStringValue(expression);
			if (strValue == null)
				return null;
			long value;
			if (!long.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				return null;
			}
			return value;
		}

		public static double? GetDoubleValue(string expression)
		{
			var strValue = GetStringValue(expression);
			if (strValue == null)
				return null;
			double value;
			// NumberStyles.Any with the invariant culture accepts signs, exponents, thousands
			// separators and currency symbols.
			if (!double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				return null;
			}
			return value;
		}

		public static object[] GetStringValues(string expression)
		{
			var res = GetStringValue(expression);
			// "x=a|b" gives "a" and "b"; a null expression gives an empty array.
			return res == null ? new object[0] : res.Split('|').Cast<object>().ToArray();
		}

		public static string GetStringValue(string expression, char separator = '=')
		{
			// With no separator, IndexOf returns -1, so the whole expression is trimmed and
			// returned; a null expression returns null.
			return expression?.Substring(expression.IndexOf(separator) + 1).Trim();
		}

		/// <summary>
		/// Parses the list of operation types that follows the '=' sign.
		/// </summary>
		private bool ParseOperations(string operations)
		{
			// Takes the text after '=', splits it on ',' and ')', and parses each token
			// case-insensitively as an OperationType name or number; one bad token fails the whole
			// parse.
			var strValues = operations.Substring(operations.IndexOf('=') + 1);
			foreach (var s in strValues.Split(new [] { ',', ')' }, StringSplitOptions.RemoveEmptyEntries))
			{
				OperationType temp;
				if (!Enum.TryParse(s, true, out temp))
				{
					return false;
				}
				m_Operations.Add(temp);
			}
			return true;
		}

		public static IManageableListModel<PaymentAccountRule> GetAll()
		{
			var list = BusinessDomain.DataAccessProvider.GetAllPaymentAccountRules<PaymentAccountRule>();
			// Rules whose formula does not parse are left out of the list.
			return new BindingListModel<PaymentAccountRule>(list.Where(a => a.ParseFormula()), true);
		}

		public static PaymentAccountRule GetById(long id)
		{
			var item = BusinessDomain.DataAccessProvider.GetPaymentAccountRuleById<PaymentAccountRule>(id);
			// A rule that fails to parse is still returned, with whatever state the partial parse
			// left.
			item?.ParseFormula();
			return item;
		}

		public PaymentAccountRule CommitChanges()
		{
			// These checks mirror Validate, but they throw instead of reporting through a
			// callback.
			if (m_Conditions.Count == 0)
			{
				throw new InvalidOperationException("no_rule_conditions_are_selected");
			}
			if (PaymentAccount == null)
			{
				throw new InvalidOperationException("no_payment_account_is_selected");
			}
			if (m_Operations.Count == 0)
			{
				throw new InvalidOperationException("Операции не выбраны");
			}
			// For account 12 and turnover 4 the right side is "12|4", and with no turnover it is
			// "12"; operations are written as integers, which ParseOperations accepts back.
			Formula = string.Format("{0} and operations={1} => {2}{3}", 
				PriceRuleCondition.GetFormula(m_Conditions),
				string.Join(",", m_Operations.Cast<int>()),
				m_PaymentAccountId.ToString(CultureInfo.InvariantCulture),
				m_TurnoverTypeId.HasValue ? "|" + m_TurnoverTypeId.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
			// An oversized formula moves into the config record and the column keeps only the
			// marker; a formula that fits causes any earlier config record to be deleted.
			if (Formula.Length > 1000)
			{
				if (FormulaConfig() == null)
				{
					FormulaConfig(new CustomConfig {Category = "PaymentAccountRules", Profile = string.Empty, SubKey = string.Empty, Format = ConfigFormat.Raw});
				}
				FormulaConfig().Data = Encoding.UTF8.GetBytes(Formula);
				Formula = FormulaStoredInConfig;
			}
			else if(FormulaConfig() != null)
			{
				CustomConfig.Delete(FormulaConfig().Id);
				FormulaConfig(null);
			}
			BusinessDomain.DataAccessProvider.AddUpdatePaymentAccountRule(this);

			// The config is committed after the rule row because its key is the rule Id; Formula
			// then gets its full text back in memory, while the saved row keeps the marker.
			var savedEntity = m_Cache.Set(this, true);
			if(FormulaConfig() != null)
			{
				FormulaConfig().Key = Id.ToString(CultureInfo.InvariantCulture);
				FormulaConfig().CommitChanges();
				Formula = Encoding.UTF8.GetString(FormulaConfig().Data);
			}
			return savedEntity;
		}

		public PriceRuleCondition AddCondition(PriceRuleCondition.ConditionType conditionType, params object[] values)
		{
			return AddCondition(conditionType, false, values);
		}

		public PriceRuleCondition AddCondition(PriceRuleCondition.ConditionType conditionType, bool isException, params object[] values)
		{
			// A rule keeps at most one condition for each pairing of type and exception flag; a
			// matching condition has its values replaced instead of a new one being added.
			var toRemove = m_Conditions.Find(a => a.Type == conditionType && a.IsException == isException);
			try
			{
				if (toRemove == null)
				{
					toRemove = new PriceRuleCondition(conditionType, values, isException);
					m_Conditions.Add(toRemove);
				}
				else
				{
					toRemove.SetValues(values);
				}
				return toRemove;
			}
			catch (Exception)
			{
				// Any exception from building or updating the condition is swallowed and reported
				// as a null result.
				return null;
			}
		}

		public static void ApplyForPayment(Operation operation, Payment payment)
		{
			// When several enabled rules match, the last one in cache order wins.
			var applicableRule = m_Cache.GetAll(false).LastOrDefault(a => a.CheckApplicableToOperation(operation, payment));
			if (applicableRule == null)
			{
				return;
			}
			// Each id is copied only when it resolves through its cache, so an unresolvable id
			// leaves the payment unchanged.
			if (applicableRule.PaymentAccount != null)
				payment.PaymentAccountId = applicableRule.m_PaymentAccountId;
			if (applicableRule.TurnoverType != null)
				payment.TurnoverTypeId = applicableRule.TurnoverType.Id;
		}

		// ReSharper disable once InconsistentNaming
		public static void ApplyForPayment(Operation operation, long paymentTypeId, out long? paymentAccountId, out long? turnoverTypeId)
		{
			if(operation == null)
			{
				// A missing operation is treated as a new Sale, so rules listing Sale can still
				// match.
				operation = new Sale();
			}
			var payment = new Payment(operation, paymentTypeId, PaymentMode.Paid);
			var applicableRule = m_Cache.GetAll(false).LastOrDefault(a => a.CheckApplicableToOperation(operation, payment));
			// Both outputs are null when no rule applies.
			paymentAccountId = null;
			turnoverTypeId = null;
			if (applicableRule == null)
			{
				return;
			}
			if (applicableRule.PaymentAccount != null)
				paymentAccountId = applicableRule.m_PaymentAccountId;
			if (applicableRule.TurnoverType != null)
				turnoverTypeId = applicableRule.TurnoverType.Id;
		}

		public bool CheckApplicableToOperation(Operation operation, Payment payment)
		{
			if (operation == null)
			{
				// The operation is taken from the payment's parent, or loaded by the payment's
				// type and id.
				operation = payment.ParentOperation ?? Operation.GetById(payment.OperationType, payment.OperationId);
			}
			var operationType = operation?.OperationType ?? OperationType.Any;
			// A rule that lists Sale also covers SaleReturn and WaybillIn; an unresolved operation
			// counts as OperationType.Any.
			if (Enabled && (m_Operations.Contains(operationType) || (m_Operations.Contains(OperationType.Sale) && (operationType == OperationType.SaleReturn || operationType == OperationType.WaybillIn))))
			{
				// Every condition must accept the payment, so a rule with no conditions accepts
				// any payment of a listed operation type.
				return m_Conditions.All(a => a.CheckApplicableToOperation(default(long?), operation, default(long?), default(PriceRuleEvent), OperationType.Any, new[] { payment }));
			}
			return false;
		}

		public static List<KeyValuePair<PriceRuleCondition.ConditionType, string>> GetAllConditions()
		{
			// Gives one pair per ConditionType value, holding the value and its display text.
			return Enum.GetValues(typeof(PriceRuleCondition.ConditionType)).Cast<PriceRuleCondition.ConditionType>().Select(a => new KeyValuePair<PriceRuleCondition.ConditionType, string>(a, PriceRuleCondition.TypeToString(a))).ToList();
		}

		public void Delete()
		{
			// Rules that have never been saved have no positive Id and are skipped.
			if (Id > 0)
			{
				Delete(Id);
			}
		}

		public static DeletePermission RequestDelete(long priceRuleId)
		{
			return BusinessDomain.DataAccessProvider.CanDeletePaymentAccountRule(priceRuleId);
		}

		public static void Delete(long priceRuleId)
		{
			// Removes the database row, any overflow config record with this key, and the cache
			// entry.
			BusinessDomain.DataAccessProvider.DeletePaymentAccountRule(priceRuleId);
			CustomConfig.Delete("PaymentAccountRules", string.Empty, priceRuleId.ToString(CultureInfo.InvariantCulture), null, null);
			m_Cache.Remove(priceRuleId);
		}

		#endregion

		#region Implementation of ICloneable

		public object Clone()
		{
			// Enabled goes through its property, so EnabledDB is recomputed; account and turnover
			// objects are not copied and are reloaded lazily from their ids.
			var result = new PaymentAccountRule
			{
				Id = Id,
				Name = Name,
				Formula = Formula,
				Enabled = Enabled,
				Priority = Priority,
			};
			// Conditions are rebuilt from their formula text and keep their exception flag.
			foreach (var item in Conditions.Select(a => new PriceRuleCondition(a.Type, a.Formula, false).SetIsException(a.IsException)))
			{
				result.m_Conditions.Add(item);
			}
			result.m_PaymentAccountId = m_PaymentAccountId;
			result.m_TurnoverTypeId = m_TurnoverTypeId;
			foreach (var operation in m_Operations)
			{
				result.m_Operations.Add(operation);
			}
			return result;
		}

		public bool IsSubsetOf(PaymentAccountRule a, bool ignoreValues)
		{
			if (Equals(a, null))
				return false;
			// Returns true only when every condition of the given rule matches some condition
			// here, the account and turnover ids are equal, and every operation of the given rule
			// is listed here.
			if(a.m_Conditions.Any(c => m_Conditions.All(cond => !cond.IsEqual(c, ignoreValues))))
				return false;
			if(!(a.m_PaymentAccountId == m_PaymentAccountId && a.m_TurnoverTypeId == m_TurnoverTypeId))
				return false;
			if (a.m_Operations.Any(b => !m_Operations.Contains(b)))
				return false;
			return true;
		}

		public bool IsEqual(PaymentAccountRule a, bool ignoreValues)
		{
			if (Equals(a, null))
				return false;
			// The same checks as IsSubsetOf, applied in both directions, so the condition and
			// operation sets must match each other; order and names are ignored.
			if(a.m_Conditions.Any(c => m_Conditions.All(cond => !cond.IsEqual(c, ignoreValues))))
				return false;
			if (m_Conditions.Any(c => a.m_Conditions.All(cond => !cond.IsEqual(c, ignoreValues))))
				return false;
			if (!(a.m_PaymentAccountId == m_PaymentAccountId && a.m_TurnoverTypeId == m_TurnoverTypeId))
				return false;
			if (a.m_Operations.Any(b => !m_Operations.Contains(b)))
				return false;
			if (m_Operations.Any(b => !a.m_Operations.Contains(b)))
				return false;
			return true;
		}

		public static bool operator ==(PaymentAccountRule a, PaymentAccountRule b)
		{
			// Two nulls are equal and one null is unequal; otherwise the rules are compared by
			// value through IsEqual, not by reference.
			var aNull = ReferenceEquals(a, null);
			var bNull = ReferenceEquals(b, null);
			if (aNull && bNull)
				return true;
			if (aNull != bNull)
				return false;

			return a.IsEqual(b, false);
		}

		public static bool operator !=(PaymentAccountRule a, PaymentAccountRule b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// Also requires the exact same runtime type.
			return obj.GetType() == GetType() && IsEqual((PaymentAccountRule)obj, false);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Only the account and turnover ids are hashed; IsEqual requires both to match, so
				// rules that compare equal share a hash.
				var hashCode = m_PaymentAccountId.GetHashCode();
				hashCode = (hashCode*397) ^ (m_TurnoverTypeId?.GetHashCode() ?? 0);
				return hashCode;
			}
		}
		#endregion

		public bool Validate(ValidateCallback callback, StateHolder state)
		{
			// Each failed check is passed to the callback, and a false answer from the callback
			// stops validation and returns false; if the callback keeps answering true, the method
			// returns true even after reporting errors.
			if (callback == null) throw new ArgumentNullException("callback");
			if (string.IsNullOrEmpty(Name))
				if (!callback(new ValidationErrorArgs(Translator.GetString("price_rule_name_cannot_empty"), ErrorSeverity.Error, (int)ErrorCodes.NameEmpty, state, null)))
					return false;
			if (m_Conditions.Count == 0)
				if (!callback(new ValidationErrorArgs(Translator.GetString("no_rule_conditions_are_selected"), ErrorSeverity.Error, (int)ErrorCodes.NoConditions, state, null)))
					return false;
			if (PaymentAccount == null)
				if (!callback(new ValidationErrorArgs(Translator.GetString("no_payment_account_is_selected"), ErrorSeverity.Error, (int)ErrorCodes.InvalidPaymentAccount, state, null)))
					return false;
			if (m_Operations.Count == 0)
				if (!callback(new ValidationErrorArgs(Translator.GetString("no_operations_are_selected"), ErrorSeverity.Error, (int)ErrorCodes.NoOperations, state, null)))
					return false;
			return true;
		}
	}
}
