/*
 * Serializable pair of a symbol-lookup operator and its criteria operand.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class SymbolLookupExpression
    {
        [Tag(1)] public SymbolLookupOperator Operator;
        [Tag(2)] public SymbolLookupCriteria Operand;
    }
}
