/*
 * Builds a translated, human-readable sentence for a price rule condition from its condition type,
 * its negation flag and its loosely typed parameter array. A single switch on the condition type
 * decides how to read the parameters. Entity lists are cast or resolved through a NameResolver,
 * named, and then joined. Dates, amounts and counts are formatted first and then passed through
 * the caller's formatting delegate. Fixed cases return a translated sentence directly. A case that
 * finds its parameters incomplete breaks out, which marks the condition disabled and returns the
 * type name followed by its missing-parameter message; only types without a case fall back to the
 * stored formula text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Warehouse.Business.Operations;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public partial class PriceRuleCondition
	{
		/// <summary>
		/// Returns one translated line describing this condition, choosing a template by condition
		/// type and by whether the condition is negated. The delegate lets the caller decorate each
		/// inserted value while the surrounding template text stays untouched. The method is not
		/// read-only: when a handled type lacks usable parameters, it sets isDisabled before
		/// returning the fallback message.
		/// </summary>
		public string ToMarkupString(Func<string, string> formatValue)
		{
			// One resolver serves every case below. It maps raw parameter values to entities and
			// entities to display names, so it must receive the delegate before any of its methods
			// are handed to Select.
			NameResolver resolver = new NameResolver();
			resolver.Transform = formatValue;
			// A null delegate is replaced with an identity function so later calls never need a
			// null check; passing null and passing s => s therefore give the same text.
			if (resolver.Transform == null)
			{
				resolver.Transform = (string s) => s;
			}
			// Kept as a local because the scalar cases below (times, dates, amounts, counts,
			// birthdays) call the delegate directly instead of going through a resolver name
			// method.
			Func<string, string> formatString = resolver.Transform;
			// Every case ends in one of three ways: it returns a formatted string, it breaks out
			// to the disabled fallback after the switch, or it throws for an enum value it has no
			// wording for.
			switch (conditionType)
			{
				case PriceRuleCondition.ConditionType.Partner:
				{
					// Only the first slot is tested for null, so the array needs at least one
					// element; a null first slot counts as no selection and leads to the disabled
					// fallback.
					if (conditionParameters[0] != null)
					{
						// The as-cast keeps Partner instances and turns any other value into null,
						// which the next check then rejects.
						Partner[] array = conditionParameters.Select<object, Partner>((object v) => v as Partner).ToArray<Partner>();
						// If even one slot is not a Partner, the whole list is rejected rather
						// than shown in part, so the condition is reported as incomplete.
						if (!array.Any<Partner>((Partner p) => p == null))
						{
							string[] strArray = array.Select<Partner, string>(resolver.TransformPartnerName).ToArray<string>();
							// The length check is what stops an empty result; once the earlier
							// checks pass, the array holds one name per parameter.
							if (strArray.Length > 0)
							{
								// The template has one placeholder for the joined names. Names are
								// joined by a translated word with the separator string on both
								// sides, so names A, B and C become A + sep + word + sep + B + sep
								// + word + sep + C.
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814099), null) : Translator.GetString(StringTable.GetString2(-1981814073), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray));
							}
						}
					}
					break;
				}
				// Same shape as the partner case, but values go through a resolver method instead
				// of a plain cast, and a null from the resolver rejects the whole list.
				case PriceRuleCondition.ConditionType.PartnerGroup:
				{
					if (conditionParameters[0] != null)
					{
						PartnersGroup[] array1 = conditionParameters.Select<object, PartnersGroup>(resolver.ResolvePartnersGroup).ToArray<PartnersGroup>();
						if (!array1.Any<PartnersGroup>((PartnersGroup p) => p == null))
						{
							string[] strArray1 = array1.Select<PartnersGroup, string>(resolver.TransformPartnersGroupName).ToArray<string>();
							if (strArray1.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814189), null) : Translator.GetString(StringTable.GetString2(-1981814170), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray1));
							}
						}
					}
					break;
				}
				// Tags follow the group pattern: resolve, reject the list if any value resolves to
				// null, name, join, then fill the plain or negated template.
				case PriceRuleCondition.ConditionType.PartnerTag:
				{
					if (conditionParameters[0] != null)
					{
						PartnersTag[] array2 = conditionParameters.Select<object, PartnersTag>(resolver.ResolvePartnersTag).ToArray<PartnersTag>();
						if (!array2.Any<PartnersTag>((PartnersTag p) => p == null))
						{
							string[] strArray2 = array2.Select<PartnersTag, string>(resolver.TransformPartnersTagName).ToArray<string>();
							if (strArray2.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813810), null) : Translator.GetString(StringTable.GetString2(-1981814260), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray2));
							}
						}
					}
					break;
				}
				// Object conditions use the plain as-cast to Location, like partners, with their
				// own pair of templates.
				case PriceRuleCondition.ConditionType.Object:
				{
					if (conditionParameters[0] != null)
					{
						Location[] array3 = conditionParameters.Select<object, Location>((object v) => v as Location).ToArray<Location>();
						if (!array3.Any<Location>((Location p) => p == null))
						{
							string[] strArray3 = array3.Select<Location, string>(resolver.TransformLocationName).ToArray<string>();
							if (strArray3.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813903), null) : Translator.GetString(StringTable.GetString2(-1981813876), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray3));
							}
						}
					}
					break;
				}
				// Location groups are resolved rather than cast; any null result sends the
				// condition to the disabled fallback.
				case PriceRuleCondition.ConditionType.ObjectGroup:
				{
					if (conditionParameters[0] != null)
					{
						LocationsGroup[] array4 = conditionParameters.Select<object, LocationsGroup>(resolver.ResolveLocationsGroup).ToArray<LocationsGroup>();
						if (!array4.Any<LocationsGroup>((LocationsGroup p) => p == null))
						{
							string[] strArray4 = array4.Select<LocationsGroup, string>(resolver.TransformLocationsGroupName).ToArray<string>();
							if (strArray4.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813986), null) : Translator.GetString(StringTable.GetString2(-1981813982), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray4));
							}
						}
					}
					break;
				}
				// Location tags use the same resolve, reject, name and join sequence as partner
				// tags.
				case PriceRuleCondition.ConditionType.ObjectTag:
				{
					if (conditionParameters[0] != null)
					{
						LocationsTag[] array5 = conditionParameters.Select<object, LocationsTag>(resolver.ResolveLocationsTag).ToArray<LocationsTag>();
						if (!array5.Any<LocationsTag>((LocationsTag p) => p == null))
						{
							string[] strArray5 = array5.Select<LocationsTag, string>(resolver.TransformLocationsTagName).ToArray<string>();
							if (strArray5.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814633), null) : Translator.GetString(StringTable.GetString2(-1981814570), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray5));
							}
						}
					}
					break;
				}
				// Source-side location conditions use the same Location type as the Object case
				// but a different name method and their own templates, so source wording stays
				// separate.
				case PriceRuleCondition.ConditionType.SourceObject:
				{
					if (conditionParameters[0] != null)
					{
						Location[] array6 = conditionParameters.Select<object, Location>((object v) => v as Location).ToArray<Location>();
						if (!array6.Any<Location>((Location p) => p == null))
						{
							// Using TransformLocationCaption here changes only how names appear;
							// which values are accepted is decided by the cast and null check
							// above.
							string[] strArray6 = array6.Select<Location, string>(resolver.TransformLocationCaption).ToArray<string>();
							if (strArray6.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814782), null) : Translator.GetString(StringTable.GetString2(-1981814700), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray6));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.SourceObjectGroup:
				{
					if (conditionParameters[0] != null)
					{
						// Each side has its own group resolver: ResolveLocationsGroup for Object,
						// ResolveLocationsGroupByKey here, and ResolveLocationsGroupByName for the
						// target side.
						LocationsGroup[] array7 = conditionParameters.Select<object, LocationsGroup>(resolver.ResolveLocationsGroupByKey).ToArray<LocationsGroup>();
						if (!array7.Any<LocationsGroup>((LocationsGroup p) => p == null))
						{
							string[] strArray7 = array7.Select<LocationsGroup, string>(resolver.TransformLocationsGroupLabel).ToArray<string>();
							if (strArray7.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814351), null) : Translator.GetString(StringTable.GetString2(-1981814276), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray7));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.SourceObjectTag:
				{
					if (conditionParameters[0] != null)
					{
						// Source tags resolve with ResolveLocationsTagByKey and are named with the
						// label method, mirroring the source group case.
						LocationsTag[] array8 = conditionParameters.Select<object, LocationsTag>(resolver.ResolveLocationsTagByKey).ToArray<LocationsTag>();
						if (!array8.Any<LocationsTag>((LocationsTag p) => p == null))
						{
							string[] strArray8 = array8.Select<LocationsTag, string>(resolver.TransformLocationsTagLabel).ToArray<string>();
							if (strArray8.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981814468), null) : Translator.GetString(StringTable.GetString2(-1981814414), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray8));
							}
						}
					}
					break;
				}
				// Target-side conditions repeat the source pattern with title-based name methods
				// and their own templates.
				case PriceRuleCondition.ConditionType.TargetObject:
				{
					if (conditionParameters[0] != null)
					{
						Location[] array9 = conditionParameters.Select<object, Location>((object v) => v as Location).ToArray<Location>();
						if (!array9.Any<Location>((Location p) => p == null))
						{
							string[] strArray9 = array9.Select<Location, string>(resolver.TransformLocationTitle).ToArray<string>();
							if (strArray9.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813072), null) : Translator.GetString(StringTable.GetString2(-1981813054), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray9));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.TargetObjectGroup:
				{
					if (conditionParameters[0] != null)
					{
						// The target group resolver is ResolveLocationsGroupByName; keep it paired
						// with TransformLocationsGroupTitle.
						LocationsGroup[] array10 = conditionParameters.Select<object, LocationsGroup>(resolver.ResolveLocationsGroupByName).ToArray<LocationsGroup>();
						if (!array10.Any<LocationsGroup>((LocationsGroup p) => p == null))
						{
							string[] strArray10 = array10.Select<LocationsGroup, string>(resolver.TransformLocationsGroupTitle).ToArray<string>();
							if (strArray10.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813201), null) : Translator.GetString(StringTable.GetString2(-1981813142), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray10));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.TargetObjectTag:
				{
					if (conditionParameters[0] != null)
					{
						// Target tags resolve with ResolveLocationsTagByName and are named with
						// the title method.
						LocationsTag[] array11 = conditionParameters.Select<object, LocationsTag>(resolver.ResolveLocationsTagByName).ToArray<LocationsTag>();
						if (!array11.Any<LocationsTag>((LocationsTag p) => p == null))
						{
							string[] strArray11 = array11.Select<LocationsTag, string>(resolver.TransformLocationsTagTitle).ToArray<string>();
							if (strArray11.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812822), null) : Translator.GetString(StringTable.GetString2(-1981812768), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray11));
							}
						}
					}
					break;
				}
				// User conditions hold User instances directly and use the plain as-cast.
				case PriceRuleCondition.ConditionType.User:
				{
					if (conditionParameters[0] != null)
					{
						User[] array12 = conditionParameters.Select<object, User>((object v) => v as User).ToArray<User>();
						if (!array12.Any<User>((User p) => p == null))
						{
							string[] strArray12 = array12.Select<User, string>(resolver.TransformUserName).ToArray<string>();
							if (strArray12.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812903), null) : Translator.GetString(StringTable.GetString2(-1981812880), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray12));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.UserGroup:
				{
					if (conditionParameters[0] != null)
					{
						// User groups are resolved, not cast, and rejected as a whole if any value
						// fails to resolve.
						UsersGroup[] array13 = conditionParameters.Select<object, UsersGroup>(resolver.ResolveUsersGroup).ToArray<UsersGroup>();
						if (!array13.Any<UsersGroup>((UsersGroup p) => p == null))
						{
							string[] strArray13 = array13.Select<UsersGroup, string>(resolver.TransformUsersGroupName).ToArray<string>();
							if (strArray13.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813506), null) : Translator.GetString(StringTable.GetString2(-1981812978), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray13));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.UserTag:
				{
					if (conditionParameters[0] != null)
					{
						UsersTag[] array14 = conditionParameters.Select<object, UsersTag>(resolver.ResolveUsersTag).ToArray<UsersTag>();
						if (!array14.Any<UsersTag>((UsersTag p) => p == null))
						{
							string[] strArray14 = array14.Select<UsersTag, string>(resolver.TransformUsersTagName).ToArray<string>();
							if (strArray14.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813649), null) : Translator.GetString(StringTable.GetString2(-1981813590), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray14));
							}
						}
					}
					break;
				}
				// Shares the User type with the User case but uses TransformUserLabel and separate
				// templates.
				case PriceRuleCondition.ConditionType.LoggedInUser:
				{
					if (conditionParameters[0] != null)
					{
						User[] loggedUsers = conditionParameters.Select<object, User>((object v) => v as User).ToArray<User>();
						if (!loggedUsers.Any<User>((User p) => p == null))
						{
							string[] loggedUserNames = loggedUsers.Select<User, string>(resolver.TransformUserLabel).ToArray<string>();
							if (loggedUserNames.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813760), null) : Translator.GetString(StringTable.GetString2(-1981813728), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), loggedUserNames));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.LoggedInUserGroup:
				{
					if (conditionParameters[0] != null)
					{
						// Logged-in user groups use the key-based resolver and label name method.
						UsersGroup[] loggedGroups = conditionParameters.Select<object, UsersGroup>(resolver.ResolveUsersGroupByKey).ToArray<UsersGroup>();
						string[] loggedGroupNames = loggedGroups.Select<UsersGroup, string>(resolver.TransformUsersGroupLabel).ToArray<string>();
						if (loggedGroupNames.Length > 0)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813293), null) : Translator.GetString(StringTable.GetString2(-1981813268), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), loggedGroupNames));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.LoggedInUserTag:
				{
					if (conditionParameters[0] != null)
					{
						// Logged-in user tags use the key-based tag resolver; a null result
						// rejects the list.
						UsersTag[] loggedTags = conditionParameters.Select<object, UsersTag>(resolver.ResolveUsersTagByKey).ToArray<UsersTag>();
						if (!loggedTags.Any<UsersTag>((UsersTag p) => p == null))
						{
							string[] loggedTagNames = loggedTags.Select<UsersTag, string>(resolver.TransformUsersTagLabel).ToArray<string>();
							if (loggedTagNames.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813390), null) : Translator.GetString(StringTable.GetString2(-1981813370), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), loggedTagNames));
							}
						}
					}
					break;
				}
				// Good and ContainsGood share one parameter path; only the final template differs,
				// and it is picked by testing conditionType again after the names are joined.
				case PriceRuleCondition.ConditionType.Good:
				case PriceRuleCondition.ConditionType.ContainsGood:
				{
					if (conditionParameters[0] != null)
					{
						Item[] array15 = conditionParameters.Select<object, Item>((object v) => v as Item).ToArray<Item>();
						if (!array15.Any<Item>((Item p) => p == null))
						{
							string[] strArray15 = array15.Select<Item, string>(resolver.TransformItemName).ToArray<string>();
							if (strArray15.Length > 0)
							{
								// Joined once so that both template choices below reuse the same
								// name list.
								string str = string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray15);
								if (conditionType == PriceRuleCondition.ConditionType.Good)
								{
									return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981813500), null) : Translator.GetString(StringTable.GetString2(-1981813462), null)), str);
								}
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812017), null) : Translator.GetString(StringTable.GetString2(-1981813478), null)), str);
							}
						}
					}
					break;
				}
				// Item groups follow the same split between the GoodGroup and ContainsGGroup
				// templates.
				case PriceRuleCondition.ConditionType.GoodGroup:
				case PriceRuleCondition.ConditionType.ContainsGGroup:
				{
					if (conditionParameters[0] != null)
					{
						ItemsGroup[] array16 = conditionParameters.Select<object, ItemsGroup>(resolver.ResolveItemsGroup).ToArray<ItemsGroup>();
						string[] strArray16 = array16.Select<ItemsGroup, string>(resolver.TransformItemsGroupName).ToArray<string>();
						if (strArray16.Length > 0)
						{
							string str1 = string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray16);
							if (conditionType == PriceRuleCondition.ConditionType.GoodGroup)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812079), null) : Translator.GetString(StringTable.GetString2(-1981812048), null)), str1);
							}
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812182), null) : Translator.GetString(StringTable.GetString2(-1981812098), null)), str1);
						}
					}
					break;
				}
				// Item tags follow the same split, with a null check before naming.
				case PriceRuleCondition.ConditionType.GoodsTag:
				case PriceRuleCondition.ConditionType.ContainsGTag:
				{
					if (conditionParameters[0] != null)
					{
						ItemsTag[] array17 = conditionParameters.Select<object, ItemsTag>(resolver.ResolveItemsTag).ToArray<ItemsTag>();
						if (!array17.Any<ItemsTag>((ItemsTag p) => p == null))
						{
							string[] strArray17 = array17.Select<ItemsTag, string>(resolver.TransformItemsTagName).ToArray<string>();
							if (strArray17.Length > 0)
							{
								string str2 = string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray17);
								if (conditionType == PriceRuleCondition.ConditionType.GoodsTag)
								{
									return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981811768), null) : Translator.GetString(StringTable.GetString2(-1981811742), null)), str2);
								}
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981811852), null) : Translator.GetString(StringTable.GetString2(-1981811782), null)), str2);
							}
						}
					}
					break;
				}
				// Takes no parameters: the sentence depends only on the negation flag, so this
				// case never reaches the disabled fallback.
				case PriceRuleCondition.ConditionType.GoodsInPromotion:
				{
					if (!isNegated)
					{
						return Translator.GetString(StringTable.GetString2(-1981811926), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981811957), null);
				}
				// Also parameterless; only the negation flag picks between two fixed sentences.
				case PriceRuleCondition.ConditionType.ContainsGoodsInPromotion:
				{
					if (!isNegated)
					{
						return Translator.GetString(StringTable.GetString2(-1981812504), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981812519), null);
				}
				// Expects a start and an end time in the first two slots, each optional; a null
				// value and a boxed DateTime both cast to DateTime? without error.
				case PriceRuleCondition.ConditionType.Time:
				{
					if (conditionParameters.Length >= 2)
					{
						DateTime? nullable = (DateTime?)conditionParameters[0];
						DateTime? nullable1 = (DateTime?)conditionParameters[1];
						// Both ends give a range template and one end gives an open-ended
						// template; with neither end set, the case falls through to the disabled
						// fallback.
						if (nullable.HasValue && nullable1.HasValue)
						{
							// Times are formatted by the domain first and then passed through the
							// delegate, so the delegate receives text rather than DateTime values.
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812622), null) : Translator.GetString(StringTable.GetString2(-1981812600), null)), formatString(BusinessDomain.GetFormattedTime(nullable.Value)), formatString(BusinessDomain.GetFormattedTime(nullable1.Value)));
						}
						if (nullable.HasValue)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812676), null) : Translator.GetString(StringTable.GetString2(-1981812648), null)), formatString(BusinessDomain.GetFormattedTime(nullable.Value)));
						}
						if (nullable1.HasValue)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812225), null) : Translator.GetString(StringTable.GetString2(-1981812708), null)), formatString(BusinessDomain.GetFormattedTime(nullable1.Value)));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.Date:
				{
					if (conditionParameters.Length >= 2)
					{
						DateTime? dateFrom = (DateTime?)conditionParameters[0];
						DateTime? dateTo = (DateTime?)conditionParameters[1];
						// DateTime.MinValue as a start and DateTime.MaxValue as an end are treated
						// like null, meaning that side is open. For example, a real start with a
						// MaxValue end prints only the from-template.
						if (dateFrom.HasValue && dateFrom.Value != DateTime.MinValue && dateTo.HasValue && dateTo.Value != DateTime.MaxValue)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812296), null) : Translator.GetString(StringTable.GetString2(-1981812258), null)), formatString(BusinessDomain.GetFormattedDate(dateFrom.Value)), formatString(BusinessDomain.GetFormattedDate(dateTo.Value)));
						}
						if (dateFrom.HasValue && dateFrom.Value != DateTime.MinValue)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812394), null) : Translator.GetString(StringTable.GetString2(-1981812370), null)), formatString(BusinessDomain.GetFormattedDate(dateFrom.Value)));
						}
						if (dateTo.HasValue && dateTo.Value != DateTime.MaxValue)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981812464), null) : Translator.GetString(StringTable.GetString2(-1981812439), null)), formatString(BusinessDomain.GetFormattedDate(dateTo.Value)));
						}
						// When neither end is usable, an optional third slot holds a DateRanges
						// value whose name is shown instead; it is consulted only after both
						// explicit ends fail.
						if (conditionParameters.Length > 2)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810994), null) : Translator.GetString(StringTable.GetString2(-1981810956), null)), formatString(FilterDateRange.GetDateRangeName((DateRanges)conditionParameters[2])));
						}
					}
					break;
				}
				// Needs three slots: start, end and a DateRanges value. These templates have no
				// negated forms, so isNegated does not change the text.
				case PriceRuleCondition.ConditionType.TurnoverPeriod:
				{
					if (conditionParameters.Length >= 3)
					{
						DateTime? nullable2 = (DateTime?)conditionParameters[0];
						DateTime? nullable3 = (DateTime?)conditionParameters[1];
						DateRanges dateRanges = (DateRanges)conditionParameters[2];
						// A named range wins over the stored dates; the dates are read only for
						// DateRanges.Custom. A custom range with both ends open falls through to
						// the disabled fallback.
						if (dateRanges != DateRanges.Custom)
						{
							return string.Format(Translator.GetString(StringTable.GetString2(-1981811036), null), formatString(FilterDateRange.GetDateRangeName(dateRanges)));
						}
						if (nullable2.HasValue && nullable2.Value != DateTime.MinValue && nullable3.HasValue && nullable3.Value != DateTime.MaxValue)
						{
							return string.Format(Translator.GetString(StringTable.GetString2(-1981811021), null), formatString(BusinessDomain.GetFormattedDate(nullable2.Value)), formatString(BusinessDomain.GetFormattedDate(nullable3.Value)));
						}
						if (nullable2.HasValue && nullable2.Value != DateTime.MinValue)
						{
							return string.Format(Translator.GetString(StringTable.GetString2(-1981811063), null), formatString(BusinessDomain.GetFormattedDate(nullable2.Value)));
						}
						if (nullable3.HasValue && nullable3.Value != DateTime.MaxValue)
						{
							return string.Format(Translator.GetString(StringTable.GetString2(-1981811047), null), formatString(BusinessDomain.GetFormattedDate(nullable3.Value)));
						}
					}
					break;
				}
				// Six amount-like types share one path; slot 0 is the lower bound and slot 1 the
				// upper bound, and either may be null.
				case PriceRuleCondition.ConditionType.DocumentSum:
				case PriceRuleCondition.ConditionType.TurnoverSum:
				case PriceRuleCondition.ConditionType.GoodQttySum:
				case PriceRuleCondition.ConditionType.PaymentSum:
				case PriceRuleCondition.ConditionType.UnpaidDocumentsSum:
				case PriceRuleCondition.ConditionType.Discount:
				{
					if (conditionParameters.Length >= 2)
					{
						double? nullable4 = (conditionParameters[0] == null ? null : new double?(Convert.ToDouble(conditionParameters[0])));
						double? nullable5 = (conditionParameters[1] == null ? null : new double?(Convert.ToDouble(conditionParameters[1])));
						string str3 = null;
						// Picks the translated label for the measured quantity; the label is the
						// first argument of every bound template below, and Discount takes the
						// final else branch.
						if (conditionType == PriceRuleCondition.ConditionType.DocumentSum)
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981811095), null);
						}
						else if (conditionType == PriceRuleCondition.ConditionType.TurnoverSum)
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981811121), null);
						}
						else if (conditionType == PriceRuleCondition.ConditionType.GoodQttySum)
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981811164), null);
						}
						else if (conditionType == PriceRuleCondition.ConditionType.PaymentSum)
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981811189), null);
						}
						else if (conditionType == PriceRuleCondition.ConditionType.UnpaidDocumentsSum)
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981810697), null);
						}
						else
						{
							str3 = Translator.GetString(StringTable.GetString2(-1981810726), null);
						}
						string str = null;
						// Each later step runs only while str is still null, so the first matching
						// shape wins: both bounds, then lower only, then upper only. For example,
						// bounds 10 and null print the lower-bound template with 10 formatted as
						// currency.
						if (nullable4.HasValue && nullable5.HasValue)
						{
							// GoodQttySum values are quantities and use Quantity formatting; every
							// other type here is formatted as currency with PriceType.Unknown.
							str = string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810788), null) : Translator.GetString(StringTable.GetString2(-1981810755), null)), str3, formatString((conditionType == PriceRuleCondition.ConditionType.GoodQttySum ? Quantity.ToString(nullable4.Value) : Currency.ToString(nullable4.Value, PriceType.Unknown, null))), formatString((conditionType == PriceRuleCondition.ConditionType.GoodQttySum ? Quantity.ToString(nullable5.Value) : Currency.ToString(nullable5.Value, PriceType.Unknown, null))));
						}
						if (str == null && nullable4.HasValue)
						{
							str = string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810852), null) : Translator.GetString(StringTable.GetString2(-1981810873), null)), str3, formatString((conditionType == PriceRuleCondition.ConditionType.GoodQttySum ? Quantity.ToString(nullable4.Value) : Currency.ToString(nullable4.Value, PriceType.Unknown, null))));
						}
						if (str == null && nullable5.HasValue)
						{
							str = string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810926), null) : Translator.GetString(StringTable.GetString2(-1981810883), null)), str3, formatString((conditionType == PriceRuleCondition.ConditionType.GoodQttySum ? Quantity.ToString(nullable5.Value) : Currency.ToString(nullable5.Value, PriceType.Unknown, null))));
						}
						// Only TurnoverSum carries a period, in slots 2 to 4. It is appended only
						// when a bound sentence was built and the array has more than four slots.
						if (str != null && conditionType == PriceRuleCondition.ConditionType.TurnoverSum && conditionParameters.Length > 4)
						{
							DateTime? item = (DateTime?)conditionParameters[2];
							DateTime? nullable6 = (DateTime?)conditionParameters[3];
							DateRanges item1 = (DateRanges)conditionParameters[4];
							string str4 = null;
							// The period text uses the same order and templates as the
							// TurnoverPeriod case: a non-Custom range first, then both dates, then
							// start only, then end only.
							if (item1 != DateRanges.Custom)
							{
								str4 = string.Format(Translator.GetString(StringTable.GetString2(-1981811036), null), formatString(FilterDateRange.GetDateRangeName(item1)));
							}
							if (str4 == null && item.HasValue && item.Value != DateTime.MinValue && nullable6.HasValue && nullable6.Value != DateTime.MaxValue)
							{
								str4 = string.Format(Translator.GetString(StringTable.GetString2(-1981811021), null), formatString(BusinessDomain.GetFormattedDate(item.Value)), formatString(BusinessDomain.GetFormattedDate(nullable6.Value)));
							}
							if (str4 == null && item.HasValue && item.Value != DateTime.MinValue)
							{
								str4 = string.Format(Translator.GetString(StringTable.GetString2(-1981811063), null), formatString(BusinessDomain.GetFormattedDate(item.Value)));
							}
							if (str4 == null && nullable6.HasValue && nullable6.Value != DateTime.MaxValue)
							{
								str4 = string.Format(Translator.GetString(StringTable.GetString2(-1981811047), null), formatString(BusinessDomain.GetFormattedDate(nullable6.Value)));
							}
							// If no period piece could be built, the bound sentence is returned
							// alone.
							if (str4 != null)
							{
								str = str + StringTable.GetString2(-1981893726) + str4;
							}
						}
						// This returns directly, so with both bounds null the method returns null
						// and does not set isDisabled; only an array shorter than two reaches the
						// fallback.
						return str;
					}
					break;
				}
				case PriceRuleCondition.ConditionType.SalePrice:
				{
					// Slot 0 is a DataFilterLogic that picks the comparison template. Two slots
					// mean a fixed sale price in slot 1; otherwise slots 1 to 3 hold a price
					// group, an operator and an operand.
					if (conditionParameters.Length >= 2)
					{
						string format;
						switch ((DataFilterLogic)conditionParameters[0])
						{
							case DataFilterLogic.Equal:
							{
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981811511), null) : Translator.GetString(StringTable.GetString2(-1981811469), null));
								break;
							}
							case DataFilterLogic.Greater:
							{
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981811571), null) : Translator.GetString(StringTable.GetString2(-1981811541), null));
								break;
							}
							case DataFilterLogic.GreaterOrEqual:
							{
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981811626), null) : Translator.GetString(StringTable.GetString2(-1981811605), null));
								break;
							}
							case DataFilterLogic.Less:
							{
								// Less uses the same template pair as the upper-bound-only amount
								// sentence above.
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981810926), null) : Translator.GetString(StringTable.GetString2(-1981810883), null));
								break;
							}
							case DataFilterLogic.LessOrEqual:
							{
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981811685), null) : Translator.GetString(StringTable.GetString2(-1981811651), null));
								break;
							}
							case DataFilterLogic.NotEqual:
							{
								// NotEqual uses the Equal templates with their roles swapped, so a
								// negated NotEqual reads the same as a plain Equal.
								format = (isNegated ? Translator.GetString(StringTable.GetString2(-1981811469), null) : Translator.GetString(StringTable.GetString2(-1981811511), null));
								break;
							}
							default:
							{
								// Any other comparison throws instead of falling back, so a new
								// DataFilterLogic value used here needs its own case.
								throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981816348), conditionParameters[0], StringTable.GetString2(-1981816322));
							}
						}
						// With exactly two slots, slot 1 is unboxed as double, so it must hold a
						// boxed double; a boxed int or decimal would throw InvalidCastException.
						if (conditionParameters.Length == 2)
						{
							return string.Format(format, Translator.GetString(StringTable.GetString2(-1981811259), null), formatString(Currency.ToString((double)conditionParameters[1], PriceType.Sale, null)));
						}
						// From here the array must hold at least four slots, since slot 3 is read
						// when the formula is built.
						string str5 = Currency.GetPriceGroupName((PriceGroup)conditionParameters[1]);
						string operatorSign;
						// Maps the operator to the sign shown in the formula; an unknown operator
						// throws, like an unknown comparison.
						switch ((OperatorType)conditionParameters[2])
						{
							case OperatorType.Plus:
							{
								operatorSign = StringTable.GetString2(-1981921663);
								break;
							}
							case OperatorType.Minus:
							{
								operatorSign = StringTable.GetString2(-1981909794);
								break;
							}
							case OperatorType.Multiply:
							{
								operatorSign = StringTable.GetString2(-1981826532);
								break;
							}
							case OperatorType.Divide:
							{
								operatorSign = StringTable.GetString2(-1981915396);
								break;
							}
							default:
							{
								throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981816411), conditionParameters[2], StringTable.GetString2(-1981816398));
							}
						}
						// The price group name, the sign and the operand are combined into one
						// formula string first, then passed through the delegate as a single
						// value, so it is decorated as one unit.
						return string.Format(format, Translator.GetString(StringTable.GetString2(-1981811259), null), formatString(string.Format(StringTable.GetString2(-1981834983), str5, operatorSign, (double)conditionParameters[3])));
					}
					break;
				}
				case PriceRuleCondition.ConditionType.Weekdays:
				{
					// Slot 0 holds a list of DayOfWeek, and the list's length is not checked, so
					// an empty list still returns the template with an empty name list.
					if (conditionParameters.Length >= 1)
					{
						return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981811265), null) : Translator.GetString(StringTable.GetString2(-1981811248), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), ((IList<DayOfWeek>)conditionParameters[0]).Select<DayOfWeek, string>(resolver.TransformDayOfWeekName).ToArray<string>()));
					}
					break;
				}
				case PriceRuleCondition.ConditionType.PaymentTypeUsed:
				{
					if (conditionParameters.Length >= 1)
					{
						// Cast<long> unboxes rather than converts, so every slot must hold a boxed
						// long; each id is then looked up through the domain.
						List<PaymentType> paymentTypes = conditionParameters.Cast<long>().Select<long, PaymentType>((long pid) => BusinessDomain.GetPaymentTypeById(pid)).ToList<PaymentType>();
						// The list must be non-empty and every id must resolve before the
						// names are handed to the name delegate.
						if (!paymentTypes.Any<PaymentType>((PaymentType p) => p == null) && paymentTypes.Count != 0)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981811385), null) : Translator.GetString(StringTable.GetString2(-1981811302), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), paymentTypes.Select<PaymentType, string>(resolver.TransformPaymentTypeName).ToArray<string>()));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.DatabaseUpdated:
				{
					// Ignores its parameters: the text is a friendly time-ago phrase for a moment
					// 30 minutes before now, measured against that same now, so the wording is
					// always relative to a fixed offset.
					DateTime now = DateTime.Now;
					return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981811439), null) : Translator.GetString(StringTable.GetString2(-1981811424), null)), Translator.ToFriendlyTimeAgoString(now.AddMinutes(-30), new DateTime?(now)));
				}
				case PriceRuleCondition.ConditionType.PartnersBirthday:
				{
					if (conditionParameters.Length >= 2)
					{
						// Two day counts are read from slots 0 and 1, and null is treated as zero.
						double num = (conditionParameters[0] == null ? 0d : Convert.ToDouble(conditionParameters[0]));
						double num1 = (conditionParameters[1] == null ? 0d : Convert.ToDouble(conditionParameters[1]));
						// Both zero gives a fixed translated phrase, both nonzero gives two
						// numbers, and otherwise only the nonzero one is shown. For example, 0 and
						// 3 skip the first three tests and print the last template with 3. These
						// tests cover every pair, so only an array shorter than two reaches the
						// fallback.
						if (Number.IsZero(num) && Number.IsZero(num1))
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810006), null) : Translator.GetString(StringTable.GetString2(-1981809970), null)), formatString(Translator.GetString(StringTable.GetString2(-1981810030), null)));
						}
						if (!Number.IsZero(num) && !Number.IsZero(num1))
						{
							// The numbers use double.ToString with the current culture, so
							// fractional values are printed as they are.
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810122), null) : Translator.GetString(StringTable.GetString2(-1981810074), null)), formatString(num.ToString()), formatString(num1.ToString()));
						}
						if (!Number.IsZero(num))
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981809730), null) : Translator.GetString(StringTable.GetString2(-1981809725), null)), formatString(num.ToString()));
						}
						if (!Number.IsZero(num1))
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981809888), null) : Translator.GetString(StringTable.GetString2(-1981809801), null)), formatString(num1.ToString()));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.Workstation:
				{
					if (conditionParameters[0] != null)
					{
						// Workstation conditions hold Workstation instances directly and use the
						// plain as-cast.
						Workstation[] array18 = conditionParameters.Select<object, Workstation>((object v) => v as Workstation).ToArray<Workstation>();
						if (!array18.Any<Workstation>((Workstation p) => p == null))
						{
							string[] strArray18 = array18.Select<Workstation, string>(resolver.TransformWorkstationName).ToArray<string>();
							if (strArray18.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810438), null) : Translator.GetString(StringTable.GetString2(-1981810457), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray18));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.WorkstationGroup:
				{
					if (conditionParameters[0] != null)
					{
						// Workstation groups are resolved and rejected as a whole if any value
						// fails to resolve.
						WorkstationsGroup[] array19 = conditionParameters.Select<object, WorkstationsGroup>(resolver.ResolveWorkstationsGroup).ToArray<WorkstationsGroup>();
						if (!array19.Any<WorkstationsGroup>((WorkstationsGroup p) => p == null))
						{
							string[] strArray19 = array19.Select<WorkstationsGroup, string>(resolver.TransformWorkstationsGroupName).ToArray<string>();
							if (strArray19.Length > 0)
							{
								return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810557), null) : Translator.GetString(StringTable.GetString2(-1981810471), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), strArray19));
							}
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.RuleAppliedCount:
				{
					if (conditionParameters.Length >= 3)
					{
						// Needs at least three slots: slots 0 and 1 are unboxed as int, slot 2 as
						// DateUnits, and an optional slot 3 as bool; the inline length tests leave
						// only slot 3 optional.
						int num2 = (conditionParameters.Length != 0 ? (int)conditionParameters[0] : 0);
						int num3 = (conditionParameters.Length > 1 ? (int)conditionParameters[1] : 0);
						DateUnits dateUnit = (conditionParameters.Length > 2 ? (DateUnits)conditionParameters[2] : DateUnits.Day);
						bool flag = (conditionParameters.Length > 3 ? (bool)conditionParameters[3] : false);
						string str8 = null;
						// Only the four date units have wording; any other value throws
						// ArgumentOutOfRangeException.
						switch (dateUnit)
						{
							case DateUnits.Day:
							{
								str8 = Translator.GetString(StringTable.GetString2(-1981810583), null);
								break;
							}
							case DateUnits.Week:
							{
								str8 = Translator.GetString(StringTable.GetString2(-1981810562), null);
								break;
							}
							case DateUnits.Month:
							{
								str8 = Translator.GetString(StringTable.GetString2(-1981810622), null);
								break;
							}
							case DateUnits.Year:
							{
								str8 = Translator.GetString(StringTable.GetString2(-1981810603), null);
								break;
							}
							default:
							{
								throw new ArgumentOutOfRangeException();
							}
						}
						// Builds the inner phrase from both counts and the unit name, each passed
						// through the delegate; negation is applied only by the outer template.
						string str = string.Format(Translator.GetString(StringTable.GetString2(-1981810599), null), formatString(num2.ToString()), formatString(num3.ToString()), formatString(str8));
						// When slot 3 is true, an extra translated phrase is appended after the
						// separator.
						if (flag)
						{
							str = str + StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981810683), null);
						}
						return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810232), null) : Translator.GetString(StringTable.GetString2(-1981810201), null)), str);
					}
					break;
				}
				case PriceRuleCondition.ConditionType.Event:
				{
					if (conditionParameters[0] != null)
					{
						// Each value is converted with ToPriceRuleEvent and then named by the
						// resolver; this case has no any-null rejection step.
						string[] array20 = conditionParameters.Select<object, Warehouse.Data.PriceRuleEvent>(ToPriceRuleEvent).Select<Warehouse.Data.PriceRuleEvent, string>(resolver.TransformPriceRuleEventName).ToArray<string>();
						if (array20.Length > 0)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810286), null) : Translator.GetString(StringTable.GetString2(-1981810247), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), array20));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.TargetOperationType:
				{
					if (conditionParameters[0] != null)
					{
						// The resolver maps each raw value straight to a display string, so no
						// intermediate entity array is built.
						string[] array21 = conditionParameters.Select<object, string>(resolver.TransformOperationTypeName).ToArray<string>();
						if (array21.Length > 0)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981810399), null) : Translator.GetString(StringTable.GetString2(-1981810313), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), array21));
						}
					}
					break;
				}
				case PriceRuleCondition.ConditionType.OperationStatus:
				{
					if (conditionParameters[0] != null)
					{
						// Operation statuses are named the same way as operation types, with their
						// own templates.
						string[] array22 = conditionParameters.Select<object, string>(resolver.TransformOperationStatusName).ToArray<string>();
						if (array22.Length > 0)
						{
							return string.Format((isNegated ? Translator.GetString(StringTable.GetString2(-1981808955), null) : Translator.GetString(StringTable.GetString2(-1981808921), null)), string.Join(StringTable.GetString2(-1981893726) + Translator.GetString(StringTable.GetString2(-1981814113), null) + StringTable.GetString2(-1981893726), array22));
						}
					}
					break;
				}
				default:
				{
					// Condition types without a case here display the stored formula text
					// unchanged and never mark the condition disabled.
					return formula;
				}
			}
			// Reached only through a break, meaning a handled type had missing or unusable
			// parameters. Describing the condition therefore also disables it, and the text is the
			// type name, the separator and that type's missing-parameter message.
			isDisabled = true;
			return TypeToString(conditionType) + StringTable.GetString2(-1981907729) + AllMissingErrors[conditionType];
		}
	}
}
