// Stand-in for the Android host (Mono.Android): marks an int that the binding generator may turn
// into an enum. Nothing reads it.
using System;

namespace Android.Runtime;

[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
public sealed class GeneratedEnumAttribute : Attribute
{
}
