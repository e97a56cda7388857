/*
 * Barcode scanner driver add-in that reads scanned codes through a BluetoothPrinterConnector.
 * Connect only configures the connector, a 30000 read timeout and the DOS_MIK_CODE_PAGE encoding.
 * EnableBarcodeScanning starts a background polling thread, and DisableBarcodeScanning aborts it
 * and disconnects. Each poll that finds waiting bytes reads one barcode and raises
 * OnBarcodeScanned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialBarcodeScannerDriver : BarcodeScannerBase<BluetoothPrinterConnector>
{
	/// <summary>
	/// Null while scanning is off; DisableBarcodeScanning treats null as nothing to stop.
	/// </summary>
	Thread _readThread;

	public SerialBarcodeScannerDriver()
	{
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {

			new DeviceInfo(StringTable.GetString2(-1981896152), Strings.FDrvSybedorCometOld),
			new DeviceInfo(Strings.FDrvSybedorThetaOld),
		};
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(StringTable.GetString2(-1981896935), true);
		return attributes;
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			Connector.ReadTimeout = 30000;
			SetEncoding(DOS_MIK_CODE_PAGE);
		}
	}

	public override void EnableBarcodeScanning()
	{
		if (Connector.IsConnected)
			return;

		_readThread = new Thread(ProcessPrinterOutput);
		_readThread.Start();
	}

	public override void DisableBarcodeScanning()
	{
		if (_readThread == null)
			return;

		_readThread.Abort();
		_readThread = null;

		Connector.Disconnect();
	}

	private void ProcessPrinterOutput()
	{
		// Runs until the thread is aborted; any exception is swallowed and the loop retries after
		// a one-second pause, reconnecting if the link dropped.
		while (true)
		{
			try
			{
				if (!Connector.IsConnected)
					Connector.Connect();

				if (Connector.BytesToRead != 0)
				{
					string barcode = ReceiveBarcode();
					OnBarcodeScanned(new BarcodeScannedArgs(barcode));
				}

				Thread.Sleep(300);

			}
			catch (Exception)
			{
				Thread.Sleep(1000);
			}
		}
	}

	private string ReceiveBarcode()
	{
		List<byte> buffer = new List<byte>();
		string barcode = string.Empty;
		// Ends at a trailing "#", on a read timeout (keeping what was read), or after ten tries;
		// the counter resets on each byte, so only access failures in a row use up the tries.
		for (int attempt = 0; attempt < 10; attempt++)
		{
			try
			{
				byte data = Connector.ReceiveByte();
				attempt = 0;
				buffer.Add(data);
				barcode = defaultEnc.GetString(buffer.ToArray());
				if (barcode.EndsWith("#"))
					break;
			}
			catch (TimeoutException)
			{
				break;
			}
			catch (UnauthorizedAccessException)
			{
				System.Threading.Thread.Sleep(500);
			}
		}
		// Bytes decoding to "123#" yield "123"; no data at all throws instead.
		if (barcode.Length == 0)
			throw new CommandNotAcknowledgedException(Strings.XDevice_NoBarcodeData);
		if (barcode.EndsWith("#"))
		barcode = barcode.Substring(0, barcode.Length - 1);
		return barcode;
	}
}
