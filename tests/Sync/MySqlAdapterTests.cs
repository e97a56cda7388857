using System;
using System.Linq;
using System.Reflection;
using Tests.Business;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using Xunit;

namespace Tests.Sync
{
    /// <summary>
    /// The MySQL provider and sync adapter on the MariaDB server .ci/run starts. LANVITIA_MYSQL gives
    /// server:port:user:password (default 127.0.0.1:3306 with the user .ci/run makes).
    /// </summary>
    [Collection("Database")]
    public class MySqlAdapterTests
    {
        private static readonly string[] Settings = (Environment.GetEnvironmentVariable("LANVITIA_MYSQL") ?? "127.0.0.1:3306:lanvitia:lanvitia").Split(new[] { ':' }, 4);

        private static readonly FieldInfo ProviderField = typeof(BusinessDomain).GetField("dataAccessProvider", BindingFlags.NonPublic | BindingFlags.Static);

        private static string NewName()
        {
            return "lanvitia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static Warehouse.Data.MySQL.DataProvider NewMySqlProvider()
        {
            return new Warehouse.Data.MySQL.DataProvider { Server = Settings[0], ServerPort = uint.Parse(Settings[1]), User = Settings[2], Password = Settings[3] };
        }

        /// <summary>
        /// Runs the body with the program configured for the MySQL provider (DbProvider, DbServer, DbUser,
        /// DbPassword) on a new database with a workstation and the owner logged in; then drops it and
        /// goes back to the SQLite database of the fixture.
        /// </summary>
        private static void OnMySql(Action body)
        {
            var config = BusinessDomain.AppConfiguration;
            var sqlite = BusinessDomain.DataAccessProvider;
            var workstation = BusinessDomain.CurrentWorkstation;
            var name = NewName();
            DataProvider mysql = null;
            try
            {
                config.DbProvider = "Warehouse.Data.MySQL.DataProvider";
                config.DbServer = Settings[0];
                config.DbUser = Settings[2];
                config.DbPassword = Settings[3];
                ProviderField.SetValue(null, null);
                mysql = BusinessDomain.DataAccessProvider;
                mysql.ServerPort = uint.Parse(Settings[1]);
                Assert.IsType<Warehouse.Data.MySQL.DataProvider>(mysql);

                BusinessDomain.CreateDatabase(name, CreateDatabaseType.Blank, null);
                var till = new Workstation { Name = "Till 1" };
                till.CommitChanges();
                till.SetAsCurrent();
                BusinessDomain.LoggedInUser = User.GetById(1);
                body();
            }
            finally
            {
                config.DbProvider = config.DbServer = config.DbUser = config.DbPassword = string.Empty;
                ProviderField.SetValue(null, sqlite);
                Assert.True(BusinessDomain.SetCurrentDatabase("tests"));
                workstation.SetAsCurrent();
                BusinessDomain.LoggedInUser = User.GetById(1);
                mysql?.DropDatabase(name);
            }
        }

        [Fact]
        public void ProviderCreatesTheDatabaseAndRunsASale()
        {
            OnMySql(() =>
            {
                Assert.Contains("goods", BusinessDomain.DataAccessProvider is Warehouse.Data.SQL.DataProvider sql ? sql.GetAllTables() : new string[0], StringComparer.OrdinalIgnoreCase);
                var item = new Item { Name = "Tea", RetailPrice = 2.5, WholesalePrice = 2, Cost = 1, MUnit = "pcs" }.CommitChanges();
                var purchase = new Purchase { LocationId = 1, PartnerId = 1, UserId = 1 };
                var line = purchase.AddNewDetail();
                Assert.True(line.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true }));
                line.Quantity = 10;
                purchase.Commit();
                var sale = new Sale { LocationId = 1, PartnerId = 1, UserId = 1 };
                var detail = sale.AddNewDetail();
                Assert.True(detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true }));
                detail.Quantity = 3;
                sale.Payments.Add(new Payment(sale, 1, PaymentMode.Paid) { Quantity = sale.TotalPlusVAT });
                sale.Commit();

