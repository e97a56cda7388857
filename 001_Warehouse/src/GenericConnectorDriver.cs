/*
 * Narrows the fiscal printer driver over any device connector: OpenFiscal is removed from the
 * supported commands and throws if called anyway, and initialization is refused unless the
 * workflow's localization code is one of two accepted values.
 */
using System;
using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Devices;

internal class GenericConnectorDriver<TCon> : IclFiscalPrinterDriver<TCon> where TCon : DeviceConnector, new()
{
    #region private
    private HashSet<DeviceCommands> supportedCommands;
    #endregion
    #region public

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            if (supportedCommands is null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Remove(DeviceCommands.OpenFiscal);
            }
            return supportedCommands;
        }
    }

    public override void OpenFiscal()
    {
        throw new NotSupportedException();
    }

    public override void Initialize()
    {
        String localizationCode = BusinessDomain.WorkflowManager.LocalizationCode;

        // The check runs before base.Initialize, so an unaccepted localization stops
        // initialization with a hardware error before any base setup.
        if (!localizationCode.IsIn(StringTable.GetString2(-1981831692), StringTable.GetString2(-1982028316)))
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error));
        }

        base.Initialize();
    }
    #endregion
}
