/*
 * Filters items on a DateTime field with one of three operations: less than, greater than, or same
 * calendar date as a stored value. CreateFilter hands the field and the stored value to the
 * current DateTimeOperation, which builds the filter. RightExpression turns the stored value into
 * text and back. Operation must be set before GetFilter is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
    public class DateTimeCondition<T> : Condition<T, DateTime>
    {
        #region Fields

        /// <summary>
        /// Takes the clock time at the moment the condition is constructed.
        /// </summary>
        private DateTime _value = DateTime.Now;

        #endregion
        #region Construction

        public DateTimeCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, DateTime> field)
            : base(fieldProvider, field)
        {
        }

        #endregion

        #region Implementation of Condition
        protected override Filter<T> CreateFilter(Field<T, DateTime> left)
        {
            // When Operation is null or not a DateTimeOperation, no filter is built and null is
            // returned.
            var operation = Operation as DateTimeOperation;

            return operation?.GetFilter(left, _value);
        }


        #endregion

        #region IConditionForText Members

        public override System.Collections.Generic.IEnumerable<Operation> Operations
        {
            get
            {
                // The operations in the order they are offered: "<", ">", "date is".
                return new Operation[]
                           {
                               Singleton<Less>.Instance,
                               Singleton<Greater>.Instance,
                               Singleton<DateIs>.Instance
                           };
            }
        }

        public override string RightExpression
        {
            get
            {
                // Invariant output; the setter reads invariant text first and falls back to the
                // current culture.
                return _value.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // Empty text keeps the current value. Otherwise the text is parsed as invariant
                // first and as current culture second. TryParse writes DateTime.MinValue on
                // failure, so text that neither parse accepts sets the value to DateTime.MinValue.
                if (!string.IsNullOrEmpty(value)
                    && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _value))
                    DateTime.TryParse(value, out _value);
            }
        }
        #endregion


        #region Operation

        /// <summary>
        /// Base of the operations this condition accepts; each one builds a complete item filter
        /// from the field and the right value.
        /// </summary>
        public abstract class DateTimeOperation : Operation
        {
            public abstract Filter<T> GetFilter(Field<T, DateTime> field, DateTime right);
        }

        public class Less : DateTimeOperation
        {
            public override string Text
            {
                get
                {
                    return "<";
                }
            }

            public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
            {
                // The right value is wrapped in a ConstantField, so both sides of the comparer are
                // fields of T.
                return new FieldComparerFilter<T, DateTime>(field, new ConstantField<T, DateTime>(right), -1, false);
            }
        }
        /// <summary>
        /// Derives from Less only to reuse its GetFilter, which it then negates.
        /// </summary>
        public class Greater : Less
        {
            public override string Text
            {
                get
                {
                    return ">";
                }
            }

            public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
            {
                // Matches exactly the items that the Less filter for the same value rejects.
                return base.GetFilter(field, right).Negate();
            }
        }

        public class DateIs : DateTimeOperation
        {
            public override string Text
            {
                get
                {
                    return "date is";
                }
            }

            public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
            {
                // Only the field value is filtered here; DateFilter looks at it through
                // FieldFilter.
                return new FieldFilter<T, DateTime>(field, new DateFilter(right));
            }
        }

        #region DateFilter

        private class DateFilter : Filter<DateTime>
        {
            private readonly DateTime _date;

            public DateFilter(DateTime date)
            {
                // The time of day is dropped once, here, so each test compares dates alone.
                _date = date.Date;
            }

            public override bool Test(DateTime item)
            {
                // An item at 23:59 and a right value at 00:01 on the same day match, because only
                // the dates are compared.
                return item.Date == _date;
            }
        }
        #endregion


        #endregion
    }
}
