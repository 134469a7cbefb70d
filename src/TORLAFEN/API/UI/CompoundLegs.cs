/*
 * Manages a fixed set of four order-leg rows for a multi-leg ticket and keeps them in step with a
 * chosen strategy policy. Only the first LegCount legs of the ticket are active: StrategyLegs
 * caches that prefix, and the ForEach and Convert helpers, pricer items, draft output and rule
 * checks work on it, while the indexer, enumerator and InitializeControls reach all four rows.
 * UpdateControls configures the active rows from the strategy's leg descriptions and resets the
 * rest. CheckLegs, CheckContractValid and SuggestContracts then validate or fill contracts through
 * the strategy's rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.Data;
using TORLAFEN.Strategies;
using static TORLAFEN.API.UI.OrderDraftSerializable.CustomCompoundSerializable;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    internal class CompoundLegs: IEnumerable<CompoundLeg>
    {
        /// <summary>
        /// Number of leg rows built up front; the ticket's LegCount must not exceed it, or building
        /// StrategyLegs indexes past the list.
        /// </summary>
        const int MaxLegCount = 4;

        readonly List<CompoundLeg> _legs = new List<CompoundLeg>(MaxLegCount);

        /// <summary>
        /// Cached prefix of _legs holding the active legs; it is rebuilt by GetOrSet whenever its
        /// length no longer matches the ticket's LegCount.
        /// </summary>
        CompoundLeg[] _strategyLegs;

        /// <summary>
        /// Source of LegCount, which decides how many legs are active.
        /// </summary>
        readonly MultiAssetTicket _ticket;

        public CompoundLeg this[int legIndex]
        {
            get { return _legs[legIndex]; }
        }

        public CompoundLeg[] StrategyLegs
        {
            get
            {
                Func<CompoundLeg[]> supplier = () => 
                {
                    // The array holds the same leg objects as _legs, not clones, so changes made
                    // through StrategyLegs reach the shown rows.
                    var copies = new CompoundLeg[_ticket.LegCount];
                    for (var i = 0; i < copies.Length; i++) copies[i] = _legs[i];
                    return copies;
                };
                return GetOrSet(ref _strategyLegs, supplier);
            }
        }

        public CompoundLegs(MultiAssetTicket ticket, Control.ControlCollection controls)
        {
            _ticket = ticket;

            // All four rows are created regardless of LegCount, so a later change in LegCount only
            // moves the active/inactive boundary.
            for (var i = 0; i < MaxLegCount; i++)
                _legs.Add(new CompoundLeg(i, controls));
        }

        public void InitializeControls(AssetPolicyType assetPolicyType, ContractLookup.CustomColorHandler colorHandler = null)
        {
            foreach (var leg in _legs)
            {
                leg.SideControl.UpdateAssetClass(AssetClassConditions.GetPolicy(assetPolicyType));
                leg.ContractControl.DropDownSymbolColorCallback = colorHandler;
            }
        }

        public LegDescription[] GetDescriptions(IStrategyPolicy strategy, OrderSide? side = null)
        {
            // Each entry of LegDescriptions is one variant of the whole strategy; the variant is
            // picked by which side leg 0 takes. For example, with variants whose leg 0 is Buy and
            // Sell, a selected Sell gives index 1.
            var sides = GetPossibleSides(strategy, 0);
            var selectedSide = side ?? _legs[0].Side;
            // A side not found in any variant gives -1 from FindIndex, which Max turns into the
            // first variant.
            var descIndex = Math.Max(0, sides.FindIndex(s => s == selectedSide));
            return strategy.LegDescriptions[descIndex];
        }

        public void UpdateControls(IStrategyPolicy strategy)
        {
            SuspendLayout();
            try
            {
                foreach (var comp in _legs)
                {
                    var sideControl = comp.SideControl;
                    var contractControl = comp.ContractControl;
                    // Rows past LegCount, or every row when no strategy is set, are cleared and
                    // shown disabled in the default system colors.
                    if (strategy == null || comp.Index >= _ticket.LegCount)
                    {
                        Action<TORLAFEN.API.UI.Controls.OrderSideCombo> setDefaultStyle = combo => {
                            combo.DisabledBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
                            combo.DisabledForeColor = Color.FromKnownColor(KnownColor.GrayText);
                        };

                        comp.IsEnabled = false;
                        comp.Weight = 0;
                        contractControl.ToolTip = null;
                        comp.APIContract = null;
                        contractControl.HintText = null;
                        contractControl.RemoveOptionChainContext();
                        sideControl.SelectedIndex = -1;
                        setDefaultStyle(sideControl);
                        sideControl.Invalidate();
                    }
                    else
                    {
                        var qtyControl = comp.QtyControl;
                        var possibleSides = GetPossibleSides(strategy, comp.Index);
                        // The side is forced to the first variant's side, so for leg 0 the
                        // GetDescriptions call below resolves to variant 0, and the other legs get
                        // their side from that variant too.
                        if (comp.Side != possibleSides[0]) comp.Side = possibleSides[0];

                        // Copying the normal colors means a disabled side box still looks like an
                        // active one.
                        sideControl.DisabledBackColor = sideControl.BackColor;
                        sideControl.DisabledForeColor = sideControl.ForeColor;

                        var optionType = SymbolLookupCriteriaOptionType.None;
                        var description = GetDescriptions(strategy)[comp.Index];
                        if (description.IsPut.HasValue)
                            optionType = description.IsPut.Value ? SymbolLookupCriteriaOptionType.Put : SymbolLookupCriteriaOptionType.Call;

                        contractControl.ToolTip = description.ToString();
                        // TrimEnd drops any trailing commas and spaces, so an empty strike rule
                        // turns "Put, " into "Put" and the hint keeps only what is set.
                        contractControl.HintText = String.Join(", ", new[]{optionType.ToDescriptionString(), description.StrikeRule}).TrimEnd(", ".ToCharArray());
                        // An option leg takes futures options as well (the policy's Option accepts both).
                        contractControl.ContractKindFilter = description.ContractKind == ContractKind.Option ? new [] { ContractKind.Option, ContractKind.FuturesOption } : new [] { description.ContractKind };
                        contractControl.Criteria.OptionType = optionType;
                        contractControl.Criteria.SetStrikeRange(StrikeRange.Default);
                        // Context contracts from an earlier insert are cleared so that lookups on
                        // this leg start unconstrained.
                        contractControl.Criteria.ParentContract = null; //need to remove from prev context contract from insert context
                        contractControl.Criteria.BaseContract = null;
                        contractControl.ExcludeContracts = null;
                        contractControl.OnlyContractAllowed = null;

                        comp.Weight = 1;
                        qtyControl.Increment = 1;
                        comp.IsEnabled = true;
                        // Only leg 0 lets the user choose the side, and only when the strategy has
                        // more than one variant; the other legs follow through SetSides.
                        sideControl.Enabled = comp.Index == 0 && possibleSides.Count > 1;
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Returns broken rules keyed by leg index, or an empty dictionary when there is no
        /// strategy or nothing is reported.
        /// </summary>
        public Dictionary<int, LegValidationResult> CheckLegs(SuggestedStrategyPolicy strategy, int changedIndex, bool validateContracts = false)
        {
            Dictionary<int, LegValidationResult> brokenRules = null;
            if (strategy != null)
            {
                var result = strategy.CheckRules<CompoundLeg>(StrategyLegs, out brokenRules);
                //set suggested values for qty and side of not changed leg if they were changed on prev edit
                if (!result.IsOK){
                    // On failure the strategy rewrites suggested values on legs other than
                    // changedIndex before the optional contract reset below.
                    strategy.UpdateSuggestedValues(StrategyLegs, changedIndex);
                    if (validateContracts)
                        foreach(var strategyRule in Tools.Filter(brokenRules, i => LegValidationResult.LegFailsRules == i.Value))
                        {
                            var compLeg = _legs[strategyRule.Key];
                            // Legs that fail the rules fall back to the single contract their
                            // control allows, which may be null.
                            compLeg.APIContract = compLeg.ContractControl.OnlyContractAllowed;
                        }
                }
            }
            return brokenRules ?? new Dictionary<int, LegValidationResult>();
        }

        public void ClearValues(bool contractOnly = false)
        {
            ForEach(leg => leg.ClearValues(contractOnly));
        }

        public void SetDraftValues(IList<CustomCompoundLegSerializable> draftLegs)
        {
            // Draft legs map to rows by position, so more than four entries would index past the
            // list.
            for (var i = 0; i < draftLegs.Count; i++)
                this[i].SetDraftValues(draftLegs[i]);
        }

        public IEnumerable<CustomCompoundLegSerializable> GetDraftValues(IStrategyPolicy strategy)
        {
            // The method is an iterator, so this check and the sorting run only when the result is
            // enumerated.
            if (strategy == null) yield break;

            var sortedLegs = strategy.SortLegs<CompoundLeg>(StrategyLegs);
            foreach (var leg in sortedLegs)
                yield return leg.GetDraftValues();
        }

        public void SetSides(IStrategyPolicy strategy, OrderSide side)
        {
            if (strategy == null) return;
            // The variant is picked by matching the given side against leg 0, then each active leg
            // takes its side from that variant.
            var descriptions = GetDescriptions(strategy, side);
            ForEach(leg => leg.Side = descriptions[leg.Index].Side);
        }

        public List<PricerItem> GetPricerItems()
        {
            // Qty is filled from the leg weight, which UpdateControls sets to 1 for active legs
            // and 0 for inactive ones.
            return Tools.ToList(this.Convert(leg => new PricerItem { Side = leg.Side, Qty = leg.Weight, Contract = leg.APIContract }));
        }

        public void SuggestContracts(SuggestedStrategyPolicy strategy, bool suggestFirstAvailable = false, InterlockedCounter updateCounter = null, int maxRecords = 15)
        {
            // Suggestions are relative to leg 0's contract; without it nothing is looked up.
            var baseContract = _legs[0].APIContract;

            if (baseContract == null)
                return;

            ForEach(leg =>
            {
                var legIndex = leg.Index;
                var expDateRule = GetDescriptions(strategy)[legIndex].ExpirationDateRule;
                // The month code is added to the search text only for a non-future base whose
                // expiration rule is empty or contains "="; for a base symbol with month code Z,
                // the search text becomes the base symbol followed by Z.
                var parentBasedExp = (!baseContract.IsFuture) && (string.IsNullOrEmpty(expDateRule) || expDateRule.Contains("="));
                var baseStr = $"{baseContract.BaseSymbol}{(parentBasedExp ? baseContract.MonthChar.ToString() : null)}";

                // Legs that already have a contract, leg 0 included, keep it.
                if (leg.APIContract != null)
                    return;

                var provider = new ContractLookupProvider(maxRecords);
                provider.DoRequest(baseStr, leg.ContractControl.Criteria, contracts =>
                {
                    Contract suggestedContract = null;
                    foreach (var target in contracts)
                        if (CheckContractValid(strategy, legIndex, target))
                        {
                            // A second valid match without suggestFirstAvailable ends the callback
                            // with no assignment, so only a unique match is filled in.
                            if (suggestedContract != null) return;
                            suggestedContract = target;
                            if (suggestFirstAvailable) break;
                        }

                    if (suggestedContract != null)
                        _legs[legIndex].APIContract = suggestedContract;
                });
            });
        }

        public bool CheckContractValid(SuggestedStrategyPolicy strategy, int checkIndex, Contract contract)
        {
            Dictionary<int, LegValidationResult> brokenRules = null;
            if (strategy != null)
            {
                // The candidate is placed on the leg only for the duration of the rule check and
                // removed right after, leaving the leg's real contract unchanged.
                _legs[checkIndex].SuggestedAPIContract = contract;
                strategy.CheckRules<CompoundLeg>(StrategyLegs, out brokenRules);
                _legs[checkIndex].SuggestedAPIContract = null;
            }
            // With no strategy, or no broken rule for this index, the contract counts as valid.
            return (brokenRules == null) || !brokenRules.ContainsKey(checkIndex);
        }

        static List<OrderSide> GetPossibleSides(IStrategyPolicy strategy, int legIndex)
        {
            // Builds one side per variant for the given leg, in variant order, so index 0 is the
            // default variant's side.
            return Tools.ToList(Tools.Convert<LegDescription[], OrderSide>(strategy.LegDescriptions, d => d[legIndex].Side));
        }

        void SuspendLayout()
        {
            ForEach(leg => leg.SuspendLayout());
        }

        void ResumeLayout()
        {
            ForEach(leg => leg.ResumeLayout());
        }

        /// <summary>
        /// StrategyLegs is read lazily, on the first MoveNext, not when Convert is called.
        /// </summary>
        IEnumerable<T> Convert<T>(Func<CompoundLeg, T> predicate)
        {
            var i = 0;
            var legs = StrategyLegs;
            for (; i < legs.Length; i++)
                yield return predicate(legs[i]);
        }

        void ForEach(Action<CompoundLeg> action)
        {
            var legs = StrategyLegs;
            for (var i = 0; i < legs.Length; i++)
                action(legs[i]);
        }

        T[] GetOrSet<T>(ref T[] source, Func<T[]> getValue) where T: ICompoundLeg
        {
            // For example, if LegCount goes from 2 to 3, the cached array of length 2 no longer
            // matches and a new one of length 3 is built and stored.
            return ((source != null) && (source.Length == _ticket.LegCount))
                ? source
                : (source = getValue());
        }

        public IEnumerator<CompoundLeg> GetEnumerator()
        {
            // Unlike ForEach, this yields all four rows, including inactive ones.
            return _legs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool IsEnabled
        {
            // Write-only; it touches only the active legs, leaving inactive rows as UpdateControls
            // left them.
            set
            {
                ForEach(leg => leg.IsEnabled = value);
            }
        }
    }
}
