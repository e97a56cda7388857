using System;
using System.Collections.Generic;
using System.IO;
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
    }
}
