using System;
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Hardware.Drivers
{
    /// <summary>
    /// A receipt printer that takes ESC/POS: text lines in the device code page, ESC/GS control
    /// sequences for alignment, size, cutting and images, and DLE EOT for the paper status.
    /// </summary>
    public abstract class EscPOSPrinter<TCon> : ConnectorHost<TCon> where TCon : DeviceConnector, new()
    {
        private HashSet<DeviceCommands> escPosCommands;

        public override HashSet<DeviceCommands> SupportedCommands
        {
            get
            {
                return escPosCommands ?? (escPosCommands = new HashSet<DeviceCommands>
                {
                    DeviceCommands.OpenNonFiscal,
                    DeviceCommands.PrintTextNonFiscal,
                    DeviceCommands.CloseNonFiscal,
                    DeviceCommands.CutPaper,
                    DeviceCommands.Feed
                });
            }
        }

        public override void Connect(ConnectParametersCollection parameters)
        {
            SetEncoding(parameters);
            Connector.ConfigureFromParameters(parameters);
            if (!Connector.IsConnected)
                Connector.Connect();

            Initialize();
        }

        /// <summary>
        /// Connects when needed and resets the printer (ESC @).
        /// </summary>
        public override void Initialize()
        {
            if (!Connector.IsConnected)
                Connector.Connect();

            SendMessage(ESC, (byte)'@');
            currentAlignment = TextAlign.Left;
        }

        public override void GetStatus()
        {
            CheckEscPosPaperStatus();
        }

        public override void OpenNonFiscal(bool isServiceReceipt)
        {
        }

        public override void PrintTextNonFiscal(string text)
        {
            PrintFreeText(text == "---" ? GetSeparatorLine(TextCharsPerLine) : text);
        }

        public override void CloseNonFiscal()
        {
            PaperFeed();
            PaperCut();
        }

        /// <summary>
        /// ESC p 0: pulses the drawer kick-out connector.
        /// </summary>
        public override void OpenCashDrawer()
        {
            SendMessage(ESC, (byte)'p', 0, 25, 250);
        }
    }
}
