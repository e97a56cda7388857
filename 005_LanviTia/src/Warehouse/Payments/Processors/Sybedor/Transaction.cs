/*
 * Reads one payment terminal transaction from an array of decoded Tlv elements and turns its
 * fields into enum values, amounts and printable strings. Each getter looks its tag up with
 * Tlv.FindLastTag, so a repeated tag yields its last occurrence, and most getters fall back to an
 * empty string, zero, -1 or a default currency when the tag is absent. Amounts are minor units
 * formatted as whole part, dot and two-digit fraction. The type from GetTransactionType drives the
 * void, receipt and title decisions, and CanBeVoided adds the result code and a scan of other
 * transactions.
 */
using System;
using System.Globalization;
using Warehouse.Payments.Processors.Borica;

namespace Warehouse.Payments.Processors.Sybedor
{
    class Transaction
    {
        /// <summary>
        /// The decoded elements are held as given, not copied; a null array makes every lookup
        /// throw when FindTag iterates it.
        /// </summary>
        private Tlv[] tags;

        public Transaction(Tlv[] data)
        {
            tags = data;
        }

        /// <summary>
        /// Requires tag 0xDF10: without it FindLastTag returns null and reading IntValue throws.
        /// The number is cast straight to the enum, so an unlisted number gives an unnamed enum
        /// value.
        /// </summary>
        public BoricaTransactionType GetTransactionType()
        {
            var tag = Tlv.FindLastTag(0xDF10, tags);
            return (BoricaTransactionType)tag.IntValue;
        }

