/*
 * Offers one partner suggestion titled for picking a partner. Its event args carry a null entity,
 * so what happens on choice is left to whoever handles OnSuggestedArgs. Order 100 places it just
 * ahead of the always-browse provider.
 */
using System.Text;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	public class PartnerBrowse : SuggestionProvider
	{
		protected override int Order
		{
			get { return 100; }
		}

		public override bool CheckAvailableFor(
			string value,
			OperationDetail operDetail,
			SuggestionEntityType entityType)
		{
			// Non-partner lookups are rejected first, then users without expert-right access.
			if (entityType != SuggestionEntityType.Partner)
				return false;

			if (!BusinessDomain.RestrictionTree.HasAccess(ExpertRightMetadata.Path))
				return false;

			return true;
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
				Icon = SuggestionEntityIcon.Partner,
				Title = Translator.GetString("Izberi partner"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(null)
			};

			return new[] {entity};
		}
	}
}
