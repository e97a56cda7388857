// The Android host stand-in's console start (the host's part of Android and no more): it sets the
// data folder, reads the app's resources, creates the app's [Application] class and calls OnCreate,
// starts its [Activity (MainLauncher = true)] activity, then reads commands from standard input, one a
// line, and prints the screen after each one (see Screen.cs). Ids are the names in the resources.
//
//   click ID            a tap on the view (button, check box, any view with a click handler)
//   longclick ID        a long press on the view
//   type ID TEXT        the text box (EditText) gets the focus and TEXT as its text ("…" keeps outer spaces)
//   check ID            a tap on a check box / radio button / switch (it toggles)
//   select ID N         the spinner selects row N (a view pager shows page N)
//   item ID N           a tap on row N of the list (an auto-complete box picks suggestion N)
//   longitem ID N       a long press on row N of the list
//   menu ID             the options-menu item, by id name or title (ID "home": the action bar's up button)
//   dialog positive|negative|neutral|N   a button of the dialog on top, or its list row N (waits up to 10 s for one)
//   camera CODE         the camera sees the barcode CODE: the app's next camera scan reads it (else a scan is cancelled)
//   pick [NAME]         the open document picker (ACTION_OPEN_DOCUMENT / ACTION_CREATE_DOCUMENT) returns the file
//                       NAME in <data folder>/Download (to create: made empty; NAME defaults to the suggested title)
//   back                the back key (closes the document picker unpicked, cancels the dialog on top, else the
//                       activity's OnBackPressed)
//   screen              prints the screen again
//   wait MS             waits MS milliseconds (for work the app does in the background)
//   until NAME [MS]     waits until the activity on screen is the one called NAME, at most MS ms (default 30000)
//   quit                ends the program (so does the end of the input)
// ID is a name from the resources (@+id/NAME; a menu item's open search box by the item's id), or "TEXT" in quotes: the first shown view with that text
// (for views the app makes in code, without an id; \n in TEXT is a line break), or a view class the screen prints
// without an id ("- FloatingActionButton"): the first shown view of that class (CLASS:N the one after N others,
// in the order the screen prints them). A view must be shown (and enabled) to be used, and
// while a dialog is open only the dialog on top can be used (as on Android).
// Empty lines and lines starting with # are skipped.
//
// Settings (command line option or environment variable):
//   --files DIR   LANVITIA_FILES_DIR  the app's data folder (Context.FilesDir); default <temp>/lanvitia/files
//   --app PATH    LANVITIA_APP        the app assembly; default 005_LanviTia next to this program
//   --res DIRS    LANVITIA_RES        resource folders (layout/, menu/, values/, AndroidManifest.xml), app
//                                     first, separated by ':'; default res/app then res/lib/* next to this program
//                 LANVITIA_SETTLE_MS  how long to let the app's background work settle after a command (default 50)
// Exit code: 0 at the end of the input, on quit or when the app has no activity left; 1 when the app dies
// (an exception on its UI thread that nothing handles) or cannot start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace AndroidHost;

static class Program
{
	static AppResources resources = null!;
	static Screen screen = null!;
	static int settleMillis = 50;
	static readonly List<string> notes = new List<string> ();
	static readonly Queue<string> cameraCodes = new Queue<string> ();

