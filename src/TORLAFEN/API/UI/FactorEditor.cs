using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Shows a distance in ticks together with the price distance it makes for the contract
    /// being configured, e.g. "4 (1.00)" for 4 ticks of 0.25.
    /// </summary>
    public class FactorConverter : Int32Converter
    {
        /// <summary>
        /// The contract whose tick size converts ticks to price.
        /// </summary>
        public static Contract Contract;

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int && Contract != null)
                return string.Format(culture, "{0} ({1})", value, Contract.PriceToString((int)value * Contract.TickSize));
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Reads the ticks, the leading number of the text.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                int end = text.IndexOf('(');
                if (end >= 0)
                    text = text.Substring(0, end);
                return base.ConvertFrom(context, culture, text.Trim());
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Edits a distance in ticks with an up-down box, showing the price distance beside it.
    /// </summary>
    public class FactorEditor : UITypeEditor
    {
        public static Contract Contract;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null || !(value is int))
                return value;

            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            var ticks = new NumericUpDown { Minimum = 0, Maximum = 100000, Value = Math.Max(0, (int)value), Width = 70 };
            var price = new Label { AutoSize = true, Padding = new Padding(0, 4, 0, 0) };
            EventHandler update = delegate
            {
                price.Text = Contract != null ? Contract.PriceToString((double)ticks.Value * Contract.TickSize) : string.Empty;
            };
            ticks.ValueChanged += update;
            update(null, EventArgs.Empty);
            panel.Controls.Add(ticks);
            panel.Controls.Add(price);
            service.DropDownControl(panel);
            return (int)ticks.Value;
        }
    }
}
