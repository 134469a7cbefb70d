/*
 * Connects an Action, a checkable command with selectable cases, to the available order
 * strategies. ReloadStrategies builds the list from feature properties, makes the first strategy
 * current and refills the cases. Case clicks switch the strategy and item, plain clicks toggle the
 * checked state, and each change raises Update with an UpdateType. Most members dereference the
 * action, so AssignAction must come first, and Dispose detaches its handlers. The current strategy
 * is re-initialised with the contract whenever either one changes through its property.
 */
using System;
using System.Collections.Generic;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.Strategies.Info;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.Strategy
{
    public class StrategyUIHost
    {
        public enum UpdateType
        {
            Enabled,
            Disabled,
            Configured,
            CaseClicked
        }
        public class UpdateEventArgs : EventArgs
        {
            public readonly UpdateType UpdateType;

            public UpdateEventArgs(UpdateType updateType)
            {
                UpdateType = updateType;
            }
        }

        private Contract _contract;

        private IOrderStrategy _customStrategy;
        private Action _actStrategy;

        public int StrategyQty
        {
            get
            {
                // With no current strategy the quantity defaults to 1.
                return _customStrategy != null ? _customStrategy.Quantity : 1;
            }
        }

        private readonly List<IOrderStrategy> _strategies = new List<IOrderStrategy>();

        public IOrderStrategy CustomStrategy
        {
            get { return _customStrategy; }
            set
            {
                // Init runs only when the strategy actually changes; assigning the same instance
                // again does nothing.
                if (_customStrategy != value)
                {
                    _customStrategy = value;
                    InitCustomStrategy();
                }
            }
        }

        public static string ConfigureItemName
        {
            get { return Resources.Localize("Configure...");}
        }

        public Contract Contract
        {
            get { return _contract; }
            set
            {
                _contract = value;
                InitCustomStrategy();
            }
        }

        public bool StrategyEnabled
        {
            // Requires the global client to exist and be fully connected, and a strategy to be
            // current.
            get { return TORLAFENClient.Global != null && TORLAFENClient.Global.CompleteConnected && CustomStrategy != null; }
        }

        /// <summary>
        /// Property list
        /// </summary>
        private PropertyList Properties
        {
            get { return TORLAFENClient.Global.Properties; }
        }

        public void AssignAction(Action actStrategy)
        {
            _actStrategy = actStrategy;
            actStrategy.CaseClick += actStrategy_CaseClick;
            actStrategy.Click += actStrategy_Click;
        }

        public void Dispose()
        {
            _actStrategy.CaseClick -= actStrategy_CaseClick;
            _actStrategy.Click -= actStrategy_Click;
        }

        public event EventHandler Update;

        /// <summary>
        /// Toggles Checked, relabels the action, then reports Enabled or Disabled to match the new
        /// state.
        /// </summary>
        private void actStrategy_Click(object sender, EventArgs e)
        {
            _actStrategy.Checked = !_actStrategy.Checked;
            UpdateText();
            RaiseUpdate(_actStrategy.Checked ? UpdateType.Enabled : UpdateType.Disabled);
        }

        private void UpdateText()
        {
            var selected = _actStrategy.SelectedCase as StrategyPair;
            if (selected == null)
                return;
            // The Configure... entry never becomes the label, so the previous text stays.
            if (selected.Item != null && selected.Item.ToString() == ConfigureItemName)
                return;
            // When checked, the label is the selected pair's text: the item's text, or the
            // strategy's text when the item is null. When unchecked, the label is "Strategy".
            _actStrategy.Text = _actStrategy.Checked ? selected.ToString() : "Strategy";
        }

        private void actStrategy_CaseClick(Action sender, object Case)
        {
            // Cases that are not pairs skip the strategy switch, but the case list is still
            // rebuilt.
            var pair = Case as StrategyPair;
            if (pair != null)
                SetStrategyCase(pair);
            UpdateStrategies();

            // A case whose text equals the localized Configure... label raises Configured; any
            // other case raises CaseClicked.
            UpdateType updateType = Case.ToString() == ConfigureItemName ? UpdateType.Configured : UpdateType.CaseClicked;
            RaiseUpdate(updateType);
            // For Configured, the label is refreshed after the Update handlers have run
            // synchronously.
            if (updateType == UpdateType.Configured)
                UpdateText();
        }

        private void SetStrategyCase(StrategyPair pair)
        {
            if (pair != null)
            {
                // Going through the property triggers Init with the contract when the strategy
                // changes.
                CustomStrategy = pair.Strategy;
                // A null item keeps the strategy's current selection.
                if (pair.Item != null)
                    CustomStrategy.SelectedItem = pair.Item;
                UpdateText();
            }
        }

        private void RaiseUpdate(UpdateType updateType)
        {
            // Handlers receive UpdateEventArgs carrying the type, but the event is a plain
            // EventHandler, so they must cast the arguments.
            if (Update != null)
                Update(this, new UpdateEventArgs(updateType));
        }

        private void InitCustomStrategy()
        {
            if (CustomStrategy != null && _contract != null)
                CustomStrategy.Init(_contract);
        }

        public void ReloadStrategies()
        {
            // Rebuilds the list from scratch, remembering the old selected item so it can be
            // reapplied to the new current strategy.
            _strategies.Clear();
            object oldItem = null;
            if (_customStrategy != null)
                oldItem = _customStrategy.SelectedItem;

            // Each built-in client strategy is added only when its property is "1".
            if (Properties["MultiBracketStrategy"] == "1")
                _strategies.Add(new MultiBracketStrategy());
            if (Properties["GL Strategy"] == "1")
                _strategies.Add(new GLStrategy());
            if (Properties["BFG Strategy"] == "1")
                _strategies.Add(new BFGStrategy());
            if (TORLAFENClient.Global.Properties["ServerStrategies"] == "1")
            {
                foreach (ServerStrategy strInfo in TORLAFENClient.Global.ServerStrategyManager.InfoStrategies)
                {
                    // A server strategy is added when its Type + "Strategy" property is "1" and no
                    // listed strategy has the same name once spaces are removed and case is
                    // ignored; for example, a listed "Multi Bracket" blocks a server Type
                    // "multibracket".
                    if (Properties[strInfo.Type + "Strategy"] == "1" && _strategies.Find(s => s.Name.ToUpper().Replace(" ", "") == strInfo.Type.ToUpper()) == null)
                        _strategies.Add(new ServerStrategyContainer(strInfo));
                }
            }
            // The first strategy is written to the field directly, which bypasses the property's
            // Init, so Init is called explicitly below. With an empty list the previous strategy
            // stays current.
            if (_strategies.Count > 0)
                _customStrategy = _strategies[0];

            if (_customStrategy != null && Contract != null)
            {
                _customStrategy.Init(Contract);
                if (oldItem != null)
                    _customStrategy.SelectedItem = oldItem;
            }

            UpdateStrategies();
        }
        /// <summary>
        /// Refills the cases and selects the current strategy with its item; does nothing while no
        /// strategy is current.
        /// </summary>
        private void UpdateStrategies()
        {
            if (_customStrategy != null)
            {
                _actStrategy.Cases = GetStrategyCases();
                _actStrategy.SelectedCase = new StrategyPair(CustomStrategy, CustomStrategy.SelectedItem);
            }
        }

        private StrategyPair FindStrategy(string name)
        {
            // Matches by display text, so the first pair whose item text, or strategy text for a
            // null item, equals the name wins; null separators are skipped.
            foreach (StrategyPair pair in GetStrategyCases())
            {
                if (pair != null && pair.ToString() == name)
                    return pair;
            }
            return null;
        }

        public void SetStrategy(string name, bool bChecked)
        {
            // A known name selects that case and then sets Checked, clearing it first when
            // enabling. An unknown name unchecks the action, and an empty name only sets the
            // checked state.
            if (!string.IsNullOrEmpty(name)) {
                var strategy = FindStrategy(name);
                if(strategy != null) {
                    if(bChecked)
                        _actStrategy.Checked = false;
                    SetStrategyCase(strategy);
                    UpdateStrategies();
                    _actStrategy.Checked = bChecked;
                }
                else
                    _actStrategy.Checked = false;
            }
            else {
                _actStrategy.Checked = bChecked;
            }            
            UpdateText();
        }

        private IEnumerable<object> GetStrategyCases()
        {
            // Yields nothing while no strategy is current.
            if (CustomStrategy == null)
                yield break;

            // With several strategies, each group after the first starts with a null separator and
            // a header pair with a null item; a single strategy lists only its items. For example,
            // strategies A and B with items a and b give A, A:a, A:b, null, B, B:a, B:b.
            bool first = true;
            foreach (IOrderStrategy strategy in _strategies)
            {
                if (!first && _strategies.Count > 1)
                    yield return null;

                if (_strategies.Count > 1)
                    yield return new StrategyPair(strategy, null);

                first = false;
                foreach (var item in strategy.GetItems())
                {
                    // A null item from a strategy passes through as a null separator.
                    if (item == null)
                        yield return null;
                    else
                        yield return new StrategyPair(strategy, item);
                }
            }
        }
    }
}
