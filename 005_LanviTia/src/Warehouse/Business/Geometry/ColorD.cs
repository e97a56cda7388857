namespace Warehouse.Business.Geometry
{
    /// <summary>
    /// A colour with red, green and blue channels from 0 to 1.
    /// </summary>
    public struct ColorD
    {
        public ColorD(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; set; }

        public double G { get; set; }

        public double B { get; set; }
    }
}
