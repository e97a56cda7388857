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
        public void BoricaTerminalIsConfiguredFromSettingsOnceEveryFieldIsFilled ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.LoggedIn ( data, "item left_drawer 14\nwait 2000\nclick lblPaymentProcessors\nwait 2000\nclick btnFab\nwait 2000\n" +
                "type txtName Counter terminal\nselect spnProcessorType 1\nmenu mnuOpSave\nwait 1500\ndialog positive\n" +
                "type txtLocationId 1\ntype txtTerminalId 7\nmenu mnuOpSave\nwait 2000",
                new Dictionary<string, string> { ["LANVITIA_USB_DEVICES"] = "0x0403:0x6001=127.0.0.1:1" } );

            // The terminal's serial port is offered from the USB devices; ECR ID and operator number are required.
            Assert.Contains ( "spnSerialPort Spinner selected 0 \"/dev/bus/usb/001/002\"", output );
            Assert.Contains ( "message: \"Please fill out all the fields!\"", output );
            Assert.Contains ( "title \"Counter terminal\"", output.Substring ( output.LastIndexOf ( "== LanviTia.Activities.ChooseEditPaymentProcessors", StringComparison.Ordinal ) ) );
            string saved = Scalar ( data, "SELECT Data FROM CustomConfig WHERE Category = 'paymentprocessors'" ) is byte [] bytes ? System.Text.Encoding.UTF8.GetString ( bytes ) : null;
            Assert.Contains ( "\"TypeName\":\"Borica\"", saved );
            Assert.Contains ( "\"SerialPort\":\"/dev/bus/usb/001/002\"", saved );
            Assert.Contains ( "\"LocationId\":\"1\"", saved );
            Assert.Contains ( "\"TerminalId\":\"7\"", saved );
        }

        [Fact]
        public void CardPaymentOnThePinpadStopsAtTheLicenceCheckForANewUserAndTheSaleIsPaidWithoutIt ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.LoggedIn ( data,
                "item left_drawer 9\nwait 1500\nclick btnFab\nwait 1000\ntype txtCode T1\ntype txtName Tea\ntype txtMesUnit pcs\ntype txtRegularPrice 12.34\nmenu Save\nwait 1500\n" +
                // Settings: sales may be finished on this device (and sold without stock); a BlueCash-50 pinpad for cash payments.
                "item left_drawer 14\nwait 2000\nclick ctvAllowFinishSale\nclick ctvAllowNegativeAvailability\nclick lblPaymentProcessors\nwait 2000\nclick btnFab\nwait 2000\n" +
                "type txtName Pinpad\nselect spnProcessorType 0\nmenu mnuOpSave\nwait 2000\n" +
                "item left_drawer 0\nwait 2000\nitem android:list 0\nwait 2000\nitem android:list 0\nwait 3000\n" +
                "click \"Tea\"\nwait 1000\nmenu btnFinish\nwait 1000\ndialog positive\nwait 2000\ndialog neutral\nwait 3000" );

            Assert.Contains ( "message: \"The Payments Processor module is not free! To use this module please purchase a license.\"", output );
            // Past the check the sale goes on as an ordinary one: saved, paid in full, with nothing from the terminal.
            Assert.Equal ( "12.34||1", Scalar ( data, "SELECT PaymentQuantity || '|' || PaymentTransactionNumber || '|' || PaymentSign FROM Payments WHERE PaymentMode = 1" ) );
        }
    }
}
