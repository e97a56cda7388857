// Stand-in for the Android host (Mono.Android): android.content.Intent, what to start (an activity or
// service class, or an action with data) and its extras. ComponentType is the managed class that
// new Intent (context, typeof (X)) names; the host starts that class.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/Intent", DoNotGenerateAcw = true)]
public class Intent : Java.Lang.Object, IParcelable
{
	public const string ActionMain = "android.intent.action.MAIN";
	public const string ActionView = "android.intent.action.VIEW";
	public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
	public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
	public const string CategoryOpenable = "android.intent.category.OPENABLE";
	public const string ExtraTitle = "android.intent.extra.TITLE";

	Bundle? extras;
	readonly List<string> categories = new List<string> ();

	public Intent ()
	{
	}

	public Intent (string? action)
	{
		Action = action;
	}

	public Intent (string? action, Android.Net.Uri? uri)
	{
		Action = action;
		Data = uri;
	}

	public Intent (Context? packageContext, Type type)
	{
		SetClass (packageContext, type);
	}

	/// <summary>A copy of the other intent, extras included.</summary>
	public Intent (Intent o)
	{
		Action = o.Action;
		Data = o.Data;
		Type = o.Type;
		Flags = o.Flags;
		Component = o.Component;
		ComponentType = o.ComponentType;
		categories.AddRange (o.categories);
		if (o.extras != null)
			extras = new Bundle (o.extras);
	}

	public string? Action { get; set; }

	public Android.Net.Uri? Data { get; set; }

	public string? Type { get; set; }

	public ActivityFlags Flags { get; set; }

	public ComponentName? Component { get; set; }

	/// <summary>Stand-in: the managed activity/service/receiver class the intent names, if any.</summary>
	public Type? ComponentType { get; set; }

	public ICollection<string>? Categories => categories.Count == 0 ? null : categories.AsReadOnly ();

	/// <summary>A copy of the extras, or null when there are none (as Android's getExtras).</summary>
	public Bundle? Extras => extras == null ? null : new Bundle (extras);

	public Intent SetAction (string? action)
	{
		Action = action;
		return this;
	}

	public Intent SetData (Android.Net.Uri? data)
	{
		Data = data;
		Type = null;
		return this;
	}

	public Intent SetType (string? type)
	{
		Type = type;
		Data = null;
		return this;
	}

	public Intent SetDataAndType (Android.Net.Uri? data, string? type)
	{
		Data = data;
		Type = type;
		return this;
	}

	/// <summary>
	/// Android's SetClass is public and returns the intent; here it is private.
	/// </summary>
	void SetClass (Context? packageContext, Type type)
	{
		ComponentType = type;
		// A null context gives an empty package name here, while Android throws
		// NullPointerException.
		Component = new ComponentName (packageContext?.PackageName ?? string.Empty, type.FullName ?? type.Name);
	}

	public Intent SetFlags (ActivityFlags flags)
	{
		Flags = flags;
		return this;
	}

	public Intent AddFlags (ActivityFlags flags)
	{
		Flags |= flags;
		return this;
	}

	public Intent AddCategory (string? category)
	{
		if (category != null && !categories.Contains (category))
			categories.Add (category);
		return this;
	}


	public bool HasExtra (string? name) => extras != null && extras.ContainsKey (name);

	public Intent RemoveExtra (string? name)
	{
		extras?.Remove (name);
		return this;
	}

	public Intent PutExtras (Bundle? values)
	{
		if (values != null)
			(extras ??= new Bundle ()).PutAll (values);
		return this;
	}

	public Intent PutExtras (Intent src)
	{
		if (src.extras != null)
			(extras ??= new Bundle ()).PutAll (src.extras);
		return this;
	}

	Intent Put (string? name, object? value)
	{
		(extras ??= new Bundle ()).Put (name, value);
		return this;
	}

	public Intent PutExtra (string? name, bool value) => Put (name, value);
	public Intent PutExtra (string? name, sbyte value) => Put (name, value);
	public Intent PutExtra (string? name, char value) => Put (name, value);
	public Intent PutExtra (string? name, short value) => Put (name, value);
	public Intent PutExtra (string? name, int value) => Put (name, value);
	public Intent PutExtra (string? name, long value) => Put (name, value);
	public Intent PutExtra (string? name, float value) => Put (name, value);
	public Intent PutExtra (string? name, double value) => Put (name, value);
	public Intent PutExtra (string? name, string? value) => Put (name, value);
	public Intent PutExtra (string? name, Bundle? value) => Put (name, value);
	public Intent PutExtra (string? name, IParcelable? value) => Put (name, value);
	public Intent PutExtra (string? name, Java.IO.ISerializable? value) => Put (name, value);

	public bool GetBooleanExtra (string? name, bool defaultValue) => extras?.GetBoolean (name, defaultValue) ?? defaultValue;
	public int GetIntExtra (string? name, int defaultValue) => extras?.GetInt (name, defaultValue) ?? defaultValue;
	public long GetLongExtra (string? name, long defaultValue) => extras?.GetLong (name, defaultValue) ?? defaultValue;
	public double GetDoubleExtra (string? name, double defaultValue) => extras?.GetDouble (name, defaultValue) ?? defaultValue;
	public string? GetStringExtra (string? name) => extras?.GetString (name);
	public Java.Lang.Object? GetParcelableExtra (string? name) => extras?.GetParcelable (name);

	public override string ToString () => $"Intent {{ act={Action} dat={Data} cmp={Component?.ClassName} {extras} }}";
}
