namespace TORLAFEN.UI.ExtListView
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using BRIRETO.CommLib;
    using BRIRETO.Filtering.Filters;
    using TORLAFEN.UI.Properties;
    using TORLAFEN.UI.View;
    using System.Windows.Forms;

    /// <summary>
    /// Tree view over an ExtTreeList: indents each row by its visible depth and shows a plus or
    /// minus icon on rows that have children. With ShowAsSimpleList set it behaves as a plain list.
    /// </summary>
    public class TreeListView<T, ListT, ViewT> : ExtListView<T, ListT, ViewT>
        where T : class
        where ListT : ExtTreeList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        /// <summary>
        /// Deepest indent seen while creating items. It only grows, and MeasureColumnWidth uses it
        /// to widen the first column.
        /// </summary>
        private int _maxLevel;
        private const int IconWidth = 15;

        private bool _showAsSimpleList;
        private readonly ImageList _imageList;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TreeListView()
        {
            //Use single image list
            _imageList = new ImageList();
            // CreateItem relies on these indices: 0 means expanded (minus) and 1 means collapsed
            // (plus).
            // A missing image leaves a blank one in its place, so the indices hold.
            _imageList.Images.Add(Resources.tree_minus16x16 ?? new System.Drawing.Bitmap(16, 16)); //minus always in index 0
            _imageList.Images.Add(Resources.tree_plus16x16 ?? new System.Drawing.Bitmap(16, 16)); //plus always in index 1
            SmallImageList = _imageList;

            ShowAsSimpleList = false;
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

                if (value)
                {
                    // The small image list reserves icon space in each row, so it is dropped in
                    // flat mode to keep clicks from landing in an empty icon area.
                    SmallImageList = null; //need to remove this because 
                                           //(even if we don't show subitem icons)
                                           //it affects the click use area
                }
                else
                {
                    SmallImageList = _imageList;
                }

                // The list reloads and re-sorts on this call, so the control's flag has to be set
                // first.
                List.ShowAsSimpleList = value;
            }
        }

        /// <summary>
        /// Stops remembering item toggle state
        /// </summary>
        public void ForgetCollapsedStates()
        {
            List.ForgetCollapsedStates();
        }

        /// <summary>
        /// Scrolls the item into the view and expands it so that it is visible
        /// </summary>
        public virtual void EnsureVisible(T item)
        {
            // A row hidden under a collapsed ancestor is missing from RenderList, so this gives
            // -1.
            int index = RenderList.IndexOf(item);

            //switch list to show all items, and try again
            if (!ShowAsSimpleList && index < 0)
            {
                // Only expands the item's own entry if it already has one. Collapsed ancestors are
                // not opened, so index can still be -1 below.
                List.ToggleItem(item, false);
                List.Reload();

                index = RenderList.IndexOf(item);
            }

            if (index < 0)
            {
                return;
            }

            SelectedIndices.Clear();
            var guiItem = Items[index];
            guiItem.Selected = true;
            guiItem.Focused = true;
            guiItem.EnsureVisible();
        }

        /// <summary>
        /// Notifies the Control that its column order has changed
        /// </summary>
        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            //Make sure that main column is always first column
            if (!ShowAsSimpleList)
            {
                // In tree mode the first display column holds the indent and icons. Any move into
                // or out of that position is cancelled and the column states are rebuilt instead.
                if (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0)
                {
                    e.Cancel = true;

                    _ColumnStates.MoveColumnState(e.OldDisplayIndex, e.NewDisplayIndex);
                    CreateColumns();

                    return;
                }
            }

            base.OnColumnReordered(e);
        }

        /// <summary>
        /// Creates a fully populated list item for desired index
        /// </summary>
        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem guiItem = base.CreateItem(index);
            if (ShowAsSimpleList)
            {
                return guiItem;
            }

            // Tag holds the data item that the base class bound to this row.
            T item = (T)guiItem.Tag;

            //Create tree structure
            int level = List.GetLevel(item, 0);
            if (level > _maxLevel)
            {
                _maxLevel = level;
            }

            guiItem.IndentCount = level;

            //Set +/- image
            if (List.HasChildren(item))
            {
                // -1 shows no icon. Only items recorded as parents get plus or minus.
                guiItem.ImageIndex = List.IsCollapsed(item) ? 1 : 0;
            }
            else
            {
                guiItem.ImageIndex = -1;
            }

            return guiItem;
        }

        /// <summary>
        /// Clears the list of items and creates items for each collection entry starting
        /// from desired index. It is recommended to call this following changes to the underlying
        /// collection that affect only items from a certain index to improve performance
        /// </summary>
        public override void RefreshList(int from)
        {
            base.RefreshList(from);

            Invalidate(true);
        }

        protected override int MeasureColumnWidth(ColumnHeader header, string text, Font font)
        {
            //add space it header is main column
            if (!ShowAsSimpleList && header == Columns[0])
            {
                // Adds one icon width per level plus one for the icon itself. For example, with
                // _maxLevel 2 that is 15 * 3 = 45 extra pixels.
                return base.MeasureColumnWidth(header, text, font) + IconWidth * (_maxLevel + 1);
            }

            return base.MeasureColumnWidth(header, text, font);
        }

        /// <summary>
        /// Raises the MouseClick event
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (ShowAsSimpleList)
            {
                return;
            }

            // The base click handling runs first, so selection is already updated when the toggle
            // happens.
            ListViewItem guiItem = GetItemAt(e.X, e.Y);
            if (guiItem != null)
            {
                T item = (T)guiItem.Tag;

                //Get icon rectangle
                var rect = guiItem.GetBounds(ItemBoundsPortion.Icon);

                //See if click coordinate is in rectangle
                var isTreeConstruct = CheckBoxes ? rect.Contains(e.Location) :
                    e.X < rect.Width * (List.GetLevel(item, 1));
                if (isTreeConstruct)
                {
                    //Is a click in icon region for an item with children
                    Toggle(item);
                }
            }
        }

        /// <summary>
        /// Raises the MouseDoubleClick event
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (ShowAsSimpleList)
            {
                return;
            }
            ListViewItem guiItem = GetItemAt(e.X, e.Y);
            if (guiItem != null)
            {
                // A double-click anywhere on the row toggles it. Rows without children are ignored
                // in Toggle.
                Toggle((T)guiItem.Tag);
            }
        }

        /// <summary>
        /// Collapse or expand node depending on its state
        /// </summary>
        private void Toggle(T node)
        {
            if (List.HasChildren(node))
            {
                // Flips the stored state. A node only has a stored state once it has been seen as
                // a parent.
                List.ToggleItem(node, !List.IsCollapsed(node));
            }
        }

        /// <summary>
        /// Collapse or expand all nodes
        /// </summary>
        public void CollapseOrExpandAll(bool isCollapse)
        {
            List.ToggleAll(isCollapse);
        }

        /// <summary>
        /// The sort keeps children beneath their parents unless the view is in flat mode.
        /// </summary>
        protected override void Sort(IColumn<T> sortColumn, bool reverse)
        {
            List.Sort(sortColumn, reverse, _columnView.DefaultColumn);

            //Make drawn of TreeLines correct
            if (!ShowAsSimpleList)
            {
                Invalidate();
            }
        }
    }
}
