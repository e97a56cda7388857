// Stand-in for the Android host (Mono.Android): the namespace Com.Refractored.FabLib, which the code imports with a
// using directive but takes no type from. This internal marker makes it exist.
namespace Com.Refractored.FabLib;

internal static class NamespaceOnly
{
}
