/*
 * Defines fixed sets of order sides for the first leg, each exposed through AllowedSide on
 * IFirstSidesPolicy. Every getter builds and returns a new array on each call. Long adds nothing
 * to Basic, so both return the same set.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    /// <summary>
    /// Sets of sides the first leg may take; Undefined is in every set, so a leg with no side
    /// given always passes.
    /// </summary>
    internal abstract class FirstSidesPolicy
    {
        public class AnySide : IFirstSidesPolicy
        {
            #region IFirstSidesPolicy Members

            public IEnumerable<OrderSide> AllowedSide
            {
                get
                {
                    // Lists all four side values that appear in this file.
                    return new[] { OrderSide.Undefined, OrderSide.Buy, OrderSide.Sell, OrderSide.OpenClose };
                }
            }

            #endregion
        }

        public class Basic : IFirstSidesPolicy
        {
            #region IFirstSidesPolicy Members

            public IEnumerable<OrderSide> AllowedSide
            {
                get
                {
                    return new[] { OrderSide.Undefined, OrderSide.Buy };
                }
            }

            #endregion

        }

        /// <summary>
        /// It inherits AllowedSide unchanged, so its set is Undefined and Buy.
        /// </summary>
        public class Long : Basic
        {
        }

        public class Opening : IFirstSidesPolicy
        {
            #region IFirstSidesPolicy Members

            public IEnumerable<OrderSide> AllowedSide
            {
                get
                {
                    // Permits OpenClose but neither Buy nor Sell.
                    return new[] { OrderSide.Undefined, OrderSide.OpenClose };
                }
            }

            #endregion
        }

        public class Buy : IFirstSidesPolicy
        {
            #region IFirstSidesPolicy Members
            
            public IEnumerable<OrderSide> AllowedSide
            {
                get
                {
                    // The set holds only Undefined, so only a leg with no side given passes.
                    return new[] { OrderSide.Undefined };
                }
            }

            #endregion
        }
    }
}
