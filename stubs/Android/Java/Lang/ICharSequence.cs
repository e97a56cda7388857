// Stand-in for the Android host (Mono.Android): java.lang.CharSequence, text handed to the UI
// (Java.Lang.String, spannable text). ToString gives the text.
using Android.Runtime;

namespace Java.Lang;

public interface ICharSequence : IJavaObject
{
	int Length ();
	char CharAt (int index);
}
