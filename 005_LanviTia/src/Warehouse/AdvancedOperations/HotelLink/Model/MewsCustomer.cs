/*
 * Holds the customer's classification strings from the Classifications array.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsCustomer
	{
		[JsonProperty("Classifications")]
		public string[] Classifications { get; set; }
	}
}
