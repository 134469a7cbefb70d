/*
 * Edits a double property through a drop-down AutoDoubleEditor control. The new value is returned
 * only when the control reports OK; otherwise the incoming value comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Chart;

namespace TORLAFEN.Chart.Controls
{
    public class UIAutoDoubleEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                if (provider.GetService(typeof(IWindowsFormsEditorService)) != null)
                {
                    IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                    TORLAFEN.Chart.Controls.AutoDoubleEditor autoDoubleEditor = new AutoDoubleEditor();
                    AreaProfile proprofile = context.Instance as AreaProfile;
                    // The incoming value must be a boxed double, or this cast throws
                    // InvalidCastException.
                    autoDoubleEditor.Value = (double)value;
                    // The control gets the same service that hosts it in the drop-down.
                    autoDoubleEditor.WindowsService = svc;
                    svc.DropDownControl(autoDoubleEditor);
                    // If OK was not set when the drop-down closed, the edit is dropped and the
                    // original value is returned below.
                    if (autoDoubleEditor.OK)
                        return autoDoubleEditor.Value;
                }
            }
            return value;
        }
    }
}
