/*
 * Wraps a server strategy description so that its parameters can be edited in a property dialog
 * and sent to the server. Values live in _values. A parameter's default is copied in the first
 * time it is read. FillParameters builds a fresh list from the source and fills it through the
 * indexer. The type converter attribute exposes each parameter as a dialog property. Running the
 * strategy on the client is rejected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.API.Strategies.Info;
using TORLAFEN.Data;
using TORLAFEN.UI;
using ServerStrategy = TORLAFEN.API.Strategies.Info.ServerStrategy;
using ServerStrategyParam = TORLAFEN.API.Strategies.Info.ServerStrategyParam;

namespace TORLAFEN.Strategy
{
    [TypeConverter(typeof (ServerStrategyTypeConverter))]
    internal class ServerStrategyContainer : OrderStrategy
    {
        private readonly ServerStrategy _source;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ServerStrategyContainer(ServerStrategy source)
        {
            _source = source;
        }

        public ServerStrategyParamList Params => _source.Params;

        public object this[string paramName]
        {
            get
            {
                // The first read of a parameter stores its default, so later reads return the same
                // object until it is set.
                return !_values.ContainsKey(paramName) ? _values[paramName] = Params[paramName].DefaultValue : _values[paramName];
            }
            set { _values[paramName] = value; }
        }

        public override string Name => _source.Type;

        public override object SelectedItem
        {
            get { return null; }
            // Any non-null selection opens the configuration dialog, and the getter always returns
            // null.
            set { if (value != null) Configure(); }
        }

        public override int Quantity => 1;

        protected override API.Strategies.ServerStrategyParamList FillParameters(OrderDraft initialOrder, API.Strategies.ServerStrategyParamList paramList)
        {
            API.Strategies.ServerStrategyParamList result = _source.CreateParamList();
            // The incoming paramList is ignored; values come from this container.
            foreach (API.Strategies.ServerStrategyParam param in result)
                param.Value = this[param.Name];
            return result;
        }

        protected override IStrategyContext ExecuteOnClient(OrderDraft initialOrder)
        {
            throw new NotSupportedException("Execution of this strategy locally is not supported");
        }

        public override IEnumerable<object> GetItems()
        {
            yield return StrategyUIHost.ConfigureItemName;
        }

        public void Configure()
        {
            PropertyDialog.EditLocalized(this, Name);
        }

        public override IEnumerable<OrderItem> GetOrders(int qty, double price)
        {
            // Only a parameter named Factor (any casing) produces a preview row. The unbox to int
            // throws if the stored value is not a boxed int. Example: qty -2, price 50, tick 0.5,
            // factor 3 gives 48.5.
            foreach (ServerStrategyParam param in Params)
                if (param.Name.Equals("Factor", StringComparison.OrdinalIgnoreCase))
                {
                    var factor = (int) this[param.Name];
                    yield return new OrderItem(qty, price + Contract.TickSize * (qty > 0 ? 1 : -1)*factor);
                }
        }
    }
}
