namespace Warehouse.Business.Licensing
{
    /// <summary>
    /// A component whose features depend on a licence; it looks its licence up again on Reinit.
    /// </summary>
    public interface ILicenseConsumer
    {
        string Name { get; }

        string Description { get; }

        string LicenseType { get; }

        LicenseConsumerStatus Status { get; }

        void Reinit ();
    }
}
