using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Base of the program's dialogs: remembers the last active form, keeps its placement in the
	/// settings storage (StoreParameters) and can stay on top (EnsureTopMost).
	/// </summary>
	public class DialogBase : Form
	{
		public static Form LastActiveForm;

		public bool StoreParameters = true;

		public bool EnsureTopMost;

		public DialogBase()
		{
		}

		public DialogBase(Form owner)
		{
			Owner = owner;
		}

		private string StorageName
		{
			get { return "Dialog." + GetType().FullName; }
		}

		protected override void OnLoad(EventArgs e)
		{
			if (StoreParameters && !DesignMode)
			{
				var ds = UIGlobal.Storage.Get<DialogStorage>(StorageName);
				if (!ds.Bounds.IsEmpty)
				{
					StartPosition = FormStartPosition.Manual;
					Bounds = Tools.FitToScreen(ds.Bounds);
				}
			}
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			if (EnsureTopMost && SmartTopMost)
				TopMost = true;
			base.OnShown(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			LastActiveForm = this;
			base.OnActivated(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (StoreParameters && !DesignMode)
				UIGlobal.Storage.Set(StorageName, new DialogStorage { Bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds });
			if (LastActiveForm == this)
				LastActiveForm = null;
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Whether EnsureTopMost may put the dialog on top; a dialog that opens a browser or another
		/// window of its own turns it off.
		/// </summary>
		public virtual bool SmartTopMost
		{
			get { return true; }
		}
	}
}
