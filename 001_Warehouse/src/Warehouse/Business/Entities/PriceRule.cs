/*
 * Defines a price rule: a set of conditions, a set of actions and the operation types it covers,
 * stored in the database as one formula string. ParseFormula rebuilds the lists from that string,
 * and CommitChanges writes them back. When the formula is longer than the 1000-character column,
 * the text goes into a CustomConfig record and only a marker stays in the column. Static entry
 * points take the rules from the shared cache through GetAllForOperation and apply them at set
 * stages of an operation: before it is saved, when a payment is set, on save, after save, and
 * around transformations. The ReapplyOn… methods undo and re-run the rules when a location,
 * partner, user or date changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;
using Newtonsoft.Json;
using static Warehouse.Business.Entities.PriceRule;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Entities
{
	public partial class PriceRule : IStrongEntity, ICloneable
	{
		/// <summary>
		/// A new rule starts enabled. Because _enabledBool starts false, this assignment goes
		/// through the Enabled setter and also sets the stored EnabledDB value to -1.
		/// </summary>
		public PriceRule()
		{
			Enabled = true;
		}
		/// <summary>
		/// Callers branch on these values. ApplyBeforeOperationSaved returns at once on
		/// StopOperation, skips the remaining rules on StopRules, and runs a whole new pass on
		/// Reapply. NoRulesApplied is its result when no rule was picked in a pass.
		/// </summary>
		public enum Result
		{
			Success,
			StopOperation,
			StopRules,
			NoRulesApplied,
			Reapply,
		}

		/// <summary>
		/// These flags are OR-ed into a detail's AppliedPriceRules. AutomaticallyAdded is 8|16 =
		/// 24, and All is 255. CheckApplicableToDetail skips any detail whose flags overlap the
		/// exclude mask, and RemoveAddedDetails deletes every detail that has a flag from
		/// AutomaticallyAdded.
		/// </summary>
		[Flags]
		public enum AppliedActions
		{
			None = 0,
			PriceChanged = 1,
			DiscountChanged = 2,
			PromotionalItemSource = 4,
			PromotionalItem = 8,
			ServiceChargeItem = 16,
			MessageDisplayed = 32,
			VATGroupChanged = 64,
			MaxDiscountChanged = 128,
			AutomaticallyAdded = PromotionalItem | ServiceChargeItem,
			All = PriceChanged | DiscountChanged | PromotionalItemSource | PromotionalItem | ServiceChargeItem | MessageDisplayed | VATGroupChanged | MaxDiscountChanged,
		}

		/// <summary>
		/// The callback gets the rules that need the user's approval and returns the subset to
		/// apply. ApplyBeforeOperationSaved then unions that subset with the rules that need no
		/// approval.
		/// </summary>
		public delegate List<PriceRule> ConfirmationToApply<T, T2>(IEnumerable<PriceRule> rulesToApply, Operation<T, T2> operation) where T : OperationDetail, new() where T2 : OperationDetail, new();

		private readonly List<PriceRuleCondition> conditions = new List<PriceRuleCondition>();
		private readonly List<PriceRuleAction> actions = new List<PriceRuleAction>();
		private readonly List<OperationType> operations = new List<OperationType>();
		private long _id;
		private string _name;
		/// <summary>
		/// This is the CustomConfig record that holds the formula text when it does not fit the
		/// Formula column. It is read and written only through the two private FormulaConfig
		/// methods.
		/// </summary>
		private CustomConfig _formulaConfig;
		private string _formula;
		/// <summary>
		/// _enabled and _enabledBool are kept in step by both setters. The stored form uses -1 for
		/// true and 0 for false, and any nonzero value read from the database counts as enabled.
		/// </summary>
		private int _enabled;
		private bool _enabledBool;
		private int _priority;

		[DbColumn(DataField.PriceRule_Id)]
		public long Id
		{
			set { _id = value; }
			get { return _id; }
		}

		[DbColumn(DataField.PriceRule_Name, 255)]
		public string Name
		{
			set { _name = value; }
			get { return _name; }
		}

		private CustomConfig FormulaConfig()
		{
			return _formulaConfig;
		}

		private void FormulaConfig(CustomConfig value)
		{
			_formulaConfig = value;
		}

		[DbColumn(DataField.PriceRule_Formula, 1000)]
		public string Formula
		{
			set { _formula = value; }
			get { return _formula; }
		}

		[DbColumn(DataField.PriceRule_Enabled)]
		public int EnabledDB
		{
			set
			{
				// The values change only when they differ. For example, EnabledDB = 1 makes
				// Enabled true but keeps 1 as the stored value, while setting Enabled = true from
				// false stores -1.
				if (_enabled != value)
				{
					_enabled = value;
					_enabledBool = (value != 0);
				}
			}
			get { return _enabled; }
		}

		public bool Enabled
		{
			set
			{
				if (_enabledBool != value)
				{
					_enabledBool = value;
					_enabled = value ? -1 : 0;
				}
			}
			get { return _enabledBool; }
		}

		[DbColumn(DataField.PriceRule_Priority)]
		public int Priority
		{
			set { _priority = value; }
			get { return _priority; }
		}

		public List<PriceRuleCondition> Conditions
		{
			get { return conditions; }
		}

		public List<PriceRuleAction> Actions
		{
			get { return actions; }
		}

		public List<OperationType> Operations
		{
			get { return operations; }
		}

		/// <summary>
		/// These two fields hold an impersonated user id together with its expiry time.
		/// </summary>
		private long? _impersonatedUserId;
		private DateTime? _impersonatedUserValidUntil;

		public long? ImpersonatedUserId
		{
			// The id is only reported for two seconds after it was set, and null after that.
			// CheckApplicableToOperation passes this value to every condition, so an impersonation
			// only affects checks made right after it is set.
			get { return _impersonatedUserValidUntil != null && _impersonatedUserValidUntil > DateTime.Now ? _impersonatedUserId : null; }
			set
			{
				_impersonatedUserId = value;
				_impersonatedUserValidUntil = DateTime.Now.AddSeconds(2);
			}
		}

		/// <summary>
		/// True when no condition and no action refers to single goods, prices, discounts or VAT
		/// groups; a rule with empty lists also counts. Such rules are applied to the whole
		/// operation, not to each detail, and are collected only when the operation is complete.
		/// </summary>
		public bool IsGlobal
		{
			get { return Conditions.All(condition => !condition.Type.IsIn(PriceRuleCondition.ConditionType.Good, PriceRuleCondition.ConditionType.GoodGroup, PriceRuleCondition.ConditionType.GoodsTag, PriceRuleCondition.ConditionType.GoodsInPromotion, PriceRuleCondition.ConditionType.Discount, PriceRuleCondition.ConditionType.SalePrice)) && Actions.All(action => !action.Type.IsIn(PriceRuleAction.ActionType.AddGood, PriceRuleAction.ActionType.Price, PriceRuleAction.ActionType.Discount, PriceRuleAction.ActionType.IncreaseDiscountUpTo, PriceRuleAction.ActionType.MaxDiscount, PriceRuleAction.ActionType.VATGroup)); }
		}

		public bool IsModifyingAction
		{
			// Any one matching action is enough. ApplyBeforeOperationSaved uses this to decide
			// which rules may need confirmation, and whether a rule's details are checked in a
			// pass that does not match its DocumentSum condition.
			get { return Actions.Any(actioni => actioni.Type.IsIn(PriceRuleAction.ActionType.AddGood, PriceRuleAction.ActionType.AddGlobalGood, PriceRuleAction.ActionType.Price, PriceRuleAction.ActionType.Discount, PriceRuleAction.ActionType.IncreaseDiscountUpTo, PriceRuleAction.ActionType.MaxDiscount, PriceRuleAction.ActionType.VATGroup, PriceRuleAction.ActionType.ServiceCharge, PriceRuleAction.ActionType.Payment, PriceRuleAction.ActionType.AskAdvancePayment, PriceRuleAction.ActionType.OperationStatus)); }
		}

		public bool IsAfterSaveAction
		{
			// ApplyBeforeOperationSaved skips rules that have any of these actions. Payment,
			// AskAdvancePayment and ServiceCharge also count as modifying actions.
			get { return Actions.Any(actioni => actioni.Type.IsIn(PriceRuleAction.ActionType.Email, PriceRuleAction.ActionType.EmailPartner, PriceRuleAction.ActionType.Payment, PriceRuleAction.ActionType.AskAdvancePayment, PriceRuleAction.ActionType.ServiceCharge)); }
		}

		public bool IsConfirmableAction
		{
			// True if at least one action is something other than AddGlobalGood or MaxDiscount. A
			// rule with only those actions, or with no actions, is applied without asking.
			get { return Actions.Any(actioni => !actioni.Type.IsIn(PriceRuleAction.ActionType.AddGlobalGood, PriceRuleAction.ActionType.MaxDiscount)); }
		}

		private bool RequiresImpersonation()
		{
			// Rules with a DocumentSum condition are checked on the pass that matches whether the
			// operation is complete. CheckApplicableToDetails also admits their details whatever
			// their saved state.
			return conditions.Any(condition => condition.Type == PriceRuleCondition.ConditionType.DocumentSum);
		}

		/// <summary>
		/// Maps each price group to the name of the matching Partner property. Using nameof keeps
		/// the strings tied to the property names.
		/// </summary>
		private static readonly Dictionary<PriceGroup, string> priceGroupAliases = new Dictionary<PriceGroup, string>
				{
					{PriceGroup.Group1, nameof(Partner.PriceGroup1)},
					{PriceGroup.Group2, nameof(Partner.PriceGroup2)},
					{PriceGroup.Group3, nameof(Partner.PriceGroup3)},
					{PriceGroup.Group4, nameof(Partner.PriceGroup4)},
					{PriceGroup.Group5, nameof(Partner.PriceGroup5)},
					{PriceGroup.Group6, nameof(Partner.PriceGroup6)},
					{PriceGroup.Group7, nameof(Partner.PriceGroup7)},
					{PriceGroup.Group8, nameof(Partner.PriceGroup8)},
					{PriceGroup.Group9, nameof(Partner.PriceGroup9)},
					{PriceGroup.Group10, nameof(Partner.PriceGroup10)},
					{PriceGroup.Group11, nameof(Partner.PriceGroup11)},
					{PriceGroup.Group12, nameof(Partner.PriceGroup12)},
					{PriceGroup.Group13, nameof(Partner.PriceGroup13)},
				};

		public static Dictionary<PriceGroup, string> PriceGroupAliases
		{
			get { return priceGroupAliases; }
		}

		/// <summary>
		/// This is the one cache shared by all instances. CommitChanges stores rules in it, Delete
		/// removes them, and GetAllForOperation reads from it.
		/// </summary>
		private static readonly CachePriceRulesCollection CacheField = new CachePriceRulesCollection();

		public static CachePriceRulesCollection Cache
		{
			get { return CacheField; }
		}

		public override string ToString()
		{
			// The text is built as "If", then the first condition, then each further condition
			// prefixed with "And". After that come "Then" with the actions and "For operations"
			// with the translated operation names. With no conditions, the "If" block is left out.
			StringBuilder sb = new StringBuilder();

			if (conditions.Count > 0)
			{
				sb.AppendLine(Translator.GetString("If"));
				sb.AppendLine(string.Format(Translator.GetString("{0}"), conditions[0]));

				for (int i = 1; i < conditions.Count; i++)
				{
					sb.AppendLine(string.Format(Translator.GetString("And {0}"), conditions[i]));
				}
			}

			sb.AppendFormat("{0} {1}{2}", Translator.GetString("Then"), Environment.NewLine, string.Join(Environment.NewLine, actions.Select(a => a.ToString())));
			sb.AppendFormat("{0} {1}{2}", Translator.GetString("For operations"), Environment.NewLine, string.Join(Environment.NewLine, operations.Select(Translator.GetOperationTypeGlobalName)));

			return sb.ToString();
		}

		public bool ParseFormula()
		{
			// When the column holds only the CustomConfig.DataFormat marker, the real text is
			// loaded from the "PriceRules" CustomConfig entry keyed by this rule's Id. If no such
			// entry exists, parsing fails.
			if (Formula == CustomConfig.DataFormat)
			{
				if (FormulaConfig() == null)
				{
					FormulaConfig(CollectionHelpers.FirstItemOrDefault<CustomConfig>(CustomConfig.Get("PriceRules", string.Empty, Id.ToString(CultureInfo.InvariantCulture), string.Empty)));
				}
				if (FormulaConfig() == null)
				{
					return false;
				}
				// Formula now holds the full text instead of the marker, so a later call skips the
				// lookup. FormulaConfig is kept so that CommitChanges reuses the same record.
				Formula = Encoding.UTF8.GetString(FormulaConfig().Data);
			}

			// For example, "If (A) Then (B) For Operations(1,2)" yields CONDITIONS "If (A)",
			// ACTIONS "Then (B)" and OPERATIONS "For Operations(1,2)". An optional " Else (...)"
			// part stays inside ACTIONS.
			Match formulaMatch = Regex.Match(Formula, @"(?<FORMULA>(?<CONDITIONS>If \(.*\)) (?<ACTIONS>Then \(.*\)( Else \(.*\))?) (?<OPERATIONS>For Operations\(.*\)))");
			if (!formulaMatch.Success)
			{
				return false;
			}

			// Conditions and actions are cleared so that parsing again replaces them rather than
			// adding to them.
			conditions.Clear();
			actions.Clear();

			// The parts are parsed in order: conditions, then operations, then actions. The &&
			// stops at the first part that fails, leaving later parts unparsed.
			return PriceRuleCondition.Parse(formulaMatch.Groups["CONDITIONS"].Value, conditions)
				&& ParseOperations(formulaMatch.Groups["OPERATIONS"].Value)
				&& PriceRuleAction.Parse(formulaMatch.Groups["ACTIONS"].Value, actions);
		}

		public static object[] GetLongValues(string expression)
		{
			// Takes the text after the first '=' and splits it on '|'. Pieces that are not numbers
			// are dropped. For example, "Good=5|x|7)" gives "5|x|7" and then the boxed longs 5 and
			// 7.
			string stringValue = GetStringValue(expression);
			if (stringValue == null)
			{
				return new object[0];
			}

			string[] relatedIdsStrings = stringValue.Split('|');
			List<long> relatedIds = new List<long>();
			foreach (string relatedIdString in relatedIdsStrings)
			{
				long id;
				if (long.TryParse(relatedIdString, NumberStyles.Any, CultureInfo.InvariantCulture, out id))
				{
					relatedIds.Add(id);
				}
			}

			return relatedIds.Cast<object>().ToArray();
		}

		public static long? GetLongValue(string expression)
		{
			// Returns null for a null expression or for text that is not a whole number in the
			// invariant culture.
			string stringValue = GetStringValue(expression);
			if (stringValue == null)
			{
				return null;
			}

			long value;
			if (!long.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				return null;
			}

			return value;
		}

		public static double? GetDoubleValue(string expression)
		{
			// The invariant culture means '.' is the decimal point. For example, "Discount=12.5)"
			// gives 12.5, and "Discount=abc" gives null.
			string stringValue = GetStringValue(expression);
			if (stringValue == null)
			{
				return null;
			}

			double value;
			if (!double.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				return null;
			}

			return value;
		}

		public static object[] GetStringValues(string expression)
		{
			// Unlike GetLongValues, every piece is kept as a string, including empty pieces from
			// adjacent '|' characters.
			string stringValue = GetStringValue(expression);
			if (stringValue == null)
			{
				return new object[0];
			}

			string[] relatedIdsStrings = stringValue.Split('|');

			return relatedIdsStrings.Cast<object>().ToArray();
		}

		public static string GetStringValue(string expression, char separator = '=')
		{
			if (expression == null)
			{
				return null;
			}

			// When the separator is missing, IndexOf returns -1, so the whole expression is kept.
			// Spaces and ')' are trimmed from both ends. For example, "Partner = 12 )" becomes
			// "12".
			return expression.Substring(expression.IndexOf(separator) + 1).Trim(' ', ')');
		}

		private bool ParseOperations(string expression)
		{
			// CommitChanges writes "For Operations(1,2)" with no '=': the list then starts after '('.
			int start = expression.IndexOf('=');
			if (start < 0)
			{
				start = expression.IndexOf('(');
			}
			string relatedIdsString = expression.Substring(start + 1);
			// Splitting on ',' and ')' with empty entries removed turns "1,2)" into "1" and "2".
			// Enum.TryParse ignores case and accepts both names and numbers. Any token it rejects
			// makes the whole parse fail.
			string[] relatedIdsStrings = relatedIdsString.Split(new[] { ',', ')' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string relatedIdString in relatedIdsStrings)
			{
				OperationType id;
				if (!Enum.TryParse(relatedIdString, true, out id))
				{
					return false;
				}

				operations.Add(id);
			}

			return true;
		}

		public static IManageableListModel<PriceRule> GetAll()
		{
			var rules = BusinessDomain.DataAccessProvider.GetAllPriceRules<PriceRule>();
			// Rules whose formula cannot be parsed are left out of the returned list.
			return new BindingListModel<PriceRule>(rules.Where(rule => rule.ParseFormula()), true);
		}

		public static PriceRule GetById(long id)
		{
			PriceRule result = BusinessDomain.DataAccessProvider.GetPriceRuleById<PriceRule>(id);
			// Returns null when the id is not found. A rule whose formula fails to parse is still
			// returned.
			result?.ParseFormula();
			return result;
		}

		public PriceRule CommitChanges()
		{
			//validate
			if (conditions.Count == 0)
			{
				throw new InvalidOperationException("Price rule must contain at least one condition!");
			}

			if (actions.Count == 0)
			{
				throw new InvalidOperationException("Price rule must contain at least one action!");
			}

			if (operations.Count == 0)
			{
				throw new InvalidOperationException("Price rule must contain at least one operation type!");
			}

			// The formula is built in the same layout that ParseFormula's regular expression
			// splits, with operation types written as their numbers.
			Formula = $"If ({PriceRuleCondition.GetFormula(conditions)}) Then ({PriceRuleAction.GetActionsFormula(actions)}) For Operations({string.Join(",", operations.Cast<int>())})";

			// 1000 is the size of the Formula column. Longer text goes into the CustomConfig
			// record, and only the marker is saved in the column.
			if (Formula.Length > 1000)
			{
				if (FormulaConfig() == null)
				{
					FormulaConfig(new CustomConfig
					{
						Category = "PriceRules",
						Profile = string.Empty,
						SubKey = string.Empty,
						Format = CustomConfig.DataFormat
					});
				}

				FormulaConfig().Data = Encoding.UTF8.GetBytes(Formula);
				Formula = CustomConfig.DataFormat;
			}
			else if (FormulaConfig() != null)
			{
				//delete CustomConfig with formula
				CustomConfig.Delete(FormulaConfig().Id);
				FormulaConfig(null);
			}

			BusinessDomain.DataAccessProvider.AddUpdatePriceRule(this);

			// The value returned by the cache's Set is what this method returns to the caller.
			PriceRule newRule = CacheField.Set(this, true);

			// The record's Key is taken from Id only after AddUpdatePriceRule has run, so it uses
			// the Id the rule has after saving. The in-memory Formula is then set back to the full
			// text so the object stays usable while the column holds the marker.
			if (FormulaConfig() != null)
			{
				FormulaConfig().Key = Id.ToString(CultureInfo.InvariantCulture);
				FormulaConfig().CommitChanges();
				Formula = Encoding.UTF8.GetString(FormulaConfig().Data);
			}

			return newRule;
		}

		public PriceRuleCondition AddCondition(PriceRuleCondition.ConditionType conditionType, params object[] values)
		{
			return AddCondition(conditionType, false, values);
		}

		/// <summary>
		/// A condition of the same type and the same exception flag is updated in place rather than
		/// added again. An exception from the constructor or from SetValues gives null; when the
		/// constructor fails, nothing is added.
		/// </summary>
		public PriceRuleCondition AddCondition(PriceRuleCondition.ConditionType conditionType, bool isException, params object[] values)
		{
			PriceRuleCondition condition = conditions.Find(condition1 => condition1.Type == conditionType && condition1.IsException == isException);

			try
			{
				if (condition == null)
				{
					condition = new PriceRuleCondition(conditionType, values, isException);
					conditions.Add(condition);
				}
				else
				{
					condition.SetValues(values);
				}

				return condition;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public PriceRuleAction AddAction(PriceRuleAction.ActionType actionType, params object[] values)
		{
			// The new action is built before the list is cleared, so an
			// ArgumentOutOfRangeException leaves the current actions untouched. On success, the
			// rule ends up with this single action.
			try
			{
				PriceRuleAction newAction = new PriceRuleAction(actionType, values);
				actions.Clear();
				actions.Add(newAction);

				return newAction;
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		public static Result ApplyBeforeOperationSaved<T, T2>(Operation<T, T2> operation, ConfirmationToApply<T, T2> confirmationToApply = null, bool operationComplete = true, Predicate<PriceRule> filter = null) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			// Each pass collects the matching rules with the details they affect, asks for
			// confirmation where needed, and applies the chosen rules. A Reapply result starts a
			// new pass.
			List<PriceRule> rules = GetAllForOperation(operation);

			Result result = Result.NoRulesApplied;
			bool reapply;
			do
			{
				reapply = false;
				var rulesToApply = new Dictionary<PriceRule, IList<OperationDetail>>(); //store fields being affected by price rules in order to show them to the user later for confirmation
				// Rules with after-save actions and rules that do not match the operation as a
				// whole are never collected here.
				foreach (var rule in rules.Where(rule => (filter == null || filter(rule)) && !rule.IsAfterSaveAction && rule.CheckApplicableToOperation(operation)))
				{
					if (rule.IsGlobal)
					{
						//apply global price rule
						if (operationComplete)
						{
							// A global rule is stored with a null detail list and only when
							// operationComplete is true. That null value also keeps it out of the
							// confirmation set.
							rulesToApply.Add(rule, null);
						}
						continue;
					}

					//apply price rule to existing detail
					if (operationComplete == rule.RequiresImpersonation() || !rule.IsModifyingAction)
					{
						rule.CheckApplicableToDetails(operation, operation.Details, rulesToApply);
						rule.CheckApplicableToDetails(operation, operation.AdditionalDetails, rulesToApply);
					}
				}

				// Rules need confirmation only when the setting asks for it and the rule is
				// modifying, confirmable and has at least one affected detail.
				var confirmedRules = BusinessDomain.AppConfiguration.ConfirmPriceRules ? rulesToApply.Where(rui => rui.Key.IsModifyingAction && rui.Key.IsConfirmableAction && rui.Value != null && rui.Value.Count > 0).Select(rui => rui.Key).ToList() : new List<PriceRule>(); //confirm application of price rules
				var rulesToAdd = rulesToApply.Keys.Except(confirmedRules);
				// With nothing to confirm, or no callback to ask, every collected rule is applied.
				List<PriceRule> ruleList = confirmedRules.Count > 0 && confirmationToApply != null ? confirmationToApply(confirmedRules, operation).Union(rulesToAdd).ToList() : rulesToApply.Keys.ToList();
				if (ruleList.Count == 0)
				{
					// This return also happens on a Reapply pass that finds nothing to apply, even
					// after an earlier pass applied rules.
					return Result.NoRulesApplied;
				}

				// The loop runs over every collected rule and skips those not in ruleList, so
				// declined rules are not applied.
				foreach (var updatedRule in rulesToApply)
				{
					PriceRule priceRule = updatedRule.Key;
					if (ruleList.Contains(priceRule))
					{
						if (priceRule.IsGlobal)
						{
							//apply global rule
							result = priceRule.Apply(operation);
						}
						else
						{
							// Success is the starting result. The detail loop stops at the first
							// result that is neither Success nor NoRulesApplied.
							result = Result.Success;

							//apply action to detail
							foreach (var detail in updatedRule.Value)
							{
								result = priceRule.Apply(detail, operation.Details, operation);
								if (result != Result.Success && result != Result.NoRulesApplied)
								{
									break;
								}
							}
						}

						if (result == Result.StopOperation)
						{
							return Result.StopOperation;
						}

						if (result == Result.StopRules)
						{
							// StopRules skips the remaining rules and becomes the method's result,
							// because reapply stays false.
							break;
						}

						if (result == Result.Reapply)
						{
							// Reapply ends this pass, and the do-while collects all rules again
							// against the changed operation.
							reapply = true;
							break;
						}
					}
				}
			} while (reapply);

			// The result of the last rule applied is returned.
			return result;
		}

		/// <summary>
		/// Adds this rule to rulesToApply with each matching detail. It is called for both Details
		/// and AdditionalDetails, so detail matches from both lists go into the same list under
		/// this rule.
		/// </summary>
		private void CheckApplicableToDetails<T>(Operation operation, IList<T> details, Dictionary<PriceRule, IList<OperationDetail>> rulesToApply) where T : OperationDetail
		{
			foreach (var detail in details)
			{
				if (CheckApplicableToDetail(operation, details, detail))
				{
					//Allow to apply price rules to non-saved details only when their quantity > 0 otherwise we end up offering price rules for a detail that has already been removed
					//Allow to apply if the rule contains DocumentSum condition as it is recalculated on save operation
					if ((detail.DetailId < 0 && detail.Quantity > 0) || (detail.DetailId > 0 && AllowToApplyWhenSaved(detail)) || RequiresImpersonation())
					{
						// The list is created on the first matching detail, so a rule with no
						// matches never gets a key.
						if (!rulesToApply.ContainsKey(this))
						{
							rulesToApply.Add(this, new List<OperationDetail>());
						}

						rulesToApply[this].Add(detail);
					}
				}
			}
		}

		/// <summary>
		/// Decides whether a saved detail, one with a positive DetailId, may still take this rule.
		/// </summary>
		private bool AllowToApplyWhenSaved(OperationDetail detail)
		{
			//saved detail have AllowPriceRuleApplyWhenSaved property
			if (detail.AllowPriceRuleApplyWhenSaved)
			{
				return true;
			}

			//allow to apply price rule for max discount when saved
			if (actions.Any(actioni => actioni.Type == PriceRuleAction.ActionType.MaxDiscount))
			{
				return true;
			}

			//allow to apply price rule on save if the discount has been modified
			if (conditions.Any(condition => condition.Type == PriceRuleCondition.ConditionType.Discount) && !Number.IsEqualTo(detail.OriginalDiscount, detail.Discount))
			{
				return true;
			}

			return false;
		}

		public static void ReapplyOnLocationChanged<T, T2>(Operation<T, T2> operation, Location oldLocation, Action<string, Action> reapplyConfirmation, bool applyOnSavedDetailsToo = false) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			// Every ReapplyOn method below follows the same pattern. It returns early when the
			// operation has no details or no enabled rule has a relevant condition. It then tests
			// the conditions against the new value and, if none matches, against the old one. Only
			// if either matches does it offer to undo and re-run the rules.
			if (operation.Details.Count == 0)
			{
				return; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> locationConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type.IsIn(PriceRuleCondition.ConditionType.Object, PriceRuleCondition.ConditionType.ObjectGroup, PriceRuleCondition.ConditionType.ObjectTag)).ToList();
			if (locationConditions.Count == 0)
			{
				return; //no price rules with those conditions
			}

			//check new location
			bool mayBeReapplied = locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			if (!mayBeReapplied && oldLocation != null)
			{
				//check old location
				long originalLocationId = operation.LocationId;
				// LocationId is swapped to the old value only for the test. LocationId and IsDirty
				// are put back afterwards so the swap leaves the operation as it was.
				bool originalIsDirty = operation.IsDirty;
				operation.LocationId = oldLocation.Id;
				if (locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.LocationId = originalLocationId;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return;
			}

			// The message and the reapply action are both handed to reapplyConfirmation, which
			// decides whether to run the action.
			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected location?"), () =>
			{
				UndoPriceRuleChanges(operation);
				Dictionary<OperationDetail, long> savedDetailIds = new Dictionary<OperationDetail, long>();
				if (applyOnSavedDetailsToo)
				{
					foreach (T detail in operation.Details)
					{
						savedDetailIds.Add(detail, detail.DetailId);
						// A DetailId of -1 makes a saved detail count as unsaved, so it passes the
						// DetailId < 0 branch in CheckApplicableToDetails as long as its Quantity
						// is above 0. The real ids are put back afterwards.
						detail.DetailId = -1;
					}
				}

				// operationComplete is false, so global rules are not applied and DocumentSum
				// rules that modify the operation are skipped.
				ApplyBeforeOperationSaved(operation, null, false);

				if (applyOnSavedDetailsToo)
				{
					foreach (T detail in operation.Details)
					{
						long detailId;
						if (savedDetailIds.TryGetValue(detail, out detailId))
						{
							detail.DetailId = detailId;
						}
					}
				}
			});
		}

		/// <summary>
		/// Works like ReapplyOnLocationChanged but for SourceLocationId and the source-location
		/// conditions of a transfer, without the option to include saved details.
		/// </summary>
		public static void ReapplyOnSourceLocationChanged(Transfer operation, Location oldLocation, Action<string, Action> reapplyConfirmation)
		{
			if (operation.Details.Count == 0)
			{
				return; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> locationConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type.IsIn(PriceRuleCondition.ConditionType.SourceObject, PriceRuleCondition.ConditionType.SourceObjectGroup, PriceRuleCondition.ConditionType.SourceObjectTag)).ToList();
			if (locationConditions.Count == 0)
			{
				return; //no price rules with those conditions
			}

			//check new location
			bool mayBeReapplied = locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			if (!mayBeReapplied && oldLocation != null)
			{
				//check old location
				long originalLocationId = operation.SourceLocationId;
				bool originalIsDirty = operation.IsDirty;
				operation.SourceLocationId = oldLocation.Id;
				if (locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.SourceLocationId = originalLocationId;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return;
			}

			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected source location?"), () =>
			{
				UndoPriceRuleChanges<TransferDetail, TransferDetail>(operation);
				ApplyBeforeOperationSaved<TransferDetail, TransferDetail>(operation, null, false);
			});
		}

		/// <summary>
		/// Works like ReapplyOnSourceLocationChanged but uses TargetLocationId and the
		/// target-location conditions.
		/// </summary>
		public static void ReapplyOnTargetLocationChanged(Transfer operation, Location oldLocation, Action<string, Action> reapplyConfirmation)
		{
			if (operation.Details.Count == 0)
			{
				return; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> locationConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type.IsIn(PriceRuleCondition.ConditionType.TargetObject, PriceRuleCondition.ConditionType.TargetObjectGroup, PriceRuleCondition.ConditionType.TargetObjectTag)).ToList();
			if (locationConditions.Count == 0)
			{
				return; //no price rules with those conditions
			}

			//check new location
			bool mayBeReapplied = locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			if (!mayBeReapplied && oldLocation != null)
			{
				//check old location
				long originalLocationId = operation.TargetLocationId;
				bool originalIsDirty = operation.IsDirty;
				operation.TargetLocationId = oldLocation.Id;
				if (locationConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.TargetLocationId = originalLocationId;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return;
			}

			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected target locations?"), () =>
			{
				UndoPriceRuleChanges<TransferDetail, TransferDetail>(operation);
				ApplyBeforeOperationSaved<TransferDetail, TransferDetail>(operation, null, false);
			});
		}

		/// <summary>
		/// Returns true only when the reapply offer was passed to reapplyConfirmation, not when
		/// rules were actually applied.
		/// </summary>
		public static bool ReapplyOnPartnerChanged<T, T2>(Operation<T, T2> operation, Partner oldPartner, Action<string, Action> reapplyConfirmation, bool applyOnSavedDetailsToo = false) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			if (operation.Details.Count == 0)
			{
				return false; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> partnerConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type.IsIn(PriceRuleCondition.ConditionType.Partner, PriceRuleCondition.ConditionType.PartnerGroup, PriceRuleCondition.ConditionType.PartnerTag)).ToList();
			if (partnerConditions.Count == 0)
			{
				return false; //no price rules with those conditions
			}

			//check new partner
			bool mayBeReapplied = partnerConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			if (!mayBeReapplied && oldPartner != null)
			{
				//check old partner
				long originalPartnerId = operation.PartnerId;
				bool originalIsDirty = operation.IsDirty;
				operation.PartnerId = oldPartner.Id;
				if (partnerConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.PartnerId = originalPartnerId;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return false;
			}

			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected partner?"), () =>
			{
				UndoPriceRuleChanges(operation);
				Dictionary<OperationDetail, long> savedDetailIds = new Dictionary<OperationDetail, long>();
				if (applyOnSavedDetailsToo)
				{
					foreach (T detail in operation.Details)
					{
						savedDetailIds.Add(detail, detail.DetailId);
						detail.DetailId = -1;
					}
				}

				ApplyBeforeOperationSaved(operation, null, false);

				if (applyOnSavedDetailsToo)
				{
					foreach (T detail in operation.Details)
					{
						long detailId;
						if (savedDetailIds.TryGetValue(detail, out detailId))
						{
							detail.DetailId = detailId;
						}
					}
				}
			});

			return true;
		}

		/// <summary>
		/// Works like the location variant, but uses UserId and the user conditions, and never
		/// includes saved details.
		/// </summary>
		public static void ReapplyOnUserChanged<T, T2>(Operation<T, T2> operation, User oldUser, Action<string, Action> reapplyConfirmation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			if (operation.Details.Count == 0)
			{
				return; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> userConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type.IsIn(PriceRuleCondition.ConditionType.User, PriceRuleCondition.ConditionType.UserGroup, PriceRuleCondition.ConditionType.UserTag)).ToList();
			if (userConditions.Count == 0)
			{
				return; //no price rules with those conditions
			}

			//check new user
			bool mayBeReapplied = userConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			if (!mayBeReapplied && oldUser != null)
			{
				//check old user
				long originalUserId = operation.UserId;
				bool originalIsDirty = operation.IsDirty;
				operation.UserId = oldUser.Id;
				if (userConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.UserId = originalUserId;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return;
			}

			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected user?"), () =>
			{
				UndoPriceRuleChanges(operation);
				ApplyBeforeOperationSaved(operation, null, false);
			});
		}

		public static void ReapplyOnDateChanged<T, T2>(Operation<T, T2> operation, DateTime oldDate, Action<string, Action> reapplyConfirmation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			if (operation.Details.Count == 0)
			{
				return; //only reapply if it is related to details
			}

			//get all price rules
			List<PriceRuleCondition> dateConditions = GetAllForOperation(operation).Where(rule => rule.Enabled).SelectMany(rule => rule.Conditions).Where(condition => condition.Type == PriceRuleCondition.ConditionType.Date).ToList();
			if (dateConditions.Count == 0)
			{
				return; //no price rules with those conditions
			}

			//check new date
			bool mayBeReapplied = dateConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty));
			// DateTime cannot be null, so the old date is always tested when the new one matches
			// no date condition.
			if (!mayBeReapplied)
			{
				//check old date
				DateTime originalDate = operation.Date;
				bool originalIsDirty = operation.IsDirty;
				operation.Date = oldDate;
				if (dateConditions.Any(condition => condition.CheckApplicableToOperation(null, operation, null, PriceRuleEvent.None, OperationType.InitialEmpty)))
				{
					mayBeReapplied = true;
				}
				operation.Date = originalDate;
				operation.IsDirty = originalIsDirty;
			}

			if (!mayBeReapplied)
			{
				return;
			}

			reapplyConfirmation(Translator.GetString("Do you want to reapply the price rules effective on the selected date?"), () =>
			{
				UndoPriceRuleChanges(operation);
				ApplyBeforeOperationSaved(operation, null, false);
			});
		}

		/// <summary>
		/// Restores each detail with the price groups of the current partner and location. Nothing
		/// is undone if either one is missing from its cache, and AdditionalDetails are not
		/// touched.
		/// </summary>
		private static void UndoPriceRuleChanges<T, T2>(Operation<T, T2> operation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			//get current partner
			Partner partner = Partner.Cache.GetById(operation.PartnerId);
			Location location = Location.Cache.GetById(operation.LocationId);

			if (partner != null && location != null)
			{
				//undo applied price rules to restore the details to their original values
				foreach (var detail in operation.Details)
				{
					detail.UndoPriceRuleChanges(operation, partner.PriceGroup, location.PriceGroup);
				}
			}
		}

		/// <summary>
		/// Without confirmation, each applicable service-charge rule is applied at once. With
		/// confirmation, the rules are first applied to a clone to see whether they would add
		/// anything, and the user is asked only in that case. The method returns true on every
		/// path.
		/// </summary>
		public static bool TryAddServiceCharge<T, TDetail, TDetail2>(T operation, ConfirmationToApply<TDetail, TDetail2> confirmationToApply = null) where TDetail : OperationDetail, new() where TDetail2 : OperationDetail, new() where T : Operation<TDetail, TDetail2>, new()
		{
			var rules = GetAllForOperation(operation).Where(rule => rule.Actions.Any(action => action.Type == PriceRuleAction.ActionType.ServiceCharge) && rule.CheckApplicableToOperation(operation));

			List<PriceRule> rulesToApply = new List<PriceRule>();
			foreach (var rule in rules)
			{
				if (BusinessDomain.AppConfiguration.ConfirmPriceRules)
				{
					rulesToApply.Add(rule);
				}
				else
				{
					rule.Apply(operation);
				}
			}

			if (!BusinessDomain.AppConfiguration.ConfirmPriceRules)
			{
				return true;
			}

			// The detail count is taken before the rules run on the clone. For example, 3 details
			// growing to 5 means 2 services would be added, which triggers confirmation.
			T operationClone = operation.Clone<T, TDetail, TDetail2>();
			int count = operationClone.Details.Count;

			foreach (var rule in rulesToApply)
			{
				rule.Apply(operationClone); //check which services the rules would add using the clone
			}

			List<TDetail> rulesServices = new List<TDetail>(operationClone.Details.Count - count);
			for (int i = count; i < operationClone.Details.Count; i++)
			{
				rulesServices.Add(operationClone.Details[i]);
			}

			if (rulesServices.Count > 0)
			{
				// Without a callback, every collected rule is applied to the real operation.
				foreach (var rule in confirmationToApply != null ? confirmationToApply(rulesToApply, operation) : rulesToApply)
				{
					rule.Apply(operation);
				}
			}

			return true;
		}

		public static bool CheckAreAdvancesDisabled(Operation operation)
		{
			//get all price rules
			return GetAllForOperation(operation).Where(rule => rule.Actions.Any(actioni => actioni.Type == PriceRuleAction.ActionType.DisableAdvancePayments)).Any(rule => rule.CheckApplicableToOperation(operation));
		}

		public static bool CheckAutomaticProductionDisabled<T>(Operation operation, IList<T> details, OperationDetail detail) where T : OperationDetail
		{
			//get all price rules
			return GetAllForOperation(operation).Where(rule => rule.Actions.Any(actioni => actioni.Type == PriceRuleAction.ActionType.DisableAutomaticProduction)).Any(rule => rule.CheckApplicableToOperation(operation) && rule.CheckApplicableToDetail(operation, details, detail, AppliedActions.AutomaticallyAdded));
		}

		//assumption: if there are more than one payment type actions, they should set up the same payment type
		public static long GetDefaultPaymentTypeId(Operation operation)
		{
			//get all price rules
			var rule = GetAllForOperation(operation).Where(pri => pri.CheckApplicableToOperation(operation)).LastOrDefault(rulei => rulei.actions.Any(actioni => actioni.Type == PriceRuleAction.ActionType.DefaultPaymentType));
			if (rule != null)
			{
				// The id comes from the first value of the rule's first action. An id that is not
				// positive or is not in the payment type cache falls through to the default.
				long paymentTypeId = Convert.ToInt64(rule.actions[0].Values[0]);
				if (paymentTypeId > 0 && PaymentType.Cache.GetById(paymentTypeId) != null)
				{
					return paymentTypeId;
				}
			}

			// With a null operation, the static default payment type is used.
			return operation?.GetDefaultPaymentTypeId() ?? Operation.DefaultPaymentTypeId();
		}

		public static bool ApplyOnPaymentSet<T>(Operation<T> operation) where T : OperationDetail, new()
		{
			bool reapply;
			// Only rules not yet applied to this operation, with a PaymentTypeUsed condition and a
			// stop-type action, are considered. The list is fixed before the loop, so a Reapply
			// pass checks every rule in it again.
			var rules = GetAllForOperation(operation).Where(rule => !operation.AppliedPriceRules.Contains(rule.Id) && rule.Conditions.Any(condition => condition.Type == PriceRuleCondition.ConditionType.PaymentTypeUsed) && rule.Actions.Any(action => action.Type == PriceRuleAction.ActionType.ImpersonateUserOrStop || action.Type == PriceRuleAction.ActionType.Stop)).ToList();
			do
			{
				reapply = false;
				foreach (var priceRule in rules)
				{
					if (priceRule.CheckApplicableToOperation(operation))
					{
						var result = priceRule.Apply(operation);
						if (result == Result.Reapply)
						{
							reapply = true;
							break;
						}

						if (result != Result.Success)
						{
							// Any result other than Success or Reapply, such as StopOperation,
							// makes the method return false.
							return false;
						}
					}
				}
			} while (reapply);

			return true;
		}

		public static bool ApplyOnOperationSaved<T, T2>(Operation<T, T2> operation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			//get all price rules
			return GetAllForOperation(operation).Where(rule => !operation.AppliedPriceRules.Contains(rule.Id)).Where(rule => rule.Actions.Any(action => action.Type == PriceRuleAction.ActionType.Payment)).All(rule => !rule.CheckApplicableToOperation(operation) || rule.Apply(operation) == Result.Success);
		}

		public static void ApplyAfterOperationSaved<T, T2>(Operation<T, T2> operation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			//get all not yet applied price rules with e-mail or advance payment actions and check them
			foreach (var rule in GetAllForOperation(operation).Where(rule => !operation.AppliedPriceRules.Contains(rule.Id) && rule.Actions.Any(action => action.Type.IsIn(PriceRuleAction.ActionType.Email, PriceRuleAction.ActionType.EmailPartner, PriceRuleAction.ActionType.AskAdvancePayment))))
			{
				// The first rule that does not succeed ends this loop, so the remaining e-mail and
				// advance-payment rules are skipped.
				if (rule.CheckApplicableToOperation(operation) && rule.Apply(operation) != Result.Success)
				{
					break;
				}
			}

			//update those with rule applied count after operation has been saved
			foreach (var rule in GetAllForOperation(operation).Where(rule => operation.AppliedPriceRules.Contains(rule.Id)))
			{
				foreach (PriceRuleCondition condition in rule.Conditions)
				{
					if (condition.Type == PriceRuleCondition.ConditionType.RuleAppliedCount)
					{
						condition.OnRuleApplied(operation, rule.Id);
					}
				}
			}
		}

		public static bool ApplyOnTransformationStarted(Operation operation, OperationType targetOperationType)
		{
			//get all price rules
			return GetAllForOperation(operation).Where(rule => !operation.AppliedPriceRules.Contains(rule.Id)).All(rule => !rule.CheckApplicableToOperation(operation, PriceRuleEvent.TransformationStarted, targetOperationType) || rule.Apply(operation) == Result.Success);
		}

		public static bool ApplyOnTransformationCompleted(Operation operation, OperationType targetOperationType)
		{
			//get all price rules
			return GetAllForOperation(operation).Where(rule => !operation.AppliedPriceRules.Contains(rule.Id)).All(rule => !rule.CheckApplicableToOperation(operation, PriceRuleEvent.TransformationCompleted, targetOperationType) || rule.Apply(operation) == Result.Success);
		}

		/// <summary>
		/// Handlers get the same list instance this method returns, so any change they make to that
		/// list shows up in the result.
		/// </summary>
		public static event EventHandler<PriceRulesForOperationEventArgs> GettingPriceRulesForOperation;

		public static List<PriceRule> GetAllForOperation(Operation operation)
		{
			// ToList gives each call its own list, so changes made by handlers do not reach the
			// cache.
			var result = CacheField.GetAll(false).ToList();
			GettingPriceRulesForOperation?.Invoke(null, new PriceRulesForOperationEventArgs { Operation = operation, PriceRules = result });
			return result;
		}

		public bool CheckApplicableToOperation(Operation operation, PriceRuleEvent ruleEvent = PriceRuleEvent.None, OperationType targetOperationType = OperationType.InitialEmpty)
		{
			// A null operation is treated as OperationType.InitialEmpty.
			OperationType operationType = operation?.OperationType ?? OperationType.InitialEmpty;

			// A rule whose operations include NonFiscalReceipt also covers CashInFlow and
			// CashOutFlow. Every condition must accept the operation, and a disabled rule never
			// applies.
			if (!Enabled || (!operations.Contains(operationType) && !(operations.Contains(OperationType.NonFiscalReceipt) && (operationType == OperationType.CashInFlow || operationType == OperationType.CashOutFlow))) || conditions.Any(condition => !condition.CheckApplicableToOperation(ImpersonatedUserId, operation, Id, ruleEvent, targetOperationType)))
			{
				return false;
			}

			// For an event, the rule must also contain an Event condition. Without one, it does
			// not fire on TransformationStarted or TransformationCompleted.
			if (ruleEvent != PriceRuleEvent.None)
			{
				return conditions.Any(condition => condition.Type == PriceRuleCondition.ConditionType.Event);
			}

			return true;
		}

		public bool CheckApplicableToDetail<T>(Operation operation, IList<T> operationDetails, OperationDetail operationDetail, AppliedActions excludeMask = AppliedActions.AutomaticallyAdded) where T : OperationDetail
		{
			// A detail is skipped if its applied flags overlap excludeMask. With the default mask,
			// promotional and service-charge details are never matched. A rule with no conditions
			// accepts every other detail.
			return (operationDetail.AppliedPriceRules & excludeMask) == 0 && conditions.All(conditioni => conditioni.CheckApplicableToDetail(operation, operationDetails, operationDetail));
		}

		public static void RemoveAddedDetails<T, T2>(Operation<T, T2> operation) where T : OperationDetail, new() where T2 : OperationDetail, new()
		{
			// The loop runs backwards so that RemoveAt does not shift details not yet visited. For
			// example, flags of 8 remove the detail, while flags of 4 are cleared to 0 and the
			// detail is kept.
			for (int i = operation.Details.Count - 1; i >= 0 ; i--)
			{
				T detail = operation.Details[i];
				detail.AppliedPriceRules &= ~AppliedActions.PromotionalItemSource;
				if ((detail.AppliedPriceRules & AppliedActions.AutomaticallyAdded) != 0)
				{
					operation.Details.RemoveAt(i);
				}
			}
		}

		public static void RollbackOnOperationSaveFailed(Operation operation)
		{
			// Many apply methods skip rules whose ids are in AppliedPriceRules, so clearing the
			// list lets them run again on the next save attempt.
			operation.AppliedPriceRules.Clear();
		}

		public void Delete()
		{
			// A rule that was never saved, with an Id of 0 or less, has nothing to delete.
			if (Id > 0)
			{
				Delete(Id);
			}
		}

		public static DeletePermission RequestDelete(long priceRuleId)
		{
			return BusinessDomain.DataAccessProvider.CanDeletePriceRule(priceRuleId);
		}

		public static void Delete(long priceRuleId)
		{
			// Removes the database row, any CustomConfig record holding the long formula, and the
			// cached copy, in that order.
			BusinessDomain.DataAccessProvider.DeletePriceRule(priceRuleId);
			CustomConfig.Delete("PriceRules", string.Empty, priceRuleId.ToString(CultureInfo.InvariantCulture), null, null);
			CacheField.Remove(priceRuleId);
		}

		public bool Validate(ValidateCallback callback, StateHolder state)
		{
			// Each missing part is reported through the callback. A callback that returns true
			// lets the checks go on, while false stops validation with a false result.
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			if (string.IsNullOrEmpty(Name) && !callback(new ValidationErrorArgs(Translator.GetString("Price rule must have a name!"), ErrorSeverity.Error, 0, state, null)))
			{
				return false;
			}

			if (conditions.Count == 0 && !callback(new ValidationErrorArgs(Translator.GetString("Price rule must contain at least one condition!"), ErrorSeverity.Error, 0, state, null)))
			{
				return false;
			}

			if (actions.Count == 0 && !callback(new ValidationErrorArgs(Translator.GetString("Price rule must contain at least one action!"), ErrorSeverity.Error, 0, state, null)))
			{
				return false;
			}

			if (operations.Count == 0 && !callback(new ValidationErrorArgs(Translator.GetString("Price rule must contain at least one operation type!"), ErrorSeverity.Error, 0, state, null)))
			{
				return false;
			}

			return true;
		}

		public Result Apply(Operation operation)
		{
			// The Id is recorded before any action runs, so a rule that stops the operation still
			// counts as applied. The first action that does not succeed ends the loop and its
			// result is returned.
			operation.AppliedPriceRules.Add(Id);
			foreach (var actioni in Actions)
			{
				var result = actioni.Apply(this, operation);
				if (result != Result.Success)
				{
					return result;
				}
			}

			return Result.Success;
		}

		public Result Apply<T>(OperationDetail operationDetail, BindList<T> details, Operation operation) where T:OperationDetail, new()
		{
			// Same as Apply(Operation), but each action works on one detail and is given the
			// operation's LocationId.
			operation.AppliedPriceRules.Add(Id);
			foreach (var actioni in actions)
			{
				var result = actioni.Apply<T>(this, operationDetail, operation, operation.LocationId);
				if (result != Result.Success)
				{
					return result;
				}
			}

			return Result.Success;
		}

		public object Clone()
		{
			// FormulaConfig and the impersonation fields are not copied. Enabled is set through
			// its setter, so EnabledDB follows it.
			PriceRule result = new PriceRule
			{
				Id = Id,
				Name = Name,
				Formula = Formula,
				Enabled = Enabled,
				Priority = Priority,
			};

			// Conditions are rebuilt from their type and formula text, with the exception flag
			// copied across.
			foreach (PriceRuleCondition condition in conditions.Select(conditioni => new PriceRuleCondition(conditioni.Type, conditioni.Formula, false).SetIsException(conditioni.IsException)))
			{
				result.conditions.Add(condition);
			}

			foreach (PriceRuleAction action in actions.Select(actioni => actioni.Clone()))
			{
				result.actions.Add(action);
			}

			foreach (OperationType operationType in operations)
			{
				result.operations.Add(operationType);
			}

			return result;
		}

		public bool IsSubsetOf(PriceRule a, bool ignoreConditionValues)
		{
			// Returns true when every condition, action and operation of a has a match in this
			// rule. Actions are always compared with their values ignored, and a null a gives
			// false.
			if (object.Equals(a, null))
			{
				return false;
			}

			//check conditions
			if (a.conditions.Any(condition1 => !conditions.Any(conditioni => conditioni.IsEqual(condition1, ignoreConditionValues))))
			{
				return false;
			}

			if (a.actions.Any(action => !actions.Any(actiono => actiono.IsEqual(action, true))))
			{
				return false;
			}

			if (a.operations.Any(operation => !operations.Any(operationi => operation == operationi)))
			{
				return false;
			}

			return true;
		}

		public bool IsEqual(PriceRule a, bool ignoreConditionValues, bool ignoreActionValues)
		{
			// Checks containment both ways for conditions, actions and operations, so order and
			// duplicates do not matter: {X, X} equals {X}. Id, Name, Priority and Enabled are not
			// compared.
			if (object.Equals(a, null))
			{
				return false;
			}

			//check conditions
			if (a.conditions.Any(condition1 => !conditions.Any(condition2 => condition2.IsEqual(condition1, ignoreConditionValues))))
			{
				return false;
			}

			if (conditions.Any(condition1 => !a.conditions.Any(condition2 => condition2.IsEqual(condition1, ignoreConditionValues))))
			{
				return false;
			}

			//check actions
			if (a.actions.Any(action1 => !actions.Any(action2 => action2.IsEqual(action1, ignoreActionValues))))
			{
				return false;
			}

			if (actions.Any(action1 => !a.actions.Any(action2 => action2.IsEqual(action1, ignoreActionValues))))
			{
				return false;
			}

			//check operations
			if (a.operations.Any(operation => !operations.Contains(operation)))
			{
				return false;
			}

			if (operations.Any(operation => !a.operations.Contains(operation)))
			{
				return false;
			}

			return true;
		}

		public static bool operator ==(PriceRule a, PriceRule b)
		{
			// object.Equals is used instead of == so the null checks do not call this overloaded
			// operator again.
			bool objectANull = object.Equals(a, null);
			bool objectBNull = object.Equals(b, null);

			if (objectANull && objectBNull)
			{
				return true;
			}

			if (objectANull != objectBNull)
			{
				return false;
			}

			return a.IsEqual(b, false, false);
		}

		public static bool operator !=(PriceRule a, PriceRule b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Both objects must have exactly the same runtime type, and then they are compared
			// with IsEqual using values.
			return obj.GetType() == GetType() && IsEqual((PriceRule)obj, false, false);
		}

		public override int GetHashCode()
		{
			// Combines the fields with the multiplier 397. Unchecked lets overflow wrap around
			// instead of throwing.
			unchecked
			{
				int hashCode = _enabledBool.GetHashCode();
				hashCode = (hashCode * 397) ^ (conditions != null ? conditions.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (actions != null ? actions.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (operations != null ? operations.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Id.GetHashCode();
				hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (FormulaConfig() != null ? FormulaConfig().GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Formula != null ? Formula.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Priority;
				return hashCode;
			}
		}
	}
}
