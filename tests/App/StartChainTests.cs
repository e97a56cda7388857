using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.App
{
    /// <summary>The app started the way a new user starts it, through the Android host's console start.</summary>
    public class StartChainTests
    {
        [Fact]
        public void NewUserCreatesADatabaseNamesTheDeviceLogsInAndOpensASaleForALocationAndPartner ()
        {
            var dir = new DirectoryInfo ( AppDomain.CurrentDomain.BaseDirectory );
            while ( !Directory.Exists ( Path.Combine ( dir.FullName, "stubs" ) ) )
                dir = dir.Parent;
            string data = Path.Combine ( Path.GetTempPath (), "lanvitia-chain-" + Guid.NewGuid ().ToString ( "N" ) );
            var start = new ProcessStartInfo ( "mono", "\"" + Path.Combine ( dir.FullName, "stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe" ) + "\" --files \"" + data + "\"" )
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using ( var host = Process.Start ( start ) )
            {
                host.StandardInput.Write ( "wait 2000\ntype txtNewDatabaseName shop\nclick btnNewDatabaseOK\nwait 4000\n" +
                    "type txtCreateNew till1\nmenu mnuDone\nwait 3000\nclick btnLOGLogin\nwait 3000\n" +
                    "item android:list 0\nwait 3000\nitem android:list 0\nwait 4000\nquit\n" );
                host.StandardInput.Close ();
                string output = host.StandardOutput.ReadToEnd ();
                Assert.True ( host.WaitForExit ( 60000 ) );

                int newDatabase = output.IndexOf ( "== LanviTia.Activities.NewDatabase", StringComparison.Ordinal );
                int workstation = output.IndexOf ( "== LanviTia.Activities.ChooseWorkstation", StringComparison.Ordinal );
                int login = output.IndexOf ( "spnLOGUser Spinner selected 0 \"Owner\"", StringComparison.Ordinal );
                int locations = output.IndexOf ( "== LanviTia.Activities.ChooseEditLocations", StringComparison.Ordinal );
                int partners = output.IndexOf ( "== LanviTia.Activities.ChooseEditPartners", StringComparison.Ordinal );
                int sale = output.IndexOf ( "== LanviTia.Activities.OperationSale", StringComparison.Ordinal );
                Assert.True ( 0 <= newDatabase && newDatabase < workstation && workstation < login && login < locations && locations < partners && partners < sale, output );
                Assert.Contains ( "label \"Default\"", output.Substring ( locations, partners - locations ) );
                Assert.Contains ( "btnOrderCustomer Button \"Default\"", output.Substring ( sale ) );
                Assert.True ( File.Exists ( Path.Combine ( data, "shop.db3" ) ) || Directory.GetFiles ( data, "shop*", SearchOption.AllDirectories ).Length > 0 );
            }
        }
    }
}
