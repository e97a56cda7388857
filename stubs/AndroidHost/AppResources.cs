// The Android host stand-in's console start: the app's resources. Resource ids come from the app
// assembly's generated Resource class (nested Id, Layout, Menu, String, Color, Drawable … classes,
// read by reflection) and the framework's Android.Resource; the files come from the resource folders
// (app first, then the libraries): layout/*.xml, menu/*.xml, values/*.xml (strings, colours).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace AndroidHost;

sealed class AppResources
{
	// type ("id", "layout", "string" …) -> name -> value, and value -> name
	readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>> ();
	readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>> ();
	readonly Dictionary<string, Dictionary<string, int>> frameworkIds = new Dictionary<string, Dictionary<string, int>> ();
	readonly Dictionary<string, string> layoutFiles = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<string, string> menuFiles = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<string, string> strings = new Dictionary<string, string> (StringComparer.Ordinal);
	readonly Dictionary<string, string> colors = new Dictionary<string, string> (StringComparer.Ordinal);
	int nextSyntheticId = 0x7f7f0000;

	public AppResources (Type? resourceClass, IEnumerable<string> folders)
	{
		if (resourceClass != null)
			ReadClass (resourceClass, ids, names);
		ReadClass (typeof (global::Android.Resource), frameworkIds, null);
		Folders = folders.Where (Directory.Exists).ToList ();
		foreach (var folder in Folders) {
			AddFiles (Path.Combine (folder, "layout"), layoutFiles);
			AddFiles (Path.Combine (folder, "menu"), menuFiles);
			var values = Path.Combine (folder, "values");
			if (Directory.Exists (values))
				foreach (var file in Directory.GetFiles (values, "*.xml").OrderBy (f => f, StringComparer.Ordinal))
					ReadValues (file);
		}
	}

	/// <summary>The resource folders read, app first.</summary>
	public IReadOnlyList<string> Folders { get; }

	public int LayoutCount => layoutFiles.Count;

	public int MenuCount => menuFiles.Count;

	public int StringCount => strings.Count;

	/// <summary>The app's Resource class: the type its assembly names in [AssemblyMetadata ("Android.ResourceDesigner.Application", …)], else a class called Resource with nested classes.</summary>
	public static Type? FindResourceClass (Assembly assembly)
	{
		foreach (var attribute in assembly.GetCustomAttributes<AssemblyMetadataAttribute> ())
			if (attribute.Key == "Android.ResourceDesigner.Application" && attribute.Value != null && assembly.GetType (attribute.Value, false) is Type type)
				return type;
		Type[] types;
		try {
			types = assembly.GetTypes ();
		} catch (ReflectionTypeLoadException e) {
			types = e.Types.Where (t => t != null).ToArray ()!;
		}
		return types.FirstOrDefault (t => t.Name == "Resource" && !t.IsNested && t.GetNestedType ("Layout") != null)
			?? types.FirstOrDefault (t => t.Name == "Resource" && !t.IsNested && t.GetNestedTypes ().Length > 0);
	}

	static void ReadClass (Type resource, Dictionary<string, Dictionary<string, int>> byName, Dictionary<string, Dictionary<int, string>>? byValue)
	{
		foreach (var nested in resource.GetNestedTypes ()) {
			var type = TypeName (nested.Name);
			foreach (var field in nested.GetFields (BindingFlags.Public | BindingFlags.Static)) {
				if (field.FieldType != typeof (int))
					continue;
				int value;
				try {
					value = (int) field.GetValue (null)!;
				} catch (Exception) {
					continue;
				}
				var name = field.Name.StartsWith ("@") ? field.Name.Substring (1) : field.Name;
				Get (byName, type) [name] = value;
				if (byValue != null && !Get (byValue, type).ContainsKey (value))
					Get (byValue, type) [value] = name;
			}
		}
	}

	/// <summary>The nested class name of the Resource class -> the aapt type name ("Id" -> "id", "Attribute" -> "attr").</summary>
	static string TypeName (string className)
	{
		switch (className) {
		case "Attribute": return "attr";
		case "Animation": return "anim";
		case "Boolean": return "bool";
		case "Dimension": return "dimen";
		default: return className.ToLowerInvariant ();
		}
	}

