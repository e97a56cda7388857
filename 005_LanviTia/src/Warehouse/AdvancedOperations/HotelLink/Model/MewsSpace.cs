/*
 * Maps a space entry: Guid id, active flag, type and number, all read from PascalCase JSON keys.
 */
using System;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class MewsSpace
	{
		[JsonProperty("Id")]
		public Guid Id { get; set; }

		[JsonProperty("IsActive")]
		public bool IsActive { get; set; }

		[JsonProperty("Type")]
		public string Type { get; set; }

		[JsonProperty("Number")]
		public string Number { get; set; }
	}
}
