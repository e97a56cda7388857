using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Tests.Devices;
using Xunit;

namespace Tests.App
{
    /// <summary>Devices set up from the app's Devices screen against the device stand-ins.</summary>
    /// <remarks>In the database collection: its fixture attaches the stand-in's USB devices in this process, as the other fixtures there do.</remarks>
    [Collection("Database")]
    public class DeviceJobTests : IClassFixture<DeviceServerFixture>
    {
        private readonly DeviceServerFixture server;

        public DeviceJobTests(DeviceServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void NewDevicesAreTestedOnTheirStandInsFoundByBluetoothDiscoveryAndSaved()
        {
            string data = AppHost.Shop();
            var settings = new Dictionary<string, string>
            {
                { "LANVITIA_USB_DEVICES", "1155:22336=127.0.0.1:" + server.Ports ["scale"] },
                { "LANVITIA_BT_DEVICES", DeviceServerFixture.BluetoothPrinter + "/Printer=127.0.0.1:" + server.Ports ["icl"] }
            };
            string output = null;
            server.Received(() => output = AppHost.LoggedIn(data, "item left_drawer 12\nuntil ChooseEditDevices\nclick btnFab\nuntil EditNewDevice\n" +
                // A network fiscal printer (Элвисти PP50 Ethernet) at the stand-in's port, tested.
                "select spnMake 33\nwait 500\ntype txtDeviceName Till printer\ntype txtNetworkAddress 127.0.0.1\n" +
                "type txtNetworkPort " + server.Ports["icl"] + "\ntype txtDevicePassword 0000\nclick btnDeviceTest\nwait 2000\ndialog negative\n" +
                // A Bluetooth display: its address picked from the discovered devices.
                "select spnMake 6\nwait 500\nselect spnModel 4\nwait 500\nclick btnMacAddress\nuntil BluetoothDiscovery\nitem livBaseList 0\nuntil EditNewDevice\n" +
                // A scale (HSA) on the USB serial port, tested and saved.
                "select spnMake 19\nwait 500\ntype txtDeviceName Scale\ncheck chkMeasureWeight\nclick btnDeviceTest\nwait 1500\nmenu menu_ok\nuntil ChooseEditDevices",
                settings));

            int edit = output.IndexOf("== LanviTia.Activities.EditNewDevice", StringComparison.Ordinal);
            int discovery = output.IndexOf("== LanviTia.Activities.BluetoothDiscovery", StringComparison.Ordinal);
            int list = output.LastIndexOf("== LanviTia.Activities.ChooseEditDevices", StringComparison.Ordinal);
            Assert.True(0 < edit && edit < discovery && discovery < list, output);
            // The printer's test reached the stand-in; the driver then stops at its check of the country (a hidden string).
            Assert.Contains("icl:" + server.Ports["icl"] + "#", server.LastLog);
            Assert.Contains("[0] textView1 \"Printer\" | textView1Right \"" + DeviceServerFixture.BluetoothPrinter + "\"", output);
            Assert.Contains("txtMacAddress EditText \"" + DeviceServerFixture.BluetoothPrinter + "\"", output.Substring(discovery));
            Assert.Contains("scale:" + server.Ports["scale"] + "#", server.LastLog);
            Assert.Contains("toast: \"Connection parameters seem correct. Device test can not be performed!\"", output);

            using (var db = new SqliteConnection("Data Source=" + Path.Combine(data, "shop.db3")))
            {
                db.Open();
                var command = new SqliteCommand("SELECT Data FROM CustomConfig WHERE Category = 'devices'", db);
                string devices = System.Text.Encoding.UTF8.GetString((byte[])command.ExecuteScalar());
                Assert.Contains("\"Name\":\"Scale\"", devices);
                Assert.Contains("\"SerialPort\":\"/dev/bus/usb/001/002\"", devices);
                Assert.Contains("\"MeasureWeight\":true", devices);
                Assert.DoesNotContain("Till printer", devices);
                new SqliteCommand("UPDATE goods SET ItemIsAutoWeighing = 1", db).ExecuteNonQuery();
            }

            // After a restart the weighed item is added with the scale stand-in's weight, and its line dialog weighs it again.
            output = AppHost.LoggedIn(data, "until OperationSale\nwait 3000\nclick \"Default\\n0.00\"\nwait 1000\n" +
                "item listViewOrder 0\nwait 1000\nclick btnQtyMeasure\nwait 1000", settings);
            Assert.Contains("1.234", AppHost.After(output, "click \"Default", "item listViewOrder"));
            Assert.Contains("btnQuantity Button \"1.234\"", AppHost.After(output, "click btnQtyMeasure"));
        }

        [Fact]
        public void FiscalXReportIsPrintedFromTheReportsOnTheWorkstationsFiscalPrinter()
        {
            var settings = new Dictionary<string, string> { { "LANVITIA_USB_DEVICES", "1155:22336=127.0.0.1:" + server.Ports["icl"] } };
            string output = null;
            // The USB fiscal printer (first model of its make) saved from the Devices screen, then Reports → Fiscal
            // reports (the last node) → X report → Show.
            string received = server.Received(() => output = AppHost.LoggedIn("item left_drawer 12\nuntil ChooseEditDevices\n" +
                "click btnFab\nuntil EditNewDevice\nselect spnMake 6\nwait 500\ntype txtDeviceName Fiscal\nmenu menu_ok\nuntil ChooseEditDevices\nwait 3000\n" +
                "item left_drawer 8\nuntil ReportsList\nwait 1000\nitem livBaseList 12\nwait 2500\nitem livBaseList 0\nuntil ReportFilter\n" +
                "click btnRunReport\nwait 2500", settings));

            Assert.Contains("== LanviTia.Activities.ReportFilter \"X Report\"", output);
            // Status (J) on connect, then the daily report (E) with 2: the X report.
            Assert.Contains(" 4A 05 ", received);
            Assert.Contains(" 45 32 05 ", received);
        }
    }
}
