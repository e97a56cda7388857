namespace Warehouse.Sync.Common
{
    /// <summary>
    /// Kind of a tracked change. The values are the letters the provisioning triggers write into the
    /// `ChangeType` column of the tracking table.
    /// </summary>
    public enum ChangeType
    {
        Insert = 'I',
        Update = 'U',
        HardDelete = 'D'
    }
}
