/*
 * Top-level JSON object wrapping the Customers array of customer entries.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsCustomersCollection
	{
		[JsonProperty("Customers")]
		public MewsCustomerWrapper[] Customers { get; set; }
	}
}
