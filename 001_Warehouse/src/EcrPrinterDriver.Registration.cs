/*
 * Registers this fiscal device with a remote server using an X.509 certificate, then logs in for
 * an access token and posts signed receipts with it. RegisterClient fills the shared
 * `registration` field and syncs VAT groups from the tax codes it returns. EnsureAccessToken needs
 * that registration; it caches `accessToken` and refreshes the device-state fields through
 * ReadStateHeaders. SubmitReceipt depends on both, so RegisterClient must succeed before any
 * receipt can be sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.Tanzania;

internal sealed partial class EcrPrinterDriver : CashReceiptPrinterBase<EmptyDeviceConnector>, IVirtualFiscalDeviceDriver, ISalesDataController, IConnectableDevice, IDisposable
{
    /// <summary>
    /// Posts the signed registration, parses the reply into `registration` and accepts only ack
    /// codes "0" and "51". It then saves the registration and makes local VAT groups match the
    /// server's tax codes.
    /// </summary>
    void RegisterClient(X509Certificate2 certificate)
    {
        var request = (HttpWebRequest)WebRequest.Create(VfdServerUrl + "/efdmsrv/api/taxpayer/client");

        request.Method = "POST";
        request.ContentType = "application/json";

        // The `sdcid` header is the Base64 of the UTF-16 bytes of the certificate serial number.
        // SubmitReceipt sends the same value.
        request.Headers["sdcid"] = Convert.ToBase64String(Encoding.Unicode.GetBytes(certificate.SerialNumber));
        request.Headers["token"] = "1";

        try
        {
            var data = BuildRegistrationRequest(certificate);
            var bytes = Encoding.UTF8.GetBytes(data);

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }

            using (var response = request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            {
                // If there is no response stream, `registration` keeps whatever value it had, and
                // the null check below catches the case where it was never set.
                if (responseStream != null)
                    using (var streamReader = new StreamReader(responseStream))
                        registration = RegistrationResponse.Parse(streamReader.ReadToEnd());
            }
        }
        catch (WebException ex)
        {
            // Only WebException, which covers network failures and error HTTP statuses, is wrapped
            // here. Any other exception propagates unchanged.
            throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), ex);
        }

        if (registration == null)
            throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), new Exception("Unable to register with TRA."));

        if (registration.AckCode != "0" && registration.AckCode != "51")
            throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), new Exception("Unable to register with TRA - " + registration.AckCode + " - " + registration.AckMessage));

        // The registration is saved with `certificateThumbprint`.
        registration.CommitChanges(certificateThumbprint);

        bool changed = false;
        bool vat = registration.IsVatRegistered;

        foreach (var i in registration.GetTaxCodes())
        {
            // When the taxpayer is not VAT-registered, every tax code gets rate 0. For example, a
            // code returned with 18 is stored as 0.
            var rate = vat ? i.Value : 0;
            var groupByCode = VATGroup.Cache.GetByCode(i.Key);

            // Missing codes are created with the code as their name. Existing groups are rewritten
            // only when Number.IsEqualTo reports a different rate. Groups the server does not
            // return are left untouched.
            if (groupByCode == null)
            {
                new VATGroup
                    {
                        Code = i.Key,
                        VatValue = rate,
                        Name = i.Key
                    }.CommitChanges();

                changed = true;
            }
            else if (!Number.IsEqualTo(groupByCode.VatValue, rate))
            {
                groupByCode.VatValue = rate;
                groupByCode.CommitChanges();

                changed = true;
            }
        }

        // At most one notice is raised per call, and only if some group was created or changed.
        if (changed)
        {
            BusinessDomain.OnErrorMessage(new MessageEventArgs(Translator.GetString("VAT Groups have been imported"), ErrorSeverity.Information));
        }
    }

    /// <summary>
    /// The signature covers the inner element's unformatted text. That is the same text it has
    /// inside `Request`, since both are serialized with DisableFormatting.
    /// </summary>
    string BuildRegistrationRequest(X509Certificate2 certificate)
    {
        var element = new XElement(StringTable.GetString2(-1982033263), new XElement("CTIN", logicalAddress), new XElement("IDNo", deviceName));

        var raw = SignWithCertificate(certificate, element.ToString(SaveOptions.DisableFormatting));

        var document = new XDocument(new XElement("Request", element, new XElement("Sign", raw)));

        return document.ToString(SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Returns false when there is no registration and reuses an unexpired cached token. Otherwise
    /// it logs in with the registration's credentials as a password-grant form.
    /// </summary>
    bool EnsureAccessToken()
    {
        if (registration == null)
            return false;

        if (accessToken != null && !accessToken.IsExpired)
            return true;

        var request = (HttpWebRequest)WebRequest.Create(VfdServerUrl + "/efdmsrentsrv/api/user/login");

        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";

        try
        {
            using (var outstream = request.GetRequestStream())
            {
                // The credentials are URL-encoded so that characters such as & or = cannot break
                // the form fields.
                var data = "grant_type=password&username=" + WebUtility.UrlEncode(registration.UserName) + "&password=" +
                           WebUtility.UrlEncode(registration.Password) + "&scope=all";
                var bytes = Encoding.UTF8.GetBytes(data);

                outstream.Write(bytes, 0, bytes.Length);
                outstream.Close();
            }

            using (var response = request.GetResponse())
            {
                // The state headers are refreshed on success as well as on failure.
                ReadStateHeaders(response);

                using (var responseStream = response.GetResponseStream())
                {
                    if (responseStream != null)
                        using (var streamReader = new StreamReader(responseStream))
                            accessToken = JsonConvert.DeserializeObject<AccessToken>(streamReader.ReadToEnd());
                }
            }
        }
        catch (WebException ex)
        {
            // If the failed response still carries both state headers, the error is swallowed and
            // the result depends on the old token. With no cached token, for example, the method
            // returns false.
            if (!ReadStateHeaders(ex.Response))
                throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), ex);
        }

        return accessToken != null && !accessToken.IsExpired;
    }

    bool ReadStateHeaders(WebResponse response)
    {
        // A null response clears both fields to null. The method returns true only when both
        // headers are present.
        deviceState = response == null ? null : response.Headers["DZJsobtWK_"];
        lastServerResponseDesc = response == null ? null : response.Headers["RHVMeDSFD_"];

        return deviceState != null && lastServerResponseDesc != null;
    }

    /// <summary>
    /// Returns silently, sending nothing, when no valid token can be obtained. Otherwise it posts
    /// the receipt built by BuildReceiptXml with a `token` header of the form "&lt;type&gt;
    /// &lt;token&gt;".
    /// </summary>
    void SubmitReceipt(X509Certificate2 certificate, Sale sale)
    {
        if (!EnsureAccessToken())
            return;

        var request = (HttpWebRequest)WebRequest.Create(VfdServerUrl + "/efdmsrentsrv/api/invoice");

        request.Method = "POST";
        request.ContentType = "application/json";

        request.Headers["Cache-Control"] = "no-cache";
        request.Headers["sdcid"] = Convert.ToBase64String(Encoding.Unicode.GetBytes(certificate.SerialNumber));
        request.Headers["token"] = accessToken.TokenType + " " + accessToken.Token;

        var data = BuildReceiptXml(certificate, sale);
        var bytes = Encoding.UTF8.GetBytes(data);

        using (var outstream = request.GetRequestStream())
        {
            outstream.Write(bytes, 0, bytes.Length);
            outstream.Close();
        }

        DeviceProfile responseInfo = null;
        // Unlike RegisterClient, this method does not catch WebException, so network and HTTP
        // errors reach the caller as they are.
        using (var response = request.GetResponse())
        using (var responseStream = response.GetResponseStream())
        {
            if (responseStream != null)
                using (var streamReader = new StreamReader(responseStream))
                    responseInfo = DeviceProfile.ParseXml(streamReader.ReadToEnd());
        }

        if (responseInfo == null)
            throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), new Exception("Unable to issue receipt"));

        // Any Notes value other than "0" is raised as an error with its notes and remark.
        if (responseInfo.GetNotes() != "0")
        {
            var detail = string.Empty;
            // For an "already exists" remark, the full request body is appended to the error
            // message.
            if (responseInfo.GetRemark().Contains("already exists"))
                detail = "\n" + data;

            throw new HardwareErrorException(new ErrorState("Driver is not registered", HardwareErrorSeverity.Error), new Exception("Unable to issue receipt - " + responseInfo.GetNotes() + " - " + responseInfo.GetRemark() + detail));
        }

        var receipt = sale.Receipt;

        // After a successful post, a receipt marked "Copy" becomes "CC" and every other receipt
        // becomes "0", and the change is then saved.
        if (receipt.ECRFMemoryID == "Copy")
        {
            receipt.ECRFMemoryID = "CC";
        }
        else
        {
            receipt.ECRFMemoryID = "0";
        }

        receipt.CommitChanges();
    }
}
