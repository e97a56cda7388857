/*
 * Network driver registered as a Mono.Addins extension under the drivers path; it publishes its
 * attribute table and one supported device, configures the connector and text widths on connect,
 * and cancels a fiscal receipt only when the device's last document number still matches the
 * cached one.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

using Mono.Addins;

[Extension ("/Warehouse/Business/Drivers")]
sealed class EthernetCashRegister : DeviceDriverBase<EthernetDeviceConnector>, IOfdTag1054
{
  public override SerializableDictionary<string, object> GetAttributes ()
  {
    return new SerializableDictionary<string, object> {
      { StringTable.GetString2 (-1981895408), true },
      { StringTable.GetString2 (-1981893899), true },
      { StringTable.GetString2 (-1981893939), 9100 },
      { StringTable.GetString2 (-1981897484), true },
      { StringTable.GetString2 (-1981897536), StringTable.GetString2 (-1981896157) },
      { StringTable.GetString2 (-1981897567), true },
      { StringTable.GetString2 (-1981897539), WINDOWS_CYR_CODE_PAGE },
      { StringTable.GetString2 (-1981897578), true },
      { StringTable.GetString2 (-1981897715), true },
      { StringTable.GetString2 (-1981897676), true }
    };
  }

  public override DeviceInfo[] GetSupportedDevices ()
  {
    return new DeviceInfo[] {
      new DeviceInfo (StringTable.GetString2 (-1981896152), StringTable.GetString2 (-1982024173)),
    };
  }

  public override void Connect (ConnectParametersCollection connectParameters)
  {
    // Connector settings, password, encoding and line widths are applied only while disconnected;
    // base.Connect runs in either case, so connecting an already open connector keeps its earlier
    // settings.
    if (!Connector.IsConnected) {
      Connector.SetNetworkAddress (connectParameters);
      Connector.SetNetworkPort (connectParameters);
      Connector.WaitBeforeFirstSend = 200;
      Connector.MaxReceiveRetries = 5;
      SetPassword (connectParameters);
      SetEncoding (connectParameters);
      itemNameCharsPerLine = 42;
      fiscalTextCharsPerLine = 46;
      nonFiscalTextCharsPerLine = 46;
    }
    base.Connect (connectParameters);
  }

  public override void CancelFiscalOperation (out bool cancelled)
  {
    string receiptNumber;
    GetLastDocumentNumber (out receiptNumber);
    // When the numbers differ, for example cached "15" and device "16", nothing is sent, cancelled
    // is false and the cache becomes "16"; a repeated call then finds them equal and does send the
    // cancel command.
    if (receiptNumber != lastFiscalReceiptNumber) {
      cancelled = false;
      lastFiscalReceiptNumber = receiptNumber;
      return;
    }
    SendMessage (60, DeviceCommands.CancelFiscalOperation, new byte[0]);
    cancelled = true;
    GetLastDocumentNumber (out lastFiscalReceiptNumber);
  }
}
