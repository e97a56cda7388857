/*
 * A promotion is an operation whose start, end and price group are kept as generic operation
 * properties rather than columns, with PromotionDetail lines. PromotionStatus derives a state from
 * those dates relative to BusinessDomain.Today each time it is read. The static GetAll and GetById
 * methods load promotions through the data access provider, passing the property keys so the
 * stored dates and price group can be matched. GetById also loads the details and then clears
 * IsDirty, so a freshly loaded promotion reads as unchanged.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    public class Promotion : OperationWithPropertiesBase<PromotionDetail>
    {
        public Promotion()
        {
            // Partner and location both default to 1, and the type set here is what CreateNewId
            // compares.
            partnerId = 1;
            locationId = 1;
            operationType = OperationType.Promotion;
        }

        [JsonIgnore]
        public DateTime? Start
        {
            get { return GetDateTimePropertyValue(Operation.PropertyKeys.Start); }
            set
            {
                // Change notification is raised only when SetPropertyValue returns true.
                if (SetPropertyValue(Operation.PropertyKeys.Start, value))
                    OnPropertyChanged(nameof(Start));
            }
        }

        [JsonIgnore]
        public DateTime? End
        {
            get { return GetDateTimePropertyValue(Operation.PropertyKeys.End); }
            set
            {
                if (SetPropertyValue(Operation.PropertyKeys.End, value))
                    OnPropertyChanged(nameof(End));
            }
        }

        [JsonIgnore]
        public PriceGroup PriceGroup
        {
            // The price group lives in the generic IntValue01 property, and a missing value reads
            // as 1 cast to PriceGroup.
            get { return (PriceGroup)(GetIntPropertyValue(Operation.PropertyKeys.IntValue01) ?? 1L); }
            set
            {
                if (SetPropertyValue(Operation.PropertyKeys.IntValue01, (long)value))
                    OnPropertyChanged(nameof(PriceGroup));
            }
        }

        [JsonIgnore]
        public PromotionStatus PromotionStatus
        {
            get
            {
                DateTime? start = Start;
                if (!start.HasValue)
                    return PromotionStatus.NotStarted;

                DateTime now = BusinessDomain.Today;
                // The cast truncates toward zero, so a start half a day ahead or half a day behind
                // both give 0 and count as today.
                int startDays = (int)(start.Value - now).TotalDays;
                // More than one day ahead: e.g. a start 3 days after Today gives startDays 3.
                if (startDays > 1)
                    return PromotionStatus.NotStarted;

                if (startDays > 0)
                    return PromotionStatus.StartingTomorrow;

                if (startDays == 0)
                    return PromotionStatus.StartedToday;

                // From here startDays is negative, so the start is in the past and the end date
                // decides.
                DateTime? end = End;
                if (!end.HasValue)
                    return PromotionStatus.Active;

                int endDays = (int)(end.Value - now).TotalDays;
                // With more than a day left, a promotion that started one day ago reports
                // StartedYesterday, while older ones report Active.
                if (endDays > 1)
                    return startDays == -1 ? PromotionStatus.StartedYesterday : PromotionStatus.Active;

                if (endDays > 0)
                    return PromotionStatus.EndingTomorrow;

                if (endDays == 0)
                    return PromotionStatus.EndingToday;

                // Ended exactly one day ago; anything earlier falls through to Ended.
                if (endDays == -1)
                    return PromotionStatus.EndedYesterday;

                return PromotionStatus.Ended;
            }
        }

        /// <summary>
        /// Asks the provider for a promotion id matching the date range, price group and item,
        /// giving it the property keys under which Start, End and the price group are stored; id is
        /// passed through as well.
        /// </summary>
        private long? GetPromotionIdByDatesAndItemID(DateTime? fromDateTime, DateTime? toDateTime, PriceGroup priceGroup, long itemId, long id)
        {
            return BusinessDomain.DataAccessProvider.GetPromotionIdForItemId(fromDateTime, toDateTime, (int)priceGroup, itemId, id,
                Operation.PropertyKeys.Start,
                Operation.PropertyKeys.End,
                Operation.PropertyKeys.IntValue01);
        }

        /// <summary>
        /// Lists promotions in an optional date range; Start and End keys are passed because those
        /// dates are stored as properties, not columns.
        /// </summary>
        public static IManageableListModel<Promotion> GetAll(DateTime? from = null, DateTime? to = null)
        {
            return BusinessDomain.DataAccessProvider.GetAllPromotions<Promotion>(from, to, Operation.PropertyKeys.Start,
                Operation.PropertyKeys.End);
        }

        public static Promotion GetById(long id)
        {
            Promotion promotion = BusinessDomain.DataAccessProvider.GetPromotionById<Promotion>(id);

            if (promotion != null)
            {
                // Details are loaded before IsDirty is reset, so loading them does not leave the
                // promotion marked as changed.
                promotion.LoadDetails(false);
                promotion.IsDirty = false;
            }

            return promotion;
        }

        public override long CreateNewId()
        {
            // Types past ClientDocumentAddUpdate get id 0 without a database call; otherwise
            // details are marked loaded and the provider creates an id for this type and State.
            if (operationType > OperationType.ClientDocumentAddUpdate) return 0;
            detailsLoaded = true;
            return BusinessDomain.DataAccessProvider.CreateNewOperationId(operationType, 0, State);
        }
    }
}
