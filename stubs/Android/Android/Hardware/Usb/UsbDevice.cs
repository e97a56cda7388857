// Stand-in for the Android host (Mono.Android): a USB device as the USB host sees it (device,
// interfaces, endpoints) and the constants that describe them. A device stand-in builds these with
// the public constructors and attaches the device with UsbManager.Attach.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware.Usb;

[Register ("android/hardware/usb/UsbDevice", DoNotGenerateAcw = true)]
public class UsbDevice : Java.Lang.Object, Android.OS.IParcelable
{
	readonly List<UsbInterface> interfaces;

	/// <summary>Stand-in: a device at deviceName ("/dev/bus/usb/001/002") with these interfaces.</summary>
	public UsbDevice (string deviceName, int vendorId, int productId, UsbClass deviceClass, params UsbInterface[] interfaces)
	{
		DeviceName = deviceName;
		VendorId = vendorId;
		ProductId = productId;
		DeviceClass = deviceClass;
		this.interfaces = new List<UsbInterface> (interfaces);
	}

	public string DeviceName { get; }
	public int DeviceId => DeviceName.GetHashCode () & 0x7fffffff;
	public int VendorId { get; }
	public int ProductId { get; }
	public UsbClass DeviceClass { get; }
	public int InterfaceCount => interfaces.Count;

	public UsbInterface GetInterface (int index) => interfaces [index];

	public override string ToString () => $"UsbDevice[mName={DeviceName},mVendorId={VendorId},mProductId={ProductId},mClass={(int) DeviceClass}]";
}

[Register ("android/hardware/usb/UsbInterface", DoNotGenerateAcw = true)]
public class UsbInterface : Java.Lang.Object, Android.OS.IParcelable
{
	readonly List<UsbEndpoint> endpoints;

	public UsbInterface (int id, UsbClass interfaceClass, int interfaceSubclass, int interfaceProtocol, params UsbEndpoint[] endpoints)
	{
		Id = id;
		InterfaceClass = interfaceClass;
		InterfaceSubclass = interfaceSubclass;
		InterfaceProtocol = interfaceProtocol;
		this.endpoints = new List<UsbEndpoint> (endpoints);
	}

	public int Id { get; }
	public UsbClass InterfaceClass { get; }
	public int InterfaceSubclass { get; }
	public int InterfaceProtocol { get; }
	public int EndpointCount => endpoints.Count;

	public UsbEndpoint GetEndpoint (int index) => endpoints [index];

	public override string ToString () => $"UsbInterface[mId={Id},mClass={(int) InterfaceClass},mSubclass={InterfaceSubclass},mProtocol={InterfaceProtocol},mEndpoints={EndpointCount}]";
}

[Register ("android/hardware/usb/UsbEndpoint", DoNotGenerateAcw = true)]
public class UsbEndpoint : Java.Lang.Object, Android.OS.IParcelable
{
	/// <summary>address: endpoint number | UsbAddressing.In for IN; attributes: the transfer type (UsbAddressing.Xfer*).</summary>
	public UsbEndpoint (int address, int attributes, int maxPacketSize, int interval)
	{
		Address = address;
		Attributes = attributes;
		MaxPacketSize = maxPacketSize;
		Interval = interval;
	}

	public int Address { get; }
	public int Attributes { get; }
	public int MaxPacketSize { get; }
	public int Interval { get; }
	public UsbAddressing Direction => (UsbAddressing) (Address & (int) UsbAddressing.DirMask);
	public UsbAddressing Type => (UsbAddressing) (Attributes & (int) UsbAddressing.XferTypeMask);

	public override string ToString () => $"UsbEndpoint[mAddress={Address},mAttributes={Attributes},mMaxPacketSize={MaxPacketSize},mInterval={Interval}]";
}

/// <summary>
/// android.hardware.usb.UsbDeviceConnection: the open device. The base class answers as a device
/// that does not respond (interfaces can be claimed, transfers fail with -1); a device stand-in
/// derives from it and overrides the transfers.
/// </summary>
[Register ("android/hardware/usb/UsbDeviceConnection", DoNotGenerateAcw = true)]
public class UsbDeviceConnection : Java.Lang.Object
{
	readonly HashSet<int> claimed = new HashSet<int> ();

	public UsbDeviceConnection ()
	{
	}

	/// <summary>Stand-in: Close was called.</summary>
	public bool IsClosed { get; private set; }

	public virtual int FileDescriptor => -1;

	public virtual string? Serial => null;

	public virtual bool ClaimInterface (UsbInterface? intf, bool force)
	{
		if (intf == null || IsClosed)
			return false;
		lock (claimed)
			claimed.Add (intf.Id);
		return true;
	}

	public virtual bool ReleaseInterface (UsbInterface? intf)
	{
		if (intf == null)
			return false;
		lock (claimed)
			return claimed.Remove (intf.Id);
	}

	public int BulkTransfer (UsbEndpoint? endpoint, byte[]? buffer, int length, int timeout) => BulkTransfer (endpoint, buffer, 0, length, timeout);

	/// <summary>The bytes transferred, or -1 on failure (the base: always -1).</summary>
	public virtual int BulkTransfer (UsbEndpoint? endpoint, byte[]? buffer, int offset, int length, int timeout) => -1;

	public int ControlTransfer (UsbAddressing requestType, int request, int value, int index, byte[]? buffer, int length, int timeout)
		=> ControlTransfer (requestType, request, value, index, buffer, 0, length, timeout);

	/// <summary>The bytes transferred, or -1 on failure (the base: always -1).</summary>
	public virtual int ControlTransfer (UsbAddressing requestType, int request, int value, int index, byte[]? buffer, int offset, int length, int timeout) => -1;

	public virtual void Close ()
	{
		IsClosed = true;
		lock (claimed)
			claimed.Clear ();
	}
}

/// <summary>Endpoint address and attribute bits (android.hardware.usb.UsbConstants USB_DIR_*, USB_ENDPOINT_*).</summary>
[Flags]
public enum UsbAddressing
{
	Out = 0,
	XferControl = 0,
	XferIsochronous = 1,
	XferBulk = 2,
	XferInterrupt = 3,
	XferTypeMask = 3,
	NumberMask = 15,
	In = 128,
	DirMask = 128,
}

/// <summary>USB class codes (android.hardware.usb.UsbConstants USB_CLASS_*).</summary>
public enum UsbClass
{
	PerInterface = 0,
	Audio = 1,
	Comm = 2,
	Hid = 3,
	Physica = 5,
	StillImage = 6,
	Printer = 7,
	MassStorage = 8,
	Hub = 9,
	CdcData = 10,
	CscidSmartCard = 11,
	ContentSec = 13,
	Video = 14,
	WirelessController = 224,
	Misc = 239,
	AppSpec = 254,
	VendorSpec = 255,
}
