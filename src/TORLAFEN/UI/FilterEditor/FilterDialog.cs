using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.FilterDescriptions;

namespace TORLAFEN.UI.FilterEditor
{
    /// <summary>
    /// Edits a filter of a list: its name and conditions, starting from the current filter or a
    /// saved one; the conditions are offered on the columns of the item type.
    /// </summary>
    public class FilterDialog : DialogBase
    {
        private readonly TextBox tbName = new TextBox();
        private readonly ComboBox cbSaved = new ComboBox();
        private readonly Panel pnlEditor = new Panel();
        private readonly FilterEditorControl editor = new FilterEditorControl();

        private FilterDialog()
        {
            StoreParameters = false;
            InitializeComponent();
        }

        /// <summary>
        /// The edited filter (a copy: the one given is left as it was), or null when cancelled.
        /// With save set, the result is also saved in the list under its name.
        /// </summary>
        public static TORLAFEN.UI.View.FilterDescription<T> Execute<T>(FilterDescriptionList<T> list, TORLAFEN.UI.View.FilterDescription<T> current, T prototype, bool save, string category)
        {
            TORLAFEN.UI.View.FilterDescription<T> edited = current != null ? current.Clone() : new TORLAFEN.UI.View.FilterDescription<T>();
            using (var dialog = new FilterDialog())
            {
                dialog.Text = string.IsNullOrEmpty(category) ? Resources.Localize("Filter") : Resources.Localize("Filter: {0}", category);
                dialog.tbName.Text = edited.Name;
                if (list != null)
                    foreach (FilterDescription<T> saved in list.Filters)
                        dialog.cbSaved.Items.Add(new SavedItem(saved.Name, saved));
                dialog.cbSaved.SelectedIndexChanged += (s, e) =>
                {
                    var item = dialog.cbSaved.SelectedItem as SavedItem;
                    var saved = item != null ? item.Filter as TORLAFEN.UI.View.FilterDescription<T> : null;
                    if (saved == null)
                        return;
                    edited = saved.Clone();
                    dialog.tbName.Text = edited.Name;
                    dialog.editor.Initialize(edited, prototype);
                };
                dialog.Shown += (s, e) => dialog.editor.Initialize(edited, prototype);
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                edited.Name = dialog.tbName.Text.Trim();
                if (save && list != null && edited.Name.Length > 0)
                    list.Add(edited);
                return edited;
            }
        }

        private class SavedItem
        {
            public SavedItem(string name, object filter)
            {
                Name = name;
                Filter = filter;
            }

            public string Name { get; private set; }
            public object Filter { get; private set; }

            public override string ToString()
            {
                return Name;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(new Label { Text = Resources.Localize("Name:"), AutoSize = true, Location = new Point(10, 13) });
            tbName.Location = new Point(100, 10);
            tbName.Width = 200;
            Controls.Add(new Label { Text = Resources.Localize("Saved filters:"), AutoSize = true, Location = new Point(10, 41) });
            cbSaved.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSaved.Location = new Point(100, 38);
            cbSaved.Width = 200;
            pnlEditor.Location = new Point(10, 68);
            pnlEditor.Size = new Size(400, 200);
            pnlEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlEditor.AutoScroll = true;
            pnlEditor.Controls.Add(editor);
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(254, 276), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(335, 276), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { tbName, cbSaved, pnlEditor, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(420, 308);
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowIcon = false;
            ResumeLayout(false);
        }
    }
}
