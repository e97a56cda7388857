// Stand-in for the Android host (Mono.Android): android.content.ActivityNotFoundException, thrown when
// no activity can handle an Intent.
namespace Android.Content;

public class ActivityNotFoundException : Java.Lang.RuntimeException
{
	public ActivityNotFoundException ()
	{
	}

	public ActivityNotFoundException (string? message) : base (message)
	{
	}
}
