/*
 * Offers one suggestion for creating a missing item whose code is the typed value. The extension
 * attribute registers it at the FindMissingEntity path, where SuggestionProvider.All collects the
 * providers and sorts them by Order.
 */
using System.Collections.Generic;
using System.Text;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class ItemByCode : SuggestionProvider
	{
		/// <summary>
		/// Order 30 puts this provider after the item-by-name provider, which returns 10.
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
				Title = Translator.GetString("Artikul po kod:"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(
					new Entities.Item {Code = value}),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("Ko\u0434:"), value
					)
				},
			};

			return new[] {entity};
		}
	}
}
