/*
 * Borderless popup form that hosts a UITypeEditor's drop-down outside a property grid. EditValue
 * creates the form and the editor and passes the form as the service provider. The editor gets the
 * form back as its IWindowsFormsEditorService and calls DropDownControl, which sizes the form
 * around the control and shows it modally. It closes via OK, Cancel, Enter, Escape, a left click
 * on the form, or activation moving to another form. Only a Cancel button click sets IsCancelled.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace TORLAFEN.UI
{
	public class ModalDesignerForm : System.Windows.Forms.Form, IServiceProvider, IWindowsFormsEditorService
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel panelButtons;

		private bool ShowOKCancel;
		private bool IsCancelled;

		public ModalDesignerForm(Form Owner, Point Location, bool ShowOKCancel)
		{
			InitializeComponent();
			this.Owner = Owner;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			TopMost = false;
			ShowInTaskbar = false;
			this.ShowOKCancel = ShowOKCancel;
			this.Location = Location;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// Windows Styles
				const int WS_POPUP = unchecked(-2147483648);
				const int WS_BORDER = 0x800000;
				// Windows Extended Styles
				const int WS_EX_TOOLWINDOW = 0x00000080;

				// Adds the tool-window extended style and the popup and border styles, and parents
				// the window to Parent's handle when one is set.
				CreateParams createParams = base.CreateParams;
				createParams.ExStyle |= WS_EX_TOOLWINDOW;
				createParams.Style |= WS_POPUP | WS_BORDER;
				if (Parent != null)
				{
					createParams.Parent = Parent.Handle;
				}
				return createParams;
			}
		}

		protected override void OnMouseDown(MouseEventArgs me)
		{
			if (me.Button == MouseButtons.Left)
				Visible = false;
			base.OnMouseDown(me);
		}

		public void DoModalLoop()
		{
			// Pumps messages while the form is visible, waiting up to 250 ms per pass for new
			// input instead of spinning.
			while (Visible)
			{
				Application.DoEvents();
				MsgWaitForMultipleObjects(0, IntPtr.Zero, true, 250, 255);
			}
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, bool fWaitAll, int dwMilliseconds, int dwWakeMask);

		protected override void WndProc(ref Message m)
		{
			const int WA_INACTIVE = 0;
			const int WM_ACTIVATE = 0x0006;
			// When activation moves to a window of another form, the form hides itself and the
			// message is not passed on; windows that are no WinForms control are ignored.
			if (m.Msg == WM_ACTIVATE) {
				if (Visible) {
					if (m.LParam.ToInt32() != 0) {
						Control control = Control.FromHandle(m.LParam);
						if (control != null) {
							if (control.FindForm().Handle != this.Handle) {
								if (m.WParam.ToInt32() == WA_INACTIVE) {
									Visible = false;
									return;
								}
							}
						}
					}
				}
			}
			base.WndProc(ref m);
		}

		public static object EditValue<EditorType>(Form Owner, Point Location, bool ShowOKCancel, object value, Action<EditorType> init) where EditorType : UITypeEditor, new()
		{
			ModalDesignerForm f = new ModalDesignerForm(Owner, Location, ShowOKCancel);
			EditorType Editor = new EditorType();
			if (init != null)
				init(Editor);
			IServiceProvider isp = f;
			object res = Editor.EditValue(isp, value);
			// The editor's result is discarded only when the buttons are shown and Cancel was
			// clicked.
			if (ShowOKCancel && f.IsCancelled)
				res = value;
			return res;
		}

		public static object EditValue<EditorType>(Form Owner, Point Location, bool ShowOKCancel, object value) where EditorType : UITypeEditor, new()
		{
			return EditValue<EditorType>(Owner, Location, ShowOKCancel, value, null);
		}

		public object GetService(Type serviceType)
		{
			// Answers the editor's request for IWindowsFormsEditorService with this form; other
			// services go to the base form.
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			else
				return base.GetService(serviceType);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return || keyData == Keys.Escape)
				CloseDropDown();
			return base.ProcessDialogKey(keyData);
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}

		public void CloseDropDown()
		{
			if (Visible)
				Close();
		}

		public void DropDownControl(Control control)
		{
			control.Dock = DockStyle.Fill;
			Size size = control.Size;
			// The control's size plus 2 pixels each way, plus the button panel when shown, becomes
			// the client size; ShowDialog then blocks until the form closes or hides.
			size.Width += 2;
			size.Height += 2;
			if (ShowOKCancel)
				size.Height += panelButtons.Height;
			panelButtons.Visible = ShowOKCancel;
			ClientSize = size;
			Controls.Add(control);
			control.BringToFront();
			ShowDialog(Owner);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModalDesignerForm));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Name = "panelButtons";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ModalDesignerForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.panelButtons);
			this.Name = "ModalDesignerForm";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return base.ShowDialog(dialog);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Read by EditValue after the editor returns, to restore the original value.
			IsCancelled = true;
			Close();
		}
	}
}
