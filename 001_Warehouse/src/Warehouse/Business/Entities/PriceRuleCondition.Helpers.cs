/*
 * Nested helper classes for PriceRuleCondition that each hold one or a few values in public fields
 * and expose instance methods shaped as predicates, selectors or resolvers; ConditionPairMatcher,
 * for example, passes IsNotEqualToValue straight to LINQ All as a method group. The caller must
 * fill the fields before using a method, because the methods read them without null checks. The
 * resolvers turn a loosely typed parameter value into a cached entity: numeric text is looked up
 * by id, any other text by code with OperationType.Any, and tags are looked up by id only. The
 * Transform methods run an entity's display text through a caller-supplied delegate, and
 * DelegateCache keeps reusable delegates in static fields for each group type.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Business.Operations;
using Warehouse.Data;

#endregion Imports

namespace Warehouse.Business.Entities;

public partial class PriceRuleCondition
{
    #region Nested types

    /// <summary>
    /// Matches promotions, payments and ids against captured values
    /// </summary>
    private sealed partial class PromotionFilter
    {
        /// <summary>
        /// True only when the description's price group equals this filter's PriceGroup value.
        /// </summary>
        internal bool IsInPriceGroup(PromotionDescription description)
        {
            return description.PriceGroup == PriceGroup;
        }

        /// <summary>
        /// Both tests must hold, so a payment whose type id is listed in TypeIds is still rejected
        /// when its payment type's base type is Advance.
        /// </summary>
        internal bool MatchesTypeIds(Payment payment)
        {
            return TypeIds.Contains(payment.TypeId) && payment.Type.BaseType != BasePaymentType.Advance;
        }

        /// <summary>
        /// Convert.ToInt64 accepts any convertible boxed value, so an int 5, a long 5 and the
        /// string "5" all count as 5 here; a null value converts to 0, and text that is not a
        /// number throws instead of returning false.
        /// </summary>
        internal bool IsNotFirstId(object value)
        {
            return FirstId != Convert.ToInt64(value);
        }

        /// <summary>
        /// Exact opposite of IsNotFirstId, with the same conversion rules.
        /// </summary>
        internal bool IsFirstId(object value)
        {
            return FirstId == Convert.ToInt64(value);
        }

        /// <summary>
        /// Same conversion as the FirstId checks, but against SecondId.
        /// </summary>
        internal bool IsNotSecondId(object value)
        {
            return SecondId != Convert.ToInt64(value);
        }

        internal bool IsSecondId(object value)
        {
            return SecondId == Convert.ToInt64(value);
        }
    }

    /// <summary>
    /// Matches item ids against an operation detail
    /// </summary>
    private sealed class ItemIdMatcher
    {
        /// <summary>
        /// Must be assigned before MatchesItemId runs; a null Operation throws on access.
        /// </summary>
        public OperationDetail Operation;

        /// <summary>
        /// With Operation.ItemId equal to 12, passing 12 returns true and any other id returns
        /// false.
        /// </summary>
        internal bool MatchesItemId(long itemId)
        {
            return Operation.ItemId == itemId;
        }
    }

    /// <summary>
    /// Resolves codes of cached entities
    /// </summary>
    private sealed class CodeResolver<TEntity> where TEntity : class, ICacheableEntity<TEntity>, new()
    {
        /// <summary>
        /// Used only by ResolveCode; Entity is used only by the prefix checks, so each path needs
        /// only its own field set.
        /// </summary>
        public CacheEntityCollection<TEntity> Collection;
        public TEntity Entity;

        /// <summary>
        /// Text that parses as a long is looked up by id only, with no fallback to a code lookup,
        /// so an entity whose code consists only of digits is never found by that code. For
        /// example, "42" goes to GetById(42) and "A-7" goes to GetByCode. Null is returned when the
        /// lookup finds nothing, and a null value throws on ToString.
        /// </summary>
        internal string ResolveCode(object value)
        {
            string text = value.ToString();
            long id;
            if (long.TryParse(text, out id))
            {
                TEntity byId = Collection.GetById(id);
                if (byId != null)
                {
                    return ((IIdentifiableEntity)byId).Code;
                }
            }
            else
            {
                TEntity byCode = Collection.GetByCode(text, OperationType.Any);
                if (byCode != null)
                {
                    return ((IIdentifiableEntity)byCode).Code;
                }
            }
            return null;
        }

        /// <summary>
        /// Single-argument string.StartsWith compares using the current culture, not ordinal rules;
        /// Entity and its Code must be non-null.
        /// </summary>
        internal bool CodeDoesNotStartWith(string prefix)
        {
            return !((IIdentifiableEntity)Entity).Code.StartsWith(prefix);
        }

        internal bool CodeStartsWith(string prefix)
        {
            return ((IIdentifiableEntity)Entity).Code.StartsWith(prefix);
        }
    }

    /// <summary>
    /// Compares a condition with another one
    /// </summary>
    private sealed class ConditionComparer
    {
        public PriceRuleCondition Other;

        /// <summary>
        /// Overlapping means the same type and negation, and this condition leaves open a bound
        /// that Other sets. For example, a condition with only a maximum against an Other that has
        /// both bounds gives true through the first clause, while two conditions with identical
        /// bounds give false.
        /// </summary>
        internal bool IsOverlapping(PriceRuleCondition condition)
        {
            return condition.Type == Other.conditionType && condition.isNegated == Other.isNegated && (!condition.hasMinimum && Other.hasMinimum || !condition.hasMaximum && Other.hasMaximum);
        }
    }

    /// <summary>
    /// Holds cached delegates for groups
    /// </summary>
    [Serializable]
    private sealed class DelegateCache<TGroup> where TGroup : GroupBase, ICacheableEntity<TGroup>, new()
    {
        /// <summary>
        /// These fields are static, so each closed TGroup type has its own set, shared by every
        /// caller that uses that type.
        /// </summary>
        public static Func<TGroup, bool> NotNullFilter;
        public static Func<TGroup, long> IdSelector;
        public static Func<TGroup, IEnumerable<long>> ChildIdsSelector;
        /// <summary>
        /// A single shared object whose instance methods are stored into the static delegate
        /// fields, so they are created once per TGroup type.
        /// </summary>
        public static readonly DelegateCache<TGroup> Instance = new DelegateCache<TGroup>();

        internal bool IsNotNull(TGroup group)
        {
            return group != null;
        }

        internal IEnumerable<long> GetSelfAndChildIds(TGroup group)
        {
            List<long> ids = new List<long> { group.Id };
            // IdSelector is created from Instance.GetId on first use and then reused. OfType keeps
            // only direct children of type TGroup, so grandchildren and children of other types
            // are left out. For example, group 1 with children 2 and 3 yields [1, 2, 3], with the
            // group's own id always first.
            ids.AddRange(group.Children.OfType<TGroup>().Select(IdSelector ?? (IdSelector = Instance.GetId)));
            return ids;
        }

        internal long GetId(TGroup group)
        {
            return group.Id;
        }
    }

    /// <summary>
    /// Matches the parameters of two conditions
    /// </summary>
    private sealed class ConditionPairMatcher
    {
        public PriceRuleCondition First;
        public PriceRuleCondition Second;

        /// <summary>
        /// True when no parameter of First equals value, and also true when First has no
        /// parameters. The static Equals compares boxed types as well, so a boxed int 5 does not
        /// equal a boxed long 5.
        /// </summary>
        internal bool MatchesAllOfFirst(object value)
        {
            ValueInequalityMatcher matcher = new ValueInequalityMatcher();
            matcher.Value = value;
            return First.conditionParameters.All(matcher.IsNotEqualToValue);
        }

        /// <summary>
        /// Same rule as MatchesAllOfFirst, applied to Second's parameters through
        /// ValueInequalityChecker.
        /// </summary>
        internal bool MatchesAllOfSecond(object value)
        {
            ValueInequalityChecker checker = new ValueInequalityChecker();
            checker.Value = value;
            return Second.conditionParameters.All(checker.IsNotEqualToValue);
        }
    }

    /// <summary>
    /// Excludes item ids of an operation detail
    /// </summary>
    private sealed class ItemIdExclusion
    {
        public OperationDetail Operation;

        /// <summary>
        /// Inverse of ItemIdMatcher.MatchesItemId; Operation must be set first.
        /// </summary>
        internal bool IsNotItemId(long itemId)
        {
            return Operation.ItemId != itemId;
        }
    }

    /// <summary>
    /// Matches price group names
    /// </summary>
    private sealed class PriceGroupNameMatcher
    {
        public string ExpectedName;

        /// <summary>
        /// Uses ordinal string equality on the pair's value, so names that differ only in case do
        /// not match, and a null ExpectedName matches only a null value.
        /// </summary>
        internal bool MatchesPriceGroupName(KeyValuePair<PriceGroup, string> pair)
        {
            return pair.Value == ExpectedName;
        }
    }

    /// <summary>
    /// Checks item ids of an operation detail
    /// </summary>
    private sealed class ItemIdChecker
    {
        public OperationDetail Operation;

        internal bool IsSameItemId(long itemId)
        {
            return Operation.ItemId == itemId;
        }
    }

    /// <summary>
    /// Checks values for inequality
    /// </summary>
    private sealed class ValueInequalityMatcher
    {
        public object Value;

        internal bool IsNotEqualToValue(object other)
        {
            // The static Equals treats two nulls as equal, so a null Value and a null other return
            // false.
            return !Equals(other, Value);
        }
    }

    /// <summary>
    /// Resolves and transforms names of condition parameters
    /// </summary>
    private sealed class NameResolver
    {
        /// <summary>
        /// Applied to every name this resolver produces; it must be set before any Transform method
        /// runs.
        /// </summary>
        public Func<string, string> Transform;
        /// <summary>
        /// Overwritten by every Resolve call, so it keeps only the id from the most recent call;
        /// when parsing fails, TryParse leaves it at 0.
        /// </summary>
        public long parsedId;

        internal string TransformPartnerName(Partner partner)
        {
            return Transform(partner.Name);
        }

        /// <summary>
        /// Numeric text is looked up by id, and anything else is looked up as a code; either lookup
        /// may return null when nothing matches.
        /// </summary>
        internal PartnersGroup ResolvePartnersGroup(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return PartnersGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return PartnersGroup.Cache.GetById(parsedId);
        }

        internal string TransformPartnersGroupName(PartnersGroup group)
        {
            return Transform(group.Name);
        }

        /// <summary>
        /// Tags are found by numeric id only, so non-numeric text returns null instead of being
        /// looked up by code.
        /// </summary>
        internal PartnersTag ResolvePartnersTag(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return PartnersTag.Cache.GetById(parsedId);
        }

        internal string TransformPartnersTagName(PartnersTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformLocationName(Location location)
        {
            return Transform(location.Name);
        }

        internal LocationsGroup ResolveLocationsGroup(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return LocationsGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return LocationsGroup.Cache.GetById(parsedId);
        }

        internal string TransformLocationsGroupName(LocationsGroup group)
        {
            return Transform(group.Name);
        }

        internal LocationsTag ResolveLocationsTag(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return LocationsTag.Cache.GetById(parsedId);
        }

        internal string TransformLocationsTagName(LocationsTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformLocationCaption(Location location)
        {
            return Transform(location.Name);
        }

        /// <summary>
        /// Same lookup rule as ResolveLocationsGroup: numeric text by id, other text by code.
        /// </summary>
        internal LocationsGroup ResolveLocationsGroupByKey(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return LocationsGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return LocationsGroup.Cache.GetById(parsedId);
        }

        internal string TransformLocationsGroupLabel(LocationsGroup group)
        {
            return Transform(group.Name);
        }

        /// <summary>
        /// Same rule as ResolveLocationsTag: non-numeric text gives null.
        /// </summary>
        internal LocationsTag ResolveLocationsTagByKey(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return LocationsTag.Cache.GetById(parsedId);
        }

        internal string TransformLocationsTagLabel(LocationsTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformLocationTitle(Location location)
        {
            return Transform(location.Name);
        }

        internal LocationsGroup ResolveLocationsGroupByName(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return LocationsGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return LocationsGroup.Cache.GetById(parsedId);
        }

        internal string TransformLocationsGroupTitle(LocationsGroup group)
        {
            return Transform(group.Name);
        }

        internal LocationsTag ResolveLocationsTagByName(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return LocationsTag.Cache.GetById(parsedId);
        }

        internal string TransformLocationsTagTitle(LocationsTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformUserName(User user)
        {
            return Transform(user.Name);
        }

        /// <summary>
        /// Numeric text selects a users group by id, and other text selects one by code.
        /// </summary>
        internal UsersGroup ResolveUsersGroup(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return UsersGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return UsersGroup.Cache.GetById(parsedId);
        }

        internal string TransformUsersGroupName(UsersGroup group)
        {
            return Transform(group.Name);
        }

        /// <summary>
        /// Non-numeric text gives null, since users tags are looked up by id only.
        /// </summary>
        internal UsersTag ResolveUsersTag(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return UsersTag.Cache.GetById(parsedId);
        }

        internal string TransformUsersTagName(UsersTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformUserLabel(User user)
        {
            return Transform(user.Name);
        }

        internal UsersGroup ResolveUsersGroupByKey(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return UsersGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return UsersGroup.Cache.GetById(parsedId);
        }

        internal string TransformUsersGroupLabel(UsersGroup group)
        {
            return Transform(group.Name);
        }

        internal UsersTag ResolveUsersTagByKey(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return UsersTag.Cache.GetById(parsedId);
        }

        internal string TransformUsersTagLabel(UsersTag tag)
        {
            return Transform(tag.Name);
        }

        internal string TransformItemName(Item item)
        {
            return Transform(item.Name);
        }

        /// <summary>
        /// Same id-then-code rule as the other group resolvers, using the items group cache.
        /// </summary>
        internal ItemsGroup ResolveItemsGroup(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return ItemsGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return ItemsGroup.Cache.GetById(parsedId);
        }

        internal string TransformItemsGroupName(ItemsGroup group)
        {
            return Transform(group.Name);
        }

        /// <summary>
        /// Items tags are looked up by id only; text that does not parse gives null.
        /// </summary>
        internal ItemsTag ResolveItemsTag(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return null;
            }
            return ItemsTag.Cache.GetById(parsedId);
        }

        internal string TransformItemsTagName(ItemsTag tag)
        {
            return Transform(tag.Name);
        }

        /// <summary>
        /// Uses the current culture's abbreviated day name, so the text depends on the thread
        /// culture; in en-US, DayOfWeek.Monday becomes "Mon" before Transform is applied.
        /// </summary>
        internal string TransformDayOfWeekName(DayOfWeek dayOfWeek)
        {
            return Transform(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(dayOfWeek));
        }

        internal string TransformPaymentTypeName(PaymentType paymentType)
        {
            return Transform(paymentType.Name);
        }

        internal string TransformWorkstationName(Workstation workstation)
        {
            return Transform(workstation.Name);
        }

        /// <summary>
        /// Workstation groups follow the same id-then-code lookup rule.
        /// </summary>
        internal WorkstationsGroup ResolveWorkstationsGroup(object value)
        {
            if (!long.TryParse(value.ToString(), out parsedId))
            {
                return WorkstationsGroup.Cache.GetByCode(value.ToString(), OperationType.Any);
            }
            return WorkstationsGroup.Cache.GetById(parsedId);
        }

        internal string TransformWorkstationsGroupName(WorkstationsGroup group)
        {
            return Transform(group.Name);
        }

        /// <summary>
        /// The event's text comes from GetEventName and is then passed through Transform.
        /// </summary>
        internal string TransformPriceRuleEventName(PriceRuleEvent priceRuleEvent)
        {
            return Transform(GetEventName(priceRuleEvent));
        }

        internal string TransformOperationTypeName(object value)
        {
            // The value is converted to long, narrowed to int and then cast to the enum, so a
            // stored value such as the string "3" or a boxed long 3 both select enum value 3.
            return Transform(Translator.GetOperationTypeName((OperationType)(int)Convert.ToInt64(value)));
        }

        internal string TransformOperationStatusName(object value)
        {
            return Transform(Translator.GetOperationStatusName((OperationStatus)(int)Convert.ToInt64(value)));
        }
    }

    /// <summary>
    /// Checks tag assignments of an item
    /// </summary>
    private sealed class ItemTagChecker
    {
        public long ItemId;

        /// <summary>
        /// Asks only for a direct tag connection between ItemId and the given tag.
        /// </summary>
        internal bool IsItemTagAssigned(long tagId)
        {
            return ItemsTag.ConnectionCache.CheckIfAssigned(ItemId, tagId, TagConnectionType.Direct);
        }
    }

    /// <summary>
    /// Checks values for inequality
    /// </summary>
    private sealed class ValueInequalityChecker
    {
        public object Value;

        internal bool IsNotEqualToValue(object other)
        {
            return !Equals(other, Value);
        }
    }

    /// <summary>
    /// Matches an operation against condition values
    /// </summary>
    private sealed partial class OperationFilter
    {
        public Operation Operation;
        public long TargetId;
        public long OtherId;
        public PriceRuleCondition Condition;

        /// <summary>
        /// Converts value with Convert.ToInt64, so text that is not a number throws and null counts
        /// as 0.
        /// </summary>
        internal bool IsNotPartnerId(object value)
        {
            return Operation.PartnerId != Convert.ToInt64(value);
        }

        internal bool IsPartnerId(object value)
        {
            return Operation.PartnerId == Convert.ToInt64(value);
        }

        internal bool IsPartnerTagAssigned(long tagId)
        {
            // Checks for a direct connection between the operation's partner and the tag.
            return PartnersTag.ConnectionCache.CheckIfAssigned(Operation.PartnerId, tagId, TagConnectionType.Direct);
        }

        internal bool IsNotLocationId(object value)
        {
            return Operation.LocationId != Convert.ToInt64(value);
        }

        internal bool IsLocationId(object value)
        {
            return Operation.LocationId == Convert.ToInt64(value);
        }

        internal bool IsLocationTagAssigned(long tagId)
        {
            // Checks for a direct connection between the operation's location and the tag.
            return LocationsTag.ConnectionCache.CheckIfAssigned(Operation.LocationId, tagId, TagConnectionType.Direct);
        }

        internal bool IsNotTargetId(object value)
        {
            // Compares with the captured TargetId instead of an operation field; conversion
            // follows the same rules as the partner checks.
            return TargetId != Convert.ToInt64(value);
        }

        internal bool IsTargetId(object value)
        {
            return TargetId == Convert.ToInt64(value);
        }

        internal bool IsTargetTagAssigned(long tagId)
        {
            // TargetId is checked against the locations tag connections, so it is treated as a
            // location id here.
            return LocationsTag.ConnectionCache.CheckIfAssigned(TargetId, tagId, TagConnectionType.Direct);
        }
    }

    #endregion Nested types
}
