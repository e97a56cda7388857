// Stand-in for the Android host (Mono.Android): the attribute that names the Java class, method or
// field a binding member stands for. The stand-in reads none of it.
using System;

namespace Android.Runtime;

[AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
public sealed class RegisterAttribute : Attribute
{
	public RegisterAttribute (string name)
	{
	}

	public RegisterAttribute (string name, string signature, string connector)
	{
	}

	public bool DoNotGenerateAcw { get; set; }
}
