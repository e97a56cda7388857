// Stand-in for the Android host (Mono.Android): java.lang.Class and reflection on it. A Java object
// here is a managed object, so a class stands for its managed type: GetMethod finds the managed
// public method whose name is the Java name with its first letter upper-cased and whose
// parameter types match; Invoke calls it. No match throws NoSuchMethodException.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/Class", DoNotGenerateAcw = true)]
public sealed class Class : Object
{
	internal Class (string name, System.Type type)
	{
		Name = name;
		ManagedType = type;
	}

	/// <summary>The class of a managed object.</summary>
	internal static Class Of (object value)
	{
		var type = value.GetType ();
		return new Class (type.FullName ?? type.Name, type);
	}

	public string Name { get; }

	internal System.Type ManagedType { get; }

	public Reflect.Method GetMethod (string name, params Class[]? parameterTypes)
	{
		var managedName = name.Length == 0 ? name : char.ToUpperInvariant (name [0]) + name.Substring (1);
		var types = (parameterTypes ?? new Class[0]).Select (c => c.ManagedType).ToArray ();
		var method = ManagedType.GetMethod (managedName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static, null, types, null);
		if (method == null)
			throw new NoSuchMethodException (Name + "." + name);
		return new Reflect.Method (method);
	}

	public override string ToString () => "class " + Name;
}
