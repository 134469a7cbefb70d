using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
    /// <summary>
    /// A drop-down of colours, each shown as a swatch with its name; the last item opens the
    /// colour dialog for any other colour. Color is the chosen one (Color.Empty for none).
    /// </summary>
    public class ColorCombo : ComboBox
    {
        private static readonly Color[] StandardColors =
        {
            Color.Black, Color.White, Color.Gray, Color.Silver, Color.Red, Color.Maroon, Color.Yellow, Color.Olive,
            Color.Lime, Color.Green, Color.Aqua, Color.Teal, Color.Blue, Color.Navy, Color.Fuchsia, Color.Purple,
            Color.Orange, Color.LightYellow, Color.LightGreen, Color.LightBlue, Color.LightGray, Color.Pink
        };

        private static readonly string OtherColor = Resources.Localize("Other...");
        private int _lastIndex = -1;

        public ColorCombo()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Color color in StandardColors)
                Items.Add(color);
            // "Other..." is kept as the last item; the Color setter inserts new colours before it.
            Items.Add(OtherColor);
        }

        [DefaultValue(typeof(Color), "")]
        public Color Color
        {
            get { return SelectedItem is Color ? (Color)SelectedItem : Color.Empty; }
            set
            {
                if (value.IsEmpty)
                {
                    SelectedIndex = -1;
                    return;
                }
                int index = IndexOf(value);
                if (index < 0)
                {
                    // An unknown colour goes just before "Other...", which stays last: with 22
                    // standard colours plus "Other..." it goes in at index 22.
                    index = Items.Count - 1;
                    Items.Insert(index, value);
                }
                SelectedIndex = index;
            }
        }

        private int IndexOf(Color color)
        {
            for (int i = 0; i < Items.Count; i++)
                if (Items[i] is Color && ((Color)Items[i]).ToArgb() == color.ToArgb())
                    return i;
            return -1;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The last item asks for any colour; a cancelled dialog keeps the previous choice.
            if (SelectedIndex >= 0 && Equals(SelectedItem, OtherColor))
            {
                using (CustomColorDialog dialog = new CustomColorDialog())
                {
                    // The dialog starts from the previously chosen colour.
                    if (_lastIndex >= 0 && Items[_lastIndex] is Color)
                        dialog.Color = (Color)Items[_lastIndex];
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        // Setting Color re-enters this method at the colour's index, which records
                        // _lastIndex and raises the event.
                        Color = dialog.Color;
                        return;
                    }
                }
                // Reverting re-enters this method; -1 when nothing was chosen before.
                SelectedIndex = _lastIndex;
                return;
            }
            // The "Other..." item never reaches here, so _lastIndex always points at a colour or
            // is -1.
            _lastIndex = SelectedIndex;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw; only the background and focus are drawn
            // then.
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                Rectangle text = e.Bounds;
                if (item is Color)
                {
                    Color color = (Color)item;
                    // The swatch is 20 px wide and inset 2 px; the text starts 4 px after it.
                    Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 4);
                    using (Brush brush = new SolidBrush(color))
                        e.Graphics.FillRectangle(brush, swatch);
                    e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                    text = new Rectangle(swatch.Right + 4, e.Bounds.Top, e.Bounds.Width - swatch.Width - 6, e.Bounds.Height);
                    // An unnamed colour shows as RGB hex with alpha dropped: ARGB 0xFF123456 gives
                    // "#123456".
                    item = color.IsNamedColor ? color.Name : string.Format("#{0:X6}", color.ToArgb() & 0xFFFFFF);
                }
                TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, text, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
