namespace Warehouse.Sync.Common
{
    /// <summary>
    /// A cloud service of a sync group and whether it is enabled, as the managing service returns it.
    /// </summary>
    public class ServiceDescription
    {
        public ServiceType Type { get; set; }

        public bool IsEnabled { get; set; }
    }
}
