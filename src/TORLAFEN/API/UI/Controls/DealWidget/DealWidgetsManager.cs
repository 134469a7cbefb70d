/*
 * Keeps one shared index of deal widgets by symbol and routes global client events to the widgets
 * of the affected symbol. Registering resolves each widget's contract through Hub. The client's
 * price, position, DOM and login events are subscribed when the index gains its first symbol and
 * dropped when it loses its last. A static counter of pending lookups lets an optional done action
 * fire once every outstanding lookup has answered.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
    public class DealWidgetsManager
    {
        public static DealWidgetsManager Instance
        {
            get { return _instance; }
        }

        private static DealWidgetsManager _instance = new DealWidgetsManager();
        /// <summary>
        /// Maps each symbol to the widgets showing it; events for symbols not in the index are
        /// ignored.
        /// </summary>
        private SortedList<string, List<DealWidget>> _widgetsIndex = new SortedList<string, List<DealWidget>>();
        private DealWidgetsManager() { }

        public void RegisterWidget(DealWidget widget)
        {
            // The symbol is the index key, so a widget without one cannot be registered.
            if (string.IsNullOrEmpty(widget.Symbol))
                throw new ArgumentException("Deal widget should have symbol");

            // Contract resolution is asynchronous; a widget whose symbol does not resolve keeps
            // its current Contract.
            RefreshWidgetContract(widget);
            List<DealWidget> widgets;
            if (_widgetsIndex.TryGetValue(widget.Symbol, out widgets))
            {
                if (widgets.Contains(widget))
                    throw new ArgumentException("This widget instance already exists");
                widgets.Add(widget);
                return;
            }
            widgets = new List<DealWidget> { widget };
            // Events are hooked only when the first symbol enters the index, so handlers are added
            // once however many widgets register.
            if (_widgetsIndex.Count == 0)
                CreateSubscriptions();
            _widgetsIndex.Add(widget.Symbol, widgets);
        }

        /// <summary>
        /// Shared across calls, so lookups started by registration and by the login refresh all
        /// count toward the same zero.
        /// </summary>
        private static int _updateCounter = 0;

        private static void RefreshWidgetContract(DealWidget widget)
        {
            // Each pending contract lookup raises the counter. The done action fires only when the
            // last lookup to answer, found or not, brings it back to zero.
            System.Threading.Interlocked.Increment(ref _updateCounter);
            Hub.Instance.ResolveContract(widget.Symbol, null, contract =>
            {
                if (contract!=null)
                {
                    widget.Contract = contract;
                }
                if (System.Threading.Interlocked.Decrement(ref _updateCounter)== 0 && _WidgetsRegisteredAction!=null)
                {
                    _WidgetsRegisteredAction(Instance);
                    // Cleared after firing so each stored action runs once.
                    _WidgetsRegisteredAction = null;
                }                    
            });
        }

        public void RegisterWidgets(IEnumerable<DealWidget> widgets)
        {
            foreach (var widget in widgets)
            {
                RegisterWidget(widget);
            }
        }

        private static Action<DealWidgetsManager> _WidgetsRegisteredAction = null;
        public void RegisterWidgets(IEnumerable<DealWidget> widgets, Action<DealWidgetsManager> doneAction)
        {
            // A null action keeps any action already waiting, and a non-null one replaces it.
            // Because the action is static, one batch's action also waits on lookups started by
            // other batches.
            if (doneAction != null) _WidgetsRegisteredAction = doneAction;
            RegisterWidgets(widgets);
        }

        public void UnregisterWidget(DealWidget widget)
        {
            List<DealWidget> widgets;
            if (!_widgetsIndex.TryGetValue(widget.Symbol, out widgets))
                return;
            widgets.Remove(widget);
            // The widget's Unsubscribe runs only when the last widget for its symbol leaves.
            if (widgets.Count == 0)
            {
                _widgetsIndex.Remove(widget.Symbol);
                widget.Unsubscribe();
            }
            if (_widgetsIndex.Count == 0)
                RemoveSubscriptions();
        }

        public void UnregisterWidgets(IEnumerable<DealWidget> widgets)
        {
            foreach (var widget in widgets)
            {
                UnregisterWidget(widget);
            }
        }

        private void CreateSubscriptions()
        {
            TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
            TORLAFENClient.Global.OnAvgPositionChanged += Global_OnAvgPositionChanged;
            TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            TORLAFENClient.Global.OnDOMChanged += Global_OnDOMChanged;
        }

        private void RemoveSubscriptions()
        {
            TORLAFENClient.Global.OnDOMChanged -= Global_OnDOMChanged;
            TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
            TORLAFENClient.Global.OnAvgPositionChanged -= Global_OnAvgPositionChanged;
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
        }

        private void Global_OnAvgPositionChanged(Account account, Position contractPosition)
        {
            // Only positions for the account selected for that contract update widgets. If both
            // sides are null, the specs compare equal and widgets still update.
            if (account?.Spec != GetSelectedAccount(contractPosition.Contract)?.Spec) return;
            List<DealWidget> widgets;
            if (_widgetsIndex.TryGetValue(contractPosition.Contract.Symbol, out widgets))
            {
                foreach (var dealWidget in widgets)
                {
                    dealWidget.UpdatePosition();
                }
            }
        }

        void Global_OnPriceChanged(Contract Contract, Price Price)
        {
            List<DealWidget> widgets;
            if (_widgetsIndex.TryGetValue(Contract.Symbol, out widgets))
            {
                foreach (var dealWidget in widgets)
                {
                    dealWidget.UpdatePrices();
                }
            }
        }

        private void Global_OnDOMChanged(Contract Contract)
        {
            List<DealWidget> widgets;
            if (_widgetsIndex.TryGetValue(Contract.Symbol, out widgets))
            {
                foreach (var dealWidget in widgets)
                {
                    dealWidget.UpdateDOMs();
                }
            }
        }

        void Global_OnLoginComplete()
        {
            // After login, every registered widget's contract is resolved again, raising the
            // pending count once per widget.
            foreach (var widgets in _widgetsIndex.Values)
            {
                foreach (var widget in widgets)
                {
                    RefreshWidgetContract(widget);
                }
            }
        }

        private IAccountOrBlock GetSelectedAccount(Contract contract)
        {
            // Yields null when SelectedAccount has no value.
            return Hub.Instance.SelectedAccount.Value?[contract];
        }

        internal void ContractChanged(DealWidget dealWidget, string oldSymbol)
        {
            List<DealWidget> widgets;
            if (oldSymbol!=null && _widgetsIndex.TryGetValue(oldSymbol, out widgets))
            {
                widgets.Remove(dealWidget);
            }
            if (!_widgetsIndex.TryGetValue(dealWidget.Symbol, out widgets))
            {
                _widgetsIndex[dealWidget.Symbol] = widgets = new List<DealWidget>();
            }
            // Removing first keeps the widget listed once even if it was already under the new
            // symbol.
            widgets.Remove(dealWidget);
            widgets.Add(dealWidget);
        }
    }
}
