/*
 * Abstract ESC/POS printer driver that makes free-text printing depend on a license. Initialize
 * runs base initialization, loads the license through Reinit, and then registers the driver as a
 * license consumer, so Status already shows Licensed or Free when it is registered. PrintFreeText
 * throws a hardware error while no license is loaded.
 */
using Warehouse.Business.Devices;
using Warehouse.Business.Licensing;

internal abstract class
    LicensedPrinterDriver<TCon> : Warehouse.Hardware.Drivers.EscPOSPrinter<TCon>, IKitchenPrinterController, ILicenseConsumer
    where TCon : DeviceConnector, new() {
    private License license;

    protected LicensedPrinterDriver() { }

    /// <inheritdoc />
    public override void Initialize() {
        base.Initialize();

        Reinit();
        Warehouse.Business.BusinessDomain.RegisterLicenseConsumer(this);
    }

    #region ILicenseConsumer members

    public string Name => StringTable.GetString2(-1982022029);

    public string Description =>
        Warehouse.Business.Translator.GetString(StringTable.GetString2(-1982022070), null);

    public string LicenseType => Warehouse.Business.Translator.GetString(
        StringTable.GetString2(-1982024023),
        StringTable.GetString2(-1982024061));

    /// <summary>
    /// Status depends only on whether the last Reinit returned a license, and here GetLicense is
    /// called with false.
    /// </summary>
    public LicenseConsumerStatus Status => this.license != null ? LicenseConsumerStatus.Licensed : LicenseConsumerStatus.Free;

    #endregion

    /// <summary>
    /// Reinitialize printer
    /// </summary>
    public void Reinit() => this.license = new LicenseProvider().GetLicense(false);

    /// <inheritdoc />
    public override void PrintFreeText(string text) {
        if (license == null) {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892202), HardwareErrorSeverity.Error), null);
        }

        base.PrintFreeText(text);
    }
}
