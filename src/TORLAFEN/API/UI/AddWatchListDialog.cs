using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Asks for a new watch list: its name, and optionally an open watch list whose settings
    /// and/or markets it copies.
    /// </summary>
    public class AddWatchListDialog : DialogBase
    {
        private readonly TextBox tbName = new TextBox();
        private readonly ComboBox cbSource = new ComboBox();
        private readonly CheckBox chkSettings = new CheckBox();
        private readonly CheckBox chkMarkets = new CheckBox();
        private readonly QuoteListPanel _current;

        private AddWatchListDialog(QuoteListPanel current)
        {
            _current = current;
            StoreParameters = false;
            InitializeComponent();
            // Index 0 is a plain string, not a SourceItem, so the loop below starts at 1.
            cbSource.Items.Add(Resources.Localize("(none)"));
            foreach (QuoteListPanel panel in QuoteListPanels.GetQuoteListPanels())
                cbSource.Items.Add(new SourceItem(panel));
            cbSource.SelectedIndex = 0;
            // Selection stays on "(none)" when current is null or not among the open watch lists.
            for (int i = 1; i < cbSource.Items.Count; i++)
                if (((SourceItem)cbSource.Items[i]).Panel == current)
                    cbSource.SelectedIndex = i;
            tbName.Text = current != null ? current.GetNextName() : Resources.Localize("Quotes");
            UpdateControls();
        }

        /// <summary>
        /// True when the user confirmed a name that no open watch list has.
        /// </summary>
        public static bool Execute(QuoteListPanel current, out string name, out WatchListCopyMode copyMode, out QuoteListPanel sourcePanel)
        {
            using (var dialog = new AddWatchListDialog(current))
            {
                name = null;
                copyMode = WatchListCopyMode.None;
                sourcePanel = null;
                // The out values are set before showing, so a cancel returns null, None and null.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                name = dialog.tbName.Text.Trim();
                // "(none)" is not a SourceItem. Then no copy is made, whatever the boxes say.
                var source = dialog.cbSource.SelectedItem as SourceItem;
                if (source != null)
                {
                    sourcePanel = source.Panel;
                    if (dialog.chkSettings.Checked) copyMode |= WatchListCopyMode.Settings;
                    if (dialog.chkMarkets.Checked) copyMode |= WatchListCopyMode.Markets;
                }
                return true;
            }
        }

        /// <summary>
        /// Checking here and setting Cancel keeps the dialog open, so Execute only sees a name that
        /// is not empty and not in use.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            // Trimmed the same way as in Execute, so the name checked is the name returned.
            string name = tbName.Text.Trim();
            if (name.Length == 0)
            {
                MessageDialog.AlertLocalized(this, "Enter the name of the watch list.");
                e.Cancel = true;
            }
            else if (QuoteListPanels.IsAlreadyExists(name, null, false))
            {
                MessageDialog.AlertLocalized(this, "Watch list with the same name already exists.");
                e.Cancel = true;
            }
        }

        private void UpdateControls()
        {
            // The boxes only mean something when a source is chosen.
            chkSettings.Enabled = chkMarkets.Enabled = cbSource.SelectedItem is SourceItem;
        }

        private class SourceItem
        {
            public SourceItem(QuoteListPanel panel)
            {
                Panel = panel;
            }

            public QuoteListPanel Panel { get; private set; }

            public override string ToString()
            {
                // The combo box shows this text.
                return Panel.HeaderText;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(new Label { Text = Resources.Localize("Name:"), AutoSize = true, Location = new Point(10, 13) });
            tbName.Location = new Point(100, 10);
            tbName.Width = 200;
            Controls.Add(new Label { Text = Resources.Localize("Copy from:"), AutoSize = true, Location = new Point(10, 41) });
            cbSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSource.Location = new Point(100, 38);
            cbSource.Width = 200;
            cbSource.SelectedIndexChanged += (s, e) => UpdateControls();
            chkSettings.Text = Resources.Localize("Settings");
            chkSettings.AutoSize = true;
            chkSettings.Checked = true;
            chkSettings.Location = new Point(100, 66);
            chkMarkets.Text = Resources.Localize("Markets");
            chkMarkets.AutoSize = true;
            chkMarkets.Location = new Point(200, 66);
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(144, 96) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(225, 96) };
            Controls.AddRange(new Control[] { tbName, cbSource, chkSettings, chkMarkets, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(310, 128);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            Text = Resources.Localize("New Watch List");
            ResumeLayout(false);
        }
    }
}
