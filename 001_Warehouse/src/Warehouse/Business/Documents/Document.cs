using System;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A document between the company (the supplier) and a partner (the recipient), with its
    /// number and totals.
    /// </summary>
    public abstract class Document : DocumentBase
    {
        /// <summary>
        /// Translated on every read, so the labels follow the current language.
        /// </summary>
        public static string BankLabel
        {
            get { return Translator.GetString("Bank"); }
        }

        public static string BicLabel
        {
            get { return Translator.GetString("BIC"); }
        }

        public static string IbanLabel
        {
            get { return Translator.GetString("IBAN"); }
        }

        [FormMemberMapping("DocumentNumber")]
        public string DocumentNumber { get; set; }

        [FormMemberMapping("SupplierName")]
        public string SupplierName { get; set; }

        [FormMemberMapping("SupplierNumber")]
        public string SupplierNumber { get; set; }

        [FormMemberMapping("SupplierTaxNumber")]
        public string SupplierTaxNumber { get; set; }

        [FormMemberMapping("SupplierAddress")]
        public string SupplierAddress { get; set; }

        [FormMemberMapping("SupplierLiablePerson")]
        public string SupplierLiablePerson { get; set; }

        [FormMemberMapping("SupplierBankName")]
        public string SupplierBankName { get; set; }

        [FormMemberMapping("SupplierBankBIC")]
        public string SupplierBankBIC { get; set; }

        [FormMemberMapping("SupplierBankAccount")]
        public string SupplierBankAccount { get; set; }

        [FormMemberMapping("RecipientName")]
        public string RecipientName { get; set; }

        [FormMemberMapping("RecipientNumber")]
        public string RecipientNumber { get; set; }

        [FormMemberMapping("RecipientTaxNumber")]
        public string RecipientTaxNumber { get; set; }

        [FormMemberMapping("RecipientAddress")]
        public string RecipientAddress { get; set; }

        [FormMemberMapping("RecipientLiablePerson")]
        public string RecipientLiablePerson { get; set; }

        [FormMemberMapping("Location")]
        public string Location { get; set; }

        [FormMemberMapping("Total")]
        public double Total { get; set; }

        [FormMemberMapping("Vat")]
        public double Vat { get; set; }

        [FormMemberMapping("TotalPlusVat")]
        public double TotalPlusVat { get; set; }

        /// <summary>
        /// Read only, formatted from TotalPlusVat on each read; nothing is stored.
        /// </summary>
        [FormMemberMapping("TotalPlusVatString")]
        public string TotalPlusVatString
        {
            get { return Currency.ToString(TotalPlusVat); }
        }

        /// <summary>
        /// Saves the document; documents that are only printed keep nothing.
        /// </summary>
        public virtual void CommitChanges()
        {
        }

        /// <summary>
        /// The company's own data as the supplier.
        /// </summary>
        protected void FillSupplier()
        {
            // The company is the partner with Partner.DefaultId. If it is not in the cache the
            // supplier fields keep their values.
            Partner company = Partner.Cache.GetById(Partner.DefaultId);
            if (company == null)
                return;

            SupplierName = company.Name;
            SupplierNumber = company.Code;
            SupplierTaxNumber = company.TaxNumber;
            SupplierAddress = company.Address;
            SupplierLiablePerson = company.LiablePerson;
            SupplierBankAccount = company.BankAccount;
        }

        /// <summary>
        /// The partner's data as the recipient.
        /// </summary>
        protected void FillRecipient(long partnerId)
        {
            Partner partner = Partner.Cache.GetById(partnerId);
            // An unknown partner leaves the recipient fields as they were.
            if (partner == null)
                return;

            RecipientName = partner.Name;
            RecipientNumber = partner.Code;
            RecipientTaxNumber = partner.TaxNumber;
            RecipientAddress = partner.Address;
            RecipientLiablePerson = partner.LiablePerson;
        }

        /// <summary>
        /// Number, date and location of the operation the document is made for.
        /// </summary>
        protected void FillGeneralProperties(Operation operation)
        {
            // operation must not be null. The number comes from the operation id and the location
            // from Location2.
            DocumentNumber = Operation.GetFormattedOperationNumber(operation.Id);
            Date = operation.Date;
            Location = operation.Location2;
        }
    }
}
