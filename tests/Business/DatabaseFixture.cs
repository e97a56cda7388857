using System;
using System.IO;
using Android.Content;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Xunit;

namespace Tests.Business
{
    /// <summary>
    /// Joins the business layer as ApplicationDomain.Initialize, NewDatabase, ChooseWorkstation and Login do:
    /// provider name, storage folder, configuration holder, a new blank database, a workstation and the owner logged in.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "lanvitia-tests-" + Guid.NewGuid().ToString("N"));

        public DatabaseFixture()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("LANVITIA_FILES_DIR", Folder);
            ConfigurationProvider.CustomDefaults["DbProvider"] = "Android.Data.SQLite.DataProvider";
            ConfigurationProvider.CustomDefaults["DbServer"] = string.Empty;
            ConfigurationProvider.CustomDefaults["DbUser"] = string.Empty;
            ConfigurationProvider.CustomDefaults["DbPassword"] = string.Empty;
            StoragePaths.UserAppDataFolder = Folder;
            StoragePaths.CommonAppDataFolder = Folder;
            BusinessDomain.DataAccessExtenders.Clear();
            BusinessDomain.DataAccessExtenders.Add(new Android.Business.Hardware.MainDataExtenderBase());
            // Xamarin.Android loads every assembly of the package at start (AndroidEnablePreloadAssemblies), so the
            // configuration add-ins of 004 and 005 (e.g. RsGeConfiguration) are found by the configuration holder.
            System.Reflection.Assembly.Load("004_WarehouseSyncCommon");
            System.Reflection.Assembly.Load("005_LanviTia");
            BusinessDomain.InitAppConfiguration(new Context());
            Translator.Init(new Android.Business.AndroidTranslationProvider());
            BusinessDomain.InitAddins();

            BusinessDomain.CreateDatabase("tests", CreateDatabaseType.Blank, null);

            var workstation = new Workstation { Name = "Till 1" };
            Assert.True(workstation.Validate((a) => false, null));
            workstation.AssignCurrentNetworkInterfaces();
            workstation.CommitChanges();
            workstation.SetAsCurrent();
            BusinessDomain.AppConfiguration.DatabaseLoad();

            BusinessDomain.LoggedInUser = User.GetById(1);
        }

        public void Dispose()
        {
            BusinessDomain.Deinitialize();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
