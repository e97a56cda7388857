// Stand-in for the Android host (Mono.Android): java.lang.reflect.Method, found by Class.GetMethod on
// the managed type of a stand-in object and called through managed reflection.
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang.Reflect;

[Register ("java/lang/reflect/Method", DoNotGenerateAcw = true)]
public sealed class Method : Object
{
	readonly MethodInfo method;

	internal Method (MethodInfo method)
	{
		this.method = method;
	}

	public string Name => method.Name;

	/// <summary>Calls the method; boxed Java numbers (Integer) are unboxed for it.</summary>
	public Object? Invoke (Object? receiver, params Object?[]? args)
	{
		var values = (args ?? new Object?[0]).Select (a => a is Integer i ? (object) i.Value : a).ToArray ();
		try {
			return method.Invoke (receiver, values) as Object;
		} catch (TargetInvocationException e) when (e.InnerException != null) {
			throw e.InnerException;
		}
	}
}
