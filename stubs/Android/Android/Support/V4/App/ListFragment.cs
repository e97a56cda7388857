// Stand-in for the Android host (Mono.Android + support library v4): ListFragment, a fragment that
// shows a ListView (inside a FrameLayout) of its ListAdapter; a row tap calls OnListItemClick.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App;

[Register ("android/support/v4/app/ListFragment", DoNotGenerateAcw = true)]
public class ListFragment : Fragment
{
	ListView? listView;
	IListAdapter? adapter;

	public ListFragment ()
	{
	}

	protected ListFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public ListView ListView => listView ?? throw new InvalidOperationException ("Content view not yet created");

	public IListAdapter? ListAdapter {
		get => adapter;
		set {
			adapter = value;
			if (listView != null)
				listView.Adapter = value;
		}
	}

	public int SelectedItemPosition => listView?.SelectedItemPosition ?? -1;

	public override Android.Views.View? OnCreateView (LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
	{
		var frame = new FrameLayout (inflater.Context);
		frame.AddView (new ListView (inflater.Context) { Id = global::Android.Resource.Id.List });
		return frame;
	}

	public override void OnViewCreated (Android.Views.View view, Bundle? savedInstanceState)
	{
		base.OnViewCreated (view, savedInstanceState);
		listView = view as ListView ?? view.FindViewById<ListView> (global::Android.Resource.Id.List)
			?? throw new InvalidOperationException ("Your content must have a ListView whose id attribute is 'android.R.id.list'");
		listView.ItemClick += (sender, e) => OnListItemClick (listView, e.View!, e.Position, e.Id);
		if (adapter != null)
			listView.Adapter = adapter;
	}

	public virtual void OnListItemClick (ListView l, Android.Views.View v, int position, long id)
	{
	}
}
