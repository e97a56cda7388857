namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A number in an expression for <see cref="RPNCalculator"/>.
    /// </summary>
    public class Operand
    {
        public Operand(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
