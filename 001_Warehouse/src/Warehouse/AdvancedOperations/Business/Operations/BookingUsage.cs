/*
 * Describes one booking detail row, with its arrival, departure, status and location, as loaded
 * from the database; each property is bound to a data field through DbColumn. GetAllUsages fetches
 * these rows for a period as a lazy list.
 */
using System;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Operations {
	public partial class BookingUsage {

		#region Properties

		[DbColumn(DataField.DetailId)]
		public long DetailId { get; set; }

		[DbColumn(DataField.DetailArrival)]
		public DateTime? Arrival { get; set; }

		[DbColumn(DataField.DetailDeparture)]
		public DateTime? Departure { get; set; }

		[DbColumn(DataField.DetailStatus)]
		public BookingStatus BookingStatus { get; set; }

		[DbColumn(DataField.LocationTypeId)]
		public long? LocationTypeId { get; set; }

		[DbColumn(DataField.LocationId)]
		public long LocationId { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Retrieves the booking usages in the given period
		/// </summary>
		/// <param name="from">Start period</param>
		/// <param name="to">End period </param>
		/// <returns>booking usages</returns>
		public static Warehouse.Data.Model.LazyListModelBase<BookingUsage> GetAllUsages(DateTime? from, DateTime? to) {
			// Both period bounds are nullable and are passed on unchanged; the four further
			// arguments are strings read from the string table.
			return DataProviderExtender.GetAllBookingUsages<BookingUsage>(from, to, StringTable.GetString2(-1981936237), StringTable.GetString2(-1981936272), StringTable.GetString2(-1981934629), StringTable.GetString2(-1981934901));
        }

		#endregion
	}
}
