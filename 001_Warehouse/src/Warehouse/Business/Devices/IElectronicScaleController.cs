namespace Warehouse.Business.Devices
{
    /// <summary>
    /// An electronic scale that reports a weight and may take a unit price.
    /// </summary>
    public interface IElectronicScaleController : IConnectableDevice
    {
        double GetWeight ();

        void GetWeight (out double weight);

        double GetWeightForPrice (double price);

        void GetWeightAndSetPrice (out double weight, double price);

        void SetPrice (double price);
    }
}
