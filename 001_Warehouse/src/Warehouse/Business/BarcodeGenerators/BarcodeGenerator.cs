using System;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.BarcodeGenerators
{
    /// <summary>
    /// Only BarcodeType.Ean8 gets the EAN-8 generator; every other type gets EAN-13.
    /// </summary>
    public static class BarcodeGenerator
    {
        /// <summary>
        /// IsValidGlobalBarcode rejects any 13-digit code that starts with one of these.
        /// </summary>
        private static readonly string[] ReservedPrefixes = { "98", "99", "200", "0200000", "0200001", "0200002", "0200003", "0200004", };

        public static string Generate(BarcodeType barcodeType, string itemCode = null, string prefix = null)
        {
            IBarcodeGenerator generator;
            if (barcodeType == BarcodeType.Ean8)
            {
                generator = new BarcodeEAN8Generator();
            }
            else
            {
                generator = new BarcodeEAN13Generator();
            }
            // Only a null prefix falls back to the configured one; an empty string is passed
            // through as given.
            return generator.Generate(itemCode, prefix ?? BusinessDomain.AppConfiguration.GeneratedBarcodePrefix);
        }

        public static string GenerateCustom(BarcodeType barcodeType, string itemCode, string format)
        {
            IBarcodeGenerator generator;
            if (barcodeType == BarcodeType.Ean8)
            {
                generator = new BarcodeEAN8Generator();
            }
            else
            {
                generator = new BarcodeEAN13Generator();
            }
            // Only a null format falls back to the configured one.
            return generator.GenerateCustom(itemCode, format ?? BusinessDomain.AppConfiguration.CustomGeneratedBarcodeFormat);
        }

        /// <summary>
        /// Only 13-digit codes can pass, so an EAN-8 code never counts as global.
        /// </summary>
        public static bool IsValidGlobalBarcode(string barcode)
        {
            if (barcode == null || barcode.Length != 13)
            {
                return false;
            }

            // Check that we're only using digits
            if (barcode.Any(c => !char.IsDigit(c)))
            {
                return false;
            }

            // Check for any of our reserved prefixes
            if (ReservedPrefixes.Any(barcode.StartsWith))
            {
                // A reserved prefix fails the check even when the check digit is correct.
                return false;
            }
            
            // Check that the "last digit" corresponds to the check-sum of the first 12 digits
            return BarcodeEANGenerator.CalculateModulo10Checksum(barcode.Substring(0, 12)) == barcode[12];
        }

        /// <summary>
        /// Unlike IsValidGlobalBarcode, this check does not filter reserved prefixes.
        /// </summary>
        public static bool IsValidEan8Barcode(string barcode)
        {
            if (barcode == null || barcode.Length != 8)
            {
                return false;
            }

            // Check that we're only using digits
            if (barcode.Any(c => !char.IsDigit(c)))
            {
                return false;
            }
            
            // Check that the "last digit" corresponds to the check-sum of the first 7 digits
            return BarcodeEANGenerator.CalculateModulo10Checksum(barcode.Substring(0, 7)) == barcode[7];
        }
    }
}
