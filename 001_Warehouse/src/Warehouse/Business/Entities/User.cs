/*
 * Holds one application user: login data mapped to database columns through the DbColumn
 * attributes, plus many per-user preferences kept in configuration records rather than in the user
 * row. Each preference is read lazily and cached in a nullable field. Administrative preferences
 * (locks, defaults, discount, access period, visibility flags) carry a changed flag and are
 * written only by CommitChanges. Picker, filter and toolbar state is written the moment its setter
 * runs. CommitChanges saves the row, resolves group and tag names, refreshes the shared static
 * cache and resets restrictions for a new user. The static lookups fetch users through the data
 * access provider and put them in that same cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    public partial class User: ICacheableEntity<User>, ICloneable, IIdentifiableEntity, IPersistableEntity<User>, IStrongEntity, IHierarchicalEntity, INotifyPropertyChanged, ISerializationNotifiableObject, IAutoCompleteCustomFormatEntity
    {
        #region PropertyChangedEvent

        /// <summary>
        /// Raised only by the UserLevel setter in this class; every other property changes without
        /// notifying subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional invoke means a user with no subscribers, such as one just loaded by
        /// a lookup, raises nothing and does not throw.
        /// </summary>
        private void OnPropertyChanged ( string prop )
        {
            PropertyChanged?.Invoke ( this, new PropertyChangedEventArgs ( prop ) );
        }

        #endregion

        #region Error Codes

        /// <summary>
        /// Validate casts these to int inside ValidationErrorArgs, one per check, so a callback can
        /// tell which rule fired; NameInUse, CodeInUse and CardInUse also carry the conflicting
        /// user.
        /// </summary>
        public enum ErrorCodes
        {
            NameEmpty,
            NameInUse,
            CodeInUse,
            /// <summary>
            /// Sent with Error severity when the code fails the error pattern, while BadCodeWarning
            /// is sent as a Warning for the looser warning pattern.
            /// </summary>
            InvalidCode,
            BadCodeWarning,
            /// <summary>
            /// Sent as an Error, unlike NameInUse and CodeInUse, which Validate reports only as
            /// warnings.
            /// </summary>
            CardInUse
        }

        #endregion

        #region Constants

        public const long DefaultId = 1;
        /// <summary>
        /// Every new instance starts with this Id, and the code in this class treats Id &lt; 0 as
        /// "not yet saved": getters skip config lookups and CommitChanges treats the save as an
        /// insert.
        /// </summary>
        public const long AllId = -1;

        #endregion

        #region Instance Variables ( Data )

        /// <summary>
        /// Stays at AllId (-1) until the data access provider saves the row; IsSaved counts only
        /// values above 0 as saved.
        /// </summary>
        [DbColumn ( DataField.UserId )]
        public long Id { get; set; } = AllId;

        /// <summary>
        /// Validate rejects an empty value and warns when another user has the same name; GetByName
        /// treats null or whitespace-only names as no name and returns null.
        /// </summary>
        [ExchangeProperty ( "Name", true, DataField.NotSet )]
        [DbColumn ( DataField.UserName, 255 )]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The getter falls back to Name whenever the stored second name is null, empty or
        /// whitespace, so setting "  " still reads back as Name while the backing field keeps the
        /// spaces.
        /// </summary>
        [ExchangeProperty ( "Name 2", false, DataField.NotSet )]
        [DbColumn ( DataField.UserName2, 255 )]
        public string Name2
        {
            get => !string.IsNullOrWhiteSpace ( name2 ) ? name2 : Name;
            set => name2 = value;
        }

        /// <summary>
        /// Left blank, it may be filled by AutoGenerateCode during CommitChanges when automatic
        /// user codes are switched on; Validate checks it for duplicates and against the code
        /// patterns.
        /// </summary>
        [ExchangeProperty ( "Code", false, DataField.NotSet )]
        [DbColumn ( DataField.UserCode, 255 )]
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// Single backing field for both Password and PasswordEncrypted, always holding encrypted
        /// text, so assigning either property replaces what the other returns.
        /// </summary>
        private string password;
        /// <summary>
        /// Write-only: the plain text is encrypted immediately and never kept, so nothing can read
        /// the original password back from this object.
        /// </summary>
        public string Password
        {
            set => password = Encryption.Encrypt ( value );
        }

        [ExchangeProperty ( "Password", false, DataField.NotSet )]
        [DbColumn ( DataField.UserPassword, 50 )]
        public string PasswordEncrypted
        {
            get
            {
                // A user who never had a password gets Encrypt("") stored on first read, so the
                // saved column and CheckPassword both see the encrypted empty string rather than
                // null.
                if ( string.IsNullOrEmpty ( password ) )
                    password = Encryption.Encrypt ( string.Empty );
                return password;
            }
            // Stores the value as given without encrypting it again; this is the path for text
            // that is already encrypted, as the DbColumn and ExchangeProperty mappings on this
            // property use.
            set => password = value;
        }

        /// <summary>
        /// New instances start as Operator; CommitChanges passes this field to
        /// ResetLevelRestrictions when the user is first saved.
        /// </summary>
        private UserAccessLevel userLevel = UserAccessLevel.Operator;

        [ExchangeProperty ( "Access Level", false, DataField.NotSet )]
        [DbColumn ( DataField.UserLevel )]
        public UserAccessLevel UserLevel
        {
            get => userLevel;
            set
            {
                // The equality guard keeps PropertyChanged from firing when a loader or binding
                // writes the level the user already has.
                if ( userLevel == value )
                    return;
                userLevel = value;
                OnPropertyChanged ( nameof ( UserLevel ) );
            }
        }

        [DbColumn ( DataField.Order )]
        public int Order { get; set; } = -1;

        /// <summary>
        /// Maps the integer flag to a bool: -1 reads as deleted, and any other value, for example 0
        /// or 1, reads as not deleted; setting true writes -1 and false writes 0.
        /// </summary>
        public bool Deleted
        {
            get => deleted == -1;
            set => deleted = value ? -1 : 0;
        }

        /// <summary>
        /// Exposes the raw integer that Deleted interprets; the database mapping goes through this
        /// property, so stored values other than -1 and 0 pass through unchanged.
        /// </summary>
        [DbColumn ( DataField.DeletedFlag )]
        public int DeletedDb
        {
            get => deleted;
            set => deleted = value;
        }

        /// <summary>
        /// Defaults to 1; CommitChanges treats any GroupId of 1 or lower as still open to
        /// replacement when a group name has been supplied.
        /// </summary>
        [DbColumn ( DataField.GroupId )]
        public long GroupId { get; set; } = 1;

        [ExchangeProperty ( "Group Name", false, DataField.GroupName )]
        public string GroupName
        {
            get
            {
                // Built lazily from the users-group cache using the absolute value of GroupId, so
                // -5 and 5 give the same path; once non-empty it is kept, and later GroupId
                // changes do not refresh it.
                if ( string.IsNullOrEmpty ( groupName ) )
                    groupName = GroupBase<UsersGroup>.GetPath<UsersGroup> ( Math.Abs ( GroupId ), UsersGroup.Cache );
                return groupName;
            }
            // Setting a name, for example during an import, makes CommitChanges find or create
            // that group path, but only while GroupId is still 1 or lower.
            set => groupName = value;
        }

        /// <summary>
        /// null means not loaded yet; the getter fills it from the tags attached to this user's Id.
        /// </summary>
        private string tagNames;
        /// <summary>
        /// Set only by the TagNames setter and cleared when the getter loads from the database.
        /// CommitChanges attaches tags only while it is true, so names merely read back are not
        /// attached again.
        /// </summary>
        private bool tagNamesChanged;
        [ExchangeProperty ( "Tag Names", false, DataField.TagName )]
        public string TagNames
        {
            get
            {
                if ( tagNames == null )
                {
                    // Joins the group path of every tag attached to this Id with ", "; two tags
                    // give "<path1>, <path2>", and a user with no tags gets an empty string that
                    // is cached and not queried again.
                    tagNames = string.Join ( ", ",
                                             UsersTag.GetAllForUser ( Id ).Select ( tag => GroupBase<UsersTag>.GetPath<UsersTag> ( Math.Abs ( tag.Id ), UsersTag.Cache ) ) );
                    tagNamesChanged = false;
                }
                return tagNames;
            }
            set
            {
                tagNames        = value;
                tagNamesChanged = true;
            }
        }

        /// <summary>
        /// When non-empty, Validate reports it as CardInUse if a different user already has it;
        /// GetByCard looks users up by this value.
        /// </summary>
        [ExchangeProperty ( "Card No", false, DataField.NotSet )]
        [DbColumn ( DataField.UserCardNo, 255 )]
        public string CardNo { get; set; } = string.Empty;

        #endregion

        #region Instance Variables ( Preferences )

        /// <summary>
        /// The getter reads the stored value once and caches it in the nullable field. An unsaved
        /// user (Id &lt; 0) gets -1 without caching, so the real value is fetched after the user is
        /// saved. The setter only records the value and raises the changed flag; nothing reaches
        /// the config store until CommitChanges.
        /// </summary>
        public long LockedLocationId
        {
            get
            {
                if ( !lockedLocationId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lockedLocationId = ConfigEntry.GetLongValue ( PreferencesKeys.UserLockedLocation, Id, defaultValue: -1 );
                }
                return lockedLocationId.Value;
            }
            set
            {
                // The field is nullable, so a first assignment before any read always counts as a
                // change, even when it equals the stored value, and CommitChanges then rewrites
                // it.
                if ( lockedLocationId == value )
                    return;
                lockedLocationId = value;
                lockedLocationIdChanged = true;
            }
        }

        /// <summary>
        /// Same lazy-read, deferred-save scheme as LockedLocationId, under the default-location
        /// key; -1 when nothing is stored.
        /// </summary>
        public long DefaultLocationId
        {
            get
            {
                if ( !defaultLocationId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    defaultLocationId = ConfigEntry.GetLongValue ( PreferencesKeys.UserDefaultLocation, Id, defaultValue: -1 );
                }
                return defaultLocationId.Value;
            }
            set
            {
                if ( defaultLocationId == value )
                    return;
                defaultLocationId = value;
                defaultLocationIdChanged = true;
            }
        }

        /// <summary>
        /// Lazily read under the locked-partner key; assignments wait for CommitChanges, which
        /// saves this only while lockedPartnerIdChanged is true.
        /// </summary>
        public long LockedPartnerId
        {
            get
            {
                if ( !lockedPartnerId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lockedPartnerId = ConfigEntry.GetLongValue ( PreferencesKeys.UserLockedPartner, Id, defaultValue: -1 );
                }
                return lockedPartnerId.Value;
            }
            set
            {
                if ( lockedPartnerId == value )
                    return;
                lockedPartnerId = value;
                lockedPartnerIdChanged = true;
            }
        }

        /// <summary>
        /// Lazily read under the default-partner key with -1 as the fallback; the write is deferred
        /// to CommitChanges like the other administrative settings.
        /// </summary>
        public long DefaultPartnerId
        {
            get
            {
                if ( !defaultPartnerId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    defaultPartnerId = ConfigEntry.GetLongValue ( PreferencesKeys.UserDefaultPartner, Id, defaultValue: -1 );
                }
                return defaultPartnerId.Value;
            }
            set
            {
                if ( defaultPartnerId == value )
                    return;
                defaultPartnerId = value;
                defaultPartnerIdChanged = true;
            }
        }

        /// <summary>
        /// When CommitChanges saves a change to this value, it also replaces
        /// BusinessDomain.CurrentCompany with CompanyRecord.GetDefault(), so the active company
        /// follows the new setting.
        /// </summary>
        public long DefaultCompanyId
        {
            get
            {
                if ( !defaultCompanyId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    defaultCompanyId = ConfigEntry.GetLongValue ( PreferencesKeys.UserDefaultCompany, Id, defaultValue: -1 );
                }
                return defaultCompanyId.Value;
            }
            set
            {
                if ( defaultCompanyId == value )
                    return;
                defaultCompanyId = value;
                defaultCompanyIdChanged = true;
            }
        }

        /// <summary>
        /// A workstation group Id stored under the UserLockedWorkstation key; values of 0 or below
        /// mean no lock to both IsAvailableOnWorkstation and GetLockedOutUserIds.
        /// </summary>
        public long LockedWorkstationGroupId
        {
            get
            {
                if ( !lockedWorkstationGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lockedWorkstationGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.UserLockedWorkstation, Id, defaultValue: -1 );
                }
                return lockedWorkstationGroupId.Value;
            }
            set
            {
                if ( lockedWorkstationGroupId == value )
                    return;
                lockedWorkstationGroupId = value;
                lockedWorkstationGroupIdChanged = true;
            }
        }

        /// <summary>
        /// True unless a positive locked group exists in the cache and the current workstation's
        /// group also exists but its code does not start with the locked group's code. For example,
        /// locked code "01" admits current codes "01" and "0105" but not "02". A group missing on
        /// either side lets the user in.
        /// </summary>
        public bool IsAvailableOnWorkstation
        {
            get
            {
                if ( LockedWorkstationGroupId <= 0 )
                    return true;
                var userWorkstationGroup = WorkstationsGroup.Cache.GetById ( LockedWorkstationGroupId );
                if ( userWorkstationGroup == null )
                    return true;
                var currentWorkstationGroup = WorkstationsGroup.Cache.GetById ( BusinessDomain.CurrentWorkstation.GroupId );
                if ( currentWorkstationGroup == null )
                    return true;
                // StartsWith without a comparison argument uses the current culture's string
                // rules.
                return currentWorkstationGroup.Code.StartsWith ( userWorkstationGroup.Code );
            }
        }

        /// <summary>
        /// Defaults to 100 both for unsaved users and when no entry is stored. The write is
        /// deferred to CommitChanges, and LoadPreferences does not prefill it, so its first read
        /// queries the config store on its own.
        /// </summary>
        public double MaxAllowedDiscount
        {
            get
            {
                if ( !maxAllowedDiscount.HasValue )
                {
                    if ( Id < 0 )
                        return 100;
                    maxAllowedDiscount = ConfigEntry.GetDoubleValue ( PreferencesKeys.UserMaxAllowedDiscount, Id, defaultValue: 100 );
                }
                return maxAllowedDiscount.Value;
            }
            set
            {
                if ( maxAllowedDiscount == value )
                    return;
                maxAllowedDiscount = value;
                maxAllowedDiscountChanged = true;
            }
        }

        /// <summary>
        /// Drives CanEditOperation; defaults to Any, which allows every date. CommitChanges saves
        /// it through SaveEnumValue, and LoadPreferences does not prefill it.
        /// </summary>
        public UserAccessPeriod OperationsAccessPeriod
        {
            get
            {
                if ( !operationsAccessPeriod.HasValue )
                {
                    if ( Id < 0 )
                        return UserAccessPeriod.Any;
                    operationsAccessPeriod = ConfigEntry.GetEnumValue<UserAccessPeriod> ( PreferencesKeys.UserOperationsAccessPeriod, Id, defaultValue: UserAccessPeriod.Any );
                }
                return operationsAccessPeriod.Value;
            }
            set
            {
                if ( operationsAccessPeriod == value )
                    return;
                operationsAccessPeriod = value;
                operationsAccessPeriodChanged = true;
            }
        }

        /// <summary>
        /// Boolean preference defaulting to false; its write waits for CommitChanges, and
        /// LoadPreferences can prefill it from the bulk query.
        /// </summary>
        public bool HideItemsPurchasePrice
        {
            get
            {
                if ( !hideItemsPurchasePrice.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    hideItemsPurchasePrice = ConfigEntry.GetBoolValue ( PreferencesKeys.HideItemsPurchasePrice, Id, defaultValue: false );
                }
                return hideItemsPurchasePrice.Value;
            }
            set
            {
                if ( hideItemsPurchasePrice == value )
                    return;
                hideItemsPurchasePrice = value;
                hideItemsPurchasePriceChanged = true;
            }
        }

        /// <summary>
        /// Same scheme as HideItemsPurchasePrice under its own key: false by default, deferred
        /// save, prefilled by LoadPreferences.
        /// </summary>
        public bool HideItemsAvailability
        {
            get
            {
                if ( !hideItemsAvailability.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    hideItemsAvailability = ConfigEntry.GetBoolValue ( PreferencesKeys.HideItemsAvailability, Id, defaultValue: false );
                }
                return hideItemsAvailability.Value;
            }
            set
            {
                if ( hideItemsAvailability == value )
                    return;
                hideItemsAvailability = value;
                hideItemsAvailabilityChanged = true;
            }
        }

        /// <summary>
        /// UI state that is saved inside the setter itself rather than by CommitChanges. The getter
        /// loads for any Id of 0 or above, but the setter saves only for Id above 0, so values set
        /// on an unsaved user live in memory only. If the stored string comes back null, the field
        /// stays null and every read queries again.
        /// </summary>
        public string LastPartnerFilterType
        {
            get
            {
                if ( lastPartnerFilterType == null )
                {
                    if ( Id < 0 )
                        return null;
                    lastPartnerFilterType = ConfigEntry.GetStringValue ( PreferencesKeys.LastPartnerFilterType, Id );
                }
                return lastPartnerFilterType;
            }
            set
            {
                if ( lastPartnerFilterType == value )
                    return;
                lastPartnerFilterType = value;
                if (Id > 0)
                    ConfigEntry.SaveValue ( PreferencesKeys.LastPartnerFilterType, value, Id );
            }
        }

        /// <summary>
        /// Saved immediately for saved users. Because the cached field is nullable, the first
        /// assignment before any read always reaches SaveValue.
        /// </summary>
        public bool ShowPartnersGroups
        {
            get
            {
                if ( !showPartnersGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showPartnersGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowPartnersGroups, Id, defaultValue: false );
                }
                return showPartnersGroups.Value;
            }
            set
            {
                if ( showPartnersGroups == value )
                    return;
                showPartnersGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowPartnersGroups, value, Id );
            }
        }

        /// <summary>
        /// Falls back to -1 cast to GroupType when nothing is stored or the user is unsaved; that
        /// value need not be a named member. Changes go through SaveEnumValue at once for Id above
        /// 0.
        /// </summary>
        public GroupType LastPartnersGroupType
        {
            get
            {
                if ( !lastPartnersGroupType.HasValue )
                {
                    if ( Id < 0 )
                        return (GroupType)(-1);
                    lastPartnersGroupType = ConfigEntry.GetEnumValue<GroupType> ( PreferencesKeys.LastPartnersGroupType, Id, defaultValue: (GroupType)(-1) );
                }
                return lastPartnersGroupType.Value;
            }
            set
            {
                if ( lastPartnersGroupType == value )
                    return;
                lastPartnersGroupType = value;
                if ( Id > 0 )
                    ConfigEntry.SaveEnumValue ( PreferencesKeys.LastPartnersGroupType, value, Id );
            }
        }

        /// <summary>
        /// Partner-picker group Id, -1 when none; saved directly in the setter for saved users.
        /// </summary>
        public long LastPartnersGroupId
        {
            get
            {
                if ( !lastPartnersGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastPartnersGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastPartnersGroupId, Id, defaultValue: -1 );
                }
                return lastPartnersGroupId.Value;
            }
            set
            {
                if ( lastPartnersGroupId == value )
                    return;
                lastPartnersGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastPartnersGroupId, value, Id );
            }
        }

        /// <summary>
        /// Kept as JSON in a CustomConfig record (user-preferences context, partner-picker key,
        /// expanded-group-list key) instead of a ConfigEntry. When no record exists, the getter
        /// returns a fresh empty array and caches nothing, so each read queries again until a value
        /// is set.
        /// </summary>
        public long[] ExpandedPartnersGroupIds
        {
            get
            {
                if ( expandedPartnersGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.PartnerPickerContext, PreferencesKeys.ExpandedGroupIdList,
                                                                                           Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedPartnersGroupIds = config.GetJsonData<long[]>();
                }

                return expandedPartnersGroupIds;
            }
            set
            {
                if ( expandedPartnersGroupIds.IsSame ( value ) )
                    return;
                expandedPartnersGroupIds = value;
                // Assigning null only clears the cached array and leaves the stored record, so the
                // next read reloads it. Any other array is written at once through GetOrNew and
                // CommitChanges, and unlike the ConfigEntry setters there is no Id test.
                if ( expandedPartnersGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.PartnerPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedPartnersGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Same JSON record scheme, but under the tag-preferences context and the last-selected-tag
        /// key, so it is stored apart from the partner group list.
        /// </summary>
        public long[] LastPartnersTagIds
        {
            get
            {
                if ( lastPartnerTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.PartnerPickerContext,
                                                                                           PreferencesKeys.LastSelectedTagIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    lastPartnerTagIds = config.GetJsonData<long[]>();
                }
                return lastPartnerTagIds;
            }
            set
            {
                if ( lastPartnerTagIds.IsSame ( value ) )
                    return;
                lastPartnerTagIds = value;
                if (lastPartnerTagIds== null)
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.PartnerPickerContext,
                                                     PreferencesKeys.LastSelectedTagIdList, Id );
                config.SetJsonData ( lastPartnerTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Uses the same ExpandedGroupIdList key as ExpandedPartnersGroupIds; only the
        /// tag-preferences context keeps the two records apart, so swapping the context would make
        /// them overwrite each other.
        /// </summary>
        public long[] ExpandedPartnersTagIds
        {
            get
            {
                if ( expandedPartnerTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.PartnerPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedPartnerTagIds = config.GetJsonData<long[]>();
                }
                return expandedPartnerTagIds;
            }
            set
            {
                if ( expandedPartnerTagIds.IsSame ( value ) )
                    return;
                expandedPartnerTagIds = value;
                if ( expandedPartnerTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.PartnerPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedPartnerTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Location-picker counterpart of ShowPartnersGroups: false by default and saved in the
        /// setter for Id above 0.
        /// </summary>
        public bool ShowLocationsGroups
        {
            get
            {
                if ( !showLocationsGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showLocationsGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowLocationsGroups, Id, defaultValue: false );
                }
                return showLocationsGroups.Value;
            }
            set
            {
                if ( showLocationsGroups == value )
                    return;
                showLocationsGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowLocationsGroups, value, Id );
            }
        }

        /// <summary>
        /// Location-picker group type, with the same -1 cast fallback and enum save as the partner
        /// version.
        /// </summary>
        public GroupType LastLocationsGroupType
        {
            get
            {
                if ( !lastLocationsGroupType.HasValue )
                {
                    if ( Id < 0 )
                        return (GroupType)(-1);
                    lastLocationsGroupType = ConfigEntry.GetEnumValue<GroupType> ( PreferencesKeys.LastLocationsGroupType, Id, defaultValue: (GroupType)(-1) );
                }
                return lastLocationsGroupType.Value;
            }
            set
            {
                if ( lastLocationsGroupType == value )
                    return;
                lastLocationsGroupType = value;
                if ( Id > 0 )
                    ConfigEntry.SaveEnumValue ( PreferencesKeys.LastLocationsGroupType, value, Id );
            }
        }

        /// <summary>
        /// Location-picker group Id, -1 when none; written immediately by the setter for saved
        /// users.
        /// </summary>
        public long LastLocationsGroupId
        {
            get
            {
                if ( !lastLocationsGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastLocationsGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastLocationsGroupId, Id, defaultValue: -1 );
                }
                return lastLocationsGroupId.Value;
            }
            set
            {
                if ( lastLocationsGroupId == value )
                    return;
                lastLocationsGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastLocationsGroupId, value, Id );
            }
        }

        /// <summary>
        /// JSON record under the user-preferences context with the location-picker key; same
        /// uncached empty fallback and null-clears-cache setter as the partner lists.
        /// </summary>
        public long[] ExpandedLocationsGroupIds
        {
            get
            {
                if ( expandedLocationsGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedLocationsGroupIds = config.GetJsonData<long[]>();
                }

                return expandedLocationsGroupIds;
            }
            set
            {
                if ( expandedLocationsGroupIds.IsSame ( value ) )
                    return;
                expandedLocationsGroupIds = value;
                if ( expandedLocationsGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedLocationsGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Last location tag selection, stored under the tag-preferences context and the
        /// last-selected-tag key for the location picker.
        /// </summary>
        public long[] LastLocationsTagIds
        {
            get
            {
                if ( lastLocationTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                                                           PreferencesKeys.LastSelectedTagIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    lastLocationTagIds = config.GetJsonData<long[]>();
                }
                return lastLocationTagIds;
            }
            set
            {
                if ( lastLocationTagIds.IsSame ( value ) )
                    return;
                lastLocationTagIds = value;
                if ( lastLocationTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                     PreferencesKeys.LastSelectedTagIdList, Id );
                config.SetJsonData ( lastLocationTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Expanded location tag list; it shares the key with ExpandedLocationsGroupIds and is kept
        /// apart only by the tag-preferences context.
        /// </summary>
        public long[] ExpandedLocationsTagIds
        {
            get
            {
                if ( expandedLocationTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedLocationTagIds = config.GetJsonData<long[]>();
                }
                return expandedLocationTagIds;
            }
            set
            {
                if ( expandedLocationTagIds.IsSame ( value ) )
                    return;
                expandedLocationTagIds = value;
                if ( expandedLocationTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.LocationPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedLocationTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// User-picker counterpart of the show-groups flags; false by default and saved directly
        /// for Id above 0.
        /// </summary>
        public bool ShowUsersGroups
        {
            get
            {
                if ( !showUsersGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showUsersGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowUsersGroups, Id, defaultValue: false );
                }
                return showUsersGroups.Value;
            }
            set
            {
                if ( showUsersGroups == value )
                    return;
                showUsersGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowUsersGroups, value, Id );
            }
        }

        /// <summary>
        /// User-picker group type; it falls back to -1 cast to GroupType and is saved through
        /// SaveEnumValue.
        /// </summary>
        public GroupType LastUsersGroupType
        {
            get
            {
                if ( !lastUsersGroupType.HasValue )
                {
                    if ( Id < 0 )
                        return (GroupType)(-1);
                    lastUsersGroupType = ConfigEntry.GetEnumValue<GroupType> ( PreferencesKeys.LastUsersGroupType, Id, defaultValue: (GroupType)(-1) );
                }
                return lastUsersGroupType.Value;
            }
            set
            {
                if ( lastUsersGroupType == value )
                    return;
                lastUsersGroupType = value;
                if ( Id > 0 )
                    ConfigEntry.SaveEnumValue ( PreferencesKeys.LastUsersGroupType, value, Id );
            }
        }

        /// <summary>
        /// User-picker group Id with -1 as the empty value; saved by the setter for saved users.
        /// </summary>
        public long LastUsersGroupId
        {
            get
            {
                if ( !lastUsersGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastUsersGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastUsersGroupId, Id, defaultValue: -1 );
                }
                return lastUsersGroupId.Value;
            }
            set
            {
                if ( lastUsersGroupId == value )
                    return;
                lastUsersGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastUsersGroupId, value, Id );
            }
        }

        /// <summary>
        /// Expanded user-picker groups in a JSON record under the user-preferences context; an
        /// empty array is returned but not cached when no record exists.
        /// </summary>
        public long[] ExpandedUsersGroupIds
        {
            get
            {
                if ( expandedUsersGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedUsersGroupIds = config.GetJsonData<long[]>();
                }

                return expandedUsersGroupIds;
            }
            set
            {
                if ( expandedUsersGroupIds.IsSame ( value ) )
                    return;
                expandedUsersGroupIds = value;
                if ( expandedUsersGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedUsersGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Last tags chosen in the user picker, kept under the tag-preferences context and the
        /// last-selected-tag key.
        /// </summary>
        public long[] LastUsersTagIds
        {
            get
            {
                if ( lastUsersTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                                                           PreferencesKeys.LastSelectedTagIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    lastUsersTagIds = config.GetJsonData<long[]>();
                }
                return lastUsersTagIds;
            }
            set
            {
                if ( lastUsersTagIds.IsSame ( value ) )
                    return;
                lastUsersTagIds = value;
                if ( lastUsersTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                     PreferencesKeys.LastSelectedTagIdList, Id );
                config.SetJsonData ( lastUsersTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Expanded user-picker tags; same key as the group list, told apart by the tag-preferences
        /// context.
        /// </summary>
        public long[] ExpandedUsersTagIds
        {
            get
            {
                if ( expandedUsersTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedUsersTagIds = config.GetJsonData<long[]>();
                }
                return expandedUsersTagIds;
            }
            set
            {
                if ( expandedUsersTagIds.IsSame ( value ) )
                    return;
                expandedUsersTagIds = value;
                if ( expandedUsersTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.UserPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedUsersTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Item-picker filter text, saved in the setter for Id above 0; a null result leaves the
        /// field null, so the getter queries again on the next read.
        /// </summary>
        public string LastItemFilterType
        {
            get
            {
                if ( lastItemFilterType == null )
                {
                    if ( Id < 0 )
                        return null;
                    lastItemFilterType = ConfigEntry.GetStringValue ( PreferencesKeys.LastItemFilterType, Id );
                }
                return lastItemFilterType;
            }
            set
            {
                if ( lastItemFilterType == value )
                    return;
                lastItemFilterType = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastItemFilterType, value, Id );
            }
        }

        /// <summary>
        /// Item-picker show-groups flag, false by default, saved immediately for saved users.
        /// </summary>
        public bool ShowItemsGroups
        {
            get
            {
                if ( !showItemsGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showItemsGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowItemsGroups, Id, defaultValue: false );
                }
                return showItemsGroups.Value;
            }
            set
            {
                if ( showItemsGroups == value )
                    return;
                showItemsGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowItemsGroups, value, Id );
            }
        }

        /// <summary>
        /// Item-picker group type with the -1 cast fallback, written through SaveEnumValue.
        /// </summary>
        public GroupType LastItemsGroupType
        {
            get
            {
                if ( !lastItemsGroupType.HasValue )
                {
                    if ( Id < 0 )
                        return (GroupType)(-1);
                    lastItemsGroupType = ConfigEntry.GetEnumValue<GroupType> ( PreferencesKeys.LastItemsGroupType, Id, defaultValue: (GroupType)(-1) );
                }
                return lastItemsGroupType.Value;
            }
            set
            {
                if ( lastItemsGroupType == value )
                    return;
                lastItemsGroupType = value;
                if ( Id > 0 )
                    ConfigEntry.SaveEnumValue ( PreferencesKeys.LastItemsGroupType, value, Id );
            }
        }

        /// <summary>
        /// Item-picker group Id, -1 when none; saved by the setter for Id above 0.
        /// </summary>
        public long LastItemsGroupId
        {
            get
            {
                if ( !lastItemsGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastItemsGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastItemsGroupId, Id, defaultValue: -1 );
                }
                return lastItemsGroupId.Value;
            }
            set
            {
                if ( lastItemsGroupId == value )
                    return;
                lastItemsGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastItemsGroupId, value, Id );
            }
        }

        /// <summary>
        /// Expanded item groups as a JSON record under the user-preferences context and item-picker
        /// key.
        /// </summary>
        public long[] ExpandedItemsGroupIds
        {
            get
            {
                if ( expandedItemsGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedItemsGroupIds = config.GetJsonData<long[]>();
                }

                return expandedItemsGroupIds;
            }
            set
            {
                if ( expandedItemsGroupIds.IsSame ( value ) )
                    return;
                expandedItemsGroupIds = value;
                if ( expandedItemsGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedItemsGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Last item tags selected, under the tag-preferences context and the last-selected-tag key
        /// for the item picker.
        /// </summary>
        public long[] LastItemsTagIds
        {
            get
            {
                if ( lastItemsTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                                                           PreferencesKeys.LastSelectedTagIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    lastItemsTagIds = config.GetJsonData<long[]>();
                }
                return lastItemsTagIds;
            }
            set
            {
                if ( lastItemsTagIds.IsSame ( value ) )
                    return;
                lastItemsTagIds = value;
                if ( lastItemsTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                     PreferencesKeys.LastSelectedTagIdList, Id );
                config.SetJsonData ( lastItemsTagIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Expanded item tags, sharing the expanded-group-list key with ExpandedItemsGroupIds and
        /// separated from it by context.
        /// </summary>
        public long[] ExpandedItemsTagIds
        {
            get
            {
                if ( expandedItemsTagIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedItemsTagIds = config.GetJsonData<long[]>();
                }
                return expandedItemsTagIds;
            }
            set
            {
                if ( expandedItemsTagIds.IsSame ( value ) )
                    return;
                expandedItemsTagIds = value;
                if ( expandedItemsTagIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserTagPreferences, string.Empty, PreferencesKeys.ItemPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedItemsTagIds );
                config.CommitChanges();
            }
        }
        
        /// <summary>
        /// Stored under the LastModifierId key, which is not item-specific; -1 when none, saved
        /// immediately for saved users.
        /// </summary>
        public long LastItemsModifierId
        {
            get
            {
                if ( !lastItemsModifierId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastItemsModifierId = ConfigEntry.GetLongValue ( PreferencesKeys.LastModifierId, Id, defaultValue: -1 );
                }
                return lastItemsModifierId.Value;
            }
            set
            {
                if ( lastItemsModifierId == value )
                    return;
                lastItemsModifierId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastModifierId, value, Id );
            }
        }

        /// <summary>
        /// Here the modifier-picker key fills the first argument, where the other lists pass a
        /// CustomConfigContext value, with the item-picker key in the third slot. Reads and writes
        /// must keep that same argument order to reach the same record.
        /// </summary>
        public long[] ExpandedItemsModifierIds
        {
            get
            {
                if ( expandedItemsModifierIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( PreferencesKeys.ModifierPickerContext, string.Empty, PreferencesKeys.ItemPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedItemsModifierIds = config.GetJsonData<long[]>();
                }
                return expandedItemsModifierIds;
            }
            set
            {
                if ( expandedItemsModifierIds.IsSame ( value ) )
                    return;
                expandedItemsModifierIds = value;
                if ( expandedItemsModifierIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( PreferencesKeys.ModifierPickerContext, string.Empty, PreferencesKeys.ItemPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedItemsModifierIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Last combo set chosen, -1 when none; saved directly by the setter for Id above 0.
        /// </summary>
        public long LastComboSetId
        {
            get
            {
                if ( !lastComboSetId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastComboSetId = ConfigEntry.GetLongValue ( PreferencesKeys.LastComboSetId, Id, defaultValue: -1 );
                }
                return lastComboSetId.Value;
            }
            set
            {
                if ( lastComboSetId == value )
                    return;
                lastComboSetId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastComboSetId, value, Id );
            }
        }

        /// <summary>
        /// Like ExpandedItemsModifierIds, but with the combo-set picker key as the first argument
        /// and the item-picker key third.
        /// </summary>
        public long[] ExpandedComboSetIds
        {
            get
            {
                if ( expandedComboSetIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( PreferencesKeys.ComboSetPickerContext, string.Empty, PreferencesKeys.ItemPickerContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedComboSetIds = config.GetJsonData<long[]>();
                }
                return expandedComboSetIds;
            }
            set
            {
                if ( expandedComboSetIds.IsSame ( value ) )
                    return;
                expandedComboSetIds = value;
                if ( expandedComboSetIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( PreferencesKeys.ComboSetPickerContext, string.Empty, PreferencesKeys.ItemPickerContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedComboSetIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Device-picker show-groups flag. Devices have no stored group type or tag lists, only
        /// this flag, a last group Id and the expanded groups.
        /// </summary>
        public bool ShowDevicesGroups
        {
            get
            {
                if ( !showDevicesGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showDevicesGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowDevicesGroups, Id, defaultValue: false );
                }
                return showDevicesGroups.Value;
            }
            set
            {
                if ( showDevicesGroups == value )
                    return;
                showDevicesGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowDevicesGroups, value, Id );
            }
        }

        /// <summary>
        /// Device-picker group Id, -1 when none; saved in the setter for saved users.
        /// </summary>
        public long LastDevicesGroupId
        {
            get
            {
                if ( !lastDevicesGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastDevicesGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastDevicesGroupId, Id, defaultValue: -1 );
                }
                return lastDevicesGroupId.Value;
            }
            set
            {
                if ( lastDevicesGroupId == value )
                    return;
                lastDevicesGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastDevicesGroupId, value, Id );
            }
        }

        /// <summary>
        /// Expanded device groups, stored under the user-preferences context with the device-picker
        /// group key.
        /// </summary>
        public long[] ExpandedDevicesGroupIds
        {
            get
            {
                if ( expandedDevicesGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.DevicePickerGroupContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedDevicesGroupIds = config.GetJsonData<long[]>();
                }
                return expandedDevicesGroupIds;
            }
            set
            {
                if ( expandedDevicesGroupIds.IsSame ( value ) )
                    return;
                expandedDevicesGroupIds = value;
                if ( expandedDevicesGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.DevicePickerGroupContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedDevicesGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Workstation-picker show-groups flag, false by default, saved directly for Id above 0.
        /// </summary>
        public bool ShowWorkstationsGroups
        {
            get
            {
                if ( !showWorkstationsGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showWorkstationsGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowWorkstationsGroups, Id, defaultValue: false );
                }
                return showWorkstationsGroups.Value;
            }
            set
            {
                if ( showWorkstationsGroups == value )
                    return;
                showWorkstationsGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowWorkstationsGroups, value, Id );
            }
        }

        /// <summary>
        /// Workstation-picker group Id with -1 as the empty value.
        /// </summary>
        public long LastWorkstationsGroupId
        {
            get
            {
                if ( !lastWorkstationsGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastWorkstationsGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastWorkstationsGroupId, Id,
                                                                         defaultValue: -1 );
                }
                return lastWorkstationsGroupId.Value;
            }
            set
            {
                if ( lastWorkstationsGroupId == value )
                    return;
                lastWorkstationsGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastWorkstationsGroupId, value, Id );
            }
        }

        /// <summary>
        /// Expanded workstation groups in a JSON record under the user-preferences context and
        /// workstation-picker group key.
        /// </summary>
        public long[] ExpandedWorkstationsGroupIds
        {
            get
            {
                if ( expandedWorkstationsGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.WorkstationPickerGroupContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedWorkstationsGroupIds = config.GetJsonData<long[]>();
                }

                return expandedWorkstationsGroupIds;
            }
            set
            {
                if ( expandedWorkstationsGroupIds.IsSame ( value ) )
                    return;
                expandedWorkstationsGroupIds = value;
                if ( expandedWorkstationsGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.WorkstationPickerGroupContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedWorkstationsGroupIds );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Payment-account picker show-groups flag, false by default, saved directly for Id above
        /// 0.
        /// </summary>
        public bool ShowPaymentAccountsGroups
        {
            get
            {
                if ( !showPaymentAccountsGroups.HasValue )
                {
                    if ( Id < 0 )
                        return false;
                    showPaymentAccountsGroups = ConfigEntry.GetBoolValue ( PreferencesKeys.ShowPaymentAccountsGroups, Id, defaultValue: false );
                }
                return showPaymentAccountsGroups.Value;
            }
            set
            {
                if ( showPaymentAccountsGroups == value )
                    return;
                showPaymentAccountsGroups = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.ShowPaymentAccountsGroups, value, Id );
            }
        }

        /// <summary>
        /// Last payment-account group Id, -1 when none; saved immediately for saved users.
        /// </summary>
        public long LastPaymentAccountsGroupId
        {
            get
            {
                if ( !lastPaymentAccountsGroupId.HasValue )
                {
                    if ( Id < 0 )
                        return -1;
                    lastPaymentAccountsGroupId = ConfigEntry.GetLongValue ( PreferencesKeys.LastPaymentAccountsGroupId, Id,
                                                                         defaultValue: -1 );
                }
                return lastPaymentAccountsGroupId.Value;
            }
            set
            {
                if ( lastPaymentAccountsGroupId == value )
                    return;
                lastPaymentAccountsGroupId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastPaymentAccountsGroupId, value, Id );
            }
        }

        /// <summary>
        /// Expanded payment-account groups, stored under the user-preferences context with the
        /// payment-account picker group key.
        /// </summary>
        public long[] ExpandedPaymentAccountsGroupIds
        {
            get
            {
                if ( expandedPaymentAccountsGroupIds == null )
                {
                    if ( Id < 0 )
                        return new long[0];
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.PaymentAccountPickerGroupContext,
                                                                                           PreferencesKeys.ExpandedGroupIdList, Id ) );
                    if ( config == null )
                        return new long[0];
                    expandedPaymentAccountsGroupIds = config.GetJsonData<long[]>();
                }

                return expandedPaymentAccountsGroupIds;
            }
            set
            {
                if ( expandedPaymentAccountsGroupIds.IsSame ( value ) )
                    return;
                expandedPaymentAccountsGroupIds = value;
                if ( expandedPaymentAccountsGroupIds == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.UserPreferences, string.Empty, PreferencesKeys.PaymentAccountPickerGroupContext,
                                                     PreferencesKeys.ExpandedGroupIdList, Id );
                config.SetJsonData ( expandedPaymentAccountsGroupIds );
                config.CommitChanges();
            }
        }

        
        /// <summary>
        /// Falls back to DefaultToolbarMenu for an unsaved user or when no record exists, without
        /// caching it, and returns that static array itself rather than a copy. A caller who edits
        /// the returned array therefore changes the default for every user.
        /// </summary>
        public string[] ToolbarMenus
        {
            get
            {
                if ( toolbarMenus == null )
                {
                    if ( Id < 0 )
                        return DefaultToolbarMenu;
                    // The toolbar record uses the main-toolbar context and menus key, with empty
                    // strings in both the second and fourth slots; the setter must use the same
                    // arguments to reach it.
                    var config = CollectionHelpers.FirstItemOrDefault ( CustomConfig.Get ( CustomConfigContext.MainToolbar, string.Empty, PreferencesKeys.MainToolbarMenus, string.Empty, Id ) );
                    if ( config == null )
                        return DefaultToolbarMenu;
                    toolbarMenus = config.GetJsonData<string[]>();
                }
                return toolbarMenus;
            }
            set
            {
                if ( toolbarMenus.IsSame ( value ) )
                    return;
                toolbarMenus = value;
                if ( toolbarMenus == null )
                    return;
                var config = CustomConfig.GetOrNew ( CustomConfigContext.MainToolbar, string.Empty, PreferencesKeys.MainToolbarMenus, string.Empty, Id );
                config.SetJsonData ( toolbarMenus );
                config.CommitChanges();
            }
        }

        /// <summary>
        /// Menu-button display style, null when unset or unsaved; saved immediately for Id above 0.
        /// </summary>
        public string ToolbarStyle
        {
            get
            {
                if ( toolbarStyle == null )
                {
                    if ( Id < 0 )
                        return null;
                    toolbarStyle = ConfigEntry.GetStringValue ( PreferencesKeys.MenuButtonDisplayStyle, Id );
                }
                return toolbarStyle;
            }
            set
            {
                if ( toolbarStyle == value )
                    return;
                toolbarStyle = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.MenuButtonDisplayStyle, value, Id );
            }
        }

        /// <summary>
        /// Menu-button icon size, handled like ToolbarStyle under its own key.
        /// </summary>
        public string ToolbarIconSize
        {
            get
            {
                if ( toolbarIconSize == null )
                {
                    if ( Id < 0 )
                        return null;
                    toolbarIconSize = ConfigEntry.GetStringValue ( PreferencesKeys.MenuButtonIconSize, Id );
                }
                return toolbarIconSize;
            }
            set
            {
                if ( toolbarIconSize == value )
                    return;
                toolbarIconSize = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.MenuButtonIconSize, value, Id );
            }
        }

        /// <summary>
        /// Unlike the other boolean preferences, this defaults to true, both for unsaved users and
        /// when nothing is stored. Its write is deferred to CommitChanges.
        /// </summary>
        public bool AllowZeroPrices
        {
            get
            {
                if ( !allowZeroPrices.HasValue )
                {
                    if ( Id < 0 )
                        return true;
                    allowZeroPrices = ConfigEntry.GetBoolValue ( PreferencesKeys.AllowZeroPrices, Id, defaultValue: true );
                }
                return allowZeroPrices.Value;
            }
            set
            {
                if ( allowZeroPrices == value )
                    return;
                allowZeroPrices = value;
                allowZeroPricesChanged = true;
            }
        }

        /// <summary>
        /// An unsaved user reads 1, while a saved user with no stored entry reads -1, so the
        /// fallback depends on whether the user has been saved. Changes are saved in the setter for
        /// Id above 0.
        /// </summary>
        public long LastPaymentTypeId
        {
            get
            {
                if ( !lastPaymentTypeId.HasValue )
                {
                    if ( Id < 0 )
                        return 1;
                    lastPaymentTypeId = ConfigEntry.GetLongValue ( PreferencesKeys.LastPaymentTypeId, Id, defaultValue: -1 );
                }
                return lastPaymentTypeId.Value;
            }
            set
            {
                if ( lastPaymentTypeId == value )
                    return;
                lastPaymentTypeId = value;
                if ( Id > 0 )
                    ConfigEntry.SaveValue ( PreferencesKeys.LastPaymentTypeId, value, Id );
            }
        }

        #endregion

        /// <summary>
        /// Id 0 counts as unsaved here, although the preference getters do query the config store
        /// for it.
        /// </summary>
        public bool IsSaved => Id > 0;
        /// <summary>
        /// Shared by all User instances; CommitChanges, the Get* lookups and Delete keep it in step
        /// with the database.
        /// </summary>
        public static CacheEntityCollection<User> Cache => cache;


        #region Instance Methods

        /// <summary>
        /// Saves the user and everything held back for saving, in an order that matters. Code
        /// generation and group resolution must happen before the row is written. Tags,
        /// restrictions and deferred preferences come after it, because they use the Id that the
        /// row has after AddUpdateUser. Returns this, so a call can be chained.
        /// </summary>
        public User CommitChanges()
        {
            // Runs only when automatic codes are switched on and the code is null, empty or
            // whitespace, so a code the user typed is never replaced.
            if ( BusinessDomain.AppConfiguration.AutoGenerateUserCodes && string.IsNullOrWhiteSpace ( Code ) )
                AutoGenerateCode();
            // The group name, whether assigned or filled by an earlier read of GroupName, is
            // resolved only while GroupId is 1 or lower. EnsureByPath finds or creates the path; a
            // null result puts the user back in group 1.
            if ( !string.IsNullOrEmpty ( groupName ) && GroupId <= 1 )
            {
                var entity = GroupBase<UsersGroup>.EnsureByPath<UsersGroup> ( groupName, UsersGroup.Cache );
                GroupId = entity != null ? entity.Id : 1;
            }

            // Captured before the save so the log text and the restriction reset below know
            // whether this save was an insert.
            var newEntity = Id < 0;
            BusinessDomain.DataAccessProvider.AddUpdateUser ( this );
            ApplicationLogEntry.AddNew ( newEntity ? string.Format ( Translator.GetString ( "User \"{0}\" was added" ), Name ) :
                                                     string.Format ( Translator.GetString ( "User \"{0}\" was updated" ), Name ) );
            // Tags are attached only when TagNames was assigned. Each comma-separated entry is
            // found or created as a tag and attached to this Id, and empty entries are dropped, so
            // "A,,B" attaches A and B.
            if ( !string.IsNullOrEmpty ( tagNames ) && tagNamesChanged )
                foreach ( var propName in tagNames.Split ( new[] { ',' }, StringSplitOptions.RemoveEmptyEntries ) )
                {
                    var entity = GroupBase<UsersTag>.EnsureByPath<UsersTag> ( propName, UsersTag.Cache );
                    UsersTag.AttachToUser ( Id, entity.Id );
                }
            // Put into the cache after the save, so the cached entry carries the final Id.
            cache.Set ( this );
            // Only a new user gets the default restrictions for its level; changing UserLevel on
            // an existing user does not reset them here.
            if ( newEntity )
            {
                BusinessDomain.RestrictionTree.ResetLevelRestrictions ( Id, userLevel );
                BusinessDomain.RestrictionTree.SaveRestrictions();
            }
            // Each deferred preference is written only while its flag is set, then the flag is
            // cleared, so a second commit writes nothing again. A value assigned before the first
            // save waits in its field and is stored here under the new Id.
            if ( lockedLocationIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserLockedLocation, LockedLocationId, Id );
                lockedLocationIdChanged = false;
            }
            if ( defaultLocationIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserDefaultLocation, DefaultLocationId, Id );
                defaultLocationIdChanged = false;
            }
            if ( lockedPartnerIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserLockedPartner, LockedPartnerId, Id );
                lockedPartnerIdChanged = false;
            }
            if ( defaultPartnerIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserDefaultPartner, DefaultPartnerId, Id );
                defaultPartnerIdChanged = false;
            }
            if ( defaultCompanyIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserDefaultCompany, DefaultCompanyId, Id );
                // Saving a new default company also swaps the application's current company for
                // whatever CompanyRecord.GetDefault() returns now.
                BusinessDomain.CurrentCompany = CompanyRecord.GetDefault();
                defaultCompanyIdChanged = false;
            }
            
            if ( lockedWorkstationGroupIdChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserLockedWorkstation, LockedWorkstationGroupId, Id );
                lockedWorkstationGroupIdChanged = false;
            }
            if ( maxAllowedDiscountChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.UserMaxAllowedDiscount, MaxAllowedDiscount, Id );
                maxAllowedDiscountChanged = false;
            }
            if ( operationsAccessPeriodChanged )
            {
                ConfigEntry.SaveEnumValue ( PreferencesKeys.UserOperationsAccessPeriod, OperationsAccessPeriod, Id );
                operationsAccessPeriodChanged = false;
            }
            if ( hideItemsPurchasePriceChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.HideItemsPurchasePrice, HideItemsPurchasePrice, Id );
                hideItemsPurchasePriceChanged = false;
            }
            if ( hideItemsAvailabilityChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.HideItemsAvailability, HideItemsAvailability, Id );
                hideItemsAvailabilityChanged = false;
            }
            if ( allowZeroPricesChanged )
            {
                ConfigEntry.SaveValue ( PreferencesKeys.AllowZeroPrices, AllowZeroPrices, Id );
                allowZeroPricesChanged = false;
            }
            // When the saved user is the one logged in, the session's LoggedInUser is replaced by
            // this instance, so later permission and preference reads see the committed values.
            if ( BusinessDomain.LoggedInUser.Id == Id )
                BusinessDomain.LoggedInUser = this;
            return this;
        }

        /// <summary>
        /// Asks the data access provider for the highest existing code value matching the
        /// configured pattern and generates the next one. For example, a maximum of 41 gives
        /// GenerateCode(template, 42). A negative maximum leaves Code as it was.
        /// </summary>
        public void AutoGenerateCode()
        {
            var template = BusinessDomain.AppConfiguration.UserCodePattern;
            var maxValue = BusinessDomain.DataAccessProvider.GetMaxCodeValue ( DbTable.Users, template );
            if ( maxValue >= 0 )
                Code = CodeGenerator.GenerateCode ( template, maxValue + 1 );
        }

        /// <summary>
        /// Encrypts the candidate and compares it with the stored text using ordinal string
        /// equality, so it matches only if Encrypt gives the same output for the same input. A user
        /// without a password matches the empty string, because PasswordEncrypted fills in
        /// Encrypt("").
        /// </summary>
        public bool CheckPassword ( string password )
        {
            return PasswordEncrypted == Encryption.Encrypt ( password );
        }

        /// <summary>
        /// An Owner may edit anyone. Any other logged-in user may edit accounts whose level is
        /// strictly below their own, by enum value, or their own account. Two Managers therefore
        /// cannot edit each other.
        /// </summary>
        public bool CanEdit()
        {
            var currentUser = BusinessDomain.LoggedInUser;
            return currentUser.UserLevel == UserAccessLevel.Owner || UserLevel < currentUser.UserLevel || Id == currentUser.Id;
        }

        /// <summary>
        /// Compares only the date part of the operation against a start date derived from
        /// BusinessDomain.Today; there is no upper bound, so dates after today pass every case.
        /// </summary>
        public bool CanEditOperation ( DateTime operDateTime )
        {
            switch ( OperationsAccessPeriod )
            {
                case UserAccessPeriod.Any:
                    return true;
                case UserAccessPeriod.Today:
                    // Only operations dated exactly today pass.
                    return BusinessDomain.Today == operDateTime.Date;
                case UserAccessPeriod.Yesterday:
                    // Yesterday and today pass; for example, on the 10th the cut-off is the 9th.
                    return BusinessDomain.Today.AddDays ( -1 ) <= operDateTime.Date;
                case UserAccessPeriod.Past3Days:
                    // The "past N days" cases subtract N-1 so today counts as one of the days. For
                    // Past3Days on the 10th, the 8th, 9th and 10th pass.
                    return BusinessDomain.Today.AddDays ( -2 ) <= operDateTime.Date;
                case UserAccessPeriod.Past5Days:
                    return BusinessDomain.Today.AddDays ( -4 ) <= operDateTime.Date;
                case UserAccessPeriod.Past7Days:
                    return BusinessDomain.Today.AddDays ( -6 ) <= operDateTime.Date;
                case UserAccessPeriod.Past15Days:
                    return BusinessDomain.Today.AddDays ( -14 ) <= operDateTime.Date;
                case UserAccessPeriod.ThisWeek:
                {
                    // Steps back from today one day at a time until it reaches the culture's first
                    // weekday, at most six steps. With Monday first and today a Thursday, the
                    // start is three days back; on a Monday, it is today.
                    var activeCulture = CultureInfo.CurrentCulture;
                    var firstDayOfWeek = activeCulture.DateTimeFormat.FirstDayOfWeek;
                    var weekStartDate = BusinessDomain.Today;
                    while ( weekStartDate.DayOfWeek != firstDayOfWeek )
                        weekStartDate = weekStartDate.AddDays ( -1 );
                    return weekStartDate <= operDateTime.Date;
                }
                case UserAccessPeriod.ThisMonth:
                {
                    var refDate = BusinessDomain.Today;
                    // The first day of the current month; on 15 March, anything from 1 March on
                    // passes.
                    return new DateTime ( refDate.Year, refDate.Month, 1 ) <= operDateTime.Date;
                }
                case UserAccessPeriod.ThisYear:
                {
                    var refDate = BusinessDomain.Today;
                    return new DateTime ( refDate.Year, 1, 1 ) <= operDateTime.Date;
                }
                case UserAccessPeriod.PastMonth:
                    // One month back plus one day. On 15 March the cut-off is 16 February, and on
                    // 31 March AddMonths clamps to the end of February before the extra day is
                    // added.
                    return BusinessDomain.Today.AddMonths ( -1 ).AddDays ( 1 ) <= operDateTime.Date;
                case UserAccessPeriod.PastYear:
                    // One year back plus one day; on 10 June the cut-off is 11 June of the
                    // previous year.
                    return BusinessDomain.Today.AddYears ( -1 ).AddDays ( 1 ) <= operDateTime.Date;
                default:
                    // A stored value outside the listed periods throws instead of granting or
                    // denying access.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Loads this user's restrictions on every call and grants access unless some restriction
        /// with exactly this name has a state other than Allowed. A permission with no matching
        /// restriction, or an empty list, is allowed.
        /// </summary>
        public bool HasAccess ( string permission )
        {
            var restrictions = UserRestriction.GetByUser ( Id );
            return restrictions.All ( r => r.Name != permission || r.State == UserRestrictionState.Allowed );
        }

        public void Delete()
        {
            // Unsaved users, with Id 0 or below, have no row to delete, so nothing happens.
            if ( Id <= 0 )
                return;
            // Goes through the static overload without deleteRestrictions, so the user's config
            // entries are left in place.
            Delete ( Id );
        }

        /// <summary>
        /// Only asks the data access provider whether the user may be deleted; the static Delete
        /// does not call this itself.
        /// </summary>
        public static DeletePermission RequestDelete ( long userId )
        {
            return BusinessDomain.DataAccessProvider.CanDeleteUser ( userId );
        }

        /// <summary>
        /// Removes localized texts first, then the row, then the cache entry. The user's config
        /// entries, such as preferences and workstation locks keyed by userId, are removed only
        /// when deleteRestrictions is true.
        /// </summary>
        public static void Delete ( long userId, bool deleteRestrictions = false )
        {
            LocalizationSet.DeleteForEntity<User>(userId);
            BusinessDomain.DataAccessProvider.DeleteUser ( userId );
            cache.Remove ( userId );
            if ( deleteRestrictions )
                ConfigEntry.Delete ( userId: userId );
        }

        public static IManageableListModel<User> GetAll ( UserAccessLevel maxUserLevel )
        {
            // Passes the level as its int value together with the logged-in user's Id; the
            // filtering itself is done by the data access provider.
            return BusinessDomain.DataAccessProvider.GetAllUsers<User> ( (int)maxUserLevel, BusinessDomain.LoggedInUser.Id );
        }

        public static IManageableListModel<User> GetAll ( long? groupId = null, long[] tagIds = null )
        {
            // null group and tag filters are handed to the provider as they are.
            return BusinessDomain.DataAccessProvider.GetAllUsers<User> ( groupId, tagIds );
        }

        public static IManageableListModel<User> GetForAutoComplete()
        {
            var users = GetAll();
            // Registers Name and Code as the properties the returned list model filters on, so
            // typed text can match either.
            users.FilterProperties.Add ( nameof ( Name ), nameof ( Code ) );
            return users;
        }

        public static User GetById ( long userId )
        {
            // Always queries the database rather than checking the cache first, then stores
            // whatever it got in the shared cache.
            var user = BusinessDomain.DataAccessProvider.GetUserById<User> ( userId );
            cache.Set ( user, false );
            return user;
        }

        public static User GetByName ( string userName )
        {
            // Null, empty or whitespace-only names return null without a query.
            if ( userName == null || userName.Trim().Length == 0 )
                return null;
            // The name goes through OnFieldSerialized first, so the query uses the same form a
            // PropertySerialized handler would give the UserName column when writing.
            var user = BusinessDomain.DataAccessProvider.GetUserByName<User> ( OnFieldSerialized ( (DbField) DataField.UserName, userName ) );
            cache.Set ( user, false );
            return user;
        }

        public static User GetByCode ( string userCode )
        {
            // No guard for a null or empty code here; Validate calls this only when Code is
            // non-empty.
            var user = BusinessDomain.DataAccessProvider.GetUserByCode<User> ( userCode );
            cache.Set ( user, false );
            return user;
        }

        public static User GetByCard ( string userCardNo )
        {
            // Like GetByCode, the value is passed straight to the provider, and the result is
            // cached.
            var user = BusinessDomain.DataAccessProvider.GetUserByCard<User> ( userCardNo );
            cache.Set ( user, false );
            return user;
        }

        /// <summary>
        /// Returns the Ids of users locked to a workstation group that the current workstation does
        /// not fall under, using the same code-prefix test as IsAvailableOnWorkstation. The HashSet
        /// drops duplicate user Ids.
        /// </summary>
        public static HashSet<long> GetLockedOutUserIds()
        {
            var currentWorkstation = WorkstationsGroup.Cache.GetById ( BusinessDomain.CurrentWorkstation.GroupId );
            // If the current workstation's group is not in the cache, nobody is reported as locked
            // out.
            if ( currentWorkstation == null )
                return new HashSet<long>();
            return new HashSet<long> ( ConfigEntry.GetAllByPrefix ( PreferencesKeys.UserLockedWorkstation ).Where ( rec =>
                                                                                                                    {
                                                                                                                        // Entries with no value or a value of 0 or below
                                                                                                                        // mean no lock and are skipped.
                                                                                                                        if ( !rec.LongValue.HasValue || rec.LongValue <= 0 )
                                                                                                                            return false;
                                                                                                                        var workstationGroup = WorkstationsGroup.Cache.GetById ( rec.LongValue.Value );
                                                                                                                        // A locked group missing from the cache does not
                                                                                                                        // lock the user out. Otherwise the user is listed
                                                                                                                        // when the current group's code does not start with
                                                                                                                        // the locked group's code.
                                                                                                                        return workstationGroup != null && !currentWorkstation.Code.StartsWith ( workstationGroup.Code );
                                                                                                                    } ).Select ( rec => rec.UserId ) );
        }

        public static bool CheckOwnerExists()
        {
            return BusinessDomain.DataAccessProvider.CheckUserOwnerExists();
        }

        #endregion

        #region Static Methods

        public static string GetAccessLevel ( UserAccessLevel level )
        {
            // Translates each of the four levels for display; any other value throws
            // ArgumentOutOfRangeException naming the level argument and its value.
            switch ( level )
            {
                case UserAccessLevel.Operator:
                    return Translator.GetString ( "Operator" );
                case UserAccessLevel.Manager:
                    return Translator.GetString ( "Manager" );
                case UserAccessLevel.Administrator:
                    return Translator.GetString ( "Administrator" );
                case UserAccessLevel.Owner:
                    return Translator.GetString ( "Owner" );
                default:
                    throw new ArgumentOutOfRangeException ( "level", level, null );
            }
        }

        public static KeyValuePair<int, string>[] GetAllAccessLevels()
        {
            // The keys are fixed numbers 0 to 3 in the order Operator, Manager, Administrator,
            // Owner; the labels are translated on every call.
            return new[]
                   {
                       new KeyValuePair<int, string> ( 0, Translator.GetString ( "Operator" ) ),
                       new KeyValuePair<int, string> ( 1, Translator.GetString ( "Manager" ) ),
                       new KeyValuePair<int, string> ( 2, Translator.GetString ( "Administrator" ) ),
                       new KeyValuePair<int, string> ( 3, Translator.GetString ( "Owner" ) )
                   };
        }

        public static KeyValuePair<int, string>[] GetAllAccessPeriods()
        {
            // The keys are the UserAccessPeriod values cast to int, so a picked key converts
            // straight back for OperationsAccessPeriod.
            return new[]
                   {
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Any, Translator.GetString ( "Any" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Today, Translator.GetString ( "Today" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Yesterday, Translator.GetString ( "Yesterday" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Past3Days, Translator.GetString ( "Past 3 days" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Past5Days, Translator.GetString ( "Past 5 days" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Past7Days, Translator.GetString ( "Past 7 days" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.Past15Days, Translator.GetString ( "Past 15 days" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.ThisWeek, Translator.GetString ( "This week" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.ThisMonth, Translator.GetString ( "This month" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.ThisYear, Translator.GetString ( "This year" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.PastMonth, Translator.GetString ( "Past month" ) ),
                       new KeyValuePair<int, string> ( (int)UserAccessPeriod.PastYear, Translator.GetString ( "Past year" ) )
                   };
        }

        public static KeyValuePair<int, string>[] GetAllAccessLevelFilters()
        {
            // Puts a -1 "Any level" entry ahead of the four levels, five entries in all, so a
            // filter can choose no level restriction.
            var result = new List<KeyValuePair<int, string>>
                         {
                             new KeyValuePair<int, string> ( -1, Translator.GetString ( "Any level" ) )
                         };
            result.AddRange ( GetAllAccessLevels() );
            return result.ToArray();
        }

        #endregion

        #region Validation

        /// <summary>
        /// Runs the checks in order and passes each problem to callback. A false return from
        /// callback stops validation and returns false; true continues. Workflow rules run last.
        /// </summary>
        /// <summary>Validate without a state object (as the app calls it).</summary>
        public bool Validate ( ValidateCallback callback )
        {
            // Passes a null state, so every ValidationErrorArgs raised on this path carries no
            // StateHolder.
            return Validate ( callback, null );
        }

        public bool Validate ( ValidateCallback callback, StateHolder state )
        {
            // A null callback throws at once, before any check runs.
            if ( callback == null )
                throw new ArgumentNullException ( nameof ( callback ) );

            // The first check: an empty name is sent as an Error, and validation stops only if the
            // callback returns false.
            if ( Name.Length == 0 && !callback ( new ValidationErrorArgs ( Translator.GetString ( "Name is empty" ),
                                                                           ErrorSeverity.Error, (int)ErrorCodes.NameEmpty, state ) ) )
                return false;
            // GetByName returns null for an empty name, so after an accepted empty-name error this
            // check finds nothing. A match with a different Id is reported as a Warning and
            // carries that user; the lookup also caches the match.
            var testUser = GetByName ( Name );
            if ( testUser != null && testUser.Id != Id && !callback ( new ValidationErrorArgs
                                                                      ( string.Format ( Translator.GetString ( "User {0} already exists" ), Name ),
                                                                        ErrorSeverity.Warning, (int)ErrorCodes.NameInUse, state, testUser ) ) )
                return false;
            // Code duplicates are checked only for a non-empty code, and the user's own record is
            // excluded by comparing Ids.
            if ( !string.IsNullOrEmpty ( Code ) )
            {
                testUser = GetByCode ( Code );
                if ( testUser != null && testUser.Id != Id && !callback ( new ValidationErrorArgs
                                                                          ( string.Format ( Translator.GetString ( "User code {0} is already in use" ), Code ),
                                                                            ErrorSeverity.Warning, (int)ErrorCodes.CodeInUse, state, testUser ) ) )
                    return false;
            }
            // Both pattern checks run even when Code is empty, error pattern first, then warning
            // pattern. An accepted error still lets the warning check run.
            if ( BusinessDomain.AppConfiguration.ValidateUserCodes )
            {
                if ( !CodeGenerator.CodeMatchesValidationPattern ( Code, BusinessDomain.AppConfiguration.ErrorUserCodePattern ) && !callback
                         ( new ValidationErrorArgs
                         ( Translator.GetString
                           ( "User code does not match error code pattern - the code might be rejected by the server - continue?" ), ErrorSeverity.Error,
                           (int)ErrorCodes.InvalidCode, state ) ) )
                    return false;
                if ( !CodeGenerator.CodeMatchesValidationPattern ( Code, BusinessDomain.AppConfiguration.WarnUserCodePattern ) && !callback
                         ( new ValidationErrorArgs
                             ( Translator.GetString ( "User code does not match warning code pattern - continue?" ), ErrorSeverity.Warning,
                               (int)ErrorCodes.BadCodeWarning, state ) ) )
                    return false;
            }
            // An empty card number is never checked; a card already held by another user is
            // reported as an Error.
            if ( !string.IsNullOrEmpty ( CardNo ) )
            {
                testUser = GetByCard ( CardNo );
                if ( testUser != null && testUser.Id != Id && !callback
                         ( new ValidationErrorArgs ( string.Format ( Translator.GetString ( "Card number {0} is already registered for another user" ), CardNo ),
                                                     ErrorSeverity.Error, (int)ErrorCodes.CardInUse, state, testUser ) ) )
                    return false;
            }
            // Reached only when every callback returned true; the workflow manager's result
            // becomes the overall result.
            return BusinessDomain.WorkflowManager.UserValidate ( this, callback, state );
        }

        #endregion

        #region FlyWeight Pattern

        /// <summary>
        /// These instance methods ignore this and forward to the static lookups, so any User
        /// instance can serve as the finder the entity interfaces expect.
        /// </summary>
        public User GetEntityById ( long entityId )
        {
            return GetById ( entityId );
        }

        public User GetEntityByCode ( string entityCode )
        {
            return GetByCode ( entityCode );
        }

        public User GetEntityByName ( string entityName )
        {
            return GetByName ( entityName );
        }

        public IEnumerable<User> GetAllEntities()
        {
            // Calls GetAll with no group or tag filter, so every user the provider returns is
            // included.
            return GetAll();
        }

        #endregion

        public object Clone()
        {
            // A shallow copy: the preference arrays and the PropertyChanged subscribers are shared
            // with the original, and cached strings and changed flags are copied as they are.
            // Editing an array element on the clone also changes the original.
            return MemberwiseClone();
        }

        /// <summary>
        /// Fills, in one query, up to nine preferences that are still null: the location, partner,
        /// company and workstation ids, the two hide flags and AllowZeroPrices. Values already
        /// loaded or assigned but not yet committed are kept. Missing entries get the same
        /// fallbacks the getters use.
        /// </summary>
        public void LoadPreferences()
        {
            if ( Id < 0 )
                return;
            // Fetches all of this user's config entries at once, instead of one query per getter.
            var allValues = ConfigEntry.GetAllByPrefix ( userId: Id );
            if ( !lockedLocationId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserLockedLocation );
                // A found entry whose LongValue is null leaves the field null, so the getter
                // queries that key again on first read.
                lockedLocationId = config != null ? config.LongValue : -1;
            }
            if ( !defaultLocationId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserDefaultLocation );
                defaultLocationId = config != null ? config.LongValue : -1;
            }
            if ( !lockedPartnerId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserLockedPartner );
                lockedPartnerId = config != null ? config.LongValue : -1;
            }
            if ( !defaultPartnerId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserDefaultPartner );
                defaultPartnerId = config != null ? config.LongValue : -1;
            }
            if ( !defaultCompanyId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserDefaultCompany );
                defaultCompanyId = config != null ? config.LongValue : -1;
            }
            if ( !lockedWorkstationGroupId.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.UserLockedWorkstation );
                lockedWorkstationGroupId = config != null ? config.LongValue : -1;
            }
            if ( !hideItemsPurchasePrice.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.HideItemsPurchasePrice );
                hideItemsPurchasePrice = config != null ? config.BoolValue : false;
            }
            if ( !hideItemsAvailability.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.HideItemsAvailability );
                hideItemsAvailability = config != null ? config.BoolValue : false;
            }
            if ( !allowZeroPrices.HasValue )
            {
                var config = allValues.FirstOrDefault ( rec => rec.Key == PreferencesKeys.AllowZeroPrices );
                // Missing here falls back to true, matching the AllowZeroPrices getter, unlike the
                // two hide flags above, which fall back to false.
                allowZeroPrices = config != null ? config.BoolValue : true;
            }
        }

        public void LogSuccessfulLogin()
        {
            // Logs translated text under this user's Id; the failed-login variant below differs
            // only in the message.
            ApplicationLogEntry.AddNewDetailedMessage ( Translator.GetString ( "Successful login." ), userId: Id );
        }

        public void LogFailedLogin()
        {
            ApplicationLogEntry.AddNewDetailedMessage ( Translator.GetString ( "Login failed." ), userId: Id );
        }

        public void LogSuccessfulLogout()
        {
            // A lost database connection during logout is ignored so logging out still completes;
            // any other exception propagates.
            try
            {
                ApplicationLogEntry.AddNewDetailedMessage ( Translator.GetString ( "Logout." ), userId: Id );
            }
            catch ( DbConnectionLostException )
            {
            }
        }

        #region ISerializationNotifiableObject Members

        public object OnPropertyDeserialized ( DbField dbField, object value )
        {
            // Copies the static event into a local before testing it, so a handler removed on
            // another thread between the test and the call cannot cause a null call. With no
            // handler the value comes back unchanged.
            var handler = PropertyDeserialized;
            if ( handler == null )
                return value;
            var args = new DbFieldEventArgs ( dbField ) { Value = value };
            handler ( this, args );
            // Handlers may replace args.Value; whatever the last handler left is what the loader
            // receives.
            return args.Value;
        }

        public object OnPropertySerialized ( DbField dbField, object value, int? maxLength )
        {
            var handler = PropertySerialized;
            if ( handler == null )
                return value;
            // MaxLength carries the column limit from the DbColumn attribute, for example 255 for
            // the name columns, so a handler can shorten or adjust the value before it is written.
            var args = new DbFieldEventArgs ( dbField ) { Value = value, MaxLength = maxLength };
            handler ( this, args );
            return args.Value;
        }

        /// <summary>
        /// A static version of the serialization hook for lookups that have no instance, such as
        /// GetByName. It passes a null sender and no MaxLength.
        /// </summary>
        private static string OnFieldSerialized ( DbField dbField, string value )
        {
            var handler = PropertySerialized;
            if ( handler == null )
                return value;
            var args = new DbFieldEventArgs ( dbField ) { Value = value };
            handler ( null, args );
            // The cast requires handlers to leave a string in Value; any other type throws
            // InvalidCastException here.
            return (string) args.Value;
        }

        /// <summary>
        /// Static events, so one subscription covers every User instance and the static lookups
        /// alike.
        /// </summary>
        public static event EventHandler<DbFieldEventArgs> PropertyDeserialized;
        public static event EventHandler<DbFieldEventArgs> PropertySerialized;

        #endregion

        /// <summary>
        /// Returned by ToolbarMenus when nothing is stored. The entries are plain strings, not
        /// passed through Translator here, and the get-only property hands out the same mutable
        /// array each time.
        /// </summary>
        public static string[] DefaultToolbarMenu { get; } =
        {
            "Get partners",
            "-",
            "Received goods",
            "Sent goods",
            "Sales",
            "Sales returns",
            "-",
            "Get inventory",
            "Returns to suppliers",
            "-",
            "Purchase orders",
            "Purchase returns",
            "Receive return",
            "-",
            "Cash registers",
            "Inventory - stock",
            "Inventory - PLU",
            "Inventory - allocated stock",
            "-",
            "Inventory - stock overview"
        };

        /// <summary>
        /// With the option on and a non-blank code, this yields "Code: Name", so code "A7" and name
        /// "Front desk" give "A7: Front desk". Otherwise it yields the name alone.
        /// </summary>
        public string GetAutoCompleteText()
        {
            var config = BusinessDomain.AppConfiguration;
            var sb = new System.Text.StringBuilder();
            if ( config.ShowUserCodeInAutoComplete && !string.IsNullOrWhiteSpace ( Code ) )
            {
                sb.Append ( Code );
                sb.Append ( ": " );
            }
            sb.Append ( Name );
            return sb.ToString();
        }

        #region Instance Variables 



        //-- CacheableEntity

        private static readonly CacheEntityCollection<User> cache = new CacheEntityCollection<User>();

        //-- Data

        private int deleted;
        /// <summary>
        /// Backing for Name2; a blank value here makes Name2 read as Name.
        /// </summary>
        private string name2 = string.Empty;

        //-- Related Entities

        private string groupName;

        //-- Preferences

        private long? lockedLocationId;
        /// <summary>
        /// Each nullable preference field caches a config value, with null meaning not loaded yet.
        /// The deferred ones pair with a ...Changed flag that their setter raises and CommitChanges
        /// writes and clears.
        /// </summary>
        private bool lockedLocationIdChanged;
        private long? defaultLocationId;
        private bool defaultLocationIdChanged;
        private long? lockedPartnerId;
        private bool lockedPartnerIdChanged;
        private long? defaultPartnerId;
        private bool defaultPartnerIdChanged;
        private long? defaultCompanyId;
        private bool defaultCompanyIdChanged;
        private long? lockedWorkstationGroupId;
        private bool lockedWorkstationGroupIdChanged;
        private double? maxAllowedDiscount;
        private bool maxAllowedDiscountChanged;
        private UserAccessPeriod? operationsAccessPeriod;
        private bool operationsAccessPeriodChanged;
        private bool? hideItemsPurchasePrice;
        private bool hideItemsPurchasePriceChanged;
        private bool? hideItemsAvailability;
        private bool hideItemsAvailabilityChanged;
        /// <summary>
        /// The fields from here on, apart from allowZeroPrices, have no changed flag, because their
        /// setters save directly.
        /// </summary>
        private string lastPartnerFilterType;
        private bool? showPartnersGroups;
        private GroupType? lastPartnersGroupType;
        private long? lastPartnersGroupId;
        /// <summary>
        /// For the array fields, null means not loaded or cleared by assigning null; the getters
        /// never cache their empty-array fallback.
        /// </summary>
        private long[] expandedPartnersGroupIds;
        private long[] lastPartnerTagIds;
        private long[] expandedPartnerTagIds;
        private bool? showLocationsGroups;
        private GroupType? lastLocationsGroupType;
        private long? lastLocationsGroupId;
        private long[] expandedLocationsGroupIds;
        private long[] lastLocationTagIds;
        private long[] expandedLocationTagIds;
        private bool? showUsersGroups;
        private GroupType? lastUsersGroupType;
        private long? lastUsersGroupId;
        private long[] expandedUsersGroupIds;
        private long[] lastUsersTagIds;
        private long[] expandedUsersTagIds;
        private string lastItemFilterType;
        private bool? showItemsGroups;
        private GroupType? lastItemsGroupType;
        private long? lastItemsGroupId;
        private long[] expandedItemsGroupIds;
        private long[] lastItemsTagIds;
        private long[] expandedItemsTagIds;
        private long? lastItemsModifierId;
        private long[] expandedItemsModifierIds;
        private long? lastComboSetId;
        private long[] expandedComboSetIds;
        private bool? showDevicesGroups;
        private long? lastDevicesGroupId;
        private long[] expandedDevicesGroupIds;
        private bool? showWorkstationsGroups;
        private long? lastWorkstationsGroupId;
        private long[] expandedWorkstationsGroupIds;
        private bool? showPaymentAccountsGroups;
        private long? lastPaymentAccountsGroupId;
        private long[] expandedPaymentAccountsGroupIds;
        /// <summary>
        /// Stays null while ToolbarMenus is handing out DefaultToolbarMenu, so each read looks for
        /// a stored record again.
        /// </summary>
        private string[] toolbarMenus;
        private string toolbarStyle;
        private string toolbarIconSize;
        /// <summary>
        /// The one flag-paired field in the UI-state block; CommitChanges writes it while
        /// allowZeroPricesChanged is set.
        /// </summary>
        private bool? allowZeroPrices;
        private bool allowZeroPricesChanged;
        /// <summary>
        /// Without a stored value a saved user caches -1, while an unsaved user is given 1 without
        /// anything being cached.
        /// </summary>
        private long? lastPaymentTypeId;

        #endregion
    }
}
