// Stand-in for the Android host (Mono.Android + support library v7): SearchView, the search box of an
// action bar. Typing (the host's "type" on its text box) tells the query listener.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget;

[Register ("android/support/v7/widget/SearchView", DoNotGenerateAcw = true)]
public class SearchView : LinearLayout
{
	IOnQueryTextListener? listener;
	readonly EditText box;

	public SearchView (Context? context) : base (context)
	{
		box = new EditText (context) { Id = SearchSrcTextId };
		box.TextChanged += (s, e) => {
			var text = box.Text ?? string.Empty;
			if (QueryTextChange != null)
				QueryTextChange (this, new QueryTextChangeEventArgs (true, text));
			listener?.OnQueryTextChange (text);
		};
		AddView (box);
	}

	protected SearchView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		box = new EditText (Context);
	}

	/// <summary>Stand-in: the id of the search view's text box.</summary>
	public const int SearchSrcTextId = 0x7f0a0001;

	public event EventHandler<QueryTextChangeEventArgs>? QueryTextChange;

	public event EventHandler<CloseEventArgs>? Close;

	public string Query => box.Text ?? string.Empty;

	/// <summary>
	/// This stub only ever calls OnQueryTextChange; Android also calls OnQueryTextSubmit when the
	/// query is submitted.
	/// </summary>
	public void SetOnQueryTextListener (IOnQueryTextListener? listener) => this.listener = listener;

	public interface IOnQueryTextListener
	{
		bool OnQueryTextChange (string newText);

		bool OnQueryTextSubmit (string query);
	}

	public class QueryTextChangeEventArgs : EventArgs
	{
		public QueryTextChangeEventArgs (bool handled, string newText)
		{
			Handled = handled;
			NewText = newText;
		}

		public bool Handled { get; set; }

		public string NewText { get; }
	}

	public class CloseEventArgs : EventArgs
	{
		public CloseEventArgs (bool handled) => Handled = handled;

		public bool Handled { get; set; }
	}
}

[Register ("android/support/v7/widget/Toolbar", DoNotGenerateAcw = true)]
public class Toolbar : ViewGroup
{
	public Toolbar (Context? context) : base (context)
	{
	}

	protected Toolbar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public string? Title { get; set; }
}
