namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Takes the registration the fiscal service returned for the connected Tanzanian virtual
    /// fiscal device; the driver sets it whenever it loads or renews the registration.
    /// </summary>
    public static class ObraRixClient
    {
        public static void SetResponse(RegistrationResponse response)
        {
            // Receipts print the shop details of this registration.
            FiscalReceipt.SetResponse(response);
        }
    }
}
