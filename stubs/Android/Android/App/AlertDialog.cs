// Stand-in for the Android host (Mono.Android): android.app.AlertDialog and its Builder: a dialog with
// a title, a message or a custom view, a list of items, and up to three buttons. The buttons are
// Button views (GetButton) whose click calls the given handler and closes the dialog; list items are
// rows of a ListView whose item click calls the item handler.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App;

[Register ("android/app/AlertDialog", DoNotGenerateAcw = true)]
public class AlertDialog : Dialog
{
	readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs>? handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>?)> ();
	readonly Dictionary<int, Button> buttonViews = new Dictionary<int, Button> ();
	IListAdapter? itemsAdapter;
	EventHandler<DialogClickEventArgs>? itemsHandler;
	bool singleChoice;
	int checkedItem = -1;
	ListView? listView;

	protected AlertDialog (Context context) : base (context)
	{
	}

	protected AlertDialog (Context context, int themeResId) : base (context, themeResId)
	{
	}

	protected AlertDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public string? Message { get; private set; }

	/// <summary>The custom view given with SetView, if any.</summary>
	public View? View { get; private set; }

	/// <summary>The list of items (SetItems, SetSingleChoiceItems, SetAdapter), or null.</summary>
	public ListView? ListView => listView;

	public void SetMessage (string? message)
	{
		Message = message;
	}

	public void SetView (View? view)
	{
		View = view;
	}

	/// <summary>
	/// The icon is ignored in this stub; Android shows it beside the title.
	/// </summary>
	public void SetIcon (int iconId)
	{
	}

	/// <summary>The positive button (the old one-button API).</summary>
	public void SetButton (string? text, EventHandler<DialogClickEventArgs>? handler)
	{
		SetButton ((int) DialogButtonType.Positive, text, handler);
	}

	public void SetButton (int whichButton, string? text, EventHandler<DialogClickEventArgs>? handler)
	{
		// A null text is kept as an empty string and the button is still shown; Android hides a
		// button whose text is empty.
		buttons [whichButton] = (text ?? string.Empty, handler);
		if (buttonViews.TryGetValue (whichButton, out var view))
			view.Text = text;
	}

	/// <summary>The button (DialogButtonType value) as a view, once the dialog was shown; null when it has none.</summary>
	public Button? GetButton (int whichButton)
	{
		return buttonViews.TryGetValue (whichButton, out var view) ? view : null;
	}

	/// <summary>Stand-in: the buttons the dialog has (DialogButtonType value and text).</summary>
	public IReadOnlyList<KeyValuePair<int, string>> Buttons {
		get {
			var list = new List<KeyValuePair<int, string>> ();
			foreach (var which in new [] { (int) DialogButtonType.Positive, (int) DialogButtonType.Negative, (int) DialogButtonType.Neutral })
				if (buttons.TryGetValue (which, out var b))
					list.Add (new KeyValuePair<int, string> (which, b.text));
			return list;
		}
	}

	internal void SetItems (IListAdapter adapter, bool single, int checkedItem, EventHandler<DialogClickEventArgs>? handler)
	{
		itemsAdapter = adapter;
		itemsHandler = handler;
		singleChoice = single;
		this.checkedItem = checkedItem;
	}

	protected override void OnCreate (Android.OS.Bundle? savedInstanceState)
	{
		base.OnCreate (savedInstanceState);
		// The title and message are not put in the content, unlike Android, which shows them above
		// the custom view and list.
		var content = new LinearLayout (Context) { Orientation = Orientation.Vertical };
		if (View != null)
			content.AddView (View);
		if (itemsAdapter != null) {
			listView = new ListView (Context);
			if (singleChoice)
				listView.ChoiceMode = ChoiceMode.Single;
			listView.Adapter = itemsAdapter;
			if (singleChoice && checkedItem >= 0)
				listView.SetItemChecked (checkedItem, true);
			listView.ItemClick += (sender, e) => {
				itemsHandler?.Invoke (this, new DialogClickEventArgs (e.Position));
				if (!singleChoice)
					Dismiss ();
			};
			content.AddView (listView);
		}
		foreach (var which in new [] { (int) DialogButtonType.Positive, (int) DialogButtonType.Negative, (int) DialogButtonType.Neutral }) {
			if (!buttons.ContainsKey (which))
				continue;
			var button = new Button (Context) { Text = buttons [which].text };
			var id = which;
			button.DefaultClick = () => {
				buttons [id].handler?.Invoke (this, new DialogClickEventArgs (id));
				Dismiss ();
			};
			buttonViews [which] = button;
			content.AddView (button);
		}
		Window!.SetContentView (content);
	}

	[Register ("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
	public class Builder : Java.Lang.Object
	{
		readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>> ();
		bool cancelable = true;

		public Builder (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Context = context;
		}

		/// <summary>
		/// The theme is ignored here; Android builds the dialog with it.
		/// </summary>
		public Builder (Context context, int themeResId) : this (context)
		{
		}

		public Context Context { get; }

		Builder Step (Action<AlertDialog> step)
		{
			steps.Add (step);
			return this;
		}

		public Builder SetTitle (string? title) => Step (d => d.SetTitle (title));

		public Builder SetTitle (int titleId) => SetTitle (Context.GetString (titleId));

		public Builder SetMessage (string? message) => Step (d => d.SetMessage (message));

		public Builder SetMessage (int messageId) => SetMessage (Context.GetString (messageId));

		/// <summary>
		/// The icon is not recorded, so the built dialog has none; Android shows it.
		/// </summary>
		public Builder SetIcon (int iconId) => this;

		public Builder SetView (View? view) => Step (d => d.SetView (view));

		public Builder SetView (int layoutResId) => Step (d => d.SetView (LayoutInflater.InflateLayout (Context, layoutResId)));

		public Builder SetCancelable (bool cancelable)
		{
			this.cancelable = cancelable;
			return this;
		}

		public Builder SetPositiveButton (string? text, EventHandler<DialogClickEventArgs>? handler) => Step (d => d.SetButton ((int) DialogButtonType.Positive, text, handler));

		public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs>? handler) => SetPositiveButton (Context.GetString (textId), handler);

		public Builder SetNegativeButton (string? text, EventHandler<DialogClickEventArgs>? handler) => Step (d => d.SetButton ((int) DialogButtonType.Negative, text, handler));

		public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs>? handler) => SetNegativeButton (Context.GetString (textId), handler);

		public Builder SetNeutralButton (string? text, EventHandler<DialogClickEventArgs>? handler) => Step (d => d.SetButton ((int) DialogButtonType.Neutral, text, handler));

		public Builder SetNeutralButton (int textId, EventHandler<DialogClickEventArgs>? handler) => SetNeutralButton (Context.GetString (textId), handler);

		public Builder SetPositiveButton (string? text, IDialogInterfaceOnClickListener? listener) => SetPositiveButton (text, Handler (listener));

		public Builder SetNegativeButton (string? text, IDialogInterfaceOnClickListener? listener) => SetNegativeButton (text, Handler (listener));

		public Builder SetNeutralButton (string? text, IDialogInterfaceOnClickListener? listener) => SetNeutralButton (text, Handler (listener));

		static EventHandler<DialogClickEventArgs>? Handler (IDialogInterfaceOnClickListener? listener)
			=> listener == null ? null : (s, e) => listener.OnClick (s as IDialogInterface, e.Which);

		/// <summary>A plain list: a tap on a row calls the handler (Which = row) and closes the dialog.</summary>
		public Builder SetItems (string[] items, EventHandler<DialogClickEventArgs>? handler)
			=> Step (d => d.SetItems (new ArrayAdapter<string> (Context, global::Android.Resource.Layout.SelectDialogItem, items), false, -1, handler));

		public Builder SetItems (IList<string> items, EventHandler<DialogClickEventArgs>? handler) => SetItems (new List<string> (items).ToArray (), handler);

		/// <summary>A list of the adapter's rows: a tap calls the handler (Which = row) and closes the dialog.</summary>
		public Builder SetAdapter (IListAdapter? adapter, EventHandler<DialogClickEventArgs>? handler)
			=> Step (d => d.SetItems (adapter ?? new ArrayAdapter<string> (Context, global::Android.Resource.Layout.SelectDialogItem, new string [0]), false, -1, handler));

		/// <summary>A radio list: a tap checks the row and calls the handler; the dialog stays open.</summary>
		public Builder SetSingleChoiceItems (string[] items, int checkedItem, EventHandler<DialogClickEventArgs>? handler)
			=> Step (d => d.SetItems (new ArrayAdapter<string> (Context, global::Android.Resource.Layout.SelectDialogSingleChoice, items), true, checkedItem, handler));

		public Builder SetSingleChoiceItems (IList<string> items, int checkedItem, EventHandler<DialogClickEventArgs>? handler)
			=> SetSingleChoiceItems (new List<string> (items).ToArray (), checkedItem, handler);

		public Builder SetSingleChoiceItems (IListAdapter? adapter, int checkedItem, EventHandler<DialogClickEventArgs>? handler)
			=> Step (d => d.SetItems (adapter!, true, checkedItem, handler));

		public AlertDialog Create ()
		{
			var dialog = new AlertDialog (Context);
			foreach (var step in steps)
				step (dialog);
			dialog.SetCancelable (cancelable);
			return dialog;
		}

		public AlertDialog Show ()
		{
			var dialog = Create ();
			dialog.Show ();
			return dialog;
		}
	}
}
