/*
 * Suggests creating a missing partner whose Bulstat is the typed value, shown in one Values row.
 * It is registered at the FindMissingEntity path.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class PartnerByBulstat : SuggestionProvider
	{
		/// <summary>
		/// Order 20 falls between the by-name provider (10) and the card and VAT providers (30).
		/// OrderBy is stable, so providers with equal Order keep the order in which they were
		/// found.
		/// </summary>
		protected override int Order
		{
			get { return 20; }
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
					new Entities.Partner { Bulstat = value }),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("Bulstat"), value
					)
				},
			};

			return new[] {entity};
		}
	}
}
