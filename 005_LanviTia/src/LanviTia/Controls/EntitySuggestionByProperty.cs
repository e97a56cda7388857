using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Suggestion;

namespace LanviTia.Controls
{
    /// <summary>
    /// Looks up an entity by one of its properties (e.g. a partner by UIC or VAT number) through
    /// the suggestion providers that know that property.
    /// </summary>
    internal static class EntitySuggestionByProperty
    {
        /// <summary>
        /// The button looks up the entry's text; an entity found is given to onEntityFound on the
        /// UI thread. Without a provider for the property the button is hidden.
        /// </summary>
        public static void AddEntrySuggestionLookup(TextView entry, Button button, string property, SuggestionEntityType entityType, Action<object> onEntityFound)
        {
            var providers = SuggestionPropertyProvider.All.Where(p => p.CheckAvailableForProperty(property, entityType)).ToList();
            if (providers.Count == 0)
            {
                button.Visibility = ViewStates.Gone;
                return;
            }

            button.Visibility = ViewStates.Visible;
            button.Text = Translator.GetString("Find");
            button.Click += (sender, e) =>
            {
                string value = entry.Text?.Trim();
                if (string.IsNullOrEmpty(value))
                {
                    ComponentHelper.ShortToast(entry.Context, Translator.GetString("Enter a value to look for."));
                    return;
                }

                ApplicationDomain.InvokeBackgroundAction(() =>
                {
                    foreach (var provider in providers)
                        provider.GetSuggestedEntityByProperty(value, entity =>
                        {
                            if (entity != null)
                                ApplicationDomain.Invoke(() => onEntityFound(entity));
                        });
                }, Translator.GetString("Looking up..."));
            };
        }
    }
}
