/*
 * Serial fiscal register driver derived from FiscalDriverBase, so it inherits the disabled
 * OpenFiscal and the localization check in Initialize.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using Mono.Addins;

[Extension ("/Warehouse/Business/Drivers")]
sealed class SerialFiscalRegister : FiscalDriverBase<SerialDeviceConnector>, IOfdTag1054
{
  public override SerializableDictionary<string, object> GetAttributes ()
  {
    return new SerializableDictionary<string, object> {
      { StringTable.GetString2 (-1981898282), true },
      { StringTable.GetString2 (-1981897567), true },
      { StringTable.GetString2 (-1981897539), WINDOWS_CYR_CODE_PAGE },
      { StringTable.GetString2 (-1981897578), true },
      { StringTable.GetString2 (-1981897715), true },
      { StringTable.GetString2 (-1981897676), true },
    };
  }

  public override DeviceInfo[] GetSupportedDevices ()
  {
    return new [] {
      new DeviceInfo (StringTable.GetString2 (-1981895482), StringTable.GetString2 (-1981895480)),
      new DeviceInfo (StringTable.GetString2 (-1981895482), StringTable.GetString2 (-1981895519)),
      new DeviceInfo (StringTable.GetString2 (-1981895482), StringTable.GetString2 (-1981895494)),
    };
  }

  public override void Connect (ConnectParametersCollection connectParameters)
  {
    // Only while disconnected, the port name and encoding come from the parameters, the baud rate
    // is fixed at 115200, and no password is set. Text widths are set here rather than in
    // Initialize, so they keep their earlier values until a connect runs from the disconnected
    // state.
    if (!Connector.IsConnected) {
      Connector.SetPortName (connectParameters);
      Connector.BaudRate = 115200;
      SetEncoding (connectParameters);
      fiscalTextCharsPerLine = 30;
      nonFiscalTextCharsPerLine = 30;
    }
    base.Connect (connectParameters);
  }
}
