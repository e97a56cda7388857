// Stand-in for the Android host (Mono.Android): java.lang.Math.
namespace Java.Lang;

public sealed class Math : Object
{
	Math ()
	{
	}
}
