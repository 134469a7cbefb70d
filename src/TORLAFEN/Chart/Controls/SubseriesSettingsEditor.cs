/*
 * Drop-down editor that gathers the styles of a series' visible sub-series and shows them in a
 * ChartStyleEditor. Each row is labelled with the sub-series name and tagged with the sub-series
 * object, and the editor returns the value it was given unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace TORLAFEN.Chart.Controls
{
	internal class SubseriesSettingsEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null)
			{
				IWindowsFormsEditorService wes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				TimeSeriesBase timeSeries = context.Instance as TimeSeriesBase;
				List<ChartStyle> subseries = new List<ChartStyle>();
				List<DataSeries> visibleSeries = new List<DataSeries>();

				// Hidden sub-series are skipped, and both lists are filled in the same order, so
				// index 2 of the styles and index 2 of visibleSeries name the same sub-series.
				foreach (DataSeries subSeries in timeSeries.SubSeries)
				{
					if (subSeries.Visible)
					{
						subseries.Add(subSeries.Style);
						visibleSeries.Add(subSeries);
					}
				}

				ChartStyleEditor editor = new ChartStyleEditor();
				// The index passed here refers to the visible sub-series list, which runs
				// parallel to the styles loaded into the editor.
				editor.TextOf = delegate(LineProperties line, int index)
				{
					return visibleSeries[index].Name;
				};

				editor.TagOf = delegate(LineProperties line, int index)
				{
					return visibleSeries[index];
				};

				editor.WindowsService = wes;
				editor.LoadLines(subseries);

				wes.DropDownControl(editor);
			}
			// No new value is built here, so the property keeps the object it already had.
			return value;
		}
	}
}
