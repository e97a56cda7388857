using System;
using System.Collections.Generic;
using Tests.Devices;
using Xunit;

namespace Tests.App
{
    /// <summary>Receipts and invoices of a sale, printed on the USB fiscal printer saved from the Devices screen (the device stand-in).</summary>
    /// <remarks>In the database collection: its fixture attaches the stand-in's USB devices in this process, as the other fixtures there do.</remarks>
    [Collection("Database")]
    public class ReceiptJobTests : IClassFixture<DeviceServerFixture>
    {
        const string Login = "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 3000\n";
        /// <summary>Cola and Tea sold from the grid, then Finish: the payment dialog.</summary>
        const string Sale = "click \"Cola\\n2.50\"\nwait 1500\nclick \"Tea\\n1.20\"\nwait 1500\nmenu btnFinish\nwait 2500\n";

        static readonly object gate = new object();
        static string prepared;
        private readonly DeviceServerFixture server;

        public ReceiptJobTests(DeviceServerFixture server)
        {
            this.server = server;
        }

        Dictionary<string, string> Usb => new Dictionary<string, string> { { "LANVITIA_USB_DEVICES", "1155:22336=127.0.0.1:" + server.Ports["icl"] } };

        /// <summary>A copy of a shop whose grid holds two services made on the item screen, Cola 2.50 and Tea 1.20, with the
        /// USB fiscal printer (first model of its make) saved from the Devices screen.</summary>
        string Shop()
        {
            lock (gate)
                if (prepared == null)
                {
                    string data = AppHost.Shop();
                    AppHost.Run(data, Login + NewItemOnGrid("C1", "Cola", "2.50", 0) + NewItemOnGrid("T1", "Tea", "1.20", 2) +
                        "item left_drawer 12\nuntil ChooseEditDevices\nclick btnFab\nuntil EditNewDevice\nselect spnMake 6\nwait 500\n" +
                        "type txtDeviceName Fiscal\nmenu menu_ok\nuntil ChooseEditDevices\nwait 3000", Usb);
                    prepared = data;
                }
            string copy = AppHost.NewDataFolder();
            AppHost.Copy(prepared, copy);
            return copy;
        }

        static string NewItemOnGrid(string code, string name, string price, int row)
        {
            return "longclick \"\"\nwait 1500\ndialog 0\nwait 4000\nclick btnFab\nwait 4000\n" +
                $"type txtCode {code}\ntype txtName {name}\ntype txtMesUnit pcs\ntype txtRegularPrice {price}\n" +
                $"check chkNonInventory\nmenu Save\nwait 4000\nitem livBaseList {row}\nwait 4000\n";
        }

        [Fact]
        public void DuplicateOfTheLastReceiptIsPrintedFromAPrintDuplicateButtonAddedToTheGrid()
        {
            string data = Shop(), output = null;
            string received = server.Received(() => output = AppHost.Run(data, Login + Sale + "dialog positive\nwait 8000\n" +
                "longclick \"\"\nwait 1500\ndialog 5\nwait 2000\nclick \"Print duplicate\"\nwait 3000", Usb));

            Assert.Contains("- Button \"Print duplicate\"", AppHost.After(output, "click \"Print duplicate\""));
            // The receipt (Cola, Tea, closed with 38), then the printer's duplicate command (6D "1").
            int sold = received.IndexOf(DeviceServerFixture.Hex("Tea"), StringComparison.Ordinal);
            int closed = received.IndexOf(" 38 05 ", Math.Max(sold, 0), StringComparison.Ordinal);
            Assert.True(received.IndexOf(DeviceServerFixture.Hex("Cola"), StringComparison.Ordinal) >= 0 && sold > 0 && closed > sold, received);
            Assert.True(received.IndexOf(" 6D 31 05 ", closed, StringComparison.Ordinal) > closed, received);
        }

        [Fact]
        public void InvoiceOfASaleIsIssuedAfterItsReceiptOnceItsNumberIsValid()
        {
            string data = Shop(), output = null;
            string received = server.Received(() => output = AppHost.Run(data, Login + Sale + "check chkPrintInvoice\ndialog positive\n" +
                "until NewInvoice\nwait 1000\ntype txtNumber 12a\nmenu menuSave\nwait 1000\n" +
                "type txtNumber 0000000001\ntype txtRecipient Ivan Petrov\nmenu menuSave\nwait 6000", Usb));

            Assert.Contains("txtIssuedBy AutoCompleteTextView \"Owner\"", output);
            Assert.Contains("toast: \"Invalid invoice number!\"", AppHost.After(output, "type txtNumber 12a", "type txtNumber 0000000001"));
            Assert.Contains("== LanviTia.Activities.OperationSale", AppHost.After(output, "wait 6000"));
            // The sale's fiscal receipt went to the printer; the invoice (type 83) is saved with the sale's two lines.
            Assert.Contains(DeviceServerFixture.Hex("Tea"), received);
            Assert.Equal("1|Ivan Petrov|Owner|83", AppHost.Scalar(data, "SELECT DocumentNumber || '|' || Recipient || '|' || Provider || '|' || DocumentType FROM Documents"));
            Assert.Equal(2L, AppHost.Scalar(data, "SELECT COUNT(*) FROM Operations o JOIN DocumentOperations d ON d.OperationType = o.OperationType AND d.OperationNumber = o.OperationNumber"));
        }
    }
}
