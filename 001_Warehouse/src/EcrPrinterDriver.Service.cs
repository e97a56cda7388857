using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware.Obrarix.Tanzania;

/// <summary>
/// The driver's state with the fiscal service: the certificate in use, the service addresses
/// (settings), registration renewal, sending of pending receipts and the Z report counters.
/// </summary>
internal sealed partial class EcrPrinterDriver
{
    /// <summary>
    /// Fiscal memory id of a receipt this driver signed and has not yet sent to the fiscal
    /// service; the worker sends every receipt with this id.
    /// </summary>
    public const string MemoryID = ObrarixMessages.HasNotBeenSent;

    /// <summary>
    /// Number of the next tax rate line in a Z report's XML. It is not reset, so the numbering
    /// runs on from one report to the next.
    /// </summary>
    private int TaxGroupIndex = 1;

    /// <summary>
    /// The device certificate found by its thumbprint; receipts are signed with it.
    /// </summary>
    private X509Certificate2 certificate;

    /// <summary>
    /// Base address of the TRA virtual fiscal device service, without a trailing slash.
    /// </summary>
    private static string VfdServerUrl
    {
        get { return (BusinessDomain.AppConfiguration.TanzaniaVfdServerUrl ?? string.Empty).TrimEnd('/'); }
    }

    /// <summary>
    /// Host (and port) of the Obrarix bridge the saved Z reports are sent to.
    /// </summary>
    private static string OBRARIX_BRIDGE_IP_URL
    {
        get { return BusinessDomain.AppConfiguration.TanzaniaBridgeAddress; }
    }

    /// <summary>
    /// Keeps the certificate the device manager found for this device.
    /// </summary>
    private void OnCertificateReceived(X509Certificate2 receivedCertificate)
    {
        certificate = receivedCertificate;
    }

    /// <summary>
    /// Starts the device's state with the fiscal service over: forgets the token and the last
    /// server state and registers the client again with the certificate, which stores the new
    /// registration and imports its VAT groups.
    /// </summary>
    private void ResetCertificateState(X509Certificate2 receivedCertificate)
    {
        certificate = receivedCertificate;
        accessToken = null;
        deviceState = null;
        lastServerResponseDesc = null;

        RegisterClient(receivedCertificate);
    }

    /// <summary>
    /// Logs in to the fiscal service when there is no valid token, which also reads the device
    /// state the service reports. True when pending receipts can be sent now.
    /// </summary>
    private bool ProcessPendingReceipts()
    {
        return EnsureAccessToken();
    }

    /// <summary>
    /// Sends the receipt of a signed sale to the fiscal service with the device certificate.
    /// </summary>
    private void Client_SendReceipt(Sale sale)
    {
        SubmitReceipt(certificate, sale);
    }

    /// <summary>
    /// True when no sale is being finalized on the devices, so the fiscal device may be used.
    /// </summary>
    private static bool FiscalPrinterIsNotBusy()
    {
        var finalizeLock = BusinessDomain.DeviceManager?.FinalizeOperationLock;
        if (finalizeLock == null)
            return true;

        if (!finalizeLock.WaitOne(0))
            return false;

        finalizeLock.Release();
        return true;
    }

    /// <summary>
    /// Works out the day's tax group counters again: from the electronic journal first, then
    /// adding the given sales.
    /// </summary>
    private void CalculateAndFillUnknownTaxGroups(Counters counters, List<Sale> sales)
    {
        GetCountersFromEJ(counters);
        GetCountersFromSales(counters, sales);
    }

    /// <summary>
    /// Sets the gross of each group not known yet from the counters themselves: net plus tax for
    /// groups A to C, 0 for D and E (which keep no net or tax). Each filled gross is added to the
    /// gross sales.
    /// </summary>
    private static void FillUnknownTaxGroupsFromCounters(Counters counters)
    {
        if (counters.TotalGrossA == null)
            counters.TotalGrossA = AddToGrossSales(counters, counters.TotalNetA + counters.TotalTaxA);

        if (counters.TotalGrossB == null)
            counters.TotalGrossB = AddToGrossSales(counters, counters.TotalNetB + counters.TotalTaxB);

        if (counters.TotalGrossC == null)
            counters.TotalGrossC = AddToGrossSales(counters, counters.TotalNetC + counters.TotalTaxC);

        if (counters.TotalGrossD == null)
            counters.TotalGrossD = 0;

        if (counters.TotalGrossE == null)
            counters.TotalGrossE = 0;
    }

    private static double AddToGrossSales(Counters counters, double gross)
    {
        gross = Number.Round(gross, 2);
        counters.GrossSales = Number.Round(counters.GrossSales + gross, 2);
        return gross;
    }
}
