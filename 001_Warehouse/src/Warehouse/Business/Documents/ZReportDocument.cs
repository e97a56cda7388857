/*
 * Holds the data of one Z-report as a printable document. This covers the registered business
 * header, report counters, sales totals, per-tax and per-payment breakdowns and the receipt time
 * range, almost all kept as preformatted strings. A caller builds it either empty or from a
 * registration response, which fills only the business header, then sets every other value through
 * the property setters and SetDate. Each public data property carries a FormMemberMapping under
 * its own name, and the overridden Name, DefaultFileFormat and FormName members tie the object to
 * the "zReport" form. The three date properties are recomputed on every read from the one stored
 * DateTime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Warehouse.Business;
using Warehouse.Business.Documents;

namespace Warehouse.Business.Documents
{
    #region ZReportDocument
    /// <summary>
    /// Adds no behaviour beyond storing strings, formatting the date and the DocumentBase
    /// overrides, so any checking or arithmetic on the totals must happen before the values are
    /// assigned.
    /// </summary>
    internal sealed class ZReportDocument : DocumentBase
    {
        #region <<Declarations>>
        /// <summary>
        /// Backing value for DateValue, TimeValue and FiscalDateTime. Within this class it changes
        /// only through SetDate, and until then it stays default(DateTime), midnight on 1 January
        /// of year 1, so the formatted properties would print that date.
        /// </summary>
        DateTime date;
        string company;
        string address;
        string city;
        string tin;
        string telephone;
        string vrn;
        string taxOffice;
        string regId;
        string zNumber;
        string previousZReportExecution;
        string serial;
        string registrationDate;
        string uin;
        string dailyTotalAmount;
        string gross;
        string corrections;
        string discounts;
        string surcharges;
        string ticketsVoid;
        string ticketsVoidTotal;
        string ticketsFiscal;
        string ticketsNonFiscal;
        /// <summary>
        /// Starts as an empty list, so a report with no tax rows still has something to enumerate;
        /// the TaxDetails setter can replace it with any list, including null.
        /// </summary>
        List<TaxDetail> taxDetails = new List<TaxDetail>();
        string taxTotalTurnover;
        string taxTotalNet;
        string taxTotalVat;
        string taxTotalExemptTurnover;
        /// <summary>
        /// Same rule as taxDetails: empty by default and replaceable through PaymentDetails.
        /// </summary>
        List<PaymentFormData> paymentDetails = new List<PaymentFormData>();
        string certSerial;
        string firstReceiptDateTime;
        string lastReceiptDateTime;
        /// <summary>
        /// Groups A to C each keep gross, net and tax, while D and E keep a gross value only.
        /// </summary>
        string totalGrossA;
        string totalNetA;
        string totalTaxA;
        string totalGrossB;
        string totalNetB;
        string totalTaxB;
        string totalGrossC;
        string totalNetC;
        string totalTaxC;
        string totalGrossD;
        string totalGrossE;
        #endregion

        #region <<Constructors>>
        /// <summary>
        /// Chains to the registration constructor with null, so the object starts with every string
        /// null, both lists empty and the date at its default.
        /// </summary>
        public ZReportDocument()
            : this(null)
        {
        }

        /// <summary>
        /// Copies only the business header from the registration; ZNumber, all totals, the lists
        /// and the date are left for the caller to fill after construction.
        /// </summary>
        public ZReportDocument(Hardware.Obrarix.Tanzania.RegistrationResponse registration)
        {
            // A null registration is allowed and skips the copy, which is what the parameterless
            // constructor relies on.
            if (registration != null)
            {
                this.Company = registration.Name;
                this.Address = registration.Address;
                this.City = registration.City;
                this.TIN = registration.TIN;
                // The registration's Mobile value is the one exposed and printed as Telephone.
                this.Telephone = registration.Mobile;
                this.VRN = registration.VRN;
                this.TaxOffice = registration.TaxOffice;
                this.RegId = registration.RegId;
                this.Serial = registration.Serial;
                this.UIN = registration.UIN;
            }
        }
        #endregion

        #region <<Public Properties>>
        /// <summary>
        /// Read-only and recomputed on each access from the stored date by
        /// BusinessDomain.GetFormattedDate, so it reflects the date at the moment of reading rather
        /// than a value captured earlier.
        /// </summary>
        [FormMemberMapping("DateValue", FormMemberType.Default)]
        public string DateValue
        {
            get
            {
                return BusinessDomain.GetFormattedDate(this.GetDate());
            }
        }
        [FormMemberMapping("TimeValue", FormMemberType.Default)]
        public string TimeValue
        {
            get
            {
                // HH gives a 24-hour clock with no seconds, so a date set to 14:05:59 prints as
                // 14:05; in a .NET custom format the ':' is the current culture's time separator.
                return this.GetDate().ToString("HH:mm");
            }
        }
        [FormMemberMapping("FiscalDateTime", FormMemberType.Default)]
        public string FiscalDateTime
        {
            get
            {
                // Uses the same stored date as DateValue and TimeValue, formatted in one step by
                // BusinessDomain.GetFormattedDateTime.
                return BusinessDomain.GetFormattedDateTime(this.GetDate());
            }
        }
        /// <summary>
        /// The raw DateTime is exposed through a method pair with no FormMemberMapping; only the
        /// three formatted strings above carry one.
        /// </summary>
        public DateTime GetDate()
        {
            return this.date;
        }
        /// <summary>
        /// Setting the date changes all three formatted properties at once, since none of them
        /// caches its result.
        /// </summary>
        public void SetDate(DateTime value)
        {
            this.date = value;
        }

        [FormMemberMapping("Company", FormMemberType.Default)]
        public string Company
        {
            get { return company; }
            set { company = value; }
        }
        [FormMemberMapping("Address", FormMemberType.Default)]
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        [FormMemberMapping("City", FormMemberType.Default)]
        public string City
        {
            get { return city; }
            set { city = value; }
        }
        [FormMemberMapping("TIN", FormMemberType.Default)]
        public string TIN
        {
            get { return tin; }
            set { tin = value; }
        }
        [FormMemberMapping("Telephone", FormMemberType.Default)]
        public string Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }
        [FormMemberMapping("VRN", FormMemberType.Default)]
        public string VRN
        {
            get { return vrn; }
            set { vrn = value; }
        }
        [FormMemberMapping("TaxOffice", FormMemberType.Default)]
        public string TaxOffice
        {
            get { return taxOffice; }
            set { taxOffice = value; }
        }
        [FormMemberMapping("RegId", FormMemberType.Default)]
        public string RegId
        {
            get { return regId; }
            set { regId = value; }
        }
        [FormMemberMapping("ZNumber", FormMemberType.Default)]
        public string ZNumber
        {
            get { return zNumber; }
            set { zNumber = value; }
        }
        [FormMemberMapping("PreviousZReportExecution", FormMemberType.Default)]
        public string PreviousZReportExecution
        {
            get { return previousZReportExecution; }
            set { previousZReportExecution = value; }
        }
        [FormMemberMapping("Serial", FormMemberType.Default)]
        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }
        [FormMemberMapping("RegistrationDate", FormMemberType.Default)]
        public string RegistrationDate
        {
            get { return registrationDate; }
            set { registrationDate = value; }
        }
        [FormMemberMapping("UIN", FormMemberType.Default)]
        public string UIN
        {
            get { return uin; }
            set { uin = value; }
        }
        [FormMemberMapping("DailyTotalAmount", FormMemberType.Default)]
        public string DailyTotalAmount
        {
            get { return dailyTotalAmount; }
            set { dailyTotalAmount = value; }
        }
        [FormMemberMapping("Gross", FormMemberType.Default)]
        public string Gross
        {
            get { return gross; }
            set { gross = value; }
        }
        [FormMemberMapping("Corrections", FormMemberType.Default)]
        public string Corrections
        {
            get { return corrections; }
            set { corrections = value; }
        }
        [FormMemberMapping("Discounts", FormMemberType.Default)]
        public string Discounts
        {
            get { return discounts; }
            set { discounts = value; }
        }
        [FormMemberMapping("Surcharges", FormMemberType.Default)]
        public string Surcharges
        {
            get { return surcharges; }
            set { surcharges = value; }
        }
        [FormMemberMapping("TicketsVoid", FormMemberType.Default)]
        public string TicketsVoid
        {
            get { return ticketsVoid; }
            set { ticketsVoid = value; }
        }
        [FormMemberMapping("TicketsVoidTotal", FormMemberType.Default)]
        public string TicketsVoidTotal
        {
            get { return ticketsVoidTotal; }
            set { ticketsVoidTotal = value; }
        }
        [FormMemberMapping("TicketsFiscal", FormMemberType.Default)]
        public string TicketsFiscal
        {
            get { return ticketsFiscal; }
            set { ticketsFiscal = value; }
        }
        [FormMemberMapping("TicketsNonFiscal", FormMemberType.Default)]
        public string TicketsNonFiscal
        {
            get { return ticketsNonFiscal; }
            set { ticketsNonFiscal = value; }
        }
        /// <summary>
        /// The setter stores the given list reference without copying it, so later changes the
        /// caller makes to that list show up in this document.
        /// </summary>
        [FormMemberMapping("TaxDetails", FormMemberType.Default)]
        public List<TaxDetail> TaxDetails
        {
            get { return taxDetails; }
            set { taxDetails = value; }
        }
        [FormMemberMapping("TaxTotalTurnover", FormMemberType.Default)]
        public string TaxTotalTurnover
        {
            get { return taxTotalTurnover; }
            set { taxTotalTurnover = value; }
        }
        [FormMemberMapping("TaxTotalNet", FormMemberType.Default)]
        public string TaxTotalNet
        {
            get { return taxTotalNet; }
            set { taxTotalNet = value; }
        }
        [FormMemberMapping("TaxTotalVat", FormMemberType.Default)]
        public string TaxTotalVat
        {
            get { return taxTotalVat; }
            set { taxTotalVat = value; }
        }
        [FormMemberMapping("TaxTotalExemptTurnover", FormMemberType.Default)]
        public string TaxTotalExemptTurnover
        {
            get { return taxTotalExemptTurnover; }
            set { taxTotalExemptTurnover = value; }
        }
        /// <summary>
        /// Works like TaxDetails: the list reference is kept exactly as given.
        /// </summary>
        [FormMemberMapping("PaymentDetails", FormMemberType.Default)]
        public List<PaymentFormData> PaymentDetails
        {
            get { return paymentDetails; }
            set { paymentDetails = value; }
        }
        [FormMemberMapping("CertSerial", FormMemberType.Default)]
        public string CertSerial
        {
            get { return certSerial; }
            set { certSerial = value; }
        }
        [FormMemberMapping("FirstReceiptDateTime", FormMemberType.Default)]
        public string FirstReceiptDateTime
        {
            get { return firstReceiptDateTime; }
            set { firstReceiptDateTime = value; }
        }
        [FormMemberMapping("LastReceiptDateTime", FormMemberType.Default)]
        public string LastReceiptDateTime
        {
            get { return lastReceiptDateTime; }
            set { lastReceiptDateTime = value; }
        }
        /// <summary>
        /// Each amount from here down is a string stored as-is, so rounding and number formatting
        /// must be done by the code that fills the report.
        /// </summary>
        [FormMemberMapping("TotalGrossA", FormMemberType.Default)]
        public string TotalGrossA
        {
            get { return totalGrossA; }
            set { totalGrossA = value; }
        }
        [FormMemberMapping("TotalNetA", FormMemberType.Default)]
        public string TotalNetA
        {
            get { return totalNetA; }
            set { totalNetA = value; }
        }
        [FormMemberMapping("TotalTaxA", FormMemberType.Default)]
        public string TotalTaxA
        {
            get { return totalTaxA; }
            set { totalTaxA = value; }
        }
        [FormMemberMapping("TotalGrossB", FormMemberType.Default)]
        public string TotalGrossB
        {
            get { return totalGrossB; }
            set { totalGrossB = value; }
        }
        [FormMemberMapping("TotalNetB", FormMemberType.Default)]
        public string TotalNetB
        {
            get { return totalNetB; }
            set { totalNetB = value; }
        }
        [FormMemberMapping("TotalTaxB", FormMemberType.Default)]
        public string TotalTaxB
        {
            get { return totalTaxB; }
            set { totalTaxB = value; }
        }
        [FormMemberMapping("TotalGrossC", FormMemberType.Default)]
        public string TotalGrossC
        {
            get { return totalGrossC; }
            set { totalGrossC = value; }
        }
        [FormMemberMapping("TotalNetC", FormMemberType.Default)]
        public string TotalNetC
        {
            get { return totalNetC; }
            set { totalNetC = value; }
        }
        [FormMemberMapping("TotalTaxC", FormMemberType.Default)]
        public string TotalTaxC
        {
            get { return totalTaxC; }
            set { totalTaxC = value; }
        }
        /// <summary>
        /// From group D onward only gross totals exist; there are no net or tax properties for D or
        /// E.
        /// </summary>
        [FormMemberMapping("TotalGrossD", FormMemberType.Default)]
        public string TotalGrossD
        {
            get { return totalGrossD; }
            set { totalGrossD = value; }
        }
        [FormMemberMapping("TotalGrossE", FormMemberType.Default)]
        public string TotalGrossE
        {
            get { return totalGrossE; }
            set { totalGrossE = value; }
        }
        #endregion

        #region <<Public Members>>
        /// <summary>
        /// The display name comes from Translator.GetString on every read rather than being stored.
        /// </summary>
        public override string Name
        {
            get
            {
                return Translator.GetString("Z-Report", null);
            }
        }
        /// <summary>
        /// Built from the translated Name, so the suggested file name follows it; for example, if
        /// Name returns "Z-Report", the result is "Z-Report.txt".
        /// </summary>
        public override string DefaultFileFormat
        {
            get
            {
                return this.Name + ".txt";
            }
        }
        /// <summary>
        /// A fixed literal that, unlike Name, is not passed through Translator.
        /// </summary>
        public override string FormName
        {
            get
            {
                return "zReport";
            }
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy. The strings and the date are copied over, but the
        /// clone shares the same TaxDetails and PaymentDetails list objects, so adding a row to one
        /// document's list also adds it to the other's.
        /// </summary>
        public override object Clone()
        {
            return base.MemberwiseClone();
        }
        #endregion
    }
    #endregion
}
