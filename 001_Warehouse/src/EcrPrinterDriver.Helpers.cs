using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware.Obrarix.Tanzania;

/// <summary>
/// Small helpers of the receipt XML, the VAT rates and the Z report.
/// </summary>
internal sealed partial class EcrPrinterDriver
{
    /// <summary>
    /// Builds the item, payment and VAT total elements of a receipt's XML in the layout of the
    /// TRA virtual fiscal device service. Amounts are written with the driver's number format.
    /// </summary>
    private sealed class ReceiptXmlBuilder
    {
        public EcrPrinterDriver Driver { get; set; }

        /// <summary>The VAT of the receipt per TRA tax code.</summary>
        public SortedDictionary<string, double> VatAmountsByCode { get; set; }

        /// <summary>The net amount (without VAT) of the receipt per TRA tax code.</summary>
        public Dictionary<string, double> AmountsByCode { get; set; }

        /// <summary>
        /// The ITEM element of a sale line: code, name, quantity, tax code number and amount with
        /// VAT.
        /// </summary>
        public XElement BuildItemElement(SaleDetail detail)
        {
            return new XElement("ITEM",
                new XElement("ID", detail.ItemCode),
                new XElement("DESC", detail.ItemName),
                new XElement("QTY", detail.Quantity.ToString("0.###", Driver.numberFormat)),
                new XElement("TAXCODE", GetTaxCodeNumber(detail.VatGroupCode)),
                new XElement("AMT", detail.TotalPlusVAT.ToString("0.00", Driver.numberFormat)));
        }

        /// <summary>
        /// The PMTTYPE and PMTAMOUNT elements of the payments of one payment type.
        /// </summary>
        public IEnumerable<XElement> BuildPaymentElements(IGrouping<PaymentType, Payment> payments)
        {
            return new[]
            {
                new XElement ( "PMTTYPE", GetPaymentTypeName ( payments.Key?.BaseType ?? BasePaymentType.Cash ) ),
                new XElement ( "PMTAMOUNT", payments.Sum ( p => p.Amount ).ToString ( "0.00", Driver.numberFormat ) )
            };
        }

        /// <summary>
        /// The VATRATE, NETTAMOUNT and TAXAMOUNT elements of one tax code.
        /// </summary>
        public IEnumerable<XElement> BuildAmountElements(KeyValuePair<string, double> vatAmount)
        {
            double netAmount;
            AmountsByCode.TryGetValue(vatAmount.Key, out netAmount);

            return new[]
            {
                new XElement ( "VATRATE", vatAmount.Key ),
                new XElement ( "NETTAMOUNT", netAmount.ToString ( "0.00", Driver.numberFormat ) ),
                new XElement ( "TAXAMOUNT", vatAmount.Value.ToString ( "0.00", Driver.numberFormat ) )
            };
        }

        /// <summary>
        /// TRA numbers its tax codes A to E as 1 to 5; any other code counts as exempt (5).
        /// </summary>
        private static int GetTaxCodeNumber(string vatGroupCode)
        {
            switch (vatGroupCode?.Trim().ToUpperInvariant())
            {
                case "A":
                    return 1;
                case "B":
                    return 2;
                case "C":
                    return 3;
                case "D":
                    return 4;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// The TRA payment type of a kind of payment, as the Z report names them.
        /// </summary>
        private static string GetPaymentTypeName(BasePaymentType baseType)
        {
            switch (baseType)
            {
                case BasePaymentType.Cash:
                    return TanzaniaHardwareResources.PaymentTypeCash;
                case BasePaymentType.Cheque:
                    return TanzaniaHardwareResources.PaymentTypeCheque;
                case BasePaymentType.Credit:
                    return TanzaniaHardwareResources.PaymentTypeCredit;
                default:
                    return TanzaniaHardwareResources.PaymentTypeCard;
            }
        }
    }

    /// <summary>
    /// Gives the rate of a registered tax code, or 0 for every code when the taxpayer is not VAT
    /// registered.
    /// </summary>
    private sealed class ValueIncludeFilter
    {
        public bool includeValue;

        public double SelectIncludedValue(KeyValuePair<string, double> taxCode)
        {
            return includeValue ? taxCode.Value : 0;
        }
    }

    /// <summary>
    /// One tax line of a Z report: the VAT group id (sequence), the reported code (label), the
    /// rate and the turnover with VAT, net amount and VAT of the group's sale lines.
    /// </summary>
    private sealed class VatGroupRow
    {
        private long sequence;
        private string label;
        private double vatRate;
        private double total;
        private double netAmount;
        private double taxAmount;

        /// <summary>
        /// An empty row; it gets its id, code and rate through the setters.
        /// </summary>
        public VatGroupRow()
        {
        }

        /// <summary>
        /// The row of the sale lines of one VAT group, keyed by the group's id, with the group's
        /// code and rate.
        /// </summary>
        public VatGroupRow(IGrouping<long, SaleDetail> details)
        {
            sequence = details.Key;
            SaleDetail first = details.FirstOrDefault();
            label = first?.VatGroupCode;
            vatRate = first?.VatPercent ?? 0;
            total = Number.Round(details.Sum(d => d.TotalPlusVAT), 2);
            netAmount = Number.Round(details.Sum(d => d.TotalWithoutVAT), 2);
            taxAmount = Number.Round(details.Sum(d => d.TotalVAT), 2);
        }

        public long GetSequence()
        {
            return sequence;
        }

        public void SetSequence(long value)
        {
            sequence = value;
        }

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }

        public double GetVatRate()
        {
            return vatRate;
        }

        /// <summary>
        /// Sets the rate the row is reported at (the registration's rate of its code).
        /// </summary>
        public void SetSubtotal(double rate)
        {
            vatRate = rate;
        }

        /// <summary>The turnover of the group, with VAT.</summary>
        public double GetTotal()
        {
            return total;
        }

        /// <summary>The net amount of the group, without VAT.</summary>
        public double GetDiscountAmount()
        {
            return netAmount;
        }

        /// <summary>The VAT of the group.</summary>
        public double GetTaxAmount()
        {
            return taxAmount;
        }
    }

    /// <summary>
    /// Prints a Z report form on the customer order printer, when one is connected and can print
    /// forms.
    /// </summary>
    private sealed class ZReportPrintRequest
    {
        public ZReportDocument Form { get; set; }

        public void PrintForm(HardwareErrorResponse response)
        {
            if (response.RetryWithoutPrint)
                return;

            IConnectableDevice printer = BusinessDomain.DeviceManager.CustomerOrderPrinter;
            if (printer == null)
                return;

            // Form printing is offered by the ESC/POS receipt printer drivers (FiscalPrinterDriver3<T>),
            // whatever their connector type.
            var method = printer.GetType().GetMethod(nameof(FiscalPrinterDriver3<EmptyDeviceConnector>.TryPrintFormObject), new[] { typeof(DocumentBase) });
            if (method == null || method.ReturnType != typeof(bool))
                return;

            var tryPrintForm = (Func<DocumentBase, bool>)Delegate.CreateDelegate(typeof(Func<DocumentBase, bool>), printer, method);
            tryPrintForm(Form);
        }
    }
}
