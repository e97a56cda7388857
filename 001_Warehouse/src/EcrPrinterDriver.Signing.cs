using System;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Business.Resources;
using Warehouse.Hardware.Drivers;
using Warehouse.Business.Documents;

using Mono.Addins;
using Warehouse.Hardware;
using Warehouse.Hardware.Obrarix.Tanzania;

internal sealed partial class EcrPrinterDriver : CashReceiptPrinterBase<EmptyDeviceConnector>, IECRLConnector
{

    /// <summary>
    /// Posts the Z report JSON to the bridge. LastZReportSent is written only after the bridge
    /// answers with the note "OK".
    /// </summary>
    private void SendZReport(string token, string receiptJSON)
    {
        // While a sale is being finalized the report is not sent, no error is raised and
        // LastZReportSent is left unchanged.
        if (!FiscalPrinterIsNotBusy())
            return;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri("http://" + OBRARIX_BRIDGE_IP_URL + "/fdms/invoice"));
        request.Method = "POST";
        request.ContentType = "application/json";
        request.Headers[@"AUTH"] = "Basic";
        // The token is Base64 of its UTF-16 bytes, not UTF-8. For example, "ab" gives the bytes 61
        // 00 62 00 and the header "YQBiAA==".
        request.Headers["AUTHR"] = Convert.ToBase64String(Encoding.Unicode.GetBytes(token));
        // accessToken must be set here. The signature goes first, then the payload.
        request.Headers["JWS"] = accessToken.Signature + "." + accessToken.Payload;
        
        AlternateDeviceProfile response = null;

        try
        {
            // The body is UTF-8 even though the AUTHR header uses UTF-16.
            var data = Encoding.UTF8.GetBytes(receiptJSON);

            using (var requestStream = request.GetRequestStream())
                requestStream.Write(data, 0, data.Length);

            // The reply is read as XML although the request is JSON. An empty response stream
            // leaves response null, which is raised below.
            using (var serviceResponse = request.GetResponse())
            using (var responseStream = serviceResponse.GetResponseStream())
                if (responseStream != null)
                    using (var reader = new StreamReader(responseStream))
                        response = AlternateDeviceProfile.ParseXml(reader.ReadToEnd());

        }
        catch (WebException error)
        {
            // Connection failures and HTTP error statuses both arrive as WebException and are
            // wrapped with the original as the inner exception.
            throw new HardwareErrorException(new ErrorState(ObrarixMessages.InternalError, HardwareErrorSeverity.Error), error);
        }
        
        if (response == null)
            throw new HardwareErrorException(new ErrorState(ObrarixMessages.InternalError, HardwareErrorSeverity.Error), new Exception("Response from server with recipe is empty."));

