/// <summary>
/// Reads weight from a scale on a serial port. Connect opens the port with fixed settings.
/// GetWeight polls the scale with one request byte and decodes a four-byte reply into a weight.
/// Only GetWeight is advertised as a supported command.
/// </summary>
[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class ElectronicScaleDriver : Warehouse.Hardware.Drivers.ElectronicScaleBase<Warehouse.Hardware.SerialDeviceConnector> , IElectronicScaleEx
{
	private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> supportedCommands;
	public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands => supportedCommands ?? (supportedCommands = new System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> { Warehouse.Data.DeviceCommands.GetWeight });
	

	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new Warehouse.Data.SerializableDictionary<string, object>
		{
			{ "supports.8+3.WeightFormat", true }
		};
		return attributes;
	}
	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
	{
		return new Warehouse.Business.Devices.DeviceInfo[] { new Warehouse.Business.Devices.DeviceInfo("HSA", "HSA FreightScale-COMPORT") };
	}

	public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection connectParameters)
	{
		// The port, 9600 baud and a 300 ms read timeout are set only when the connector is not
		// already connected.
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(connectParameters);
			Connector.BaudRate = 9600;
			Connector.ReadTimeout = 300;
			try
			{
				try
				{
					Connector.Connect();
				}
				catch (System.Exception ex) when (ex is System.IO.IOException || ex is System.UnauthorizedAccessException )
				{
					// I/O and access errors are wrapped in a HardwareErrorException. The outer
					// catch then disconnects and rethrows it, as it does for any other exception.
					throw new Warehouse.Business.Devices.HardwareErrorException(new Warehouse.Business.Devices.ErrorState(StringTable.GetString2(-1981895957), Warehouse.Business.Devices.HardwareErrorSeverity.Error), ex);
				}
			}
			catch (System.Exception)
			{
				this.Disconnect();
				throw;
			}
		}
	}
	
	public override void GetWeight(out double weight)
	{
		// This is the request byte, and the reply is collected within one second from this point.
		Connector.SendMessage(new byte[] { 0xAA });
		int i;
		var message = new System.Collections.Generic.List<byte>();
		byte data;
		var endDate = System.DateTime.Now.AddMilliseconds(1000);
		while (System.DateTime.Now < endDate)
		{
			try
			{
				data = Connector.ReceiveByte();
				// A 0xBB byte discards anything buffered so far. The value therefore comes from
				// the four bytes after the latest 0xBB, or from the start of the reply if no 0xBB
				// arrives.
				if (data == 0xBB)
				{
					message.Clear();
					System.Threading.Thread.Sleep(5);
					continue;
				}
				message.Add(data);
				if (message.Count == 4)
				{
					//выделяем значения разрядов
					i = ((message[0] >> 4) & 0x0F) * 100000;
					// The first three bytes are read as six decimal digits, two per byte with the
					// high nibble first. For example, 0x01 0x23 0x45 gives 12345, and dividing by
					// 1000 yields 12.345.
					i += (message[0] & 0x0F) * 10000;
					i += ((message[1] >> 4) & 0x0F) * 1000;
					i += (message[1] & 0x0F) * 100;
					i += ((message[2] >> 4) & 0x0F) * 10;
					i += message[2] & 0x0F;
					weight = i / 1000.0;
					return;
				}
			}
			catch (System.TimeoutException) //timeout
			{
				// Read timeouts and access errors are retried after 5 ms until the one-second
				// window ends, and any other exception propagates.
				System.Threading.Thread.Sleep(5);
			}
			catch (System.UnauthorizedAccessException)
			{
				System.Threading.Thread.Sleep(5);
			}
		}
		// Zero is reported when no complete reply arrives in time.
		weight = 0;
	}
}
