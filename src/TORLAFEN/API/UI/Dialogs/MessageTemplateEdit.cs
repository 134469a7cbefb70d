/*
 * Shows a dialog for creating or editing a message template's title, body and optional hotkey.
 * Setting Template copies an existing template into the controls and switches the caption to edit
 * mode, while reading Template writes the controls back into the held template. The hotkey is a
 * key picked from a drop-down filled from a fixed key table, combined with the Alt, Shift and Ctrl
 * boxes. Unless the dialog closes as Cancel, the combined hotkey is checked first and closing is
 * blocked if the check fails.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI.Dialogs
{
	public class MessageTemplateEdit : DialogBase
	{
		public MessageTemplateEdit(  )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Items are added in table order, so the combo's SelectedIndex indexes m_validKeys
			// directly; HotKey and Template both rely on this.
			foreach ( Keys key in m_validKeys )
			{
				cmdKey.Items.Add( KeysConverter.ConvertToString( key ) );
			}
			// Starting on the first entry keeps SelectedIndex from being -1 when the getters index
			// the table.
			cmdKey.SelectedIndex = 0;

			Text = Resources.Localize( "New message template" );
		}

		/// <summary>
		/// Returns true when no hotkey is used; otherwise the ShortcutKeys setter of a throwaway
		/// menu item acts as the test, and a throw alerts the user and returns false.
		/// </summary>
		bool IsValidHotKey(  )
		{
			if ( cbUseHotKey.Checked )
			{
				try
				{
					ToolStripMenuItem mi = new ToolStripMenuItem(  );
					mi.ShortcutKeys = HotKey;
				}
				catch
				{
					MessageDialog.AlertLocalized( FindForm( ), "Invalid Hot Key: {0}", new object[] { TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString( HotKey ) } );
					return false;					
				}
			}
			else
				return true;

			return true;
		}

		public Keys HotKey
		{
			get
			{
				// Example: F5 with Ctrl and Shift checked gives Keys.F5 | Keys.Shift |
				// Keys.Control; this is built whether or not cbUseHotKey is checked.
				Keys key = m_validKeys[cmdKey.SelectedIndex];
				if ( cbAlt.Checked ) key |= Keys.Alt;
				if ( cbShift.Checked  ) key |= Keys.Shift;
				if ( cbCtrl.Checked  ) key |= Keys.Control;

				return key;
			}

		}

		public MessageTemplate Template
		{
			get
			{
				m_template.Title = tbTitle.Text;
				m_template.Body = tbBody.Text;
				if ( cbUseHotKey.Checked )
				{
					// Same combination as HotKey; an unchecked box stores Keys.None, which the
					// setter reads as "no hotkey".
					m_template.Hotkey = m_validKeys[cmdKey.SelectedIndex];
					if ( cbAlt.Checked ) m_template.Hotkey |= Keys.Alt;
					if ( cbShift.Checked  ) m_template.Hotkey |= Keys.Shift;
					if ( cbCtrl.Checked  ) m_template.Hotkey |= Keys.Control;
				}
				else
					m_template.Hotkey = Keys.None;

				return m_template;
			}
			set
			{
				m_template = value;
				tbTitle.Text = m_template.Title;
				tbBody.Text = m_template.Body;
				Text = Resources.Localize( "Edit message template" );
				// If Checked does not change, CheckedChanged does not fire, so the loop below sets
				// the enabled state itself.
				cbUseHotKey.Checked = ( m_template.Hotkey != Keys.None );
				foreach ( Control c in groupBox.Controls )
				{
					if ( c != cbUseHotKey )
						c.Enabled = cbUseHotKey.Checked;
				}

				cbCtrl.Checked = ( ( m_template.Hotkey & Keys.Control ) != 0 );
				cbAlt.Checked = ( ( m_template.Hotkey & Keys.Alt ) != 0 );
				cbShift.Checked = ( ( m_template.Hotkey & Keys.Shift ) != 0 );

				// Adds the loaded modifiers to each table key and selects the first exact match;
				// with no match the combo keeps its current selection.
				for ( int i=0; i<m_validKeys.Length; i++ )
				{
					Keys key = m_validKeys[i];
					if ( cbAlt.Checked ) key |= Keys.Alt;
					if ( cbShift.Checked  ) key |= Keys.Shift;
					if ( cbCtrl.Checked  ) key |= Keys.Control;

					if ( m_template.Hotkey == key )
					{
						cmdKey.SelectedIndex = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Created on first use and cached in m_keysConverter.
		/// </summary>
		TypeConverter KeysConverter
		{
			get
			{
				if ( m_keysConverter == null )
					m_keysConverter = TypeDescriptor.GetConverter( typeof( Keys ) );

				return m_keysConverter;
			}
		}

		TypeConverter m_keysConverter = null;

		/// <summary>
		/// Shared by all instances; its order must stay in step with the combo items.
		/// </summary>
		static Keys[] m_validKeys = new Keys[] 
		{
            Keys.A, Keys.B, Keys.C, Keys.D, Keys.D0, Keys.D1,
            Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7,
            Keys.D8, Keys.D9, Keys.Delete, Keys.Down, Keys.E, Keys.End,
            Keys.F, Keys.F1, Keys.F10, Keys.F11, Keys.F12, Keys.F13,
            Keys.F14, Keys.F15, Keys.F16, Keys.F17, Keys.F18, Keys.F19,
            Keys.F2, Keys.F20, Keys.F21, Keys.F22, Keys.F23, Keys.F24,
            Keys.F3, Keys.F4, Keys.F5, Keys.F6, Keys.F7, Keys.F8, Keys.F9,
            Keys.G, Keys.H, Keys.I, Keys.Insert, Keys.J, Keys.K, Keys.L,
            Keys.Left, Keys.M, Keys.N, Keys.NumLock, Keys.NumPad0,
            Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.NumPad4,
            Keys.NumPad5, Keys.NumPad6, Keys.NumPad7, Keys.NumPad8,
            Keys.NumPad9, Keys.O, Keys.OemBackslash, Keys.OemClear,
            Keys.OemCloseBrackets, Keys.Oemcomma, Keys.OemMinus,
            Keys.OemOpenBrackets, Keys.OemPeriod, Keys.OemPipe, Keys.Oemplus,
            Keys.OemQuestion, Keys.OemQuotes, Keys.OemSemicolon, Keys.Oemtilde, Keys.P, Keys.Pause,
            Keys.Q, Keys.R, Keys.Right, Keys.S, Keys.Space, Keys.T,
            Keys.Tab, Keys.U, Keys.Up, Keys.V, Keys.W, Keys.X, Keys.Y,
            Keys.Z
		};

        private void cbUseHotKey_CheckedChanged( object sender, EventArgs e )
        {
            foreach ( Control c in groupBox.Controls )
            {
                if ( c != cbUseHotKey )
                    c.Enabled = cbUseHotKey.Checked;
            }
        }

        private void MessageTemplateEdit_Load( object sender, EventArgs e )
        {
            ActiveControl = tbTitle;
        }

        private void btnOK_Click( object sender, EventArgs e )
        {

        }

        private void MessageTemplateEdit_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Only a Cancel result skips the hotkey check; setting e.Cancel keeps the dialog open.
            if ( DialogResult != DialogResult.Cancel )
                e.Cancel = !IsValidHotKey(  );
        }

        MessageTemplate m_template = new MessageTemplate(  );

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose(  );
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent(  )
		{
			ComponentResourceManager resourceManager = new ComponentResourceManager( typeof( MessageTemplateEdit ) );
			this.btnCancel = new Button(  );
			this.btnOK = new Button(  );
			this.label1 = new Label(  );
			this.tbTitle = new TextBox(  );
			this.tbBody = new TextBox(  );
			this.label2 = new Label(  );
			this.groupBox = new GroupBox(  );
			this.cbAlt = new CheckBox(  );
			this.cbShift = new CheckBox(  );
			this.cbCtrl = new CheckBox(  );
			this.label4 = new Label(  );
			this.label3 = new Label(  );
			this.cmdKey = new ComboBox(  );
			this.cbUseHotKey = new CheckBox(  );
			this.groupBox.SuspendLayout(  );
			this.SuspendLayout(  );
			// 
			// btnCancel
			// 
			resourceManager.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resourceManager.ApplyResources( this.btnOK, "btnOK" );
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler( this.btnOK_Click );
			// 
			// label1
			// 
			resourceManager.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// tbTitle
			// 
			resourceManager.ApplyResources( this.tbTitle, "tbTitle" );
			this.tbTitle.Name = "tbTitle";
			// 
			// tbBody
			// 
			resourceManager.ApplyResources( this.tbBody, "tbBody" );
			this.tbBody.Name = "tbBody";
			// 
			// label2
			// 
			resourceManager.ApplyResources( this.label2, "label2" );
			this.label2.Name = "label2";
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add( this.cbAlt );
			this.groupBox.Controls.Add( this.cbShift );
			this.groupBox.Controls.Add( this.cbCtrl );
			this.groupBox.Controls.Add( this.label4 );
			this.groupBox.Controls.Add( this.label3 );
			this.groupBox.Controls.Add( this.cmdKey );
			this.groupBox.Controls.Add( this.cbUseHotKey );
			resourceManager.ApplyResources( this.groupBox, "groupBox" );
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// cbAlt
			// 
			resourceManager.ApplyResources( this.cbAlt, "cbAlt" );
			this.cbAlt.Name = "cbAlt";
			this.cbAlt.UseVisualStyleBackColor = true;
			// 
			// cbShift
			// 
			resourceManager.ApplyResources( this.cbShift, "cbShift" );
			this.cbShift.Name = "cbShift";
			this.cbShift.UseVisualStyleBackColor = true;
			// 
			// cbCtrl
			// 
			resourceManager.ApplyResources( this.cbCtrl, "cbCtrl" );
			this.cbCtrl.Name = "cbCtrl";
			this.cbCtrl.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resourceManager.ApplyResources( this.label4, "label4" );
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resourceManager.ApplyResources( this.label3, "label3" );
			this.label3.Name = "label3";
			// 
			// cmdKey
			// 
			this.cmdKey.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmdKey.FormattingEnabled = true;
			resourceManager.ApplyResources( this.cmdKey, "cmdKey" );
			this.cmdKey.Name = "cmdKey";
			// 
			// cbUseHotKey
			// 
			resourceManager.ApplyResources( this.cbUseHotKey, "cbUseHotKey" );
			this.cbUseHotKey.Checked = true;
			this.cbUseHotKey.CheckState = CheckState.Checked;
			this.cbUseHotKey.Name = "cbUseHotKey";
			this.cbUseHotKey.UseVisualStyleBackColor = true;
			this.cbUseHotKey.CheckedChanged += new EventHandler( this.cbUseHotKey_CheckedChanged );
			// 
			// MessageTemplateEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.CancelButton = this.btnCancel;
			resourceManager.ApplyResources( this, "$this" );
			this.Controls.Add( this.groupBox );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.tbBody );
			this.Controls.Add( this.tbTitle );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.btnCancel );
			this.Name = "MessageTemplateEdit";
			this.FormClosing += new FormClosingEventHandler( this.MessageTemplateEdit_FormClosing );
			this.Load += new EventHandler( this.MessageTemplateEdit_Load );
			this.groupBox.ResumeLayout( false );
			this.groupBox.PerformLayout(  );
			this.ResumeLayout( false );
			this.PerformLayout(  );
		}

		#endregion

		private IContainer components = null;
		private Button btnCancel;
		private Button btnOK;
		private Label label1;
		private TextBox tbTitle;
		private TextBox tbBody;
		private Label label2;
		private GroupBox groupBox;
		private Label label3;
		private ComboBox cmdKey;
		private CheckBox cbUseHotKey;
		private CheckBox cbAlt;
		private CheckBox cbShift;
		private CheckBox cbCtrl;
		private Label label4;
	}
}
