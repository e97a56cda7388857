// Stand-in for the Android host (Mono.Android): android.text.method, how a TextView moves through its
// text (the app imports the namespace).

namespace Android.Text.Method;

public interface IMovementMethod
{
}
