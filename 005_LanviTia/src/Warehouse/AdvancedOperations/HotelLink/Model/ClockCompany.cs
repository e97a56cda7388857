/*
 * Holds a company and its folio read from JSON; ToString appends " - " and the folio name only
 * when that name is not blank.
 */
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockCompany
	{
		[JsonProperty("company_name")]
		public string CompanyName { get; set; }

		[JsonProperty("folio_id")]
		public string FolioId { get; set; }

		[JsonProperty("folio_name")]
		public string FolioName { get; set; }

		public override string ToString()
		{
			return CompanyName + (string.IsNullOrWhiteSpace(FolioName) ? "" : " - " + FolioName);
		}
	}
}
