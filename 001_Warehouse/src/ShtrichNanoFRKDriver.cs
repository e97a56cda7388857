/*
 * Defines a receipt form with a fixed form name that never asks the user before printing. It also
 * defines a network fiscal register driver that sets widths and logo size during initialisation
 * and configures the connector on connect.
 */
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Obrarix.Receipts;

using Mono.Addins;

sealed class DefaultCashReceipt : CashReceiptBase
{
  public override string Name {
    // The name passes through Translator.GetString twice, and the inner result is used as the key
    // for the outer lookup.
    get { return Translator.GetString (Translator.GetString (" ШТРИХ-М-Форм-3ф", null), null); }
  }

  public override string FormName {
    get { return "ShtrihMForm3f"; }
  }

  public override bool CanAskUserBeforePrint
  {
    get { return false; }
  }
}

[Extension ("/Warehouse/Business/Drivers")]
sealed class EthernetFiscalRegister : GenericConnectorDriver<EthernetDeviceConnector>, IOfdTag1054
{
  public override SerializableDictionary<string, object> GetAttributes ()
  {
    return new SerializableDictionary<string, object> {
      { StringTable.GetString2 (-1981895408), true },
      { StringTable.GetString2 (-1981893899), true },
      { StringTable.GetString2 (-1981893939), 4999 },
      { StringTable.GetString2 (-1981897484), true },
      { StringTable.GetString2 (-1981897536), StringTable.GetString2 (-1981897511) },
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
      new DeviceInfo (StringTable.GetString2 (-1981896152), StringTable.GetString2 (-1982024086)),
    };
  }

  public override void Initialize ()
  {
    // Item names are limited to 22 characters against 36 for other text; these widths and the 432
    // by 96 logo size are set before base.Initialize runs.
    itemNameCharsPerLine = 22;
    fiscalTextCharsPerLine = 36;
    nonFiscalTextCharsPerLine = 36;
    graphicalLogoWidth = 432;
    graphicalLogoHeight = 96;
    base.Initialize ();
  }

  public override void Connect (ConnectParametersCollection connectParameters)
  {
    // Address, port, a send delay of 200, five receive retries, password and encoding are applied
    // only while disconnected; base.Connect runs either way.
    if (!Connector.IsConnected) {
      Connector.SetNetworkAddress (connectParameters);
      Connector.SetNetworkPort (connectParameters);
      Connector.WaitBeforeFirstSend = 200;
      Connector.MaxReceiveRetries = 5;
      SetPassword (connectParameters);
      SetEncoding (connectParameters);
    }
    base.Connect (connectParameters);
  }
}
