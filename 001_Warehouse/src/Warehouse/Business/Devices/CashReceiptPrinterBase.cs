using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The base of the cash receipt printers that do not print through a byte protocol of their
    /// own (a fiscal web service, a remote print server): the driver keeps the receipt and hands
    /// it on when it is closed.
    /// </summary>
    public abstract class CashReceiptPrinterBase<TCon> : ConnectorHost<TCon>, ICashReceiptPrinterController where TCon : DeviceConnector, new()
    {
        private HashSet<DeviceCommands> receiptCommands;

        public override HashSet<DeviceCommands> SupportedCommands
        {
            get
            {
                return receiptCommands ?? (receiptCommands = new HashSet<DeviceCommands>
                {
                    DeviceCommands.OpenFiscal,
                    DeviceCommands.AddItem,
                    DeviceCommands.Payment,
                    DeviceCommands.CloseFiscal,
                    DeviceCommands.OpenNonFiscal,
                    DeviceCommands.PrintTextNonFiscal,
                    DeviceCommands.CloseNonFiscal
                });
            }
        }

        public override void Connect(ConnectParametersCollection parameters)
        {
            ApplyConnectParameters(parameters);
            if (!Connector.IsConnected)
                Connector.Connect();

            Initialize();
        }

        public override void GetStatus()
        {
        }

        public override void PrintFreeText(string text)
        {
            PrintTextNonFiscal(text);
        }
    }
}
