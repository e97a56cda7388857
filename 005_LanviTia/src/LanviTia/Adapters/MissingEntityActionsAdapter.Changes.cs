using System.ComponentModel;

namespace LanviTia.Adapters
{
	partial class MissingEntityActionsAdapter
	{
		/// <summary>
		/// A suggestion shown in the list changed (title, values, icon): the rows are drawn again on the UI thread.
		/// </summary>
		void SuggestionOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ApplicationDomain.Invoke(NotifyDataSetChanged);
		}
	}
}
