namespace Warehouse.Component.Documenting
{
    /// <summary>
    /// The font of a document's text: the family name (empty for the default sans serif), the
    /// size in document units and the style.
    /// </summary>
    public class ObjectFont
    {
        public string Name { get; set; } = string.Empty;

        public float Size { get; set; } = 10f;

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }
    }
}