        /// <summary>
        /// Only the two void types count, so a transaction whose type is not a listed value is
        /// never treated as a void.
        /// </summary>
        public bool IsVoid()
        {
            switch (GetTransactionType())
            {
                case BoricaTransactionType.VOID_PURCHASE:
                case BoricaTransactionType.VOID_AUTHORIZATION:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only when tag 0xDF12 is present and holds the number 2; an absent tag or any other
        /// value gives false.
        /// </summary>
        public bool IsHanged()
        {
            var tag = Tlv.FindLastTag(0xDF12, tags);
            return tag != null && tag.IntValue == 2;
        }

        /// <summary>
        /// Authorization is absent here but present in IsReceiptRequired, so an authorization gets
        /// a receipt without a fiscal receipt.
        /// </summary>
        public static bool IsFiscalReceiptRequired(BoricaTransactionType type)
        {
            return type == BoricaTransactionType.PURCHASE
                || type == BoricaTransactionType.PURCHASE_CASHBACK
                || type == BoricaTransactionType.PURCHASE_CODE;
        }

        public static bool IsReceiptRequired(BoricaTransactionType type)
        {
            return type == BoricaTransactionType.PURCHASE
                || type == BoricaTransactionType.PURCHASE_CASHBACK
                || type == BoricaTransactionType.AUTHORIZATION
                || type == BoricaTransactionType.PURCHASE_CODE;
        }

        public bool IsFiscalReceiptRequired()
        {
            return IsFiscalReceiptRequired(GetTransactionType());
        }

        public bool IsReceiptRequired()
        {
            return IsReceiptRequired(GetTransactionType());
        }

        /// <summary>
        /// Purchase, purchase with cashback and purchase by code are all reversed as VOID_PURCHASE,
        /// and authorization as VOID_AUTHORIZATION. Any other type, voids included, gives UNKNOWN,
        /// which CanBeVoided treats as not voidable.
        /// </summary>
        public BoricaTransactionType GetVoidTransactionType()
        {
            switch (GetTransactionType())
            {
                case BoricaTransactionType.PURCHASE:
                    return BoricaTransactionType.VOID_PURCHASE;
                case BoricaTransactionType.PURCHASE_CASHBACK:
                    return BoricaTransactionType.VOID_PURCHASE;
                case BoricaTransactionType.AUTHORIZATION:
                    return BoricaTransactionType.VOID_AUTHORIZATION;
                case BoricaTransactionType.PURCHASE_CODE:
                    return BoricaTransactionType.VOID_PURCHASE;
                default:
                    return BoricaTransactionType.UNKNOWN;
            }
        }

        public bool CanBeVoided()
        {
            // Goes through GetResult and so requires tag 0xDF05; only an APPROVED result can be
            // voided.
            if (GetResult() != TRANSACTION_RESULT.APPROVED)
                return false;

            return (GetVoidTransactionType() != BoricaTransactionType.UNKNOWN);
        }

        public TRANSACTION_RESULT GetResult()
        {
            // Requires tag 0xDF05, since IntValue is read without a null check.
            var code = Tlv.FindLastTag(0xDF05, tags).IntValue;
            return (TRANSACTION_RESULT)code;
        }

        public string GetHostAuthorizationCode()
        {
            Tlv tag = Tlv.FindLastTag(0xDF08, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        /// <summary>
        /// Also refuses when any listed transaction is a void carrying the same host authorization
        /// code as this one. Each entry must contain tag 0xDF10 for IsVoid. When this transaction
        /// has no 0xDF08 tag its code is "", which matches any void that also lacks the tag.
        /// </summary>
        public bool CanBeVoided(Tlv[][] transactions)
        {
            if (!CanBeVoided())
                return false;

            var hostAuthCode = GetHostAuthorizationCode();
            foreach (var transData in transactions)
            {
                var trans = new Transaction(transData);

                if (trans.IsVoid())
                {
                    if (trans.GetHostAuthorizationCode() == hostAuthCode)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks up display text for the title chosen by GetTitleId through Language.Get.
        /// </summary>
        public string GetTitle()
        {
            return Language.Get(GetTitleId());
        }

        /// <summary>
        /// Tag 0x9A holds year, month and day as BCD, and 0x9F21 holds hours, minutes and seconds,
        /// so their hex texts join into the twelve digits of "yyMMddHHmmss". The current local time
        /// is used only when both tags are missing; with just one present the other is null and the
        /// property access throws.
        /// </summary>
        public DateTime GetDate()
        {
            Tlv tDate = Tlv.FindLastTag(0x009A, tags);
            Tlv tTime = Tlv.FindLastTag(0x009F21, tags);
            if (tDate == null && tTime == null)
                return DateTime.Now;
            return DateTime.ParseExact(tDate.HexStringValue + tTime.HexStringValue, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public string GetCardholderName()
        {
            var tag = Tlv.FindLastTag(0x5F20, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        /// <summary>
        /// The purchase variants share one title; any type not listed, UNKNOWN included, gets
        /// UI.TransactionUnknown.
        /// </summary>
        public UI GetTitleId()
        {
            switch (GetTransactionType())
            {
                case BoricaTransactionType.PURCHASE:
                    return UI.TransactionPurchase;
                case BoricaTransactionType.PURCHASE_CASHBACK:
                    return UI.TransactionPurchase;
                case BoricaTransactionType.AUTHORIZATION:
                    return UI.TransactionAuthorization;
                case BoricaTransactionType.PURCHASE_CODE:
                    return UI.TransactionPurchase;
                case BoricaTransactionType.VOID_PURCHASE:
                    return UI.TransactionVoidPurchase;
                case BoricaTransactionType.VOID_AUTHORIZATION:
                    return UI.TransactionVoidAuthorization;
                case BoricaTransactionType.END_OF_DAY:
                    return UI.TransactionEndOfDay;
                case BoricaTransactionType.TEST_CONNECTION:
                    return UI.TransactionTestConnection;
                case BoricaTransactionType.TERMINAL_UPDATE:
                    return UI.TransactionTerminalUpdate;
                default:
                    return UI.TransactionUnknown;
            }
        }

        public string GetMaskedPAN()
        {
            var tag = Tlv.FindLastTag(0xDF0A, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        /// <summary>
        /// The string and int forms read the same tag 0xDF0B, one as ASCII text and one as a
        /// big-endian number.
        /// </summary>
        public string GetLoyaltyPoints()
        {
            var tag = Tlv.FindLastTag(0xDF0B, tags);
            if (tag != null)
                return tag.StringValue;

            return "";
        }
        public int GetLoyaltyPointsInt()
        {
            var tag = Tlv.FindLastTag(0xDF0B, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        /// <summary>
        /// Reads tag 0x81 as ASCII text, the same tag GetAmountInt reads as a number.
        /// </summary>
        public string GetPoints()
        {
            var tag = Tlv.FindLastTag(0x81, tags);
            if (tag != null)
                return tag.StringValue;

            return "";
        }

        /// <summary>
        /// Amount in minor units from tag 0x81 as a big-endian number, so bytes 04 E2 give 1250; 0
        /// when absent.
        /// </summary>
        public int GetAmountInt()
        {
            var tag = Tlv.FindLastTag(0x81, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }
        public int GetMaxCashbackAmountInt()
        {
            var tag = Tlv.FindLastTag(0xDF8004, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        public string GetBCardSCA_Declined()
        {
            var tag = Tlv.FindLastTag(0xDF8006, tags);
            if (tag != null)
                return tag.HexStringValue;
            return "";
        }

        /// <summary>
        /// Splits minor units into a whole part and a two-digit fraction: 1250 gives "12.50" and 5
        /// gives "0.05".
        /// </summary>
        public string GetAmount()
        {
            var l = GetAmountInt();
            return String.Format("{0:D}.{1:D2}", l / 100, l % 100);
        }

        /// <summary>
        /// This method and the one below split the same amount for separate display, so 1250 gives
        /// "12" and "50".
        /// </summary>
        public string GetAmountBase()
        {
            var l = GetAmountInt();
            return String.Format("{0:D}", l / 100);
        }

        public string GetAmountFraction()
        {
            var l = GetAmountInt();
            return String.Format("{0:D2}", l % 100);
        }

        /// <summary>
        /// Falls back to "BGN" when tag 0xDF27 is absent; the secondary currency below falls back
        /// to "EUR" and the cashback currency to "".
        /// </summary>
        public string GetCurrencyShortName()
        {
            var tag = Tlv.FindLastTag(0xDF27, tags);
            if (tag != null)
                return tag.StringValue;
            return "BGN";
        }

        public string GetCashbackCurrencyShortName()
        {
            var tag = Tlv.FindLastTag(0xDF8005, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        public int GetSecondaryAmountInt()
        {
            var tag = Tlv.FindLastTag(0xDF04, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        /// <summary>
        /// Unlike GetSecondaryAmountInt, an absent tag gives an empty string rather than "0.00";
        /// the other tag-backed string amounts below behave the same way.
        /// </summary>
        public string GetSecondaryAmount()
        {
            var tag = Tlv.FindLastTag(0xDF04, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D}.{1:D2}", (int)(l / 100), (int)(l % 100));
            }
            return "";
        }

        public string GetSecondaryAmountBase()
        {
            var tag = Tlv.FindLastTag(0xDF04, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D}", (int)(l / 100));
            }
            return "";
        }

        public string GetSecondaryAmountFraction()
        {
            var tag = Tlv.FindLastTag(0xDF04, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D2}", (int)(l % 100));
            }
            return "";
        }

        /// <summary>
        /// Subtracts the service amount in tag 0xDF63 from the amount in tag 0x81, so 1250 with a
        /// service of 150 gives 1100.
        /// </summary>
        public int GetAmountWithoutTipInt()
        {
            return GetAmountInt() - GetServiceInt();
        }

        public string GetAmountWithoutTip()
        {
            var l = GetAmountWithoutTipInt();
            return String.Format("{0:D}.{1:D2}", l / 100, l % 100);
        }

        public int GetAmountCashbackInt()
        {
            var tag = Tlv.FindLastTag(0x9F04, tags);
            if (tag != null)
                return (int)tag.IntValue;
            return 0;
        }

        public string GetAmountCashback()
        {
            var tag = Tlv.FindLastTag(0x9F04, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D}.{1:D2}", (int)(l / 100), (int)(l % 100));
            }
            return "";
        }

        /// <summary>
        /// A missing tag shows as "--" here and in GetBCard_CID2, rather than an empty string.
        /// </summary>
        public string GetBCard_CID1()
        {
            var t = Tlv.FindLastTag(0xDF7D, tags);

            if (t != null)
                return t.HexStringValue;

            return "--";
        }

        public string GetBCard_CID2()
        {
            var t = Tlv.FindLastTag(0xDF7E, tags);

            if (t != null)
                return t.HexStringValue;

            return "--";
        }

        public string IsPinEntered_BCard()
        {
            var t = Tlv.FindLastTag(0xDF7F, tags);

            if (t == null)
                return "";

            return t.StringValue;
        }

        /// <summary>
        /// Tag 0xDF63 is the amount that GetAmountWithoutTipInt subtracts and GetTotalInt adds
        /// back.
        /// </summary>
        public int GetServiceInt()
        {
            var tag = Tlv.FindLastTag(0xDF63, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        public string GetService()
        {
            var tag = Tlv.FindLastTag(0xDF63, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D}.{1:D2}", (int)(l / 100), (int)(l % 100));
            }
            return "";
        }

        public int GetSecondaryAmountOtherInt()
        {
            var tag = Tlv.FindLastTag(0xDF24, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        public string GetSecondaryAmountOther()
        {
            var tag = Tlv.FindLastTag(0xDF24, tags);
            if (tag != null)
            {
                var l = tag.IntValue;
                return String.Format("{0:D}.{1:D2}", (int)(l / 100), (int)(l % 100));
            }
            return "";
        }

        public string GetSecondaryCurrencyShortName()
        {
            var tag = Tlv.FindLastTag(0xDF19, tags);
            if (tag != null)
                return tag.StringValue;
            return "EUR";
        }

        /// <summary>
        /// The total is amount without tip plus service plus cashback, all in minor units.
        /// </summary>
        public int GetTotalInt()
        {
            // The service is subtracted and then added back, so the result equals the 0x81 amount
            // plus cashback: 1250 with service 150 and cashback 2000 gives 1100 + 150 + 2000 =
            // 3250.
            return GetAmountWithoutTipInt() + GetServiceInt() + GetAmountCashbackInt();
        }

        public string GetTotal()
        {
            var l = GetTotalInt();
            return String.Format("{0:D}.{1:D2}", l / 100, l % 100);
        }

        /// <summary>
        /// Adds tags 0xDF04 and 0xDF24, each 0 when absent, so 500 and 250 give 750, which
        /// GetSecondaryTotal shows as "7.50".
        /// </summary>
        public int GetSecondaryTotalInt()
        {
            return GetSecondaryAmountInt() + GetSecondaryAmountOtherInt();
        }

        public string GetSecondaryTotal()
        {
            var l = GetSecondaryTotalInt();
            return String.Format("{0:D}.{1:D2}", l / 100, l % 100);
        }

        /// <summary>
        /// Tag 0xDF23 holds a single code, 1 for client signature and 2 for merchant signature, so
        /// at most one of these two methods returns true.
        /// </summary>
        public bool HasClientSignature()
        {
            var tag = Tlv.FindLastTag(0xDF23, tags);
            return tag != null && (int)tag.IntValue == 1;
        }

        public bool HasMerchantSignature()
        {
            var tag = Tlv.FindLastTag(0xDF23, tags);
            return tag != null && tag.IntValue == 2;
        }

        public string GetReferenceNumber()
        {
            var tag = Tlv.FindLastTag(0xDF01, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }
        public string GetAuthorizationCode()
        {
            var tag = Tlv.FindLastTag(0xDF02, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        public string GetHostReferenceNumber()
        {
            var tag = Tlv.FindLastTag(0xDF07, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }
        public string GetTerminalID()
        {
            var tag = Tlv.FindLastTag(0x9F1C, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }
        /// <summary>
        /// Merchant text fields are decoded with Windows code page 1251, while the phone number
        /// below is read as ASCII.
        /// </summary>
        public string GetMerchantName()
        {
            var tag = Tlv.FindLastTag(0xDF31, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }
        public string GetMerchantCity()
        {
            var tag = Tlv.FindLastTag(0xDF30, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }
        public string GetMerchantAddress()
        {
            var tag = Tlv.FindLastTag(0xDF2F, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }
        public string GetMerchantPostalCode()
        {
            var tag = Tlv.FindLastTag(0xDF29, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }
        public string GetMerchantTitle()
        {
            var tag = Tlv.FindLastTag(0xDF2E, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }
        public string GetMerchantPhone()
        {
            var tag = Tlv.FindLastTag(0xDF28, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        public string GetTerminalMerchantID()
        {
            var tag = Tlv.FindLastTag(0x9F16, tags);
            if (tag != null)
                return tag.StringValueWithEncoding(1251);
            return "";
        }

        /// <summary>
        /// Drops the first two hex digits, which are the first value byte, so bytes 00 00 12 34
        /// give "001234".
        /// </summary>
        public string GetSequenceCounter()
        {
            var tag = Tlv.FindLastTag(0x9F41, tags);
            if (tag != null)
            {
                var s = tag.HexStringValue;
                return s.Substring(2);
            }
            return "";
        }

        public string GetCardScheme()
        {
            var tag = Tlv.FindLastTag(0xDF00, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        /// <summary>
        /// -1 marks an absent tag here, as in GetBatchNumber.
        /// </summary>
        public int GetCardScheme_DF79()
        {
            var tag = Tlv.FindLastTag(0xDF79, tags);
            if (tag != null)
                return (int)tag.IntValue;
            return -1;
        }


        public string GetApplicationIdentifier()
        {
            var tag = Tlv.FindLastTag(0x9F06, tags);
            if (tag != null)
                return tag.HexStringValue;
            return "";
        }

        /// <summary>
        /// Falls back to the application identifier in tag 0x9F06, and to "" when that is also
        /// missing.
        /// </summary>
        public string GetDedicatedFileName_BCard()
        {
            var tag = Tlv.FindLastTag(0x84, tags);
            if (tag != null)
                return tag.HexStringValue;

            return this.GetApplicationIdentifier();
        }

        public string GetApplicationCryptogram()
        {
            var tag = Tlv.FindLastTag(0x9F26, tags);
            if (tag != null)
                return tag.HexStringValue;
            return "";
        }

        public int GetErrorCode()
        {
            var tag = Tlv.FindLastTag(0xDF06, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        public int GetHostErrorCode()
        {
            var tag = Tlv.FindLastTag(0xDF09, tags);
            if (tag != null)
                return (int)tag.IntValue;

            return 0;
        }

        /// <summary>
        /// Successful only when both the host error in 0xDF09 and the local error in 0xDF06 are
        /// zero or absent.
        /// </summary>
        public bool IsSuccessful()
        {
            var hostErrorCode = GetHostErrorCode();
            var errorCode = GetErrorCode();

            return (hostErrorCode == 0 && errorCode == 0);
        }

        /// <summary>
        /// The host error takes precedence and is shown with its own number. A local code above
        /// 0x8000 is a payment engine error shown with 0x8000 subtracted, so 0x8003 appears as
        /// "(3)"; codes 1 to 0x8000 are pin pad errors shown as is. Both codes zero give "".
        /// </summary>
        public string GetErrorMessage()
        {
            var hostErrorCode = GetHostErrorCode();

            if (hostErrorCode > 0)
                return Language.GetBorica(hostErrorCode) + " (" + hostErrorCode + ")";

            var errorCode = GetErrorCode();
            if (errorCode > 0x8000)
                return Language.GetPaymentEngineError((PЕErrors)errorCode) + " (" + (errorCode - 0x8000) + ")";

            if (errorCode > 0)
                return Language.GetPinPadError((PPErrors)errorCode) + " (" + errorCode + ")";

            return "";
        }

        /// <summary>
        /// The number is cast straight to the enum; an absent tag gives PAYMENT_INTERFACE_UNKNOWN,
        /// and GetContactlessCardScheme below works the same way.
        /// </summary>
        public PAYMENT_INTERFACE GetPaymentInterface()
        {
            var tag = Tlv.FindLastTag(0xDF25, tags);
            if (tag != null)
                return (PAYMENT_INTERFACE)tag.IntValue;
            return PAYMENT_INTERFACE.PAYMENT_INTERFACE_UNKNOWN;
        }

        public CONTACTLESS_CARD_SCHEME GetContactlessCardScheme()
        {
            var tag = Tlv.FindLastTag(0xDF60, tags);
            if (tag != null)
                return (CONTACTLESS_CARD_SCHEME)tag.IntValue;
            return CONTACTLESS_CARD_SCHEME.CONTACTLESS_CARD_SCHEME_UNKNOWN;
        }

        public int GetBatchNumber()
        {
            var tag = Tlv.FindLastTag(0xDF61, tags);
            if (tag != null)
                return (int)tag.IntValue;
            return -1;
        }

        public string GetInterfaceIdentifier()
        {
            var tag = Tlv.FindLastTag(0xDF62, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }

        public string GetReference()
        {
            var tag = Tlv.FindLastTag(0xDF03, tags);
            if (tag != null)
                return tag.StringValue;
            return "";
        }
    }
}
