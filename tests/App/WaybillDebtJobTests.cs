using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Warehouse.Data;
using Xunit;

namespace Tests.App
{
    /// <summary>Debts settled on the payments screen, and the rs.ge waybill after a sale, run through the app from the login of a new shop.</summary>
    public class WaybillDebtJobTests
    {
        /// <summary>A purchase of the blank database's item "Default" at 10.00, saved unpaid (the purchase asks for no payment).</summary>
        const string UnpaidPurchase = "item left_drawer 1\nwait 2500\nitem android:list 0\nwait 2500\nitem android:list 0\nwait 2500\n" +
            "click \"Default\\n0.00\"\nwait 1000\nitem listViewOrder 0\nwait 1500\nclick btnPriceIn\nwait 1000\nclick btnNumpad1\nclick btnNumpad0\ndialog positive\nwait 1000\n" +
            "menu btnFinish\nwait 3000\n";

        [Fact]
        public void APurchasesDebtIsPaidInPartThenSettledOnThePaymentsScreen()
        {
            string data = AppHost.Shop();
            // Payments, showing the documents not fully paid; the purchase's row, 4 paid; the row again, the rest paid.
            string output = AppHost.LoggedIn(data, UnpaidPurchase + "item left_drawer 13\nwait 3000\nclick \"AllEntities\"\nwait 1000\ndialog 1\nwait 2500\n" +
                "item livBaseList 0\nwait 2500\nclick btnNumpad4\ndialog positive\nwait 4000\nitem livBaseList 0\nwait 2500\ndialog positive\nwait 4000");

            string owed = AppHost.After(output, "dialog 1", "click btnNumpad4");
            Assert.Contains("[0] textView1 \"Default\" | textView2 \"-10.00\"", owed);
            Assert.Contains("-- dialog \"Total: 10.00\" --", owed);
            Assert.Contains("-- dialog \"Total: 6.00\" --", AppHost.After(output, "item livBaseList 0"));
            Assert.Contains("livBaseList ListView (0 rows)", AppHost.After(output, "wait 4000"));
            string payments = "FROM Payments WHERE PaymentOperationType = " + (int)OperationType.Purchase + " AND PaymentMode = ";
            Assert.Equal(-10.0, Convert.ToDouble(AppHost.Scalar(data, "SELECT SUM(PaymentQuantity * PaymentSign) " + payments + (int)PaymentMode.Due)));
            Assert.Equal("4.0|-1,6.0|-1", AppHost.Scalar(data, "SELECT GROUP_CONCAT(PaymentQuantity || '|' || PaymentSign) " + payments + (int)PaymentMode.Paid));
        }

        [Fact]
        public void APurchasesDebtPaidInPartIsSettledWithMoreThanTheRestAndOnlyTheRestIsBooked()
        {
            string data = AppHost.Shop();
            // As above, but the rest (6.00) is paid with 10.
            AppHost.LoggedIn(data, UnpaidPurchase + "item left_drawer 13\nwait 3000\nclick \"AllEntities\"\nwait 1000\ndialog 1\nwait 2500\n" +
                "item livBaseList 0\nwait 2500\nclick btnNumpad4\ndialog positive\nwait 4000\nitem livBaseList 0\nwait 2500\nclick btnNumpad1\nclick btnNumpad0\ndialog positive\nwait 4000");

            string payments = "FROM Payments WHERE PaymentOperationType = " + (int)OperationType.Purchase + " AND PaymentMode = " + (int)PaymentMode.Paid;
            Assert.Equal("4.0|-1,6.0|-1", AppHost.Scalar(data, "SELECT GROUP_CONCAT(PaymentQuantity || '|' || PaymentSign) " + payments));
        }