	static int Main (string [] args)
	{
		try {
			Console.OutputEncoding = new UTF8Encoding (false);
			Console.InputEncoding = new UTF8Encoding (false);
		} catch (Exception) {
		}
		string? app = Environment.GetEnvironmentVariable ("LANVITIA_APP");
		string? res = Environment.GetEnvironmentVariable ("LANVITIA_RES");
		string? files = Environment.GetEnvironmentVariable ("LANVITIA_FILES_DIR");
		for (int i = 0; i < args.Length; i++) {
			var value = i + 1 < args.Length ? args [i + 1] : null;
			switch (args [i]) {
			case "--app" when value != null: app = value; i++; break;
			case "--res" when value != null: res = value; i++; break;
			case "--files" when value != null: files = value; i++; break;
			default:
				Console.Error.WriteLine ("usage: AndroidHost.exe [--app ASSEMBLY] [--res DIR:DIR…] [--files DIR] < commands");
				return 2;
			}
		}
		if (int.TryParse (Environment.GetEnvironmentVariable ("LANVITIA_SETTLE_MS"), out var settle) && settle >= 0)
			settleMillis = settle;

		// the data folder: Context.FilesDir reads the setting
		if (!string.IsNullOrEmpty (files)) {
			files = Path.GetFullPath (files);
			Directory.CreateDirectory (files);
			Environment.SetEnvironmentVariable ("LANVITIA_FILES_DIR", files);
		}

		var here = AppDomain.CurrentDomain.BaseDirectory;
		Assembly assembly;
		try {
			assembly = string.IsNullOrEmpty (app) ? Assembly.Load ("005_LanviTia") : Assembly.LoadFrom (Path.GetFullPath (app));
		} catch (Exception e) {
			Console.Error.WriteLine ($"host: cannot load the app assembly {(string.IsNullOrEmpty (app) ? "005_LanviTia" : app)}: {e.Message}");
			return 1;
		}
		LoadReferences (assembly, new HashSet<string> ());

		var folders = string.IsNullOrEmpty (res)
			? new [] { Path.Combine (here, "res", "app") }.Concat (Directory.Exists (Path.Combine (here, "res", "lib")) ? Directory.GetDirectories (Path.Combine (here, "res", "lib")).OrderBy (d => d, StringComparer.Ordinal) : Enumerable.Empty<string> ())
			: res.Split (new [] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
		resources = new AppResources (AppResources.FindResourceClass (assembly), folders);
		screen = new Screen (resources);
		new XmlInflater (resources).Install ();
		Resources.StringLookup = resources.StringById;
		Resources.ColorLookup = resources.ColorById;
		var package = PackageName (resources.Folders);
		if (package != null)
			Context.HostPackageName = package;

		ActivityThread.Start ();

		var applicationType = ActivityThread.FindApplicationClass (assembly);
		var launcher = ActivityThread.FindLauncherActivity (assembly);
		Console.WriteLine ($"host: app {assembly.GetName ().Name}, package {Context.HostPackageName}, application {applicationType?.FullName ?? "(plain Application)"}, launcher {launcher?.FullName ?? "(none)"}");
		Console.WriteLine ($"host: data folder {Application.Context.FilesDir.AbsolutePath}");
		Console.WriteLine ($"host: resources {string.Join (", ", resources.Folders)} ({resources.LayoutCount} layouts, {resources.MenuCount} menus, {resources.StringCount} strings)");
		if (launcher == null) {
			Console.Error.WriteLine ("host: the app has no [Activity (MainLauncher = true)] activity");
			return 1;
		}
		try {
			ActivityThread.CreateApplication (applicationType);
		} catch (Exception e) {
			Console.Error.WriteLine ("FATAL EXCEPTION: main (Application.OnCreate)");
			Console.Error.WriteLine (e.InnerException ?? e);
			return 1;
		}
		ActivityThread.Launch (launcher);
		Settle ();
		Print ();

		string? line;
		while ((line = Console.In.ReadLine ()) != null) {
			var command = line.Trim ();
			if (command.Length == 0 || command.StartsWith ("#", StringComparison.Ordinal))
				continue;
			Console.WriteLine ("> " + command);
			if (command == "quit")
				break;
			try {
				Run (command);
			} catch (HostError e) {
				Console.WriteLine ("! " + e.Message);
				continue;
			}
			Settle ();
			Print ();
			if (ActivityThread.CurrentActivity == null)
				break;
		}
		Console.Out.Flush ();
		Exit (0);
		return 0;
	}

	/// <summary>
	/// Ends the process at once, as Android ends an app's. Mono's Environment.Exit first suspends every
	/// other thread and never gets there while two threads wait on one monitor (as the idle workers of the
	/// app's sync thread pool do once SeldaNex has been called).
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("libc", EntryPoint = "_exit")]
	static extern void Exit (int status);

	/// <summary>Loads the assemblies the app references (its libraries), so their view types can be found by name.</summary>
	static void LoadReferences (Assembly assembly, HashSet<string> seen)
	{
		foreach (var reference in assembly.GetReferencedAssemblies ()) {
			if (!seen.Add (reference.Name) || reference.Name == "mscorlib" || reference.Name.StartsWith ("System", StringComparison.Ordinal))
				continue;
			try {
				LoadReferences (Assembly.Load (reference), seen);
			} catch (Exception) {
			}
		}
	}

	static string? PackageName (IEnumerable<string> folders)
	{
		foreach (var folder in folders) {
			var manifest = Path.Combine (folder, "AndroidManifest.xml");
			if (File.Exists (manifest))
				try {
					return (string?) XDocument.Load (manifest).Root?.Attribute ("package");
				} catch (Exception) {
				}
		}
		return null;
	}

