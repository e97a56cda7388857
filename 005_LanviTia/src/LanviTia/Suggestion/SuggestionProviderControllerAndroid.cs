/*
 * Android controller for suggestions. Configure installs an instance as
 * SuggestionProvider.Controller, and the controller shows the enable-suggestions hint as a long
 * toast on the current activity, naming the Settings and Special menu path.
 */
using Warehouse.Business;
using Warehouse.Business.Suggestion;

namespace LanviTia.Suggestion
{
	public class SuggestionProviderControllerAndroid : SuggestionProviderControllerBase
	{
		public static void Configure()
		{
			SuggestionProvider.Controller = new SuggestionProviderControllerAndroid();
		}

		public override void ShowEnableSuggestionsMessage()
		{
			ComponentHelper.LongToast(ApplicationDomain.CurrentActivity, string.Format(Translator.GetString("You can enable the suggestions from {0}->{1}"), Translator.GetString("Settings"), Translator.GetString("Special")));
		}
	}
}
