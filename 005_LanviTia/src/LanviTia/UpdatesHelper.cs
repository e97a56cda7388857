using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Warehouse.Business;
using Newtonsoft.Json;
using LanviTia.UpdateServer;
using System.Net;
using System.IO;
using Warehouse.Business.Licensing;
using Warehouse.Data;
using Java.Interop;

namespace LanviTia
{
    /// <summary>
    /// Periodically sends the stored licenses to the update server. It removes licenses the server
    /// rejects and stores the ones it sends back.
    /// </summary>
    static class UpdatesHelper
    {
        // frequency to check for updates, in hours
        const int fUpdateFrequency = 4;

        // update checking timer
        static readonly System.Timers.Timer timer = new System.Timers.Timer(new TimeSpan(0, fUpdateFrequency, 0, 0).TotalMilliseconds);

        public static void CheckForUpdates()
        {
            timer.Enabled = false;
            // Removing the handler before adding it keeps repeated calls from stacking handlers.
            // Toggling Enabled restarts the interval countdown.
            timer.Elapsed -= timer_Elapsed;
            timer.Elapsed += timer_Elapsed;
            timer.Enabled = true;

            DataHelper.FireAndForget(delegate
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.GenerateIV();
                des.GenerateKey();
                byte[] serializedIV, serializedKey;
                using (RSACryptoServiceProvider rsaA = new RSACryptoServiceProvider())
                {
                    string publicKey = UpdateServerConfiguration.Addin.UpdateServerPublicKey;
                    rsaA.FromXmlString(!string.IsNullOrWhiteSpace(publicKey) ? publicKey : "<RSAKeyValue><Modulus>UPDATE_SERVER_PUBLIC_KEY_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
                    // The DES IV and key are sent encrypted with the server's RSA public key,
                    // using PKCS#1 v1.5 padding because fOAEP is false. The reply is decrypted
                    // with the same DES key.
                    serializedIV = rsaA.Encrypt(des.IV, false);
                    serializedKey = rsaA.Encrypt(des.Key, false);
                }

                LicenseHelper lh = new LicenseHelper(BusinessDomain.GetLicenseData());
                byte[][] licenses = lh.Licenses.Select(l => l.Serialized).ToArray();

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters["Licenses"] = JsonConvert.SerializeObject(licenses);
                string parametersJSON = JsonConvert.SerializeObject(parameters);
                byte[] serializedParameters = Encryption.EncryptArray(
                    Encoding.UTF8.GetBytes(parametersJSON), des.CreateEncryptor());

                // Send the request body without waiting for an HTTP 100-Continue reply.
                ServicePointManager.Expect100Continue = false;
                UpdateServer.UpdateServer us = new UpdateServer.UpdateServer
                {
                    Url = UpdateServerConfiguration.Addin.UpdateServerUrl
                };
                byte[] encryptedResult = us.GetUpdates(serializedIV, serializedKey, serializedParameters);

                string resultJSON = Encoding.UTF8.GetString(Encryption.DecryptArray(
                    encryptedResult, des.CreateDecryptor(), false));
                parameters = JsonConvert.DeserializeObject<Dictionary<string, string>>(resultJSON);

                bool changeMade = false;

                // Each entry is "code:challenge". parametersJSON is reused as the out variable.
                if (parameters.TryGetValue("InvalidLicenses", out parametersJSON)) // Client is lying about having these, remove them
                {
                    List<string> codesJSON = JsonConvert.DeserializeObject<List<string>>(parametersJSON);
                    if (codesJSON != null && codesJSON.Count > 0)
                    {
                        foreach (string badCodeData in codesJSON)
                        {
                            if (string.IsNullOrWhiteSpace(badCodeData))
                                continue;

                            int colonLoc = badCodeData.IndexOf(':');
                            // Entries need a colon that is not the last character. "ABC:" is
                            // skipped, and "ABC:X1" gives code "ABC" with challenge "X1".
                            if (colonLoc < 0 || colonLoc >= badCodeData.Length - 1)
                                continue;

                            string invCode = badCodeData.Substring(0, colonLoc);
                            string badChallengeCode = badCodeData.Substring(colonLoc + 1);

                            foreach (License license in lh.Licenses.Where(l => l.Code == invCode && l.ChallengeCode == badChallengeCode))
                            {
                                ErrorHandling.LogError("Removing license with code: " + license.Code + " with challenge code: " + badChallengeCode + ". Removal requested from server.");

                                try
                                {
                                    File.Delete(license.FileName);
                                }
                                catch (Exception) { } // ignore I/O errors
                            }
                        }

                        // This is set whenever the list is non-empty, even if no license matched
                        // or a delete failed.
                        changeMade = true;
                    }
                }

                if (parameters.TryGetValue("UpgradeLicenses", out parametersJSON)) // Client is missing these, insert them
                {
                    List<byte[]> licensesSentJSON = JsonConvert.DeserializeObject<List<byte[]>>(parametersJSON);
                    if (licensesSentJSON != null && licensesSentJSON.Count > 0)
                    {
                        foreach (byte[] licenseJSON in licensesSentJSON)
                        {
                            try
                            {
                                // Each license gets a new file name, so a license sent twice is
                                // written twice.
                                File.WriteAllBytes(LicenseHelper.GetNewLicenseFileName(), licenseJSON);
                            }
                            catch (Exception) { } // ignore I/O errors
                        }

                        changeMade = true;
                    }
                }

                // Licensing status is refreshed once, after both lists have been processed.
                if (changeMade)
                    LicenseHelper.RefreshLicensingStatus();
            });
        }

        private static void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckForUpdates();
        }
    }
}
