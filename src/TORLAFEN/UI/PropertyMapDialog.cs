using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Edits one of a set of named settings objects (a map from name to object) in a property
    /// grid. The object is edited as a copy: OK gives the edited copy (and stores it under its
    /// name), Cancel gives null and leaves the map as it was.
    /// </summary>
    public class PropertyMapDialog : DialogBase
    {
        private readonly IDictionary _map;
        private readonly Type _type;
        private readonly ComboBox _names = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private object _edited;
        private string _name;

        private PropertyMapDialog(string caption, string selectedName, IDictionary map, Type type, bool canSave)
        {
            _map = map;
            _type = type;
            Text = caption;
            Width = 420;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;

            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 30, ColumnCount = 3 };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            var save = new Button { Text = Resources.Localize("Save as..."), AutoSize = true, Enabled = canSave };
            var delete = new Button { Text = Resources.Localize("Delete"), AutoSize = true, Enabled = canSave };
            top.Controls.Add(_names, 0, 0);
            top.Controls.Add(save, 1, 0);
            top.Controls.Add(delete, 2, 0);

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            bottom.Controls.Add(cancel);
            bottom.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(_grid);
            Controls.Add(top);
            Controls.Add(bottom);

            FillNames(selectedName);
            _names.SelectedIndexChanged += delegate { Select(_names.SelectedItem as string); };
            save.Click += delegate { SaveAs(); };
            delete.Click += delegate { Delete(); };
            Select(selectedName);
        }

        /// <summary>
        /// Edits the object stored under selectedName (a new one when there is none).
        /// </summary>
        public static object Edit(string caption, string selectedName, IDictionary map, Type type, bool canSave)
        {
            using (var dialog = new PropertyMapDialog(caption, selectedName, map, type, canSave))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                if (dialog._name != null && dialog._map.Contains(dialog._name))
                    dialog._map[dialog._name] = dialog._edited;
                return dialog._edited;
            }
        }

        private void FillNames(string selectedName)
        {
            _names.Items.Clear();
            foreach (var key in _map.Keys.Cast<object>())
                _names.Items.Add(key.ToString());
            if (selectedName != null && _names.Items.Contains(selectedName))
                _names.SelectedItem = selectedName;
        }

        private void Select(string name)
        {
            _name = name != null && _map.Contains(name) ? name : null;
            _edited = _name != null ? Copy(_map[_name]) : Activator.CreateInstance(_type);
            _grid.SelectedObject = _edited;
        }

        private void SaveAs()
        {
            string name = InputBox.ExecuteLocalized("Save as", "Name", _name ?? string.Empty);
            if (string.IsNullOrEmpty(name))
                return;
            _map[name] = _edited;
            _name = name;
            _edited = Copy(_edited);
            _grid.SelectedObject = _edited;
            FillNames(name);
        }

        private void Delete()
        {
            if (_name == null)
                return;
            _map.Remove(_name);
            FillNames(null);
            Select(null);
        }

        /// <summary>
        /// A deep copy made through the XML form the objects are stored in.
        /// </summary>
        private object Copy(object value)
        {
            if (value == null)
                return Activator.CreateInstance(_type);
            var serializer = new XmlSerializer(_type);
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, value);
                stream.Position = 0;
                return serializer.Deserialize(stream);
            }
        }
    }
}
