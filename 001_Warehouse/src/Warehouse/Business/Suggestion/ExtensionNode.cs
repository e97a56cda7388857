using System;

namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// An add-in type registered under an extension path.
    /// </summary>
    public class ExtensionNode
    {
        public ExtensionNode(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        /// <summary>
        /// A new instance of the add-in type.
        /// </summary>
        public object GetInstance()
        {
            return Activator.CreateInstance(Type, true);
        }
    }
}
