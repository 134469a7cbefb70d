using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// The row setup of an InverseListView: each row of attributes is shown Normal, Bold or Hidden.
    /// Returns true when left with OK.
    /// </summary>
    public static class InverseColumnSelector
    {
        public static bool Execute<T>(ColumnStatesT<T, InverseColumnState> columnStates, ExtView<T> columnView, string title)
            where T : class
        {
            // Only the list is copied; the states are the caller's objects, so OK changes them in
            // place, while Cancel leaves them as they were.
            var states = new List<InverseColumnState>(columnStates);
            using (var form = new DialogBase { StoreParameters = false })
            {
                form.Text = title;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(320, 360);
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = Resources.Localize("Row"), ReadOnly = true });
                var visibility = new DataGridViewComboBoxColumn { HeaderText = Resources.Localize("Visibility") };
                // Each state's Visibility must be one of these values; otherwise the grid raises a
                // DataError for that cell.
                visibility.Items.AddRange("Normal", "Bold", "Hidden");
                grid.Columns.Add(visibility);
                foreach (var state in states)
                    grid.Rows.Add(state.LocalizedTitle, state.Visibility);
                var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                var buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                // The grid is added first so the bottom panel is docked before it, and the grid
                // fills only the space left.
                form.Controls.Add(grid);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(DialogBase.LastActiveForm) != DialogResult.OK)
                    return false;
                // Row i belongs to states[i] because the rows were added in the same order.
                for (int i = 0; i < states.Count; i++)
                    states[i].Visibility = (string)grid.Rows[i].Cells[1].Value;
                return true;
            }
        }
    }
}
