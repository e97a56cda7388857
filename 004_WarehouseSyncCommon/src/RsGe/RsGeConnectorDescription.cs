namespace Warehouse.Sync.Common.RsGe
{
    /// <summary>
    /// The rs.ge service-user settings of a sync group, as the Manage service returns them (JSON) from
    /// GetRsGeConnectorSettings.
    /// </summary>
    public class RsGeConnectorDescription
    {
        public string ServiceUser { get; set; }
        public string ServicePassword { get; set; }
        public int SellerId { get; set; }
        public int UserId { get; set; }
    }
}
