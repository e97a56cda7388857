// Stand-in for the Android host (Mono.Android): the namespace Android.Animation, which the code imports with a
// using directive but takes no type from. This internal marker makes it exist.
namespace Android.Animation;

internal static class NamespaceOnly
{
}
