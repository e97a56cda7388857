/*
 * Registers a serial fiscal printer driver, which also acts as an external display controller, as
 * a Mono.Addins driver extension. It advertises default connection attributes and three supported
 * models. On connect it sets the port, the speed and the protocol limits, then hands off to the
 * base connect logic.
 */
using Mono.Addins;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Hardware;

namespace Warehouse.Business.Devices
{
	[Extension("/Warehouse/Business/Drivers")]
	sealed class SerialDeviceDriver2 : SerialFiscalPrinterBase<SerialDeviceConnector>, IFiscalPrinterDriver, IExternalDisplayController
	{
		#region Public methods

		public override Data.SerializableDictionary<string, object> GetAttributes()
		{
			// A new dictionary is built on each call, so a caller can change the returned defaults
			// without affecting later calls.
			Data.SerializableDictionary<string, object> attributes = new Data.SerializableDictionary<string, object>();

			attributes.Add(ConnectParameters.ShowFiscalReports, true);
			attributes.Add(ConnectParameters.ShowFiscalText, true);
			attributes.Add(ConnectParameters.BaudRate, BaudRates.BAUD_RATE_115200);
			attributes.Add(ConnectParameters.ShowNonfiscalText, true);
			attributes.Add(ConnectParameters.EncodingCodePage, CodePageNames.IBM866);
			attributes.Add(ConnectParameters.UsePurchaseItemText, true);
			attributes.Add(ConnectParameters.PurchaseItemTextPrintingMode, CodePageNames.IBM866);
			attributes.Add(ConnectParameters.PurchaseSalesMode, true);
			attributes.Add(ConnectParameters.ShowTotalTaxSum, true);
			attributes.Add(ConnectParameters.ShowPaymentDetails, true);
			attributes.Add(ConnectParameters.UsePercentOnNonFiscalText, true);
			attributes.Add(ConnectParameters.PrintVersion, 2);

			return attributes;
		}

		public override DeviceInfo[] GetSupportedDevices() => new[]
			{
				new DeviceInfo(ManufacturersNames.SYBEDOR, "FP-550"),
				new DeviceInfo(ManufacturersNames.SYBEDOR, "FP-650"),
				new DeviceInfo(ManufacturersNames.SYBEDOR, "FP-700X")
			};

		public override void Connect(ConnectParametersCollection parameters)
		{
			// Settings are applied only when not already connected; connecting again keeps the
			// earlier settings and goes straight to the base call.
			if (!Connector.IsConnected)
			{
				Connector.SetPortName(parameters);
				Connector.SetBaudRate(parameters);
				ApplyConnectParameters(parameters);
				// The cast throws if the stored value is not a string.
				adminPassword = (string)parameters[ConnectParameters.AdminPassword];
				SetEncoding(WINDOWS_CYR_CODE_PAGE);

				receiptWidth = 32;

				commandTimeout = 500;
				Connector.MaxSendRetries = 20;

				nonFiscalTextCharsPerLine = 30;
				fiscalTextCharsPerLine = 30;
			}

			// Runs in both cases, after the port and baud rate have been set.
			base.Connect(parameters);
		}

		#endregion
	}
}
