using System;
using System.Collections;
using System.IO;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The logo printed in the fiscal signature block: the uncompressed BMP file
    /// <see cref="LogoFileName"/> in the user's application data folder, as rows of dots (dark
    /// pixels set). Without the file the logo is empty (0 x 0) and nothing is printed.
    /// </summary>
    public static class LogoResources
    {
        public const string LogoFileName = "fiscal_logo.bmp";

        private static BitArray bitmap;
        private static int width;
        private static int height;
        private static bool loaded;

        public static BitArray GetLogoBitmap()
        {
            Load();
            return bitmap;
        }

        public static int GetLogoWidth()
        {
            Load();
            return width;
        }

        public static int GetLogoHeight()
        {
            Load();
            return height;
        }

        private static void Load()
        {
            if (loaded)
                return;

            loaded = true;
            bitmap = new BitArray(0);
            string folder = StoragePaths.UserAppDataFolder;
            if (string.IsNullOrEmpty(folder))
                return;

            string file = Path.Combine(folder, LogoFileName);
            if (!File.Exists(file))
                return;

            try
            {
                Read(File.ReadAllBytes(file));
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                bitmap = new BitArray(0);
                width = height = 0;
            }
        }

        /// <summary>
        /// Reads a BMP with 1, 24 or 32 bits per pixel and no compression. Rows are stored bottom
        /// up unless the height is negative.
        /// </summary>
        private static void Read(byte[] data)
        {
            if (data.Length < 54 || data[0] != 'B' || data[1] != 'M')
                throw new InvalidDataException("The logo is not a BMP file.");

            int pixelOffset = BitConverter.ToInt32(data, 10);
            int w = BitConverter.ToInt32(data, 18);
            int h = BitConverter.ToInt32(data, 22);
            int bitsPerPixel = BitConverter.ToInt16(data, 28);
            int compression = BitConverter.ToInt32(data, 30);
            if (compression != 0 || (bitsPerPixel != 1 && bitsPerPixel != 24 && bitsPerPixel != 32))
                throw new InvalidDataException("The logo must be an uncompressed BMP with 1, 24 or 32 bits per pixel.");

            bool topDown = h < 0;
            h = Math.Abs(h);
            int stride = ((w * bitsPerPixel + 31) / 32) * 4;
            // In a 1-bit BMP the first palette entry is usually black; a set bit selects entry 1.
            bool bitOneIsDark = bitsPerPixel == 1 && data[54] + data[55] + data[56] > data[58] + data[59] + data[60];

            var bits = new BitArray(w * h);
            for (int y = 0; y < h; y++)
            {
                int row = pixelOffset + (topDown ? y : h - 1 - y) * stride;
                for (int x = 0; x < w; x++)
                {
                    bool dark;
                    if (bitsPerPixel == 1)
                    {
                        bool bit = (data[row + x / 8] & (0x80 >> (x % 8))) != 0;
                        dark = bit == bitOneIsDark;
                    }
                    else
                    {
                        int p = row + x * (bitsPerPixel / 8);
                        dark = data[p] + data[p + 1] + data[p + 2] < 384;
                    }
                    bits[y * w + x] = dark;
                }
            }

            bitmap = bits;
            width = w;
            height = h;
        }
    }
}