	/// <summary>Lets the UI thread finish what the command started (and briefly, what that started in the background).</summary>
	static void Settle ()
	{
		if (!ActivityThread.WaitIdle (60000))
			Console.WriteLine ("! the UI thread is still busy after 60 s");
		if (settleMillis > 0) {
			Thread.Sleep (settleMillis);
			ActivityThread.WaitIdle (60000);
		}
	}

	static void Print ()
	{
		string text;
		try {
			text = "";
			ActivityThread.Send (() => text = screen.Render ());
		} catch (Exception e) {
			text = "! cannot show the screen: " + (e.InnerException ?? e).Message + Environment.NewLine;
		}
		lock (notes) {
			foreach (var note in notes)
				text += note + Environment.NewLine;
			notes.Clear ();
		}
		Console.Write (text);
		Console.Out.Flush ();
	}

	static void Note (string text)
	{
		lock (notes)
			notes.Add (text);
	}

	sealed class HostError : Exception
	{
		public HostError (string message) : base (message)
		{
		}
	}

	// Commands.

	static void Run (string command)
	{
		var space = command.IndexOf (' ');
		var verb = space < 0 ? command : command.Substring (0, space);
		var rest = space < 0 ? "" : command.Substring (space + 1).Trim ();
		switch (verb) {
		case "screen":
			return;
		case "wait":
			if (!int.TryParse (rest, out var millis) || millis < 0)
				throw new HostError ("wait MS: MS is a number of milliseconds");
			Thread.Sleep (millis);
			return;
		case "until": {
			var (name, limit) = Split (rest);
			var deadline = DateTime.UtcNow.AddMilliseconds (int.TryParse (limit, out var most) ? most : 30000);
			while (ActivityThread.CurrentActivity?.GetType ().Name != name || Dialog.OpenDialogs.Count > 0) {
				if (DateTime.UtcNow > deadline)
					throw new HostError ($"{name} did not come on screen in time");
				Thread.Sleep (100);
			}
			return;
		}
		case "back":
			if (ActivityThread.DocumentRequest != null)
				ActivityThread.AnswerDocumentRequest (null, false);
			else
				ActivityThread.PressBack ();
			return;
		case "camera":
			if (rest.Length == 0)
				throw new HostError ("usage: camera CODE");
			lock (cameraCodes)
				cameraCodes.Enqueue (rest);
			ZXing.Mobile.MobileBarcodeScanner.CameraStandIn = () => {
				lock (cameraCodes)
					return cameraCodes.Count > 0 ? new ZXing.Mobile.BarcodeResult (cameraCodes.Dequeue (), "EAN_13") : null;
			};
			return;
		case "pick":
			try {
				ActivityThread.AnswerDocumentRequest (rest.Length == 0 ? null : rest, true);
			} catch (InvalidOperationException e) {
				throw new HostError (e.Message);
			}
			return;
		case "click": {
			var view = FindView (rest, enabled: true);
			ActivityThread.Post (() => {
				if (!view.PerformClick ())
					Note ($"(nothing handles a click on {rest})");
			});
			return;
		}
		case "longclick": {
			var view = FindView (rest, enabled: true);
			ActivityThread.Post (() => {
				if (!view.PerformLongClick ())
					Note ($"(nothing handles a long press on {rest})");
			});
			return;
		}
		case "check": {
			var view = FindView (rest, enabled: true);
			if (view is not ICheckable checkable)
				throw new HostError ($"{rest} is a {view.GetType ().Name}, not a check box");
			ActivityThread.Post (() => {
				if (view is CompoundButton)
					view.PerformClick ();
				else {
					checkable.Toggle ();
					view.PerformClick ();
				}
			});
			return;
		}
		case "type": {
			var (id, text) = Split (rest);
			var view = FindView (id, enabled: true);
			if (view is not EditText box)
				throw new HostError ($"{id} is a {view.GetType ().Name}, not a text box");
			if (text.Length >= 2 && text.StartsWith ("\"", StringComparison.Ordinal) && text.EndsWith ("\"", StringComparison.Ordinal))
				text = text.Substring (1, text.Length - 2);
			ActivityThread.Post (() => {
				box.RequestFocus ();
				box.Text = text;
			});
			return;
		}
		case "select": {
			var (id, n) = IdAndNumber (rest, "select ID N");
			var view = FindView (id, enabled: true);
			switch (view) {
			case AbsSpinner spinner:
				if (n < 0 || n >= spinner.Count)
					throw new HostError ($"{id} has {spinner.Count} rows; no row {n}");
				ActivityThread.Post (() => spinner.SetSelection (n));
				return;
			default:
				var property = view.GetType ().GetProperty ("CurrentItem");
				if (property == null || !property.CanWrite)
					throw new HostError ($"{id} is a {view.GetType ().Name}, not a spinner");
				ActivityThread.Post (() => property.SetValue (view, n));
				return;
			}
		}
		case "item":
		case "longitem": {
			var (id, n) = IdAndNumber (rest, verb + " ID N");
			var view = FindView (id, enabled: true);
			if (view is AutoCompleteTextView auto && verb == "item") {
				var count = auto.Adapter?.Count ?? 0;
				if (n < 0 || n >= count)
					throw new HostError ($"{id} has {count} suggestions; no suggestion {n}");
				ActivityThread.Post (() => auto.PerformCompletion (n));
				return;
			}
			if (view is not AdapterView list)
				throw new HostError ($"{id} is a {view.GetType ().Name}, not a list");
			if (n < 0 || n >= list.Count)
				throw new HostError ($"{id} has {list.Count} rows; no row {n}");
			ActivityThread.Post (() => {
				var handled = verb == "item" ? list.PerformItemClick (n) : list.PerformItemLongClick (n);
				if (!handled)
					Note ($"(nothing handles a {(verb == "item" ? "tap" : "long press")} on row {n} of {id})");
			});
			return;
		}
		case "menu":
			Menu (rest);
			return;
		case "dialog":
			DialogCommand (rest);
			return;
		default:
			throw new HostError ($"unknown command '{verb}' (click, longclick, type, check, select, item, longitem, menu, dialog, camera, pick, back, screen, wait, until, quit)");
		}
	}

