using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// Base of the chart's list dialogs: a detail list with columns and a row of buttons.
	/// </summary>
	internal class ListForm : DialogBase
	{
		protected readonly ListView List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
		private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };

		protected ListForm(string title, params string[] columns)
		{
			Text = Resources.Localize(title);
			Size = new Size(420, 360);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			foreach (string column in columns)
				List.Columns.Add(Resources.Localize(column), 120);
			// The list is added before the bottom panel, so the buttons keep the bottom edge and
			// the list fills the rest.
			Controls.Add(List);
			Controls.Add(buttons);
			// Added first, so Close sits rightmost of all the buttons. As CancelButton it also
			// closes on Esc.
			Button close = AddButton("Close", (s, e) => Close());
			CancelButton = close;
		}

		protected Button AddButton(string text, EventHandler click)
		{
			Button b = new Button { Text = Resources.Localize(text), AutoSize = true };
			b.Click += click;
			buttons.Controls.Add(b);
			return b;
		}

		protected ListViewItem Selected
		{
			// Only the first selected row is used. Returns null when nothing is selected.
			get { return List.SelectedItems.Count > 0 ? List.SelectedItems[0] : null; }
		}
	}
}
