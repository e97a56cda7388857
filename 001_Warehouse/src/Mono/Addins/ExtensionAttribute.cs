/*
 * Marks types with a string path and finds them by reflection. ExtensionAttribute carries the
 * path, and its two GetAllTypes helpers scan either one assembly or every assembly loaded in the
 * current AppDomain for types whose attribute path matches exactly. TypeExtensionPoint holds a
 * path the same way but has no lookup here.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Mono.Addins
{
    public class ExtensionAttribute : Attribute
    {
        private readonly string path;

        public ExtensionAttribute(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// The attribute declares no AttributeUsage, so it is inherited, and passing true makes
        /// subclasses of a marked class match too. The path test uses ==, which is ordinal and
        /// case-sensitive.
        /// </summary>
        public static Type[] GetAllTypes(Assembly assembly, string path)
        {
            return assembly.GetTypes()
                .Where(type => type.GetCustomAttributes(typeof(ExtensionAttribute), true)
                    .Cast<ExtensionAttribute>()
                    .Any(attribute => attribute.Path == path))
                .ToArray();
        }

        /// <summary>
        /// Runs the same test over every assembly already loaded and flattens the results into one
        /// array, so assemblies loaded after the call are not searched.
        /// </summary>
        public static Type[] GetAllTypes(string path)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes()
                    .Where(type => type.GetCustomAttributes(typeof(ExtensionAttribute), true)
                        .Cast<ExtensionAttribute>()
                        .Any(attribute => attribute.Path == path)))
                .ToArray();
        }
    }

    public class TypeExtensionPoint : Attribute
    {
        private readonly string path;

        public TypeExtensionPoint(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }
    }
}
