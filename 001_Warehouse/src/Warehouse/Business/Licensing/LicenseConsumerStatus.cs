namespace Warehouse.Business.Licensing
{
    public enum LicenseConsumerStatus
    {
        /// <summary>
        /// Values are implicit (Free is 0), so inserting a member renumbers the ones after it.
        /// </summary>
        Free,
        Licensed,
        Activated,
        Active
    }
}
