using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace Warehouse.Sync.Common
{
    /// <summary>
    /// JSON type-name binder for data that moves between programs whose types sit in different assemblies
    /// and namespaces. Types in one of the given namespaces are written without an assembly name and are
    /// read back by type name from any loaded assembly, under any of the given namespaces. Other types bind
    /// as usual.
    /// </summary>
    public class TypeNameCustomAssemblySerializationBinder : ISerializationBinder
    {
        private readonly string[] namespaces;
        private readonly DefaultSerializationBinder defaultBinder = new DefaultSerializationBinder();
        private readonly ConcurrentDictionary<string, Type> cache = new ConcurrentDictionary<string, Type>();

        public TypeNameCustomAssemblySerializationBinder(string[] namespaces)
        {
            this.namespaces = namespaces ?? new string[0];
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            string ns = GetCustomNamespace(typeName);
            if (ns == null)
                return defaultBinder.BindToType(assemblyName, typeName);

            Type type = cache.GetOrAdd(typeName, name => FindType(name, ns));
            if (type == null)
                throw new InvalidOperationException("Type " + typeName + " was not found in any loaded assembly.");

            return type;
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            typeName = serializedType.FullName;
            assemblyName = GetCustomNamespace(typeName) == null ? serializedType.Assembly.FullName : null;
        }

        private string GetCustomNamespace(string typeName)
        {
            return namespaces.FirstOrDefault(n => typeName != null && typeName.StartsWith(n + ".", StringComparison.Ordinal));
        }

        private Type FindType(string typeName, string ns)
        {
            string localName = typeName.Substring(ns.Length + 1);
            foreach (string name in new[] { typeName }.Concat(namespaces.Select(n => n + "." + localName)))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(name, false);
                    if (type != null)
                        return type;
                }
            }

            return null;
        }
    }
}