        // Any note other than exactly "OK" fails, including a null note.
        if (response.GetNotes() != "OK")
            throw new HardwareErrorException(new ErrorState(ObrarixMessages.InternalError, HardwareErrorSeverity.Error),
                new Exception("An unhandled exception occurred. Returned state code: " + response.GetNotes() +
                              " Additional description: " + response.GetRemark()));
        lock (Counters.SyncRoot)
        {
            // Counters are reloaded under the shared lock so that this write does not overwrite
            // changes stored by another holder of the lock.
            var counters = Counters.Load(registration);
            counters.LastZReportSent = BusinessDomain.Now;
            counters.CommitChanges(registration);
        }
    }

    /// <summary>
    /// Signs the SHA-1 hash of the UTF-8 text. The cast throws when the private key is not an
    /// RSACryptoServiceProvider.
    /// </summary>
    private static string SignWithCertificate(X509Certificate2 cert, string payloadBase64)
    {
        var csp = (RSACryptoServiceProvider)cert.PrivateKey;
        var hash = ComputeSha1(payloadBase64);
        var signature = csp.SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));
        return Convert.ToBase64String(signature);
    }

    /// <summary>
    /// The cert argument goes to the X509Certificate2 constructor that takes a file name. The hash
    /// must be computed the same way as in SignWithCertificate.
    /// </summary>
    private static bool VerifySignature(string payloadBase64, byte[] signature, string cert)
    {
        var x509 = new X509Certificate2(cert);
        var csp = (RSACryptoServiceProvider)x509.PublicKey.Key;
        var hash = ComputeSha1(payloadBase64);
        return csp.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature);
    }

    private void UseCertificate(Action<X509Certificate2> action)
    {
        var searchResult = false;
        // A blank thumbprint skips the search and raises the no-certificate error.
        if (!String.IsNullOrWhiteSpace(certificateThumbprint))
            searchResult = BusinessDomain.DeviceManager.TryFindInstalledX509Certificate(MatchesThumbprint, action);
        if (!searchResult)
            throw new HardwareErrorException(ObrarixMessages.ThereIsNoDeclaredCertificate, HardwareErrorSeverity.Error);
    }

    private bool MatchesThumbprint(X509Certificate2 x)
    {
        // Ordinal, case-sensitive comparison. Thumbprint returns uppercase hex without spaces, so
        // the stored thumbprint must have that form to match.
        return x.Thumbprint == certificateThumbprint;
    }

    private static byte[] ComputeSha1(string input)
    {
        using (var sha1 = new SHA1Managed())
        {
            return sha1.ComputeHash(Encoding.UTF8.GetBytes(input));
        }
    }

    #region ECR Methods

    public override void Disconnect()
    {
        // The flag and the wake signal come before the join so that the worker sees the stop
        // without waiting out its sleep.
        stopRequested = true;

        wakeSignal.Set();

        if (workerThread == null)
            return;

        // The worker gets up to 5 seconds to end on its own before it is aborted.
        if (!workerThread.Join(5000))
            workerThread.Abort();

        workerThread = null;
    }

    public override void Delete(ConnectParametersCollection cs)
    {
        certificateThumbprint = (string) cs[ConnectParameters.CertificateThumbprint];

        // Counters are keyed by the registration, so they are deleted before the registration
        // itself. With no registration, only the base deletion runs.
        registration = RegistrationResponse.Load(certificateThumbprint);

        if (registration != null)
        {
            Counters.Delete(registration);
            registration.Delete(certificateThumbprint);
        }
        
        base.Delete(cs);
    }

    public override void GetStatus()
    {
        // A missing or expired token is reported as invalid.
        var tokenStatus = accessToken?.IsExpired == false ? ObrarixMessages.BridgeValid : ObrarixMessages.BridgeInvalid;
        var counters = Counters.Load(registration);
        var receiptsCountAll = 0;
        var receiptsCountSentToObrarix = 0;
        // registration must be set here, because its Serial is read.
        var ecrReceipts =
            ECRReceipt.Get(null, null,
                           registration.Serial, null, null);
        foreach (ECRReceipt ecrReceipt in ecrReceipts)
        {
            var fiscalMemoryNumber = ecrReceipt.ECRFMemoryID;
            // Z report entries are counted in receiptsCountAll and in nothing else.
            if (fiscalMemoryNumber == ObrarixMessages.ZReport ||
                fiscalMemoryNumber == ObrarixMessages.MessageZReport)
            {
                receiptsCountAll++;
                continue;
            }

            // Only receipts whose memory id is "OK" or the not-sent marker are counted. Any other
            // id is counted in neither total.
            if (fiscalMemoryNumber == "OK" ||
                fiscalMemoryNumber == ObrarixMessages.HasNotBeenSent)
                receiptsCountSentToObrarix++;
        }
        
        // Shown through the error message channel with Information severity. With no counters or
        // no Z report sent, the time appears empty.
        BusinessDomain.OnErrorMessage(
            new
                MessageEventArgs(string.Format(ObrarixMessages.DriverStatus,
                                               tokenStatus,
                                               counters?.LastZReportSent?.ToString(ObrarixMessages.LastZReportSentTimeFormat),
                                               receiptsCountAll,
                                               receiptsCountSentToObrarix,
                                               accessToken?.Payload),
                                 ErrorSeverity.Information));
        
    }

    #endregion
}
