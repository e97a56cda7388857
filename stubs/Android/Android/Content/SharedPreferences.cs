// Stand-in for the Android host (Mono.Android): the shared preferences store. One object per file,
// read on first use; an editor collects changes and Commit/Apply writes the whole map back to the
// file at once, in Android's XML layout (<map><string name="k">v</string><int name="k" value="1"/>…).
// As on Android, a typed getter of a key stored under another type throws ClassCastException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Android.Content;

internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
{
	static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences> (StringComparer.Ordinal);
	readonly string path;
	readonly Dictionary<string, object?> values = new Dictionary<string, object?> ();
	readonly object gate = new object ();

	SharedPreferences (string path)
	{
		this.path = path;
		if (File.Exists (path))
			Load ();
	}

	/// <summary>The store of the file, shared by everyone who opens it.</summary>
	internal static SharedPreferences Open (string path)
	{
		path = Path.GetFullPath (path);
		lock (open) {
			if (!open.TryGetValue (path, out var prefs))
				open [path] = prefs = new SharedPreferences (path);
			return prefs;
		}
	}

	void Load ()
	{
		foreach (var element in XDocument.Load (path).Root!.Elements ()) {
			var name = (string?) element.Attribute ("name");
			if (name == null)
				continue;
			var value = (string?) element.Attribute ("value");
			values [name] = element.Name.LocalName switch {
				"string" => element.Value,
				"boolean" => bool.Parse (value!),
				"int" => int.Parse (value!, CultureInfo.InvariantCulture),
				"long" => long.Parse (value!, CultureInfo.InvariantCulture),
				"float" => float.Parse (value!, CultureInfo.InvariantCulture),
				_ => null,
			};
		}
	}

	void Save ()
	{
		var map = new XElement ("map");
		foreach (var pair in values) {
			switch (pair.Value) {
			case string text:
				map.Add (new XElement ("string", new XAttribute ("name", pair.Key), text));
				break;
			case bool flag:
				map.Add (new XElement ("boolean", new XAttribute ("name", pair.Key), new XAttribute ("value", flag ? "true" : "false")));
				break;
			case IFormattable number:
				var tag = number is int ? "int" : number is long ? "long" : "float";
				map.Add (new XElement (tag, new XAttribute ("name", pair.Key), new XAttribute ("value", number.ToString (null, CultureInfo.InvariantCulture))));
				break;
			}
		}
		Directory.CreateDirectory (Path.GetDirectoryName (path)!);
		var temp = path + ".tmp";
		new XDocument (new XDeclaration ("1.0", "utf-8", "yes"), map).Save (temp);
		if (File.Exists (path))
			File.Delete (path);
		File.Move (temp, path);
	}

	public IDictionary<string, object?> All {
		get {
			lock (gate)
				return new Dictionary<string, object?> (values);
		}
	}

	public bool Contains (string? key)
	{
		lock (gate)
			return values.ContainsKey (key ?? string.Empty);
	}

	public ISharedPreferencesEditor Edit () => new Editor (this);

	T Get<T> (string? key, T defValue)
	{
		lock (gate) {
			if (!values.TryGetValue (key ?? string.Empty, out var value))
				return defValue;
			if (value is T typed)
				return typed;
			if (value == null && !typeof (T).IsValueType)
				return defValue;
			throw new Java.Lang.ClassCastException ($"{value?.GetType ().Name} cannot be cast to {typeof (T).Name}");
		}
	}

	public bool GetBoolean (string? key, bool defValue) => Get (key, defValue);
	public float GetFloat (string? key, float defValue) => Get (key, defValue);
	public int GetInt (string? key, int defValue) => Get (key, defValue);
	public long GetLong (string? key, long defValue) => Get (key, defValue);
	public string? GetString (string? key, string? defValue) => Get (key, defValue);

	ISharedPreferencesEditor? ISharedPreferences.Edit () => Edit ();

	sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
	{
		readonly SharedPreferences owner;
		readonly Dictionary<string, object?> changes = new Dictionary<string, object?> ();
		bool clear;

		internal Editor (SharedPreferences owner)
		{
			this.owner = owner;
		}

		ISharedPreferencesEditor Put (string? key, object? value)
		{
			lock (changes)
				changes [key ?? string.Empty] = value;
			return this;
		}

		public ISharedPreferencesEditor? PutBoolean (string? key, bool value) => Put (key, value);
		public ISharedPreferencesEditor? PutFloat (string? key, float value) => Put (key, value);
		public ISharedPreferencesEditor? PutInt (string? key, int value) => Put (key, value);
		public ISharedPreferencesEditor? PutLong (string? key, long value) => Put (key, value);
		public ISharedPreferencesEditor? PutString (string? key, string? value) => Put (key, value);

		/// <summary>Removes the key on commit (a null value stands for removal, as on Android).</summary>
		public ISharedPreferencesEditor? Remove (string? key) => Put (key, null);

		public ISharedPreferencesEditor? Clear ()
		{
			lock (changes)
				clear = true;
			return this;
		}

		/// <summary>Applies the changes to the store and writes its file; the editor is emptied and can be reused.</summary>
		public bool Commit ()
		{
			lock (changes)
				lock (owner.gate) {
					if (clear)
						owner.values.Clear ();
					foreach (var change in changes) {
						if (change.Value == null)
							owner.values.Remove (change.Key);
						else
							owner.values [change.Key] = change.Value;
					}
					changes.Clear ();
					clear = false;
					owner.Save ();
				}
			return true;
		}

		public void Apply () => Commit ();
	}
}
