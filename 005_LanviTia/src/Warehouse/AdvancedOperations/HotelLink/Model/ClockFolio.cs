/*
 * Maps a folio's numeric id and currency string from JSON.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockFolio
	{
		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("currency")]
		public string Currency { get; set; }
	}
}
