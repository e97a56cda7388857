/*
 * Outer JSON object whose Enterprise member carries the currency list.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsConfigurationWrapper
	{
		[JsonProperty("Enterprise")]
		public MewsConfigurationHolder Enterprise { get; set; }
	}
}
