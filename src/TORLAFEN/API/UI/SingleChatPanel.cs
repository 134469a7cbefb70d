/*
 * A chat panel that shows the conversation with one receiver (a user, a channel, or the localized
 * "All" and "Emergency" targets) and sends typed text to it. OnShow loads the saved font, hooks
 * the global client's events, builds the template context menu and replays the stored history;
 * OnHide unhooks the same events. Incoming user and news messages pass through Filter, which by
 * default keeps only those whose sender name equals Receiver, and then go to AddMessage.
 * AddMessage tags each bold header run with a marker string, which SetFont later uses to find
 * those runs and bold them again in a new font.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using Action = TORLAFEN.UI.Actions.Action;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Controls;
using System.Runtime.InteropServices;


namespace TORLAFEN.API.UI
{
	[BusinessPanel("Chat Window", MultipleMode = MultipleMode.Multiple, SuperCategory = "Communications")]
	public class SingleChatPanel : BasePanel
	{
        /// <summary>
        /// Read only in the constructor, so changing it affects only panels created afterwards.
        /// </summary>
        public static bool DetectUrls = true;
		#region API		
		/// <summary>
		/// Win32 FlashWindow; with bInvert true it flashes the given window's caption and taskbar
		/// button once to signal a new message.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "FlashWindow", CharSet = CharSet.Auto)]
		public static extern bool FlashWindow(System.IntPtr hWnd, bool bInvert);
		#endregion

		/// <summary>
		/// Font text written by InvariantFontConverter; when null or empty, OnShow keeps the
		/// designer font.
		/// </summary>
		[XmlSerializable] public string MessagesFont;
		/// <summary>
		/// Compared with user names, channel names and the localized "All" and "Emergency" words,
		/// so those targets only match when Receiver holds the localized text.
		/// </summary>
		[XmlSerializable] public string Receiver;
		/// <summary>
		/// Not XmlSerializable, so only the two-argument constructor sets it; otherwise it stays
		/// false and the receiver is treated as a user.
		/// </summary>
		private bool IsChannel;
		public static bool UseMessageTemplates;
		/// <summary>
		/// Created on the first template refresh and reused; its actions are rebuilt on every
		/// refresh.
		/// </summary>
		private ActionGroup templatesGroup;
		/// <summary>
		/// Set by RefreshStatus; drives both the header status and whether the submit button is
		/// enabled.
		/// </summary>
		private bool Online;


		private string ToAll { get { return Resources.Localize("All");} }
        private string ToEmergency { get { return Resources.Localize("Emergency"); } }
		public SingleChatPanel()
		{
			InitializeComponent();
            tbMessages.DetectUrls = DetectUrls;
		}

		public SingleChatPanel(string Receiver, bool IsChannel)
			: this()
		{
			this.Receiver = Receiver;
			this.IsChannel = IsChannel;
		}

		void UpdateHeaderText()
		{
			// For example "Chat - bob (Connected)"; for All or Emergency the status part is empty.
			HeaderText = Resources.Localize("Chat") + " - " + Receiver + Status;
		}


		public override string TabHeader
		{
			get
			{
				return Receiver;
			}
		}
		
		string Status
		{
			get
			{
				if (Receiver == ToAll || Receiver == ToEmergency)
					return string.Empty;
				return " (" + Resources.Localize(Online ? "Connected" : "Disconnected") + ")";
			}
		}

		/// <summary>
		/// When the client is already connected, the login handler is called directly, because
		/// OnLoginComplete will not fire again. RestoreMessages then runs a second time below,
		/// which is harmless because it clears the box before replaying.
		/// </summary>
		protected internal override void OnShow()
		{
			if (!DesignMode)
			{
				InvariantFontConverter fontConverter = new InvariantFontConverter();
				if (!string.IsNullOrEmpty(MessagesFont))
				{
					Font loadedFont = fontConverter.ConvertFromString(MessagesFont) as Font;
					SetFont(loadedFont);
				}
			}
			base.OnShow();
			TORLAFENClient.Global.OnLoginComplete += torlafenClient_OnLoginComplete;

			if (UseMessageTemplates)
			{
				MessageTemplateFolders.Changed += OnMessageTemplatesChanged;
				OnMessageTemplatesChanged(this, EventArgs.Empty);
			}
			else
				toolStripSeparator1.Visible = managertoolStripMenuItem.Visible = false;
			if (TORLAFENClient.Global.CompleteConnected)
				torlafenClient_OnLoginComplete();
			Subscribe();
			RestoreMessages();
			ActiveControl = tbMessage;
			ChatMessagesStatus.UpdateSubscription(this, true);

		}

		/// <summary>
		/// Undoes the subscriptions made in OnShow, so a hidden panel no longer receives client
		/// events.
		/// </summary>
		protected internal override void OnHide()
		{
			TORLAFENClient.Global.OnLoginComplete -= torlafenClient_OnLoginComplete;
            if (UseMessageTemplates)
            {
                MessageTemplateFolders.Changed -= OnMessageTemplatesChanged;
            }
			Unsubscribe();
			base.OnHide();
			ChatMessagesStatus.UpdateSubscription(this, false);

		}

		/// <summary>
		/// Rebuilds the template menu. The loop runs backwards so that RemoveAt does not shift
		/// items not yet visited. For example, with 3 fixed items and 2 template items the count is
		/// 5, and i goes from 5 to 1, removing indexes 4 and 3. Templates of the first folder go to
		/// the top level, and its subfolders become submenus.
		/// </summary>
		private void OnMessageTemplatesChanged(object sender, EventArgs e)
		{
			if (templatesGroup == null)
			{
				templatesGroup = new ActionGroup();
				templatesGroup.Name = "actTemplate";
				templatesGroup.Text = "Message Templates";
				actionList.ActionGroups.Add(templatesGroup);
			}
			templatesGroup.Actions.Clear();
			for (int i = contextMenuStrip.Items.Count; i >= 1; i--)
			{
				ToolStripItem item = contextMenuStrip.Items[i - 1];
				if (item.Tag is MessageTemplate || item.Tag is MessageTemplateFolder)
					contextMenuStrip.Items.RemoveAt(i - 1);
			}
            // On any missing level, only the fixed menu items remain.
            if (Global.GlobalConfig.MessageTemplates == null)
                return;
            if (Global.GlobalConfig.MessageTemplates.Folders == null)
                return;
            if (Global.GlobalConfig.MessageTemplates.Folders.Count == 0)
                return;
			MessageTemplateFolder root = Global.GlobalConfig.MessageTemplates.Folders[0];
			if (root.Templates != null)
			foreach (MessageTemplate template in root.Templates)
				contextMenuStrip.Items.Add(CreateTemplateItem(template));
			PopulateTemplateMenu(contextMenuStrip.Items, root.Folders);
		}

		/// <summary>
		/// Recursive and depth-first: within each folder item, its subfolders are added before its
		/// own templates.
		/// </summary>
		private void PopulateTemplateMenu(ToolStripItemCollection menuItems, List<MessageTemplateFolder> folders)
		{
			if (folders == null)
				return;
			foreach (MessageTemplateFolder folder in folders)
			{
				ToolStripMenuItem folderItem = CreateFolderItem(folder);
				menuItems.Add(folderItem);
				PopulateTemplateMenu(folderItem.DropDownItems, folder.Folders);
				if (folder.Templates != null)
					foreach (MessageTemplate template in folder.Templates)
						folderItem.DropDownItems.Add(CreateTemplateItem(template));
			}
		}

		/// <summary>
		/// SetAction binds the item to the action by name, so each action gets a fresh GUID name to
		/// keep it unique. Images[0] is the image keyed "Document.png" in InitializeComponent.
		/// </summary>
		private ToolStripMenuItem CreateTemplateItem(MessageTemplate template)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(template.Title);
			item.Tag = template;
			Action actTemplate = new Action();
			actTemplate.AutoUsing = true;
			actTemplate.Name = Guid.NewGuid().ToString();
			actTemplate.Tag = template;
			actTemplate.Text = template.Title;
			actTemplate.Shortcut = template.Hotkey;
			actTemplate.Click += OnTemplateClicked;
			templatesGroup.Actions.Add(actTemplate);
			actionList.SetAction(item, actTemplate.Name);
			actTemplate.Image = imageList.Images[0];
			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return item;
		}

		private ToolStripMenuItem CreateFolderItem(MessageTemplateFolder folder)
		{
			// Images[1] is the image keyed "Folder.png".
			return new ToolStripMenuItem(folder.Caption) { Tag = folder ,Image=imageList.Images[1], DisplayStyle= ToolStripItemDisplayStyle.ImageAndText};
		}

		Hub Hub
		{
			get{return API.UI.Hub.Instance;}
		}

		private void Unsubscribe()
		{
			TORLAFENClient.Global.OnRelationsChanged -= TORLAFENClient_OnRelationsChanged;
			TORLAFENClient.Global.OnUserMessage -= TORLAFENClient_OnUserMessage;
			TORLAFENClient.Global.OnNewsMessage -= TORLAFENClient_OnNewsMessage;
			TORLAFENClient.Global.OnUserStatusChanged -= TORLAFENClient_OnUserStatusChanged;
		}

		private void Subscribe()
		{
			if (DesignMode)
				return;
			// Removing the handlers first means repeated calls never attach a handler twice.
			Unsubscribe();
			TORLAFENClient.Global.OnRelationsChanged += TORLAFENClient_OnRelationsChanged;
			TORLAFENClient.Global.OnUserMessage += TORLAFENClient_OnUserMessage;
			TORLAFENClient.Global.OnNewsMessage += TORLAFENClient_OnNewsMessage;
			TORLAFENClient.Global.OnUserStatusChanged += TORLAFENClient_OnUserStatusChanged;
		}

		/// <summary>
		/// All, Emergency and channels count as online while the client is connected. A user counts
		/// as online only while the user exists and reports Online. In design mode, Online is left
		/// unchanged but the header is still refreshed.
		/// </summary>
		void RefreshStatus()
		{
			if (!DesignMode)
				if (Receiver == ToAll || Receiver == ToEmergency || IsChannel)
					Online = TORLAFENClient.Global.CompleteConnected;
				else
					Online = User != null && User.Online;
			UpdateHeaderText();
		}

		API.User User
		{
			get
			{
				// Looked up by name on every access; RefreshStatus allows for a null result.
				return TORLAFENClient.Global.Users[Receiver];
			}
		}
		API.Channel Channel
		{
			get
			{
				return TORLAFENClient.Global.Channels[Receiver];
			}
		}

		public void AddMessage(object Source, string Message, bool To)
		{
			AddMessage(Source, Message, To, DateTime.Now);
		}
		/// <summary>
		/// The date is prefixed only for messages from before today. For example, an outgoing "hi"
		/// to bob sent yesterday at 14:05 shows "&lt;date&gt; 14:05 to bob" in bold, then ":hi" and
		/// a line break in the normal font.
		/// </summary>
		internal void AddMessage(object Source, string Message, bool To, DateTime timestamp)
		{
            tbMessages.AppendText(string.Format("{0}{1} {2}{3}",
                timestamp.Date < DateTime.Now.Date ? timestamp.Date.ToShortDateString() + " " : "",
                timestamp.ToShortTimeString(),
                To ? Resources.Localize("to ") : "",
                Source),
            false,
            SystemColors.WindowText,
            Tools.CreateNewFont(tbMessage.Font, FontStyle.Bold),
            "\u200B"); // this is a marker
            tbMessages.AppendText(":" + Message + "\n", true, SystemColors.WindowText, tbMessage.Font, null);
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// Blank or whitespace-only text, an offline receiver or a lost connection all disable
			// sending.
			btnSubmit.Enabled = Online && tbMessage.Text.Trim().Length > 0 && TORLAFENClient.Global.CompleteConnected;
		}

		void TORLAFENClient_OnUserStatusChanged(API.User user)
		{
			if (user.Name == Receiver)
			{
				RefreshStatus();
			}
		}

		/// <summary>
		/// Derived classes can override this to widen or narrow which users and channels this panel
		/// shows.
		/// </summary>
		protected virtual bool Filter(API.Bases.NamedObject namedObject, string message)
		{
			return namedObject.Name == Receiver;
		}

		private void TORLAFENClient_OnUserMessage(API.User User, string Message)
		{
            if (Filter(User, Message))
            {
                // When the panel is docked inside the main form, that form is flashed; otherwise
                // the panel's own parent form is flashed.
                if ((ParentForm is DockForm) && !((ParentForm as DockForm).Independent))
                    FlashWindow(UIGlobal.MainForm.Handle, true);
                else
                    FlashWindow(ParentForm.Handle, true);
                API.UI.Hub.PlaySound("Chat Message");
                AddMessage(User, Message, false);
            }
		}

		private void TORLAFENClient_OnNewsMessage(string Channel, string Message)
		{
			// News from channels the client does not know is dropped.
			API.Channel channel = TORLAFENClient.Global.Channels[Channel];
            if (channel != null && Filter(channel, Message))
			{
                if ((ParentForm is DockForm) && !((ParentForm as DockForm).Independent))
                    FlashWindow(UIGlobal.MainForm.Handle, true);
                else
                    FlashWindow(ParentForm.Handle, true);
                API.UI.Hub.PlaySound("Chat Message");
				AddMessage(Channel, Message, false);
			}
		}

		private void torlafenClient_OnLoginComplete()
		{
			RestoreMessages();
		}

		/// <summary>
		/// Replays the whole stored chat, then refreshes status, then replays the news. Outgoing
		/// chat (Incoming false) is shown with the "to" prefix. Stored timestamps are converted
		/// with ToLocalTime before display.
		/// </summary>
		void RestoreMessages()
		{
			tbMessages.Clear();
			foreach (API.ChatMessage item in TORLAFENClient.Global.Chat)
			{
				if (Filter(item.User, item.Message))
				{
					AddMessage(item.User, item.Message, !item.Incoming, item.Timestamp.ToLocalTime());
				}
			}
			RefreshStatus();
			foreach (API.NewsMessage item in TORLAFENClient.Global.News)
			{
				API.Channel channel = TORLAFENClient.Global.Channels[item.Channel];
				if (channel != null && Filter(channel, item.Message))
				{
					AddMessage(item.Channel, item.Message, false, item.Timestamp.ToLocalTime());
				}
			}
		}

		private void TORLAFENClient_OnRelationsChanged()
		{
			RefreshStatus();
		}

		/// <summary>
		/// "All" sends to every online user with a positive ID and logs the message once.
		/// "Emergency" sends the prefixed text to each user with ID -1 and logs it once per such
		/// user. Any other receiver goes to the user or channel by name.
		/// </summary>
		private void btnSubmit_Click(object sender, EventArgs e)
		{
			if (Receiver == ToAll)
			{
				foreach (API.User user in TORLAFENClient.Global.Users)
					if (user.ID > 0 && user.Online)
						TORLAFENClient.Global.SendMessage(user, tbMessage.Text);
                AddMessage(ToAll, tbMessage.Text, true);

			}
			else if (Receiver == ToEmergency)
			{
				foreach (API.User user in TORLAFENClient.Global.Users)
					if (user.ID == -1)
					{
						TORLAFENClient.Global.SendMessage(user, "broadcast ALERT: " + tbMessage.Text);
						AddMessage(ToEmergency, tbMessage.Text, true);
					}
			}
			else
				if (!IsChannel)
				{
					TORLAFENClient.Global.SendMessage(User, tbMessage.Text);
					AddMessage(User, tbMessage.Text, true);
				}
				else
				{
					TORLAFENClient.Global.SendNewsMessage(Channel, tbMessage.Text);
					AddMessage(Channel, tbMessage.Text, true);
				}
			// The trimmed text moves to the top of the combo history, with any earlier copy
			// removed. Blank text is not recorded.
			string text = tbMessage.Text.Trim();
			if (text != string.Empty)
			{
				tbMessage.SelectedIndex = -1;
				tbMessage.Items.Remove(text);
				tbMessage.Items.Insert(0, text);
			}
			tbMessage.Text = "";
			tbMessage.Focus();
		}

		private void tbMessage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Because of the Enabled check, pressing Enter does nothing when sending is not
			// allowed.
			if (btnSubmit.Enabled && e.KeyChar == '\r')
			{
				btnSubmit.PerformClick();
			}
		}

		bool selectingMessage;

		private void tbMessage_Enter(object sender, EventArgs e)
		{
			// Mono raises Enter again from Select while the box is not focused yet; once is enough.
			if (selectingMessage)
				return;
			selectingMessage = true;
			try
			{
				tbMessage.Select();
			}
			finally
			{
				// Reset in finally so that an exception in Select cannot leave the guard set and
				// block later Enter events.
				selectingMessage = false;
			}
		}

		/// <summary>
		/// Every run tagged with the marker is found and set back to the bold variant of the new
		/// font. BeginUpdate and EndUpdate wrap the reselection, and afterwards the caret moves to
		/// the end and the view scrolls down.
		/// </summary>
		private void SetFont(Font newFont)
		{
			tbMessage.Font = newFont;
			tbMessages.Font = newFont;
			Font boldFont = Tools.CreateNewFont(newFont, FontStyle.Bold);
			try
			{
				tbMessages.BeginUpdate();
				foreach (TORLAFEN.UI.Controls.TextPosition item in tbMessages.GetMarkedPositions("\u200B"))
				{
					tbMessages.Select(item.StartIndex, item.Length);
					tbMessages.SelectionFont = boldFont;
				}
			}
			finally
			{
				tbMessages.EndUpdate();
			}
			tbMessages.Select(tbMessages.Text.Length, 0);
            tbMessages.DoScrollToEnd();
		}

		private void actFont_Click(object sender, EventArgs e)
		{
			fontDialog.Font = tbMessage.Font;
			if (fontDialog.ShowDialog(null) == DialogResult.OK)
			{
				InvariantFontConverter fontConverter = new InvariantFontConverter();
				// The string form is kept in MessagesFont so it is serialized and reapplied by the
				// next OnShow.
				this.MessagesFont = fontConverter.ConvertToString(fontDialog.Font);
				SetFont(fontDialog.Font.Clone() as Font);
			}
		}


		private void actTemplatesManager_Click(object sender, EventArgs e)
		{
			TORLAFEN.API.UI.Dialogs.MessageTemplatesManager man = new MessageTemplatesManager();
			man.ShowDialog();
		}
		/// <summary>
		/// Replaces, rather than appends to, any text already typed.
		/// </summary>
		private void OnTemplateClicked(object sender, EventArgs e)
		{
			MessageTemplate template = (sender as Action).Tag as MessageTemplate;
			tbMessage.Text = template.Body;
		}

		private void SingleChatPanel_Load(object sender, EventArgs e)
		{
			ActiveControl = tbMessage;
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlNewMessage;
		private System.Windows.Forms.Button btnSubmit;
		protected System.Windows.Forms.ComboBox tbMessage;
		private TORLAFEN.UI.Actions.ActionGroup agSetup;
		private TORLAFEN.UI.Actions.Action actFont;
		private TORLAFEN.UI.FontDialogEx fontDialog;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem managertoolStripMenuItem;
		private TORLAFEN.UI.Actions.Action actTemplatesManager;
		private TORLAFEN.UI.Controls.ScrollableRichTextBox tbMessages;

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container and with it the components registered in it, such as
			// the context menu.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleChatPanel));
			this.pnlNewMessage = new System.Windows.Forms.Panel();
			this.tbMessage = new System.Windows.Forms.ComboBox();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.managertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.agSetup = new TORLAFEN.UI.Actions.ActionGroup();
			this.actFont = new TORLAFEN.UI.Actions.Action();
			this.actTemplatesManager = new TORLAFEN.UI.Actions.Action();
			this.fontDialog = new TORLAFEN.UI.FontDialogEx();
			this.tbMessages = new TORLAFEN.UI.Controls.ScrollableRichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.pnlNewMessage.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.agSetup);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "Document.png");
			this.imageList.Images.SetKeyName(1, "Folder.png");
			// 
			// pnlNewMessage
			// 
			resources.ApplyResources(this.pnlNewMessage, "pnlNewMessage");
			this.pnlNewMessage.Controls.Add(this.tbMessage);
			this.pnlNewMessage.Controls.Add(this.btnSubmit);
			this.pnlNewMessage.Name = "pnlNewMessage";
			// 
			// tbMessage
			// 
			resources.ApplyResources(this.tbMessage, "tbMessage");
			this.tbMessage.ContextMenuStrip = this.contextMenuStrip;
			this.tbMessage.FormattingEnabled = true;
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.Enter += new System.EventHandler(this.tbMessage_Enter);
			this.tbMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMessage_KeyPress);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fToolStripMenuItem,
				this.toolStripSeparator1,
				this.managertoolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// fToolStripMenuItem
			// 
			this.actionList.SetAction(this.fToolStripMenuItem, "actFont");
			resources.ApplyResources(this.fToolStripMenuItem, "fToolStripMenuItem");
			this.fToolStripMenuItem.Name = "fToolStripMenuItem";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// managertoolStripMenuItem
			// 
			this.actionList.SetAction(this.managertoolStripMenuItem, "actTemplatesManager");
			this.managertoolStripMenuItem.Name = "managertoolStripMenuItem";
			resources.ApplyResources(this.managertoolStripMenuItem, "managertoolStripMenuItem");
			// 
			// btnSubmit
			// 
			this.btnSubmit.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.btnSubmit, "btnSubmit");
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.UseVisualStyleBackColor = true;
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// agSetup
			// 
			this.agSetup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
				this.actFont,
				this.actTemplatesManager});
			this.agSetup.Name = "agSetup";
			resources.ApplyResources(this.agSetup, "agSetup");
			// 
			// actFont
			// 
			this.actFont.Image = Properties.Resources.FontDialogHS;
			this.actFont.Name = "actFont";
			resources.ApplyResources(this.actFont, "actFont");
			this.actFont.Click += new System.EventHandler(this.actFont_Click);
			// 
			// actTemplatesManager
			// 
			this.actTemplatesManager.IntroductionDate = new System.DateTime(2008, 1, 29, 10, 45, 22, 250);
			this.actTemplatesManager.Name = "actTemplatesManager";
			resources.ApplyResources(this.actTemplatesManager, "actTemplatesManager");
			this.actTemplatesManager.Click += new System.EventHandler(this.actTemplatesManager_Click);
			// 
			// tbMessages
			// 
			this.tbMessages.BackColor = System.Drawing.SystemColors.Window;
			this.tbMessages.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessages, "tbMessages");
			this.tbMessages.Name = "tbMessages";
			this.tbMessages.ReadOnly = true;
			// 
			// SingleChatPanel
			// 
			resources.ApplyResources(this, "$this");
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.tbMessages);
			this.Controls.Add(this.pnlNewMessage);
			this.MinimumSize = new System.Drawing.Size(250, 100);
			this.Name = "SingleChatPanel";
			this.Load += new System.EventHandler(this.SingleChatPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.pnlNewMessage.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
	

}
