/*
 * Base class for order strategies. Subclasses supply the name, the selectable items, order
 * generation, server parameter filling and client execution. Init stores the contract that
 * subclasses read through the protected Contract field. Execute decides whether a strategy runs on
 * the server or on the client, and it turns any failure into a logged message box and a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using BRIRETO.OrderStrategies;
using TORLAFEN.API.Strategies;
using TORLAFEN.UI;

namespace TORLAFEN.Strategy
{
    public abstract class OrderStrategy : IOrderStrategy
    {
        protected Contract Contract;

        public abstract string Name { get; }

        public string KeyName 
        {
            // Strips spaces and upper-cases the name, so "Multi Bracket" becomes "MULTIBRACKET";
            // this key indexes the server strategy table.
            get { return Name.Replace(" ", "").ToUpper(); }
        }

        public void Init(Contract contract)
        {
            Contract = contract;
        }

        public abstract IEnumerable<object> GetItems();

        public abstract object SelectedItem { get; set; }

        public IStrategyContext Execute(OrderDraft initialOrder)
        {
            // The server path needs the ServerStrategies property set to "1" and a confirmation
            // from StrategyManager; otherwise the client path runs.
            bool bServer = TORLAFENClient.Global.Properties["ServerStrategies"] == "1";

            if (bServer)
                bServer = StrategyManager.Instance.ConfirmStrategiesExecution(true);

            try {
                // When the server path is off or the lookup gives null, the strategy executes on
                // the client.
                var strategy = bServer ? TORLAFENClient.Global.ServerStrategyManager.InfoStrategies[KeyName] : null;
                return strategy != null ? ExecuteOnServer(initialOrder, strategy) : ExecuteOnClient(initialOrder);
            }
            catch(Exception ex) {
                string message = Resources.Localize("Cannot start strategy: {0}", ex.Message);
                Log.WriteLine(Severity.Error, message);
                MessageBox.Show(message, Resources.Localize("Strategy error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// Fills the server parameter list, then starts the strategy remotely. It returns null, so
        /// callers get no client-side context for server runs.
        /// </summary>
        private StrategyContext ExecuteOnServer(OrderDraft initialOrder, API.Strategies.Info.ServerStrategy strategy)
        {
            ServerStrategyParamList paramList = FillParameters(initialOrder, strategy.CreateParamList());
            Log.WriteLine("Strategy execution on server: {0}", strategy);

            TORLAFENClient.Global.ServerStrategyManager.StartStrategy(strategy.Type, paramList, initialOrder);
            return null;
        }

        public abstract IEnumerable<OrderItem> GetOrders(int qty, double price);

        public abstract int Quantity { get; }

        protected abstract ServerStrategyParamList FillParameters(OrderDraft initialOrder, ServerStrategyParamList paramList);

        protected abstract IStrategyContext ExecuteOnClient(OrderDraft initialOrder);

        public override string ToString()
        {
            return Resources.Localize(Name);
        }
    }
}
