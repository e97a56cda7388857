/*
 * Registers a device driver add-in that reaches its device through a serial connector.
 * GetAttributes returns a new dictionary of capabilities and defaults on every call. Connect sets
 * port, baud rate, password, encoding and line widths only while disconnected, then defers to the
 * base. CancelFiscalOperation compares the device's last document number with the cached
 * lastFiscalReceiptNumber, and sends the cancel command only when the two match.
 */
using System;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialDeviceDriver : DeviceDriverBase<SerialDeviceConnector>, IDeviceManager
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> serializableDictionary = new SerializableDictionary<string, object>();
		serializableDictionary.Add(StringTable.GetString2(-1981898282), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897484), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
		serializableDictionary.Add(StringTable.GetString2(-1982025570), true);
		serializableDictionary.Add(StringTable.GetString2(-1982025623), 115200);
		serializableDictionary.Add(StringTable.GetString2(-1981897567), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		serializableDictionary.Add(StringTable.GetString2(-1981897578), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897715), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897676), true);
		return serializableDictionary;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[1] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982023736)) };
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			SetPassword(parameters);
			SetEncoding(parameters);
			// The widths are set here at connect time, not in Initialize. The item-name width of
			// 42 is narrower than the other two widths.
			itemNameCharsPerLine = 42;
			fiscalTextCharsPerLine = 46;
			nonFiscalTextCharsPerLine = 46;
		}
		base.Connect(parameters);
	}

	public override void CancelFiscalOperation(out bool success)
	{
		GetLastDocumentNumber(out string result);
		// For example, if the cached number is "105" and the device reports "106", success is
		// false and the cache becomes "106". No cancel command is sent in that case.
		if (result != lastFiscalReceiptNumber)
		{
			success = false;
			lastFiscalReceiptNumber = result;
		}
		else
		{
			// The cancel command goes out with an empty payload. The cache is then refreshed, so a
			// later call compares against the number read after cancelling.
			SendMessage(60, DeviceCommands.CancelFiscalOperation, Array.Empty<byte>());
			success = true;
			GetLastDocumentNumber(out lastFiscalReceiptNumber);
		}
	}
}
