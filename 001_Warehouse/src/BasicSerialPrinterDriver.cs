/*
 * Registers, through the Mono.Addins driver extension path, a serial scale driver that only adds
 * settings to SerialDriverBase: a 9600-baud port with a settings dialog, plus the terminator byte
 * and reading pattern that the base class uses when reading.
 */
using System.IO.Ports;

using Android.Graphics;

using Mono.Addins;

using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Licensing;
using Warehouse.Data;
using Warehouse.Hardware;

#region Drivers
// *********************************************************

[Extension("/Warehouse/Business/Drivers")]
sealed class BasicSerialPrinterDriver : SerialDriverBase, IDeviceDriver
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.HasSettingsDialog, true);
		attributes.Add(ConnectParameters.UsesSerialPort, true);
		attributes.Add(ConnectParameters.PortBaudRate, 9600);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] { new DeviceInfo("Бирит", "Весы RP-T3") };
	}

	/// <summary>
	/// 13 is the ASCII carriage return.
	/// </summary>
	protected override byte? GetTerminatorByte()
	{
		return 13;
	}

	/// <summary>
	/// "\x03" is the single ASCII ETX control character.
	/// </summary>
	protected override string GetReadingPattern()
	{
		return "\x03";
	}
}
#endregion
