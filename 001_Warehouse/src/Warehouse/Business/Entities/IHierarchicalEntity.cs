namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An entity that belongs to a group of a group tree. GroupPath is the group's path with the
    /// names of its parents, separated by backslashes.
    /// </summary>
    public interface IHierarchicalEntity
    {
        long GroupId { get; }

        string GroupPath { get; }
    }
}
