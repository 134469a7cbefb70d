using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// A floating window holding one layout tree (Contained). An independent form is a window of
	/// its own; otherwise it is owned by the main form. MenuBar shows a menu strip into which
	/// the panels' menus are merged.
	/// </summary>
	public class DockForm : Form, IViewState, IUpdateMinSize
	{
		public static readonly List<DockForm> OpenedForms = new List<DockForm>();

		/// <summary>The connection to the trading server; each floating window shows it in its caption.</summary>
		public static readonly TrackedProperty<ConnectionState> ConnectionState = new TrackedProperty<ConnectionState>();

		/// <summary>The server's disclaimer for the session's data, shown in the captions too.</summary>
		public static readonly TrackedProperty<string> Disclaimer = new TrackedProperty<string>();

		private readonly MenuStrip _menuStrip = new MenuStrip();
		private Rectangle _normalBounds;

		public bool Independent;

		public DockForm()
		{
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.WindowsDefaultLocation;
			_menuStrip.Visible = false;
			Controls.Add(_menuStrip);
			OpenedForms.Add(this);
			ConnectionState.OnPropertyChanged += ConnectionState_OnPropertyChanged;
			Disclaimer.OnPropertyChanged += Disclaimer_OnPropertyChanged;
		}

		private void ConnectionState_OnPropertyChanged(ConnectionState value)
		{
			UpdateCaption();
		}

		private void Disclaimer_OnPropertyChanged(string value)
		{
			UpdateCaption();
		}

		/// <summary>
		/// The contained panel's text, then the disclaimer and, while disconnected, the state.
		/// </summary>
		private void UpdateCaption()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateCaption));
				return;
			}
			var contained = Contained;
			string text = contained != null ? contained.Text : string.Empty;
			if (!string.IsNullOrEmpty(Disclaimer.Value))
				text += " - " + Disclaimer.Value;
			if (ConnectionState.Value == TORLAFEN.UI.Layout.ConnectionState.Disconnected)
				text += " - " + Resources.Localize("Disconnected");
			Text = text;
		}

		public Control Contained
		{
			get
			{
				foreach (Control c in Controls)
					if (c != _menuStrip) return c;
				return null;
			}
			set
			{
				var old = Contained;
				if (old != null) { old.TextChanged -= Contained_TextChanged; old.Parent = null; }
				if (value == null) return;
				value.Dock = DockStyle.Fill;
				Controls.Add(value);
				value.BringToFront();
				value.TextChanged += Contained_TextChanged;
				UpdateCaption();
				UpdateMinSize();
			}
		}

		/// <summary>
		/// The window keeps the minimum size of its layout (a panel's, with its header and bars), so
		/// a panel is never cut off below the size it asks for.
		/// </summary>
		public void UpdateMinSize()
		{
			var contained = Contained;
			if (contained != null)
				MinimumSize = SizeFromClientSize(contained.MinimumSize);
		}

		/// <summary>A size set below the minimum takes the minimum (Mono's forms don't hold it themselves).</summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, Math.Max(width, MinimumSize.Width), Math.Max(height, MinimumSize.Height), specified);
		}

		private void Contained_TextChanged(object sender, EventArgs e)
		{
			UpdateCaption();
		}

		public bool MenuBar
		{
			get { return MainMenuStrip != null; }
			set
			{
				MainMenuStrip = value ? _menuStrip : null;
				_menuStrip.Visible = value && _menuStrip.Items.Count > 0;
			}
		}

		/// <summary>
		/// Remembers the placement to save: the normal bounds, also for a minimized or maximized
		/// form.
		/// </summary>
		internal void StoreDefaultDockProperies(Control contained)
		{
			_normalBounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
		}

		public static void ShowAll()
		{
			foreach (var form in OpenedForms.ToArray())
				if (!form.Visible && form.Contained != null)
				{
					if (form.Independent || UIGlobal.MainForm == null) form.Show();
					else form.Show(UIGlobal.MainForm);
				}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			OpenedForms.Remove(this);
			ConnectionState.OnPropertyChanged -= ConnectionState_OnPropertyChanged;
			Disclaimer.OnPropertyChanged -= Disclaimer_OnPropertyChanged;
			base.OnFormClosed(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			var contained = Contained;
			if (e.CloseReason == CloseReason.UserClosing && contained != null)
			{
				foreach (var panel in Panels(contained))
				{
					var args = new System.ComponentModel.CancelEventArgs();
					panel.OnClosing(args);
					if (args.Cancel) { e.Cancel = true; return; }
				}
				foreach (var panel in Panels(contained))
					panel.Close(DockContainer.CanWrite(panel));
			}
			base.OnFormClosing(e);
		}

		private static List<BasePanel> Panels(Control root)
		{
			var result = new List<BasePanel>();
			if (root is BasePanel) result.Add((BasePanel)root);
			else foreach (Control c in root.Controls) result.AddRange(Panels(c));
			return result;
		}

		public void WriteState(XmlWriter state)
		{
			var b = _normalBounds.IsEmpty ? Bounds : _normalBounds;
			state.WriteStartElement(GetType().Name);
			try
			{
				state.WriteAttributeString("Left", b.Left.ToString());
				state.WriteAttributeString("Top", b.Top.ToString());
				state.WriteAttributeString("Width", b.Width.ToString());
				state.WriteAttributeString("Height", b.Height.ToString());
				state.WriteAttributeString("WindowState", WindowState.ToString());
				state.WriteAttributeString("MenuBar", MenuBar.ToString());
				state.WriteAttributeString("Independent", Independent.ToString());
				(Contained as IViewState)?.WriteState(state);
			}
			finally
			{
				state.WriteEndElement();
			}
		}

		public void ReadState(XmlElement state)
		{
			StartPosition = FormStartPosition.Manual;
			Bounds = Tools.FitToScreen(new Rectangle(int.Parse(state.GetAttribute("Left")), int.Parse(state.GetAttribute("Top")),
				int.Parse(state.GetAttribute("Width")), int.Parse(state.GetAttribute("Height"))));
			if (state.HasAttribute("WindowState"))
				WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), state.GetAttribute("WindowState"));
			if (state.HasAttribute("MenuBar")) MenuBar = bool.Parse(state.GetAttribute("MenuBar"));
			if (state.HasAttribute("Independent")) Independent = bool.Parse(state.GetAttribute("Independent"));
			foreach (XmlNode node in state.ChildNodes)
				if (node is XmlElement)
				{
					Contained = ViewManager.Manager.CreateControl((XmlElement)node, ClientSize);
					break;
				}
		}
	}

	/// <summary>
	/// Whether the program is logged on to the trading server.
	/// </summary>
	public enum ConnectionState
	{
		Disconnected,
		Connected
	}
}
