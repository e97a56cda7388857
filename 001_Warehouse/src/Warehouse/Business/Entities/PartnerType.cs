namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Kind of a partner, used as a filter too (All).
    /// </summary>
    public enum PartnerType
    {
        All = -1,
        Partner = 0,
        BasePartner = 1
    }
}
