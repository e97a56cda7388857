using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// The receipt of a purchase: the supplier is the partner and the company is the recipient.
    /// </summary>
    public class PurchaseReceipt : Receipt
    {
        public PurchaseReceipt()
        {
            // Translated when the receipt is made, in the language active then, not in
            // Localization.
            ReceiptSubTitle = Translator.GetString("Purchase Receipt");
        }

        public PurchaseReceipt(Purchase purchase)
            : this()
        {
            FillGeneralProperties(purchase);
            // The reverse of a sale: the partner supplies and the company receives.
            FillPartnerAsSupplier(purchase.PartnerId);
            FillCompanyAsRecipient();
            double vat = purchase.VAT;
            // purchase.Total already holds VAT only when prices include VAT. For example, with a
            // total of 120 and VAT of 20, included gives Total 100 and TotalPlusVat 120; not
            // included gives Total 120 and TotalPlusVat 140.
            if (BusinessDomain.AppConfiguration.VATIncluded)
            {
                Total = purchase.Total - vat;
                TotalPlusVat = purchase.Total;
            }
            else
            {
                Total = purchase.Total;
                TotalPlusVat = purchase.Total + vat;
            }
            Vat = vat;
            LoadReceiptDetails(purchase.Details.Select(d => new ReceiptDetail(d)));
            // Quantities are summed across lines whatever their units.
            TotalQuantity = Quantity.ToString(purchase.Details.Sum(d => d.Quantity));
            TotalDiscount = purchase.Details.Sum(d => d.DiscountValue);
        }

        public override string Name
        {
            get { return Translator.GetString("Purchase"); }
        }

        public override string FormName
        {
            get { return "PurchaseReceipt"; }
        }

        private void FillPartnerAsSupplier(long partnerId)
        {
            Partner partner = Partner.Cache.GetById(partnerId);
            // A partner missing from the cache leaves the supplier fields unset instead of
            // failing.
            if (partner == null)
                return;

            SupplierName = partner.Name;
            SupplierNumber = partner.Code;
            SupplierTaxNumber = partner.TaxNumber;
            SupplierAddress = partner.Address;
            SupplierLiablePerson = partner.LiablePerson;
            SupplierBankAccount = partner.BankAccount;
        }

        private void FillCompanyAsRecipient()
        {
            // The company is the partner with Partner.DefaultId. When it is not in the cache, the
            // recipient fields stay unset.
            Partner company = Partner.Cache.GetById(Partner.DefaultId);
            if (company == null)
                return;

            RecipientName = company.Name;
            RecipientNumber = company.Code;
            RecipientTaxNumber = company.TaxNumber;
            RecipientAddress = company.Address;
            RecipientLiablePerson = company.LiablePerson;
        }
    }
}
