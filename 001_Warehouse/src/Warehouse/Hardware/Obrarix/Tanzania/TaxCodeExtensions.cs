using Warehouse.Data;

namespace Warehouse.Hardware.Obrarix.Tanzania
{
    public static class TaxCodeExtensions
    {
        /// <summary>
        /// The fiscal tax group of a TRA tax code ("A" to "E", as the registration lists them), or
        /// null for any other code, such as the unnamed exempt code "".
        /// </summary>
        public static FiscalPrinterTaxGroup? MapToFiscalEnum(this string taxCode)
        {
            switch (taxCode?.Trim().ToUpperInvariant())
            {
                case "A":
                    return FiscalPrinterTaxGroup.A;
                case "B":
                    return FiscalPrinterTaxGroup.B;
                case "C":
                    return FiscalPrinterTaxGroup.C;
                case "D":
                    return FiscalPrinterTaxGroup.D;
                case "E":
                    return FiscalPrinterTaxGroup.E;
                default:
                    return null;
            }
        }
    }
}