        /// <summary>The shop's database is made a SeldaNex replica (group "Shops", from the SeldaNex screen) whose group has
        /// the rs.ge service; a sale of two Cola is then sent to rs.ge from the payment dialog's "Send to Rs.Ge".
        /// Nothing in the app sets ICSRsGeConnectorEnabled / ICSRsGeConnectorConfigured (SeldaNex would give them to its
        /// replicas), so the test puts them in the database.</summary>
        [Fact]
        public void ASaleIsSentToRsGeAsAWaybillWithItsItems()
        {
            using (var seldaNex = new SeldaNexStandIn())
            using (var rsGe = StandIn.Start("stubs/RsGe/bin/Debug/net48/RsGeServer.exe", "--user seller:pw:206322102"))
            {
                string data = seldaNex.Prepare(AppHost.Shop(), "RsGeServiceUrl", rsGe.Url + "/WayBillService/WayBillService.asmx");

                // Cola 2.50 on the grid; SeldaNex: sign in, create the group of this database.
                AppHost.Run(data, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 3000\nlongclick \"\"\nwait 1500\ndialog 0\nuntil ChooseEditItems\nclick btnFab\nuntil EditNewItem\n" +
                    "type txtCode C1\ntype txtName Cola\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\ncheck chkNonInventory\nmenu Save\nuntil ChooseEditItems\nwait 2000\nitem livBaseList 0\nuntil OperationSale\nwait 2000\n" +
                    "item left_drawer 16\nwait 2000\ndialog positive\nuntil SyncUserLogin\ntype txtSyncEmail owner@shop.test\ntype txtSyncPassword secret1\nclick btnLogin\nuntil SyncManage\nwait 1000\n" +
                    "click btnFab\nwait 1500\ntype txtGroup Shops\ndialog positive\nwait 15000");
                string group = Regex.Match(seldaNex.Store(), "\"Groups\": \\[\\s*\\{\\s*\"Id\": \"([0-9a-f-]+)\"").Groups[1].Value;
                using (var client = new WebClient())
                    client.UploadString(seldaNex.Url + "/Admin/Groups/" + group + "/RsGeConnectorSettings", "PUT",
                        "{\"ServiceUser\":\"seller\",\"ServicePassword\":\"pw\",\"SellerId\":1,\"UserId\":1}");
                using (var connection = new SqliteConnection("Data Source=" + Path.Combine(data, "shop.db3")))
                {
                    connection.Open();
                    foreach (string name in new[] { "ICSRsGeConnectorEnabled", "ICSRsGeConnectorConfigured" })
                        using (var command = new SqliteCommand("INSERT INTO Configuration (ConfigurationKey, ConfigurationValue) VALUES (@key, '-1')", connection))
                        {
                            command.Parameters.AddWithValue("@key", name);
                            command.ExecuteNonQuery();
                        }
                }

                string output = AppHost.Run(data, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 3000\nclick \"Cola\\n2.50\"\nwait 1500\nclick \"Cola\\n2.50\"\nwait 1500\n" +
                    "menu btnFinish\nwait 2500\ncheck chkSendToRsGe\ndialog positive\nuntil NewRsGeWaybill\nwait 3000\n" +
                    "type txtToUIC 204567890\ntype txtVehicleId AA123BB\ntype txtDriverName Driver\ntype txtDriverId 01001012345\nmenu mnuSave\nwait 6000");

                // The waybill screen takes the types from rs.ge and the supplier and buyer (the shop's partner "Default") from the sale.
                string screen = AppHost.After(output, "until NewRsGeWaybill", "type txtToUIC");
                Assert.Contains("spnWaybillType Spinner selected 0 \"Internal transportation\"", screen);
                Assert.Contains("txtToCompany EditText \"Default\"", screen);
                Assert.Contains("== LanviTia.Activities.OperationSale", AppHost.After(output, "wait 6000"));
                var waybill = XElement.Parse(rsGe.Soap("get_waybill", "<su>seller</su><sp>pw</sp><waybillId>1</waybillId>")).Descendants().Single(e => e.Element("BUYER_TIN") != null);
                Assert.Equal(new[] { "204567890", "AA123BB", "01001012345" }, new[] { "BUYER_TIN", "CAR_NUMBER", "DRIVER_TIN" }.Select(e => (string)waybill.Element(e)));
                var item = waybill.Descendants("WAYBILL_ITEM").Single();
                Assert.Equal(new[] { "Cola", "2", "2.5" }, new[] { "W_NAME", "QUANTITY", "PRICE" }.Select(e => (string)item.Element(e)));
            }
        }

        /// <summary>A stand-in of stubs/ started on a free port of 127.0.0.1.</summary>
        sealed class StandIn : IDisposable
        {
            Process process;
            public string Url;

            public static StandIn Start(string exe, string arguments)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                var standIn = new StandIn { Url = "http://127.0.0.1:" + port };
                standIn.process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppHost.Repo, exe) + "\" --port " + port + " " + arguments)
                { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Contains("listening", standIn.process.StandardOutput.ReadLine());
                System.Threading.Tasks.Task.Run(() => standIn.process.StandardOutput.ReadToEnd());
                return standIn;
            }

            /// <summary>A call of the rs.ge service, its answer as XML text.</summary>
            public string Soap(string operation, string parameters)
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    client.Headers["SOAPAction"] = "\"http://tempuri.org/" + operation + "\"";
                    return client.UploadString(Url + "/WayBillService/WayBillService.asmx", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" +
                        operation + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + operation + "></soap:Body></soap:Envelope>");
                }
            }

            public void Dispose()
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
