/*
 * Holds the printable fields shared by the customer and merchant card receipts. Each property
 * carries a FormMemberMapping name, which is the name the receipt form uses for it. Values are
 * kept as strings and print as given. Only the date and time are computed, from the document's
 * inherited Date through BusinessDomain formatting.
 */
using System.Reflection;
using Warehouse.Business;
using Warehouse.Business.Documents;

namespace Warehouse.Payments.Receipts {
    internal abstract class CardPaymentReceiptBase
        : DocumentBase {
        [FormMemberMapping("SaleNumber")]
        [Obfuscation(Feature = "renaming")]
        public string SaleNumber { get; set; }

        [FormMemberMapping("MerchantName")]
        [Obfuscation(Feature = "renaming")]
        public string MerchantName { get; set; }

        [FormMemberMapping("MerchantAddress")]
        [Obfuscation(Feature = "renaming")]
        public string MerchantAddress { get; set; }

        [FormMemberMapping("MerchantCity")]
        [Obfuscation(Feature = "renaming")]
        public string MerchantCity { get; set; }

        [FormMemberMapping("MerchantPhone")]
        [Obfuscation(Feature = "renaming")]
        public string MerchantPhone { get; set; }

        /// <summary>
        /// Read-only. The form's Date and Time fields both derive from the inherited Date, so
        /// setting Date changes both.
        /// </summary>
        [FormMemberMapping("Date")]
        [Obfuscation(Feature = "renaming")]
        public string DateValue { get { return BusinessDomain.GetFormattedDate(Date); } }

        [FormMemberMapping("Time")]
        [Obfuscation(Feature = "renaming")]
        public string Time { get { return BusinessDomain.GetFormattedTime(Date); } }

        [FormMemberMapping("CardNumber")]
        [Obfuscation(Feature = "renaming")]
        public string CardNumber { get; set; }

        [FormMemberMapping("CardType")]
        [Obfuscation(Feature = "renaming")]
        public string CardType { get; set; }

        /// <summary>
        /// Text rather than a number, so the amount must be formatted before it is assigned.
        /// Nothing here converts the double held in CardPaymentInfo.
        /// </summary>
        [FormMemberMapping("Amount")]
        [Obfuscation(Feature = "renaming")]
        public string Amount { get; set; }

        [FormMemberMapping("AuthCode")]
        [Obfuscation(Feature = "renaming")]
        public string AuthCode { get; set; }

        [FormMemberMapping("TransactionId")]
        [Obfuscation(Feature = "renaming")]
        public string TransactionId { get; set; }

        [FormMemberMapping("EntryMode")]
        [Obfuscation(Feature = "renaming")]
        public string EntryMode { get; set; }

        [FormMemberMapping("LocationCode")]
        [Obfuscation(Feature = "renaming")]
        public string LocationCode { get; set; }

        [FormMemberMapping("ResponseCode")]
        [Obfuscation(Feature = "renaming")]
        public string ResponseCode { get; set; }

        [FormMemberMapping("ResponseMessage")]
        [Obfuscation(Feature = "renaming")]
        public string ResponseMessage { get; set; }

        [FormMemberMapping("ApplicationIdentifier")]
        [Obfuscation(Feature = "renaming")]
        public string ApplicationIdentifier { get; set; }

        [FormMemberMapping("ApplicationName")]
        [Obfuscation(Feature = "renaming")]
        public string ApplicationName { get; set; }

        [FormMemberMapping("Cryptogram")]
        [Obfuscation(Feature = "renaming")]
        public string Cryptogram { get; set; }

        [FormMemberMapping("PinVerifiedMessage")]
        [Obfuscation(Feature = "renaming")]
        public string PinVerifiedMessage { get; set; }

        /// <summary>
        /// Puts the translated Name before an unexpanded date pattern, for example Card Payment
        /// Merchant Receipt-yyyyMMdd_HHmm.
        /// </summary>
        public override string DefaultFileFormat {
            get { return string.Format("{0}-yyyyMMdd_HHmm", Name); }
        }

        /// <summary>
        /// Member-wise copy. This class's own fields are immutable strings, so reassigning a
        /// property on the clone leaves the source unchanged.
        /// </summary>
        public override object Clone() {
            return MemberwiseClone();
        }
    }
}
