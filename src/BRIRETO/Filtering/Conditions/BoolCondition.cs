/*
 * Builds a filter condition on a bool field. Its single "is" operation matches items whose field
 * equals Value. RightExpression turns Value into text and back.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
    /// <summary>
    /// Right is a bool.
    /// </summary>
    public class BoolCondition<T> : Condition<T, bool>
    {
        /// <summary>
        /// Serialized state of the condition; a new condition matches true until it is changed.
        /// </summary>
        [XmlSerializable]
        public bool Value = true;

        private class Is : Operation
        {
            public override string Text
            {
                get
                {
                    return "is";
                }
            }
        }

        public BoolCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, bool> field)
            : base(fieldProvider, field)
        {
        }


        protected override Filtering.Filters.Filter<T> CreateFilter(Field<T, bool> left)
        {
            // The bool field itself is the left side, and a value filter on Value tests what it
            // returns.
            return new Filtering.Filters.FieldFilter<T, bool>(left, Filtering.Filters.Filter<bool>.ValueFilter(Value));
        }

        public override IEnumerable<Operation> Operations
        {
            get { return new Operation[] { Singleton<Is>.Instance }; }
        }


        public override string RightExpression
        {
            get
            {
                return Value.ToString();
            }
            set
            {
                // Empty or null text leaves Value as it is. bool.Parse accepts only "True" or
                // "False", in any case, and throws a FormatException on anything else.
                if (!string.IsNullOrEmpty(value))
                    Value = bool.Parse(value);
            }
        }
    }
}
