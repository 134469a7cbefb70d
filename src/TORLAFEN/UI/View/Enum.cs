/*
 * Operators used by arithmetic fields and for combining conditions logically.
 */
namespace TORLAFEN.UI.View
{
    public enum ArithmeticOperation
    {
        Add,
        Sub,
        Mult,
        Div,
    }
    public enum LogicalOperation
    {
        And,
        Or,
    }
}
