namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A tag whose attachments are kept in a <see cref="CacheTagAttachmentCollection{T}"/>.
    /// </summary>
    public interface ICacheableTag
    {
        bool CheckIfAssigned(long entityId, long tagId, TagConnectionType connectionType);
    }
}
