/*
 * Holds expression text and tracks its lifecycle through ExpressionState. A meaningful text edit
 * resets the state to None. Compile passes the expression to Calculator.CompileInternal, and Body
 * records the generated type and method and marks it Compiled. Initialize creates the body object
 * from a root object (Initialized), and Evaluate invokes the method and caches the result
 * (Calculated). A failure in Body, Compile, Initialize or Evaluate is stored in LastError, which
 * sets Invalid, and then rethrown. Typed subclasses convert the result, and BasicCompareExpression
 * rebuilds its text from left operand, offset, sign and right operand.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TORLAFEN.UI.Expressions
{
    [TypeConverter(typeof(ExpressionConverter))]
    public class Expression
    {
        private string _Text = string.Empty;
        private ExpressionState _State;
        private Exception _LastError;
        private object _LastCalculatedValue;

        private Type BodyType;
        private object BodyObject;
        private MethodInfo BodyMethod;

        public Expression()
        {
        }
        
        public Expression(string Text)
        {
            this.Text = Text;
        }

        [XmlSerializable]
        public string Text
        {
            get { return _Text; }
            set
            {
                // The old text is kept so the whitespace-insensitive comparison below can run
                // after _Text changes.
                string pure = _Text;
                if (_Text != value)
                {
                    _Text = value;
                    // Changes that only differ in whitespace keep the state and error. For
                    // example, "a+b" to "a + b" leaves a compiled body usable.
                    if (PureCode(pure) != PureCode(value))
                    {
                        LastError = null;
                        // Empty text cannot compile, so it is marked Invalid at once. Any other
                        // real change needs a recompile (None).
                        if (string.IsNullOrEmpty(_Text))
                            _State = ExpressionState.Invalid;
                        else
                            _State = ExpressionState.None;
                    }
                }
            }
        }

        public ExpressionState State
        {
            get { return _State; }
        }

        /// <summary>
        /// Only the state changes here; LastError and the compiled body stay as they are.
        /// </summary>
        public void Reset()
        {
            _State = ExpressionState.None;
        }

        [XmlIgnore] public Exception LastError
        {
            get { return _LastError; }
            protected set 
            { 
                _LastError = value;
                // A non-null error forces Invalid. Clearing the error to null leaves the state
                // unchanged.
                if (_LastError != null) _State = ExpressionState.Invalid;
            }
        }

        public object LastCalculatedValue
        {
            get { return _LastCalculatedValue; }
        }

        public void Body(Type type, string Function)
        {
            BodyType = type;
            try
            {
                // Type.GetMethod returns null for an unknown name and throws
                // AmbiguousMatchException for overloaded names. Only the thrown case reaches the
                // catch.
                BodyMethod = type.GetMethod(Function);
                _State = ExpressionState.Compiled;
            }
            catch (Exception err)
            {
                LastError = err;
                throw;
            }
        }

        public void Compile(Calculator Calculator)
        {
            try
            {
                Calculator.CompileInternal(this);
            }
            catch (Exception err)
            {
                LastError = err;
                throw;
            }
        }

        public void Initialize(object Root)
        {
            try
            {
                // BodyType needs a public constructor taking a single argument that accepts Root.
                BodyObject = Activator.CreateInstance(BodyType, new object[] { Root });
                _State = ExpressionState.Initialized;
            }
            catch (Exception err)
            {
                LastError = err;
                throw;
            }
        }

        public object Evaluate()
        {
            // In any other state nothing is invoked and null is returned.
            if (State == ExpressionState.Initialized ||
                State == ExpressionState.Calculated)
            {
                try
                {
                    _LastCalculatedValue = BodyMethod.Invoke(BodyObject, null);
                    _State = ExpressionState.Calculated;
                    return _LastCalculatedValue;
                }
                catch (TargetInvocationException err)
                {
                    // The reflection wrapper is removed, so callers and LastError see the
                    // exception thrown inside the generated method.
                    LastError = err.InnerException;
                    throw err.InnerException;
                }
                catch (Exception err)
                {
                    LastError = err;
                    throw;
                }
            }
            return null;
        }

        protected internal virtual Type ResultType
        {
            get { return typeof(object); }
        }

        private string PureCode(string code)
        {
            // Null counts as empty, so changing between null and "" or whitespace counts as no
            // change.
            if(code == null) return string.Empty;
            // Only spaces, tabs and line feeds are removed; other whitespace such as carriage
            // returns still counts.
            return code.Replace(" ", "").Replace("\t", "").Replace("\n", "");
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class TypedExpression<TResult> : Expression
    {
        protected internal override Type ResultType
        {
            get { return typeof(TResult); }
        }

        /// <summary>
        /// This hides the base Evaluate. Any result that is not a TResult, including the null
        /// returned when not Initialized or Calculated, yields default, for example 0 for double.
        /// </summary>
        public virtual TResult Evaluate()
        {
            object o = base.Evaluate();
            if(o is TResult) return (TResult) o;
            return default(TResult);
        }

        /// <summary>
        /// Each conversion runs Evaluate again instead of reading LastCalculatedValue.
        /// </summary>
        public static implicit operator TResult(TypedExpression<TResult> te)
        {
            return te.Evaluate();
        }
    }

    public class DoubleExpression : TypedExpression<double>
    {

    }

    public class BoolExpression : TypedExpression<bool>
    {

    }

    public class BasicCompareExpression : BoolExpression
    {
        private string _Sign = "==";
        private string _Left;
        private string _Right;
        private int _LeftOffset;

        public bool BasicMode
        {
            get
            {
                // True while Text still equals the generated form. Setting Text by hand to
                // anything else makes this false.
                return BasicText == Text;
            }
        }

        [XmlSerializable]
        public string Left
        {
            get
            {
                return _Left;
            }
            set
            {
                if (_Left != value)
                {
                    _Left = value;
                    UpdateText();
                }
            }
        }

        [XmlSerializable]
        public int LeftOffset
        {
            get
            {
                return _LeftOffset;
            }
            set
            {
                // Negative offsets are ignored without changing the text.
                if (_LeftOffset != value && value >= 0)
                {
                    _LeftOffset = value;
                    UpdateText();
                }
            }
        }

        [XmlSerializable]
        public string Right
        {
            get
            {
                return _Right;
            }
            set
            {
                if (_Right != value)
                {
                    _Right = value;
                    UpdateText();
                }
            }
        }

        [XmlSerializable]
        public string Sign
        {
            get
            {
                return _Sign;
            }
            set
            {
                if (_Sign != value)
                {
                    _Sign = value;
                    UpdateText();
                }
            }
        }
        
        public bool IsRightConst
        {
            get
            {
                double result;
                // Right counts as a constant if it parses as a double using the current culture's
                // number format.
                return double.TryParse(Right, out result);
            }
        }

        private string BasicText
        {
            get
            {
                // Example: Left "Close", Sign ">", Right "100" and LeftOffset 2 give "Close[2] >
                // 100". Offset 0 gives "Close > 100".
                string where_scope = LeftOffset > 0 ? string.Format("[{0}]", LeftOffset) : string.Empty;
                return string.Format("{0}{3} {1} {2}", Left, Sign, Right, where_scope);
            }
        }

        public void UpdateText()
        {
            // This goes through the Text setter, so an operand change resets state and error the
            // same way a manual edit would.
            Text = BasicText;
        }

        public BasicCompareExpression Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone starts with the same state and
            // the same body type, object and method references as the original.
            return this.MemberwiseClone() as BasicCompareExpression;
        }
    }
}
