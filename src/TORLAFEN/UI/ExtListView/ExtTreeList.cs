/*
 * ExtTreeList presents a flat list as a tree. The supplied parent function links each item to its
 * parent. A nested filter hides items that sit below a collapsed ancestor, and a nested comparer
 * keeps children after their parents. Test combines the inherited filter with that collapse check.
 * GetLevel counts ancestors that pass the inherited filter, and both the comparer and the view use
 * it for indentation. Toggling calls change the shared collapse dictionary and then reload.
 * ShowAsSimpleList turns off the tree logic and restores the flat ordering.
 */
namespace TORLAFEN.UI.ExtListView
{
    using System;
    using System.Collections.Generic;
    using BRIRETO.CommLib;
    using BRIRETO.Filtering.Filters;
    using TORLAFEN.UI.View;
    using static TORLAFEN.UI.Tools;


    public class ExtTreeList<T> : ExtList<T>
    {
        private readonly GetParent<T> _getParent;
        /// <summary>
        /// Its dictionary gains an entry for a parent only when one of that parent's children goes
        /// through its Test. Its key set is therefore the set of parents seen so far.
        /// </summary>
        private readonly CollapsedFilter<T> _collapsedFilter;
        /// <summary>
        /// This is the flat ordering used in simple-list mode. It is captured from Comparer the
        /// first time the mode is set, and Sort(column...) replaces it.
        /// </summary>
        private IComparer<T> _originalComparer;
        private bool _showAsSimpleList;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ExtTreeList(IComparer<T> comparer, GetParent<T> getParent, bool isDefaultCollapsed) :
        this(FilteredExtList<T>.NoFilter, comparer, getParent, isDefaultCollapsed)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ExtTreeList(GetParent<T> getParent, bool isDefaultCollapsed) :
        this(FilteredExtList<T>.NoFilter, System.Collections.Generic.Comparer<T>.Default, getParent, isDefaultCollapsed)
        {
        }

        /// <summary>
        /// Constructor with filter and comparer
        /// </summary>
        public ExtTreeList(Filter<T> filter, IComparer<T> comparer, GetParent<T> getParent, bool isDefaultCollapsed) : base(filter, comparer)
        {
            _getParent = getParent;
            _collapsedFilter = new CollapsedFilter<T>(_getParent, isDefaultCollapsed);
        }

        /// <summary>
        /// Gets/Sets whether or not tree structure will be used
        /// </summary>
        public bool ShowAsSimpleList
        {
            get { return _showAsSimpleList; }
            set
            {
                _showAsSimpleList = value;

                // Capturing only once means later mode switches reuse this first flat ordering.
                if (_originalComparer == null)
                {
                    _originalComparer = Comparer;
                }

                Reload();

                if (value)
                {
                    Sort(_originalComparer);
                }
                else
                {
                    // Tree mode wraps the current Comparer. Siblings keep that order while
                    // children stay grouped under their parents.
                    Sort(new CollapsedComparer(Comparer, _getParent, GetLevel));
                }
            }
        }

        public void ForgetCollapsedStates()
        {
            // Clearing also makes HasChildren false for every item until Test records the parents
            // again with the default state.
            _collapsedFilter.ItemToIsCollapsed.Clear();
        }

        public void ToggleItem(T item, bool collapsed)
        {
            // Only items already recorded as parents change. The reload then applies the new state
            // to their children.
            _collapsedFilter.ToggleItem(item, collapsed);
            Reload();
        }

        public void ToggleAll(bool collapsed)
        {
            _collapsedFilter.ToggleAll(collapsed);
            Reload();
        }

        /// <summary>
        /// An item never recorded as a parent throws KeyNotFoundException, so callers check
        /// HasChildren first.
        /// </summary>
        public bool IsCollapsed(T item)
        {
            return _collapsedFilter.IsCollapsed(item);
        }


