/*
 * Suggests creating a missing partner whose Name is the typed value, shown under a name label.
 * Unlike the item-by-name provider, it has no fallback for a blank value and adds no further rows.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class PartnerByName : SuggestionProvider
	{
		/// <summary>
		/// Order 10 makes this the first partner suggestion in the sorted All list.
		/// </summary>
		protected override int Order
		{
			get { return 10; }
		}

		public override SuggestionEntity[] GetSuggestions(
			string value,
			Operation operation,
			OperationDetail operDetail,
			OperationType operationType, 
			PriceGroup priceGroup)
		{
			var entity = new SuggestionEntity
			{
				Icon = SuggestionEntityIcon.None,
				Title = Translator.GetString("Partner po ime:"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(
					new Entities.Partner {Name = value}),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("Ime:"), value
					)
				},
			};

			return new[] {entity};
		}
	}
}
