// Stand-in for the Android host (Mono.Android): the JniPeerMembers of Android bindings; the same as
// JniPeerMembers here.
using System;
using Java.Interop;

namespace Android.Runtime;

public class XAPeerMembers : JniPeerMembers
{
	public XAPeerMembers (string jniPeerTypeName, Type managedPeerType)
		: base (jniPeerTypeName, managedPeerType)
	{
	}
}
