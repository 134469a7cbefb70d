/*
 * Hosts a generic list view above a hidden status label and adds type-to-find, where printable
 * keys build a search string that selects the first row containing it, ignoring case. Keys may
 * come from the list itself or from an optional search control passed to Initialize. Characters
 * arrive on KeyPress, while Space (find next) and Backspace (shorten) are handled on KeyUp. On a
 * miss the control beeps, drops the last character and tints the label. The string lives in
 * m_sSearch, and a 3-second timer clears it, but that timer only starts when the label is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using TORLAFEN.UI.View;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public class SearchListViewControl<ListViewT> : UserControl where ListViewT : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport, new()
    {
        protected internal ListViewT _ListView;
        Control _SearchControl;

        private IContainer components;
        private Label SearchBar;
        private Timer timerSearch;
        private ToolTip toolTip;

        public ListViewT ListView { get; set; }

        /// <summary>
        /// Bounds every scan; it reads VirtualListSize, and subclasses may override it to supply
        /// another count.
        /// </summary>
        public virtual int ItemsCount
        {
            get
            {
                return ListView.VirtualListSize;
            }
        }

        #region Search
        /// <summary>
        /// An empty string means no search is under way, which KeyUp checks before acting on Space
        /// or Backspace.
        /// </summary>
        string m_sSearch = "";
        /// <summary>
        /// This variable attempts to issue reminder to user for the first
        /// time a search is began. Because, user may be accustomed to press
        /// spacebar for next search result before but in this application,
        /// Space or Enter or Arrow key means for user open a dropdown list,
        /// select an item or navigate in the list.
        /// </summary>
        bool _ShowSpaceHint = true;
        #endregion

        public SearchListViewControl()
        {
            SuspendLayout();
            try
            {
                InitializeComponent();

                var lvw = new ListViewT();
                lvw.Parent = this;
                lvw.Dock = DockStyle.Fill;
                // Keeps the found row highlighted while focus stays in the external search
                // control.
                lvw.HideSelection = false;
                this.ListView = lvw;
                // Docking is laid out from the back of the z-order forward, so bringing the list
                // to the front lets the bottom-docked SearchBar take its strip first and the list
                // fill the rest.
                this.ListView.BringToFront();
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Key handlers are attached only here, so search does nothing until this is called.
        /// </summary>
        public void Initialize(Control searchControl = null)
        {
            this.ListView.KeyPress += new KeyPressEventHandler(ListView_KeyPress);
            this.ListView.KeyUp += new KeyEventHandler(ListView_KeyUp);

            if (searchControl != null)
            {
                _SearchControl = searchControl;
                _SearchControl.KeyUp += new KeyEventHandler(ListView_KeyUp);
                _SearchControl.KeyPress += new KeyPressEventHandler(ListView_KeyPress);
            }
        }

        #region KeyBoard search
        void ListView_KeyUp(object sender, KeyEventArgs e)
        {
            // Without an active search, Space and Backspace keep their normal list behaviour.
            if (m_sSearch == String.Empty) return;
            e.Handled = true;

            if (e.KeyCode == Keys.Back)
            {
                m_sSearch = m_sSearch.Substring(0, m_sSearch.Length - 1);
                // The label is shown only for keys that reach the list itself, since the search
                // control already displays the text.
                IncreamentalSearch(false, sender != _SearchControl);
                return;
            }

            if (e.KeyCode == Keys.Space)
            {
                IncreamentalSearch(true, sender != _SearchControl);
                e.Handled = true;
            }
        }

        void ListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters, Backspace among them, are left to KeyUp or to default handling.
            if (char.IsControl(e.KeyChar)) return;

            // Setting Handled before the space check also keeps the character out of the search
            // control, whose text is rewritten from m_sSearch instead.
            e.Handled = true;
            bool justType = sender == _SearchControl;
            // A typed space is never added to the text; Space means find next, and KeyUp does
            // that.
            if (e.KeyChar == ' ')
                return;

            m_sSearch += e.KeyChar.ToString();
            IncreamentalSearch(false, !justType);
        }

        void IncreamentalSearch(bool FromNext, bool showToolTip = false)
        {
            if (ItemsCount == 0) return;

            // Ensures SelectedIndices[0] below has a value.
            if (ListView.SelectedIndices.Count == 0)
                ListView.Items[0].Selected = true;

            // For example, with row 5 selected, a typed key gives 4, so the scan starts at row 5
            // and the current row may still match, while Space gives 5 and the scan starts at row
            // 6.
            int currentIndex = ListView.SelectedIndices[0] + (FromNext ? 0 : -1);
            bool succeed = IncreamentalSearch(currentIndex);
            // A start of -1 already scanned every row, so only a later start wraps to row 0.
            if (!succeed && currentIndex > -1) // search from begin
                succeed = IncreamentalSearch(-1);

            if (!succeed) ListView.SelectedIndices.Clear();

            if (ListView.SelectedIndices.Count == 0)
            {
                // On a miss the string loses its last character and the label turns pink.
                Tools.MessageBeep(Tools.MessageBeepType.Hand);
                m_sSearch = m_sSearch.Substring(0, m_sSearch.Length - 1);
                SearchBar.BackColor = System.Drawing.Color.MistyRose;
            }
            else
                SearchBar.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Info);

            RefreshToolTip(showToolTip);
        }

        bool IncreamentalSearch(int CurrentIndex)
        {
            var index = SearchText(CurrentIndex + 1, m_sSearch);
            if (index >= 0) // found
            {
                EnsureVisible(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selection is cleared first so that only the matched row stays selected; subclasses can
        /// change how a hit is shown.
        /// </summary>
        protected virtual void EnsureVisible(int index)
        {
            ListView.SelectedIndices.Clear();
            var item = ListView.Items[index];
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        private void RefreshToolTip(bool showToolTip)
        {
            if ((m_sSearch != String.Empty) & showToolTip)
            {
                string s = Resources.Localize("Search: {0}", m_sSearch);
                if (ListView.SelectedIndices.Count > 0)
                    s += ". " + Resources.Localize("Press Space to find next");
                SearchBar.Text = s;
                SearchBar.Visible = true;
                // Stopping and then starting resets the 3-second countdown, so the search lasts
                // until typing pauses.
                timerSearch.Stop();
                timerSearch.Start();
            }
            else
            {
                SearchBar.Visible = false;
                SearchBar.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Info);
            }

            if (_SearchControl != null)
            {
                _SearchControl.Text = m_sSearch;
                TextBox txt = _SearchControl as TextBox;
                if (txt != null)
                {
                    // Red text means the current string matched no row.
                    txt.ForeColor = ListView.SelectedIndices.Count > 0 ? SystemColors.ControlText : Color.Red;
                    // Moves the caret to the end so that further typing appends.
                    txt.Select(m_sSearch.Length, 0);
                    // This hint appears once per control instance.
                    if (_ShowSpaceHint)
                    {
                        toolTip.Show(Resources.Localize("Press Space to find next"), this, _SearchControl.Location, toolTip.AutoPopDelay);
                        _ShowSpaceHint = false;
                    }
                }
            }
        }

        private void timerSearch_Tick(object sender, EventArgs e)
        {
            // Disabling the timer makes it fire once per pause before the search is cleared and
            // the label hidden.
            timerSearch.Enabled = false;
            m_sSearch = string.Empty;
            RefreshToolTip(false);
        }

        /// <summary>
        /// Search item
        /// </summary>
        /// <param name="CurrentIndex">current selected item index</param>
        /// <param name="Text">text to be searched case insensitive</param>
        /// <returns>index</returns>
        protected virtual int SearchText(int CurrentIndex, string Text)
        {
            // Scanning starts at the given index, one row past the index passed to
            // IncreamentalSearch; -1 gives row 0.
            for (int i = CurrentIndex; i >= 0 && i < ItemsCount; i++)
            {
                var item = this.ListView.Items[i];
                // Rows shorter than the text are skipped before the contains test, so "ab" matches
                // "CAB" but not "A".
                if (item.Text.Length >= Text.Length && item.Text.ToUpper().IndexOf(Text.ToUpper()) > -1) return i;
            }
            return -1;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The timer and tooltip belong to components and are released with it.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates SearchBar hidden and docked to the bottom, and sets the search timer to 3000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.SearchBar = new Label();
            this.timerSearch = new Timer(this.components);
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SearchBar
            // 
            this.SearchBar.BackColor = SystemColors.Info;
            this.SearchBar.Dock = DockStyle.Bottom;
            this.SearchBar.ForeColor = SystemColors.InfoText;
            this.SearchBar.ImeMode = ImeMode.NoControl;
            this.SearchBar.Location = new Point(0, 137);
            this.SearchBar.Name = "SearchBar";
            this.SearchBar.Size = new Size(150, 13);
            this.SearchBar.TabIndex = 1;
            this.SearchBar.Text = "Info:";
            this.SearchBar.Visible = false;
            // 
            // timerSearch
            // 
            this.timerSearch.Interval = 3000;
            this.timerSearch.Tick += new EventHandler(this.timerSearch_Tick);
            // 
            // SearchListViewControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.SearchBar);
            this.Name = "SearchListViewControl";
            this.ResumeLayout(false);
        }
    }
}
