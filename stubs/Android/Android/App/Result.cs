// Stand-in for the Android host (Mono.Android): the result codes an activity gives its caller.
namespace Android.App;

public enum Result
{
	Canceled = 0,
	FirstUser = 1,
	Ok = -1,
}
