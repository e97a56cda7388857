/*
 * Builds arrays of value-and-label pairs for pickers and search filters, with each label fetched
 * through GetString from a language token, mostly qualified by a context token such as ORDERS or
 * PROMOTION. The filter variants reuse the plain lists and put an "any" entry in front of them: -1
 * for operation statuses and an empty string for countries. Country codes come from the .NET
 * culture tables rather than from language tokens, so their names stay in English.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business
{
    public static partial class Translator
    {
        #region OperationStatuses


        /// <summary>
        /// Get the list of operation statues that's to be used in the search filters
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<int, string>[] GetAllOperationStatusFilters()
        {
            // The -1 "any status" entry is added first, so it comes before every real status in
            // the returned array.
            List<KeyValuePair<int, string>> filters = new List<KeyValuePair<int, string>>();
            filters.Add(new KeyValuePair<int, string>(-1, GetString(LanguageTokens.ANY_STATUS)));
            filters.AddRange(GetAllOperationStatuses());

            return filters.ToArray();
        }


        /// <summary>
        /// Get the string version of the passed status value.
        /// </summary>
        /// <param name="status">Operation status</param>
        /// <returns>The name of the status property.</returns>
        public static string GetOperationStatusName(OperationStatus status)
        {
            // The on-screen wording does not always match the enum name: Decreased shows as
            // preparing, Confirmed as pending and Received as completed. Every label is looked up
            // in the ORDERS context.
            switch (status)
            {
                case OperationStatus.Transferred:
                    return GetString(LanguageTokens.STATUS_ORDER_TRANSFERRED, LanguageTokens.ORDERS);
                case OperationStatus.Decreased:
                    return GetString(LanguageTokens.STATUS_ORDER_PREPARING, LanguageTokens.ORDERS);
                case OperationStatus.Confirmed:
                    return GetString(LanguageTokens.STATUS_ORDER_PENDING, LanguageTokens.ORDERS);
                case OperationStatus.Shipped:
                    return GetString(LanguageTokens.STATUS_ORDER_SHIPPED, LanguageTokens.ORDERS);
                case OperationStatus.Received:
                    return GetString(LanguageTokens.STATUS_ORDER_COMPLETED, LanguageTokens.ORDERS);
                default:
                    // Any status without a case throws, including an undefined integer cast to
                    // OperationStatus. The exception carries both the parameter name and the bad
                    // value.
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
        }

        #endregion OperationStatuses

        #region Statuses


        /// <summary>
        /// Pairs each PromotionStatus, cast to int, with its label from the PROMOTION context. The
        /// array holds nine entries, in the order written here.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllPromotionStatuses()
        {
            return new KeyValuePair<int, string>[]
            {
                new KeyValuePair<int, string>((int)PromotionStatus.Active, GetString(LanguageTokens.STATUS_ACTIVE, LanguageTokens.PROMOTION)),
                new KeyValuePair<int, string>((int)PromotionStatus.Inactive, GetString(LanguageTokens.STATUS_INACTIVE, LanguageTokens.PROMOTION)),

                new KeyValuePair<int, string>((int)PromotionStatus.Finished, GetString(LanguageTokens.STATUS_FINISHED, LanguageTokens.PROMOTION)),
                new KeyValuePair<int, string>((int)PromotionStatus.Suspended, GetString(LanguageTokens.STATUS_SUSPENDED, LanguageTokens.PROMOTION)),

                new KeyValuePair<int, string>((int)PromotionStatus.AutoConfirm, GetString(LanguageTokens.STATUS_AUTO_CONFIRM, LanguageTokens.PROMOTION)),
                new KeyValuePair<int, string>((int)PromotionStatus.Deleted, GetString(LanguageTokens.STATUS_DELETED, LanguageTokens.PROMOTION)),

                new KeyValuePair<int, string>((int)PromotionStatus.AwaitingActivation, GetString(LanguageTokens.STATUS_AWAITING_ACTIVATION, LanguageTokens.PROMOTION)),
                new KeyValuePair<int, string>((int)PromotionStatus.AwaitingExpiration, GetString(LanguageTokens.STATUS_AWAITING_EXPIRATION, LanguageTokens.PROMOTION)),

                new KeyValuePair<int, string>((int)PromotionStatus.TransferRequested, GetString(LanguageTokens.STATUS_TRANSFER_REQUESTED, LanguageTokens.PROMOTION)),
            };
        }

        #endregion Statuses

        #region country codes

        public static KeyValuePair<string, string>[] GetAllCountryCodes()
        {
            var codes = new Dictionary<string, string>();
            // Only specific cultures are walked, since they are the ones tied to a country.
            // Several of them share one region, for example en-CA and fr-CA both giving CA.
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    // RegionInfo throws ArgumentException when a culture's LCID maps to no region.
                    // The empty catch skips that culture and the loop goes on.
                    var ri = new RegionInfo(ci.LCID);

                    // The indexer is used instead of Add, so a region reached through a second
                    // culture overwrites its earlier entry rather than throwing on the duplicate
                    // key. Each region name therefore appears once.
                    codes[ri.Name] = ri.EnglishName;
                }
                catch (ArgumentException)
                {
                }
            }

            // Sorts by English country name so the list reads alphabetically. The key is the
            // region code, for example "CA".
            return codes.OrderBy(x => x.Value).Select(x => new KeyValuePair<string, string>(x.Key, x.Value)).ToArray();
        }


        public static KeyValuePair<string, string>[] GetAllCountryCodeFilters()
        {
            List<KeyValuePair<string, string>> filters = new List<KeyValuePair<string, string>>();
            // The empty-string key stands for no country restriction and is placed ahead of the
            // sorted country list.
            filters.Add(new KeyValuePair<string, string>(string.Empty, GetString(LanguageTokens.ANY_COUNTRY)));
            filters.AddRange(GetAllCountryCodes());

            return filters.ToArray();
        }
        #endregion country codes

        #region PaymentProcessor 
        /// <summary>
        /// Get the Printed Receipts values.
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<int, string>[] GetAllPaymentProcessorPrintedReceipts()
        {

            // The integers 0 to 3 are the stored values, and their labels come from the
            // PAYMENTPROCESSOR context: no receipt, first voucher, second voucher, or both.
            return new KeyValuePair<int, string>[]
			{
				new KeyValuePair<int, string>(0, GetString(LanguageTokens.NO, LanguageTokens.PAYMENTPROCESSOR)),
                new KeyValuePair<int, string>(1, GetString(LanguageTokens.FIRST_VOUCHER, LanguageTokens.PAYMENTPROCESSOR)),
                new KeyValuePair<int, string>(2, GetString(LanguageTokens.SECOND_VOUCHER, LanguageTokens.PAYMENTPROCESSOR)),
                new KeyValuePair<int, string>(3, GetString(LanguageTokens.BOTH_VOUCHERS, LanguageTokens.PAYMENTPROCESSOR)),
            };
        }
        #endregion PaymentProcessor

        #region Products
        /// <summary>
        /// Get the ServedStatus values.
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<int, string>[] GetAllServedStatus()
        {
            // Maps 0 to not served, 1 to served and 2 to without stock. Unlike the other lists,
            // these labels are looked up without a context token.
            return new KeyValuePair<int, string>[]
            {
                new KeyValuePair<int, string>(0, GetString(LanguageTokens.PRODUCT_NOT_SERVED)),
                new KeyValuePair<int, string>(1, GetString(LanguageTokens.PRODUCT_SERVED)),
                new KeyValuePair<int, string>(2, GetString(LanguageTokens.PRODUCT_WITHOUT_STOCK))
            };
        }
        #endregion Products
    }
}
