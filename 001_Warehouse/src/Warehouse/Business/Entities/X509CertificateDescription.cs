/*
 * Keeps a fixed copy of a certificate's thumbprint, issuer, expiry date, subject and display name,
 * taken once at construction.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Warehouse.Business.Entities
{
    public class X509CertificateDescription
    {
        private readonly string thumbprint;
        private readonly string issuer;
        private readonly DateTime expirationDate;
        private readonly string friendlyName;
        private readonly string subject;

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        protected X509CertificateDescription() { }

        public X509CertificateDescription(X509Certificate2 cert)
        {
            thumbprint = cert.Thumbprint;
            issuer = cert.Issuer;
            expirationDate = cert.NotAfter;
            // A blank or whitespace-only FriendlyName is replaced by the Subject, so the display
            // name is only empty if the Subject is.
            friendlyName = string.IsNullOrWhiteSpace(cert.FriendlyName) ? cert.Subject : cert.FriendlyName;
            subject = cert.Subject;
        }


        public string Thumbprint { get => thumbprint; }
        public string Issuer { get => issuer; }
        public DateTime ExpirationDate { get => expirationDate; }
        public string FriendlyName { get => friendlyName; }
        public string Subject { get => subject; }
    }
}
