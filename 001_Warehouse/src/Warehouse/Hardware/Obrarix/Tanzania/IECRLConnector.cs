namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Marks a cash register that reports its receipts to the fiscal authority's service.
    /// </summary>
    public interface IECRLConnector
    {
    }
}
