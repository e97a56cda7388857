/*
 * Maps a reservation with guest names, room number and the accept_charges flag; the id is numeric
 * while the reservation number stays a string.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockReservation
	{
		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("number")]
		public string Number { get; set; }

		[JsonProperty("accept_charges")]
		public bool AcceptCharges { get; set; }

		[JsonProperty("guest_first_name")]
		public string FirstName { get; set; }

		[JsonProperty("guest_last_name")]
		public string LastName { get; set; }

		[JsonProperty("room_number")]
		public string RoomNumber { get; set; }
	}
}
