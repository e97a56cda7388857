/*
 * Holds the Currencies array found inside the Enterprise object.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsConfigurationHolder
	{
		[JsonProperty("Currencies")]
		public MewsCurrency[] Currencies { get; set; }
	}
}
