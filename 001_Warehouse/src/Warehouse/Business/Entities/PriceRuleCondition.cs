/*
 * Decides whether one price rule condition holds for a given operation, returning true or false so
 * callers can test a rule's conditions one at a time. The single method switches on the condition
 * type and reads the matching data: IDs from the operation, cached partners, locations, users and
 * workstations, clock values, partner turnover and debt figures, payments, or how many times the
 * rule has already been used. Most branches either compare the operation's value with the stored
 * condition parameters or check it against a range parsed from the condition value. The negation
 * flag then inverts the outcome, and a disabled condition or a null operation always fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Operations;
using Warehouse.Data;
using AdHoc = Warehouse.Business.Operations.AdHoc;
using PartnerReturnIncoming = Warehouse.Business.Operations.PartnerReturnIncoming;
using SalesIncoming = Warehouse.Business.Operations.SalesIncoming;

namespace Warehouse.Business.Entities
{
	#region PriceRuleCondition

	public partial class PriceRuleCondition
	{
		/// <summary>
		/// Optional arguments carry context that only some condition types read: the impersonated
		/// user overrides the operation's user, the rule id is needed for usage counting, the rule
		/// event and target operation type feed their own branches, and explicit payments take
		/// precedence over the operation's stored payments.
		/// </summary>
		public bool CheckApplicableToOperation(long? impersonatedUserId, Operation operation, long? ruleId = null, PriceRuleEvent ruleEvent = 0, OperationType targetOperationType = (OperationType) (-1), params Payment[] operationPayments)
        {
            // This check runs before negation is applied, so a disabled condition yields false
            // even when it is negated.
            if (isDisabled || operation == null)
                return false;

            switch (conditionType)
            {
                // The ID-list branches follow one pattern. Plain matching is true if any parameter
                // equals the ID. Negated matching is true only if every parameter differs, so an
                // empty parameter list gives false when plain and true when negated.
                case ConditionType.Partner:
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != operation.PartnerId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == operation.PartnerId);

                case ConditionType.PartnerGroup:
                    // If the partner is missing from the cache, null is passed along and
                    // MatchesGroupHierarchy decides the result.
                    var partner = Partner.Cache.GetById(operation.PartnerId);
                    return MatchesGroupHierarchy(partner, PartnersGroup.Cache);

                case ConditionType.PartnerTag:
                    // The partner is looked up again for each tag ID tested; a partner missing
                    // from the cache counts as having no tags.
                    return MatchesIdCollection(PartnersTag.Cache, tagId => Partner.Cache.GetById(operation.PartnerId)?.TagsIds.Contains(tagId) == true);

                case ConditionType.Object:
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != operation.LocationId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == operation.LocationId);

                case ConditionType.ObjectGroup:
                    var location = Location.Cache.GetById(operation.LocationId);
                    return MatchesGroupHierarchy(location, LocationsGroup.Cache);

                case ConditionType.ObjectTag:
                    // Uses the operation's own location when its ID is positive, and otherwise
                    // falls back to the location stored in the IntObject property; with neither,
                    // the condition fails regardless of negation.
                    if (operation.LocationId > 0)
                    {
                        return MatchesIdCollection(LocationsTag.Cache, tagId => Location.Cache.GetById(operation.LocationId)?.TagsIds.Contains(tagId) == true);
                    }

                    var objectPropId = operation.GetIntPropertyValue(SysProp.IntObject);
                    if (objectPropId > 0)
                    {
                        return MatchesIdCollection(LocationsTag.Cache, tagId => Location.Cache.GetById(objectPropId.Value)?.TagsIds.Contains(tagId) == true);
                    }

                    return false;

                case ConditionType.SourceObject:
                {
                    // Only Transfer operations have separate source and target locations, so any
                    // other operation type falls back to its single LocationId.
                    var _operation = operation as Warehouse.Business.Operations.Transfer;
                    var locationId = _operation?.SourceLocationId ?? operation.LocationId;
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != locationId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == locationId);
                }

                case ConditionType.SourceObjectGroup:
                    var _operation1 = operation as Warehouse.Business.Operations.Transfer;
                    var _locationId1 = _operation1?.SourceLocationId ?? operation.LocationId;
                    var location1 = Location.Cache.GetById(_locationId1);
                    return MatchesGroupHierarchy(location1, LocationsGroup.Cache);

                case ConditionType.SourceObjectTag:
                {
                    var _operation2 = operation as Warehouse.Business.Operations.Transfer;
                    var _locationId = _operation2?.SourceLocationId ?? operation.LocationId;
                    return MatchesIdCollection(LocationsTag.Cache, tagId => Location.Cache.GetById(_locationId)?.TagsIds.Contains(tagId) == true);
                }

                case ConditionType.TargetObject:
                {
                    // This is the target-side version of the source branch above: a Transfer
                    // supplies TargetLocationId, and other operations use LocationId.
                    var _operation = operation as Warehouse.Business.Operations.Transfer;
                    var locationId = _operation?.TargetLocationId ?? operation.LocationId;
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != locationId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == locationId);
                }

                case ConditionType.TargetObjectGroup:
                    var _operation3 = operation as Warehouse.Business.Operations.Transfer;
                    var _locationId3 = _operation3?.TargetLocationId ?? operation.LocationId;
                    var location3 = Location.Cache.GetById(_locationId3);
                    return MatchesGroupHierarchy(location3, LocationsGroup.Cache);

                case ConditionType.TargetObjectTag:
                {
                    var _operation4 = operation as Warehouse.Business.Operations.Transfer;
                    var _locationId = _operation4?.TargetLocationId ?? operation.LocationId;
                    return MatchesIdCollection(LocationsTag.Cache, tagId => Location.Cache.GetById(_locationId)?.TagsIds.Contains(tagId) == true);
                }

                case ConditionType.User:
                    // The impersonated user, when given, takes the place of the user recorded on
                    // the operation, here and in the two branches below.
                    var userId = impersonatedUserId ?? operation.UserId;
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != userId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == userId);

                case ConditionType.UserGroup:
                    var userId2 = impersonatedUserId ?? operation.UserId;
                    var user = User.Cache.GetById(userId2);
                    return MatchesGroupHierarchy(user, UsersGroup.Cache);

                case ConditionType.UserTag:
                    var userId3 = impersonatedUserId ?? operation.UserId;
                    return MatchesIdCollection(UsersTag.Cache, delegate(long tagId) {
                        User byId = User.Cache.GetById(userId3);
                        bool result;
                        if (byId != null)
                        {
                            var tagsIds = byId.TagsIds;
                            result = tagsIds?.Contains(tagId) == true;
                        }
                        else
                            result = false;
                        return result;
                    });

                case ConditionType.LoggedInUser:
                    // Unlike the User branches, this one ignores both the impersonated user and
                    // the operation and reads the session's logged-in user.
                    var loggedInUserId = BusinessDomain.LoggedInUser.Id;

                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt64(x) != loggedInUserId)
                        : conditionParameters.Any(x => Convert.ToInt64(x) == loggedInUserId);

                case ConditionType.LoggedInUserGroup:
                    var loggedInUser = User.Cache.GetById(BusinessDomain.LoggedInUser.Id);
                    return MatchesGroupHierarchy(loggedInUser, UsersGroup.Cache);

                case ConditionType.LoggedInUserTag:
                    return MatchesIdCollection(UsersTag.Cache, delegate(long tagId) {
                        User byId = User.Cache.GetById(BusinessDomain.LoggedInUser.Id);
                        bool result;
                        if (byId != null)
                        {
                            var tagsIds = byId.TagsIds;
                            result = tagsIds?.Contains(tagId) == true;
                        }
                        else
                            result = false;
                        return result;
                    });

                case ConditionType.Time:
                    // Only the time of day is compared. When start is before end the window is
                    // inclusive, so 09:00–17:00 matches 12:00. Otherwise the window wraps past
                    // midnight, so 22:00–06:00 matches both 23:00 and 05:00. Equal start and end
                    // take the wrapping branch and match at every time.
                    ParseDateRange(conditionValue, conditionType, out var startTime1, out var endTime1, out _);
                    var now = BusinessDomain.Now;
                    return (startTime1.TimeOfDay < endTime1.TimeOfDay
                        ? startTime1.TimeOfDay <= now.TimeOfDay && now.TimeOfDay <= endTime1.TimeOfDay
                        : startTime1.TimeOfDay <= now.TimeOfDay || now.TimeOfDay <= endTime1.TimeOfDay) != isNegated;

                case ConditionType.Date:
                    ParseDateRange(conditionValue, conditionType, out var minDate, out var maxDate, out _);
                    // The operation's date, not the current date, must fall inside the inclusive
                    // range.
                    return (minDate <= operation.Date && operation.Date <= maxDate) != isNegated;

                    case ConditionType.DocumentSum:
                    ParseNumericRange(conditionValue, conditionType, out var minAmount, out var maxAmount);
                    return (minAmount <= operation.Total && operation.Total <= maxAmount) != isNegated;

                case ConditionType.TurnoverSum:
                {
                    ParseNumericRange(conditionValue, conditionType, out var minAmount1, out var maxAmount1);
                    // The same condition value is parsed twice, once for the amount range and once
                    // for the turnover period.
                    ParseDateRange(conditionValue, ConditionType.TurnoverPeriod, out var startDate, out var endDate, out _);

                    var partnerId = operation.PartnerId;
                    // Date bounds equal to DateTime.MinValue or MaxValue become null, so turnover
                    // is summed with no start or no end limit on that side.
                    DateTime? startTime = startDate > DateTime.MinValue ? startDate : (DateTime?)null;
                    DateTime? endTime = endDate < DateTime.MaxValue ? endDate : (DateTime?)null;
                    var turnover = Partner.GetTurnover(partnerId, startTime, endTime);

                    return (minAmount1 <= turnover && turnover <= maxAmount1) != isNegated;
                }

                case ConditionType.PaymentSum:
                {
                    ParseNumericRange(conditionValue, conditionType, out var minDebt, out var maxDebt);
                    // The partner's debt, not the operation's own payments, must fall inside the
                    // parsed inclusive range.
                    var debt = Partner.GetDebt(operation.PartnerId);
                    return (minDebt <= debt && debt <= maxDebt) != isNegated;
                }

                case ConditionType.Weekdays:
                    var weekDays = GetWeekDays();
                    // Matches on the weekday of the operation's date, not the weekday of the
                    // current clock.
                    return weekDays.Contains(operation.Date.DayOfWeek) != isNegated;

                case ConditionType.UnpaidDocumentsSum:
                    ParseNumericRange(conditionValue, conditionType, out var minAmountUn, out var maxAmountUn);
                    // The amount is evaluated as of the operation's date, so an older document can
                    // be judged against due dates that expired by that date.
                    var unpaid = Partner.GetUnpaidAmountWithExpiredDueDate(operation.PartnerId, operation.Date);
                    return (minAmountUn <= unpaid && unpaid <= maxAmountUn) != isNegated;

                case ConditionType.ContainsGood:
                    // A good counts if it appears in either the main details or the additional
                    // details; the negated form requires it to be absent from both.
                    var goodsIds = conditionParameters.Select(Convert.ToInt64).ToArray();
                    return isNegated
                        ? !operation.DetailsBase.Any(x => goodsIds.Contains(x.GoodsId))
                          && !operation.AdditionalDetailsBase.Any(x => goodsIds.Contains(x.GoodsId))
                        : operation.DetailsBase.Any(x => goodsIds.Contains(x.GoodsId))
                          || operation.AdditionalDetailsBase.Any(x => goodsIds.Contains(x.GoodsId));

                case ConditionType.ContainsGGroup:
                    // Group IDs are collected from both detail lists into a set, so each group is
                    // tested only once against the parameters.
                    var goodsGr = new HashSet<long>(operation.DetailsBase.Select(x => x.Goods.GoodsGroupId));
                    goodsGr.UnionWith(operation.AdditionalDetailsBase.Select(x => x.Goods.GoodsGroupId));
                
                    return isNegated
                        ? goodsGr.All(x => !conditionParameters.Contains(x))
                        : goodsGr.Any(x => conditionParameters.Contains(x));

                case ConditionType.ContainsGTag:
                    var goodsTags = new HashSet<long>(operation.DetailsBase.Select(x => x.Goods.GoodsTagId));
                    goodsTags.UnionWith(operation.AdditionalDetailsBase.Select(x => x.Goods.GoodsTagId));
                
                    return isNegated
                        ? goodsTags.All(x => !conditionParameters.Contains(x))
                        : goodsTags.Any(x => conditionParameters.Contains(x));

                case ConditionType.ContainsGoodsInPromotion:
                    // The promotion cache and the operation's price group are read once here
                    // instead of once per detail line inside the lambdas.
                    var promotionDescriptionCache = PromotionDescription.Cache;
                    var priceGroupBool = operation.GetPriceGroup();

                    return isNegated
                        ? operation.DetailsBase.All(x => !IsGoodInPromotion(promotionDescriptionCache, x, priceGroupBool))
                          && operation.AdditionalDetailsBase.All(x => !IsGoodInPromotion(promotionDescriptionCache, x, priceGroupBool))
                        : operation.DetailsBase.Any(x => IsGoodInPromotion(promotionDescriptionCache, x, priceGroupBool))
                          || operation.AdditionalDetailsBase.Any(x => IsGoodInPromotion(promotionDescriptionCache, x, priceGroupBool));

                case ConditionType.PaymentTypeUsed:
                    var paymentTypes = GetPaymentTypeIds();
                    // If the caller passed no payments, the operation's stored payments are used
                    // instead, so an explicit empty array cannot be told apart from not passing
                    // any.
                    if (operationPayments.Length == 0)
                    {
                        operationPayments = operation.Payments.ToArray();
                    }
                    var result = operationPayments.Any(x => paymentTypes.Contains(x.PaymentTypeId));
                    // A payment type ID of -2 in the condition also matches payments that have no
                    // payment type, but this is tried only when no typed payment matched.
                    if (!result && paymentTypes.Contains(-2))
                    {
                        result = operationPayments.Any(x => x.PaymentTypeId == null);
                    }
                    return result != isNegated;


                case ConditionType.DatabaseUpdated:
                    var lastUpdate = BusinessDomain.GetDatabaseLastUpdate();
                    // Compares against DateTime.Now rather than BusinessDomain.Now, and is true
                    // when the last update was less than 30 minutes ago.
                    return (lastUpdate.AddMinutes(30) > DateTime.Now) != isNegated;

                case ConditionType.PartnersBirthday:
                    var partner2 = Partner.Cache.GetById(operation.PartnerId);
                    // A partner that is missing, is not a person, or has no usable birthday gives
                    // the bare negation flag, so the condition fails when plain and passes when
                    // negated.
                    if (partner2 == null || partner2.IsPerson == false || partner2.Birthday == null || partner2.Birthday == DateTime.MinValue)
                        return isNegated;

                    var start = Convert.ToDouble(conditionParameters[0]);
                    var end = Convert.ToDouble(conditionParameters[1]);

                    var now2 = BusinessDomain.Today;
                    // The birthday is moved into the current year. The check passes when today
                    // lies between birthday minus the second parameter and birthday plus the
                    // first. Example: a birthday of 10 March with parameters 3 and 2 matches from
                    // 8 March through 13 March.
                    var birthday = ((DateTime) partner2.Birthday).AddYears(now2.Year - ((DateTime) partner2.Birthday).Year);
                    return (birthday.AddDays(start) >= now2 && birthday.AddDays(-end) <= now2) != isNegated;

                case ConditionType.Workstation:
                    // Parameters are compared as strings with the current workstation's name, not
                    // with an ID.
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToString(x) != BusinessDomain.CurrentWorkstation.Name)
                        : conditionParameters.Any(x => Convert.ToString(x) == BusinessDomain.CurrentWorkstation.Name);


                case ConditionType.WorkstationGroup:
                    var workstation = BusinessDomain.CurrentWorkstation;
                    return MatchesGroupHierarchy(workstation, WorkstationsGroup.Cache);


                case ConditionType.RuleAppliedCount:
                    // At least three parameters are required: the maximum count, the number of
                    // periods and the period unit. A fourth, optional boolean restricts counting
                    // to the operation's partner.
                    if (conditionParameters.Length < 3 || ruleId == null)
                        return false;
                
                    var maxCnt = conditionParameters.Length >= 1 ? (int) conditionParameters[0] : 0;
                    var pastNum = conditionParameters.Length >= 2 ? (int) conditionParameters[1] : 0;
                    var pastUnit = conditionParameters.Length >= 3 ? (DateUnits) conditionParameters[2] : DateUnits.Day;
                    var perPartner = conditionParameters.Length >= 4 && (bool) conditionParameters[3];
                    
                    
                    // The date starts at tomorrow and is moved back by the chosen number of
                    // periods. Example: Week with 2 gives tomorrow minus 14 days. That date is
                    // then passed as the date argument to the usage count.
                    var dateTo = BusinessDomain.Today.AddDays(1);
                    switch (pastUnit)
                    {
                        case DateUnits.Day:
                            dateTo = dateTo.AddDays(-pastNum);
                            break;
                        case DateUnits.Week:
                            dateTo = dateTo.AddDays(-pastNum * 7);
                            break;
                        case DateUnits.Month:
                            dateTo = dateTo.AddMonths(-pastNum);
                            break;
                        case DateUnits.Year:
                            dateTo = dateTo.AddYears(-pastNum);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // A partner ID of 0 is passed when counting across all partners.
                    var cnt = Operation.CountPriceRuleUsages(ruleId.Value, perPartner ? operation.PartnerId : 0, dateTo);
                    // Plain matching needs fewer uses than the maximum, and negated matching needs
                    // more. A count exactly equal to the maximum therefore fails in both modes.
                    return isNegated
                        ? cnt > maxCnt
                        : cnt < maxCnt ;

                case ConditionType.Event:
                    // The first parameter is parsed by its string form into a PriceRuleEvent. A
                    // missing or unparsable value fails the condition even when it is negated.
                    if (conditionParameters.Length == 0 || conditionParameters[0] == null || !Enum.TryParse(conditionParameters[0].ToString(), out PriceRuleEvent eventValue))
                        return false;

                    return (ruleEvent == eventValue) != isNegated;

                case ConditionType.TargetOperationType:
                    // The value -1 is the default meaning that no target type was supplied, and in
                    // that case the condition fails in both modes.
                    if (targetOperationType == (OperationType)(-1))
                        return false;
                
                    var targetOpType = (int) targetOperationType;
                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt32(x) != targetOpType)
                        : conditionParameters.Any(x => Convert.ToInt32(x) == targetOpType);
                    
                case ConditionType.OperationStatus:
                    // An operation without a state property is treated as state 0.
                    var opState = operation.GetIntPropertyValue(SysProp.IntOperationState).GetValueOrDefault();

                    return isNegated
                        ? conditionParameters.All(x => Convert.ToInt32(x) != opState)
                        : conditionParameters.Any(x => Convert.ToInt32(x) == opState);
            }


            // Condition types that have no case above do not restrict the rule and always pass.
            return true;
        }
	}

	#endregion
}
