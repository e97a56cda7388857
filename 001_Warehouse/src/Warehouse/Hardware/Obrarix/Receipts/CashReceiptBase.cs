/*
 * Holds the data for one printed cash receipt and exposes it as text for a receipt form, binding
 * each value by name through FormMemberMapping attributes. Callers set raw numbers (total,
 * original total, VAT, payments, fiscal values) and fill the readonly lists in place. The label
 * and value properties then derive their strings from those numbers on every read, and return
 * empty strings when a section such as subtotal, discount, total or modifications should be left
 * blank. The constructor builds a table of base payment type names that PaymentValues falls back
 * on. Clone makes a member-wise copy, so a clone shares every list with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Hardware.Obrarix.Receipts
{
    public abstract partial class CashReceiptBase : DocumentBase
    {
        /// <summary>
        /// Numeric form of the receipt number; DocumentNumber formats it on read and parses text
        /// back into it on write.
        /// </summary>
        private long documentNumberValue;
        private DateTime documentDate;
        /// <summary>
        /// Amount before any discount or markup. Several label and value properties compare it with
        /// total to decide whether a subtotal or discount line is printed at all.
        /// </summary>
        private double originalTotal;
        /// <summary>
        /// Final amount due. PaymentValues compares it with the sum of payments to work out change.
        /// </summary>
        private double total;
        private double totalVat;
        private string receiptId;
        private string dailyReceiptId;
        private string zReportId;
        private string deviceId;
        private string companyNumber;
        private string companyName;
        private string companyAddress;
        
        /// <summary>
        /// Formatted fiscal timestamp. The FiscalDateTimeValue setter rewrites it, but setting this
        /// string directly leaves fiscalDateTimeValue unchanged.
        /// </summary>
        private string fiscalDateTime;
        private DateTime fiscalDateTimeValue;
        private string fiscalNumber;
        private string lotteryNumber;
        private string wonPrize;
        private double fiscalTotalValue;
        private double fiscalChangeValue;
        private double customerBalanceValue;
        
        private string orderCode;
        private string customerName;
        private string customerIdType;
        private string customerId;
        private string customerTelephone;
        private string customerTaxNumber;
        private string receiptVerificationCode;
        private string receiptVerificationQRCode;
        /// <summary>
        /// Filled once by the constructor. PaymentValues uses it as the last fallback when it names
        /// a payment.
        /// </summary>
        private readonly Dictionary<BasePaymentType, string> basePaymentTypeName;
        /// <summary>
        /// Starts as an empty string rather than null, so the form gets blank text until a title is
        /// set.
        /// </summary>
        private string receiptTitle = string.Empty;
        private readonly List<string> headerDetails = new List<string>();
        private string receiptLabel = string.Empty;
        private readonly List<string> freeText = new List<string>();
        private readonly List<KeyValuePair<string, string>> freeKeyValueText = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Lines of the receipt. QttySum adds up their quantities.
        /// </summary>
        private readonly List<ReceiptDetail> details = new List<ReceiptDetail>();
        /// <summary>
        /// Changed lines. Whether this list is empty decides if ModificationsLabel prints a
        /// heading.
        /// </summary>
        private readonly List<ReceiptDetail> modifiedDetails = new List<ReceiptDetail>();
        /// <summary>
        /// Protected so derived receipts can fill it. Each entry pairs a VAT group with its amount,
        /// and VatBreakdownValues formats them.
        /// </summary>
        protected readonly List<KeyValuePair<VATGroup, double>> vatBreakdown = new List<KeyValuePair<VATGroup, double>>();
        /// <summary>
        /// Protected so derived receipts can add payments. TotalPaid and Change sum this list on
        /// every read.
        /// </summary>
        protected readonly List<KeyValuePair<PaymentType, double>> payments = new List<KeyValuePair<PaymentType, double>>();
        private readonly List<string> footerDetails = new List<string>();

        public CashReceiptBase()
        {
            // Casts each pair key to BasePaymentType. ToDictionary throws if two pairs map to the
            // same key, so the source pairs must have distinct base types.
            basePaymentTypeName = PaymentType.GetAllBaseTypePairsWithAdvance().ToDictionary(td => (BasePaymentType)td.Key, td => td.Value);
        }
        
        [FormMemberMapping("ReceiptTitle")]
        public string ReceiptTitle
        {
            get
            {
                return receiptTitle;
            }
            set
            {
                receiptTitle = value;
            }
        }
        
        /// <summary>
        /// There is no setter: callers add header lines to the returned list, which the form then
        /// prints.
        /// </summary>
        [FormMemberMapping("HeaderDetails")]
        public List<string> HeaderDetails
        {
            get
            {
                return headerDetails;
            }
        }
        
        [FormMemberMapping("ReceiptLabel")]
        public string ReceiptLabel
        {
            get
            {
                return receiptLabel;
            }
            set
            {
                receiptLabel = value;
            }
        }
        
        /// <summary>
        /// Static and translated on every read, so it follows the current language.
        /// </summary>
        [FormMemberMapping("DocumentLabel")]
        public static string DocumentLabel => Translator.GetString("Receipt");
        public long DocumentNumberValue
        {
            get
            {
                return documentNumberValue;
            }
            set
            {
                documentNumberValue = value;
            }
        }
        
        [FormMemberMapping("DocumentNumber")]
        public string DocumentNumber
        {
            get
            {
                // Formatting goes through the shared operation-number formatter, so the receipt
                // number looks the same as other operation numbers.
                return Operation.GetFormattedOperationNumber(documentNumberValue);
            }
            set
            {
                // long.Parse throws on null, on non-numeric text and on values outside the long
                // range. The text must therefore be a plain integer.
                documentNumberValue = long.Parse(value);
            }
        }
        
        /// <summary>
        /// Builds the default file name by adding a fixed placeholder suffix to the document Name.
        /// </summary>
        public override string DefaultFileFormat => Name + "_%O_%D";
        public DateTime DocumentDate
        {
            get
            {
                return documentDate;
            }
            set
            {
                documentDate = value;
            }
        }
        
        /// <summary>
        /// Shares documentDate with DocumentDate, so setting either one changes both.
        /// </summary>
        public override DateTime Date
        {
            get
            {
                return documentDate;
            }
            set
            {
                documentDate = value;
            }
        }
        
        [FormMemberMapping("DateValue")]
        public string DateValue
        {
            get
            {
                // DateValue and TimeValue format the same documentDate. TimeValue is virtual so a
                // derived receipt can print the time differently.
                return BusinessDomain.GetFormattedDate(documentDate);
            }
        }
        
        [FormMemberMapping("TimeValue")]
        public virtual string TimeValue
        {
            get
            {
                return BusinessDomain.GetFormattedTime(documentDate);
            }
        }
        
        [FormMemberMapping("FreeText")]
        public List<string> FreeText
        {
            get
            {
                return freeText;
            }
        }
        
        [FormMemberMapping("FreeKeyValueText")]
        public List<KeyValuePair<string, string>> FreeKeyValueText
        {
            get
            {
                return freeKeyValueText;
            }
        }
        
        [FormMemberMapping("Details")]
        public List<ReceiptDetail> Details
        {
            get
            {
                return details;
            }
        }
        
        [FormMemberMapping("qttySum")]
        public string QttySum
        {
            get
            {
                // Adds up QuantityObject over all details and formats the result. An empty list
                // yields zero.
                return Quantity.ToString(details?.Sum(d => d.QuantityObject) ?? 0);
            }
        }
        
        [FormMemberMapping("ModificationsLabel")]
        public string ModificationsLabel
        {
            get
            {
                // With no modified lines the heading stays blank, so the form prints no empty
                // modifications section.
                if (modifiedDetails.Count <= 0)
                {
                    return string.Empty;
                }
                
                return Translator.GetString("Modifications");
            }
        }
        
        [FormMemberMapping("ModifiedDetails")]
        public List<ReceiptDetail> ModifiedDetails
        {
            get
            {
                return modifiedDetails;
            }
        }
        public double OriginalTotal
        {
            get
            {
                return originalTotal;
            }
            set
            {
                originalTotal = value;
            }
        }
        
        [FormMemberMapping("SubTotalLabel")]
        public string SubTotalLabel
        {
            get
            {
                // Subtotal is hidden when the total is not positive, or when it equals the
                // original total because nothing was discounted. For example, original 100 and
                // total 90 shows "Subtotal" with 100.
                if (total <= 0 || Number.IsEqualTo(originalTotal, total))
                {
                    return string.Empty;
                }
                
                return Translator.GetString("Subtotal");
            }
        }
        
        [FormMemberMapping("SubTotalValue")]
        public string SubTotalValue
        {
            get
            {
                // Uses the same condition as SubTotalLabel, so the label and the value always
                // appear or disappear together.
                if (total <= 0 || Number.IsEqualTo(originalTotal, total))
                {
                    return string.Empty;
                }
                
                return Currency.ToString(originalTotal);
            }
        }
        
        [FormMemberMapping("TotalDiscountLabel")]
        public string TotalDiscountLabel
        {
            get
            {
                // Chooses the wording from the sign of the change. Total 90 against original 100
                // gives "Discount"; total 110 gives "Margin". Equal amounts print nothing.
                if (Number.IsEqualTo(originalTotal, total))
                {
                    return string.Empty;
                }
                
                return total <= originalTotal ? Translator.GetString("Discount") : Translator.GetString("Margin");
            }
        }
        
        [FormMemberMapping("TotalDiscountPercent")]
        public string TotalDiscountPercent
        {
            get
            {
                if (Number.IsEqualTo(originalTotal, total))
                {
                    return string.Empty;
                }
                
                // The difference is taken as a share of the original total and then negated, so a
                // discount prints as positive. Original 100 and total 90: diff -10, percent -10,
                // printed 10. A zero original total gives 0 instead of dividing by zero.
                var totalDiff = total - originalTotal;
                var totalDiscount = Number.IsZero(originalTotal) ? 0 : (totalDiff * 100 / originalTotal);
                return Percent.ToString(-totalDiscount);
            }
        }
        
        [FormMemberMapping("TotalDiscountValue")]
        public string TotalDiscountValue
        {
            get
            {
                // Signed difference: original 100 and total 90 prints -10, and a markup prints as
                // positive.
                if (!Number.IsEqualTo(originalTotal, total))
                {
                    return Currency.ToString(total - originalTotal);
                }
                
                return string.Empty;
            }
        }
        
        [FormMemberMapping("TotalDiscountNegativeValue")]
        public string TotalDiscountNegativeValue
        {
            get
            {
                if (!Number.IsEqualTo(originalTotal, total))
                {
                    // Opposite sign of TotalDiscountValue: original 100 and total 90 prints 10,
                    // for forms that show the discount as a positive amount.
                    return Currency.ToString(originalTotal - total);
                }
                
                return string.Empty;
            }
        }
        public double Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
            }
        }
        
        [FormMemberMapping("TotalLabel")]
        public string TotalLabel
        {
            get
            {
                // A zero or negative total leaves the total label blank. TotalValue uses the same
                // test, so the two always match.
                if (total <= 0)
                {
                    return string.Empty;
                }
                
                return Translator.GetString("Total");
            }
        }
        
        [FormMemberMapping("TotalValue")]
        public string TotalValue
        {
            get
            {
                if (total <= 0)
                {
                    return string.Empty;
                }
                
                return Currency.ToString(total);
            }
        }
        public double TotalVat
        {
            get
            {
                return totalVat;
            }
            set
            {
                totalVat = value;
            }
        }
        
        [FormMemberMapping("TotalVATLabel")]
        public string TotalVATLabel => Translator.GetString("TotalVatLabel");
        
        /// <summary>
        /// Unlike TotalValue, the VAT lines have no zero test and always print an amount.
        /// </summary>
        [FormMemberMapping("TotalVATValue")]
        public string TotalVATValue => Currency.ToString(totalVat);
        
        [FormMemberMapping("TotalNetAmountLabel")]
        public string TotalBeforeVATLabel => Translator.GetString("TotalNetLabel");
        
        /// <summary>
        /// Net amount is the total minus the VAT total. For example, total 120 and VAT 20 prints
        /// 100.
        /// </summary>
        [FormMemberMapping("TotalNetAmountValue")]
        public string TotalBeforeVATValue => Currency.ToString(total - totalVat);
        public List<KeyValuePair<VATGroup, double>> VatBreakdown
        {
            get
            {
                return vatBreakdown;
            }
        }
        
        [FormMemberMapping("VatBreakdownValues")]
        public virtual List<KeyValuePair<string, string>> VatBreakdownValues
        {
            get
            {
                // Each row key joins the VAT group name and its formatted rate with an underscore,
                // and the row value is the formatted amount.
                var values = new List<KeyValuePair<string, string>>();
                double sum = 0;
                foreach (var vat in vatBreakdown)
                {
                    values.Add(new KeyValuePair<string, string>(vat.Key.Name + "_" + Percent.ToString(vat.Key.VatValue), Currency.ToString(vat.Value)));
                    sum = sum + vat.Value;
                }
                
                // A summed Total row is added only when there is more than one VAT group. Two
                // groups of 10 and 5 add a row of 15; a single group adds none.
                if (vatBreakdown.Count > 1)
                {
                    values.Add(new KeyValuePair<string, string>(Translator.GetString("Total"), Currency.ToString(sum)));
                }
                return values;
            }
        }
        public List<KeyValuePair<PaymentType, double>> Payments
        {
            get
            {
                return payments;
            }
        }
        
        [FormMemberMapping("PaymentValues")]
        public virtual List<KeyValuePair<string, string>> PaymentValues
        {
            get
            {
                // The name is chosen in order. Advance payments get a fixed translated name.
                // Otherwise a positive Id is looked up in the payment type cache. Otherwise the
                // base type name from the constructor's table is used.
                var values = payments.Select(p => {
                    var name = p.Key.BaseType == BasePaymentType.Advance ? Translator.GetString("RetailAdvanceTotal") : null;
                    if (name is null && p.Key.Id > 0)
                    {
                        var paymentType = PaymentType.Cache.GetById(p.Key.Id);
                        if (paymentType != null)
                        {
                            name = paymentType.Name;
                        }
                    }
                    
                    if (name is null)
                    {
                        // The dictionary indexer throws KeyNotFoundException if the base type was
                        // not in the table built by the constructor.
                        name = basePaymentTypeName[p.Key.BaseType];
                    }
                    
                    return new KeyValuePair<string, string>(name, Currency.ToString(p.Value));
                }).ToList();
                // Adds a change row only when payments differ from the total. Paid 50 on a total
                // of 42 gives "Change" 8. Paid 40 gives -2, which prints as "StornoChange" 2 after
                // the sign is flipped.
                if (!Number.IsZero(Change))
                {
                    values.Add(Change > 0 ? new KeyValuePair<string, string>(Translator.GetString("Change"), Currency.ToString(Change)) : new KeyValuePair<string, string>(Translator.GetString("StornoChange"), Currency.ToString(-Change)));
                }
                
                return values;
            }
        }
        public double TotalPaid
        {
            get
            {
                // Computed from the payments list on every read, so it always reflects payments
                // added after construction.
                return payments.Sum(p => p.Value);
            }
        }
        /// <summary>
        /// Positive when the customer paid more than the total, and negative when they paid less.
        /// </summary>
        public double Change => TotalPaid - Total;
        
        [FormMemberMapping("FooterDetails")]
        public List<string> FooterDetails => footerDetails;
        
        [FormMemberMapping("ReceiptId")]
        public string ReceiptId
        {
            get
            {
                return receiptId;
            }
            set
            {
                receiptId = value;
            }
        }
        
        [FormMemberMapping("DailyReceiptId")]
        public string DailyReceiptId
        {
            get
            {
                return dailyReceiptId;
            }
            set
            {
                dailyReceiptId = value;
            }
        }
        
        [FormMemberMapping("ZReportId")]
        public string ZReportId
        {
            get
            {
                return zReportId;
            }
            set
            {
                zReportId = value;
            }
        }
        
        [FormMemberMapping("DeviceId")]
        public string DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
            }
        }
        
        [FormMemberMapping("CompanyNumber")]
        public string CompanyNumber
        {
            get
            {
                return companyNumber;
            }
            set
            {
                companyNumber = value;
            }
        }
        
        [FormMemberMapping("CompanyName")]
        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }
        
        [FormMemberMapping("CompanyAddress")]
        public string CompanyAddress
        {
            get
            {
                return companyAddress;
            }
            set
            {
                companyAddress = value;
            }
        }
        
        [FormMemberMapping("FiscalDateTime")]
        public string FiscalDateTime
        {
            get
            {
                return fiscalDateTime;
            }
            set
            {
                fiscalDateTime = value;
            }
        }
        /// <summary>
        /// Setting this also rewrites FiscalDateTime with the formatted value, which keeps the two
        /// in step when this setter is used.
        /// </summary>
        public DateTime FiscalDateTimeValue
        {
            get
            {
                return fiscalDateTimeValue;
            }
            set
            {
                fiscalDateTimeValue = value;
                FiscalDateTime = BusinessDomain.GetFormattedDateTime(value);
            }
        }
        
        [FormMemberMapping("FiscalNumber")]
        public string FiscalNumber
        {
            get
            {
                return fiscalNumber;
            }
            set
            {
                fiscalNumber = value;
            }
        }
        
        [FormMemberMapping("LotteryNumber")]
        public string LotteryNumber
        {
            get
            {
                return lotteryNumber;
            }
            set
            {
                lotteryNumber = value;
            }
        }
        
        [FormMemberMapping("WonPrize")]
        public string WonPrize
        {
            get
            {
                return wonPrize;
            }
            set
            {
                wonPrize = value;
            }
        }
        public double FiscalTotalValue
        {
            get
            {
                return fiscalTotalValue;
            }
            set
            {
                fiscalTotalValue = value;
            }
        }
        
        [FormMemberMapping("FiscalTotal")]
        public string FiscalTotal
        {
            get
            {
                // FiscalTotal and FiscalChange format their stored doubles on every read. They are
                // separate from Total and Change, which are derived from payments.
                return Currency.ToString(FiscalTotalValue);
            }
        }
        public double FiscalChangeValue
        {
            get
            {
                return fiscalChangeValue;
            }
            set
            {
                fiscalChangeValue = value;
            }
        }
        
        [FormMemberMapping("FiscalChange")]
        public string FiscalChange
        {
            get
            {
                return Currency.ToString(FiscalChangeValue);
            }
        }
        public double CustomerBalanceValue
        {
            get
            {
                return customerBalanceValue;
            }
            set
            {
                customerBalanceValue = value;
            }
        }
        
        [FormMemberMapping("CustomerBalance")]
        public string CustomerBalance
        {
            get
            {
                // Formats the balance in the currency set for partner balances, converting from
                // the base currency with an unknown price type.
                return Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(CustomerBalanceValue, PriceType.Unknown);
            }
        }
        
        [FormMemberMapping("OrderCode")]
        public string OrderCode
        {
            get
            {
                return orderCode;
            }
            set
            {
                orderCode = value;
            }
        }
        
        [FormMemberMapping("CustomerName")]
        public string CustomerName
        {
            get
            {
                return customerName;
            }
            set
            {
                customerName = value;
            }
        }
        
        [FormMemberMapping("CustomerIdType")]
        public string CustomerIdType
        {
            get
            {
                return customerIdType;
            }
            set
            {
                customerIdType = value;
            }
        }
        
        [FormMemberMapping("CustomerId")]
        public string CustomerId
        {
            get
            {
                return customerId;
            }
            set
            {
                customerId = value;
            }
        }
        
        [FormMemberMapping("CustomerTelephone")]
        public string CustomerTelephone
        {
            get
            {
                return customerTelephone;
            }
            set
            {
                customerTelephone = value;
            }
        }
        
        [FormMemberMapping("CustomerTaxNumber")]
        public string CustomerTaxNumber
        {
            get
            {
                return customerTaxNumber;
            }
            set
            {
                customerTaxNumber = value;
            }
        }
        
        [FormMemberMapping("ReceiptVerificationCode")]
        public string ReceiptVerificationCode
        {
            get
            {
                return receiptVerificationCode;
            }
            set
            {
                receiptVerificationCode = value;
            }
        }
        
        [FormMemberMapping("ReceiptVerificationQRCode")]
        public string ReceiptVerificationQRCode
        {
            get
            {
                return receiptVerificationQRCode;
            }
            set
            {
                receiptVerificationQRCode = value;
            }
        }
        
        public override object Clone()
        {
            // MemberwiseClone copies fields one by one. The lists, including details, payments and
            // vatBreakdown, are shared with the copy, so adding to one receipt's list changes the
            // other's.
            return base.MemberwiseClone();
        }
    }
}
