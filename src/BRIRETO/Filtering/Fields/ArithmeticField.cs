/*
 * Combines two fields of the same value type with one arithmetic operation. The constructor emits
 * a small dynamic method that adds, subtracts, multiplies or divides two TValue arguments. Get
 * reads both fields from the item and runs that method on them. The emitted opcodes work on
 * primitive numeric values, so TValue is expected to be such a type.
 */
using System.Reflection.Emit;

namespace BRIRETO.Filtering.Fields
{
    public class ArithmeticField<T, TValue> : Field<T, TValue>
    {
        private readonly Field<T, TValue> _first;
        private readonly Field<T, TValue> _second;
        private readonly ArithmeticOperation _arithmeticOperation;
        /// <summary>
        /// Built once by SetCallbacks in the constructor and reused on every Get.
        /// </summary>
        private OperationCallback _operation;

        public ArithmeticField(Field<T, TValue> first, ArithmeticOperation op, Field<T, TValue> second)
        {
            _first = first;
            _second = second;
            _arithmeticOperation = op;
            SetCallbacks();
        }

        public override TValue Get(T item)
        {
            TValue first = _first.Get(item);
            // With no second field the operation is skipped and the first value is returned as is.
            if (_second == null)
                return first;
            TValue second = _second.Get(item);
            return _operation.Invoke(first, second);
        }

        protected void SetCallbacks()
        {
            var type = typeof(ArithmeticField<T, TValue>);
            // A static method taking two TValue arguments, attached to this type with visibility
            // checks skipped.
            var readmethod = new DynamicMethod(
                "ReadCB",
                System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.Static,
                System.Reflection.CallingConventions.Standard,
                typeof(TValue), new[] { typeof(TValue), typeof(TValue) }, type, true);

            var read_il = readmethod.GetILGenerator();

            // Pushes both arguments so the chosen opcode consumes them and leaves its result for
            // Ret.
            read_il.Emit(OpCodes.Ldarg_0);
            read_il.Emit(OpCodes.Ldarg_1);
            // Add is the fallback, so any operation value other than Div, Mult or Sub adds.
            OpCode opCode = OpCodes.Add;
            switch (_arithmeticOperation)
            {
                case ArithmeticOperation.Div:
                    // For integer types this truncates, and dividing by zero throws
                    // DivideByZeroException. Floating types give infinity or NaN.
                    opCode = OpCodes.Div;
                    break;
                case ArithmeticOperation.Mult:
                    opCode = OpCodes.Mul;
                    break;
                case ArithmeticOperation.Sub:
                    opCode = OpCodes.Sub;
                    break;
            }

            read_il.Emit(opCode);
            read_il.Emit(OpCodes.Ret);

            _operation = readmethod.CreateDelegate(typeof(OperationCallback)) as OperationCallback;
        }

        public override string ToString()
        {
            // Uses the enum name, so fields named Price and Qty give "Price Mult Qty". A missing
            // second field leaves the last part empty.
            return string.Format("{0} {1} {2}", _first, _arithmeticOperation, _second);
        }

        public delegate TValue OperationCallback(TValue num1, TValue num2);
    }
}
