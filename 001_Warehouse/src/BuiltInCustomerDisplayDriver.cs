/// <summary>
/// Drives a 20-character customer display over a USB connector and is registered as a Mono.Addins
/// driver extension. Connect sets connector filters and the encoding before the base connection.
/// Initialize clears the screen and then sends a setup sequence. The display commands build raw
/// byte frames, and all of them go through the retrying SendMessage helper.
/// </summary>
[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class BuiltInCustomerDisplayDriver : CharacterDisplayDriverBase<UsbDeviceConnector>
{
	private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> supportedCommands;

	public override int DisplayCharsPerLine => 20;
	/// <summary>
	/// The set is built on first access and cached, and only these three commands are advertised.
	/// </summary>
	public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands => supportedCommands ?? (supportedCommands = new System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> { Warehouse.Data.DeviceCommands.DisplayClear, Warehouse.Data.DeviceCommands.DisplayLowerText, Warehouse.Data.DeviceCommands.DisplayUpperText });
	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new Warehouse.Data.SerializableDictionary<string, object>();
		
		// A fresh dictionary is returned on each call, so callers can change it without affecting
		// later calls.
		attributes.Add("notSupportDialog", true);
		attributes.Add("needExecuteAdb", true);
		
		return attributes;
	}

	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
	{
		// All three entries share the same first string and differ only in the second.
		return new[] { new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981893042)), new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981893074)), new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981893106)) };
	}

	public override void Initialize()
	{
		base.Initialize();
		// The clear runs after base.Initialize, and the three-byte sequence is sent after the
		// clear.
		DisplayClear();
        SendMessage(new byte[] { 27, 0x74, 6 });
	}

	public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection connectParameters)
	{
		// Filters, the disabled read thread and the encoding are applied only while disconnected,
		// and base.Connect runs in either case.
		if (!Connector.IsConnected)
		{
			Connector.SetVendorIdFilter(3386);
			Connector.SetProductIdFilter(544);
			Connector.SetReadThreadDisabled(true);
			SetEncoding(DOS_RUS_CODE_PAGE);
		}
		base.Connect(connectParameters);
	}

	public override void DisplayClear()
	{
		SendMessage(new byte[] { 12 });
	}

	public override void DisplayLowerText(string text)
	{
		// The text is fitted to DisplayCharsPerLine (20) before encoding. This frame differs from
		// the DisplayUpperText frame only by the trailing 10 in its three-byte prefix.
		text = Warehouse.Data.Str.PadOrTrimRight(text, DisplayCharsPerLine);
		var result = new System.Collections.Generic.List<byte> { 13, 11, 10 };
		result.AddRange(GetTextBytes(text));
		SendMessage(result.ToArray());
	}

	public override void DisplayUpperText(string text)
	{
		text = Warehouse.Data.Str.PadOrTrimRight(text, DisplayCharsPerLine);
		var result = new System.Collections.Generic.List<byte> { 13, 11 };
		result.AddRange(GetTextBytes(text));
		SendMessage(result.ToArray());
	}

	private void SendMessage(byte[] message)
	{
		// Makes up to Connector.MaxSendRetries attempts, reconnecting first if the link is down
		// and waiting SendRetryWait after each failed send. If no attempt succeeds, the message is
		// dropped without an error from this method, and with zero retries nothing is sent.
		for (var i = 0; i < Connector.MaxSendRetries; i++)
		{
			if (!Connector.IsConnected)
				Connector.Connect();
			if (Connector.SendMessage(message))
				return;
			System.Threading.Thread.Sleep(Connector.SendRetryWait);
		}
	}
}
