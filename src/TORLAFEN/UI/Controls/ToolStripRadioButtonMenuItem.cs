using System;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// A menu item of a group of choices: checking it unchecks the other such items of its menu.
    /// </summary>
    public class ToolStripRadioButtonMenuItem : ToolStripMenuItem
    {
        public ToolStripRadioButtonMenuItem()
        {
            CheckOnClick = true;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (!Checked || Parent == null)
                return;
            foreach (ToolStripItem item in Parent.Items)
            {
                var radio = item as ToolStripRadioButtonMenuItem;
                if (radio != null && radio != this && radio.Checked)
                    radio.Checked = false;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // A checked choice stays checked when clicked again; another choice unchecks it.
            if (Checked)
            {
                CheckOnClick = false;
                base.OnClick(e);
                CheckOnClick = true;
                return;
            }
            base.OnClick(e);
        }
    }
}
