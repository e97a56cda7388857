// Stand-in for the Android host (Mono.Android): java.lang.String as a Java object (an ICharSequence,
// e.g. a menu title).
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/String", DoNotGenerateAcw = true)]
public sealed class String : Object, ICharSequence
{
	readonly string value;

	public String (string? value)
	{
		this.value = value ?? string.Empty;
	}

	public int Length () => value.Length;

	public char CharAt (int index) => value [index];

	public override string ToString () => value;
}
