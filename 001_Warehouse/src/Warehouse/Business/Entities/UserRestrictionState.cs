namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Access to one right of the restriction tree: allowed, denied, or denied and shown disabled.
    /// </summary>
    public enum UserRestrictionState
    {
        Allowed,
        Restricted,
        RestrictedInactive
    }
}
