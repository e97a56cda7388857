// Stand-in for the Android host (Mono.Android): the answer of a permission check.
namespace Android.Content.PM;

public enum Permission
{
	Denied = -1,
	Granted = 0,
}
