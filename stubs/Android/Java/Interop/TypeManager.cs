// Stand-in for the Android host (Mono.Android): the Java-to-managed type map that generated
// __TypeRegistrations files feed. The stand-in finds managed types from the requested type, so it
// keeps no registrations; LookupTypeMapping works as in Mono.Android.
using System;

namespace Java.Interop;

public static class TypeManager
{
	public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
	{
	}

	/// <summary>The managed name in the "java/name:Managed.Type" entry for javaType, or null.</summary>
	public static string? LookupTypeMapping (string[] mappings, string javaType)
	{
		foreach (var mapping in mappings)
			if (mapping.StartsWith (javaType + ":", StringComparison.Ordinal))
				return mapping.Substring (javaType.Length + 1);
		return null;
	}
}
