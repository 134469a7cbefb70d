using TORLAFEN.API;

namespace TORLAFEN.Strategy
{
    /// <summary>
    /// Pairs a strategy with one of its items as an entry in the strategy case list; a null item
    /// stands for the strategy itself.
    /// </summary>
    public class StrategyPair
    {
        public object Item;
        public readonly IOrderStrategy Strategy;
        public StrategyPair(IOrderStrategy strategy, object item)
        {
            Strategy = strategy;
            Item = item;
        }

        public override string ToString()
        {
            return Item == null ? Strategy.ToString() : Item.ToString();
        }

        public override bool Equals(object obj)
        {
            StrategyPair S = obj as StrategyPair;
            // Compares both members by reference, while the hash uses only the strategy, so pairs
            // of one strategy with different items share a hash code.
            return (S != null && Strategy == S.Strategy && Item == S.Item);
        }

        public override int GetHashCode()
        {
            return Strategy.GetHashCode();
        }
    }
}
