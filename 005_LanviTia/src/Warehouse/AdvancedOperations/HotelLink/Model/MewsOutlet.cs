/*
 * Maps an outlet's string id, name and active flag from JSON.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsOutlet
	{
		[JsonProperty("Id")]
		public string Id { get; set; }

		[JsonProperty("Name")]
		public string Name { get; set; }

		[JsonProperty("IsActive")]
		public bool IsActive { get; set; }
	}
}
