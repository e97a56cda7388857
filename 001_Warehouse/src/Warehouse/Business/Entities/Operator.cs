using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An arithmetic operator in an expression for <see cref="RPNCalculator"/>.
    /// </summary>
    public class Operator
    {
        public Operator(OperatorType type)
        {
            Type = type;
        }

        public OperatorType Type { get; private set; }

        /// <summary>
        /// Multiplication and division bind before addition and subtraction.
        /// </summary>
        public int Precedence
        {
            // In 2 + 3 * 4 the "*" ranks 2 and the "+" ranks 1, so 3 * 4 goes first and the result
            // is 14.
            get { return Type == OperatorType.Multiply || Type == OperatorType.Divide ? 2 : 1; }
        }

        /// <summary>
        /// Left is the earlier operand. Order matters for Minus and Divide: Minus.Apply(10, 2) is
        /// 8, not -8.
        /// </summary>
        public double Apply(double left, double right)
        {
            switch (Type)
            {
                case OperatorType.Plus:
                    return left + right;
                case OperatorType.Minus:
                    return left - right;
                case OperatorType.Multiply:
                    return left * right;
                case OperatorType.Divide:
                    // A double division by zero would give infinity or NaN; this check throws
                    // instead.
                    if (right == 0)
                        throw new DivideByZeroException();
                    return left / right;
                default:
                    throw new ArgumentOutOfRangeException(nameof(Type), Type, null);
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                case OperatorType.Plus:
                    return "+";
                case OperatorType.Minus:
                    return "-";
                case OperatorType.Multiply:
                    return "*";
                // Any value not listed prints "/", including one outside the enum, while Apply
                // throws for such a value.
                default:
                    return "/";
            }
        }
    }
}
