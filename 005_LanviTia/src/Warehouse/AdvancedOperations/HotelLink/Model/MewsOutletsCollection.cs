/*
 * Wraps the Outlets array for JSON deserialization.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsOutletsCollection
	{
		[JsonProperty("Outlets")]
		public MewsOutlet[] Outlets { get; set; }
	}
}
