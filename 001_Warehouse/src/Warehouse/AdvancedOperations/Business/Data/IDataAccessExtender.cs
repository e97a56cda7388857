/*
 * Declares the data access contract for advanced warehouse documents and maintenance tasks,
 * grouped by kind: credit and debit notes, returns, proformas, transformations, warranty cards,
 * wastes, write-offs, consignments, orders, offers and bookings. Most kinds pair a GetAll method
 * with one or more Report methods. A GetAll method returns a list model of a caller-chosen type T.
 * A Report method takes a DataQuery and returns a DataQueryResult. The remaining members cover
 * stock availability, price and VAT updates, and deleting records before a date. Provider exposes
 * a settable DataProvider.
 */
using System;
using System.Collections.Generic;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.AdvancedOperations.Business.Data
{
    public interface IDataAccessExtender
    {
        /// <summary>
        /// Declared with a setter, so any caller can replace the DataProvider an implementation
        /// holds; the interface does not say when it must be set.
        /// </summary>
        DataProvider Provider { get; set; }

        #region Credit Notes

        /// <summary>
        /// T carries no constraint, so callers choose the row type freely; the same holds for every
        /// generic method here except AddUpdateConsignment.
        /// </summary>
        LazyListModel<T> GetAllCreditNotes<T>(DataQuery dataQuery);

        T GetCreditNoteDocumentById<T>(long id);

        DataQueryResult ReportCreditNotesIssued(DataQuery querySet);

        #endregion

        #region Debit Notes

        LazyListModel<T> GetAllDebitNotes<T>(DataQuery dataQuery);

        T GetDebitNoteDocumentById<T>(long id);

        DataQueryResult ReportDebitNotesIssued(DataQuery querySet);

        #endregion

        #region Returns

        /// <summary>
        /// Returns IManageableListModel, as do consignments, consignment returns, purchase returns,
        /// bookings and sale descriptions; GetAllBookingUsages returns LazyListModelBase and the
        /// remaining GetAll methods return LazyListModel.
        /// </summary>
        IManageableListModel<T> GetAllReturns<T>(DataQuery dataQuery);

        DataQueryResult ReportReturns(DataQuery querySet);

        #endregion

        #region Proformas

        LazyListModel<T> GetAllProformaInvoices<T>(DataQuery dataQuery);

        DataQueryResult ReportProformaInvoices(DataQuery querySet);

        #endregion

        #region Transformations

        /// <summary>
        /// Unlike the other GetAll methods, this one takes no DataQuery, so callers cannot pass
        /// query filters through this signature.
        /// </summary>
        LazyListModel<T> GetAllTransformations<T>();

        T GetTransformationById<T>(long transformationId);

        /// <summary>
        /// Typed as object, so the compiler does not check what is passed; the same holds for
        /// AddUpdateOperation and AddUpdatePayments.
        /// </summary>
        void AddUpdateTransformation(object transformationObject);

        void DeleteTransformation(long transformationId);

        #endregion

        #region Warranty Cards

        LazyListModel<T> GetAllWarrantyCards<T>(DataQuery dataQuery);

        DataQueryResult ReportWarrantyCards(DataQuery querySet);

        #endregion

        #region Wastes

        LazyListModel<T> GetAllWastes<T>(DataQuery dataQuery);

        /// <summary>
        /// Only this method and ReportWriteOffs take a usePriceIn flag; the other report methods
        /// offer no such choice.
        /// </summary>
        DataQueryResult ReportWastes(DataQuery querySet, bool usePriceIn);

        #endregion

        #region Write-Offs

        LazyListModel<T> GetAllWriteOffs<T>(DataQuery dataQuery);

        DataQueryResult ReportWriteOffs(DataQuery querySet, bool usePriceIn);

        #endregion

        #region Sales on Consignment

        /// <summary>
        /// includeIncomplete defaults to false, so a call with only a DataQuery passes false.
        /// </summary>
        IManageableListModel<T> GetAllConsignments<T>(DataQuery dataQuery, bool includeIncomplete = false);

        /// <summary>
        /// T is constrained to a reference type; the consignment header is an untyped object, while
        /// its details are a sequence of T.
        /// </summary>
        void AddUpdateConsignment<T>(object consignment, IEnumerable<T> details, bool subtractRestaurantOrders, bool allowNegativeQuantities, ItemsManagementType itemsManagementType) where T : class;

        LazyListModel<T> GetConsignmentDetails<T>(RetrievalMode mode, long operationId, long partnerId, long locationId);

        DataQueryResult ReportConsignments(DataQuery querySet);

        DataQueryResult ReportConsigneesDebt(DataQuery querySet);

        DataQueryResult ReportConsignmentsFlow(DataQuery querySet);

        long GetLastConsignmentInvoiceNumber(long operationNumber);

        Dictionary<long, long> GetConsignmentIDsWithInvoicedSales();

        #endregion

        #region Consignment Returns

        IManageableListModel<T> GetAllConsignmentReturns<T>(DataQuery dataQuery);

        void DeleteSalesOfClosedConsignments(DateTime date, long locationId);

        #endregion

        #region Purchase Returns

        IManageableListModel<T> GetAllPurchaseReturns<T>(DataQuery dataQuery);

        DataQueryResult ReportPurchaseReturns(DataQuery dataQuery);

        #endregion

        #region SalesOrders

        LazyListModel<T> GetAllSalesOrders<T>(DataQuery dataQuery);

        DataQueryResult ReportSalesOrders(DataQuery querySet);

        DataQueryResult ReportSalesOrdersByTotal(DataQuery querySet);

        #endregion

        #region PurchaseOrders

        LazyListModel<T> GetAllPurchaseOrders<T>(DataQuery dataQuery);

        DataQueryResult ReportPurchaseOrders(DataQuery querySet);

        DataQueryResult ReportPurchaseOrdersByTotal(DataQuery querySet);

        #endregion

        #region Offers

        LazyListModel<T> GetAllOffers<T>(DataQuery dataQuery);

        DataQueryResult ReportOffers(DataQuery querySet);

        #endregion

        #region Bookings
        /// <summary>
        /// Each filter parameter is nullable; what a null filter means is left to the
        /// implementation.
        /// </summary>
        IManageableListModel<T> GetAllBookings<T>(long? locationId, long? customerId, long? userId, DateTime? from, DateTime? to, string bookingArrivalKey, string bookingDepartureKey);

        LazyListModelBase<T> GetAllBookingUsages<T>(DateTime? from, DateTime? to, string bookingArrivalKey, string bookingDepartureKey, string bookingStatusKey, string bookingLocationTypeIdKey);

        DataQueryResult ReportBookings(
            DataQuery querySet,
            string bookingStatusKey, string bookingAdultsKey, string bookingArrivalKey, string bookingDepartureKey, string bookingRateTypeKey,
            string objectColumnName, string objectGroupColumnName, string objectTagsColumnName);

        DataQueryResult ReportBookableLocations(
            DataQuery querySet, bool dailyBooking,
            List<long> allLocationTypeTagIds, string bookingArrivalKey, string bookingDepartureKey, string bookingStatusKey, string objectColumnName, string objectGroupColumnName, string objectTagsColumnName);

        DataQueryResult ReportBookedGuestsSummary(DataQuery querySet, string bookingArrivalKey, string bookingDepartureKey, string bookingAdultsKey, string attachedPartnerKey, string partnerCountryTypeId);

        DataQueryResult ReportBookedGuestsDetails(DataQuery querySet,
            string bookingArrivalKey, string bookingDepartureKey, string attachedPartnerKey, string partnerCountryTypeId, string partnerDocumentCountryTypeId, string partnerDocumentTypeId, string partnerGenderTypeId, string partnerBirthdayTypeId);

        DataQueryResult ReportBookedGuestsESTI(DataQuery querySet,
            string locationUid, string bookingArrivalKey, string bookingDepartureKey, string attachedPartnerKey, string parentOperationKey, string partnerCountryTypeId, string partnerDocumentCountryTypeId, string partnerDocumentTypeId, string partnerGenderTypeId, string partnerBirthdayTypeId);

        DataQueryResult ReportHousekeeping(
            DataQuery querySet,
            List<long> allLocationTypeTagIds, string locationStatusTypeId, string bookingArrivalKey, string bookingDepartureKey, string bookingStatusKey, string objectColumnName, string objectGroupColumnName, string objectTagsColumnName);
        #endregion

        #region OperationsDetailsSummary

        /// <summary>
        /// limit is a nullable int; the interface does not define the result when it or either date
        /// is null.
        /// </summary>
        List<T> GetOperationDetailsSummary<T>(DateTime? fromDate, DateTime? toDate, int? limit);

        DateTime? GetFirstOperationDate();

        DateTime? GetLastOperationDate();

        #endregion

        /// <summary>
        /// One newPriceIn is passed for the whole idValues list, not a separate price per id.
        /// </summary>
        void UpdateOperationDetailsPriceIn(IList<long> idValues, double newPriceIn);

        void UpdateOperationDetailsVatIn(DateTime date, OperationType[] excludeOperations, bool vatIncluded);

        void UpdateItemPriceIn(long itemId, long locationId, double newPriceIn);

        void RecalculateItemsPriceIn(ItemsManagementType itemsManagementType);

        void SetItemAvailability(long itemId, long locationId, double availability, double priceIn, int quantityPrecision);

        /// <summary>
        /// Unlike SetItemAvailability, this returns a long and takes a lot string, a lotId and a
        /// purchase currency precision.
        /// </summary>
        long SetItemLotAvailability(long itemId, long locationId, double availability, double priceIn, string lot, long lotId, int quantityPrecision, int purchaseCurrencyPrecision);

        /// <summary>
        /// Because storeIds is a params array, a call with no arguments is legal and passes an
        /// empty array.
        /// </summary>
        void DeleteItemAvailability(params long[] storeIds);

        /// <summary>
        /// Gets the locations that have been used in operations before a certain date.
        /// </summary>
        /// <param name="date">The date to get used locations before.</param>
        /// <returns>A list of location IDs that have been used in operations before the specified date.</returns>
        List<long> GetUsedLocationIdsBefore(DateTime date);

        /// <summary>
        /// The optional parameters come before params locationIds, so positional arguments fill
        /// them first: GetStoreAvailability(5, 7) binds 5 to locationId and 7 to itemId. Pass
        /// locationIds by name to reach it directly.
        /// </summary>
        List<ObjectsContainer<long, long, double, double, double, long, string, long>> GetStoreAvailability(
            long? locationId = null, long? itemId = null, double? priceIn = null, long? lotId = null, string lot = null, int? purchaseCurrencyPrecision = null, params long[] locationIds);

        /// <summary>
        /// Each result row is a seven-value container, one fewer than GetStoreAvailability returns;
        /// useLots must always be supplied here.
        /// </summary>
        List<ObjectsContainer<long, long, double, double, double, long, string>> GetOperationsAvailabilityAt(DateTime? date, bool useLots, params long[] locationIds);

        /// <summary>
        /// Compared with DeleteNonPayableOperations, this adds the onlyPaid, keepWithCashReceipts
        /// and globalDeletion flags; both take a date and a locationId.
        /// </summary>
        void DeletePayableOperationsBefore(DateTime date, bool onlyPaid, bool onlyWithManagerEndOfDayReport, bool keepWithCashReceipts, long locationId, bool globalDeletion);

        void DeleteNonPayableOperations(DateTime date, bool onlyWithManagerEndOfDayReport, long locationId);

        void DeleteTransfers(DateTime date, long[] locationIds);

        void DeleteApplicationLogEntries(DateTime date);

        void DeleteTransformations(DateTime date);

        ObjectsContainer<double, double> GetCashBookBalances(long locationId);

        void DeleteCashBookEntries(DateTime date, long locationId);

        void DeleteLocalPeriodAdjustments();

        void AddUpdateOperation(object operation, IEnumerable<object> details);

        void AddUpdatePayments(IEnumerable<object> payments);

        long GetOperationsCountByItemId(long itemId);

        List<ObjectsContainer<OperationType, long>> GetAllOperationsByItemId(long itemId);

        DataQueryResult ReportItemsSalesSummary(DataQuery querySet, int maxRows);

        DataQueryResult ReportItemsPurchasesSummary(DataQuery querySet, int maxRows);

        IManageableListModel<T> GetAllSaleDescriptions<T>(DataQuery dataQuery);
    }
}
