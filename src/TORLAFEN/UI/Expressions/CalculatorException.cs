/*
 * Exceptions raised while working with expressions. Each one appends the calculator's current
 * expression to its message and keeps that text. UnknownNameException adds the unresolved name.
 * The constructors are internal, so these are only created inside this assembly.
 */
using System;
using System.CodeDom.Compiler;

namespace TORLAFEN.UI.Expressions
{
    public class CalculatorException : Exception
    {
        private Calculator Calculator;
        private string Expression;

        internal CalculatorException(Calculator Calculator, string Message)
            : base(Message + "\n" + Calculator.CurrentExpression)
        {
            this.Calculator = Calculator;
            this.Expression = Calculator.CurrentExpression;
        }
    }

    public class UnknownNameException : CalculatorException
    {
        private string Name;

        internal UnknownNameException(Calculator Calculator, string Name) : base(Calculator, "Unknown name: " + Name)
        {
            this.Name = Name;
        }
    }
}