	static Dictionary<TKey, TValue> Get<TKey, TValue> (Dictionary<string, Dictionary<TKey, TValue>> table, string type) where TKey : notnull
	{
		if (!table.TryGetValue (type, out var inner))
			table [type] = inner = new Dictionary<TKey, TValue> ();
		return inner;
	}

	static void AddFiles (string folder, Dictionary<string, string> files)
	{
		if (!Directory.Exists (folder))
			return;
		foreach (var file in Directory.GetFiles (folder, "*.xml")) {
			var name = Path.GetFileNameWithoutExtension (file);
			if (!files.ContainsKey (name))
				files [name] = file;
		}
	}

	void ReadValues (string file)
	{
		XDocument doc;
		try {
			doc = XDocument.Load (file, LoadOptions.PreserveWhitespace);
		} catch (Exception e) {
			Console.Error.WriteLine ($"host: cannot read {file}: {e.Message}");
			return;
		}
		foreach (var element in doc.Root?.Elements () ?? Enumerable.Empty<XElement> ()) {
			var name = (string?) element.Attribute ("name");
			if (name == null)
				continue;
			var kind = element.Name.LocalName;
			if (kind == "item")
				kind = (string?) element.Attribute ("type") ?? kind;
			if (kind == "string" && !strings.ContainsKey (name))
				strings [name] = DecodeString (element);
			else if (kind == "color" && !colors.ContainsKey (name))
				colors [name] = element.Value.Trim ();
		}
	}

	/// <summary>A string resource's text as Android reads it: markup dropped, white space collapsed outside quotes, escapes done.</summary>
	static string DecodeString (XElement element)
	{
		var raw = string.Concat (element.DescendantNodes ().OfType<XText> ().Select (t => t.Value));
		var sb = new StringBuilder ();
		bool quoted = false, space = false;
		for (int i = 0; i < raw.Length; i++) {
			var c = raw [i];
			if (c == '\\' && i + 1 < raw.Length) {
				var n = raw [++i];
				switch (n) {
				case 'n': sb.Append ('\n'); break;
				case 't': sb.Append ('\t'); break;
				case 'u' when i + 4 < raw.Length && int.TryParse (raw.Substring (i + 1, 4), NumberStyles.HexNumber, null, out var code):
					sb.Append ((char) code);
					i += 4;
					break;
				default: sb.Append (n); break;
				}
				space = false;
			} else if (c == '"') {
				quoted = !quoted;
			} else if (!quoted && char.IsWhiteSpace (c)) {
				if (!space)
					sb.Append (' ');
				space = true;
			} else {
				sb.Append (c);
				space = false;
			}
		}
		return sb.ToString ().Trim (' ');
	}

	// Ids and names.

	/// <summary>The id of a resource name of the type ("id", "layout" …): the app's, else the framework's (a name "android:x"); null when unknown.</summary>
	public int? IdOf (string type, string name)
	{
		if (name.StartsWith ("android:", StringComparison.Ordinal))
			return FrameworkId (type, name.Substring (8));
		if (ids.TryGetValue (type, out var inner)) {
			if (inner.TryGetValue (name, out var value))
				return value;
			var found = inner.FirstOrDefault (p => string.Equals (p.Key, name, StringComparison.OrdinalIgnoreCase));
			if (found.Key != null)
				return found.Value;
		}
		return null;
	}

	/// <summary>A framework (android.R) id by its XML name (text1, simple_list_item_1) from the stand-in's Android.Resource.</summary>
	public int? FrameworkId (string type, string name)
	{
		var key = Normalize (name);
		if (frameworkIds.TryGetValue (type, out var inner))
			foreach (var pair in inner)
				if (Normalize (pair.Key) == key)
					return pair.Value;
		return null;
	}

	static string Normalize (string name) => name.Replace ("_", "").ToLowerInvariant ();

	/// <summary>The name of an id value of the type: the app's name, "android:x" for a framework id, null when unknown.</summary>
	public string? NameOf (string type, int value)
	{
		if (names.TryGetValue (type, out var inner) && inner.TryGetValue (value, out var name))
			return name;
		if (frameworkIds.TryGetValue (type, out var fw))
			foreach (var pair in fw)
				if (pair.Value == value)
					return "android:" + pair.Key.ToLowerInvariant ();
		return null;
	}

