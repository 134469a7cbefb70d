/*
 * Filters items on an enum field against a list of selected values. The operations "is" and "is
 * not" turn the list into a list filter or its negation. An empty list gives NoFilter.
 * RightExpression writes the selection as comma-separated names, or "Any", and parses that text
 * back into a sorted list.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
    public class EnumCondition<T, TEnum> : Condition<T, TEnum>
    {
        private class Is : EnumOperation
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // An empty selection gives NoFilter and not an empty list filter.
                if (values.Count == 0)
                    return NoFilter<TEnum>.Instance;

                return new ListFilter<TEnum>(values);
            }

            public override string Text
            {
                get
                {
                    return "is";
                }
            }
        }

        private class IsNot : Is
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // With an empty selection this negates NoFilter.
                return base.Create(values).Negate();
            }

            public override string Text
            {
                get
                {
                    return "is not";
                }
            }
        }

        /// <summary>
        /// Stands for an empty selection, and for a selection that holds as many entries as the
        /// enum has values.
        /// </summary>
        private const string Any = "Any";


        /// <summary>
        /// Readonly reference, but the contents are replaced each time the RightExpression setter
        /// runs.
        /// </summary>
        [XmlSerializable]
        public readonly List<TEnum> Values = new List<TEnum>();

        public EnumCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TEnum> field)
            : base(fieldProvider, field)
        {

        }


        protected override Filter<T> CreateFilter(Field<T, TEnum> left)
        {
            var operation = Operation as EnumOperation;

            // When Operation is null or not an EnumOperation, the FieldFilter is given a null
            // value filter.
            return new FieldFilter<T, TEnum>(left, operation?.Create(Values));
        }

        public override IEnumerable<Operation> Operations
        {
            get { return new Operation[] { Singleton<Is>.Instance, Singleton<IsNot>.Instance }; }
        }

        public override string RightExpression
        {
            get
            {
                // For an enum with three values, a selection holding all three prints as "Any",
                // and so does an empty one.
                if (IsAny)
                    return Any;

                var result = string.Empty;

                foreach (TEnum icase in Values)
                {
                    result += icase + ", ";
                }

                // Cuts the trailing ", ", so values A and B give "A, B, " and then "A, B".
                return result.Substring(0, result.Length - 2);
            }
            set
            {
                // Cleared first, so each assignment replaces the selection instead of adding to
                // it.
                Values.Clear();

                if (value == Any)
                    return;

                if (string.IsNullOrEmpty(value))
                    return;

                // Each piece is trimmed before parsing, so "A, B" and "A,B" give the same values.
                string[] cases = value.Split(',');

                foreach (string c in cases)
                {
                    TEnum icase = Enum<TEnum>.Parse(c.Trim());
                    Values.Add(icase);
                }

                // Sorted with the default comparer, so the text form comes out in a fixed order.
                Values.Sort();
            }
        }

        #region Virtual Methods

        protected virtual IEnumerable<TEnum> PossibleCases
        {
            // IsAny calls Enum<TEnum>.GetValues directly, so overriding this property does not
            // change when "Any" is shown.
            get { return Enum<TEnum>.GetValues(); }
        }

        #endregion

        protected abstract class EnumOperation : Operation
        {
            public abstract Filter<TEnum> Create(List<TEnum> values);
        }

        private bool IsAny
        {
            get { return Values.Count == 0 || Enum<TEnum>.GetValues().Length == Values.Count; }
        }
    }
}
