// Stand-in for the Android host (Mono.Android): the namespace ZXing, which the code imports with a
// using directive but takes no type from. This internal marker makes it exist.
namespace ZXing;

internal static class NamespaceOnly
{
}