	/// <summary>The ID (a name, or "text" in quotes) and the rest of the line.</summary>
	static (string first, string rest) Split (string text)
	{
		if (text.StartsWith ("\"", StringComparison.Ordinal)) {
			var close = text.IndexOf ('"', 1);
			if (close > 0)
				return (text.Substring (0, close + 1), text.Substring (close + 1).TrimStart ());
		}
		var space = text.IndexOf (' ');
		return space < 0 ? (text, "") : (text.Substring (0, space), text.Substring (space + 1));
	}

	static (string id, int n) IdAndNumber (string text, string usage)
	{
		var (id, number) = Split (text);
		if (id.Length == 0 || !int.TryParse (number.Trim (), out var n))
			throw new HostError ("usage: " + usage);
		return (id, n);
	}

	/// <summary>The view with the id name (or "text") in the dialog on top, else in the activity on screen. It must be shown (and enabled).</summary>
	static View FindView (string name, bool enabled)
	{
		if (name.Length == 0)
			throw new HostError ("an id is missing");
		View? found = null;
		if (name.Length >= 2 && name.StartsWith ("\"", StringComparison.Ordinal) && name.EndsWith ("\"", StringComparison.Ordinal)) {
			var text = name.Substring (1, name.Length - 2).Replace ("\\n", "\n");
			ActivityThread.Send (() => found = Roots ().Select (root => WithText (root, text)).FirstOrDefault (v => v != null));
			if (found == null)
				throw new HostError ($"no view shows the text {name}");
		} else if (resources.IdOf ("id", name) == null && name.Length > 0 && char.IsUpper (name [0])) {
			var parts = name.Split (':');
			int n = parts.Length == 2 && int.TryParse (parts [1], out var index) ? index : 0;
			ActivityThread.Send (() => found = Roots ().SelectMany (root => OfClass (root, parts [0])).Skip (n).FirstOrDefault ());
			if (found == null)
				throw new HostError ($"no view of class {name} is shown");
		} else {
			var id = resources.IdOf ("id", name) ?? throw new HostError ($"no id called {name} in the app's resources");
			ActivityThread.Send (() => found = Roots ().Select (root => root.FindViewById (id)).FirstOrDefault (v => v != null) ?? ActionBox (id));
			if (found == null)
				throw new HostError (Dialog.OpenDialogs.Count > 0 ? $"no view {name} in the dialog on top (close it first)" : $"no view {name} on the screen");
		}
		if (!found!.IsShown)
			throw new HostError ($"{name} is not shown ({found.Visibility.ToString ().ToLowerInvariant ()}, or inside a view that is)");
		if (enabled && !found.Enabled)
			throw new HostError ($"{name} is disabled");
		return found;
	}

