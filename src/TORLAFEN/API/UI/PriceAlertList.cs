/*
 * Keeps the price alerts and fires each one once, when a contract's last price reaches its level.
 * Initialize subscribes to login, where each alert's symbol is resolved to a contract, and to
 * price ticks, which run CheckAlerts on the alert list in Global.GlobalConfig. Add checks a new
 * alert straight away. A fired alert is removed and then raises AlertRemoved followed by
 * AlertFired with its message text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Alerts;

namespace TORLAFEN.API.UI
{
    public class PriceAlertList : IEnumerable<PriceAlert>, IEnumerable
    {
		[XmlSerializable]
        public List<PriceAlert> Alerts = new List<PriceAlert>();

        public event EventHandler AlertRemoved;

        public event AlertProvider AlertFired;

        public bool Empty
        {
            get { return Alerts.Count == 0; }
        }

        /// <summary>
        /// Iterates over a copy because fired alerts are removed from Alerts during the loop. Sign
        /// below zero fires when the last price falls to or below the level, sign above zero when
        /// it rises to or above it, and sign zero never fires. For example, Sign -1, Price 100 and
        /// last 99.5 fires.
        /// </summary>
        public void CheckAlerts(Contract contract)
        {
            if (contract == null || contract.CurrentPrice == null)
                return;

            foreach (var alert in new List<PriceAlert>(Alerts))
            {
                if (alert.Contract != null && alert.Contract.Equals(contract))
                {
                    if (alert.Sign < 0 && alert.Price >= contract.CurrentPrice.LastPrice ||
                        alert.Sign > 0 && alert.Price <= contract.CurrentPrice.LastPrice)
                    {
                        // An empty alert text falls back to a localized message with the symbol
                        // and the formatted last price.
                        string text = alert.Text != ""
                                          ? alert.Text
                                          : Resources.Localize("Market {0} reached price level of {1}",
                                                               new object[]
                                                               {
                                                                   alert.Contract.Symbol,
                                                                   contract.PriceToString(
                                                                       contract.CurrentPrice.LastPrice)
                                                               });
                        Alerts.Remove(alert);
                        if (AlertRemoved != null)
                            AlertRemoved(alert, EventArgs.Empty);
                        if (AlertFired != null)
                            AlertFired(text, EventType.PriceAlert);
                    }
                }
            }
        }

        public event EventHandler AlertAdded;
        public event EventHandler AlertsCleared;

        /// <summary>
        /// Raises AlertRemoved even when the alert was not in the list.
        /// </summary>
        public void Remove(PriceAlert alert)
        {
            Alerts.Remove(alert);
            RaiseAlertRemoved(alert);
        }

        private void RaiseAlertRemoved(PriceAlert alert)
        {
            if (AlertRemoved != null)
                AlertRemoved(alert, EventArgs.Empty);
        }

        /// <summary>
        /// AlertAdded is raised before the check, so an alert whose level has already been reached
        /// fires immediately, and AlertRemoved follows AlertAdded.
        /// </summary>
        public void Add(PriceAlert alert)
        {
            Alerts.Add(alert);
            RaiseAlertAdded(alert);
            CheckAlerts(alert.Contract);
        }

        private void RaiseAlertAdded(PriceAlert alert)
        {
            if (AlertAdded != null)
                AlertAdded(alert, EventArgs.Empty);
        }

        /// <summary>
        /// Raises only AlertsCleared, with the list as sender, and no AlertRemoved for each alert.
        /// </summary>
        public void Clear()
        {
            Alerts.Clear();
            RaiseAlertListCleared();
        }

        private void RaiseAlertListCleared()
        {
            if (AlertsCleared != null)
                AlertsCleared(this, EventArgs.Empty);
        }

        /// <summary>
        /// Prices are compared with EqualDouble; sign 0 matches any sign. Returns the first match,
        /// or null.
        /// </summary>
        public PriceAlert Find(Contract contract, double price, int sign)
        {
            foreach (PriceAlert alert in Alerts)
            {
                if (alert.Contract != null && alert.Contract.Equals(contract) && alert.Price.EqualDouble(price))
                {
                    if (sign == 0 || alert.Sign == sign) return alert;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list, so it stays the same when alerts are later added or removed.
        /// </summary>
        public IEnumerable<PriceAlert> Find(Contract contract)
        {
            var alerts = new List<PriceAlert>();
            foreach (PriceAlert alert in Alerts)
            {
                if (alert.Contract != null && alert.Contract.Equals(contract))
                {
                    alerts.Add(alert);
                }
            }
            return alerts;
        }

        /// <summary>
        /// Drops alerts that have no contract, such as ones never resolved, without raising
        /// AlertRemoved.
        /// </summary>
        public void RemoveExpired()
        {
            for (int i = Alerts.Count - 1; i >= 0; --i)
            {
                if (Alerts[i].Contract == null) Alerts.RemoveAt(i);
            }
        }

        public void Initialize(TORLAFENClient torlafenClient)
        {
            torlafenClient.OnLoginComplete += TORLAFENClient_OnLoginComplete;

            torlafenClient.OnPriceTick += (contract, price) =>
            {
                Global.GlobalConfig.PriceAlerts.CheckAlerts(contract);
            };
        }

        private void TORLAFENClient_OnLoginComplete()
        {
            foreach (var alert in Alerts)
            {
                // The local copy gives each callback its own alert.
                var alert1 = alert;

                Hub.Instance.ResolveExactContract(alert.Symbol, delegate(Contract contract) { ResolvedContract(alert1, contract); });
            }
        }

        /// <summary>
        /// An alert whose symbol does not resolve is removed without raising AlertRemoved.
        /// </summary>
        private void ResolvedContract(PriceAlert alert, Contract contract)
        {
            if (contract != null)
                alert.Contract = contract;
            else
                Alerts.Remove(alert);
        }

        public IEnumerator<PriceAlert> GetEnumerator()
        {
            return Alerts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Alerts.GetEnumerator();
        }
    }
}
