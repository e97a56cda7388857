/*
 * Base class for providers found under FindMissingEntity. CheckAvailableFor, which returns true
 * unless overridden, says whether a provider fits a value, detail and entity type; GetSuggestions
 * returns the entities to show. Controller is a static slot shared by all providers for UI calls
 * such as the enable-suggestions message.
 */
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Mono.Addins;

namespace Warehouse.Business.Suggestion
{
	[TypeExtensionPoint ("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public abstract class SuggestionProvider
	{
		protected abstract int Order { get; }

		public virtual bool CheckAvailableFor(
			string value, OperationDetail operDetail,
			SuggestionEntityType entityType) => true;

		public abstract SuggestionEntity[] GetSuggestions(
			string value, Operation operation,
			OperationDetail operDetail, OperationType operationType,
			PriceGroup priceGroup);

		protected SuggestionProvider() {}

		private static List<SuggestionProvider> _mAll;
		/// <summary>
		/// Built once on first access and then cached. Add-in instances that are not
		/// SuggestionProvider are dropped, and the rest are sorted ascending by Order; ties keep
		/// discovery order because OrderBy is stable.
		/// </summary>
		public static List<SuggestionProvider> All =>
			_mAll = _mAll ?? AddinManager.FindDrivers(
				"/Warehouse/Business/Suggestion/FindMissingEntity"
			).Cast<ExtensionNode>().Select(
				node => node.GetInstance()
			).OfType<SuggestionProvider>().OrderBy(
				node => node.Order
			).ToList();

		private static SuggestionProviderControllerBase _mController;
		public static SuggestionProviderControllerBase Controller
		{
			get { return _mController; }
			set { _mController = value; }
		}
	}

	public abstract class SuggestionProviderControllerBase
	{
		public abstract void ShowEnableSuggestionsMessage();
	}
}
