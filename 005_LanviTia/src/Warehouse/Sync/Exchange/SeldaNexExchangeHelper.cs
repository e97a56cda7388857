/*
 * Turns sale and purchase operations, and receipt, protocol or invoice documents, into shared
 * document descriptions with header totals and per-line price and tax details. It also runs
 * commands against an RsGe connector whose settings come from the managing service. The sync
 * adapter and the connector are cached lazily in static fields, and OnChangingDatabase clears both
 * so they are rebuilt on next use. Service calls go through RunWithTicksAuth, which sends the
 * replica id and the last sync tick count and retries while the server answers InvalidTimeStamp.
 */
namespace Warehouse.Sync.Exchange
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;

    using Newtonsoft.Json;

    using Warehouse.Business;
    using Warehouse.Business.Documents;
    using Warehouse.Business.Entities;
    using Warehouse.Business.Operations;
    using Warehouse.Data;
    using Warehouse.Sync.Common;
    using Warehouse.Sync.Common.Exchange;
    using Warehouse.Sync.Common.RsGe;
    using Warehouse.Sync.ManageService;

    internal static class SeldaNexExchangeHelper
    {
        #region Fields

        /// <summary>
        /// Set on first read of Adapter from SyncHelper.GetSyncAdapter and cleared by
        /// OnChangingDatabase, so the next read fetches a new adapter.
        /// </summary>
        private static IClientManagingAdapter adapter;
        /// <summary>
        /// Built once the connector settings are fetched. It stays null when fetching fails, so a
        /// later GetRsGeConnector call tries again.
        /// </summary>
        private static RsGeConnector rsGeConnector;
        #endregion

        #region Properties

        public static IClientManagingAdapter Adapter
        {
            // The null-coalescing assignment creates the adapter only on the first read after
            // startup or after a reset.
            get { return SeldaNexExchangeHelper.adapter ?? (SeldaNexExchangeHelper.adapter = SyncHelper.GetSyncAdapter()); }
        }

        public static bool IsAvailable
        {
            // Availability means only that the adapter reports a replica id. Without one,
            // RunWithTicksAuth returns early without calling the service.
            get { return SeldaNexExchangeHelper.Adapter.GetReplicaId() != null; }
        }

        #endregion

        #region Methods

        public static bool SupportsOperationType(OperationType operationType)
        {
            // These are exactly the two operation types that GetSharedDocument(Operation) can
            // convert; any other type would yield null there.
            return operationType == OperationType.Sale || operationType == OperationType.Purchase;
        }

        public static bool SupportsDocumentType(Type type)
        {
            // IsAssignableFrom lets subclasses count too, matching the three type checks in
            // GetSharedDocument(DocumentBase).
            return typeof(Receipt).IsAssignableFrom(type) || typeof(Protocol).IsAssignableFrom(type) || typeof(InvoiceBase).IsAssignableFrom(type);
        }

        internal static SharedDocumentDescription GetLocalizedSharedDocument(DocumentBase document)
        {
            // The description is built inside a TranslationContext for the document's
            // Localization, and that context is disposed once the result is returned.
            using (new TranslationContext(document.Localization))
            {
                return SeldaNexExchangeHelper.GetSharedDocument(document);
            }
        }

        public static SharedDocumentDescription GetSharedDocument(Operation operation)
        {
            // Each operation is wrapped in its matching receipt type and then sent through the
            // document path. Any other operation gives null.
            if (operation is Sale)
            {
                return SeldaNexExchangeHelper.GetSharedDocument(new SaleReceipt((Sale)operation));
            }

            if (operation is Purchase)
            {
                return SeldaNexExchangeHelper.GetSharedDocument(new PurchaseReceipt((Purchase)operation));
            }

            return null;
        }

        public static SharedDocumentDescription GetSharedDocument(DocumentBase documentBase)
        {
            // The checks run in order Receipt, Protocol, InvoiceBase. Each branch fills the header
            // through GetDocumentDescription, copies Date, and maps its detail collection with the
            // GetDetailDescription overload that fits the element type. A document of any other
            // type gives null.
            if (documentBase is Receipt)
            {
                SharedDocumentDescription description = SeldaNexExchangeHelper.GetDocumentDescription((Receipt)documentBase);
                description.Date = documentBase.Date;
                description.Details = ((Receipt)documentBase).ReceiptDetails.Select(SeldaNexExchangeHelper.GetDetailDescription).ToList();
                return description;
            }

            if (documentBase is Protocol)
            {
                SharedDocumentDescription description = SeldaNexExchangeHelper.GetDocumentDescription((Protocol)documentBase);
                description.Date = documentBase.Date;
                description.Details = ((Protocol)documentBase).ProtocolDetails.Select(SeldaNexExchangeHelper.GetDetailDescription).ToList();
                return description;
            }

            if (documentBase is InvoiceBase)
            {
                SharedDocumentDescription description = SeldaNexExchangeHelper.GetDocumentDescription((InvoiceBase)documentBase);
                description.Date = documentBase.Date;
                description.Details = ((InvoiceBase)documentBase).Details.Select(SeldaNexExchangeHelper.GetDetailDescription).ToList();
                return description;
            }

            return null;
        }

        /// <summary>
        /// Copies the header fields and keeps a reference to the original in SourceDocument. Date
        /// and Details are left for GetSharedDocument to fill.
        /// </summary>
        private static SharedDocumentDescription GetDocumentDescription(Document document)
        {
            SharedDocumentDescription description = new SharedDocumentDescription
                                                        {
                                                            Number = document.DocumentNumber,
                                                            Title = document.Name,
                                                            SupplierName = document.SupplierName,
                                                            SupplierNumber = document.SupplierNumber,
                                                            SupplierAddress = document.SupplierAddress,
                                                            RecipientName = document.RecipientName,
                                                            RecipientNumber = document.RecipientNumber,
                                                            RecipientAddress = document.RecipientAddress,
                                                            TotalPlusVAT = document.TotalPlusVat,
                                                            Total = document.Total,
                                                            SourceDocument = document
                                                        };

            // VAT is derived rather than read. For example, a TotalPlusVAT of 120 and a Total of
            // 100 give a VAT of 20.
            description.VAT = description.TotalPlusVAT - description.Total;
            return description;
        }

        private static SharedDocumentDetailDescription GetDetailDescription(DocumentDetail detail)
        {
            // Falls back to BarCode2 when the primary barcode is null, empty or only whitespace.
            string barcode = detail.ItemObject.BarCode;
            if (string.IsNullOrWhiteSpace(barcode))
            {
                barcode = detail.ItemObject.BarCode2;
            }

            double vat = detail.VATObject;
            double priceWithTax, priceWithoutTax;

            // VATIncluded decides whether the stored price already holds the tax, and vat is
            // treated as an absolute amount. For example, with a price of 12 and a vat of 2: if
            // included, with-tax is 12 and without is 10; if not, without is 12 and with-tax is
            // 14.
            if (BusinessDomain.AppConfiguration.VATIncluded)
            {
                priceWithTax = detail.PriceObject;
                priceWithoutTax = priceWithTax - vat;
            }
            else
            {
                priceWithoutTax = detail.PriceObject;
                priceWithTax = priceWithoutTax + vat;
            }

            return new SharedDocumentDetailDescription
                       {
                           ItemName = detail.ItemName,
                           ItemBarcode = barcode,
                           MUnit = detail.MUnit,
                           PriceWithoutTax = priceWithoutTax,
                           PriceWithTax = priceWithTax,
                           Tax = detail.VATObject,
                           TaxRate = detail.VATRateObject,
                           TaxCode = detail.VATGroupCode,
                           Quantity = detail.QuantityObject,
                           Discount = detail.DiscountObject,
                           Currency = detail.Currency
                       };
        }

        /// <summary>
        /// Same price logic as the DocumentDetail overload, but it uses OriginalPrice and resolves
        /// the currency name from CurrencyId.
        /// </summary>
        private static SharedDocumentDetailDescription GetDetailDescription(InvoiceDetail detail)
        {
            string barcode = detail.Item.BarCode;
            if (string.IsNullOrWhiteSpace(barcode))
            {
                barcode = detail.Item.BarCode2;
            }

            double vat = detail.VAT;
            double priceWithTax, priceWithoutTax;

            if (BusinessDomain.AppConfiguration.VATIncluded)
            {
                priceWithTax = detail.OriginalPrice;
                priceWithoutTax = priceWithTax - vat;
            }
            else
            {
                priceWithoutTax = detail.OriginalPrice;
                priceWithTax = priceWithoutTax + vat;
            }

            // The Currency field falls back to Currency.Default when the cache has no currency
            // with the detail's CurrencyId.
            return new SharedDocumentDetailDescription
            {
                ItemName = detail.ItemName,
                ItemBarcode = barcode,
                MUnit = detail.MUnitName,
                PriceWithoutTax = priceWithoutTax,
                PriceWithTax = priceWithTax,
                Tax = detail.VAT,
                TaxRate = detail.VatPercent,
                TaxCode = detail.VatGroupCode,
                Quantity = detail.Quantity,
                Discount = detail.Discount,
                Currency = (Currency.Cache.GetById(detail.CurrencyId) ?? Currency.Default).Name
            };
        }

        #region RsGe Connector

        /// <summary>
        /// Hands the command to SyncHelper.FireAndForget while this thread polls every 70 ms,
        /// calling onPulse on each round. Polling stops when the command finishes, fails, or
        /// ICManagingDefaultTimeout seconds pass. Returns true only if the command completed
        /// without error before the deadline.
        /// </summary>
        public static bool RunRsGeCommand(Action<RsGeConnector> onCommand, EventHandler onPulse = null)
        {
            bool error = false;
            bool finished = false;

            SyncHelper.FireAndForget(() =>
                                         {
                                             try
                                             {
                                                 RsGeConnector connector = GetRsGeConnector();
                                                 // A null connector means fetching the settings
                                                 // failed, so the error flag ends the poll loop
                                                 // early.
                                                 if (connector == null)
                                                 {
                                                     error = true;
                                                     return;
                                                 }

                                                 onCommand(connector);
                                                 finished = true;
                                             }
                                             catch (Exception ex)
                                             {
                                                 // Exceptions from building the connector or from the
                                                 // command are logged and turned into the error flag
                                                 // instead of propagating.
                                                 ErrorHandling.LogException(ex);
                                                 error = true;
                                             }
                                         });

            // The deadline is fixed once; each poll compares it with the current time.
            DateTime till = DateTime.Now.AddSeconds(SyncConfiguration.Addin.ICManagingDefaultTimeout);
            while (till > DateTime.Now && !finished && !error)
            {
                if (onPulse != null)
                {
                    onPulse(null, EventArgs.Empty);
                }

                Thread.Sleep(70);
            }

            // On timeout neither flag is set, so the result is false.
            return finished && !error;
        }

        /// <summary>
        /// Asks the managing service for the connector settings only when no connector is cached,
        /// and caches the connector it builds.
        /// </summary>
        private static RsGeConnector GetRsGeConnector()
        {
            if (SeldaNexExchangeHelper.rsGeConnector == null)
            {
                AsyncHelper<GetRsGeConnectorSettingsCompletedEventArgs> helper = new AsyncHelper<GetRsGeConnectorSettingsCompletedEventArgs>();

                Manage service = helper.GetManagingInstance();
                // The completion handler is subscribed before the call so the helper receives the
                // response.
                service.GetRsGeConnectorSettingsCompleted += helper.CompletedHandler;

                // RunWithTicksAuth returns null on success and error text otherwise. With an
                // error, no connector is built or cached.
                string result = RunWithTicksAuth(helper, service.GetRsGeConnectorSettingsAsync, new Dictionary<string, string>());
                if (result != null)
                {
                    return null;
                }

                // The helper's decrypted response is JSON holding the service credentials and the
                // seller and user ids.
                RsGeConnectorDescription description = JsonConvert.DeserializeObject<RsGeConnectorDescription>(helper.GetDecryptedString());

                // Cached until OnChangingDatabase clears it.
                SeldaNexExchangeHelper.rsGeConnector = new RsGeConnector(description.ServiceUser, description.ServicePassword, description.SellerId, description.UserId);
            }

            return SeldaNexExchangeHelper.rsGeConnector;
        }
        #endregion

        #region Ticks Authentification

        /// <summary>
        /// Runs the requrested action getting the privided helper, invoke setup registers the correct event handler.
        /// </summary>
        /// <typeparam name="TArgs">The type of the t args</typeparam>
        /// <param name="helper">The helper.</param>
        /// <param name="asyncMethod">The async method.</param>
        /// <param name="pars">The pars.</param>
        public static string RunWithTicksAuth<TArgs>(AsyncHelper<TArgs> helper, Action<byte[], byte[], byte[]> asyncMethod, Dictionary<string, string> pars = null) where TArgs : AsyncCompletedEventArgs
        {
            // With no replica id, this returns null, the same value as success, without calling
            // the service.
            Guid? replicaId = SeldaNexExchangeHelper.Adapter.GetReplicaId();
            if (replicaId == null)
            {
                return null;
            }

            // A caller's own dictionary is changed in place: TickCount and ReplicaId entries are
            // written into it.
            if (pars == null)
            {
                pars = new Dictionary<string, string>();
            }

            string error;
            // Allows up to five calls. Only an InvalidTimeStamp answer loops, and each pass
            // re-reads the tick count.
            int attempts = 5;
            do
            {
                long tickCount = SeldaNexExchangeHelper.Adapter.GetLastSyncTickCount();
                // Negative tick counts are sent as 0.
                if (tickCount < 0)
                {
                    tickCount = 0;
                }

                const string TickCount = "TickCount";
                const string ReplicaId = "ReplicaId";
                // Invariant culture keeps the number's text free of locale-specific formatting.
                pars[TickCount] = tickCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                pars[ReplicaId] = replicaId.ToString();
                helper.Run(asyncMethod, pars, true);

                // A missing result, or an error flag with no exception, is reported as
                // "AccessDenied". Otherwise the exception message is returned.
                if (helper.Result == null)
                {
                    return "AccessDenied";
                }

                if (helper.Error)
                {
                    if (helper.LastError == null)
                    {
                        return "AccessDenied";
                    }

                    return helper.LastError.Message;
                }

                error = helper.TryGetErrorMessage();
                // An empty or whitespace error message counts as success, signalled by null.
                if (string.IsNullOrWhiteSpace(error))
                {
                    return null;
                }

                const string InvalidTimeStamp = "InvalidTimeStamp";
                // Any error other than InvalidTimeStamp is returned at once, without retrying.
                if (error != InvalidTimeStamp)
                {
                    return error;
                }
            }
            while (--attempts > 0);

            // Reached only after five InvalidTimeStamp answers in a row, so that text is what gets
            // returned.
            return error;
        }

        #endregion

        #region Reset

        /// <summary>
        /// Clears the cached adapter and connector so the next use re-creates them, reading the
        /// replica id and connector settings anew.
        /// </summary>
        public static void OnChangingDatabase()
        {
            SeldaNexExchangeHelper.adapter = null;
            SeldaNexExchangeHelper.rsGeConnector = null;
        }
        #endregion

        #endregion
    }
}
