namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Command bytes of the fiscal printers with the receipt command set (open, register, close).
    /// </summary>
    public enum CommandCode : byte
    {
        OpenStornoReceipt = 0x2B,
        PrintNonFiscalText = 0x2A,
        OpenReceipt = 0x30,
        RegisterSale = 0x31,
        RegisterStornoSale = 0x32,
        CloseReceipt = 0x38,
        CashInOut = 0x46,
        ReceiptInfo = 0x4C,
        PrintBarcode = 0x54,
        ReadInfo = 0x5A,
        ReadSerialNumbers = 0x63,
        PrintDuplicate = 0x6D
    }
}