        /// <summary>
        /// This is true only after some child of the item has passed through the collapse filter's
        /// Test.
        /// </summary>
        public bool HasChildren(T item)
        {
            return _collapsedFilter.HasChildren(item);
        }

        protected override bool Test(T item)
        {
            bool passesCustom = base.Test(item);
            if (_showAsSimpleList)
            {
                return passesCustom;
            }

            // Root items have no ancestor that could collapse them, so only the inherited filter
            // applies.
            T parent = _getParent(item);
            if (parent == null)
            {
                return passesCustom;
            }

            // When the parent fails the inherited filter, the child is judged on its own filter
            // and the collapse check is skipped. A hidden parent therefore never hides its
            // children.
            bool isParentShowing = base.Test(parent);
            if (!isParentShowing)
            {
                //If parent is hidden there's no point in checking if
                //we should show its child
                return passesCustom;
            }

            //Check if parent is collapsed
            return _collapsedFilter.Test(item) && passesCustom;
        }

        //Need to make insured that does NOT sort items based on level
        public void Sort(IColumn<T> sortColumn, bool reverse, IColumn<T> defaultColumn)
        {
            // Ties on sortColumn fall back to defaultColumn, and the whole order is inverted when
            // reverse is set. The result is stored so that simple-list mode can reuse it.
            _originalComparer = new InverseComparer<T>(new ChainComparer<T>(sortColumn, defaultColumn), reverse);

            if (ShowAsSimpleList)
            {
                Sort(_originalComparer);
            }
            else
            {
                Sort(new CollapsedComparer(_originalComparer, _getParent, GetLevel));
            }
        }

        /// <summary>
        /// The method adds one for each ancestor that passes the inherited filter. For example,
        /// with C under B under A, all passing, GetLevel(C,0) gives 2. If B fails the filter, it
        /// gives 1. The recursion runs once per ancestor in the chain.
        /// </summary>
        public int GetLevel(T x, int level)
        {
            T parent = _getParent(x);
            if (parent == null)
            {
                return level;
            }

            //only increment level if parent passes filtering test
            int newLevel = (base.Test(parent)) ? level + 1 : level;

            return GetLevel(parent, newLevel);
        }

        #region internal indexing change indication method
        protected override void ChangedAtImpl(int index, T item)
        {
            // The null check is needed because the base constructor can run this before the
            // constructor body assigns _collapsedFilter.
            if ((_collapsedFilter != null) && (index >= 0)
                && (_collapsedFilter.ItemToIsCollapsed.ContainsKey(item)))
            {
                // The changed parent and its direct children are refreshed, but grandchildren are
                // not. The object casts compare references because T has no constraint.
                ChangedAtImpl(index, delegate(T child) { return (object)child == (object)item || _collapsedFilter.IsChildOf(item, child); });
            }
            else
            {
                base.ChangedAtImpl(index, item);
            }
        }
        #endregion

        #region Collapsed logic
        //Class that does filtering based on values of collapsed states
        internal class CollapsedFilter<T1> : Filter<T1>
        {
            private readonly GetParent<T1> _getParent;
            private readonly bool _isDefaultCollapsed;
            public readonly Dictionary<T1, bool> ItemToIsCollapsed = new Dictionary<T1, bool>();

            public CollapsedFilter(GetParent<T1> getParent, bool isDefaultCollapsed)
            {
                _getParent = getParent;
                _isDefaultCollapsed = isDefaultCollapsed; //should this item show even if its parent is collapsed
            }

            /// <summary>
            /// The walk goes up the chain of ancestors. Each ancestor not yet recorded is stored
            /// with the default state. The method returns false at the first collapsed ancestor, so
            /// the ancestors above it are recorded only on later calls.
            /// </summary>
            public override bool Test(T1 item)
            {
                T1 parent = _getParent(item);
                while (parent != null)
                {
                    Maybe<bool> maybeIsParentCollapsed = ItemToIsCollapsed.MaybeGetValue(parent);
                    if (maybeIsParentCollapsed.HasValue)
                    {
                        bool isParentCollapsed = maybeIsParentCollapsed.Value;
                        if (isParentCollapsed)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        ItemToIsCollapsed[parent] = _isDefaultCollapsed;

                        if (_isDefaultCollapsed)
                        {
                            return false;
                        }
                    }

                    parent = _getParent(parent);
                }

                return true;
            }

