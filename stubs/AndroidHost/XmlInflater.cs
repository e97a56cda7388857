// The Android host stand-in's console start: the layout and menu reader that it plugs into the
// stand-in (LayoutInflater.LayoutFactory, MenuInflater.MenuFactory). A layout XML element becomes the
// stand-in view of that name (android.widget / android.view names, or a fully qualified class: the
// managed name, the [Register] Java name, or the Java name of a binding such as
// com.refractored.fab.FloatingActionButton); its android:id, text, hint, checked, enabled,
// visibility, orientation, inputType and layout sizes are set, and the children are added in order.
// <include layout="@layout/x"/> and <merge> work as on Android.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost;

sealed class XmlInflater
{
	static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
	static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";
	static readonly string[] WidgetNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit", "Android.App" };

	readonly AppResources resources;
	readonly ConcurrentDictionary<string, XDocument> documents = new ConcurrentDictionary<string, XDocument> ();
	readonly ConcurrentDictionary<string, Type?> types = new ConcurrentDictionary<string, Type?> ();

	public XmlInflater (AppResources resources)
	{
		this.resources = resources;
	}

	/// <summary>Plugs the readers into the stand-in.</summary>
	public void Install ()
	{
		LayoutInflater.LayoutFactory = InflateLayout;
		MenuInflater.MenuFactory = InflateMenu;
	}

	XDocument Load (string file) => documents.GetOrAdd (file, f => XDocument.Load (f));

	static string? Attr (XElement e, string name) => (string?) e.Attribute (AndroidNs + name) ?? (string?) e.Attribute (AppNs + name);

	// Layouts.

	/// <summary>The view tree of the layout id, or null when the app has no such layout (the stand-in then tries its framework layouts).</summary>
	public View? InflateLayout (Context context, int layoutId)
	{
		var file = resources.LayoutFile (layoutId);
		return file == null ? null : InflateFile (context, file, null);
	}

	View InflateFile (Context context, string file, ViewGroup? parent)
	{
		var root = Load (file).Root ?? throw new InflateException ($"{file}: empty layout");
		try {
			// Unlike Android, whose inflater throws for a merge root with no parent to attach to,
			// a merge root without a parent here is wrapped in a new FrameLayout.
			if (root.Name.LocalName == "merge") {
				// a merge without a parent: its children go into a plain frame
				var frame = parent ?? new FrameLayout (context);
				AddChildren (context, root, frame);
				return frame;
			}
			return Build (context, root, parent);
		} catch (InflateException) {
			throw;
		} catch (Exception e) {
			throw new InflateException ($"Binary XML file {System.IO.Path.GetFileName (file)}: error inflating: {e.Message}", e);
		}
	}

	View Build (Context context, XElement element, ViewGroup? parent)
	{
		var tag = element.Name.LocalName;
		View view;
		if (tag == "include") {
			var layout = (string?) element.Attribute ("layout") ?? throw new InflateException ("<include> without layout");
			var reference = resources.ParseReference (layout);
			var file = reference == null ? null : resources.LayoutFile (reference.Value.name);
			if (file == null)
				throw new InflateException ($"<include>: no layout {layout}");
			// The included layout gets no parent, so a merge-rooted include ends up inside its own
			// FrameLayout. Android adds those children straight to the enclosing group.
			view = InflateFile (context, file, null);
		} else {
			var className = tag == "view" ? (string?) element.Attribute ("class") ?? tag : tag;
			var type = ViewType (className) ?? throw new InflateException ($"Error inflating class {className}: the stand-in has no such view type");
			view = Create (type, context);
		}
		// Every attribute on the include element is applied to the included root, text and others
		// too. Android carries over only the id, visibility and layout_ attributes.
		Apply (element, view, parent);
		if (tag != "include" && view is ViewGroup group)
			AddChildren (context, element, group);
		return view;
	}

