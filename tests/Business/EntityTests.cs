/*
 * Saves master data, users, rights, settings and cache markers to the shared "Database"
 * collection's database, then reads them back through the same calls the screens use.
 * CommitChanges returns the saved entity, so its assigned Id feeds later lookups such as GetById
 * or the item's VatGroupId. Tests that change static state (the logged-in user, the thread
 * culture) put it back in a finally block, so tests that run later in the collection are not
 * affected. The cache tests read shared ConfigEntry markers and DataCachingContext timestamps, so
 * each clears what it set up.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Xunit;

namespace Tests.Business
{
    /// <summary>Master data is saved through CommitChanges and read back through GetById, as the edit screens do.</summary>
    [Collection("Database")]
    public class EntityTests
    {
        [Fact]
        public void MasterDataIsSavedAndReadBack()
        {
            // The VAT group is committed first so that its Id exists for the item.
            var vat = new VATGroup { Name = "Standard", VatValue = 20 }.CommitChanges();
            var item = new Item { Name = "Coffee", BarCode = "3800000000019", RetailPrice = 2.5, VatGroupId = vat.Id, MUnit = "pcs" }.CommitChanges();
            var partner = new Partner { Name = "ACME Ltd" }.CommitChanges();
            var location = new Location { Name = "Bar" }.CommitChanges();
            var payment = new PaymentType { Name = "Card", BaseType = Warehouse.Data.BasePaymentType.Card }.CommitChanges();

            Assert.Equal(20, VATGroup.GetById(vat.Id).VatValue);
            Assert.Equal("Coffee", Item.GetById(item.Id).Name);
            // A barcode lookup reaches the same row as GetById.
            Assert.Equal(2.5, Item.GetByBarCode("3800000000019").RetailPrice);
            Assert.Equal("ACME Ltd", Partner.GetById(partner.Id).Name);
            Assert.Equal("Bar", Location.GetById(location.Id).Name);
            Assert.Equal(Warehouse.Data.BasePaymentType.Card, PaymentType.GetById(payment.Id).BaseType);
            // The workstation that is current in the test database is named "Till 1".
            Assert.Equal("Till 1", Workstation.GetById(BusinessDomain.CurrentWorkstation.Id).Name);
        }

        /// <summary>The steps of Login: the list of users not locked out, the password check, the log entries.</summary>
        [Fact]
        public void SavedUserLogsInWithItsPasswordOnly()
        {
            var user = new User { Name = "Clerk", Password = "s3cret", UserLevel = UserAccessLevel.Operator }.CommitChanges();

            // Reads the user back from storage rather than using the committed object, so the
            // password checks run on what was saved.
            User read = User.GetAll().Single(u => u.Name == "Clerk");
            Assert.DoesNotContain(read.Id, User.GetLockedOutUserIds());
            Assert.True(read.IsAvailableOnWorkstation);
            Assert.False(read.CheckPassword("wrong"));
            // A single logged failure does not block the correct password that follows.
            read.LogFailedLogin();
            Assert.True(read.CheckPassword("s3cret"));
            read.LogSuccessfulLogin();
            Assert.Equal(user.Id, read.Id);
        }

        /// <summary>The rights of a user are saved as EditNewUser does and checked after logging in as Login does.</summary>
        [Fact]
        public void SavedRestrictionStopsOnlyItsUser()
        {
            var clerk = new User { Name = "Waiter", UserLevel = UserAccessLevel.Operator }.CommitChanges();
            RestrictionNode tree = BusinessDomain.RestrictionTree;
            // Picks the first right of the first branch, so the test needs no hard-coded right
            // name.
            string right = tree.Children[0].Children[0].Name;
            tree.SetRestriction(clerk.Id, right, UserRestrictionState.Restricted);
            tree.SaveRestrictions();
            // Save then reload, so HasAccess answers from stored data.
            tree.ReloadRestrictions();

            User owner = BusinessDomain.LoggedInUser;
            try
            {
                // HasAccess follows BusinessDomain.LoggedInUser, so switching users switches the
                // answer. The finally block restores the owner.
                BusinessDomain.LoggedInUser = User.GetById(clerk.Id);
                Assert.False(tree.HasAccess(right));
                Assert.False(BusinessDomain.LoggedInUser.HasAccess(right));
            }
            finally
            {
                BusinessDomain.LoggedInUser = owner;
            }
            // With the owner back, the same right is allowed: the restriction applies only to the
            // clerk.
            Assert.True(tree.HasAccess(right));
        }

        [Fact]
        public void SavedSettingIsReadBack()
        {
            ConfigEntry.SaveValue("tests.flag", true, 1);
            Assert.True(ConfigEntry.GetBoolValue("tests.flag", 1));

            // DateValue round-trips with its time of day intact.
            var entry = new ConfigEntry { Key = "tests.date", UserId = 1, DateValue = new DateTime(2024, 5, 6, 15, 30, 0) }.CommitChanges();
            Assert.Equal(new DateTime(2024, 5, 6, 15, 30, 0), ConfigEntry.GetByName(entry.Key, 1).DateValue);
        }

        /// <summary>Settings are written with the invariant culture and read back so under a comma-decimal culture.</summary>
        [Fact]
        public void SettingsAreReadBackUnderACommaDecimalCulture()
        {
            ConfigurationProvider config = BusinessDomain.AppConfiguration;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE writes 2.5 as "2,5". Local, user and workstation settings, as double and
                // decimal, must each still read back 2.5.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                config.SetLocalSetting("tests.ratio", 2.5);
                config.SaveLocalSettings();
                Assert.True(config.TryGetLocalSetting("tests.ratio", out double local));
                Assert.Equal(2.5, local);
                config.SetLocalSetting("tests.price", 2.5m);
                config.SaveLocalSettings();
                Assert.True(config.TryGetLocalSetting("tests.price", out decimal price));
                Assert.Equal(2.5m, price);
                ConfigurationProvider.SetUserSetting("tests.ratio", 2.5);
                Assert.True(ConfigurationProvider.TryGetUserSetting("tests.ratio", out double user));
                Assert.Equal(2.5, user);
                ConfigurationProvider.SaveWorkstationSetting("tests.share", 2.5);
                Assert.True(config.TryGetWorkstationSetting("tests.share", out double workstation));
                Assert.Equal(2.5, workstation);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>What the sync adapter does after saving rows another replica sent: the other sessions on the database are told.</summary>
        [Fact]
        public void ClearingAnEmptyCacheStillTellsOtherSessions()
        {
            // Empties both caches without notifying first, so the notifying clears below act on
            // empty caches.
            LocalizationSet.Cache.Clear(false);
            ItemImage.Cache.Clear();
            // The change markers are read under -100 before and after the notifying clear.
            string localization = ConfigEntry.GetStringValue("CacheChanged_C_LocalizationSet", -100);
            string images = ConfigEntry.GetStringValue("CacheChanged_ItemImage", -100);

            LocalizationSet.Cache.Clear(true);
            ItemImage.Cache.ClearRequest(true);
            // A changed marker shows that other sessions were told even though nothing was cached.
            Assert.NotEqual(localization, ConfigEntry.GetStringValue("CacheChanged_C_LocalizationSet", -100));
            Assert.NotEqual(images, ConfigEntry.GetStringValue("CacheChanged_ItemImage", -100));
        }

        /// <summary>A full load of the pictures stays valid for a minute; calling EnsureCompleteLoad again does not renew it.</summary>
        [Fact]
        public void ImageCacheLoadTimeIsNotRenewedWithoutReload()
        {
            ItemImage.Cache.Set(new ItemImage { ItemId = 1 }, false);
            // A load 50 seconds ago is still inside the one-minute window, so EnsureCompleteLoad
            // should not reload and should leave this timestamp as it is.
            DateTime loaded = DateTime.Now.AddSeconds(-50);
            DataCachingContext.Current.SetObject<object>("LastLoadTime_ItemImage", loaded);

            ItemImage.Cache.EnsureCompleteLoad();
            Assert.Equal(loaded, DataCachingContext.Current.GetObject<object>("LastLoadTime_ItemImage"));
            ItemImage.Cache.Clear();
        }

        [Fact]
        public void ItemWithEmptyNameIsRefused()
        {
            // A name made of a single space counts as empty, so validation fails.
            Assert.False(new Item { Name = " " }.Validate((a) => false));
        }
    }
}
