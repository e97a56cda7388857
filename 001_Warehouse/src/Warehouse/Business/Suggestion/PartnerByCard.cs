/*
 * Suggests creating a missing partner whose CardNumber is the typed value, shown in one Values
 * row. The value is copied as given, so a blank value yields a partner with a blank card number.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class PartnerByCard : SuggestionProvider
	{
		/// <summary>
		/// Order 30 is shared with the VAT and item-by-code providers. The stable OrderBy keeps
		/// their relative order of discovery.
		/// </summary>
		protected override int Order
		{
			get { return 30; }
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
				Title = Translator.GetString("Artikul po bulstat:"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(
					new Entities.Partner { CardNumber = value }),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("Karta:"), value
					)
				},
			};

			return new[] {entity};
		}
	}
}
