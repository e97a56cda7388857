/*
 * Maps an accounting category's string id, name and active flag from PascalCase JSON keys.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsAccountingCategory
	{
		[JsonProperty("Id")]
		public string Id { get; set; }

		[JsonProperty("Name")]
		public string Name { get; set; }

		[JsonProperty("IsActive")]
		public bool IsActive { get; set; }
	}
}
