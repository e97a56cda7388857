/*
 * Plain data holder for one card transaction: identifiers, card and approval details, terminal
 * response fields and chip application data, all as settable properties with no logic.
 */
using System;
using Warehouse.Business;

namespace Warehouse.Payments {
    internal class CardPaymentInfo {
        /// <summary>
        /// Nullable, so a missing transaction time stays distinct from a real one.
        /// </summary>
        public DateTime? TransactionDateTime { get; set; }
        public string TransactionId { get; set; }
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string AuthCode { get; set; }
        public string EntryMode { get; set; }
        public string SaleNumber { get; set; }
        /// <summary>
        /// A double here, while the receipt classes carry Amount as preformatted text.
        /// </summary>
        public double Amount { get; set; }
        public string ApprovalStatus { get; set; }
        public string ResponseToken { get; set; }
        public string LocationCode { get; set; }
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public string ApplicationIdentifier { get; set; }
        public string ApplicationName { get; set; }
        public string Cryptogram { get; set; }
        public string PinVerifiedMessage { get; set; }
    }
}
