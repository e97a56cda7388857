using System;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class PromotionDescription
    {
        /// <summary>
        /// True when the day of the moment lies between the promotion's start and end days.
        /// </summary>
        public bool ContainsDate(DateTime moment)
        {
            return Start.Date <= moment.Date && moment.Date <= End.Date;
        }

        /// <summary>
        /// True when the time of day of the moment lies between the start and end times of the
        /// promotion. A promotion whose start and end have no time of day lasts the whole day;
        /// one whose end time is before its start time runs over midnight.
        /// </summary>
        public bool ContainsTime(DateTime moment)
        {
            TimeSpan from = Start.TimeOfDay;
            TimeSpan to = End.TimeOfDay;
            if (from == TimeSpan.Zero && to == TimeSpan.Zero)
                return true;

            TimeSpan time = moment.TimeOfDay;
            return from <= to
                ? from <= time && time <= to
                : time >= from || time <= to;
        }

        public bool ContainsPriceGroup(PriceGroup priceGroup)
        {
            return PriceGroup == priceGroup;
        }
    }
}
