using System.ComponentModel;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// A list change that also carries the deleted object, which is no longer in the list when
    /// an ItemDeleted change is handled.
    /// </summary>
    public class CustomListChangedEventArgs : ListChangedEventArgs
    {
        public CustomListChangedEventArgs(ListChangedType listChangedType, int newIndex)
            : base(listChangedType, newIndex)
        {
        }

        public CustomListChangedEventArgs(ListChangedType listChangedType, int newIndex, object deletedObject)
            : base(listChangedType, newIndex)
        {
            DeletedObject = deletedObject;
        }

        public object DeletedObject { get; }
    }
}
