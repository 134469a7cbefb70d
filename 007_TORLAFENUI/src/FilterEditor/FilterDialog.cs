using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI.FilterEditor
{
	/// <summary>
	/// The filter manager of a list: the saved filters of its item type on the left, the chosen
	/// filter's name and conditions (column, operation, value) on the right. OK gives the filter
	/// shown, which is saved under its name when it has one.
	/// </summary>
	public class FilterDialog<T> : DialogBase
	{
		private readonly FilterDescriptionList<T> _filters;
		private readonly T _sample;
		private readonly bool _selectOnly;
		private readonly ColumnProvider<T> _columns;

		private readonly ListBox lbFilters = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly TextBox tbName = new TextBox { Dock = DockStyle.Fill };
		private readonly FlowLayoutPanel pnlConditions = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
		private readonly Button btnAddCondition = new Button { AutoSize = true };
		private readonly Button btnDelete = new Button { AutoSize = true };

		internal View.FilterDescription<T> Result;

		internal FilterDialog(FilterDescriptionList<T> filters, View.FilterDescription<T> current, T sample, bool selectOnly, string category)
		{
			_filters = filters;
			_sample = sample;
			_selectOnly = selectOnly;
			_columns = FilterConfig.Instance.GetColumnProvider<T>();

			Text = string.IsNullOrEmpty(category) ? Resources.Localize("Filters") : Resources.Localize("Filters") + " - " + category;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(640, 360);

			btnAddCondition.Text = Resources.Localize("Add condition");
			btnDelete.Text = Resources.Localize("Delete filter");
			var ok = new Button { Text = Resources.Localize("OK"), AutoSize = true };
			var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
			ok.Click += delegate { Accept(); };
			btnAddCondition.Click += delegate { AddConditionRow(null); };
			btnDelete.Click += delegate { DeleteSelected(); };
			lbFilters.SelectedIndexChanged += delegate { ShowFilter(lbFilters.SelectedItem as BRIRETO.Filtering.FilterDescriptions.FilterDescription<T>); };
			lbFilters.Format += (s, e) => e.Value = ((BRIRETO.Filtering.FilterDescriptions.FilterDescription<T>)e.ListItem).Name;

			var nameRow = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
			nameRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			nameRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			nameRow.Controls.Add(new Label { Text = Resources.Localize("Name"), AutoSize = true, Anchor = AnchorStyles.Left });
			nameRow.Controls.Add(tbName);
			var editButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			editButtons.Controls.Add(btnAddCondition);
			var editor = new Panel { Dock = DockStyle.Fill };
			editor.Controls.Add(pnlConditions);
			editor.Controls.Add(editButtons);
			editor.Controls.Add(nameRow);

			var listButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			listButtons.Controls.Add(btnDelete);
			var split = new System.Windows.Forms.SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 180 };
			split.Panel1.Controls.Add(lbFilters);
			split.Panel1.Controls.Add(listButtons);
			split.Panel2.Controls.Add(editor);

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(split);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;

			tbName.ReadOnly = selectOnly;
			btnAddCondition.Enabled = btnDelete.Enabled = !selectOnly;

			foreach (var filter in _filters.Filters)
				lbFilters.Items.Add(filter);
			var saved = current != null ? _filters[current.Name] : null;
			if (saved != null)
				lbFilters.SelectedItem = saved;
			else
				ShowFilter(current);
		}

		/// <summary>
		/// Shows the filter's name and conditions in the editor; null shows an empty one.
		/// </summary>
		private void ShowFilter(BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> filter)
		{
			tbName.Text = filter != null ? filter.Name : string.Empty;
			pnlConditions.Controls.Clear();
			if (filter != null)
				foreach (ICondition<T> condition in filter.Conditions)
					AddConditionRow(condition);
		}

		private IEnumerable<string> ColumnTitles
		{
			get
			{
				if (_columns != null)
					foreach (IColumn<T> column in _columns.Columns)
						if (column.Accessible)
							yield return column.FullTitle.Trim();
			}
		}

		/// <summary>
		/// A row of the editor: the column, the operations of its condition, the value and a
		/// button that drops the row. A new row (condition null) takes the sample item's value.
		/// </summary>
		private void AddConditionRow(ICondition<T> condition)
		{
			var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			var cbColumn = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160, Enabled = !_selectOnly };
			var cbOperation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110, Enabled = !_selectOnly };
			var tbValue = new TextBox { Width = 140, ReadOnly = _selectOnly };
			var btnRemove = new Button { Text = "x", Width = 24, Enabled = !_selectOnly };
			foreach (string title in ColumnTitles)
				cbColumn.Items.Add(title);

			EventHandler columnChanged = delegate
			{
				cbOperation.Items.Clear();
				ICondition<T> fresh = NewCondition(cbColumn.SelectedItem as string);
				if (fresh == null)
					return;
				foreach (Operation op in fresh.Operations)
					cbOperation.Items.Add(op);
				cbOperation.SelectedItem = fresh.Operation;
				if (!Equals(_sample, default(T)))
				{
					fresh.SetDefaultValue(_sample);
					tbValue.Text = fresh.RightExpression;
				}
			};
			cbColumn.SelectedIndexChanged += columnChanged;
			btnRemove.Click += delegate { pnlConditions.Controls.Remove(row); };

			row.Controls.Add(cbColumn);
			row.Controls.Add(cbOperation);
			row.Controls.Add(tbValue);
			row.Controls.Add(btnRemove);
			pnlConditions.Controls.Add(row);

			if (condition != null)
			{
				cbColumn.SelectedIndexChanged -= columnChanged;
				cbColumn.SelectedItem = condition.Field.Trim();
				foreach (Operation op in condition.Operations)
					cbOperation.Items.Add(op);
				cbOperation.SelectedItem = condition.Operation;
				tbValue.Text = condition.RightExpression;
				cbColumn.SelectedIndexChanged += columnChanged;
			}
			else if (cbColumn.Items.Count > 0)
				cbColumn.SelectedIndex = 0;
		}

		private ICondition<T> NewCondition(string field)
		{
			if (field == null || _columns == null)
				return null;
			IFieldWrapper<T> column = _columns[field];
			return column == null ? null : column.CreateCondition(new View.FilterDescription<T>());
		}

		/// <summary>
		/// The filter the editor shows, or null (with the reason told) when a value does not fit
		/// its column.
		/// </summary>
		private View.FilterDescription<T> BuildFilter()
		{
			var filter = new View.FilterDescription<T> { Name = tbName.Text.Trim() };
			foreach (Control row in pnlConditions.Controls)
			{
				var cbColumn = (ComboBox)row.Controls[0];
				var cbOperation = (ComboBox)row.Controls[1];
				var tbValue = (TextBox)row.Controls[2];
				if (cbColumn.SelectedItem == null)
					continue;
				var op = cbOperation.SelectedItem as Operation;
				try
				{
					filter.Add((string)cbColumn.SelectedItem, op != null ? op.Name : null, tbValue.Text);
				}
				catch (Exception x)
				{
					MessageDialog.AlertLocalized(this, "Wrong value for {0}: {1}", cbColumn.SelectedItem, x.Message);
					return null;
				}
			}
			try
			{
				filter.CreateFilter();
			}
			catch (Exception x)
			{
				MessageDialog.AlertLocalized(this, "Wrong filter: {0}", x.Message);
				return null;
			}
			return filter;
		}

		private void Accept()
		{
			View.FilterDescription<T> filter = _selectOnly
				? lbFilters.SelectedItem as View.FilterDescription<T>
				: BuildFilter();
			if (filter == null)
				return;
			if (!_selectOnly && !string.IsNullOrEmpty(filter.Name))
				_filters.Add(filter);
			Result = filter;
			DialogResult = DialogResult.OK;
		}

		private void DeleteSelected()
		{
			var filter = lbFilters.SelectedItem as BRIRETO.Filtering.FilterDescriptions.FilterDescription<T>;
			if (filter == null)
				return;
			_filters.Remove(filter);
			lbFilters.Items.Remove(filter);
			ShowFilter(null);
		}
	}

	/// <summary>
	/// Opens the filter manager of an item type.
	/// </summary>
	public static class FilterDialog
	{
		/// <summary>
		/// The filter the user accepted (saved in the list when named), or null on Cancel.
		/// current is shown first; sample (may be default) gives new conditions their value;
		/// selectOnly lets the user only pick one of the saved filters.
		/// </summary>
		public static View.FilterDescription<T> Execute<T>(FilterDescriptionList<T> filters, View.FilterDescription<T> current, T sample, bool selectOnly, string category)
		{
			using (var dialog = new FilterDialog<T>(filters, current, sample, selectOnly, category))
				return dialog.ShowDialog(DialogBase.LastActiveForm) == DialogResult.OK ? dialog.Result : null;
		}
	}
}