	/// <summary>The id an "@+id/x" names, made up (and remembered) if the Resource class lacks it.</summary>
	public int IdOrNew (string name)
	{
		var id = IdOf ("id", name);
		if (id != null)
			return id.Value;
		var value = nextSyntheticId++;
		Get (ids, "id") [name] = value;
		Get (names, "id") [value] = name;
		return value;
	}

	/// <summary>
	/// A resource reference in XML: "@type/name", "@+id/name", "@android:type/name". Returns type, name and
	/// id (null id when it is not a reference or not known).
	/// </summary>
	public (string type, string name, int? id)? ParseReference (string value)
	{
		if (!value.StartsWith ("@", StringComparison.Ordinal) && !value.StartsWith ("?", StringComparison.Ordinal))
			return null;
		var text = value.Substring (1).TrimStart ('+');
		var framework = false;
		if (text.StartsWith ("android:", StringComparison.Ordinal)) {
			framework = true;
			text = text.Substring (8);
		}
		var slash = text.IndexOf ('/');
		if (slash < 0)
			return null;
		var type = text.Substring (0, slash);
		var name = text.Substring (slash + 1);
		if (type.Contains (':'))
			type = type.Substring (type.IndexOf (':') + 1);
		var id = framework ? FrameworkId (type, name) : IdOf (type, name);
		return (type, framework ? "android:" + name : name, id);
	}

	// Files and values.

	public string? LayoutFile (int layoutId) => NameOf ("layout", layoutId) is string name && layoutFiles.TryGetValue (name, out var file) ? file : null;

	public string? LayoutFile (string name) => layoutFiles.TryGetValue (name, out var file) ? file : null;

	public string? MenuFile (int menuId) => NameOf ("menu", menuId) is string name && menuFiles.TryGetValue (name, out var file) ? file : null;

	/// <summary>The text of a string resource id (null when it is not one of the app's strings).</summary>
	public string? StringById (int id) => NameOf ("string", id) is string name ? StringByName (name) : null;

	public string? StringByName (string name)
	{
		if (!strings.TryGetValue (name, out var text)) {
			var found = strings.FirstOrDefault (p => string.Equals (p.Key, name, StringComparison.OrdinalIgnoreCase));
			if (found.Key == null)
				return null;
			text = found.Value;
		}
		return ResolveText (text, 0);
	}

	/// <summary>A text attribute or value: "@string/x" is looked up, anything else is the text itself.</summary>
	public string? ResolveText (string? value, int depth = 0)
	{
		if (value == null)
			return null;
		if (depth < 8 && value.StartsWith ("@string/", StringComparison.Ordinal))
			return StringByName (value.Substring (8)) ?? value;
		if (value.StartsWith ("\\@", StringComparison.Ordinal))
			return value.Substring (1);
		return value;
	}

	/// <summary>The ARGB value of a colour resource id (null when it is not one of the app's colours).</summary>
	public int? ColorById (int id) => NameOf ("color", id) is string name ? ColorByName (name, 0) : null;

	int? ColorByName (string name, int depth)
	{
		if (!colors.TryGetValue (name, out var text))
			return null;
		if (text.StartsWith ("@color/", StringComparison.Ordinal))
			return depth < 8 ? ColorByName (text.Substring (7), depth + 1) : null;
		if (text.StartsWith ("@android:color/", StringComparison.Ordinal)) {
			switch (text.Substring (15)) {
			case "black": return unchecked ((int) 0xFF000000);
			case "white": return unchecked ((int) 0xFFFFFFFF);
			case "transparent": return 0;
			default: return null;
			}
		}
		return ParseColor (text);
	}

	public static int? ParseColor (string text)
	{
		if (!text.StartsWith ("#", StringComparison.Ordinal))
			return null;
		var hex = text.Substring (1);
		if (hex.Length == 3 || hex.Length == 4)
			hex = string.Concat (hex.Select (c => new string (c, 2)));
		if (hex.Length == 6)
			hex = "FF" + hex;
		return hex.Length == 8 && uint.TryParse (hex, NumberStyles.HexNumber, null, out var argb) ? unchecked ((int) argb) : (int?) null;
	}
}
