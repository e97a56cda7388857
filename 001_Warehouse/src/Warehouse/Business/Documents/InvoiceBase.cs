using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A saved document issued for operations (an invoice and its kinds): number, dates, the
    /// parties and the invoiced lines. The operations it covers are kept with it.
    /// </summary>
    public abstract class InvoiceBase : Document
    {
        /// <summary>
        /// The table the documents are kept in (also the localization key of the documents).
        /// </summary>
        public const string TABLE = "documents";

        private readonly List<InvoiceDetail> details = new List<InvoiceDetail>();
        private readonly List<Operation> operations = new List<Operation>();

        [DbColumn(DataField.DocumentDocumentId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.DocumentNumber)]
        public long Number { get; set; }

        [JsonIgnore]
        public string NumberString
        {
            get { return Operation.GetFormattedOperationNumber(Number); }
        }

        [DbColumn(DataField.DocumentDate)]
        public override DateTime Date
        {
            get { return base.Date; }
            set { base.Date = value; }
        }

        [JsonIgnore]
        public string DateString
        {
            get { return BusinessDomain.GetFormattedDate(Date); }
        }

        public DateTime TaxDate { get; set; } = BusinessDomain.Today;

        [JsonIgnore]
        public string TaxDateString
        {
            get { return BusinessDomain.GetFormattedDate(TaxDate); }
        }

        [DbColumn(DataField.DocumentType)]
        public OperationType DocumentType { get; set; } = OperationType.Invoice;

        public long PartnerId { get; set; }

        public long OperationId { get; set; } = -1;

        public OperationType OperationType { get; set; }

        /// <summary>
        /// The person the document is issued to (who receives it on the partner's side).
        /// </summary>
        public string Recipient { get; set; }

        /// <summary>
        /// The person who issued the document.
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// The payment type id the document says it is paid with.
        /// </summary>
        public long PaymentMethod { get; set; } = 1;

        [JsonIgnore]
        public string PaymentMethodString
        {
            get { return PaymentType.Cache.GetById(PaymentMethod)?.Name ?? string.Empty; }
        }

        [JsonIgnore]
        public List<InvoiceDetail> Details
        {
            get { return details; }
        }

        [JsonIgnore]
        public IList<Operation> Operations
        {
            get { return operations; }
        }

        /// <summary>
        /// Total with VAT per VAT group ("group %" -> amount).
        /// </summary>
        [JsonIgnore]
        public SortedDictionary<string, string> TotalVatGrouped
        {
            get
            {
                var result = new SortedDictionary<string, string>();
                foreach (var group in details.GroupBy(d => d.VatGroupCode + " " + Percent.ToString(d.VatPercent)))
                    result[group.Key] = Currency.ToString(group.Sum(d => d.Quantity * PriceWithVAT(d)), PriceType.SaleTotal);

                return result;
            }
        }

        /// <summary>
        /// VAT per VAT group ("group %" -> VAT amount).
        /// </summary>
        [JsonIgnore]
        public SortedDictionary<string, string> VatGrouped
        {
            get
            {
                var result = new SortedDictionary<string, string>();
                foreach (var group in details.GroupBy(d => d.VatGroupCode + " " + Percent.ToString(d.VatPercent)))
                    result[group.Key] = Currency.ToString(group.Sum(d => d.Quantity * d.VAT * (100 - d.Discount) / 100), PriceType.SaleTotal);

                return result;
            }
        }

        private static double PriceWithVAT(InvoiceDetail detail)
        {
            double price = detail.OriginalPrice * (100 - detail.Discount) / 100;
            return BusinessDomain.AppConfiguration.VATIncluded ? price : price + detail.VAT * (100 - detail.Discount) / 100;
        }

        /// <summary>
        /// Takes the lines, partner and totals of the operations the document is issued for.
        /// With fillParties the supplier and recipient data are filled too.
        /// </summary>
        public void LoadOperations<T>(IEnumerable<T> issuedFor, bool fillParties) where T : Operation
        {
            operations.Clear();
            details.Clear();
            double total = 0, totalPlusVat = 0;
            foreach (T operation in issuedFor)
            {
                operations.Add(operation);
                if (OperationId < 0)
                {
                    OperationId = operation.Id;
                    OperationType = operation.OperationType;
                    if (PartnerId <= 0)
                        PartnerId = operation.PartnerId;
                }

                long currencyId = operation.CurrencyId ?? 0;
                foreach (OperationDetail detail in operation.DetailsBase)
                    details.Add(new InvoiceDetail(detail, currencyId));

                total += operation.DetailsBase.Sum(d => d.TotalWithoutVAT);
                totalPlusVat += operation.TotalPlusVAT;
            }

            Total = total;
            TotalPlusVat = totalPlusVat;
            Vat = totalPlusVat - total;
            DocumentNumber = NumberString;
            if (!fillParties)
                return;

            FillSupplier();
            FillRecipient(PartnerId);
        }

        /// <summary>
        /// Saves the document and ties it to its operations.
        /// </summary>
        public override void CommitChanges()
        {
            bool isNew = Id < 0;
            BusinessDomain.DataAccessProvider.AddUpdateDocument(this, operations.Select(o => o.Id).ToArray());
            if (!isNew)
                return;

            foreach (Operation operation in operations)
                foreach (var extender in BusinessDomain.DataAccessExtenders)
                    extender.OnDocumentAdded(this, operation);
        }

        /// <summary>
        /// Deletes the document: its operations are no longer invoiced.
        /// </summary>
        public void Annul()
        {
            if (Id < 0)
                return;

            BusinessDomain.DataAccessProvider.DeleteDocument(Id);
            Id = -1;
        }

        public static bool IsNumberUsed(long number)
        {
            return BusinessDomain.DataAccessProvider.IsDocumentNumberUsed(number);
        }

        /// <summary>
        /// Ties a document to the operation number another device gave its operation.
        /// </summary>
        public static void SetOperationNumberForDocumentId(long documentId, long operationId)
        {
            BusinessDomain.DataAccessProvider.SetDocumentOperationId(documentId, operationId);
        }

        /// <summary>
        /// The recipients earlier documents of the partner were issued to, most recent first.
        /// </summary>
        public static IEnumerable<string> GetRecipientSuggestions(long partnerId)
        {
            var result = new List<string>();
            Partner partner = Partner.Cache.GetById(partnerId);
            if (!string.IsNullOrWhiteSpace(partner?.LiablePerson))
                result.Add(partner.LiablePerson);

            result.AddRange(BusinessDomain.DataAccessProvider.GetDocumentRecipientSuggestions(partnerId));
            return result.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct();
        }

        /// <summary>
        /// The people who issued earlier documents, the logged in user first.
        /// </summary>
        public static IEnumerable<string> GetProviderSuggestions()
        {
            var result = new List<string>();
            if (BusinessDomain.LoggedInUser != null)
                result.Add(BusinessDomain.LoggedInUser.Name);

            result.AddRange(BusinessDomain.DataAccessProvider.GetDocumentProviderSuggestions());
            return result.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct();
        }
    }
}
