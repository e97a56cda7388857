using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>Payment processors from the app: configured in Settings, then a card payment at the end of a sale.</summary>
    public class PaymentJobTests
    {

        [Fact]
        public void BoricaTerminalIsConfiguredFromSettingsOnceEveryFieldIsFilled()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, "wait 2000\nitem left_drawer 14\nuntil Settings\nclick lblPaymentProcessors\nwait 2000\nclick btnFab\nwait 2000\n" +
                "type txtName Counter terminal\nselect spnProcessorType 1\nmenu mnuOpSave\nwait 1500\ndialog positive\n" +
                "type txtLocationId 1\ntype txtTerminalId 7\nmenu mnuOpSave\nwait 2000",
                new Dictionary<string, string> { ["LANVITIA_USB_DEVICES"] = "0x0403:0x6001=127.0.0.1:1" });

            // The terminal's serial port is offered from the USB devices; ECR ID and operator number are required.
            Assert.Contains("spnSerialPort Spinner selected 0 \"/dev/bus/usb/001/002\"", output);
            Assert.Contains("message: \"Please fill out all the fields!\"", output);
            Assert.Contains("title \"Counter terminal\"", output.Substring(output.LastIndexOf("== LanviTia.Activities.ChooseEditPaymentProcessors", StringComparison.Ordinal)));
            string saved = AppHost.Scalar(data, "SELECT Data FROM CustomConfig WHERE Category = 'paymentprocessors'") is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : null;
            Assert.Contains("\"TypeName\":\"Borica\"", saved);
            Assert.Contains("\"SerialPort\":\"/dev/bus/usb/001/002\"", saved);
            Assert.Contains("\"LocationId\":\"1\"", saved);
            Assert.Contains("\"TerminalId\":\"7\"", saved);
        }

        [Fact]
        public void CardPaymentOnThePinpadStopsAtTheLicenceCheckForANewUserAndTheSaleIsPaidWithoutIt()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, "wait 2000\n" +
                // Settings: sales without stock allowed; a BlueCash-50 pinpad for cash payments.
                "item left_drawer 14\nuntil Settings\nclick ctvAllowNegativeAvailability\nclick lblPaymentProcessors\nuntil ChooseEditPaymentProcessors\n" +
                "click btnFab\nuntil EditNewPaymentProcessor\ntype txtName Pinpad\nselect spnProcessorType 0\nmenu mnuOpSave\nuntil ChooseEditPaymentProcessors\n" +
                // The sale: a new item Tea 12.34 put on the grid, sold and finished with cash.
                // (the sale opens on the only location and partner, or after picking them)
                "item left_drawer 0\nwait 3000\nitem android:list 0\nwait 3000\nitem android:list 0\nuntil OperationSale\nwait 3000\nlongclick \"\"\nwait 2000\ndialog 0\nuntil ChooseEditItems\nwait 2000\nclick btnFab\nuntil EditNewItem\nwait 2000\n" +
                "type txtCode T1\ntype txtName Tea\ntype txtMesUnit pcs\ntype txtRegularPrice 12.34\nmenu Save\nuntil ChooseEditItems\nwait 3000\nitem livBaseList 1\nuntil OperationSale\nwait 4000\n" +
                "click \"Tea\\n12.34\"\nwait 2000\nmenu btnFinish\nwait 4000\ndialog positive\nwait 6000\ndialog neutral\nwait 6000");

            Assert.Contains("message: \"The Payments Processor module is not free! To use this module please purchase a license.\"", output);
            // Past the check the sale goes on as an ordinary one: saved, paid in full, with nothing from the terminal.
            Assert.Equal("12.34||1", AppHost.Scalar(data, "SELECT PaymentQuantity || '|' || PaymentTransactionNumber || '|' || PaymentSign FROM Payments WHERE PaymentMode = 1"));
        }

        /// <summary>A room charge: the hotel link is on when the workstation's configuration says so, which SeldaNex gives its
        /// replicas (no screen of the app writes it), so the test puts the rows in the database, pointing at the Mews stand-in;
        /// the payment type "Room charge" (id 5, after the default types 1 and 4) is made in Settings, then two Dinner are sold and finished with it.</summary>
        [Fact]
        public void RoomChargeStopsAtTheProLicenceCheckForANewUserAndTheSaleIsPaidWithoutTheHotel()
        {
            string data = AppHost.Shop();
            var hotel = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppHost.Repo, "stubs/Payments/bin/Debug/net48/PaymentStandIn.exe") +
                "\" --mews 0 --reservation 101:Ana:Petrova") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                string line;
                while ((line = hotel.StandardOutput.ReadLine()) != null && !line.Contains("[http] listening"))
                    ;
                string url = Regex.Match(line ?? "", @"http://127\.0\.0\.1:\d+").Value;
                System.Threading.Tasks.Task.Run(() => hotel.StandardOutput.ReadToEnd());
                long workstation = (long)AppHost.Scalar(data, "SELECT WorkstationId FROM Workstations WHERE WorkstationName = 'till1'");
                using (var connection = new SqliteConnection("Data Source=" + Path.Combine(data, "shop.db3")))
                {
                    connection.Open();
                    foreach (var entry in new Dictionary<string, string> { ["HotelLinkEnabled"] = "True", ["HotelLinkType"] = "MewsSystemsConnectorApi",
                        ["HotelLinkPaymentTypeId"] = "5", ["HotelLinkMewsServerUrl"] = url, ["HotelLinkAccessSecret"] = "token",
                        ["HotelLinkServiceId"] = "6b6a3c2e-0000-4000-8000-000000000001" })
                        using (var command = new SqliteCommand("DELETE FROM Configuration WHERE ConfigurationKey = @key AND ConfigurationWorkstationID = @ws; " +
                            "INSERT INTO Configuration (ConfigurationKey, UserID, ConfigurationWorkstationID, ConfigurationValue) VALUES (@key, -1, @ws, @value)", connection))
                        {
                            command.Parameters.AddWithValue("@key", entry.Key);
                            command.Parameters.AddWithValue("@value", entry.Value);
                            command.Parameters.AddWithValue("@ws", workstation);
                            command.ExecuteNonQuery();
                        }
                }

                string output = AppHost.LoggedIn(data, "until OperationSale\nitem left_drawer 14\nuntil Settings\nclick lblPaymentTypes\nuntil ChooseEditPaymentTypes\nwait 1000\n" +
                    "click btnFab\nuntil EditNewPaymentType\ntype txtName \"Room charge\"\ntype txtCode P2\nselect spnType 1\nmenu mnuDone\nuntil ChooseEditPaymentTypes\nwait 1000\n" +
                    "item left_drawer 0\nuntil OperationSale\nwait 3000\nlongclick \"\"\nwait 2000\ndialog 0\nuntil ChooseEditItems\nwait 2000\nclick btnFab\nuntil EditNewItem\nwait 2000\n" +
                    "type txtCode D1\ntype txtName Dinner\ntype txtMesUnit pcs\ntype txtRegularPrice 6.50\ncheck chkNonInventory\nmenu Save\nuntil ChooseEditItems\nwait 3000\nitem livBaseList 1\nuntil OperationSale\nwait 3000\n" +
                    "click \"Dinner\\n6.50\"\nwait 1500\nclick \"Dinner\\n6.50\"\nwait 1500\nmenu btnFinish\nwait 3000\nselect spnPaymentTypes 2\ndialog positive\nwait 5000\ndialog neutral\nwait 4000");

                Assert.Contains("message: \"The Hotel Link module requires a Pro license! To use this module please purchase a license.\"", output);
                // Past the check the sale goes on as an ordinary one: paid with Room charge, no reservation chosen, nothing posted to the hotel.
                Assert.DoesNotContain("ChooseHotelReservation", output);
                Assert.Equal("13.0|Room charge|", AppHost.Scalar(data, "SELECT PaymentQuantity || '|' || PaymentType_Name || '|' || IFNULL(PaymentTransactionNumber, '') " +
                    "FROM Payments JOIN PaymentTypes ON PaymentType = PaymentTypeId WHERE PaymentMode = 1"));
                using (var client = new WebClient())
                    Assert.Contains("\"Charges\":[]", client.DownloadString(url + "/charges"));
            }
            finally
            {
                hotel.Kill();
            }
        }
    }
}
