/*
 * Lets a property grid edit a CustomLevels collection: the grid shows a fixed label, a
 * CustomLevelControl opens as a drop-down, and the same collection is then refilled from that
 * control's list items.
 */
namespace TORLAFEN.Chart.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using System.Drawing;
	using System.ComponentModel;
	using TORLAFEN.Chart.Details;

	internal class CustomLevelsEditor:UITypeEditor
	{
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{ 
			e.Graphics.DrawString("(Settings)", Control.DefaultFont, Brushes.Black, e.Bounds);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				object editorService = provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					IWindowsFormsEditorService winService=editorService as IWindowsFormsEditorService;
					CustomLevels customLevels=value as CustomLevels;
					CustomLevelControl control=new CustomLevelControl();
					control.LoadLines(customLevels);
					control.WindowsService=winService;
					// DropDownControl returns only once the drop-down closes, so the list read
					// below holds the final edits.
					winService.DropDownControl(control);
					// The collection is rebuilt in place, in list order, from each item's Tag, so
					// the object returned is the one passed in.
					customLevels.Clear();
					foreach(ListViewItem item in control.listView.Items)
					{
						customLevels.Add(item.Tag as CustomLevel);
					}
					customLevels.OnChanged();
				}
			}
			return value;
		}
	}
}
