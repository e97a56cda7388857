/*
 * Works out the start and end dates of a subscription sold with an item. AfterItemEvaluate adds
 * SubscriptionStart and SubscriptionEnd properties to the detail, each with this property as its
 * source. AfterOperationCommit is later called for each property and fills its DateValue from the
 * operation date, the length type in IntValue and the count in NumberValue. End dates are stored
 * one second before the computed boundary.
 */
using System;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.AddonProperties {
    internal class ItemSubscriptionLengthProperty : ItemProperty {
        public static Guid StaticTypeId = new Guid("6E57321C-9F0A-4714-A662-C570FEEE015C");

        /// <summary>
        /// IntValue is cast straight to this enum, so members are positional (Days 0 through
        /// Minutes 9), and reordering or inserting members changes what stored values mean.
        /// </summary>
        public enum LengthTypes {
            Days,
            Weeks,
            Months,
            Years,
            EndOfThisWeek,
            EndOfThisMonth,
            EndOfThisYear,
            SelectedEndDate,
            Hours,
            Minutes
        }

        public override void AfterItemEvaluate(OperationDetail detail) {
            // Checking by key stops repeated evaluation from adding the same property twice.
            if( detail.Properties.All( p => p.Key != "SubscriptionStart" ) ) {
                detail.Properties.Add( new OperationProperty { Key = "SubscriptionStart", SourceProperty = this });
            }
            if( detail.Properties.All( p => p.Key != "SubscriptionEnd" ) ) {
                detail.Properties.Add( new OperationProperty { Key = "SubscriptionEnd", SourceProperty = this });
            }
        }

        public override bool AfterOperationCommit(OperationProperty property, Operation operation, OperationDetail detail ) {
            var date = operation?.Date ?? Business.BusinessDomain.Today;
            // A null IntValue means a length in days.
            var lengthType = IntValue == null ? LengthTypes.Days : (LengthTypes)IntValue.Value;

            // Only hour and minute lengths take the time of day from the operation's Time
            // property. For example, a date at midnight with Time 09:30 and Hours with NumberValue
            // 2 gives a start of 09:30 and an end of 11:29:59.
            if( lengthType == LengthTypes.Minutes || lengthType == LengthTypes.Hours ) {
                var p = operation?.Properties.FirstOrDefault(prop => prop.Key == "Time");
                if (p?.DateValue != null)
                    date = date.Add(p.DateValue.Value.TimeOfDay);
            }
            switch( property.Key ) {
                case "SubscriptionStart":
                    property.DateValue = date;
                    break;
                case "SubscriptionEnd":
                    switch( lengthType ) {
                        // NumberValue defaults to one unit when null. Months and Years truncate it
                        // to an int, so 1.5 months adds one month, while Days accepts fractions
                        // and 1.5 weeks adds 10.5 days.
                        case LengthTypes.Minutes:   property.DateValue = date.AddMinutes(NumberValue ?? 1);         break;
                        case LengthTypes.Hours:     property.DateValue = date.AddHours(NumberValue ?? 1);           break;
                        case LengthTypes.Days:      property.DateValue = date.AddDays(NumberValue ?? 1);            break;
                        case LengthTypes.Weeks:     property.DateValue = date.AddDays(7 * (NumberValue ?? 1));      break;
                        case LengthTypes.Months:    property.DateValue = date.AddMonths((int)(NumberValue ?? 1));   break;
                        case LengthTypes.Years:     property.DateValue = date.AddYears((int)(NumberValue ?? 1));    break;
                        // Walks back to the current culture's first weekday and adds 7, the start of the
                        // next week. With Monday first, a Wednesday gives the following Monday, which is
                        // stored below as Sunday 23:59:59.
                        case LengthTypes.EndOfThisWeek:
                            var d = date;
                            while (d.DayOfWeek != System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                                d = d.AddDays(-1);
                            property.DateValue = d.AddDays(7);
                            break;
                        // Month and year ends build a new date at midnight, dropping any time of
                        // day, then step to the first day of the next period. For example,
                        // 14.10.20 gives 01.11.20, stored as 31.10.20 23:59:59.
                        case LengthTypes.EndOfThisMonth:    property.DateValue = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)).AddDays(1); break;
                        case LengthTypes.EndOfThisYear:     property.DateValue = new DateTime(date.Year, 12, 31).AddDays(1);   break;
                        // Uses this property's own DateValue. When that is null, the end stays
                        // null and the guard below skips the one-second step.
                        case LengthTypes.SelectedEndDate:   property.DateValue = DateValue;  break;
                    }
                    if( property.DateValue != null )
                        property.DateValue = property.DateValue.Value.AddSeconds(-1);   // makes more sense (and less errors) to set "until to 14.10.20" to mean all day 14.10.20 and end the subscription on 15.10.20 00:00:00
                    break;
            }
            return true;
        }

    }
}
