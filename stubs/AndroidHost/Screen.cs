// The Android host stand-in's console start: the current screen as text. Called on the UI thread.
// Layout:
//   == <activity class> "<title>" ==            (subtitle, [up] when the action bar shows the up button)
//   <indent><id name or -> <Type> "<text>" [x]/[ ] (disabled) (invisible) (gone) hint="…" error="…" *focused*
//     a list: (N rows) and a line per row "[i] <row's texts>"; a spinner: the selected row and its choices
//   menu: <id> "<title>" …                       (the visible items of the options menu)
//   -- dialog "<title>" --                       (each open dialog: message, view, list rows, buttons)
//   toast: "<text>"                              (toasts shown since the last screen)
//   intent: …                                    (intents sent outside the app since the last screen)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost;

sealed class Screen
{
	readonly AppResources resources;
	int toastsSeen;
	int intentsSeen;

	public Screen (AppResources resources)
	{
		this.resources = resources;
	}

	public string Render ()
	{
		var sb = new StringBuilder ();
		var activity = ActivityThread.CurrentActivity;
		if (activity == null) {
			sb.AppendLine ("== no activity: the app has no screen ==");
		} else {
			sb.Append ("== ").Append (activity.GetType ().FullName).Append (' ').Append (Quote (Title (activity)));
			var bar = ActionBar (activity);
			if (bar.subtitle != null)
				sb.Append (" / ").Append (Quote (bar.subtitle));
			if (bar.up)
				sb.Append (" [up: menu home]");
			sb.AppendLine (" ==");
			var decor = activity.Window.DecorView as ViewGroup;
			if (decor != null)
				foreach (var child in decor.Children)
					View (sb, child, 0);
			Menu (sb, activity);
		}
		foreach (var dialog in Dialog.OpenDialogs)
			DialogText (sb, dialog);
		var toasts = Toast.Shown;
		for (; toastsSeen < toasts.Count; toastsSeen++)
			sb.Append ("toast: ").AppendLine (Quote (toasts [toastsSeen].Text));
		var intents = ActivityThread.ExternalIntents;
		for (; intentsSeen < intents.Count; intentsSeen++)
			sb.Append ("intent (outside the app): ").AppendLine (intents [intentsSeen].ToString ());
		if (ActivityThread.DocumentRequest is Intent document)
			sb.Append ("document picker (pick NAME | back): ").Append (document.Action == Intent.ActionCreateDocument ? "create " + Quote (document.GetStringExtra (Intent.ExtraTitle)) : "open")
				.Append (" in ").AppendLine (ActivityThread.DocumentsFolder);
		return sb.ToString ();
	}

	string? Title (Activity activity)
	{
		var bar = ActionBar (activity);
		var title = bar.title ?? activity.Title;
		return title != null && title.StartsWith ("@string/", StringComparison.Ordinal) ? resources.ResolveText (title) : title;
	}

	/// <summary>The support action bar's title, subtitle and up button, if the activity has one (read by reflection: AppCompatActivity.SupportActionBar).</summary>
	static (string? title, string? subtitle, bool up) ActionBar (Activity activity)
	{
		try {
			var bar = activity.GetType ().GetProperty ("SupportActionBar")?.GetValue (activity);
			if (bar == null)
				return (null, null, false);
			var type = bar.GetType ();
			return (type.GetProperty ("Title")?.GetValue (bar) as string, type.GetProperty ("Subtitle")?.GetValue (bar) as string,
				type.GetProperty ("DisplayHomeAsUp")?.GetValue (bar) is true);
		} catch (Exception) {
			return (null, null, false);
		}
	}

	public string IdName (View view) => view.Id == Android.Views.View.NoId ? "-" : resources.NameOf ("id", view.Id) ?? "#" + view.Id.ToString ("x8");

	static string Quote (string? text) => text == null ? "(null)" : "\"" + text.Replace ("\\", "\\\\").Replace ("\n", "\\n").Replace ("\"", "\\\"") + "\"";

	void View (StringBuilder sb, View view, int depth)
	{
		sb.Append (' ', depth * 2).Append (IdName (view)).Append (' ').Append (view.GetType ().Name).Append (State (view));
		if (view.Visibility == ViewStates.Gone) {
			sb.AppendLine ();
			return;
		}
		switch (view) {
		case AbsSpinner spinner:
			sb.AppendLine (Spinner (spinner));
			return;
		case AdapterView list:
			sb.Append (" (").Append (list.Count).AppendLine (list.Count == 1 ? " row)" : " rows)");
			for (int i = 0; i < list.RowViews.Count; i++)
				sb.Append (' ', depth * 2 + 2).Append ('[').Append (i).Append ("] ").AppendLine (Row (list.RowViews [i], list is AbsListView abs && abs.ChoiceMode != ChoiceMode.None ? abs.IsItemChecked (i) : (bool?) null));
			if (list.Count > list.RowViews.Count)
				sb.Append (' ', depth * 2 + 2).Append ("… ").Append (list.Count - list.RowViews.Count).AppendLine (" more");
			return;
		}
		sb.AppendLine ();
		if (view is ViewGroup group)
			foreach (var child in group.Children)
				View (sb, child, depth + 1);
	}

