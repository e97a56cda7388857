/*
 * Maps a currency entry; the JSON key Currency fills Name, next to the default and enabled flags.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsCurrency
	{
		[JsonProperty("Currency")]
		public string Name { get; set; }

		[JsonProperty("IsDefault")]
		public bool IsDefault { get; set; }

		[JsonProperty("IsEnabled")]
		public bool IsEnabled { get; set; }
	}
}
