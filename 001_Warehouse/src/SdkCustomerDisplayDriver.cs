/*
 * Drives a customer display through a vendor SDK, while the connector is an EmptyDeviceConnector
 * that carries only the connected state. Connect starts the SDK with the Android application
 * context, opens the display and takes its column count as the line width. If any step fails, it
 * releases the display before rethrowing. The upper and lower text calls move the cursor to row 0
 * or row 1 and write there; these calls and DisplayClear need a connected display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.Belleto.Device;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

internal sealed class SdkCustomerDisplayDriver : CharacterDisplayDriverBase<EmptyDeviceConnector>
{
    private HashSet<DeviceCommands> _supportedCommands;

    private CustomerDisplay _customerDisplay;
    /// <summary>
    /// Starts at 16 and is replaced by the display's NumCol once Connect succeeds.
    /// </summary>
    private int _charsPerLine = 16;

    public SdkCustomerDisplayDriver() : base()
    {
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { new DeviceInfo(StringTable.GetString2(-1981895533), StringTable.GetString2(-1981895580)) };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get => this._supportedCommands ?? (this._supportedCommands = new HashSet<DeviceCommands>() { DeviceCommands.DisplayLowerTextRequest, DeviceCommands.DisplayUpperTextRequest, DeviceCommands.DisplayClearRequest, });
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981896069), StringTable.GetString2(-1981895562));
        return attributes;
    }

    public override int DisplayCharsPerLine
    {
        get => this._charsPerLine;
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!this.Connector.IsConnected)
        {
            try
            {
                try
                {
                    SDK.Init(global::Android.App.Application.Context);

                    this._customerDisplay = CustomerDisplay.NewInstance();
                    // The width reported through DisplayCharsPerLine comes from the hardware from
                    // here on.
                    this._charsPerLine = this._customerDisplay.NumCol;
                    this.Connector.Connect();
                }
                catch (IOException ioexception)
                {
                    // IO and access errors are wrapped in HardwareErrorException with the same
                    // error state; the outer catch below still sees them.
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ioexception);
                }
                catch (UnauthorizedAccessException accessException)
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), accessException);
                }
            }
            catch (Exception)
            {
                // Any failure, wrapped or not, disposes a half-opened display before the exception
                // goes on.
                this.Disconnect();
                throw;
            }
        }

        base.Connect(parameters);
    }

    public override void Disconnect()
    {
        // The field is nulled after Dispose, so a second Disconnect skips the dispose and only
        // calls the base.
        if (this._customerDisplay != null)
        {
            this._customerDisplay.Dispose();
            this._customerDisplay = null;
        }
        base.Disconnect();
    }

    public override void DisplayClear()
    {
        this._customerDisplay.Clear();
    }

    public override void DisplayUpperText(string text)
    {
        // Row 0, column 0; text is written as given, with no trimming or padding to _charsPerLine.
        this._customerDisplay.SetCursorPos(0, 0);
        this._customerDisplay.Write(text);
    }

    public override void DisplayLowerText(string text)
    {
        this._customerDisplay.SetCursorPos(1, 0);
        this._customerDisplay.Write(text);
    }
}
