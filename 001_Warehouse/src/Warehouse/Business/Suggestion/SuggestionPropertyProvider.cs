/*
 * Base class for add-ins found under the FindEntityByProperty path. CheckAvailableForProperty says
 * whether a provider handles a property for an entity type. GetSuggestedEntityByProperty reports a
 * found entity through a callback instead of a return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Addins;

namespace Warehouse.Business.Suggestion
{
	[TypeExtensionPoint ("/Warehouse/Business/Suggestion/FindEntityByProperty")]
	public abstract class SuggestionPropertyProvider
	{
		public abstract bool CheckAvailableForProperty(
			string property, SuggestionEntityType entityType);

		public abstract void GetSuggestedEntityByProperty(
			string value, Action<object> onEntityFound);

		protected SuggestionPropertyProvider() {}

		private static List<SuggestionPropertyProvider> _mAll;
		/// <summary>
		/// The list is built on first access from the add-in drivers at that path, keeping only
		/// instances of this type. It is then cached and never rebuilt.
		/// </summary>
		public static List<SuggestionPropertyProvider> All =>
			_mAll = _mAll ?? AddinManager.FindDrivers(
				"/Warehouse/Business/Suggestion/FindEntityByProperty"
			).Cast<ExtensionNode>().Select(
				node => node.GetInstance()
			).OfType<SuggestionPropertyProvider>().ToList();
	}
}