	void AddChildren (Context context, XElement element, ViewGroup group)
	{
		foreach (var child in element.Elements ()) {
			var name = child.Name.LocalName;
			// These elements are only skipped. Android requests focus for the parent on
			// requestFocus and sets a keyed tag on tag.
			if (name == "requestFocus" || name == "tag")
				continue;
			if (name == "merge") {
				AddChildren (context, child, group);
				continue;
			}
			group.AddView (Build (context, child, group));
		}
	}

	/// <summary>The stand-in type of a layout element name (null when none).</summary>
	public Type? ViewType (string name)
	{
		return types.GetOrAdd (name, FindViewType);
	}

	static Type? FindViewType (string name)
	{
		var all = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (LoadableTypes).Where (t => typeof (View).IsAssignableFrom (t) && !t.IsAbstract).ToList ();
		if (!name.Contains ('.')) {
			foreach (var ns in WidgetNamespaces) {
				var type = typeof (View).Assembly.GetType (ns + "." + name, false);
				if (type != null && typeof (View).IsAssignableFrom (type))
					return type;
			}
			return all.FirstOrDefault (t => t.Name == name && t.Namespace != null && t.Namespace.StartsWith ("Android", StringComparison.Ordinal));
		}
		// the managed name (any case), then the [Register] Java name, then the longest trailing part of the name
		var match = all.FirstOrDefault (t => t.FullName == name) ?? all.FirstOrDefault (t => string.Equals (t.FullName, name, StringComparison.OrdinalIgnoreCase));
		if (match != null)
			return match;
		var javaName = name.Replace ('.', '/');
		match = all.FirstOrDefault (t => t.GetCustomAttributes (false).Any (a => a.GetType ().Name == "RegisterAttribute" && string.Equals (RegisterName (a), javaName, StringComparison.Ordinal)));
		if (match != null)
			return match;
		var parts = name.Split ('.');
		for (int skip = 1; skip < parts.Length - 1; skip++) {
			var suffix = "." + string.Join (".", parts.Skip (skip));
			match = all.FirstOrDefault (t => t.FullName != null && t.FullName.EndsWith (suffix, StringComparison.OrdinalIgnoreCase));
			if (match != null)
				return match;
		}
		return all.FirstOrDefault (t => t.Name == parts [parts.Length - 1]);
	}

	static string? RegisterName (object attribute) => attribute.GetType ().GetProperty ("Name")?.GetValue (attribute) as string;

	static IEnumerable<Type> LoadableTypes (Assembly assembly)
	{
		try {
			return assembly.GetTypes ();
		} catch (ReflectionTypeLoadException e) {
			return e.Types.Where (t => t != null)!;
		} catch (Exception) {
			return Enumerable.Empty<Type> ();
		}
	}

