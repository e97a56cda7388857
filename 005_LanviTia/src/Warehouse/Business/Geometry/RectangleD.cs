namespace Warehouse.Business.Geometry
{
    /// <summary>
    /// A rectangle in document units: its top-left corner (X, Y) and its size.
    /// </summary>
    public struct RectangleD
    {
        public RectangleD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Left
        {
            get { return X; }
        }

        public double Top
        {
            get { return Y; }
        }

        /// <summary>
        /// Right and Bottom are computed, so they follow any change to X, Y, Width or Height. For
        /// example, X 10 with Width 5 gives Right 15.
        /// </summary>
        public double Right
        {
            get { return X + Width; }
        }

        public double Bottom
        {
            get { return Y + Height; }
        }

        public override string ToString()
        {
            // Numbers are formatted in the current culture.
            return $"({X}, {Y}) {Width} x {Height}";
        }
    }
}
