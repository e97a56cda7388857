using System;
using System.IO;
using Mono.Data.Sqlite;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Reports run from the app (drawer "Reports", the report's filters, the rows and totals shown) and the documents
    /// the report's long press acts on. The operations reported on are made in the shop's database by the business
    /// classes, as the program's screens save them (the database joined as tests/Business/DatabaseFixture.cs joins it).
    /// </summary>
    [Collection ( "Database" )]
    public class ReportJobTests
    {
        const string Open = "wait 1500\nclick btnLOGLogin\nwait 2500\nitem left_drawer 8\nwait 1500\n";

        /// <summary>A prepared shop whose database holds an item "Tea" (2.50), bought 10 from "Vera" and sold 2 to "Ana",
        /// 3 to "Boris".</summary>
        static string ShopWithSales ()
        {
            string data = AppHost.Shop ();
            InShop ( data, () =>
            {
                var vat = new VATGroup { Name = "V20", VatValue = 20 }.CommitChanges ();
                var tea = new Item { Name = "Tea", Code = "T1", RetailPrice = 2.5, VatGroupId = vat.Id, MUnit = "pcs" }.CommitChanges ();
                Commit ( new Purchase (), tea, new Partner { Name = "Vera" }.CommitChanges (), 10 );
                Commit ( new Sale (), tea, new Partner { Name = "Ana" }.CommitChanges (), 2 );
                Commit ( new Sale (), tea, new Partner { Name = "Boris" }.CommitChanges (), 3 );
            } );
            return data;
        }

        static void Commit<T> ( Operation<T> operation, Item item, Partner partner, double quantity ) where T : OperationDetail, new ()
        {
            operation.LocationId = 1;
            operation.PartnerId = partner.Id;
            operation.UserId = operation.LoggedInUserId = 1;
            operation.Date = DateTime.Today;
            var detail = operation.AddNewDetail ();
            detail.ItemEvaluate ( new ItemEvaluateArgs { Item = Item.GetById ( item.Id ), LocationId = 1, UpdatePrice = true } );
            detail.Quantity = quantity;
            operation.Commit ();
        }

        /// <summary>Connects the business layer to the shop's database (BusinessDomain.SetCurrentDatabase, the owner and
        /// the device's workstation), runs the action and goes back to the tests' database.</summary>
        static void InShop ( string data, Action action )
        {
            var provider = (Warehouse.Data.SQLite.DataProvider) BusinessDomain.DataAccessProvider;
            string folder = provider.DataFolder, database = provider.Database;
            Workstation workstation = BusinessDomain.CurrentWorkstation;
            try
            {
                provider.DataFolder = data;
                Assert.True ( BusinessDomain.SetCurrentDatabase ( "shop" ) );
                BusinessDomain.LoggedInUser = User.GetById ( 1 );
                BusinessDomain.CurrentWorkstation = Workstation.GetByName ( "till1" );
                action ();
            }
            finally
            {
                provider.DataFolder = folder;
                BusinessDomain.SetCurrentDatabase ( database );
                BusinessDomain.LoggedInUser = User.GetById ( 1 );
                BusinessDomain.CurrentWorkstation = workstation;
            }
        }

        static object Scalar ( string data, string sql )
        {
            using ( var connection = new SqliteConnection ( "Data Source=" + Path.Combine ( data, "shop.db3" ) ) )
            {
                connection.Open ();
                using ( var command = new SqliteCommand ( sql, connection ) )
                    return command.ExecuteScalar ();
            }
        }

        [Fact]
        public void Scratch ()
        {
            string data = ShopWithSales ();
            string output = AppHost.Run ( data, Open + "item livBaseList 0\nwait 1500\nclick btnRunReport\nwait 2500\nmenu miTotals\nwait 500\nlongitem livBaseList 0\nwait 500\ndialog 0\nwait 500\ndialog positive\nwait 2000\nback\nback\nitem livBaseList 1\nwait 1500\nclick btnRunReport\nwait 2500\nlongitem livBaseList 0\nwait 500\ndialog 0\nwait 3000" );
            File.WriteAllText ( "/tmp/rep-scratch.txt", output + "\n---\n" + data );
        }
    }
}
