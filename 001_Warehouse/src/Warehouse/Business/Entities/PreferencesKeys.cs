namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Keys of the per-user preferences kept in the configuration (ConfigEntry) and in custom config
    /// entries; each key is its own name.
    /// </summary>
    public static class PreferencesKeys
    {
        /// <summary>
        /// Each value is the key the preference is stored under. Changing a value cuts users off
        /// from what they already saved under the old key.
        /// </summary>
        public const string AllowZeroPrices = "AllowZeroPrices";
        public const string ComboSetPickerContext = "ComboSetPickerContext";
        public const string DevicePickerGroupContext = "DevicePickerGroupContext";
        public const string ExpandedGroupIdList = "ExpandedGroupIdList";
        public const string HideItemsAvailability = "HideItemsAvailability";
        public const string HideItemsPurchasePrice = "HideItemsPurchasePrice";
        /// <summary>
        /// The *PickerContext keys are plain shared names; two pickers reading the same key would
        /// overwrite each other's state.
        /// </summary>
        public const string ItemPickerContext = "ItemPickerContext";
        public const string LastComboSetId = "LastComboSetId";
        public const string LastDevicesGroupId = "LastDevicesGroupId";
        public const string LastItemFilterType = "LastItemFilterType";
        public const string LastItemsGroupId = "LastItemsGroupId";
        public const string LastItemsGroupType = "LastItemsGroupType";
        public const string LastLocationsGroupId = "LastLocationsGroupId";
        public const string LastLocationsGroupType = "LastLocationsGroupType";
        public const string LastModifierId = "LastModifierId";
        public const string LastPartnerFilterType = "LastPartnerFilterType";
        public const string LastPartnersGroupId = "LastPartnersGroupId";
        public const string LastPartnersGroupType = "LastPartnersGroupType";
        public const string LastPaymentAccountsGroupId = "LastPaymentAccountsGroupId";
        public const string LastPaymentTypeId = "LastPaymentTypeId";
        public const string LastSelectedTagIdList = "LastSelectedTagIdList";
        public const string LastUsersGroupId = "LastUsersGroupId";
        public const string LastUsersGroupType = "LastUsersGroupType";
        public const string LastWorkstationsGroupId = "LastWorkstationsGroupId";
        public const string LocationPickerContext = "LocationPickerContext";
        public const string MainToolbarMenus = "MainToolbarMenus";
        public const string MenuButtonDisplayStyle = "MenuButtonDisplayStyle";
        public const string MenuButtonIconSize = "MenuButtonIconSize";
        public const string ModifierPickerContext = "ModifierPickerContext";
        public const string PartnerPickerContext = "PartnerPickerContext";
        public const string PaymentAccountPickerGroupContext = "PaymentAccountPickerGroupContext";
        public const string ShowDevicesGroups = "ShowDevicesGroups";
        public const string ShowItemsGroups = "ShowItemsGroups";
        public const string ShowLocationsGroups = "ShowLocationsGroups";
        public const string ShowPartnersGroups = "ShowPartnersGroups";
        public const string ShowPaymentAccountsGroups = "ShowPaymentAccountsGroups";
        public const string ShowUsersGroups = "ShowUsersGroups";
        public const string ShowWorkstationsGroups = "ShowWorkstationsGroups";
        /// <summary>
        /// The User* keys hold per-user defaults, locks and limits rather than remembered screen
        /// state.
        /// </summary>
        public const string UserDefaultCompany = "UserDefaultCompany";
        public const string UserDefaultLocation = "UserDefaultLocation";
        public const string UserDefaultPartner = "UserDefaultPartner";
        public const string UserLockedLocation = "UserLockedLocation";
        public const string UserLockedPartner = "UserLockedPartner";
        public const string UserLockedWorkstation = "UserLockedWorkstation";
        public const string UserMaxAllowedDiscount = "UserMaxAllowedDiscount";
        public const string UserOperationsAccessPeriod = "UserOperationsAccessPeriod";
        public const string UserPickerContext = "UserPickerContext";
        public const string WorkstationPickerGroupContext = "WorkstationPickerGroupContext";
    }
}
