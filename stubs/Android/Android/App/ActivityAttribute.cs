// Stand-in for the Android host (Mono.Android): the attributes that declare the app's components in the
// manifest ([Activity], [Application], [Service]). ActivityThread reads MainLauncher, NoHistory and Label.
using System;
using Android.Views;

namespace Android.App;

/// <summary>
/// Only some of Mono.Android's ActivityAttribute properties exist here; setting others does not
/// compile.
/// </summary>
[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class ActivityAttribute : Attribute
{
	public bool MainLauncher { get; set; }
	public bool NoHistory { get; set; }
	public string? Label { get; set; }
	public string? Icon { get; set; }
	public string? Theme { get; set; }
	public string? Name { get; set; }
	public bool Exported { get; set; }
	public SoftInput WindowSoftInputMode { get; set; }
}

[AttributeUsage (AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
public sealed class ApplicationAttribute : Attribute
{
	public string? Label { get; set; }
	public string? Icon { get; set; }
	public string? Theme { get; set; }
	public string? Name { get; set; }
	public bool Debuggable { get; set; }
	public bool Enabled { get; set; }
	public bool ResizeableActivity { get; set; }
}

[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class ServiceAttribute : Attribute
{
	public string? Name { get; set; }
	public bool Enabled { get; set; }
	public bool Exported { get; set; }
	public string? Label { get; set; }
}
