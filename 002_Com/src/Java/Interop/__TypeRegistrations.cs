/*
 * Tells the Java interop type manager how to map Java class names in two packages to managed
 * types. RegisterPackages pairs each package prefix with a lookup function by array position. Each
 * lookup builds its "java:managed" table on first use and resolves the managed name with
 * Type.GetType.
 */
using System;

namespace Java.Interop;

internal class __TypeRegistrations
{
	static string[] package_com_android_fiscal_mappings;
	static string[] package_com_android_pinpad_mappings;

	public static void RegisterPackages ()
	{
		// The two arrays are matched by index, so a package name and its lookup function must stay
		// in the same position.
		TypeManager.RegisterPackages (
			new string[]{ "com/android/fiscal",
"com/android/pinpad" },
			new Converter<string, Type>[]{ lookup_com_android_fiscal_package, lookup_com_android_pinpad_package }
		);
	}

	static Type Lookup (string[] mappings, string javaType)
	{
		string rv = TypeManager.LookupTypeMapping (mappings, javaType);
		// A null result means the Java name has no mapping, and the null is passed back unchanged.
		if (rv == null) {
			return null;
		}

		// The managed names carry no assembly, so Type.GetType searches only the calling assembly
		// and the core library.
		return Type.GetType (rv);
	}

	static Type lookup_com_android_fiscal_package (string klass)
	{
		if (package_com_android_fiscal_mappings == null) {
			// The "$" in each Java name marks a nested class.
			package_com_android_fiscal_mappings = new string[]{
				"com/android/fiscal/IFiscalService$Default:Com.Android.Fiscal.FiscalServiceDefault",
				"com/android/fiscal/IFiscalService$Stub:Com.Android.Fiscal.FiscalServiceStub",
			};
		}

		return Lookup (package_com_android_fiscal_mappings, klass);
	}

	static Type lookup_com_android_pinpad_package (string klass)
	{
		if (package_com_android_pinpad_mappings == null) {
			package_com_android_pinpad_mappings = new string[]{
				"com/android/pinpad/IPinpadService$Default:Com.Android.Pinpad.PinpadServiceDefault",
				"com/android/pinpad/IPinpadService$Stub:Com.Android.Pinpad.PinpadServiceStub",
			};
		}

		return Lookup (package_com_android_pinpad_mappings, klass);
	}
}
