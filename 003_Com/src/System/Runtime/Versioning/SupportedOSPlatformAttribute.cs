/*
 * Declares SupportedOSPlatformAttribute locally so platform annotations compile;
 * Conditional("NEVER") keeps uses from being emitted unless a NEVER symbol is defined, and the
 * constructor ignores its platform name.
 */
#nullable enable
#pragma warning disable CS8018
namespace System.Runtime.Versioning {
    [global::System.Diagnostics.Conditional("NEVER")]
    [global::System.AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
    sealed class SupportedOSPlatformAttribute : Attribute {
		public SupportedOSPlatformAttribute (string platformName) {}
    }
}
