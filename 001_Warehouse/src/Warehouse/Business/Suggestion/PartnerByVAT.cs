/*
 * Suggests creating a missing partner whose TaxNumber is the typed value, listed in one Values
 * row. The new partner reaches subscribers through OnSuggestedArgs when the suggestion is chosen.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class PartnerByVAT : SuggestionProvider
	{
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
			// Title and label go through Translator.GetString, so the shown text follows the
			// active localization, which TranslationContext can switch for a scope.
			var entity = new SuggestionEntity
			{
				Icon = SuggestionEntityIcon.None,
				Title = Translator.GetString("Artikul po \u0414\u0414\u0421:"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(
					new Entities.Partner { TaxNumber = value }
				),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("\u0414\u0414\u0421:"), value
					)
				},
			};

			return new[] {entity};
		}
	}
}