	/// <summary>What a view shows besides its id and type: text, check, state.</summary>
	string State (View view)
	{
		var sb = new StringBuilder ();
		if (view is ICheckable checkable)
			sb.Append (checkable.Checked ? " [x]" : " [ ]");
		if (view is TextView text) {
			sb.Append (' ').Append (Quote (text.Text));
			if (string.IsNullOrEmpty (text.Text) && !string.IsNullOrEmpty (text.Hint))
				sb.Append (" hint=").Append (Quote (text.Hint));
			if (!string.IsNullOrEmpty (text.Error))
				sb.Append (" error=").Append (Quote (text.Error));
		}
		if (view is ProgressBar progress && !progress.Indeterminate)
			sb.Append (' ').Append (progress.Progress).Append ('/').Append (progress.Max);
		if (view.GetType ().GetProperty ("CurrentItem")?.GetValue (view) is int page && view is ViewGroup)
			sb.Append (" page ").Append (page);
		if (!view.Enabled)
			sb.Append (" (disabled)");
		if (view.Visibility == ViewStates.Invisible)
			sb.Append (" (invisible)");
		else if (view.Visibility == ViewStates.Gone)
			sb.Append (" (gone)");
		if (view.IsFocused)
			sb.Append (" *focused*");
		return sb.ToString ();
	}

	string Spinner (AbsSpinner spinner)
	{
		var sb = new StringBuilder ();
		var position = spinner.SelectedItemPosition;
		sb.Append (" selected ").Append (position);
		if (position >= 0 && spinner.SelectedView is View selected)
			sb.Append (' ').Append (Row (selected, null));
		var choices = spinner.DropDownRows.Select (r => Row (r, null)).ToList ();
		sb.Append (" of [").Append (string.Join (" | ", choices)).Append (']');
		return sb.ToString ();
	}

	/// <summary>A row on one line: the visible texts and checks of its views (with their id names).</summary>
	string Row (View row, bool? chosen)
	{
		var parts = new List<string> ();
		Leaves (row, parts);
		var text = parts.Count == 0 ? row.GetType ().Name : string.Join (" | ", parts);
		return chosen == null ? text : (chosen.Value ? "(*) " : "( ) ") + text;
	}

	void Leaves (View view, List<string> parts)
	{
		if (view.Visibility != ViewStates.Visible)
			return;
		if (view is AdapterView inner) {
			parts.Add (IdName (inner) + " (" + inner.Count + " rows)");
			return;
		}
		if (view is ViewGroup group) {
			foreach (var child in group.Children)
				Leaves (child, parts);
			return;
		}
		var name = view.Id == Android.Views.View.NoId || view.Id == Android.Resource.Id.Text1 || view.Id == Android.Resource.Id.Text2 ? "" : IdName (view) + " ";
		if (view is ICheckable checkable)
			parts.Add (name + (checkable.Checked ? "[x] " : "[ ] ") + Quote ((view as TextView)?.Text ?? ""));
		else if (view is TextView text)
			parts.Add (name + Quote (text.Text) + (view.Enabled ? "" : " (disabled)"));
		else if (name.Length > 0 && view.GetType () != typeof (View))
			parts.Add (name + view.GetType ().Name);
	}

	void Menu (StringBuilder sb, Activity activity)
	{
		if (activity.OptionsMenu is not OptionsMenu menu)
			return;
		var items = menu.AllItems.Where (i => i.IsVisible).ToList ();
		if (items.Count == 0)
			return;
		sb.Append ("menu:");
		foreach (var item in items) {
			sb.Append (item == items [0] ? " " : " | ").Append (item.ItemId == 0 ? "-" : resources.NameOf ("id", item.ItemId) ?? "#" + item.ItemId.ToString ("x8")).Append (' ').Append (Quote (item.Title));
			if (item.IsCheckable)
				sb.Append (item.IsChecked ? " [x]" : " [ ]");
			if (!item.IsEnabled)
				sb.Append (" (disabled)");
			if (item.HasSubMenu)
				sb.Append (" (sub-menu)");
		}
		sb.AppendLine ();
	}

	void DialogText (StringBuilder sb, Dialog dialog)
	{
		sb.Append ("-- dialog ").Append (dialog.GetType ().Name == "AlertDialog" ? "" : dialog.GetType ().Name + " ").Append (dialog.Title == null ? "" : Quote (dialog.Title) + " ").AppendLine ("--");
		if (dialog is AlertDialog alert) {
			if (alert.Message != null)
				sb.Append ("  message: ").AppendLine (Quote (alert.Message));
			if (alert.View != null)
				View (sb, alert.View, 1);
			if (alert.ListView is ListView list) {
				sb.Append ("  items (dialog N):").AppendLine ();
				for (int i = 0; i < list.RowViews.Count; i++)
					sb.Append ("    [").Append (i).Append ("] ").AppendLine (Row (list.RowViews [i], list.ChoiceMode != ChoiceMode.None ? list.IsItemChecked (i) : (bool?) null));
			}
			var buttons = alert.Buttons;
			if (buttons.Count > 0) {
				sb.Append ("  buttons:");
				foreach (var button in buttons)
					sb.Append (button.Key == buttons [0].Key ? " " : " | ").Append (ButtonName (button.Key)).Append (' ').Append (Quote (button.Value));
				sb.AppendLine ();
			}
		} else if (dialog.Window?.DecorView is ViewGroup decor) {
			foreach (var child in decor.Children)
				View (sb, child, 1);
		}
	}

	public static string ButtonName (int which) => which switch {
		(int) DialogButtonType.Positive => "positive",
		(int) DialogButtonType.Negative => "negative",
		(int) DialogButtonType.Neutral => "neutral",
		_ => which.ToString (),
	};
}
