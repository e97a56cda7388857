/*
 * Checks that settings, the chosen database and the workstation survive a simulated restart, and
 * how global and per-workstation configuration rows interact. The tests share the "Database" xUnit
 * collection, so they run one at a time against the same connected "tests" database and the same
 * static BusinessDomain state. The last test puts its setting back to false so later tests see the
 * value it started with.
 */
using Android.Content;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Xunit;

namespace Tests.Business
{
    /// <summary>A restart finds the database and the workstation again, as ApplicationDomain.Initialize and DBConnect.AutoSelect do.</summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        [Fact]
        public void RestartReconnectsTheSavedDatabaseAndWorkstation()
        {
            // An unknown database name is refused and the existing connection stays up.
            Assert.False(BusinessDomain.SetCurrentDatabase("missing"));
            Assert.True(BusinessDomain.IsDatabaseConnected);
            // 5000000001 exceeds int.MaxValue, so the check after reload shows the full 64-bit
            // value was kept.
            BusinessDomain.AppConfiguration.LastLoggedInUserId = 5000000001;
            BusinessDomain.AppConfiguration.Save();

            // Deinitialize followed by InitAppConfiguration with a new Context imitates a restart.
            // The values can only come from what Save wrote.
            BusinessDomain.Deinitialize();
            BusinessDomain.InitAppConfiguration(new Context());
            string database = BusinessDomain.AppConfiguration.DbDatabase;
            Assert.Equal("tests", database);
            Assert.Equal(5000000001, BusinessDomain.AppConfiguration.LastLoggedInUserId);
            Assert.True(BusinessDomain.SetCurrentDatabase(database));

            Workstation workstation = Workstation.GetCurrent();
            Assert.Equal("Till 1", workstation.Name);
            // Looking the workstation up by network interface finds the same record that
            // GetCurrent returned.
            Assert.Equal(workstation.Id, Workstation.GetByNetworkInterface()?.Id);
            workstation.SetAsCurrent();
            BusinessDomain.LoggedInUser = User.GetById(1);
            Assert.Equal("Owner", BusinessDomain.LoggedInUser.Name);
        }

        [Fact]
        public void WorkstationRowLeavesTheGlobalRowOfItsKey()
        {
            ConfigEntry.SaveValue("tests.shared", "global", -1);
            // Same key, saved once without a workstation and once for the current one.
            ConfigEntry.SaveValue("tests.shared", "till", -1, BusinessDomain.CurrentWorkstation.Id);
            BusinessDomain.AppConfiguration.DatabaseLoad();
            Assert.Equal("global", ConfigEntry.GetStringValue("tests.shared", -1));
        }

        [Fact]
        public void DatabaseSaveWritesWhatALocalSaveLeft()
        {
            BusinessDomain.AppConfiguration.ShowUserCodeInAutoComplete = true;
            // Save(false) then Save(true): the database save must still write a value that the
            // local save left alone.
            BusinessDomain.AppConfiguration.Save(false);
            BusinessDomain.AppConfiguration.Save(true);
            Assert.True(ConfigEntry.GetBoolValue("ShowUserCodeInAutoComplete", -1));
            BusinessDomain.AppConfiguration.ShowUserCodeInAutoComplete = false;
            // The reload pulls true back from the database over the in-memory false.
            BusinessDomain.AppConfiguration.ReloadDatabaseSetting(() => BusinessDomain.AppConfiguration.ShowUserCodeInAutoComplete);
            Assert.True(BusinessDomain.AppConfiguration.ShowUserCodeInAutoComplete);
            BusinessDomain.AppConfiguration.ShowUserCodeInAutoComplete = false;
            BusinessDomain.AppConfiguration.Save(true);
        }
    }
}
