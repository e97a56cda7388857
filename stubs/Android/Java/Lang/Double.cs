// Stand-in for the Android host (Mono.Android): java.lang.Double, named by the bindings as a list
// element type.
using System;
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/Double", DoNotGenerateAcw = true)]
public sealed class Double : Object
{
	public Double (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}
}