            public bool IsCollapsed(T1 item)
            {
                return ItemToIsCollapsed[item];
            }

            public bool HasChildren(T1 item)
            {
                return ItemToIsCollapsed.ContainsKey(item);
            }

            //immediate children
            public bool IsChildOf(T1 parent, T1 child)
            {
                T1 childParent = _getParent(child);
                // Only the immediate parent is compared, with Equals. An item with no parent is
                // never a child.
                return childParent != null && childParent.Equals(parent);
            }

            public void ToggleItem(T1 item, bool collapsed)
            {
                //don't create new entry if user has never requested the toggle
                if (ItemToIsCollapsed.ContainsKey(item))
                {
                    ItemToIsCollapsed[item] = collapsed;
                }
            }

            public void ToggleAll(bool collapsed)
            {
                //enumerate copy
                foreach (T1 item in new List<T1>(ItemToIsCollapsed.Keys))
                {
                    // The loop runs over a copy of the keys because assigning through the indexer
                    // while enumerating Keys would invalidate the enumerator.
                    ItemToIsCollapsed[item] = collapsed;
                }
            }
        }

        //TreeList sort needs to compare items in tree based on levels
        internal class CollapsedComparer : IComparer<T>
        {
            private readonly IComparer<T> _original;
            private readonly GetParent<T> _getParent;
            private readonly Func<T, int, int> _getLevel;

            public CollapsedComparer(IComparer<T> original, GetParent<T> getParent, Func<T, int, int> getLevel)
            {
                _original = original;
                _getParent = getParent;
                _getLevel = getLevel;
            }

            private T GetBack(T x, int stepsback)
            {
                // The walk climbs stepsback parents. For example, GetBack(C,2) with C under B
                // under A returns A.
                return (stepsback == 0) ? x : GetBack(_getParent(x), stepsback - 1);
            }

            /// <summary>
            /// For example, with B and D under A and C under B, Compare(C,D) has levels 2 and 1. C
            /// is raised to B, the loop finds that B and D share parent A, and the original
            /// comparer decides between B and D. Compare(C,B) returns 1 at once, so C follows B.
            /// </summary>
            public int Compare(T x, T y)
            {
                int levelX = _getLevel(x, 0);
                int levelY = _getLevel(y, 0);
                int maxCommonLevel = Math.Min(levelX, levelY);
                T xParentAtCommonLevel = GetBack(x, levelX - maxCommonLevel);
                T yParentAtCommonLevel = GetBack(y, levelY - maxCommonLevel);

                if (levelX != levelY) //Don't allow child to be less than parent
                {
                    // When y is x's ancestor at y's level, x is a descendant of y and must sort
                    // after it.
                    if (xParentAtCommonLevel.Equals(y))
                    {
                        return 1;
                    }

                    if (yParentAtCommonLevel.Equals(x))
                    {
                        return -1;
                    }
                }

                // Both items climb in step until they share a parent, or until they reach the
                // roots, which are then compared directly.
                while (maxCommonLevel > 0)
                {
                    T xParent = _getParent(xParentAtCommonLevel);
                    T yParent = _getParent(yParentAtCommonLevel);

                    if (xParent.Equals(yParent))
                    {
                        break;
                    }

                    maxCommonLevel--;
                    xParentAtCommonLevel = xParent;
                    yParentAtCommonLevel = yParent;
                }

                return _original.Compare(xParentAtCommonLevel, yParentAtCommonLevel);
            }
        }
        #endregion
    }
}
