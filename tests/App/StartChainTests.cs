using System;
using System.IO;
using Xunit;

namespace Tests.App
{
    /// <summary>The app started the way a new user starts it, through the Android host's console start.</summary>
    public class StartChainTests
    {
        [Fact]
        public void NewUserCreatesADatabaseNamesTheDeviceLogsInAndOpensASaleForTheOnlyLocationAndPartner()
        {
            string data = AppHost.NewDataFolder();
            string output = AppHost.Run(data, "until NewDatabase\ntype txtNewDatabaseName shop\nclick btnNewDatabaseOK\nuntil ChooseWorkstation\n" +
                "type txtCreateNew till1\nmenu mnuDone\nuntil Login\nclick btnLOGLogin\nuntil OperationSale\nwait 1000");

            int newDatabase = output.IndexOf("== LanviTia.Activities.NewDatabase", StringComparison.Ordinal);
            int workstation = output.IndexOf("== LanviTia.Activities.ChooseWorkstation", StringComparison.Ordinal);
            int login = output.IndexOf("spnLOGUser Spinner selected 0 \"Owner\"", StringComparison.Ordinal);
            // One location and one partner: the sale takes them without asking (TouchScreenAutoChooseSingle… settings).
            int sale = output.IndexOf("== LanviTia.Activities.OperationSale \"Sale\" / \"Default\"", StringComparison.Ordinal);
            // Each screen must come after the one before it. A missing screen gives -1, which
            // fails the first comparison.
            Assert.True(0 <= newDatabase && newDatabase < workstation && workstation < login && login < sale, output);
            // No location list: the only location was taken without asking.
            Assert.DoesNotContain("== LanviTia.Activities.ChooseEditLocations", output);
            Assert.Contains("btnOrderCustomer Button \"Default\"", output.Substring(sale));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage = 'Workstation till1 Added.'"));
            // Accepts the database as shop.db3 at the top or as any shop* file below it.
            Assert.True(File.Exists(Path.Combine(data, "shop.db3")) || Directory.GetFiles(data, "shop*", SearchOption.AllDirectories).Length > 0);
        }
    }
}
