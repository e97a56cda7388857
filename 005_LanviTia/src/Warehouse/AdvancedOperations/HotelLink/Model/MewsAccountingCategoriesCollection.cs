/*
 * Wraps the AccountingCategories array of a JSON document for deserialization.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsAccountingCategoriesCollection
	{
		[JsonProperty("AccountingCategories")]
		public MewsAccountingCategory[] AccountingCategories { get; set; }
	}
}
