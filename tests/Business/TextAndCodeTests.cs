/*
 * Checks text and code helpers: number-to-words translators in two languages, EAN barcode
 * generation and validation, GS1 element parsing, the translation provider's culture handling and
 * the .mo catalog parser. The .mo test writes a small catalog into memory field by field, so the
 * parser reads a layout whose offsets are all known.
 */
using System.IO;
using System.Text;
using Warehouse.Business.BarcodeGenerators;
using Warehouse.Business.CurrencyTranslation;
using Warehouse.Business.MOTranslator;
using Warehouse.Data;
using Xunit;

namespace Tests.Business
{
    /// <summary>Amounts in words, generated EAN barcodes and compiled (.mo) translation catalogs.</summary>
    [Collection("Database")]
    public class TextAndCodeTests
    {
        [Theory]
        [InlineData(1234.56, "ONE THOUSAND TWO HUNDRED THIRTY-FOUR")]
        [InlineData(0, "ZERO")]
        [InlineData(2000015, "TWO MILLION FIFTEEN")]
        public void AmountIsWrittenInWords(double amount, string words)
        {
            // Only the whole part is written in words: the 56 of 1234.56 does not appear in the
            // expected text.
            Assert.Equal(words, new EnglishNumberTranslator().Translate(amount));
        }

        [Theory]
        [InlineData(40, "ორმოცი")]
        [InlineData(100, "ასი")]
        [InlineData(300, "სამასი")]
        public void GeorgianAmountIsWrittenInWords(double amount, string words)
        {
            Assert.Equal(words, new GeorgianNumberTranslator().Translate(amount));
        }

        [Fact]
        public void GeneratedEanBarcodesCarryTheirCheckDigit()
        {
            // Prefix 20 and code 123 padded to 12 digits give 200000000123. Weights 1 and 3 give 2
            // + 3·1 + 2 + 3·3 = 16, so the check digit is 10 − 6 = 4.
            Assert.Equal("2000000001234", BarcodeGenerator.Generate(BarcodeType.EAN13, "123", "20"));
            Assert.True(BarcodeGenerator.IsValidEan8Barcode(BarcodeGenerator.Generate(BarcodeType.EAN8, "42", "21")));
            Assert.True(BarcodeGenerator.IsValidGlobalBarcode("4006381333931"));
            // The same number with only the last digit changed, so only the check digit makes it
            // invalid.
            Assert.False(BarcodeGenerator.IsValidGlobalBarcode("4006381333932"));
        }

        [Fact]
        public void Gs1SerialEndsAtTheGroupSeparator()
        {
            // GS1 elements: 01 with a fixed 14-digit GTIN, 21 for the serial, 10 for the lot. The
            // serial has no fixed length, so the group separator (0x1D) is what ends it before
            // 10LOT1.
            Assert.True(GS1Info.TryParse("0104600439931256" + "21ABC123" + "\u001D" + "10LOT1", out GS1Info info));
            Assert.Equal("ABC123", info.Serial);
            Assert.Equal("LOT1", info.Lot);
        }

        [Fact]
        public void TranslationInitWithoutCultureKeepsTheThreadCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // A null culture is passed; Assert.Same checks that the very same CultureInfo object
            // is still on the thread afterwards.
            new Android.Business.AndroidTranslationProvider().Init("AndroidExs", System.Threading.Thread.CurrentThread, null);
            Assert.Same(culture, System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        [Fact]
        public void MoCatalogIsRead()
        {
            // GNU .mo layout: header, table of originals, table of translations (length, offset), then the strings.
            string[] originals = { "Cancel", "Sale" };
            string[] translations = { "Abbrechen", "Verkauf" };
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            int n = originals.Length;
            // Seven 32-bit header fields take 28 bytes and each table has n entries of 8 bytes, so
            // with n = 2 the translations table starts at 44 and the strings at 60.
            int stringsAt = 28 + 16 * n;
            writer.Write(0x950412de);
            writer.Write(0);
            writer.Write(n);
            writer.Write(28);
            writer.Write(28 + 8 * n);
            writer.Write(0);
            // Hash table size 0 means the catalog has no hash table, so the parser has to find
            // entries through the two tables.
            writer.Write(stringsAt);
            var data = new MemoryStream();
            foreach (string[] table in new[] { originals, translations })
                foreach (string text in table)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    writer.Write(bytes.Length);
                    // Each length leaves out the trailing NUL written below, but the offsets count
                    // it: Cancel at 60, Sale at 67, Abbrechen at 72, Verkauf at 82.
                    writer.Write(stringsAt + (int)data.Length);
                    data.Write(bytes, 0, bytes.Length);
                    data.WriteByte(0);
                }
            writer.Write(data.ToArray());
            // The writer left the position at the end of the stream; the parser must start reading
            // from byte 0.
            stream.Position = 0;

            var parser = new MOParser(stream);
            Assert.Equal("Verkauf", parser.Dictionary["Sale"]);
            Assert.Equal("Abbrechen", parser.Dictionary["Cancel"]);
        }
    }
}
