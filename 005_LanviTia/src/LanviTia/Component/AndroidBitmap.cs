/*
 * Wraps an Android bitmap behind the document IBitmap interface, so rendering code can load,
 * encode and scale images without touching Android types. Each load call replaces the wrapped
 * bitmap. InternalObject exposes the raw bitmap, which the drawing provider casts back to an
 * Android bitmap when drawing.
 */
using System;
using System.Linq;
using System.Reflection;


namespace LanviTia.Component
{
    public class AndroidBitmap : Warehouse.Component.Documenting.IBitmap, IDisposable
    {
        private Android.Graphics.Bitmap image;

        /// <summary>
        /// Both sizes report zero until a load has produced an image.
        /// </summary>
        public int Width => image?.Width ?? 0;

        public int Height => image?.Height ?? 0;

        public object InternalObject => image;

        /// <summary>
        /// The current image is kept when no resource with that name exists in the assembly.
        /// </summary>
        public void LoadFromResource(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream != null)
                {
                    image = Android.Graphics.BitmapFactory.DecodeStream(stream);
                }
            }
        }

        public void LoadFromData(byte[] data)
        {
            using (var memory = new System.IO.MemoryStream(data))
            {
                image = Android.Graphics.BitmapFactory.DecodeStream(memory);
            }
        }

        /// <summary>
        /// Needs a loaded image. Quality 100 is passed, but PNG is lossless and ignores the quality
        /// hint.
        /// </summary>
        public byte[] SaveToPngBuffer()
        {
            using (var memory = new System.IO.MemoryStream())
            {
                image.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Returns a new wrapper and leaves this one unchanged. Fractional sizes are truncated, so
        /// 99.8 x 50.2 becomes 99 x 50, and the final true asks for filtered scaling.
        /// </summary>
        public Warehouse.Component.Documenting.IBitmap ScaleFitSmooth(Warehouse.Business.Geometry.SizeD size)
        {
            var newBitmap = new AndroidBitmap
            {
                image = Android.Graphics.Bitmap.CreateScaledBitmap(image, (int)size.Width, (int)size.Height, true)
            };
            return newBitmap;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            image?.Dispose();
        }
        
        #endregion
    }

}
