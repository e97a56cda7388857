namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An entity that saves itself; CommitChanges returns the saved instance.
    /// </summary>
    public interface IPersistableEntity<T>
    {
        T CommitChanges ();
    }
}
