/*
 * One entry of the Customers array: a Guid id, guest names and room number, plus nested
 * classifications and the reservation's id and number.
 */
using System;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsCustomerWrapper
	{
		[JsonProperty("Id")]
		public Guid Id { get; set; }

		[JsonProperty("FirstName")]
		public string FirstName { get; set; }

		[JsonProperty("LastName")]
		public string LastName { get; set; }

		[JsonProperty("RoomNumber")]
		public string RoomNumber { get; set; }

		[JsonProperty("Customer")]
		public MewsCustomer Customer { get; set; }

		[JsonProperty("Reservation")]
		public MewsReservation Reservation { get; set; }
	}
}
