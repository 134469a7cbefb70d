using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor.UI
{
	/// <summary>
	/// The named order type mappings of the AutoX config: add, edit and remove them.
	/// </summary>
	public class OrderMappingsForm : DialogBase
	{
		private readonly TSConfig Config;
		private readonly OrderMappingsExtListView lvMappings = new OrderMappingsExtListView();

		public OrderMappingsForm(TSConfig Config)
		{
			this.Config = Config;
			Text = "Order Type Mappings";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(600, 260);
			lvMappings.SetBounds(12, 12, 495, 236);
			lvMappings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lvMappings.FullRowSelect = true;
			lvMappings.DoubleClick += delegate { EditSelected(); };
			// After New the whole list is loaded again from the config rather than the new mapping
			// being added to the view.
			lvMappings.List.Load(Config.OrderMap.List);
			Controls.Add(lvMappings);
			int y = 12;
			foreach (Button b in new Button[] {
				NewButton("New...", delegate { NamedOrderMapping m = OrderTypeMappingForm.CreateNew(Config); if (m != null) lvMappings.List.Load(Config.OrderMap.List); }),
				NewButton("Edit...", delegate { EditSelected(); }),
				NewButton("Remove", delegate { RemoveSelected(); }),
				NewButton("Close", null) })
			{
				b.SetBounds(513, y, 75, 23);
				b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				Controls.Add(b);
				// Buttons are 23 high and stacked 29 apart, which leaves a 6-pixel gap.
				y += 29;
			}
		}

		Button NewButton(string text, EventHandler click)
		{
			Button b = new Button { Text = text };
			if (click != null)
				b.Click += click;
			else
			{
				// The button without a handler is Close: it closes with OK and is also the Escape
				// button.
				b.DialogResult = DialogResult.OK;
				CancelButton = b;
			}
			return b;
		}

		void EditSelected()
		{
			NamedOrderMapping m = lvMappings.SelectedObject;
			// The row is refreshed only when Edit reports a change.
			if (m != null && OrderTypeMappingForm.Edit(m, Config))
				lvMappings.List.Changed(m);
		}

		void RemoveSelected()
		{
			NamedOrderMapping m = lvMappings.SelectedObject;
			if (m != null && MessageDialog.Confirm(string.Format("Remove mapping {0}?", m.Name), "Order Type Mappings", true))
			{
				// The mapping is removed from the config and from the view, both only after
				// confirmation.
				Config.OrderMap.List.Remove(m);
				lvMappings.List.Remove(m);
			}
		}

		public static void Execute(TSConfig Config)
		{
			using (OrderMappingsForm dlg = new OrderMappingsForm(Config))
				dlg.ShowDialog();
		}
	}
}
