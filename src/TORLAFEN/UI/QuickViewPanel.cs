/*
 * Hosts a list view of type ListViewT that fills the panel and adds shared list features: column
 * setup, CSV and clipboard export, font choice, automatic column width, type-to-search, and saving
 * and restoring these settings as XML. The constructor builds the designer actions, then creates
 * the list and hands its context menu out as the panel's ContextMenu. ReadState and WriteState
 * round-trip auto width, column states and sort settings, and CopyConfiguration copies column
 * states from a panel of the same type. Column setup and font changes can be pushed to every other
 * open panel of the same type found through ViewManager.Manager. Type-to-search stays off until a
 * subclass calls InitializeQuickSearching.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Properties;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

namespace TORLAFEN.UI
{
	/// <summary>
	/// ListViewT needs the column setup, export and auto width interfaces plus a public
	/// parameterless constructor, because the constructor creates the list with new.
	/// </summary>
	public class QuickViewPanel<ListViewT> : BasePanel, IColumnSetupListViewContainer
        where ListViewT : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport, new()
	{
        /// <summary>
        /// Font kept as an invariant-format string; SetFont writes it and OnLoad turns it back into
        /// the list font.
        /// </summary>
        [XmlSerializable]
        public string ListFont;

        [Browsable(false)]
        public ListViewT ListView
        {
            get { return _ListView; }
        }
        protected readonly ListViewT _ListView;
		public QuickViewPanel() : base()
		{
            // Layout is suspended while the list is added and docked, and finally resumes it even
            // if creating the list throws.
            SuspendLayout();
            try
            {
                InitializeComponent();

                ListViewT list = new ListViewT();
                list.Parent = this;
                list.Dock = DockStyle.Fill;
                // With HideSelection false the selected rows stay highlighted when the list loses
                // focus.
                list.HideSelection = false;
                // The panel's context menu (ContextMenu) is the list's: the layout fills it with
                // the panel's actions and plugins add theirs to it.
                list.ContextMenuStrip = new ContextMenuStrip(components);
                _ListView = list;

                // Bringing the list to the front makes it dock last, so Fill takes only the space
                // the other docked children leave, such as SearchBar.
                _ListView.BringToFront();
            }
            finally
            {
                ResumeLayout();
            }

            HeaderText = Category;

            // The export action offers two cases by default; AddExportCase swaps in an array
            // holding a third.
            actExport.Cases = new TORLAFEN.UI.Actions.Action[2] { actExportCSV, actExportToClipboard };
        }

        [Browsable(false)]
        public override ContextMenuStrip ContextMenu
        {
            get
            {
                return ListView.ContextMenuStrip;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Skipped in the designer; a stored font string is applied once, on load.
            if (!DesignMode)
            {
                InvariantFontConverter converter = new InvariantFontConverter();
                if (!string.IsNullOrEmpty(ListFont))
                {
                    try
                    {
                        System.Drawing.Font font = converter.ConvertFromString(ListFont) as System.Drawing.Font;
                        // Fonts are compared by ToString before assigning so the view is reset
                        // only on a real change; a string that does not convert throws inside the
                        // try and leaves the font as it was.
                        bool fontChanged = ListView.Font.ToString() != font.ToString();
                        ListView.Font = font;
                        if (fontChanged)
                        {
                            this.ListView.ResetView();
                        }
                    }
                    catch
                    {
                    }
                }
            }

            base.OnLoad(e);
        }


        protected void AddExportCase(TORLAFEN.UI.Actions.Action exportCase)
        {
            // The array is rebuilt from the two defaults on each call, so only the case from the
            // last call is kept.
            actExport.Cases = new TORLAFEN.UI.Actions.Action[3] { actExportCSV, actExportToClipboard, exportCase };
        }

        private void actColumnSetup_Click(object sender, EventArgs e)
        {
            ColumnSetup(this);
        }

        /// <summary>
        /// Static so any container can use it. The column dialog opens on panel's list and is told
        /// whether more than one panel of that runtime type is open; on success with toAll, the
        /// column states go to each other panel, whose view is then reset, while panel itself is
        /// skipped since it already holds them.
        /// </summary>
        public static void ColumnSetup(IColumnSetupListViewContainer panel)
        {
            List<IColumnSetupListViewContainer> instances = new List<IColumnSetupListViewContainer>();
            foreach (BasePanel p in ViewManager.Manager.GetPanels(panel.GetType()))
            {
                instances.Add(p as IColumnSetupListViewContainer);
            }

            var list = panel.ListView;

            bool toAll;

            if (list.Execute(((BasePanel)panel).HeaderText, instances.Count > 1, out toAll))
            {
                if (toAll)
                {
                    foreach (IColumnSetupListViewContainer p in instances)
                    {
                        if (p != panel)
                        {
                            var p_list = p.ListView;
                            list.ColumnStatesBase.CopyTo(p_list.ColumnStatesBase);
                            p_list.ResetView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list's own ColumnStatesBase object, so reading or changing it acts on the
        /// list directly.
        /// </summary>
        [XmlSerializable]
        public ColumnStates ColumnStates
        {
            get
            {
                return ListView.ColumnStatesBase;
            }
        }

        public override void ReadState(System.Xml.XmlElement state)
        {
            base.ReadState(state);

            if (ListView.ChangeAutoColumnWidthSupported)
            {
                // Searched with descendant:: under state.ParentNode, so AutoColumnWidth is found
                // anywhere below the parent; the first match in document order wins.
                System.Xml.XmlElement xelAutoColumnWidth = state.ParentNode.SelectSingleNode("descendant::AutoColumnWidth") as System.Xml.XmlElement;
                if (xelAutoColumnWidth != null)
                {
                    // bool.Parse accepts what WriteState wrote with bool.ToString, True or False.
                    ListView.AutoColumnWidth = bool.Parse(xelAutoColumnWidth.InnerText);
                }
            }

            ColumnStates.ReadState(state);
            // The view is reset after the column states are read and before the sort settings are
            // applied.
            ListView.ResetView();

            System.Xml.XmlElement sort = state.ParentNode.SelectSingleNode("descendant::Sort") as System.Xml.XmlElement;
            if (sort != null)
            {
                // A missing attribute leaves that sort setting as it was; WriteState leaves out
                // Column when it is empty and Reverse when it is false.
                if (sort.Attributes["Column"] != null)
                {
                    ListView.SortColumn = sort.Attributes["Column"].Value;
                }
                if (sort.Attributes["Reverse"] != null)
                {
                    ListView.SortReverse = bool.Parse(sort.Attributes["Reverse"].Value);
                }
            }
        }

        public override void WriteState(System.Xml.XmlWriter state)
        {
            base.WriteState(state);

            if (ListView.ChangeAutoColumnWidthSupported)
            {
                state.WriteElementString("AutoColumnWidth", ListView.AutoColumnWidth.ToString());
            }

            ColumnStates.WriteState(state);

            // The Sort element is written every time, possibly with no attributes, and finally
            // closes it even if writing an attribute throws.
            state.WriteStartElement("Sort");
            try
            {
                if (!string.IsNullOrEmpty(ListView.SortColumn))
                {
                    state.WriteAttributeString("Column", ListView.SortColumn);
                }

                if (ListView.SortReverse)
                {
                    state.WriteAttributeString("Reverse", ListView.SortReverse.ToString());
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        protected internal override void CopyConfiguration(BasePanel Source)
        {
            // Copies only from a source of exactly the same runtime type; a null source or any
            // other type leaves this panel unchanged.
            if (Source != null && Source.GetType() == GetType())
            {
                ((Source as QuickViewPanel<ListViewT>).ColumnStates).CopyTo(ColumnStates);
                ColumnStates.SetDefaultTemplate();
                ListView.ResetView();
            }
        }

        private void actExportCSV_Click(object sender, EventArgs e)
        {
            ListView.ExportToCSV(true);
        }

        #region QuickSearching

        /// <summary>
        /// Text typed so far; empty means no search is active, and KeyUp then leaves keys alone.
        /// </summary>
        string _sSearch = "";


        protected void InitializeQuickSearching()
        {
            // Both handlers are needed: KeyPress adds printable characters and KeyUp handles
            // Backspace and Space.
            ListView.KeyPress += new KeyPressEventHandler(ListView_KeyPress);
            ListView.KeyUp += new KeyEventHandler(ListView_KeyUp);
        }

        void ListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (_sSearch != string.Empty)
            {
                // While a search is active, every key release counts as handled.
                e.Handled = true;
                if (e.KeyCode == Keys.Back)
                {
                    // Backspace drops the last character; the check above ensures there is one,
                    // and searching again from the selected item lets the shorter text keep the
                    // current match.
                    _sSearch = _sSearch.Substring(0, _sSearch.Length-1);
                    RefreshToolTip();
                    IncreamentalSearch(false);
                }
                else if (e.KeyCode == Keys.Space)
                {
                    // Space searches from the next item.
                    IncreamentalSearch(true);
                }
            }
        }

        void ListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace are left to the list and to KeyUp.
            if (!char.IsControl(e.KeyChar))
            {
                e.Handled = true;
                // A typed space is not added to the text; Space means find next, and KeyUp does
                // that.
                if (e.KeyChar == ' ')
                    return;

                // Each character extends the text and searches again from the selected item, so
                // typing "ab" stays on the item that matched "a" if it also contains "ab".
                _sSearch += e.KeyChar.ToString();

                IncreamentalSearch(false);
            }
        }

        protected virtual int SearchText(int CurrentIndex, string Text)
        {
            // The scan starts at CurrentIndex, one after the index IncreamentalSearch(int) was
            // given; -1 gives item 0. The match is case-insensitive and can occur anywhere in the
            // item text.
            for (int i = CurrentIndex; i >= 0 && i < ItemsCount; i++)
            {
                ListViewItem Item = ListView.Items[i];
                if (Item.Text.Length >= Text.Length && Item.Text.ToUpper().IndexOf(Text.ToUpper()) > -1)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Defaults to VirtualListSize; subclasses can override it to give another count.
        /// </summary>
        protected virtual int ItemsCount
        {
            get
            {
                return ListView.VirtualListSize;
            }
        }

        /// <summary>
        /// Scans from one past currentIndex; on a hit it selects and shows that item and returns
        /// true, otherwise returns false with the selection untouched.
        /// </summary>
        bool IncreamentalSearch(int currentIndex)
        {
            int position = SearchText(currentIndex+1, _sSearch);
            if (position >= 0)
            {
                EnsureVisible(position);
                return true;
            }
            return false;
        }

        protected virtual void EnsureVisible(int index)
        {
            // Clearing first leaves the found item as the only selected one.
            ListView.SelectedIndices.Clear();

            ListViewItem item = ListView.Items[index];
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }


        void IncreamentalSearch(bool fromNext)
        {
            // An empty list ends the search at once, with no beep and no change to the text.
            if (ItemsCount == 0)
            {
                return;
            }

            if (ListView.SelectedIndices.Count == 0)
            {
                // With nothing selected, item 0 becomes the start point; a later miss clears that
                // selection again.
                ListView.Items[0].Selected = true;
            }
            // Example with item 4 selected: typing gives currentIndex 3, so the scan starts at 4
            // and the current item can match; Space gives currentIndex 4, so the scan starts at 5.
            int currentIndex = ListView.SelectedIndices[0] + (fromNext?0:-1);

            bool found = IncreamentalSearch(currentIndex);

            // A miss wraps once to the top: -1 makes the scan start at item 0. When currentIndex
            // is already -1 the first scan began at item 0, so there is no second pass.
            if (!found && currentIndex > -1)
            {
                found = IncreamentalSearch(-1);
            }

            if (!found)
            {
                // Clearing the selection on a miss makes the check below beep and mark the bar.
                ListView.SelectedIndices.Clear();
            }

            if (ListView.SelectedIndices.Count == 0)
            {
                Tools.MessageBeep(Tools.MessageBeepType.Error);
                // On a miss the last character is removed again, so the search string always holds
                // the longest prefix that matched; an empty one stays empty.
                _sSearch = _sSearch.Substring(0, Math.Max(0, _sSearch.Length - 1));
                // MistyRose marks a miss; the next hit sets the Info color back.
                SearchBar.BackColor = Color.MistyRose;
            }
            else
            {
                SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);
            }
            RefreshToolTip();
        }

        private void RefreshToolTip()
        {
            if (_sSearch != string.Empty)
            {
                string text = Resources.Localize("Search: {0}", _sSearch);
                if (ListView.SelectedIndices.Count > 0)
                {
                    // The Space hint is added only while an item is selected.
                    text += Resources.Localize(". Press Space to find next");
                }
                SearchBar.Text = text;
                SearchBar.Visible = true;

                timerSearch.Stop();
                // Stop then Start restarts the 3000 ms countdown, so the search ends three seconds
                // after the last key that refreshed the bar.
                timerSearch.Start();
            }
            else
            {
                SearchBar.Visible = false;
                SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);
            }
        }

        private void timerSearch_Tick(object sender, EventArgs e)
        {
            // Disabling stops further ticks until RefreshToolTip starts the timer again.
            timerSearch.Enabled = false;
            _sSearch = string.Empty;
            this.RefreshToolTip();
        }

        #endregion

        private void actFont_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current font; after OK the font goes to this panel and,
            // if the user agrees, to every other open panel of the same type.
            fontDialog.Font = PanelFont;
            if (fontDialog.ShowDialog(null) == DialogResult.OK)
            {
                QuickViewPanel<ListViewT>.SetFont(this, fontDialog.Font);

                List<QuickViewPanel<ListViewT>> editors = new List<QuickViewPanel<ListViewT>>();

                foreach (BasePanel p in ViewManager.Manager.GetPanels(this.GetType()))
                {
                    editors.Add(p as QuickViewPanel<ListViewT>);
                }
                // The question is asked only when another panel of this type is open.
                if (editors.Count > 1 &&
                    MessageDialog.Confirm(this.FindForm(), Resources.Localize("Do you want to apply the setting to all windows?"), Resources.Localize("Apply to All"), true))
                {
                    foreach (QuickViewPanel<ListViewT> p in editors)
                    {
                        if (p != this)
                        {
                            SetFont(p, fontDialog.Font);
                        }
                    }
                }
            }
        }

        private static void SetFont(QuickViewPanel<ListViewT> panel, Font font)
        {
            InvariantFontConverter converter = new InvariantFontConverter();
            // ListFont keeps the string form for saving, and each panel gets its own clone, so
            // panels share no single Font instance.
            panel.ListFont = converter.ConvertToString(font);
            panel.PanelFont = font.Clone() as Font;
            panel.ListView.ResetView();
        }

        /// <summary>
        /// Subclasses can override this to put the font elsewhere; by default it is the list font.
        /// </summary>
        protected virtual System.Drawing.Font PanelFont
        {
            get
            {
                return ListView.Font;
            }
            set
            {
                ListView.Font = value;
            }
        }

        private void actExportToClipboard_Click(object sender, EventArgs e)
        {
            ListView.ExportToCSV(false);
        }

        public override void HideUnaccessible()
        {
            base.HideUnaccessible();

            // The view is reset after the base class hides what is not accessible.
            ListView.ResetView();
        }

        private void actEnableAutoWidth_Click(object sender, EventArgs e)
        {
            ListView.AutoColumnWidth = !ListView.AutoColumnWidth;
        }

        private void actEnableAutoWidth_Update(object sender, EventArgs e)
        {
            // Update hides the action when the list cannot change auto width and keeps its check
            // mark in step with the current setting.
            actEnableAutoWidth.Visible = ListView.ChangeAutoColumnWidthSupported;
            actEnableAutoWidth.Checked = ListView.AutoColumnWidth;
        }

        /// <summary>
        /// Explicit implementation that returns the same list, typed as IColumnSetupSupport, for
        /// ColumnSetup and other callers using the interface.
        /// </summary>
        IColumnSetupSupport IColumnSetupListViewContainer.ListView
        {
            get
            {
                return ListView;
            }
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // The list is disposed here together with components, which own the context menu
                // strip and the search timer.
                _ListView.Dispose();
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComResManagerForGenerics(typeof(QuickViewPanel<ListViewT>), "QuickViewPanel");
            this.groupGeneral = new TORLAFEN.UI.Actions.ActionGroup();
            this.actEnableAutoWidth = new TORLAFEN.UI.Actions.Action();
            this.actColumnSetup = new TORLAFEN.UI.Actions.Action();
            this.actExportCSV = new TORLAFEN.UI.Actions.Action();
            this.actExportToClipboard = new TORLAFEN.UI.Actions.Action();
            this.actFont = new TORLAFEN.UI.Actions.Action();
            this.actExport = new TORLAFEN.UI.Actions.Action();
            this.SearchBar = new System.Windows.Forms.Label();
            this.timerSearch = new System.Windows.Forms.Timer(this.components);
            this.fontDialog = new FontDialogEx();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actEnableAutoWidth,
            this.actColumnSetup,
            this.actExportCSV,
            this.actExportToClipboard,
            this.actFont,
            this.actExport});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actEnableAutoWidth
            // 
            this.actEnableAutoWidth.AutoUsing = false;
            this.actEnableAutoWidth.IntroductionDate = new System.DateTime(2010, 3, 31, 11, 7, 46, 234);
            this.actEnableAutoWidth.Name = "actEnableAutoWidth";
            resources.ApplyResources(this.actEnableAutoWidth, "actEnableAutoWidth");
            this.actEnableAutoWidth.Click += new System.EventHandler(this.actEnableAutoWidth_Click);
            this.actEnableAutoWidth.Update += new System.EventHandler(this.actEnableAutoWidth_Update);
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.Image = Properties.Resources.Window_Edit;
            this.actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
            this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
            // 
            // actExportCSV
            // 
            this.actExportCSV.AutoUsing = false;
            this.actExportCSV.Image = Properties.Resources.csv;
            this.actExportCSV.Name = "actExportCSV";
            resources.ApplyResources(this.actExportCSV, "actExportCSV");
            this.actExportCSV.Click += new System.EventHandler(this.actExportCSV_Click);
            // 
            // actExportToClipboard
            // 
            this.actExportToClipboard.AutoUsing = false;
            this.actExportToClipboard.Image = Properties.Resources.Copy;
            this.actExportToClipboard.IsLocal = true;
            this.actExportToClipboard.Name = "actExportToClipboard";
            this.actExportToClipboard.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            resources.ApplyResources(this.actExportToClipboard, "actExportToClipboard");
            this.actExportToClipboard.Click += new System.EventHandler(this.actExportToClipboard_Click);
            // 
            // actFont
            // 
            this.actFont.Image = Properties.Resources.FontDialogHS;
            this.actFont.Name = "actFont";
            resources.ApplyResources(this.actFont, "actFont");
            this.actFont.Click += new System.EventHandler(this.actFont_Click);
            // 
            // actExport
            // 
            this.actExport.HasCases = true;
            this.actExport.Image = Properties.Resources.Save_As;
            this.actExport.Name = "actExport";
            resources.ApplyResources(this.actExport, "actExport");
            // 
            // SearchBar
            // 
            this.SearchBar.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.SearchBar, "SearchBar");
            this.SearchBar.ForeColor = System.Drawing.SystemColors.InfoText;
            this.SearchBar.Name = "SearchBar";
            // 
            // timerSearch
            // 
            this.timerSearch.Interval = 3000;
            this.timerSearch.Tick += new System.EventHandler(this.timerSearch_Tick);
            // 
            // QuickViewPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.SearchBar);
            this.MinimumSize = new System.Drawing.Size(100, 70);
            this.Name = "QuickViewPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Public, unlike the other actions; all six actions belong to groupGeneral, which
        /// InitializeComponent adds to actionList.
        /// </summary>
        public UI.Actions.Action actColumnSetup;
        public ActionGroup groupGeneral;
        private UI.Actions.Action actExportCSV;
        private UI.Actions.Action actExportToClipboard;
        private UI.Actions.Action actFont;
        private UI.Actions.Action actExport;

        #region Child Controls
        /// <summary>
        /// Owns the context menu strip and the search timer, so disposing it disposes both.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the search text; hidden while no search is active.
        /// </summary>
        private System.Windows.Forms.Label SearchBar;
        /// <summary>
        /// Clears the search on its first tick after the last restart.
        /// </summary>
        private System.Windows.Forms.Timer timerSearch;
        private UI.Actions.Action actEnableAutoWidth;
        private FontDialogEx fontDialog;
        #endregion
	}
}
