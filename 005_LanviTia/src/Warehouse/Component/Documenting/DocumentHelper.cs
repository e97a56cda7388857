namespace Warehouse.Component.Documenting
{
    /// <summary>
    /// The drawing surface documents are drawn on now (set by the platform's provider while it
    /// lives); null when there is none.
    /// </summary>
    public static class DocumentHelper
    {
        public static IDrawingProvider DrawingProvider { get; set; }
    }
}