                Assert.Equal(7, Item.GetAvailability(item.Id, 1));
                Assert.Equal(7.5, Payment.GetForOperation(sale, PaymentMode.Paid).Sum(p => p.Quantity));
            });
        }

        /// <summary>
        /// The adapter of the MySQL provider provisions MariaDB for the tables of DatabaseRegistry: its triggers
        /// give a saved item an id in the replica's range (offset 7, step 100) and record the insert, which
        /// GetChangeSet reads back.
        /// </summary>
        [Fact]
        public void ProvisionedDatabaseTracksASavedItem()
        {
            OnMySql(() =>
            {
                if (SyncHelper.SyncHelperBase == null)
                    LanviTia.SyncHelperAndroid.Configure();
                IClientManagingAdapter adapter = SyncHelper.GetSyncAdapter();
                Assert.IsType<Warehouse.Sync.Data.MySQL.DatabaseAdapter>(adapter);
                adapter.Provision(7, 100, false, null, Guid.NewGuid());

                var item = new Item { Name = "Coffee", RetailPrice = 3, MUnit = "pcs" }.CommitChanges();

                Assert.Equal(7, item.Id);
                Assert.Equal("Coffee", Item.GetById(7).Name);
                Assert.Contains(adapter.GetChangeSet(0, 100), c => c.Table == "goods" && c.IdValue == "7" && c.ChangeType == ChangeType.Insert);
            });
        }

        /// <summary>
        /// A location-management request in the internal log ("@@LMC<location>|<replica>") for a location this
        /// replica manages moves the location to the replica it names.
        /// </summary>
        [Fact]
        public void LocationManagementRequestInTheLogIsApplied()
        {
            OnMySql(() =>
            {
                if (SyncHelper.SyncHelperBase == null)
                    LanviTia.SyncHelperAndroid.Configure();
                IClientManagingAdapter adapter = SyncHelper.GetSyncAdapter();
                adapter.Provision(7, 100, false, null, Guid.NewGuid());
                adapter.EnablePendingOperationsProcessing();
                Guid other = Guid.NewGuid();
                InternalLogEntry.AddNew("@@LMC1|" + other);
                ChangeSet changes = adapter.GetChangeSet(0, 100);
                adapter.CleanupChanges(changes.First().Id, changes.Last().Id);

                adapter.GetCurrentTickCount();
                adapter.GetChangeSet(0, 100);

                Assert.Contains(adapter.GetAllLocationsManagement(), m => m.Key == 1 && m.Value == other.ToString());
            });
        }

        /// <summary>
        /// An item saved in a SQLite replica reaches the MariaDB replica the way the relay passes changes:
        /// GetChangeSet and GetEntities on the SQLite adapter, SaveEntities on the MySQL adapter, both provisioned
        /// for the tables of DatabaseRegistry (the MariaDB one by its provisioner: the adapter keeps its settings
        /// through the program's current database, the SQLite one).
        /// </summary>
        [Fact]
        public void ItemSavedInSqliteReplicaReachesMariaDbReplica()
        {
            if (SyncHelper.SyncHelperBase == null)
                LanviTia.SyncHelperAndroid.Configure();
            var mysql = NewMySqlProvider();
            var workstation = BusinessDomain.CurrentWorkstation;
            var name = NewName();
            try
            {
                mysql.CreateDatabase(name, CreateDatabaseType.Blank, null);
                IClientManagingAdapter target = SyncHelper.GetSyncAdapter(mysql);
                var mysqlProvisioner = new Warehouse.Sync.Data.MySQL.Provisioner(mysql);
                mysqlProvisioner.ProvisionDatabase(false);
                foreach (var table in DatabaseRegistry.TrackedTables)
                    mysqlProvisioner.ProvisionTable(table, 2, 100, false);

                BusinessDomain.CreateDatabase(name, CreateDatabaseType.Blank, null);
                IClientManagingAdapter source = SyncHelper.GetSyncAdapter();
                Assert.IsType<Warehouse.Sync.Data.SQLite.DatabaseAdapter>(source);
                source.Provision(1, 100, false, null, Guid.NewGuid());
                var item = new Item { Name = "Green tea", RetailPrice = 4, MUnit = "pcs" }.CommitChanges();

                ChangeSet changes = source.GetChangeSet(0, 100);
                target.SaveEntities(source.GetEntities(changes).Entities, false, false, 0, false);
                source.CleanupChanges(changes.First().Id, changes.Last().Id);

                Assert.Equal(1, item.Id % 100);
                Assert.Equal("Green tea", mysql.ExecuteScalar<string>("SELECT ItemName FROM goods WHERE ItemId = @id", new DbParam("@id", item.Id)));
                // What is left is the cache signal SaveEntities writes through the program's database (the SQLite one).
                Assert.DoesNotContain(source.GetChangeSet(0, 100), c => c.Table == "goods");
            }
            finally
            {
                Assert.True(BusinessDomain.SetCurrentDatabase("tests"));
                workstation.SetAsCurrent();
                BusinessDomain.LoggedInUser = User.GetById(1);
                mysql.DropDatabase(name);
            }
        }
    }
}