	/// <summary>The view tree the user can touch: the dialog on top (it is modal), else the activity on screen.</summary>
	static IEnumerable<View> Roots ()
	{
		var dialog = Dialog.OpenDialogs.LastOrDefault ();
		if (dialog != null) {
			if (dialog.Window?.DecorView is View decor)
				yield return decor;
		} else if (ActivityThread.CurrentActivity is Activity activity) {
			yield return activity.Window.DecorView;
		}
	}

	/// <summary>The text box of the menu item's action view (a search box in the action bar) while it is open.</summary>
	static View? ActionBox (int id)
	{
		if (Dialog.OpenDialogs.Count > 0 || ActivityThread.CurrentActivity?.OptionsMenu?.FindItem (id) is not IMenuItem { IsActionViewExpanded: true, ActionView: View view })
			return null;
		return view is ViewGroup group ? group.Children.OfType<EditText> ().FirstOrDefault () ?? view : view;
	}

	static IEnumerable<View> OfClass (View view, string name)
	{
		if (view.Visibility != ViewStates.Visible)
			yield break;
		if (view.GetType ().Name == name)
			yield return view;
		if (view is ViewGroup group)
			foreach (var child in group.Children)
				foreach (var found in OfClass (child, name))
					yield return found;
	}

	static View? WithText (View view, string text)
	{
		if (view.Visibility != ViewStates.Visible)
			return null;
		if (view is TextView box && box.Text == text)
			return view;
		if (view is ViewGroup group)
			foreach (var child in group.Children)
				if (WithText (child, text) is View found)
					return found;
		return null;
	}

	static void Menu (string name)
	{
		if (name.Length == 0)
			throw new HostError ("usage: menu ID");
		if (Dialog.OpenDialogs.Count > 0)
			throw new HostError ("a dialog is open: the menu cannot be opened (close the dialog first)");
		int? id = name == "home" ? Android.Resource.Id.Home : resources.IdOf ("id", name);
		bool shown = false;
		ActivityThread.Send (() => {
			var activity = ActivityThread.CurrentActivity;
			var menu = activity?.OptionsMenu as OptionsMenu;
			var item = id == null ? null : menu?.FindItem (id.Value);
			item ??= menu?.AllItems.FirstOrDefault (i => string.Equals (i.Title, name, StringComparison.OrdinalIgnoreCase));
			if (item != null) {
				if (!item.IsVisible || !item.IsEnabled)
					return;
				ActivityThread.SelectMenuItem (item);
				shown = true;
			} else if (id == Android.Resource.Id.Home && activity != null) {
				shown = ActivityThread.SelectMenuItem (id.Value);
			}
		});
		if (!shown)
			throw new HostError ($"no menu item {name} is shown");
	}

	static void DialogCommand (string which)
	{
		string? error = null;
		// A dialog that the app's background work opens may come late: up to 10 s is given it.
		var deadline = DateTime.UtcNow.AddSeconds (10);
		bool late = true;
		while (late && DateTime.UtcNow < deadline) {
			ActivityThread.Send (() => late = Dialog.OpenDialogs.LastOrDefault () is not AlertDialog);
			if (late)
				Thread.Sleep (100);
		}
		ActivityThread.Send (() => {
			var dialog = Dialog.OpenDialogs.LastOrDefault ();
			if (dialog is not AlertDialog alert) {
				error = dialog == null ? "no dialog is open" : $"the dialog on top is a {dialog.GetType ().Name} without buttons";
				return;
			}
			int? button = which switch {
				"positive" => (int) DialogButtonType.Positive,
				"negative" => (int) DialogButtonType.Negative,
				"neutral" => (int) DialogButtonType.Neutral,
				_ => null,
			};
			if (button != null) {
				var view = alert.GetButton (button.Value);
				if (view == null) {
					error = $"the dialog has no {which} button";
					return;
				}
				ActivityThread.Post (() => view.PerformClick ());
				return;
			}
			if (!int.TryParse (which, out var n)) {
				error = "usage: dialog positive|negative|neutral|N";
				return;
			}
			var list = alert.ListView;
			if (list == null || n < 0 || n >= list.Count) {
				error = $"the dialog has {list?.Count ?? 0} rows; no row {n}";
				return;
			}
			ActivityThread.Post (() => list.PerformItemClick (n));
		});
		if (error != null)
			throw new HostError (error);
	}
}
