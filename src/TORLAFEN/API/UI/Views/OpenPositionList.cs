/*
 * Holds open positions and keeps their prices current. Loading a list subscribes to the contract
 * of each position, and each price from the global client updates every matching row. The waitList
 * dictionary is shared by Subscribe and the price handler. AllPricesRecived fires once every
 * listed contract has reported a price since the load. The dictionary is then cleared, so the
 * event fires at most once per load.
 */
using System.Collections.Generic;
using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    class OpenPositionList : BaseExtList<OpenPosition>
    {
        public event SimpleDelegate AllPricesRecived;
        /// <summary>
        /// Maps a contract ID to whether a price has arrived since the last load. A contract held
        /// by several positions has one entry.
        /// </summary>
        private Dictionary<int, bool> waitList = new Dictionary<int, bool>();

        public OpenPositionList()
            : base()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
            Unsubscribe();
            base.Dispose();
        }

        public override void Load(IEnumerable<OpenPosition> list)
        {
            // Unsubscribing before the base load still sees the old items, so the contracts of
            // replaced positions are released. Subscribing afterwards covers the new items.
            Unsubscribe();
            base.Load(list);
            Subscribe();
        }

        private void Global_OnPriceChanged(Contract contract, Price price)
        {
            // Every row with this contract ID is updated, because several positions can hold the
            // same contract.
            for (int i = 0; i < Count; i++)
            {
                OpenPosition position = this[i];
                if (position.ContractID == contract.ID)
                {
                    position.UpdatePrice(price);
                    ChangedAt(i);
                }
            }

            bool val;
            // Only the first price for a pending contract counts. Later prices, or prices for IDs
            // not in the list, leave waitList unchanged.
            if (waitList.TryGetValue(contract.ID, out val) && val == false)
            {
                waitList[contract.ID] = true;
                if (TORLAFEN.Tools.All(waitList, pair => pair.Value))
                {
                    OnAllPricesRecived();
                    waitList.Clear();
                }
            }
        }

        protected void OnAllPricesRecived()
        {
            if (AllPricesRecived != null)
                AllPricesRecived();
        }

        private void Subscribe()
        {
            // All contracts are marked pending before any subscription starts, so the readiness
            // check sees the full set.
            waitList.Clear();
            foreach (OpenPosition position in this)
            {
                waitList[position.ContractID] = false;
            }
            foreach (OpenPosition position in this)
            {
                Contract contract = TORLAFENClient.Global.Contracts.GetContract(position.ContractID);
                if (contract != null)
                    TORLAFENClient.Global.Subscribe(contract, false);
            }
        }

        private void Unsubscribe()
        {
            foreach (OpenPosition position in this)
            {
                Contract contract = TORLAFENClient.Global.Contracts.GetContract(position.ContractID);
                if (contract != null)
                    TORLAFENClient.Global.Unsubscribe(contract);
            }
        }
    }
}
