/*
 * Three order-side rules for a leg: Buy and Sell each permit one side, and Any permits both. Each
 * nested class implements IContractSidePolicy in two ways. GetValues lazily lists the sides the
 * rule allows, and IsValid checks a single side against the rule.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    #region ContractSidePolicy

    internal class ContractSidePolicy
    {
        #region Buy

        public class Buy : IContractSidePolicy
        {
            #region IContractSidePolicy Members

            public IEnumerable<OrderSide> GetValues
            {
                get
                {
                    yield return OrderSide.Buy;
                }
            }

            public bool IsValid(OrderSide side)
            {
                return side == OrderSide.Buy;
            }

            #endregion
        }

        #endregion

        #region Sell

        public class Sell : IContractSidePolicy
        {
            #region IContractSidePolicy Members

            public IEnumerable<OrderSide> GetValues
            {
                get
                {
                    yield return OrderSide.Sell;
                }
            }

            public bool IsValid(OrderSide side)
            {
                return side == OrderSide.Sell;
            }

            #endregion
        }

        #endregion

        #region Any

        public class Any : IContractSidePolicy
        {
            #region IContractSidePolicy Members

            public IEnumerable<OrderSide> GetValues
            {
                get
                {
                    // Buy is yielded before Sell, so anything enumerating combinations meets the
                    // buy-side case first.
                    yield return OrderSide.Buy;
                    yield return OrderSide.Sell;
                }
            }

            public bool IsValid(OrderSide side)
            {
                // The side is never inspected, so every OrderSide value passes, including any
                // value other than Buy and Sell.
                return true;
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
