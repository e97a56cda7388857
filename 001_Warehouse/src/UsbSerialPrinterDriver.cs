/*
 * Driver for a printer on a USB serial connector. Before the first connection, Connect filters the
 * USB device by class, vendor and product id and sets the encoding and 46-character lines. It
 * applies the serial line coding only when this call made the connection, and it resets the
 * transfer gate after each connect and after each message.
 */
using System.IO.Ports;
using Android.Hardware.Usb;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class UsbSerialPrinterDriver : UsbPrinterDriverBase<UsbSerialConnector>
{
	 public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		Warehouse.Data.SerializableDictionary<string, object> attributes = new Warehouse.Data.SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981893801), true);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        return attributes;
	}

     public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981893844), StringTable.GetString2(-1981893838)) };
    }

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetClassFilter(UsbClass.Misc);
			Connector.SetVendorIdFilter(1240);
			Connector.SetProductIdFilter(87);
			LoadConnectParameters(parameters);
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
			fiscalTextCharsPerLine = 46;
			nonFiscalTextCharsPerLine = 46;
		}

		// Captured before base.Connect changes IsConnected, so the line coding is set only once
		// for each new connection.
		bool isNotconnected = !Connector.IsConnected;
		
		base.Connect(parameters);
		
		if (isNotconnected) 
		{
			Connector.SetLineCoding (9600, 8, StopBits.One, Parity.None);//int8, default stopbits, no parity
		}
        
		Connector.GetTransferGate().Reset();
	}

	public override void CloseNonFiscal()
	{
		base.CloseNonFiscal();
		// Feeds paper after the base has closed the non-fiscal document.
		PaperFeed(2);
	}

    protected override void SendMessage(byte netId, DeviceCommands exceptionCode, params byte[] data)
    {
		try
		{
			base.SendMessage(netId, exceptionCode, data);
		}
		finally
		{
            // Runs in finally, so the gate is reset even when the send throws.
            Connector.GetTransferGate().Reset();
		}
    }
}
