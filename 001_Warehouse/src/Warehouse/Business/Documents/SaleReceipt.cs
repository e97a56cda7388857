/*
 * Builds the printable receipt for a sale. The constructor copies invoice, partner, supplier and
 * location data from the sale. It splits the sale total into net, VAT and gross according to the
 * VAT-included setting, and turns the detail lines into receipt details with summed quantity and
 * discount. The source order number is read from the sale's properties and exposed to the form
 * through a mapped property.
 */
using System.Linq;
using System.Globalization;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Documents
{
    public class SaleReceipt : Receipt
    {
        #region Constructors
        public SaleReceipt()
        {
            this.ReceiptSubTitle = Translator.GetString("Sales Ticket");
        }
        public SaleReceipt(Operations.Sale sale)
            : this()
        {
            // Invoice date and number are filled only when an issued invoice exists for this sale;
            // otherwise they keep their defaults.
            var invoice = Invoice.GetIssuedForOperation(sale.Id, sale.OperationType);
            if (invoice != null)
            {
                this.InvoiceDate = invoice.DateString;
                this.InvoiceNumber = invoice.NumberString;
            }
            this.FillGeneralProperties(sale);
            this.FillRecipient(sale.PartnerId);
            this.FillSupplier();
            this.Location = sale.Location2;
            var vat = sale.VAT;
            // With VAT included, the sale total is gross, so VAT is taken out: total 120 and VAT
            // 20 give Total 100 and TotalPlusVat 120. Otherwise total 100 and VAT 20 give
            // TotalPlusVat 120.
            if (BusinessDomain.AppConfiguration.VATIncluded)
            {
                this.Total = sale.Total - vat;
                this.Vat = vat;
                this.TotalPlusVat = sale.Total;
            }
            else
            {
                this.Total = sale.Total;
                this.Vat = vat;
                this.TotalPlusVat = sale.Total + vat;
            }
            this.LoadReceiptDetails(sale.Details.Select(d => new ReceiptDetail(d)));
            this.TotalQuantity = Quantity.ToString(sale.Details.Sum(d => d.Quantity));
            this.TotalDiscount = sale.Details.Sum(d => d.DiscountValue);
            // A missing property or a null IntValue yields an empty string, and invariant culture
            // keeps the number free of locale formatting.
            this.SourceOrderNumber = sale.Properties.FirstOrDefault(p =>
                p.Key == SourceOrderNumberProperty)?.IntValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
        }
        #endregion Constructors

        #region Overridden
        public override string Name
        {
            get { return Translator.GetString("Sale"); }
        }

        public override string FormName
        {
            get { return "SalesReceipt"; }
        }
        #endregion Overridden
        #region Properties
        private string m_SourceOrderNumber;
        [FormMemberMapping("sourceOrderNumber")]
        public string SourceOrderNumber
        {
            get { return this.m_SourceOrderNumber; }
            set { this.m_SourceOrderNumber = value; }
        }
        #endregion Properties
    }
}
