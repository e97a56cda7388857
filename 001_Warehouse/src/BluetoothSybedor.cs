/*
 * A Bluetooth fiscal driver that also forwards barcode scans, registered as a driver extension.
 * Connect does the one-time setup while the connector is down: it attaches a business context and
 * applies the password and encoding from the parameters. It then builds a BlueCashBarcodeManager
 * on that same context, and the manager's scans are raised again from the driver. The base class
 * does the fiscal work, with two commands removed from the list it advertises.
 */
using System;
using System.Collections.Generic;
using Android.Business;
using Android.Business.Hardware.Sybedor.SDK;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class BluetoothSybedor : UsnFiscalDriver<FiscalSocketConnector>, IDeviceDriver, IBarcodeScannerController, IConnectableDevice, IDisposable
{
    /// <summary>
    /// Created only in Connect, so EnableBarcodeScanning and DisableBarcodeScanning need Connect to
    /// have run first, or this is still null.
    /// </summary>
    private BlueCashBarcodeManager _barcodeManager;
    private HashSet<DeviceCommands> _supportedCommands;

    public BluetoothSybedor()
        : base()
    {
    }

    public event EventHandler<BarcodeScannedArgs> BarcodeScanned;

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Built on the first read and cached, so later reads return the same set and never
            // look at base.SupportedCommands again.
            if (this._supportedCommands == null)
            {
                // A copy is taken so the removals below leave the base set as it was.
                this._supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                this._supportedCommands.Remove(DeviceCommands.CashboxKeyPressedRequest);
                this._supportedCommands.Remove(DeviceCommands.ConnectionTestRequest);
            }
            return this._supportedCommands;
        }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();

        // Keys and values come from StringTable, and every attribute is a fresh dictionary on each
        // call.
        attributes.Add(StringTable.GetString2(-1981896069), StringTable.GetString2(-1981896119));
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);

        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981896133)) };
    }

    public override void Initialize()
    {
        // Line widths are assigned before base.Initialize so any use of them inside it sees
        // 22/30/30.
        this.itemNameCharsPerLine = 22;
        this.fiscalTextCharsPerLine = 30;
        this.nonFiscalTextCharsPerLine = 30;

        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // The context, password, encoding and barcode manager are set up only while the connector
        // is down; base.Connect runs on every call.
        if (!this.Connector.IsConnected)
        {
            var context = BusinessDomain.ContextRequest();
            this.Connector.AttachContext(context);

            this.SetPassword(parameters);
            this.SetEncoding(parameters);

            // The manager shares the context attached to the connector just above.
            this._barcodeManager = new BlueCashBarcodeManager(context);
            this._barcodeManager.BarcodeScanned += this.OnManagerBarcodeScanned;
        }
        base.Connect(parameters);
    }

    public void EnableBarcodeScanning()
    {
        this._barcodeManager.EnableBarcodeScanning();
    }

    public void DisableBarcodeScanning()
    {
        this._barcodeManager.DisableBarcodeScanning();
    }

    public void OnScannedItemNotFound()
    {
    }

    private void OnManagerBarcodeScanned(object sender, BarcodeScannedArgs args)
    {
        // Raised with the driver as sender, so subscribers see this device rather than the
        // internal manager; the null-conditional skips the call when nobody is subscribed.
        this.BarcodeScanned?.Invoke(this, args);
    }
}
