/*
 * Routes the data layer's read, write and modification-check events and the per-entity
 * serialization events of Partner, PartnerProperty, User and UserProperty to one
 * ClientEncryptionProvider built from the GDPR field settings. AttachHandlers creates that
 * provider and subscribes only the event groups its settings cover. DetachHandlers unsubscribes
 * every handler and clears the provider. Each private handler passes its event args unchanged to
 * the matching provider method.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Sync.Common.GDPR;

namespace Warehouse.Sync
{
	internal static class DataEncryptionHelper
	{
        /// <summary>
        /// Shared by every handler; null before AttachHandlers and after DetachHandlers, which is
        /// why each handler calls it through ?. and does nothing while it is null.
        /// </summary>
        private static ClientEncryptionProvider helper;

		public static void AttachHandlers(GDPRSettingsDescription settings)
        {
            // Replaced on every attach, so handlers that are already subscribed start using the
            // new provider at once.
            helper = new ClientEncryptionProvider(settings.FieldSettings);
            // The generic DataHelper hooks cover reading, writing and modification checks and are
            // attached only when the provider reports field settings.
            if (helper.HasSettings)
            {
                DataHelper.GettingValueFromDb += DataHelperOnGettingValueFromDb;
                DataHelper.SettingValueToDb += DataHelperOnSettingValueToDb;
                DataHelper.CheckingValueIsModified += DataHelperOnCheckingValueIsModified;
            }
            // Each entity type is hooked on its own flag, so settings that cover only users leave
            // partner serialization untouched.
            if (helper.HasPartnerSettings)
            {
                Partner.PropertyDeserialized += PartnerOnPropertyDeserialized;
                Partner.PropertySerialized += PartnerOnPropertySerialized;
            }
            if (helper.HasPartnerPropertySettings)
            {
                PartnerProperty.PropertyDeserialized += PartnerPropertyOnPropertyDeserialized;
                PartnerProperty.PropertySerialized += PartnerPropertyOnPropertySerialized;
            }
            if (helper.HasUserSettings)
            {
                User.PropertyDeserialized += UserOnPropertyDeserialized;
                User.PropertySerialized += UserOnPropertySerialized;
            }
            if (helper.HasUserPropertySettings)
            {
                UserProperty.PropertyDeserialized += UserPropertyOnPropertyDeserialized;
                UserProperty.PropertySerialized += UserPropertyOnPropertySerialized;
            }
        }

		public static void DetachHandlers()
        {
            // Unsubscribes every handler whichever ones were attached; removing a delegate that
            // was never added leaves a C# event unchanged.
            DataHelper.GettingValueFromDb -= DataHelperOnGettingValueFromDb;
            DataHelper.SettingValueToDb -= DataHelperOnSettingValueToDb;
            DataHelper.CheckingValueIsModified -= DataHelperOnCheckingValueIsModified;

            Partner.PropertyDeserialized -= PartnerOnPropertyDeserialized;
            Partner.PropertySerialized -= PartnerOnPropertySerialized;

            PartnerProperty.PropertyDeserialized -= PartnerPropertyOnPropertyDeserialized;
            PartnerProperty.PropertySerialized -= PartnerPropertyOnPropertySerialized;

            User.PropertyDeserialized -= UserOnPropertyDeserialized;
            User.PropertySerialized -= UserOnPropertySerialized;

            UserProperty.PropertyDeserialized -= UserPropertyOnPropertyDeserialized;
            UserProperty.PropertySerialized -= UserPropertyOnPropertySerialized;

            // Cleared after unsubscribing, so an event raised while detaching sees null and is
            // ignored.
            helper = null;
        }

        /// <summary>
        /// A value read from the database goes to the provider's deserialize path.
        /// </summary>
        private static void DataHelperOnGettingValueFromDb(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.OnGenericPropertyDeserialized(eventArgs);
        }

        /// <summary>
        /// A value written to the database goes to the provider's serialize path.
        /// </summary>
        private static void DataHelperOnSettingValueToDb(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.OnGenericPropertySerialized(eventArgs);
        }

        private static void DataHelperOnCheckingValueIsModified(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.OnGenericPropertyCheckingIsModified(eventArgs);
        }

        private static void PartnerOnPropertyDeserialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.PartnerOnPropertyDeserialized(eventArgs);
        }

        private static void PartnerOnPropertySerialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.PartnerOnPropertySerialized(eventArgs);
        }

        private static void PartnerPropertyOnPropertyDeserialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.PartnerPropertyOnPropertyDeserialized(eventArgs);
        }

        private static void PartnerPropertyOnPropertySerialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.PartnerPropertyOnPropertySerialized(eventArgs);
        }

        private static void UserOnPropertyDeserialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.UserOnPropertyDeserialized(eventArgs);
        }

        private static void UserOnPropertySerialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.UserOnPropertySerialized(eventArgs);
        }

        private static void UserPropertyOnPropertyDeserialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.UserPropertyOnPropertyDeserialized(eventArgs);
        }

        private static void UserPropertyOnPropertySerialized(object sender, DbFieldEventArgs eventArgs)
        {
            helper?.UserPropertyOnPropertySerialized(eventArgs);
        }
	}
}
