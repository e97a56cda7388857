namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Keeps the registration the fiscal service returned for the connected Tanzanian virtual
    /// fiscal device; the driver sets it whenever it loads or renews the registration.
    /// </summary>
    public static class ObraRixClient
    {
        /// <summary>
        /// The current registration, or null when the device is not registered.
        /// </summary>
        public static RegistrationResponse Response { get; private set; }

        public static void SetResponse(RegistrationResponse response)
        {
            Response = response;
            // Receipts print the shop details of the same registration.
            FiscalReceipt.SetResponse(response);
        }
    }
}
