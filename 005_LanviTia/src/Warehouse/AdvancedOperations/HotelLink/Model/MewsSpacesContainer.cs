/*
 * Wraps the Spaces array for JSON deserialization.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsSpacesContainer
	{
		[JsonProperty("Spaces")]
		public MewsSpace[] Spaces { get; set; }
	}
}
