// Stand-in for the Android host (Mono.Android): Bluetooth LE GATT (a client connection, its services
// and characteristics, and the callback class). This base connection finds no services and raises no
// callbacks; a device stand-in (BluetoothDevice.GattConnector) derives from it, or adds services
// (BluetoothGatt.AddService) and calls the callback itself.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Bluetooth;

[Register ("android/bluetooth/BluetoothGatt", DoNotGenerateAcw = true)]
public class BluetoothGatt : Java.Lang.Object
{
	readonly List<BluetoothGattService> services = new List<BluetoothGattService> ();

	public BluetoothGatt (BluetoothDevice device, BluetoothGattCallback? callback)
	{
		Device = device;
		Callback = callback;
	}

	public BluetoothDevice Device { get; }

	/// <summary>Stand-in: the callback given to ConnectGatt.</summary>
	public BluetoothGattCallback? Callback { get; }

	/// <summary>Stand-in: whether Close was called.</summary>
	public bool IsClosed { get; private set; }

	public IList<BluetoothGattService> Services => services.AsReadOnly ();

	/// <summary>Stand-in: a service the device offers.</summary>
	public void AddService (BluetoothGattService service) => services.Add (service);

	public BluetoothGattService? GetService (Java.Util.UUID? uuid) => services.Find (s => Equals (s.Uuid, uuid));

	/// <summary>
	/// This returns true but never raises OnServicesDiscovered. Android reports the result of
	/// discovery through the callback.
	/// </summary>
	public virtual bool DiscoverServices () => !IsClosed;

	public virtual bool SetCharacteristicNotification (BluetoothGattCharacteristic? characteristic, bool enable)
	{
		if (characteristic == null)
			return false;
		characteristic.Notifying = enable;
		return !IsClosed;
	}

	/// <summary>Sends the characteristic's value; the base stand-in accepts it unless closed (nobody receives it).</summary>
	public virtual bool WriteCharacteristic (BluetoothGattCharacteristic? characteristic) => characteristic != null && !IsClosed;

	/// <summary>
	/// This does nothing and raises no callback. Android reports the drop through
	/// OnConnectionStateChange.
	/// </summary>
	public virtual void Disconnect ()
	{
	}

	public virtual void Close ()
	{
		IsClosed = true;
	}
}

[Register ("android/bluetooth/BluetoothGattService", DoNotGenerateAcw = true)]
public class BluetoothGattService : Java.Lang.Object
{
	readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic> ();

	public BluetoothGattService (Java.Util.UUID? uuid, GattServiceType serviceType)
	{
		Uuid = uuid;
		Type = serviceType;
	}

	public Java.Util.UUID? Uuid { get; }

	public GattServiceType Type { get; }

	public IList<BluetoothGattCharacteristic> Characteristics => characteristics.AsReadOnly ();

	public bool AddCharacteristic (BluetoothGattCharacteristic? characteristic)
	{
		if (characteristic == null)
			return false;
		characteristic.Service = this;
		characteristics.Add (characteristic);
		return true;
	}
}

[Register ("android/bluetooth/BluetoothGattCharacteristic", DoNotGenerateAcw = true)]
public class BluetoothGattCharacteristic : Java.Lang.Object
{
	byte[]? value;

	public BluetoothGattCharacteristic (Java.Util.UUID? uuid, GattProperty properties, GattPermission permissions)
	{
		Uuid = uuid;
		Properties = properties;
		Permissions = permissions;
	}

	public Java.Util.UUID? Uuid { get; }

	public GattProperty Properties { get; }

	public GattPermission Permissions { get; }

	public BluetoothGattService? Service { get; internal set; }

	public GattWriteType WriteType { get; set; } = GattWriteType.Default;

	/// <summary>Stand-in: notifications were enabled through SetCharacteristicNotification.</summary>
	public bool Notifying { get; internal set; }

	public byte[]? GetValue () => value;

	public bool SetValue (byte[]? value)
	{
		this.value = value;
		return true;
	}
}

[Register ("android/bluetooth/BluetoothGattCallback", DoNotGenerateAcw = true)]
public abstract class BluetoothGattCallback : Java.Lang.Object
{
	protected BluetoothGattCallback ()
	{
	}

	public virtual void OnConnectionStateChange (BluetoothGatt? gatt, GattStatus status, ProfileState newState)
	{
	}

	public virtual void OnServicesDiscovered (BluetoothGatt? gatt, GattStatus status)
	{
	}

	public virtual void OnCharacteristicRead (BluetoothGatt? gatt, BluetoothGattCharacteristic? characteristic, GattStatus status)
	{
	}

	public virtual void OnCharacteristicWrite (BluetoothGatt? gatt, BluetoothGattCharacteristic? characteristic, GattStatus status)
	{
	}

	public virtual void OnCharacteristicChanged (BluetoothGatt? gatt, BluetoothGattCharacteristic? characteristic)
	{
	}
}

public enum GattStatus
{
	Success = 0,
	ReadNotPermitted = 2,
	WriteNotPermitted = 3,
	InsufficientAuthentication = 5,
	RequestNotSupported = 6,
	InvalidOffset = 7,
	InvalidAttributeLength = 13,
	InsufficientEncryption = 15,
	ConnectionCongested = 143,
	Failure = 257,
}

public enum ProfileState
{
	Disconnected = 0,
	Connecting = 1,
	Connected = 2,
	Disconnecting = 3,
}

public enum GattServiceType
{
	Primary = 0,
	Secondary = 1,
}

[Flags]
public enum GattProperty
{
	Broadcast = 1,
	Read = 2,
	WriteNoResponse = 4,
	Write = 8,
	Notify = 16,
	Indicate = 32,
	SignedWrite = 64,
	ExtendedProps = 128,
}

[Flags]
public enum GattPermission
{
	Read = 1,
	ReadEncrypted = 2,
	Write = 16,
	WriteEncrypted = 32,
}

public enum GattWriteType
{
	NoResponse = 1,
	Default = 2,
	Signed = 4,
}
