/*
 * Nested reservation reference holding its Guid id and string number.
 */
using System;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsReservation
	{
		[JsonProperty("Id")]
		public Guid Id { get; set; }

		[JsonProperty("Number")]
		public string Number { get; set; }
	}
}
