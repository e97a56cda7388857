/*
 * A disposable bitmap that loads from an assembly resource or raw bytes, reports its size, saves
 * as PNG bytes and returns a scaled IBitmap.
 */
using System;
using System.Reflection;
using Warehouse.Business.Geometry;

namespace Warehouse.Component.Documenting {
    public interface IBitmap : IDisposable {
        Int32 Width { get; }
        Int32 Height { get; }
        Object InternalObject { get; }

        void LoadFromResource(Assembly assembly, String resourceName);
        void LoadFromData( Byte[] data );
        Byte[] SaveToPngBuffer();
        IBitmap ScaleFitSmooth( SizeD size );
    }
}
