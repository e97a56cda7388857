/*
 * Exposes a barcode scanner as a device driver. When the connector is not yet connected, Connect
 * requests a business context, attaches it to the connector, applies the password and encoding
 * from the parameters, and creates a BlueCashBarcodeManager on that context whose scan events are
 * forwarded through BarcodeScanned. Enable and disable calls go straight to that manager, so
 * Connect must run first or mgr is still null. The command set reported to callers is the base set
 * minus two entries, built once and cached.
 */
using System;
using System.Collections.Generic;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Android.Business;
using Android.Business.Hardware.Sybedor.SDK;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class BarcodeScannerDriver : GenericConnectorDriver<FiscalSocketConnector>, IDeviceDriver, Warehouse.Business.Devices.IBarcodeScannerController, Warehouse.Business.Devices.IConnectableDevice, IDisposable
{
    #region Util Methods

    /// <summary>
    /// Created only in Connect on the first connection and stays null until then.
    /// </summary>
    private BlueCashBarcodeManager mgr;
    private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> _supportedCommands = null;

    public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
    {
      get
      {
          // Built lazily on the first read from a copy of the base set, so later reads return the
          // same instance and the removals never change the base collection.
          if (_supportedCommands == null)
          {
              _supportedCommands = new System.Collections.Generic.HashSet<DeviceCommands>(base.SupportedCommands);
              _supportedCommands.Remove(DeviceCommands.ResetDrawerClosedStatus);
              _supportedCommands.Remove(DeviceCommands.SetBarcodeHRIPosition);
          }
          return _supportedCommands;
      }
    }
    #endregion
    #region  Public API 

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		return new Warehouse.Data.SerializableDictionary<string, object>()
		{
			{ StringTable.GetString2(-1981896069), StringTable.GetString2(-1981896119) },
            { StringTable.GetString2(-1981897484), true },
            { StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157) },
			{ StringTable.GetString2(-1981897567), true },
            { StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE },
            { StringTable.GetString2(-1981897578), true },
            { StringTable.GetString2(-1981897715), true },
            { StringTable.GetString2(-1981897676), true },
        };
	}
	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981896183)) };
    }

    public override void Initialize()
    {
        itemNameCharsPerLine = 22;
        fiscalTextCharsPerLine = 30;
        nonFiscalTextCharsPerLine = 30;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Setup runs only while not connected, so a repeated Connect does not create a second
        // manager or subscribe the handler twice; base.Connect runs in either case.
        if (!Connector.IsConnected)
        {				
			var context = BusinessDomain.ContextRequest();
			Connector.AttachContext(context);
			SetPassword(parameters);
            SetEncoding(parameters);
            mgr = new BlueCashBarcodeManager(context);
            mgr.BarcodeScanned += Mgr_BarcodeScanned;
        }
        base.Connect(parameters);
	}

	public event EventHandler<Warehouse.Business.Devices.BarcodeScannedArgs> BarcodeScanned;

    public void EnableBarcodeScanning()
    {
        mgr.EnableBarcodeScanning();
	}

	public void DisableBarcodeScanning()
	{
        mgr.DisableBarcodeScanning();
	}

	public void OnScannedItemNotFound()
	{
		
	}

	/// <summary>
	/// Re-raises the manager's event with this driver as sender and the same arguments; nothing
	/// happens when no handler is subscribed.
	/// </summary>
	private void Mgr_BarcodeScanned (object sender, Warehouse.Business.Devices.BarcodeScannedArgs e)
    {
        BarcodeScanned?.Invoke(this, e);
	}

    #endregion
}
