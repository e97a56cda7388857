using System.Linq;
using System.Net.Sockets;
using Java.Interop;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Hardware.Obrarix.Tanzania;
using Xunit;

namespace Tests.Devices
{
    /// <summary>Devices saved as the settings screen saves them, connected by the device manager, each running one job on a stand-in device.</summary>
    [Collection("Database")]
    public class DeviceJobTests : IClassFixture<DeviceServerFixture>
    {
        private readonly DeviceServerFixture server;

        public DeviceJobTests(DeviceServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void TcpFiscalPrinterConnectsWithStatusAndPrintsDailyXAndZReports()
        {
            var device = server.Save("EthernetIclPrinter", d => { d.NetworkAddress = "127.0.0.1"; d.NetworkPort = server.Ports["icl"]; d.PrintCashReceipts = true; });

            string received = server.Run<ICashReceiptPrinterController>(device, p =>
            {
                p.DailyXReport(false, out _, out _);
                p.DailyZReport(false, out _, out _);
            });

            // Status (J) on connect, then E with 2 (X report) and E with 0 (Z report).
            Assert.Equal("01 24 21 4A 05 30 30 39 34 03 01 25 22 45 32 05 30 30 3C 33 03 01 25 23 45 30 05 30 30 3C 32 03", received);
        }

        [Fact]
        public void UsbSerialFiscalPrinterPrintsASaleReceiptWhenTheSaleIsFinalized()
        {
            var device = server.Save("SerialFiscalPrinter2", d => { d.SerialPort = "/dev/bus/usb/001/002"; d.SerialPortBaudRate = 115200; d.PrintCashReceipts = true; });

            string received = FinalizePaidSale(device, "Soup", out Sale sale);

            // Status on connect; open (0) for operator 1; item (1) Soup, its tax group, 1.50 x 2; payment (5) 3.00; close (8).
            Assert.StartsWith("01 24 21 4A 05 30 30 39 34 03 01 28 22 30 31 2C 2C 31 05 30 31 33 39 03 01 30 23 31 " + DeviceServerFixture.Hex("Soup\t"), received);
            Assert.Contains(DeviceServerFixture.Hex("1.50*2"), received);
            Assert.Contains(DeviceServerFixture.Hex("3.00") + " 05", received);
            Assert.EndsWith("01 24 25 38 05 30 30 38 36 03", received);
            Assert.Equal(2, Sale.GetById(sale.Id).Details.Sum(d => d.Quantity));
        }

        [Fact]
        public void TcpFiscalPrinterPrintsASaleReceiptWhenTheSaleIsFinalized()
        {
            var device = server.Save("EthernetIclPrinter", d => { d.NetworkAddress = "127.0.0.1"; d.NetworkPort = server.Ports["icl"]; d.PrintCashReceipts = true; });

            string received = FinalizePaidSale(device, "Tea", out Sale sale);

            // Status on connect, open (0), the item Tea at 1.50 x 2, the payment 3.00 and the close (8).
            Assert.StartsWith("01 24 21 4A 05 30 30 39 34 03 01 28 22 30 ", received);
            Assert.Contains(DeviceServerFixture.Hex("Tea\t"), received);
            Assert.Contains(DeviceServerFixture.Hex("1.50*2"), received);
            Assert.Contains(DeviceServerFixture.Hex("3.00") + " 05", received);
            Assert.Contains(" 38 05 ", received.Substring(received.LastIndexOf("01 ")));
            Assert.Equal(2, Sale.GetById(sale.Id).Details.Sum(d => d.Quantity));
        }

        /// <summary>A sale of 2 of a new item at 1.50, paid in cash, finalized as the sale screen does (saved to sales with
        /// the cash receipt on the workstation's printer); returns the hex the device received.</summary>
        private string FinalizePaidSale(Device device, string itemName, out Sale sale)
        {
            BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled = true;
            Item item = new Item { Name = itemName, RetailPrice = 1.5, WholesalePrice = 1.5, MUnit = "pcs" }.CommitChanges();
            var purchase = new Purchase { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            purchase.AddNewDetail().ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            purchase.Details[0].Quantity = 2;
            purchase.Commit();
            var paid = new Sale { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            SaleDetail detail = paid.AddNewDetail();
            detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            detail.Quantity = 2;
            var payment = new Payment(paid, PaymentType.CashId, PaymentMode.Paid) { Quantity = paid.TotalPlusVAT };
            paid.Payments.Add(payment);
            sale = paid;

            return server.Received(() =>
            {
                try
                {
                    BusinessDomain.DeviceManager.FinalizeOperation(new FinalizeOperationOptions
                    {
                        Action = FinalizeAction.SaveToSales | FinalizeAction.PrintCashReceipt,
                        Sale = paid,
                        FinalPayments = new BindList<Payment> { payment },
                        PrimaryPaymentTypeId = PaymentType.CashId
                    });
                }
                finally
                {
                    BusinessDomain.DeviceManager.DeinitCashReceiptPrinter();
                    BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled = false;
                    device.Delete();
                }
            });
        }

        [Fact]
        public void UsbFiscalPrinterConnectsWithStatus()
        {
            var device = server.Save("UsbIclFiscalPrinter", d => d.PrintCashReceipts = true);

            string received = server.Run<ICashReceiptPrinterController>(device, p => { });

            Assert.Equal("01 24 21 4A 05 30 30 39 34 03", received);
        }

        [Fact]
        public void TcpEscPosPrinterPrintsNonFiscalText()
        {
            var device = server.Save("EthernetPrinterDriver4", d => { d.NetworkAddress = "127.0.0.1"; d.NetworkPort = server.Ports["escpos"]; d.PrintCustomerOrders = true; });

            string received = server.Run<DriverBase>(device, p =>
            {
                p.OpenNonFiscal(false);
                p.PrintTextNonFiscal("Hello");
                p.CloseNonFiscal();
            });

            // ESC @, the text, two feeds, GS V B 0 (cut).
            Assert.Equal("1B 40 " + DeviceServerFixture.Hex("Hello") + " 0A 0A 1D 56 42 00", received);
        }

        [Fact]
        public void TcpKitchenPrinterPrintsAnOrderLine()
        {
            var device = server.Save("EthernetReceiptPrinterDriver", d => { d.NetworkAddress = "127.0.0.1"; d.NetworkPort = server.Ports["escpos"]; d.CharactersInLine = 16; d.PrintKitchenOrders = true; });

            string received = server.Run<IKitchenPrinterController>(device, p => p.KitchenPrinterPrintText("2 x Soup", "3.00", false));

            // ESC @ and the driver's start bytes 11 30, then the line filled to 16 characters.
            Assert.Equal("1B 40 11 30 " + DeviceServerFixture.Hex("2 x Soup    3.00") + " 0A", received);
        }

        [Fact]
        public void UsbSerialScaleReadsTheWeight()
        {
            var device = server.Save("SerialElectronicScale", d => { d.SerialPort = "/dev/bus/usb/001/004"; d.SerialPortBaudRate = 9600; d.MeasureWeight = true; });
            double weight = 0;

            string received = server.Run<IElectronicScaleController>(device, s => weight = s.GetWeight());

            Assert.Equal("05 0D 0A", received);
            Assert.Equal(1.234, weight);
        }

        [Fact]
        public void UsbCustomerDisplayShowsASaleLineAndTheTotalThroughTheDeviceManager()
        {
            var device = server.Save("BuiltInCustomerDisplayDriver", d => d.DisplaySaleInfo = true);
            var sale = new Sale();
            SaleDetail detail = sale.AddNewDetail();
            detail.ItemName = "Soup";
            detail.PriceOut = 1.5;
            detail.Quantity = 2;

            // As the sale screen does: the display connects when the hardware starts, shows each line and the total.
            string received = server.Received(() =>
            {
                try
                {
                    Assert.True(BusinessDomain.DeviceManager.InitExternalDisplay());
                    BusinessDomain.DeviceManager.DisplaySaleDetail(sale, sale.Details.Cast<OperationDetail>().ToList(), detail);
                    BusinessDomain.DeviceManager.DisplayTotal(3);
                }
                finally
                {
                    BusinessDomain.DeviceManager.DeinitExternalDisplay();
                    BusinessDomain.AppConfiguration.ExternalDisplayEnabled = false;
                    device.Delete();
                }
            });

            // Clear and code page on connect; the line on the lower row right-aligned to 20; the screen cleared for the
            // total on the upper row, its label (a hidden string) filled to put the amount at the end.
            Assert.StartsWith("0C 1B 74 06 0D 0B 0A " + DeviceServerFixture.Hex("     2 x 1.50 = 3.00") + " 0C 0C 0D 0B ", received);
            Assert.EndsWith(DeviceServerFixture.Hex(" 3.00"), received);
            Assert.Equal(4 + 3 + 20 + 2 + 2 + 20, received.Split(' ').Length);
        }

        [Fact]
        public void BluetoothLePrinterReachesItsDeviceOverGattAndStopsAtItsHiddenCharacteristic()
        {
            var device = server.Save("BluetoothPrinterDriver", d => { d.MacAddress = DeviceServerFixture.BluetoothPrinter; d.PrintCashReceipts = true; });

            HardwareErrorException error = null;
            string received = server.Received(() =>
            {
                try
                {
                    BusinessDomain.DeviceManager.ConnectDevice(device);
                }
                catch (HardwareErrorException ex)
                {
                    error = ex;
                }
                finally
                {
                    device.Delete();
                }
            });

            // The GATT link is up and its services found; the driver picks its write characteristic by a UUID part
            // that is a hidden string, finds none, and its first command (ESC @) cannot be sent.
            Assert.Contains("icl:" + server.Ports["icl"] + "#", server.LastLog);
            Assert.Contains(" connected from ", server.LastLog);
            Assert.Equal("", received);
            Assert.Contains("EscPOSPrinter", error.InnerException.StackTrace);
        }

        [Fact]
        public void BluetoothLePrinterThatNeverAcknowledgesFailsTheCommandInsteadOfWaitingForever()
        {
            var printer = (DriverBase)System.Activator.CreateInstance(typeof(DriverBase).Assembly.GetType("BluetoothPrinterDriver"), true);
            printer.Owner = new Device { MacAddress = DeviceServerFixture.BluetoothPrinter };
            Assert.Throws<HardwareErrorException>(() => printer.Connect());
            // The link stays up; its characteristics are set as the driver sets them by their UUIDs (hidden strings).
            var connector = (DeviceConnector)printer.GetType().GetProperty("Connector").GetValue(printer);
            var gatt = (Android.Bluetooth.BluetoothGatt)connector.GetType().GetMethod("GetGatt").Invoke(connector, null);
            var characteristics = gatt.Services[0].Characteristics;
            gatt.SetCharacteristicNotification(characteristics.First(c => c.Properties == Android.Bluetooth.GattProperty.Notify), true);
            connector.GetType().GetMethod("SetWriteCharacteristic").Invoke(connector, new object[] { characteristics.First(c => c.Properties.HasFlag(Android.Bluetooth.GattProperty.Write)), 19 });

            // The icl stand-in takes the frame for an unfinished one of its own and never answers, as a printer switched off.
            var cut = System.Threading.Tasks.Task.Run(() => printer.PaperCut());
            try
            {
                Assert.True(((System.IAsyncResult)cut).AsyncWaitHandle.WaitOne(10000), "still waiting for the acknowledgement");
                Assert.IsType<HardwareErrorException>(cut.Exception.InnerException);
            }
            finally
            {
                connector.Disconnect();
            }
        }

        [Fact]
        public void SdkFiscalModuleConnectsThroughTheBindingWithStatus()
        {
            var device = server.Save("BluetoothSybedor", d => d.PrintCashReceipts = true);
            var link = new SocketStream(new TcpClient("127.0.0.1", server.Ports["icl"]).Client);
            JavaStandIn.Reset();
            JavaStandIn.Register("com/android/fiscal/FiscalManager", "getInstance.(Landroid/content/Context;)Lcom/android/fiscal/FiscalManager;",
                args => new JavaStandIn("com/android/fiscal/FiscalManager"));
            JavaStandIn.Register("com/android/fiscal/FiscalManager", "openDevice.()Lcom/android/fiscal/FiscalSocket;",
                args => new JavaStandIn("com/android/fiscal/FiscalSocket"));
            JavaStandIn.Register("com/android/fiscal/FiscalSocket", "getOutputStream.()Ljava/io/OutputStream;", args => link);
            JavaStandIn.Register("com/android/fiscal/FiscalSocket", "getInputStream.()Ljava/io/InputStream;", args => link);

            string received = server.Run<ICashReceiptPrinterController>(device, p => { });

            Assert.Equal("01 24 21 4A 05 30 30 39 34 03", received);
            // The module was off (status 0), so it was turned on before the socket was opened.
            string[] calls = JavaStandIn.Calls.Select(c => c.MemberId).ToArray();
            Assert.True(System.Array.IndexOf(calls, "turnOn.()V") < System.Array.IndexOf(calls, "openDevice.()Lcom/android/fiscal/FiscalSocket;"));
            Assert.Contains("turnOn.()V", calls);
        }

        [Fact]
        public void FiscalDeviceBusyRestartsTheAppOnlyWhenTheCashierChoosesRestart()
        {
            int restarts = 0;
            MessageButtons choice = MessageButtons.Cancel;
            System.EventHandler restart = (s, e) => restarts++;
            System.EventHandler<HandleHardwareErrorArgs> cashier = (s, e) => e.Response = new HardwareErrorResponse { Button = choice & e.Buttons };
            DeviceManagerBase.AppRestartRequested += restart;
            BusinessDomain.DeviceManager.HardwareErrorMessage += cashier;
            try
            {
                var busy = new HardwareErrorException("FiscalDeviceBusy");
                BusinessDomain.DeviceManager.HandleHardwareError(busy);
                choice = MessageButtons.Restart;
                BusinessDomain.DeviceManager.HandleHardwareError(busy, MessageButtons.RetryCancel);
                Assert.Equal(0, restarts);
                BusinessDomain.DeviceManager.HandleHardwareError(busy);
                Assert.Equal(1, restarts);
            }
            finally
            {
                DeviceManagerBase.AppRestartRequested -= restart;
                BusinessDomain.DeviceManager.HardwareErrorMessage -= cashier;
            }
        }

        [Fact]
        public void SignedSaleFooterPrintsTheFiscalDevicesRegistration()
        {
            // The signed-sale layout on the built-in ZCS520 printer (its SDK answered by the Java stand-in), after the
            // Tanzania fiscal device has kept its registration.
            var printer = (DriverBase)System.Activator.CreateInstance(typeof(DriverBase).Assembly.GetType("Android.Business.ZCS520FP02Driver"), true);
            printer.Owner = new Device();
            object layout = System.Activator.CreateInstance(typeof(DriverBase).Assembly.GetType("ClsReceiptPrinter`1").MakeGenericType(typeof(EmptyDeviceConnector)), printer);
            var sale = new Sale { Signature = new SaleSignature { CompanyName = "Shop", CompanyAddress = "Main St", ReceiptId = 12, ZReportId = 7, DailyReceiptId = 3 } };
            ObraRixClient.SetResponse(new RegistrationResponse { City = "Dodoma", Mobile = "0712 345", TIN = "100-200", VRN = "40-300", Serial = "10TZ", UIN = "U-9", TaxOffice = "Central" });
            JavaStandIn.Reset();
            try
            {
                layout.GetType().GetMethod("PrintPreFooter").Invoke(layout, new object[] { "", sale });
            }
            finally
            {
                ObraRixClient.SetResponse(null);
            }

            string[] printed = JavaStandIn.Calls.Where(c => c.MemberId.StartsWith("printString.")).Select(c => (string)c.Arguments[0]).ToArray();
            Assert.Equal(new[] { "Main St Dodoma", "0712 345", "100-200", "40-300", "Serial: 10TZ", "UIN: U-9", "Dir. Finante: Central" }, printed.Skip(3).Take(7));
            Assert.Contains("Z:7 No.:3", printed);
        }

        [Fact]
        public void TanzaniaDayNumbersStepFromTheGivenDay()
        {
            // Day numbers are yyMMdd, as GetZReportNumber makes them.
            Assert.Equal(250301, Warehouse.Hardware.Obrarix.Tanzania.Counters.GetNextZReportNumber(250228));
            Assert.Equal(250228, Warehouse.Hardware.Obrarix.Tanzania.Counters.GetPrevZReportNumber(250301));
        }

        /// <summary>The module's socket stream: Length is the count of bytes waiting, as the connector reads it.</summary>
        private sealed class SocketStream : NetworkStream
        {
            public SocketStream(Socket socket) : base(socket, true)
            {
            }

            public override long Length => Socket.Available;
        }
    }
}
