/*
 * Shows a drop-down in the property grid for editing a HistorySeriesTimeframe value. It builds an
 * HTSTimeframeControl from the current value and the HistoryTimeSeries being edited, shows it, and
 * then reads the chosen timeframe back from the control.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace TORLAFEN.Chart.Controls
{
    public class HTSTimeframeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null)
            {
                HistoryTimeSeries hts = context.Instance as HistoryTimeSeries;
                IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                HTSTimeframeControl frame = new HTSTimeframeControl((HistorySeriesTimeframe)value, hts);
                // This relies on the editor service's concrete type having a non-public instance
                // field named dropDownHolder. If it has none, GetField returns null and the
                // SetValue call below throws.
                System.Reflection.FieldInfo field = svc.GetType().GetField("dropDownHolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                field.SetValue(svc, null); // set dropDownHolder to null
                svc.DropDownControl(frame);
                // DropDownControl blocks until the drop-down closes, so the control already holds
                // the user's final choice here.
                value = frame.HistorySeriesTimeframe;
            }
            return value;
        }
    }
}
