using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
    /// <summary>
    /// Edits a deal widget's options: a check box for each switch and a list for each choice. The
    /// GTX confirmation is offered only for GTX widgets. OK writes the edits into the options.
    /// </summary>
    public class DealWidgetOptionsDialog : DialogBase
    {
        private readonly DealWidgetOptions _options;
        private readonly Dictionary<FieldInfo, Control> _editors = new Dictionary<FieldInfo, Control>();

        private DealWidgetOptionsDialog(DealWidgetOptions options, bool gtx)
        {
            _options = options;
            Text = Resources.Localize("Deal Widget Options");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, Padding = new Padding(8) };
            foreach (FieldInfo field in typeof(DealWidgetOptions).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!gtx && field.Name.StartsWith("GTX"))
                    continue;
                string caption = Resources.Localize(Tools.ExpandCamelCasing(field.Name));
                if (field.FieldType == typeof(bool))
                {
                    var cb = new CheckBox { Text = caption, AutoSize = true, Checked = (bool)field.GetValue(options) };
                    _editors[field] = cb;
                    panel.Controls.Add(cb);
                }
                else if (field.FieldType.IsEnum)
                {
                    panel.Controls.Add(new Label { Text = caption, AutoSize = true });
                    var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                    foreach (object value in Enum.GetValues(field.FieldType))
                        combo.Items.Add(value);
                    combo.SelectedItem = field.GetValue(options);
                    _editors[field] = combo;
                    panel.Controls.Add(combo);
                }
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var btCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var btOk = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            buttons.Controls.Add(btCancel);
            buttons.Controls.Add(btOk);
            AcceptButton = btOk;
            CancelButton = btCancel;
            Controls.Add(panel);
            Controls.Add(buttons);
            ClientSize = new Size(300, 320);
        }

        private void Apply()
        {
            foreach (KeyValuePair<FieldInfo, Control> editor in _editors)
            {
                var cb = editor.Value as CheckBox;
                if (cb != null)
                    editor.Key.SetValue(_options, cb.Checked);
                else if (((ComboBox)editor.Value).SelectedItem != null)
                    editor.Key.SetValue(_options, ((ComboBox)editor.Value).SelectedItem);
            }
        }

        /// <summary>True when the user pressed OK and the options took the edits.</summary>
        public static bool ShowAndSetOptions(DealWidgetOptions options, bool gtx)
        {
            using (var dialog = new DealWidgetOptionsDialog(options, gtx))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                dialog.Apply();
                return true;
            }
        }
    }
}
