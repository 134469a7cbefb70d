using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.UI.ExtListView;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels.Positions
{
    /// <summary>
    /// Tree of position wrappers keyed by PositionKey; each node's parent comes from
    /// IPositionWrapper.Parent, so an average sits under its allocation-block total and detailed
    /// lots sit under their average.
    /// </summary>
    public class MixedPositionList : ExtTreeList<IPositionWrapper>
    {
        /// <summary>
        /// Always passes; it fills the second slot of the AndFilter in UpdateFilter, so only the
        /// account filter decides.
        /// </summary>
        private class MixedPositionFilter : BRIRETO.Filtering.Filters.Filter<IPositionWrapper>
        {
            public override bool Test(IPositionWrapper item)
            {
                return true;
            }
        }

        /// <summary>
        /// Index key for one wrapper. Position-built keys compare by Position.Equals, while block
        /// keys have no position and compare by their text, e.g. " AB: spec ES".
        /// </summary>
        private class PositionKey
        {
            private readonly string _key;
            private readonly Position _position;

            public PositionKey(Position position)
            {
                _position = position;
                // The "Det"/"Avg" prefix keeps a lot and its average on the same account and
                // symbol from sharing a hash bucket key text.
                _key = string.Format("{0}: {1} {2}", position.Detailed ? "Det" : "Avg", position.Account.Spec, position.Contract.Symbol);
            }

            public PositionKey(string spec, Contract abContract)
            {
                _key = string.Format(" AB: {0} {1}", spec, abContract.Symbol);
            }

            public override string ToString()
            {
                return _key;
            }

            public override int GetHashCode()
            {
                // Hash comes from the text even when equality comes from the position, so two
                // positions that are equal must give the same text or dictionary lookups will
                // miss.
                return _key.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                PositionKey other = obj as PositionKey;
                if (other == null)
                {
                    return false;
                }

                // When either side is a block key, equality falls back to the text; the leading
                // space in the block format keeps that text from matching any "Det"/"Avg" key.
                if (_position == null || other._position == null)
                {
                    return _key.Equals(obj.ToString());
                }

                return _position.Equals(other._position);
            }
        }

        private IMultiAssetAccountOrBlock _loadedAccount;
        private ExternalFilterMode _accountFilterMode;
        private readonly Dictionary<PositionKey, IPositionWrapper> _index = new Dictionary<PositionKey, IPositionWrapper>();
        /// <summary>
        /// Contracts whose detailed lots arrived before their average; the int value is never read,
        /// only the key.
        /// </summary>
        private readonly SortedList<Contract, int> _orphanedDetails = new SortedList<Contract, int>();

        public MixedPositionList()
            :
                // GetParent is used to define the consumer's perception of node and parentnode.
                // PositionPad conforms to the pattern of Node <-- ParentNode
                // all we need to do is pass in a filter to tell what the parent is
                base(item => item.Parent, true)
        {
            UpdateFilter();
        }

        public ExternalFilterMode AccountFilterMode
        {
            get { return _accountFilterMode; }
            set
            {
                _accountFilterMode = value;
                UpdateFilter();
            }
        }

        private void UpdateFilter()
        {
            // Selected and FilteredOrSelected both restrict to the hub's selected account; every
            // other mode shows all accounts.
            PositionAccountFilter positionAccountFilter = (_accountFilterMode == ExternalFilterMode.Selected || AccountFilterMode == ExternalFilterMode.FilteredOrSelected)
                                                       ? new PositionAccountFilter(new OrderListPanel.AccountOrBlockTrackedFilter(Hub.Instance.SelectedAccount))
                                                       : new PositionAccountFilter(new BRIRETO.Filtering.Filters.NoFilter<Account>());

            Filter = new BRIRETO.Filtering.Filters.AndFilter<IPositionWrapper>(positionAccountFilter, new MixedPositionFilter());
        }

        /// <summary>
        /// Drops updates for accounts outside the loaded account or block, and does nothing until
        /// LoadPositions has run.
        /// </summary>
        internal void Changed(Account account, Position pos, bool isDetailed)
        {
            if (!IsLoadedAccount(pos.Account))
            {
                return;
            }

            if (isDetailed)
            {
                DetailedChanged(pos);
            }
            else
            {
                AverageChanged(pos);
            }
        }

        // by convention, pos is the detailed position in DetailedChanged and the average in AverageChanged

        private void DetailedChanged(Position detailedPosition)
        {
            // Skips contracts whose entry in the loaded account has no single account, such as
            // block entries.
            if (_loadedAccount[detailedPosition.Contract].Account == null)
            {
                return;
            }

            IPositionWrapper dPos;

            // see if the diposition exists and will change it if so
            if (_index.TryGetValue(new PositionKey(detailedPosition), out dPos))
            {
                Changed(dPos);
                return;
            }

            // if the disposition does not exist, try to find the parent average position

            Position aPos = detailedPosition.Account.AvgPositions[detailedPosition.Contract];

            IPositionWrapper aPosWrapper;
            if (aPos != null && _index.TryGetValue(new PositionKey(aPos), out aPosWrapper)) // then we can add
            {
                // A lot can only be added once its average wrapper exists, because the wrapper
                // takes its parent when it is built.
                dPos = AddDetailed(detailedPosition, aPosWrapper);
                Changed(dPos);
            }
            else // this is weird but it happens
            {
                // Stores only the contract; AverageChanged later re-reads the account's lots for
                // that contract instead of keeping these.
                _orphanedDetails[detailedPosition.Contract] = 0; // keep track of it. We need to add it when a parent appears
            }

            // and we're done
        }

        private void AverageChanged(Position avgPos)
        {
            IPositionWrapper p;
            bool recheckOrphanDetails = false;

            // see if the disposition exists and will change it if so
            if (_index.TryGetValue(new PositionKey(avgPos), out p))
            {
                // A change in the list's Count during Changed means nodes were added or removed,
                // so lots that were waiting may now have a parent.
                int preCount = Count;
                Changed(p);
                if (Count != preCount) // then child count changed, we need to recheck for orphan details
                {
                    recheckOrphanDetails = true;
                }
            }
            else
            {
                p = AddAverage(avgPos);
                Changed(p);
            }

            if (_orphanedDetails.ContainsKey(avgPos.Contract)) // then we need to make sure it is matched
            {
                recheckOrphanDetails = true;
                // Cleared before the replay; DetailedChanged puts the contract back if the average
                // still isn't indexed.
                _orphanedDetails.Remove(avgPos.Contract);
            }

            if (recheckOrphanDetails) // only set if previous disposition did not exist or parent count changed
            {
                var orphans = avgPos.Account.DetailedPositions[avgPos.Contract];
                if (orphans != null)
                {
                    foreach (Position pos in orphans)
                    {
                        DetailedChanged(pos);
                    }
                }
            }
            // Resets the wrapper, then refreshes the block total above it so the total follows its
            // member.
            p.Reset();
            if (p.Parent != null)
            {
                Changed(p.Parent);
            }
        }

        // for efficiency, make sure the avgPosWrapper has been added first
        private IPositionWrapper AddDetailed(Position detailedPosition, IPositionWrapper avgPosWrapper)
        {
            var dPos = new OrdinaryPositionWrapper(detailedPosition, avgPosWrapper);
            _index.Add(new PositionKey(detailedPosition), dPos);
            return dPos;
        }

        private IPositionWrapper AddAverage(Position avgPos)
        {
            IPositionWrapper o = CreateAvgPosWrapper(avgPos);
            _index.Add(new PositionKey(avgPos), o);
            return o;
        }

        private IPositionWrapper CreateAvgPosWrapper(Position avgPos)
        {
            var block = _loadedAccount[avgPos.Contract];

            // Returns a plain average when the contract's entry has no block or the block has no
            // item for this account.
            if (block.AllocationBlock?.Items[avgPos.Account.ID] == null)
            {
                return new OrdinaryPositionWrapper(avgPos);
            }

            IPositionWrapper abwrapper;
            var index = new PositionKey(block.Spec, avgPos.Contract);
            // Reuses the shared block wrapper so every member average hangs under one total node.
            if (_index.TryGetValue(index, out abwrapper)) // this could have been created by using the PreAdd
            {
                return new OrdinaryPositionWrapper(avgPos, abwrapper);
            }

            var abPos = block.AllocationBlock.AvgPositions[avgPos.Contract];

            // Without a block-level average there is nothing to group under, so the member stays
            // top level.
            if (abPos == null) // check in case ab position does not equal account positions
            {
                return new OrdinaryPositionWrapper(avgPos);
            }

            abwrapper = new ABPositionWrapper(block, abPos); // probably best not to allow them to monkey around with pricing tho the positionwrapper seems to be fine with it
            // Key is the block spec plus contract, so later members of the same block find this
            // wrapper above.
            _index.Add(index, abwrapper);

            return new OrdinaryPositionWrapper(avgPos, abwrapper);
        }

        private bool IsLoadedAccount(Account account)
        {
            return _loadedAccount != null && Hub.AccountFilter(_loadedAccount, account);
        }

        public override void Reload()
        {
            if (_loadedAccount != null)
            {
                LoadPositions(_loadedAccount);
            }
        }

        internal void LoadPositions(IMultiAssetAccountOrBlock account)
        {
            if (account == null)
            {
                return;
            }

            // A full rebuild: the index and orphan list are cleared so nothing from the previous
            // account remains.
            _loadedAccount = account;

            _index.Clear();
            _orphanedDetails.Clear();

            foreach (IAccountOrBlock childAccount in account.AccountOrBlocks)
            {
                if (childAccount.Account != null)
                {
                    foreach (Position avg in childAccount.Account.AvgPositions)
                    {
                        IPositionWrapper newWrapper = AddAverage(avg);

                        var details = childAccount.Account.DetailedPositions[avg.Contract];
                        if (details != null)
                        {
                            foreach (Position detailed in details)
                            {
                                AddDetailed(detailed, newWrapper);
                            }
                        }
                    }
                }
                else // some formatter using this list might call this so a block is likely
                {
                    // For a block, only averages are added, with no detailed lots;
                    // CreateAvgPosWrapper groups them under the block total.
                    foreach (AllocationBlockItem abitem in childAccount.AllocationBlock.Items)
                    {
                        foreach (Position avg in abitem.Account.AvgPositions)
                        {
                            AddAverage(avg);
                        }
                    }
                }
            }

            // Loads averages, lots and block totals together; the tree nests them using each
            // wrapper's Parent.
            Load(_index.Values);
        }

        /// <summary>
        /// A wrapper made after the load (a new position, lot or block total) joins the list.
        /// </summary>
        public override void Changed(IPositionWrapper item)
        {
            if (Holds(item))
                base.Changed(item);
            else
                Add(item);
        }
    }
}
