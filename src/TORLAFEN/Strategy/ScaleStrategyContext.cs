/*
 * Strategy context for a scale order. Done becomes true once the "root" order is absent, or is
 * final and not left partly filled, and no tracked order has a negative ID or pending commands.
 */
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.Data;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Strategy
{
    [XmlSerializable]
    public class ScaleStrategyContext : StrategyContext
    {
        public ScaleStrategyContext(Order rootorder)
            : base(rootorder)
        {
        }

        public bool Done => GetDone();

        private bool GetDone()
        {
            var rootOrder = this["root"];
            if (rootOrder == null)
                return true;

            if (!rootOrder.IsFinalState || (rootOrder.State == OrderState.PartiallyFilled && !rootOrder.IsFilled))
                return false;

            return !Tools.Any(Orders, o => o.ID < 0 || o.HasPendingCommands);
        }
    }
}
