using System;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Evaluates an arithmetic expression given as operands and operators in the written order
    /// (2, +, 3, *, 4): it is turned into reverse Polish notation, so multiplication and division
    /// bind first, and then computed.
    /// </summary>
    public static class RPNCalculator
    {
        /// <summary>
        /// The value of the expression. Each token is an <see cref="Operand"/> or an
        /// <see cref="Operator"/>; a malformed expression throws ArgumentException and a division
        /// by zero DivideByZeroException.
        /// </summary>
        public static double EvaluateExpression(params object[] tokens)
        {
            var output = new List<object>();
            var operators = new Stack<Operator>();
            foreach (var token in tokens ?? new object[0])
            {
                if (token is Operand)
                {
                    output.Add(token);
                    continue;
                }

                var op = token as Operator;
                if (op == null)
                    throw new ArgumentException("Unknown token in expression: " + token);

                while (operators.Count > 0 && operators.Peek().Precedence >= op.Precedence)
                    output.Add(operators.Pop());
                operators.Push(op);
            }
            while (operators.Count > 0)
                output.Add(operators.Pop());

            var values = new Stack<double>();
            foreach (var token in output)
            {
                var operand = token as Operand;
                if (operand != null)
                {
                    values.Push(operand.Value);
                    continue;
                }

                if (values.Count < 2)
                    throw new ArgumentException("An operator lacks an operand.");

                var right = values.Pop();
                var left = values.Pop();
                values.Push(((Operator)token).Apply(left, right));
            }

            if (values.Count != 1)
                throw new ArgumentException("The expression does not have one value.");

            return values.Pop();
        }
    }
}
