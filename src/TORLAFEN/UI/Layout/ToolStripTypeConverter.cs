/*
 * Hosts a UITypeEditor inside a tool strip drop-down. When the drop-down opens, OnOpened creates
 * the editor and calls EditValue with the host as service provider. The editor's DropDownControl
 * call then puts its control in the drop-down and pumps messages until the drop-down hides, and
 * the returned value replaces the stored one. ToolStripTypeEditor is a button whose default
 * drop-down is such a host, with the color editor and white as the starting value.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

namespace TORLAFEN.UI.Layout
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripTypeEditor : ToolStripDropDownButton
    {
        protected override ToolStripDropDown CreateDefaultDropDown()
        {
            return new ToolStripDropDownUIEditorHost(typeof(ColorEditor), Color.White);
        }
    }

    public class ToolStripDropDownUIEditorHost : ToolStripDropDown, IServiceProvider, IWindowsFormsEditorService
    {
        private Type EditorType;
        private Object value;

        [DllImport("user32.dll")]
        private static extern bool WaitMessage();

        public ToolStripDropDownUIEditorHost(Type EditorType, Object value)
        {
            this.EditorType = EditorType;
            this.value = value;
        }

        protected override void OnOpened(EventArgs e)
        {
            // A new editor is created on every opening; EditValue returns only after the editor's
            // own DropDownControl wait ends.
            UITypeEditor ute = Activator.CreateInstance(EditorType) as UITypeEditor;
            IServiceProvider isp = this;
            value = ute.EditValue(isp, value);
        }

        public new object GetService(Type serviceType)
        {
            // Answers IWindowsFormsEditorService with this host, which is how the editor reaches
            // DropDownControl and CloseDropDown.
            if (ReferenceEquals(serviceType, typeof(IWindowsFormsEditorService)))
            {
                return this;
            }
            return base.GetService(serviceType);
        }

        #region IWindowsFormsEditorService Membres

        public void CloseDropDown()
        {
            if(this.Visible)
            this.Close();
        }

        /// <summary>
        /// Each call replaces the previous host and waits until the drop-down closes.
        /// </summary>
        public void DropDownControl(Control control)
        {
            this.Items.Clear();
            this.Items.Add(new ToolStripControlHost(control));
            // Modal wait: processes pending messages, then blocks in WaitMessage until the next
            // one arrives. Visible is rechecked in between, so the loop ends once the drop-down
            // closes.
            while (this.Visible)
            {
                Application.DoEvents();
                if (this.Visible)
                    WaitMessage();
            }
        }

        public DialogResult ShowDialog(Form dialog)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
