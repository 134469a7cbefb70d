/*
 * Extends the enum condition for flag enums. It offers exact-match and any-flag operations, each
 * with a negated form, and keeps the base selection list and its comma-separated text. Each
 * operation turns the selected values into a flag filter, or into NoFilter when nothing is
 * selected.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
    public class FlagCondition<T, TEnum> : EnumCondition<T, TEnum>
    {
        #region Construction

        public FlagCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TEnum> field)
            : base(fieldProvider, field)
        {
        }

        #endregion

        #region Members
        public override IEnumerable<Operation> Operations
        {
            get
            {
                // Offered in this order: exact, any, negated exact, negated any.
                return new Operation[] { Singleton<Is>.Instance, Singleton<AnyFlag>.Instance, Singleton<IsNotFlag>.Instance, Singleton<NotAnyFlag>.Instance };
            }
        }

        #endregion

        #region Class Operations

        /// <summary>
        /// A separate type from the base class's private Is. It builds an ExactFlagFilter in place
        /// of a list filter.
        /// </summary>
        private class Is : EnumOperation
        {


            public override Filtering.Filters.Filter<TEnum> Create(List<TEnum> values)
            {
                // An empty selection gives NoFilter rather than a flag filter with no flags.
                if (values.Count == 0)
                    return Filtering.Filters.NoFilter<TEnum>.Instance;

                return new Filtering.Filters.ExactFlagFilter<TEnum>(values);
            }

            public override string Text
            {
                get
                {
                    return "is";
                }
            }
        }

        private class AnyFlag : EnumOperation
        {

            public override Filtering.Filters.Filter<TEnum> Create(List<TEnum> values)
            {
                if (values.Count == 0)
                    return Filtering.Filters.NoFilter<TEnum>.Instance;

                // Built from all selected values; how they combine is up to AnyFlagFilter.
                return new Filtering.Filters.AnyFlagFilter<TEnum>(values);
            }

            public override string Text
            {
                get
                {
                    return "any";
                }
            }
        }

        private class NotAnyFlag : AnyFlag
        {

            public override Filtering.Filters.Filter<TEnum> Create(List<TEnum> values)
            {
                // Negates the any-flag filter, which is NoFilter when the selection is empty.
                return base.Create(values).Negate();
            }

            public override string Text
            {
                get
                {
                    return "is not any";
                }
            }
        }

        private class IsNotFlag : Is
        {

            public override Filtering.Filters.Filter<TEnum> Create(List<TEnum> values)
            {
                // Negates the exact-flag filter built by Is for the same values.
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
        #endregion
    }
}
