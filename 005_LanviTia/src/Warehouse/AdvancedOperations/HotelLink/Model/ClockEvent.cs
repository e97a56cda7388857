/*
 * Holds an event with check-in status, arrival, departure and folio fields, the dates kept as
 * unparsed strings. ToString appends " - " and the folio name only when it is not blank.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockEvent
	{
		[JsonProperty("event_name")]
		public string EventName { get; set; }

		[JsonProperty("checkin_status")]
		public string CheckInStatus { get; set; }

		[JsonProperty("arrival")]
		public string Arrival { get; set; }

		[JsonProperty("departure")]
		public string Departure { get; set; }

		[JsonProperty("folio_id")]
		public string FolioId { get; set; }

		[JsonProperty("folio_name")]
		public string FolioName { get; set; }

		public override string ToString()
		{
			return EventName + (string.IsNullOrWhiteSpace(FolioName) ? "" : " - " + FolioName);
		}
	}
}
