/*
 * Wraps the Services array for JSON deserialization.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsServicesCollection
	{
		[JsonProperty("Services")]
		public MewsService[] Services { get; set; }
	}
}
