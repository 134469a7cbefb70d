using System;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Names the program and the version of its assemblies.
    /// </summary>
    public class AboutDialog : DialogBase
    {
        public AboutDialog()
        {
            // GetEntryAssembly returns null when the entry point is unmanaged. The library's own
            // assembly then stands in.
            var entry = Assembly.GetEntryAssembly() ?? typeof(AboutDialog).Assembly;
            var name = entry.GetName();
            // Without a product attribute, the assembly name is shown.
            var product = entry.GetCustomAttribute<AssemblyProductAttribute>();
            Text = Resources.Localize("About");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 110);

            var label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = string.Format("{0}{1}{2} {3}{1}{4} {5}",
                    product != null ? product.Product : name.Name, Environment.NewLine,
                    Resources.Localize("Version"), name.Version,
                    Resources.Localize("Library"), typeof(AboutDialog).Assembly.GetName().Version)
            };
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(ok);
            // Enter and Esc both close the dialog through OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
