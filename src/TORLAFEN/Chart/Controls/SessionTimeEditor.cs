/*
 * Drop-down editor for a SessionTime property. It shows a SessionTimeControl seeded with the
 * current value and takes its SessionTime back once the drop-down closes. For a history series
 * with contract info, it also records the result in the shared ChartConfig session table under the
 * contract's base symbol.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;

namespace TORLAFEN.Chart.Controls
{
	public class SessionTimeEditor : UITypeEditor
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
				SessionTimeControl sessions = new SessionTimeControl((SessionTime)value);

				FieldInfo fi = wes.GetType().GetField("dropDownHolder",BindingFlags.NonPublic|BindingFlags.Instance);
				// Clears the service's private drop-down holder by reflection before the control
				// is shown.
				fi.SetValue(wes,null);
				wes.DropDownControl(sessions);

				value = sessions.SessionTime;

				HistoryTimeSeries series = context.Instance as HistoryTimeSeries;
				if (series != null && series.ContractInfo != null)
				{
					ChartConfig.Instance.SessionTimes.Update(series.ContractInfo.BaseSymbol, sessions.SessionTime);
				}
			}
			// Without an editor service the value comes back untouched.
			return value;
		}
	}
}
