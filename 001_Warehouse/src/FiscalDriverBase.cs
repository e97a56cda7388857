/*
 * Base for fiscal drivers that removes OpenFiscal from the advertised commands and throws
 * NotSupportedException if it is called anyway. Initialize stops with a HardwareErrorException
 * before base initialisation unless ArrayExtensions.IsIn accepts the workflow's localization code
 * against the two listed codes.
 */
using System.Collections.Generic;

using static Warehouse.Business.BusinessDomain;
using Warehouse.Business.Devices;
using Warehouse.Data;

class FiscalDriverBase<TConnector> : ConnectorDriverBase<TConnector>
  where TConnector: DeviceConnector,
new()
{
  private HashSet<DeviceCommands> supportedCommands;

  public override HashSet<DeviceCommands> SupportedCommands {
    get {
      if (supportedCommands == null) {
        supportedCommands = new HashSet<DeviceCommands> (base.SupportedCommands);
        supportedCommands.Remove (DeviceCommands.OpenFiscal);
      }
      return supportedCommands;
    }
  }

  public override void OpenFiscal ()
  {
    throw new System.NotSupportedException ();
  }

  public override void Initialize ()
  {
    // The check runs first, so a rejected localization leaves the base driver uninitialised.
    if (!ArrayExtensions.IsIn (WorkflowManager.LocalizationCode,
                               new [] { StringTable.GetString2 (-1981831692), StringTable.GetString2 (-1982028316) })) {
      throw new HardwareErrorException (new ErrorState (StringTable.GetString2 (-1981918948),
                                                        HardwareErrorSeverity.Error), null);
    }

    base.Initialize ();
  }
}
