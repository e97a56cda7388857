// Stand-in for the Android host (Mono.Android): the namespace Java.Nio, which bindings import with
// "using Java.Nio;" but take no type from. A using directive needs the namespace to exist; this
// internal marker makes it exist without adding any API.
namespace Java.Nio;

internal static class NamespaceOnly
{
}
