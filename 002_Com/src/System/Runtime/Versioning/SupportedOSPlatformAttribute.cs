/*
 * Lets code tag members with a platform name without keeping the tag: Conditional("NEVER") drops
 * every use of the attribute unless a NEVER symbol is defined.
 */
using System;

namespace System.Runtime.Versioning;

[AttributeUsage(
    AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Class |
    AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface |
    AttributeTargets.Constructor | AttributeTargets.Assembly | AttributeTargets.Event |
    AttributeTargets.Module | AttributeTargets.Struct,
    AllowMultiple= true,
    Inherited = false
)]
[Diagnostics.Conditional("NEVER")]
internal sealed class SupportedOSPlatformAttribute
: Attribute
{
	/// <summary>
	/// The platform name is accepted and discarded; nothing is stored.
	/// </summary>
	public SupportedOSPlatformAttribute (string platformName)
	{
	}
}
