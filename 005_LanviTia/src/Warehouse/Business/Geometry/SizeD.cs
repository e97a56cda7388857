namespace Warehouse.Business.Geometry
{
    /// <summary>
    /// A width and a height in document units.
    /// </summary>
    public struct SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }

        public override string ToString()
        {
            return $"{Width} x {Height}";
        }
    }
}
