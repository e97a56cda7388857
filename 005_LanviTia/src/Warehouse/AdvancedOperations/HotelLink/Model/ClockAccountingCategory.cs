/*
 * Deserialization target for one accounting category record; each property maps a snake_case JSON
 * key, and custom_fields keeps extra keys with untyped values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class ClockAccountingCategory
	{
		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("text")]
		public string Name { get; set; }

		[JsonProperty("tax_rate")]
		public double TaxRate { get; set; }

		[JsonProperty("currency")]
		public string Currency { get; set; }

		[JsonProperty("revenue_group")]
		public string RevenueGroup { get; set; }

		[JsonProperty("revenue_category")]
		public string RevenueCategory { get; set; }

		[JsonProperty("tax_code")]
		public string TaxCode { get; set; }

		[JsonProperty("custom_fields")]
		public Dictionary<string, object> CustomFields { get; set; }
	}
}
