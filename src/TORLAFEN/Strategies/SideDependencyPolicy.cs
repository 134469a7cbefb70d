/*
 * Derives a later leg's order side from the first leg's side. Mirror swaps between opening and
 * closing sides, Invert swaps only Buy and Sell, and Same copies the input. A side that a mapping
 * does not handle yields OrderSide.Undefined.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal abstract class SideDependencyPolicy : ISideDependencyPolicy
    {
        public class Mirror : SideDependencyPolicy
        {
            public override OrderSide ShouldBe(OrderSide firstLegSide)
            {
                switch (firstLegSide)
                {
                    case OrderSide.Buy:
                        // Buy maps to SellShort and back, and Sell maps to BuyToCover and back.
                        return OrderSide.SellShort;

                    case OrderSide.Sell:
                        return OrderSide.BuyToCover;

                    case OrderSide.BuyToCover:
                        return OrderSide.Sell;

                    case OrderSide.SellShort:
                        return OrderSide.Buy;
                }
                return OrderSide.Undefined;
            }
        }

        public class Invert : SideDependencyPolicy
        {
            public override OrderSide ShouldBe(OrderSide firstLegSide)
            {
                switch (firstLegSide)
                {
                    case OrderSide.Buy:
                        return OrderSide.Sell;

                    case OrderSide.Sell:
                        return OrderSide.Buy;
                }
                // BuyToCover, SellShort and any other side fall through to Undefined.
                return OrderSide.Undefined;
            }
        }

        public class Same : SideDependencyPolicy
        {
            public override OrderSide ShouldBe(OrderSide firstLegSide)
            {
                return firstLegSide;
            }
        }

        public abstract OrderSide ShouldBe(OrderSide firstLegSide);
    }
}