	/// <summary>A new view of the type for the context: its (Context) constructor, else one whose other parameters take their defaults.</summary>
	public static View Create (Type type, Context context)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		var ctor = type.GetConstructor (flags, null, new [] { typeof (Context) }, null);
		if (ctor != null)
			return (View) ctor.Invoke (new object [] { context });
		ctor = type.GetConstructors (flags)
			.Where (c => c.GetParameters ().Length > 0 && c.GetParameters () [0].ParameterType.IsAssignableFrom (typeof (Context)))
			.OrderBy (c => c.GetParameters ().Length).FirstOrDefault ()
			?? throw new InflateException ($"Error inflating class {type.FullName}: no constructor taking a Context");
		var args = ctor.GetParameters ().Select ((p, i) => i == 0 ? context : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance (p.ParameterType) : null).ToArray ();
		try {
			return (View) ctor.Invoke (args);
		} catch (TargetInvocationException e) when (e.InnerException != null) {
			throw e.InnerException;
		}
	}

	void Apply (XElement e, View view, ViewGroup? parent)
	{
		if (Attr (e, "id") is string id) {
			var reference = resources.ParseReference (id);
			if (reference != null)
				view.Id = reference.Value.id ?? resources.IdOrNew (reference.Value.name);
		}
		if (view is TextView text) {
			if (Attr (e, "text") is string t)
				text.Text = resources.ResolveText (t);
			if (Attr (e, "hint") is string h)
				text.Hint = resources.ResolveText (h);
			if (Attr (e, "inputType") is string input)
				text.InputType = (Android.Text.InputTypes) InputType (input);
		}
		if (view is ICheckable checkable && Attr (e, "checked") is string c)
			checkable.Checked = Bool (c);
		if (Attr (e, "enabled") is string enabled)
			view.Enabled = Bool (enabled);
		if (Attr (e, "visibility") is string visibility)
			view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
		if (view is LinearLayout linear && Attr (e, "orientation") is string orientation)
			linear.Orientation = orientation == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
		if (Attr (e, "contentDescription") is string description)
			view.ContentDescription = resources.ResolveText (description);
		if (Attr (e, "tag") is string tag)
			view.Tag = new Java.Lang.String (resources.ResolveText (tag));
		if (Attr (e, "focusable") is string focusable)
			view.Focusable = Bool (focusable);
		if (view is ProgressBar progress && Attr (e, "indeterminate") is string indeterminate)
			SetProperty (progress, "Indeterminate", Bool (indeterminate));
		var width = Attr (e, "layout_width");
		var height = Attr (e, "layout_height");
		if (width != null || height != null)
			view.LayoutParameters = LayoutParams (parent, Size (width), Size (height));
	}

	static void SetProperty (object target, string name, object value)
	{
		var property = target.GetType ().GetProperty (name);
		if (property != null && property.CanWrite && property.PropertyType.IsInstanceOfType (value))
			property.SetValue (target, value);
	}

	static bool Bool (string value) => string.Equals (value, "true", StringComparison.OrdinalIgnoreCase);

	static int Size (string? value)
	{
		switch (value) {
		case null:
		case "wrap_content":
			return ViewGroup.LayoutParams.WrapContent;
		case "match_parent":
		case "fill_parent":
			return ViewGroup.LayoutParams.MatchParent;
		}
		// Only the leading number of a dimension is kept, so "16dp" gives 16 with no density
		// scaling. Android converts dp and sp to pixels.
		var digits = new string (value.TakeWhile (ch => char.IsDigit (ch) || ch == '.' || ch == '-').ToArray ());
		return double.TryParse (digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (int) number : ViewGroup.LayoutParams.WrapContent;
	}

	/// <summary>The parent's own LayoutParams type (LinearLayout.LayoutParams …), as Android gives a child of that parent.</summary>
	static ViewGroup.LayoutParams LayoutParams (ViewGroup? parent, int width, int height)
	{
		for (var type = parent?.GetType (); type != null && type != typeof (object); type = type.BaseType) {
			var nested = type.GetNestedType ("LayoutParams");
			var ctor = nested?.GetConstructor (new [] { typeof (int), typeof (int) });
			if (ctor != null && typeof (ViewGroup.LayoutParams).IsAssignableFrom (nested))
				return (ViewGroup.LayoutParams) ctor.Invoke (new object [] { width, height });
		}
		return new ViewGroup.MarginLayoutParams (width, height);
	}

	/// <summary>android:inputType flags ("textPassword|textNoSuggestions") as the platform's numbers.</summary>
	static int InputType (string value)
	{
		int result = 0;
		foreach (var part in value.Split ('|')) {
			switch (part.Trim ()) {
			case "text": result |= 0x1; break;
			case "textCapCharacters": result |= 0x1001; break;
			case "textCapWords": result |= 0x2001; break;
			case "textCapSentences": result |= 0x4001; break;
			case "textAutoCorrect": result |= 0x8001; break;
			case "textMultiLine": result |= 0x20001; break;
			case "textNoSuggestions": result |= 0x80001; break;
			case "textUri": result |= 0x11; break;
			case "textEmailAddress": result |= 0x21; break;
			case "textPersonName": result |= 0x61; break;
			case "textPassword": result |= 0x81; break;
			case "textVisiblePassword": result |= 0x91; break;
			case "number": result |= 0x2; break;
			case "numberSigned": result |= 0x1002; break;
			case "numberDecimal": result |= 0x2002; break;
			case "numberPassword": result |= 0x12; break;
			case "phone": result |= 0x3; break;
			case "datetime": result |= 0x4; break;
			case "date": result |= 0x14; break;
			case "time": result |= 0x24; break;
			}
		}
		return result;
	}

	// Menus.

	/// <summary>Adds the items of the menu resource to the menu (nothing when the app has no such menu).</summary>
	public void InflateMenu (Context context, int menuId, IMenu menu)
	{
		var file = resources.MenuFile (menuId);
		if (file == null)
			return;
		var root = Load (file).Root;
		if (root != null)
			AddItems (context, root, menu, 0, null, null);
	}

	void AddItems (Context context, XElement parent, IMenu menu, int groupId, bool? groupVisible, bool? groupEnabled)
	{
		foreach (var element in parent.Elements ()) {
			switch (element.Name.LocalName) {
			case "group": {
				var id = Attr (element, "id") is string g ? Id (g) : 0;
				AddItems (context, element, menu, id,
					Attr (element, "visible") is string v ? Bool (v) : groupVisible,
					Attr (element, "enabled") is string en ? Bool (en) : groupEnabled);
				break;
			}
			case "item":
				AddItem (context, element, menu, groupId, groupVisible, groupEnabled);
				break;
			}
		}
	}

	void AddItem (Context context, XElement e, IMenu menu, int groupId, bool? groupVisible, bool? groupEnabled)
	{
		var id = Attr (e, "id") is string i ? Id (i) : 0;
		var order = Attr (e, "orderInCategory") is string o && int.TryParse (o, out var n) ? n : 0;
		var title = resources.ResolveText (Attr (e, "title"));
		var subMenu = e.Element ("menu");
		IMenuItem item;
		if (subMenu != null) {
			var sub = menu.AddSubMenu (groupId, id, order, title);
			AddItems (context, subMenu, sub, 0, null, null);
			item = sub.Item;
		} else {
			item = menu.Add (groupId, id, order, title);
		}
		if (Attr (e, "icon") is string icon && resources.ParseReference (icon) is { id: int iconId })
			item.SetIcon (iconId);
		if (Attr (e, "visible") is string visible)
			item.SetVisible (Bool (visible));
		else if (groupVisible != null)
			item.SetVisible (groupVisible.Value);
		if (Attr (e, "enabled") is string enabled)
			item.SetEnabled (Bool (enabled));
		else if (groupEnabled != null)
			item.SetEnabled (groupEnabled.Value);
		if (Attr (e, "checkable") is string checkable)
			item.SetCheckable (Bool (checkable));
		if (Attr (e, "checked") is string isChecked)
			item.SetChecked (Bool (isChecked));
		if (Attr (e, "showAsAction") is string show)
			item.SetShowAsAction (ShowAsAction (show));
		if (Attr (e, "actionLayout") is string actionLayout && resources.ParseReference (actionLayout) is { id: int layoutId })
			item.SetActionView (layoutId);
		else if (Attr (e, "actionViewClass") is string actionClass && ViewType (actionClass) is Type viewType)
			item.SetActionView (Create (viewType, context));
	}

	int Id (string reference)
	{
		var parsed = resources.ParseReference (reference);
		return parsed == null ? 0 : parsed.Value.id ?? resources.IdOrNew (parsed.Value.name);
	}

	static ShowAsAction ShowAsAction (string value)
	{
		var result = Android.Views.ShowAsAction.Never;
		foreach (var part in value.Split ('|')) {
			switch (part.Trim ()) {
			case "ifRoom": result |= Android.Views.ShowAsAction.IfRoom; break;
			case "always": result |= Android.Views.ShowAsAction.Always; break;
			case "withText": result |= Android.Views.ShowAsAction.WithText; break;
			case "collapseActionView": result |= Android.Views.ShowAsAction.CollapseActionView; break;
			}
		}
		return result;
	}
}
