/*
 * Acts as a fiscal receipt driver that signs sales against a stored registration and hands
 * receipts to a background worker for submission. Connect stores the certificate thumbprint,
 * operator code and logical address, then calls Initialize, which loads the registration, runs
 * certificate callbacks and starts one worker thread. SignSale assigns receipt numbers and daily
 * counters, builds the sale signature, then wakes the worker. The worker loop resends pending
 * receipts, reacts to an "ERR" device state and replays logged responses. Its polling rate depends
 * on fastPollCount and wakeSignal, which SignSale and the loop share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.Tanzania;

[Extension("/Warehouse/Business/Drivers")]
internal sealed partial class EcrPrinterDriver : CashReceiptPrinterBase<EmptyDeviceConnector>, ISalesDataController
{
    /// <summary>
    /// Number of short 5-second waits the worker makes before it falls back to 30-second waits;
    /// setting it to 3 gives three quick polls.
    /// </summary>
    private int fastPollCount;
    /// <summary>
    /// Auto-reset, so each Set releases a single wait in the worker loop and then clears itself.
    /// </summary>
    private readonly AutoResetEvent wakeSignal = new AutoResetEvent(false);
    private RegistrationResponse registration = null;
    private AccessToken accessToken;
    private HashSet<DeviceCommands> _supportedCommands;
    /// <summary>
    /// Fixed "." decimal separator and no group separator, so formatted numbers do not depend on
    /// the machine's culture.
    /// </summary>
    private NumberFormatInfo numberFormat = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = string.Empty };
    private Thread workerThread;
    /// <summary>
    /// Read by the worker loop on each pass; the loop exits only when this is true at the top of an
    /// iteration.
    /// </summary>
    private bool stopRequested;
    private string certificateThumbprint;
    private string deviceName;
    private string logicalAddress;
    private string deviceState;
    private string lastServerResponseDesc;

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var result = new SerializableDictionary<string, object>();

        result.Add(DeviceFacts.ManufacturerNameAttribute, "Gardevo");
        result.Add(DeviceFacts.ShouldDisplayDailyZReportInformation, true);
        result.Add(DeviceFacts.CashReceiptPrinterSupportsCurrentDateTime, true);
        // The cutter support and baud rate attributes are reported as empty strings rather than
        // being left out.
        result.Add(DeviceFacts.CashReceiptPrinterCutterSupport, "");
        result.Add(DeviceFacts.IgnoreShortDailyZreport, true);
        result.Add(DeviceFacts.CashReceiptPrinterAllowedSerialBaudRates, "");
        result.Add(DeviceFacts.CashReceiptPrinterSupportsASKTransaction, true);
        
        return result;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        var result = new[]
        {
            new DeviceInfo("FPrint64", string.Empty),
        };

        return result;
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Built on first access and cached, so every later call returns the same set instance.
            return this._supportedCommands ?? (this._supportedCommands = new HashSet<DeviceCommands>
            {
                DeviceCommands.DailyReport,
                DeviceCommands.OpenDrawer,
                DeviceCommands.FiscalTransaction,
                DeviceCommands.FiscalTransactionASK,
            });
        }
    }


    public override void Initialize()
    {
        // The registration is loaded only once; later calls skip straight to the certificate
        // callback and the thread check.
        if (this.registration == null)
        {
            // A missing registration gives null, and null?.AckCode is not "YES", so the
            // certificate state is also reset in that case.
            this.registration = RegistrationResponse.Load(this.certificateThumbprint);

            // First initalization
            if (this.registration?.AckCode != "YES")
            {
                this.UseCertificate(this.ResetCertificateState);
            }

            ObraRixClient.SetResponse(this.registration);
        }

        // Runs on every Initialize call, unlike the registration loading above.
        this.UseCertificate(OnCertificateReceived);

        // Guards against a second worker thread when Initialize is called again, for example by a
        // reconnect.
        if (this.workerThread == null)
        {
            this.stopRequested = false;
            this.workerThread = new Thread(this.RunWorkerLoop) { Name = "Tanzania: State watcher" };
            this.workerThread.Start();
        }
    }

    public override void Connect(ConnectParametersCollection connectParameters)
    {
        // These fields must be set before Initialize, because Initialize loads the registration by
        // certificateThumbprint.
        this.certificateThumbprint = (string)connectParameters[ConnectParameters.CertificateThumbprint];
        this.deviceName = (string)connectParameters[ConnectParameters.OperatorCode];
        this.logicalAddress = (string)connectParameters[ConnectParameters.LogicalAddress];

        this.Initialize();
        base.Connect(connectParameters);
    }

    public void SignSale(Sale sale, BindList<Payment> payments)
    {
        // A sale with no details gets no receipt, counters or signature.
        if (sale.Details.Count == 0)
        {
            return;
        }

        // Signing is refused while the last server state reads "ERR", with the last server
        // description or "unknown" in the error.
        if (this.deviceState == "ERR")
        {
            throw new HardwareErrorException(new ErrorState("DEVICE_STATE_ERROR", HardwareErrorSeverity.Error), new Exception("Device state error: " + (this.lastServerResponseDesc ?? "unknown")));
        }

        sale.SubtractChange(null);

        // Reuses the sale's receipt, then one already stored for this memory ID, and only
        // otherwise creates a new one.
        var receipt = sale.Receipt ?? ECRReceipt.GetForOperation(sale).FirstOrDefault(d => d.ECRFMemoryID == EcrPrinterDriver.MemoryID) ?? new ECRReceipt();
        receipt.ECRID = this.registration.Serial;
        receipt.ECRFMemoryID = EcrPrinterDriver.MemoryID;

        if (receipt.ReceiptId == 0)
        {
            receipt.ReceiptId = Operation.CreateNewFiscalSaleId(this.registration.Serial);
        }

        // Receipt numbers always stay above the registered global counter: a stored or newly
        // created id that is not higher is raised past it, so numbering resumes after the last counter
        // reported at registration.
        if (receipt.ReceiptId <= this.registration.GlobalCounter)
        {
            // Example: with GlobalCounter 500 and a new id of 480, the receipt becomes 501.
            receipt.ReceiptId = this.registration.GlobalCounter + 1;
        }

        sale.Receipt = receipt;

        // The timestamp is copied from the stored sale so the signed FiscalDateTime and QR date
        // match the saved record.
        var savedSale = Sale.GetById(sale.Id);
        if (savedSale != null)
        {
            sale.TimeStamp = savedSale.TimeStamp;
        }

        Counters c;
        // The counters are loaded and advanced under a shared lock so concurrent signings cannot
        // receive the same daily position.
        lock (Counters.SyncRoot)
        {
            c = Counters.Load(this.registration);

            if (!c.SetForNewReceipt(this.registration, sale))
            {
                throw new HardwareErrorException(new ErrorState("DAILY_COUNTER_NOT_SET", HardwareErrorSeverity.Error));
            }
        }

        ECRReceipt.OnCashReceiptCreated(sale);

        // Only the first document property is considered, and it must have a non-blank number;
        // otherwise the partner's Bulstat is used as a TIN.
        var partner = Partner.Cache.GetById(sale.PartnerId);
        var doc = partner?.Properties.OfType<PartnerDocumentProperty>().FirstOrDefault();
        string customerIdType;
        string customerId;

        if (doc?.Type == PartnerDocumentProperty.DocumentType.DriverLicense && doc.Number.IsNotNullOrWhiteSpace())
        {
            customerIdType = "DL";
            customerId = doc.Number;
        }
        else if (doc?.Type == PartnerDocumentProperty.DocumentType.VoterNumber && doc.Number.IsNotNullOrWhiteSpace())
        {
            customerIdType = "VOTERSID";
            customerId = doc.Number;
        }
        else if (doc?.Type == PartnerDocumentProperty.DocumentType.Passport && doc.Number.IsNotNullOrWhiteSpace())
        {
            customerIdType = "PASSPORT";
            customerId = doc.Number;
        }
        else if (doc?.Type == PartnerDocumentProperty.DocumentType.NationalID && doc.Number.IsNotNullOrWhiteSpace())
        {
            customerIdType = "NATIONALID";
            customerId = doc.Number;
        }
        else if (!string.IsNullOrWhiteSpace(partner?.Bulstat))
        {
            customerIdType = "TIN";
            customerId = partner.Bulstat;
        }
        else
        {
            // With no usable document or Bulstat, the type is NATIONALID with an empty id.
            customerIdType = "NATIONALID";
            customerId = string.Empty;
        }

        // DailyReceiptId counts from 1 within the Z report; for example, receipt 501 with
        // DailyCounterStart 495 gives 7.
        sale.Signature = new SaleSignature
        {
            ReceiptId = receipt.ReceiptId,
            ZReportId = c.CurrentZReportNumber,
            DailyReceiptId = receipt.ReceiptId - c.DailyCounterStart + 1,
            FiscalDateTime = sale.TimeStamp,
            CompanyName = this.registration.Name,
            CompanyAddress = this.registration.Address,
            CustomerName = partner?.Name2,
            CustomerIdType = customerIdType,
            CustomerId = customerId,
            CustomerTelephone = partner?.Telephone2,
            CustomerTaxNumber = partner?.TaxNumber,
            ReceiptVerificationCode = receipt.ECRReceiptID,
            ReceiptVerificationQRCode = $"https://verify.example/r/{receipt.ECRReceiptID}?rd={sale.TimeStamp}",
        };

        // Together with Set, this wakes the worker at once and keeps it on 5-second polls for the
        // next three waits.
        this.fastPollCount = 3; // Run immediately
        this.wakeSignal.Set();
    }

    public override void GetVATRatesInfo(out Dictionary<FiscalPrinterTaxGroup, double> taxRates)
    {
        // The filter is driven by whether the registration is VAT registered and supplies each
        // dictionary value.
        var taxGroup = new ValueIncludeFilter()
        {
            includeValue = this.registration.IsVatRegistered,
        };

        // Tax codes that do not map to a fiscal group are keyed as FiscalPrinterTaxGroup.None.
        taxRates = this.registration.GetTaxCodes().ToDictionary(x => x.Key.MapToFiscalEnum() ?? FiscalPrinterTaxGroup.None, taxGroup.SelectIncludedValue);
    }

    public override void DailyZReport(bool skipReceiptsPrinted, out string zReportPerformed, out Dictionary<FiscalPrinterTaxGroup, double> taxRates)
    {
        // Both outputs are returned empty; the day is closed through RunZReport inside the
        // certificate callback.
        zReportPerformed = string.Empty;
        taxRates = new Dictionary<FiscalPrinterTaxGroup, double>();

        // Close day
        this.UseCertificate(this.RunZReport);
    }

    private void RunWorkerLoop()
    {
        while (!this.stopRequested)
        {
            try
            {
                if (this.registration == null)
                {
                    // Until a registration exists, the loop only waits, and a Set from SignSale
                    // can end the wait early.
                    this.wakeSignal.WaitOne(30000);
                    continue;
                }

                if (this.ProcessPendingReceipts())
                {
                    // Receipts from both memory IDs are merged and sent in operation order.
                    var receipts = ECRReceipt.Get(serialNumber: this.registration.Serial, eCRFMemoryID: EcrPrinterDriver.MemoryID).Union(ECRReceipt.Get(serialNumber: this.registration.Serial, eCRFMemoryID: "investingsales")).OrderBy(r => r.OperationId).ToList();

                    foreach (var receipt in receipts)
                    {
                        if (receipt.OperationId > 0 && (receipt.OperationType == OperationType.SaleInvoice || receipt.OperationType == OperationType.Sale))
                        {
                            if (receipt.OperationType != OperationType.SaleInvoice && receipt.OperationType != OperationType.Sale)
                            {
                                receipt.ECRFMemoryID = @"receipts-in-daily-report";
                                receipt.CommitChanges();

                                continue;
                            }

                            var operation = Sale.GetById(receipt.OperationId);
                            if (operation == null)
                            {
                                // Moving the receipt to another memory ID removes it from both
                                // queries above, so it is not retried.
                                receipt.ECRFMemoryID = @"receipts-invalid";
                                receipt.CommitChanges();

                                continue;
                            }

                            operation.Receipt = receipt;
                            this.UseCertificate(certificate => this.Client_SendReceipt(operation));
                            // After each resent receipt, polling switches back to short intervals.
                            this.fastPollCount = 3;
                        }
                    }
                }

                if (this.deviceState == "ERR")
                {
                    // In the error state, the certificate state is reset and the access token
                    // cleared so that a fresh one is obtained before pending receipts are
                    // processed again.
                    this.UseCertificate(this.ResetCertificateState);
                    this.accessToken = null;

                    this.ProcessPendingReceipts();
                }
                else
                {
                    // Otherwise the registration is reloaded on each pass, so stored changes reach
                    // the client below.
                    this.registration = RegistrationResponse.Load(this.certificateThumbprint);
                }

                ObraRixClient.SetResponse(this.registration);

                if (this.deviceState == "ERR" && this.registration != null)
                {
                    // Log entries containing the DL_JSON marker and this serial are replayed in
                    // message order; each one is deleted after processing, even when its text does
                    // not match the pattern.
                    foreach (var e in InternalLogEntry.GetAll("%DL_JSON%" + this.registration.Serial + "%", null).OrderBy(e => e.Message))
                    {
                        // Expects the form "[DL_JSON] code: response"; the greedy groups split at
                        // the last ": " on the line.
                        var match = Regex.Match(e.Message, @"^\[DL_JSON\] (?<ResponseCode>.*): (?<Response>.*)$");

                        if (match.Success)
                        {
                            this.SendZReport(match.Groups["ResponseCode"].Value, match.Groups["Response"].Value);
                        }

                        InternalLogEntry.Delete(e.Id);
                    }
                }

                if (this.fastPollCount > 0)
                {
                    this.fastPollCount--;
                    this.wakeSignal.WaitOne(5000);
                }
                else
                {
                    this.wakeSignal.WaitOne(30000);
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                // After an exception, the loop waits five minutes unless it is woken earlier, then
                // tries again.
                this.wakeSignal.WaitOne(5 * 60000);
            }
        }
    }
}
