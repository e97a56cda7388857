/*
 * Card payment receipt made only of free text lines. It prints without asking the user and is
 * named by its translated title.
 */
using System.Collections.Generic;
using System.Reflection;
using Warehouse.Business;
using Warehouse.Business.Documents;

namespace Warehouse.Payments.Receipts {
    internal class CardPaymentGenericReceipt
        : DocumentBase {
        public override string Name {
            get { return Translator.GetString(Translator.GetString("Card Payment Generic Receipt")); }
        }

        public override string FormName {
            get { return "CardPaymentGenericReceipt"; }
        }

        public override bool CanAskUserBeforePrint {
            get { return false; }
        }

        /// <summary>
        /// The list itself is readonly, but its contents can be filled. Clone is a member-wise
        /// copy, so a clone shares this same list instance with its source.
        /// </summary>
        private readonly List<string> freeText = new List<string>();
        [FormMemberMapping("FreeText")]
        [Obfuscation(Feature = "renaming")]
        public List<string> FreeText {
            get { return freeText; }
        }

        public override string DefaultFileFormat {
            // Gives, for example, Card Payment Generic Receipt-yyyyMMdd_HHmm when the translation
            // leaves the title unchanged.
            get { return string.Format("{0}-yyyyMMdd_HHmm", Name); }
        }

        public override object Clone() {
            return MemberwiseClone();
        }
    }
}
