// Stand-in for the Android host (Mono.Android): android.content.IntentFilter, the actions (and
// categories) a BroadcastReceiver is registered for.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/IntentFilter", DoNotGenerateAcw = true)]
public class IntentFilter : Java.Lang.Object
{
	readonly List<string> actions = new List<string> ();
	readonly List<string> categories = new List<string> ();

	public IntentFilter ()
	{
	}

	public IntentFilter (string? action)
	{
		AddAction (action);
	}

	public void AddAction (string? action)
	{
		if (action != null && !actions.Contains (action))
			actions.Add (action);
	}

	public void AddCategory (string? category)
	{
		if (category != null && !categories.Contains (category))
			categories.Add (category);
	}

	bool HasAction (string? action) => action != null && actions.Contains (action);

	/// <summary>Stand-in: the intent's action is one of the filter's and its categories are all in the filter.</summary>
	internal bool Matches (Intent intent)
	{
		if (!HasAction (intent.Action))
			return false;
		if (intent.Categories != null)
			foreach (var category in intent.Categories)
				if (!categories.Contains (category))
					return false;
		return true;
	}
}
