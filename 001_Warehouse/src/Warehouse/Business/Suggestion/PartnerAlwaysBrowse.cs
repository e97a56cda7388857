/*
 * Offers one partner suggestion with a null entity. It is available only for partner lookups by
 * users with access to the expert-right path. Choosing it runs BeforeSuggested, which shows the
 * controller's enable-suggestions message and turns off ShowPartnerSuggestionsWhenNotFound. Order
 * 110 sorts it after PartnerBrowse.
 */
using System.Text;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	public class PartnerAlwaysBrowse : SuggestionProvider
	{
		protected override int Order
		{
			get { return 110; }
		}

		/// <summary>
		/// Both checks must pass; value and operDetail are ignored.
		/// </summary>
		public override bool CheckAvailableFor(
			string value,
			OperationDetail operDetail,
			SuggestionEntityType entityType)
		{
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
				Title = Translator.GetString("Partner po izbor:"),
				OnSuggestedArgs = new EntitySuggestedEventArgs(null),
				BeforeSuggested = delegate
				{
					// Controller is the static instance set through SuggestionProvider.Controller.
					// It must be assigned before this delegate runs.
					SuggestionProvider.Controller.ShowEnableSuggestionsMessage();
					BusinessDomain.AppConfiguration.ShowPartnerSuggestionsWhenNotFound = false;
					return true;
				},
			};

			return new[] {entity};
		}
	}
}
