/*
 * Reads the message text from a JSON object's error key.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockError
	{
		[JsonProperty("error")]
		public string Error { get; set; }
	}
}
