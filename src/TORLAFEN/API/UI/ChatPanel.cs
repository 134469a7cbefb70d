/*
 * Implements a chat and notifications panel: a read-only rich-text log, a list of destinations and
 * a combo box for composing messages. OnShow applies the saved font, wires login and template
 * events, then calls Subscribe, which listens either to channel news or to user messages, status
 * and relation changes, depending on IsNews. RestoreMessages clears the log, replays the client's
 * stored history through AddMessage and rebuilds the destination list with RefreshDests. Live
 * events and sends from btnSubmit_Click append to the same log. OnHide removes these subscriptions
 * again. ResearchPanel is the same panel with IsNews switched on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using System.Media;
using System.Runtime.InteropServices;
using TORLAFEN.UI.Controls;
using SplitContainer = System.Windows.Forms.SplitContainer;


namespace TORLAFEN.API.UI
{
	/// <summary>
	/// One panel type serves both modes. IsNews decides which client events feed the log, what the
	/// destination list holds and whether the compose area is shown.
	/// </summary>
	[BusinessPanel("Chat", SuperCategory = "Communications",MultipleMode=TORLAFEN.UI.Layout.MultipleMode.MultipleMainInstances)]
	public class ChatPanel : BasePanel
	{
		protected const string SystemChannel = "SYSTEM";
		/// <summary>
		/// A zero-width space passed as a marker with each bold timestamp header. SetFont looks
		/// headers up by it to re-bold them, and copying strips it out of the selected text.
		/// </summary>
		internal const string TimeStampMarker = "\u200B";
		/// <summary>
		/// Font saved as a string by InvariantFontConverter. When null or empty, OnShow keeps the
		/// designer font.
		/// </summary>
		[XmlSerializable]
		public string MessagesFont = null;
		/// <summary>
		/// Read in both OnShow and OnHide to decide whether template events are wired and the
		/// template menu entries shown.
		/// </summary>
		public static bool UseMessageTemplates = false;
		/// <summary>
		/// Channel names listed here are dropped from live news, from restored news and from the
		/// destination list.
		/// </summary>
		readonly string[] DisabledChannels = new string[] { "Dow Jones Headlines" };
		/// <summary>
		/// Copied into tbMessages only in the constructor, so changing it affects panels created
		/// afterwards.
		/// </summary>
		public static bool DetectUrls = true;
		/// <summary>
		/// Created on the first template rebuild and reused after that; only its actions are
		/// replaced.
		/// </summary>
		TORLAFEN.UI.Actions.ActionGroup templatesGroup;

		private System.ComponentModel.IContainer components;
		private Panel pnlNewMessage;
		private Button btnSubmit;
		protected ComboBox tbMessage;
		private SplitContainer splitContainer;
		private ListBox lbDest;
		private ScrollableRichTextBox tbMessages;
		private TORLAFEN.UI.Actions.ActionGroup agSetup;
		private TORLAFEN.UI.Actions.Action actFont;
		private FontDialogEx fontDialog;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem fToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem managertoolStripMenuItem;
		private TORLAFEN.UI.Actions.Action actTemplatesManager;
		private ToolStripMenuItem copyToClipboardToolStripMenuItem;
		private TORLAFEN.UI.Actions.Action actCopyToClipboard;
		private Label dummyLabel;

		
		#region interaction
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

		/// <summary>
		/// Description for the LinkClicked event.
		/// </summary>
		static public event LinkClickedEventHandler LinkClicked;

		#endregion

		#region ctor
		public ChatPanel()
		{
			InitializeComponent();
			// Takes the static setting at construction time.
			tbMessages.DetectUrls = DetectUrls;
		}

		public override bool HideOnClose { get { return true; } }
		#endregion ctor


		#region BasePanel implementation
		protected internal override void OnShow()
		{
			if (!DesignMode && !string.IsNullOrEmpty(MessagesFont))
			{
				InvariantFontConverter ic = new InvariantFontConverter();
				Font f = ic.ConvertFromString(MessagesFont) as Font;
				SetFont(f);
				// Writes the font back through the converter so the saved string has the
				// converter's own format.
				MessagesFont = ic.ConvertToString(f);
			}
			base.OnShow();

			TORLAFENClient.Global.OnLoginComplete +=new OnLoginCompleteEvent(torlafenClient_OnLoginComplete);

			if (UseMessageTemplates)
			{
				MessageTemplateFolders.Changed += new EventHandler(OnMessageTemplatesChanged);
				// Called once by hand so the template menu exists before any Changed event
				// arrives.
				OnMessageTemplatesChanged(this, EventArgs.Empty);

				MessageTemplateFolders.Selected +=new EventHandler<MessageTemplateSelectedEventArgs>(OnTemplateSelected);
			}
			else
			{
				// With templates off, the manager entry and its separator are hidden, leaving font
				// and copy visible.
				toolStripSeparator1.Visible = managertoolStripMenuItem.Visible = false;
			}

			// Subscribe runs before RestoreMessages so that messages arriving after the history
			// replay still reach the log.
			Subscribe();
			RestoreMessages();
			ChatMessagesStatus.UpdateSubscription(this, true);
		}

		void OnTemplateSelected(object sender, MessageTemplateSelectedEventArgs e)
		{
			tbMessage.Text = e.Template.Body;
			this.ActiveControl = tbMessage;
		}

		protected internal override void OnHide()
		{
			// A new delegate with the same target and method removes the handler added in OnShow.
			TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(torlafenClient_OnLoginComplete);

			if (UseMessageTemplates)
			{
				MessageTemplateFolders.Changed -= new EventHandler(OnMessageTemplatesChanged);
				MessageTemplateFolders.Selected -= new EventHandler<MessageTemplateSelectedEventArgs>(OnTemplateSelected);
			}

			Unsubscribe();
			base.OnHide();
			ChatMessagesStatus.UpdateSubscription(this, false);
		}

		void OnMessageTemplatesChanged(object sender, EventArgs e)
		{
			if (templatesGroup == null)
			{
				templatesGroup = new TORLAFEN.UI.Actions.ActionGroup();
				templatesGroup.Name = "actTemplate";
				templatesGroup.Text = "Message Templates";
				actionList.ActionGroups.Add(templatesGroup);
			}

			// Clearing first keeps actions from earlier rebuilds from piling up in the group.
			templatesGroup.Actions.Clear();

			// The loop walks backwards so RemoveAt never shifts an item it has not yet checked.
			// For example, with 6 items it checks indexes 5 down to 0. Only items tagged with a
			// template or folder are removed, so the four designer entries stay.
			for (int i = contextMenuStrip.Items.Count; i >= 1; i--)
			{
				ToolStripItem item = contextMenuStrip.Items[i-1];
				if ((item.Tag is MessageTemplate) || (item.Tag is MessageTemplateFolder))
				{
					contextMenuStrip.Items.RemoveAt(i-1);
				}
			}
			// These checks run after clearing, so a missing or empty template config leaves just
			// the fixed entries.
			if (Global.GlobalConfig.MessageTemplates == null) return;
			if (Global.GlobalConfig.MessageTemplates.Folders == null) return;
			if (Global.GlobalConfig.MessageTemplates.Folders.Count == 0) return;
			// The first folder acts as the root. Its templates go straight into the context menu
			// and its subfolders become submenus.
			MessageTemplateFolder root = Global.GlobalConfig.MessageTemplates.Folders[0];
			if (root.Templates != null)
			{
				foreach (MessageTemplate template in root.Templates)
					contextMenuStrip.Items.Add(CreateTemplateItem(template));
			}

			PopulateTemplateMenu(contextMenuStrip.Items, root.Folders);
		}

		/// <summary>
		/// Recursive. In each submenu, subfolders are added before that folder's own templates.
		/// </summary>
		void PopulateTemplateMenu(ToolStripItemCollection menuItems, List<MessageTemplateFolder> folders)
		{
			if (folders == null) return;
			foreach (MessageTemplateFolder f in folders)
			{
				ToolStripMenuItem foldertool = CreateFolderItem(f);
				menuItems.Add(foldertool);
				PopulateTemplateMenu(foldertool.DropDownItems, f.Folders);
				if (f.Templates != null)
				{
					foreach (MessageTemplate template in f.Templates)
						foldertool.DropDownItems.Add(CreateTemplateItem(template));
				}
			}
		}

		/// <summary>
		/// Each template gets a fresh action with a Guid name, bound to its menu item through
		/// actionList, so the template's hotkey works as that action's shortcut. A click goes to
		/// OnTemplateClicked.
		/// </summary>
		ToolStripMenuItem CreateTemplateItem(MessageTemplate template)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(template.Title);
			item.Tag = template;

			TORLAFEN.UI.Actions.Action act = new TORLAFEN.UI.Actions.Action();
			act.AutoUsing = true;
			act.Name = Guid.NewGuid().ToString();
			act.Tag = template;
			act.Text = template.Title;
			act.Shortcut = template.Hotkey;
			act.Click += new EventHandler(OnTemplateClicked);
			templatesGroup.Actions.Add(act);

			actionList.SetAction(item, act.Name);
			SetImage(item, 0);
			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return item;
		}

		ToolStripMenuItem CreateFolderItem(MessageTemplateFolder folder)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(folder.Caption);
			item.Tag = folder;
			SetImage(item, 1);
			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return item;
		}

		static void SetImage(ToolStripItem menuItem, int index)
		{
			// Index 1 selects the folder image; any other value gives the document image.
			menuItem.Image = index == 1 ? Properties.Resources.Folder : Properties.Resources.Document;
		}
		#endregion

		/// <summary>
		/// When false, double-clicking or pressing Enter on a destination opens no popup.
		/// </summary>
		[XmlSerializable]
		public bool UseIndividualWindows = true;

		/// <summary>
		/// The All and Emergency entries are plain strings in lbDest. Later code recognises them by
		/// comparing the selected item's ToString() with these values.
		/// </summary>
		protected readonly string ToAll = TORLAFEN.UI.Resources.Localize("All");
		protected readonly string ToEmergency = TORLAFEN.UI.Resources.Localize("Emergency");

		private bool _IsNews = false;
		private bool _ReadOnly;
		private bool _Supervisor = false;

		[XmlSerializable]
		public bool IsNews
		{
			get { return _IsNews; }
			// Setting IsNews also sets ReadOnly, so news panels lose the compose area and
			// destination list in actionList_Update. They resubscribe at once only when ShowStatus
			// is true; otherwise the next OnShow subscribes.
			set
			{
				_IsNews = value;
				ReadOnly = value;
				if (ShowStatus)
					Subscribe();
				if (_IsNews)
					HeaderText = TORLAFEN.UI.Resources.Localize("Notifications");
				else
					HeaderText = TORLAFEN.UI.Resources.Localize("Chat");
			}
		}

		public bool ReadOnly
		{
			get { return _ReadOnly; }
			set
			{
				_ReadOnly = value;
			}
		}

		public bool Supervisor
		{
			get { return _Supervisor; }
			set
			{
				_Supervisor = value;
				// Rebuilds the list at once, because supervisors see extra destinations.
				RefreshDests();
			}
		}

		Hub Hub { get { return TORLAFEN.API.UI.Hub.Instance; } }

		void Unsubscribe()
		{
			TORLAFEN.API.TORLAFENClient.Global.OnNewsMessage -= new OnNewsMessageEvent(TORLAFENClient_OnNewsMessage);
			TORLAFEN.API.TORLAFENClient.Global.OnRelationsChanged -= new OnConfigChangedEvent(TORLAFENClient_OnRelationsChanged);
			TORLAFEN.API.TORLAFENClient.Global.OnUserMessage -= new OnUserMessageEvent(TORLAFENClient_OnUserMessage);
			TORLAFEN.API.TORLAFENClient.Global.OnUserStatusChanged -= new OnUserStatusChangedEvent(TORLAFENClient_OnUserStatusChanged);
		}

		/// <summary>
		/// Unsubscribe runs first, so calling this from both the IsNews setter and OnShow does not
		/// attach handlers twice.
		/// </summary>
		void Subscribe()
		{
			if (DesignMode)
				return;

			Unsubscribe();

			if (IsNews)
			{
				TORLAFEN.API.TORLAFENClient.Global.OnNewsMessage += new OnNewsMessageEvent(TORLAFENClient_OnNewsMessage);
			}
			else
			{
				TORLAFEN.API.TORLAFENClient.Global.OnRelationsChanged += new OnConfigChangedEvent(TORLAFENClient_OnRelationsChanged);
				TORLAFEN.API.TORLAFENClient.Global.OnUserMessage += new OnUserMessageEvent(TORLAFENClient_OnUserMessage);
				TORLAFEN.API.TORLAFENClient.Global.OnUserStatusChanged += new OnUserStatusChangedEvent(TORLAFENClient_OnUserStatusChanged);
			}
		}


		private void RefreshDests()
		{
			if (DesignMode)
				return;

			// The previous selection is kept and put back after the rebuild, so a status change
			// does not lose the chosen destination while it is still listed.
			object prev=lbDest.SelectedItem;
			lbDest.Items.Clear();

			if (IsNews)
			{
				foreach (TORLAFEN.API.Channel Channel in TORLAFEN.API.TORLAFENClient.Global.Channels)
					if ((FilterChannel(Channel)) && (Array.IndexOf(DisabledChannels,Channel.Name)==-1))
						lbDest.Items.Add(Channel);
			}
			else
			{
				// Broadcast entries appear only for supervisors on a fully connected client.
				// Emergency is added only when a user with key -1 exists.
				if (Supervisor && TORLAFENClient.Global.CompleteConnected)
				{
					lbDest.Items.Add(ToAll);
					if (IsLoggedAsAdmin)
						lbDest.Items.Add(ToEmergency);
				}

				// Online users are always listed. Offline users are listed only for supervisors,
				// only with a negative ID and only when FilterUser accepts them.
				foreach (TORLAFEN.API.User User in TORLAFEN.API.TORLAFENClient.Global.Users)
					if (User.Online || (Supervisor && User.ID < 0 && FilterUser(User)))
                        lbDest.Items.Add(User);
			}

			lbDest.SelectedItem = prev;
		}

		protected virtual bool FilterChannel(TORLAFEN.API.Channel channel)
		{
			return true;
		}

		protected virtual bool FilterUser(TORLAFEN.API.User user)
		{
			return true;
		}

		public void AddMessage(object Source, string Message, bool To)
		{
			AddMessage(Source, Message, To, DateTime.Now);
		}

		internal void AddMessage(object Source, string Message, bool To, DateTime timestamp)
		{
			AddMessage(Source, Message, To, IsNews, timestamp);
		}

		internal void AddMessage(object Source, string Message, bool To, bool newsflag, DateTime timestamp)
		{
			// Builds the bold header. A message from today at 14:05 sent to user U gives "14:05 to
			// U"; an older one gets its short date and a space in front. News headers are blue.
			tbMessages.AppendText(string.Format("{0}{1} {2}{3}",
				timestamp.Date < DateTime.Now.Date ? timestamp.Date.ToShortDateString()+" " : "", timestamp.ToShortTimeString(),
				To ? TORLAFEN.UI.Resources.Localize("to ") : "", Source),
				false, newsflag ? Color.Blue : SystemColors.WindowText, TORLAFEN.UI.Tools.CreateNewFont(tbMessage.Font, FontStyle.Bold), TimeStampMarker);

			// News bodies start on a new line indented by two spaces. Chat bodies follow the
			// header after a colon on the same line.
			tbMessages.AppendText((newsflag ? "\n  " : ":") + Message + "\n", true, SystemColors.WindowText, tbMessage.Font, null);
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// Submit is enabled only with a destination selected, non-blank text and a fully
			// connected client. The Enter key in tbMessage uses the same check.
			btnSubmit.Enabled = lbDest.SelectedIndex >= 0 && tbMessage.Text.Trim().Length > 0 && TORLAFEN.API.TORLAFENClient.Global.CompleteConnected;
			pnlNewMessage.Visible = lbDest.Visible = !ReadOnly;
			splitContainer.Panel2Collapsed = ReadOnly;
		}

		void TORLAFENClient_OnUserStatusChanged(TORLAFEN.API.User Status)
		{
			RefreshDests();
		}

		void TORLAFENClient_OnNewsMessage(string Channel, string Message)
		{
			// Disabled channels are dropped before the panel is marked Hot or a sound is played.
			if (Array.IndexOf(DisabledChannels, Channel) != -1) return;
			Hot = true;
			TORLAFEN.API.UI.Hub.PlaySound("Channel " + Channel);
			AddMessage(Channel, Message, false);
		}

		/// <summary>
		/// Override hook: returning false drops an incoming user message without a sound or a log
		/// entry.
		/// </summary>
		protected virtual bool Filter(TORLAFEN.API.User User, string Message)
		{
			return true;
		}

		void TORLAFENClient_OnUserMessage(TORLAFEN.API.User User, string Message)
		{
			if (Filter(User, Message))
			{
				Hot = true;
				TORLAFEN.API.UI.Hub.PlaySound("Chat Message");
				AddMessage(User, Message, false);
			}
		}

		void torlafenClient_OnLoginComplete()
		{
			// The log is rebuilt after each login, because RestoreMessages clears it first.
			RestoreMessages();
		}

		private void RestoreMessages()
		{
			tbMessages.Clear();

			if (IsNews)
			{
				foreach (TORLAFEN.API.NewsMessage message in TORLAFEN.API.TORLAFENClient.Global.News)
					if (Array.IndexOf(DisabledChannels, message.Channel) != -1) { continue; }
					else { AddMessage(message.Channel, message.Message, false, message.Timestamp.ToLocalTime()); }
			}
			else
			{
				foreach (TORLAFEN.API.ChatMessage message in TORLAFEN.API.TORLAFENClient.Global.Chat)
					AddMessage(message.User, message.Message, !message.Incoming, message.Timestamp.ToLocalTime());
			}

			RefreshDests();
		}

		/// <summary>
		/// Admin status is taken from whether the user list has key -1, the same ID Emergency
		/// messages are sent to.
		/// </summary>
		protected bool IsLoggedAsAdmin { get { return TORLAFENClient.Global.Users.Keys.Contains(-1); } }

		void TORLAFENClient_OnRelationsChanged()
		{
			RefreshDests();
		}

		#region common
		private void btnSubmit_Click(object sender, EventArgs e)
		{
			if (IsNews)
			{
				TORLAFEN.API.Channel Channel = (TORLAFEN.API.Channel)lbDest.SelectedItem;
				TORLAFENClient.Global.SendNewsMessage(Channel, tbMessage.Text);
				AddMessage(Channel, tbMessage.Text, true);
			}
			else
			{
				if (lbDest.SelectedItem == null)
					return;

				// Returning false from the hook cancels the send and leaves the typed text in the
				// box.
				if (!OnMessageSubmitting(lbDest.SelectedItem.ToString())) return;

				if (lbDest.SelectedItem.ToString() == ToAll)
				{
					// Broadcast goes to each online user with a positive ID, one send per user,
					// but only one log line is written.
					foreach (TORLAFEN.API.User User in TORLAFENClient.Global.Users)
						if (User.ID > 0 && User.Online)
							TORLAFENClient.Global.SendMessage(User, tbMessage.Text);
					AddMessage(ToAll, tbMessage.Text, true);
				}
				else
					if (lbDest.SelectedItem.ToString() == ToEmergency)
					{
						// Each user with ID -1 gets the text with an alert prefix, and one log
						// line is written per match.
						foreach (TORLAFEN.API.User User in TORLAFENClient.Global.Users)
							if (User.ID == -1)
							{
								TORLAFENClient.Global.SendMessage(User, "broadcast ALERT: " + tbMessage.Text);
								AddMessage(ToEmergency, tbMessage.Text, true);
							}
					}
					else
					{
						TORLAFEN.API.User User = (TORLAFEN.API.User)lbDest.SelectedItem;
						TORLAFENClient.Global.SendMessage(User, tbMessage.Text);
						AddMessage(User, tbMessage.Text, true);
					}
			}

			// The trimmed text moves to the top of the dropdown history; any earlier copy is
			// removed first, so the most recent message comes first.
			string str = tbMessage.Text.Trim();
			if (str != string.Empty)
			{
				tbMessage.SelectedIndex = -1;
				tbMessage.Items.Remove(str);
				tbMessage.Items.Insert(0, str);
			}

			tbMessage.Text = "";
			tbMessage.Focus();
		}

		/// <summary>
		/// Override hook called with the destination's display text before a chat message is sent.
		/// </summary>
		protected virtual bool OnMessageSubmitting(string dest)
		{
			return true;
		}

		private void ShowChatPopup()
		{
			if (!UseIndividualWindows) return;
			if (lbDest.SelectedItem == null) return;
			string arg;
			// All and Emergency are passed as their display strings; any other destination is
			// passed by its Name.
			if (lbDest.SelectedItem.ToString() == ToAll)
				arg = ToAll;
			else
				if (lbDest.SelectedItem.ToString() == ToEmergency)
					arg = ToEmergency;
				else
					arg = ((TORLAFEN.API.Bases.NamedObject)lbDest.SelectedItem).Name;

			SingleChatPanel np = CreatePanel(arg, IsNews);
			if (np != null)
			{
				if (!ViewManager.IsOnScreen(np))
					ViewManager.Manager.CreateContainer(np).Popup();
				else
					ViewManager.Manager.Activate(np);
			}
		}

		/// <summary>
		/// Reuses an open SingleChatPanel with the same Receiver; otherwise creates a new one.
		/// </summary>
		private static SingleChatPanel CreatePanel(string receiver, bool isChannel)
		{
			foreach (var pnl in ViewManager.Manager.GetPanels<SingleChatPanel>())
				if (pnl.Receiver == receiver)
					return pnl;

			return new SingleChatPanel(receiver, isChannel);
		}

		public static ChatPanel ActivatePanel(bool isNews)
		{
			// News looks for an existing ResearchPanel, chat for a ChatPanel. If none is found, a
			// plain ChatPanel is created with IsNews set.
			ChatPanel cp = (ChatPanel)(isNews ? (IEnumerable<BasePanel>)ViewManager.Manager.GetPanels<ResearchPanel>() : ViewManager.Manager.GetPanels<ChatPanel>()).FirstOrNull();
			if (cp == null)
			{
				cp = new ChatPanel();
				cp.IsNews = isNews;
			}
			if (!ViewManager.IsOnScreen(cp))
				ViewManager.Manager.CreateContainer(cp).Popup();
			else
				ViewManager.Manager.Activate(cp);
			return cp;
		}
		#endregion

		private void tbMessage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter submits only while the submit button is enabled.
			if (btnSubmit.Enabled && e.KeyChar == '\r')
				btnSubmit.PerformClick();
		}

		/// <summary>
		/// True only while tbMessage_Enter is calling Select.
		/// </summary>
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
				selectingMessage = false;
			}
		}

		/// <summary>
		/// Setting tbMessages.Font restyles all of its text. So each header is found again by
		/// TimeStampMarker and made bold, inside BeginUpdate/EndUpdate. After that the caret moves
		/// to the end and the log scrolls down.
		/// </summary>
		private void SetFont(Font newFont)
		{ 
			tbMessage.Font = newFont;
			lbDest.Font = newFont;
			tbMessages.Font = newFont;
			Font bold=TORLAFEN.UI.Tools.CreateNewFont(newFont, FontStyle.Bold);
			try
			{
				tbMessages.BeginUpdate();
				foreach (TextPosition position in tbMessages.GetMarkedPositions(TimeStampMarker))
				{
					tbMessages.Select(position.StartIndex, position.Length);
					tbMessages.SelectionFont = bold;
				}
			}
			finally
			{
				tbMessages.EndUpdate();
			}
			tbMessages.Select(tbMessages.Text.Length, 0);
			tbMessages.DoScrollToEnd();
		}

		void actCopyToClipboard_Click(object sender, EventArgs e)
		{ 
			string str = "";
			// The source is chosen by focus: log selection first, then compose text, then the
			// selected destination.
			if (tbMessages.Focused)
			{
				// Markers are stripped and line breaks become CRLF before the text goes to the
				// clipboard.
				str = ScrollableRichTextBox.RemoveMarkers(tbMessages.SelectedText, new string[]{TimeStampMarker});
				if (str.Length > 0)
					str = str.Replace("\n", "\r\n");
			}
			else if (tbMessage.Focused)
                str = tbMessage.SelectedText;
			else if (lbDest.Focused && lbDest.SelectedItem != null)
				str = lbDest.SelectedItem.ToString();
			if (str.Length > 0)
			{
				DataObject dataObj = new DataObject();
				dataObj.SetData(DataFormats.StringFormat, str);
				try
				{
					// Clipboard exceptions are caught and ignored, so a failed copy just does
					// nothing.
					Clipboard.SetDataObject(dataObj, true);
				}
				catch
				{
				}
			}
		}

		void actFont_Click(object sender, EventArgs e)
		{
			fontDialog.Font = tbMessage.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				InvariantFontConverter ic = new InvariantFontConverter();
				// The saved string is what OnShow restores. A clone is applied so the panel does
				// not share the dialog's Font instance.
				MessagesFont = ic.ConvertToString(fontDialog.Font);

				SetFont(fontDialog.Font.Clone() as Font);
			}
		}

		void actTemplatesManager_Click(object sender, EventArgs e)
		{
			TORLAFEN.API.UI.Dialogs.MessageTemplatesManager frmTemplatesManager = new  TORLAFEN.API.UI.Dialogs.MessageTemplatesManager();
			frmTemplatesManager.ShowDialog();
		}

		void OnTemplateClicked(object sender, EventArgs e)
		{
			// Passes the template to MessageTemplateFolders.FireSelected. OnTemplateSelected is
			// the handler this panel registers on MessageTemplateFolders.Selected.
			MessageTemplateFolders.FireSelected((sender as TORLAFEN.UI.Actions.Action).Tag as MessageTemplate);
		}

		private void lbDest_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ShowChatPopup();
		}

		private void lbDest_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				ShowChatPopup();
		}

		private void tbMessages_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// The event is static, so one subscriber receives link clicks from every panel, with
			// the panel as sender.
			if (LinkClicked != null)
				LinkClicked(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. actionList is inherited; the three designer actions are bound to the
		/// context menu items by name. Localized text and layout come from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatPanel));
			this.pnlNewMessage = new Panel();
			this.dummyLabel = new Label();
			this.tbMessage = new ComboBox();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.fToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.managertoolStripMenuItem = new ToolStripMenuItem();
			this.copyToClipboardToolStripMenuItem = new ToolStripMenuItem();
			this.btnSubmit = new Button();
			this.splitContainer = new SplitContainer();
			this.tbMessages = new ScrollableRichTextBox();
			this.lbDest = new ListBox();
			this.agSetup = new TORLAFEN.UI.Actions.ActionGroup();
			this.actFont = new TORLAFEN.UI.Actions.Action();
			this.actTemplatesManager = new TORLAFEN.UI.Actions.Action();
			this.actCopyToClipboard = new TORLAFEN.UI.Actions.Action();
			this.fontDialog = new FontDialogEx();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.pnlNewMessage.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.agSetup);
			this.actionList.Update += new EventHandler(this.actionList_Update);
			// 
			// pnlNewMessage
			// 
			resources.ApplyResources(this.pnlNewMessage, "pnlNewMessage");
			this.pnlNewMessage.Controls.Add(this.dummyLabel);
			this.pnlNewMessage.Controls.Add(this.tbMessage);
			this.pnlNewMessage.Controls.Add(this.btnSubmit);
			this.pnlNewMessage.Name = "pnlNewMessage";
			// 
			// dummyLabel
			// 
			resources.ApplyResources(this.dummyLabel, "dummyLabel");
			this.dummyLabel.Name = "dummyLabel";
			// 
			// tbMessage
			// 
			this.tbMessage.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessage, "tbMessage");
			this.tbMessage.FormattingEnabled = true;
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.Enter += new EventHandler(this.tbMessage_Enter);
			this.tbMessage.KeyPress += new KeyPressEventHandler(this.tbMessage_KeyPress);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.fToolStripMenuItem,
				this.toolStripSeparator1,
				this.managertoolStripMenuItem,
				this.copyToClipboardToolStripMenuItem});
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
			// copyToClipboardToolStripMenuItem
			// 
			this.actionList.SetAction(this.copyToClipboardToolStripMenuItem, "actCopyToClipboard");
			this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
			resources.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
			// 
			// btnSubmit
			// 
			this.btnSubmit.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.btnSubmit, "btnSubmit");
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.UseVisualStyleBackColor = true;
			this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.tbMessages);
			this.splitContainer.Panel2.Controls.Add(this.lbDest);
			// 
			// tbMessages
			// 
			this.tbMessages.BackColor = SystemColors.Window;
			this.tbMessages.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessages, "tbMessages");
			this.tbMessages.Name = "tbMessages";
			this.tbMessages.ReadOnly = true;
			this.tbMessages.LinkClicked += new LinkClickedEventHandler(this.tbMessages_LinkClicked);
			// 
			// lbDest
			// 
			resources.ApplyResources(this.lbDest, "lbDest");
			this.lbDest.FormattingEnabled = true;
			this.lbDest.Name = "lbDest";
			this.lbDest.KeyDown += new KeyEventHandler(this.lbDest_KeyDown);
			this.lbDest.MouseDoubleClick += new MouseEventHandler(this.lbDest_MouseDoubleClick);
			// 
			// agSetup
			// 
			this.agSetup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
				this.actFont,
				this.actTemplatesManager,
				this.actCopyToClipboard});
			this.agSetup.Name = "agSetup";
			resources.ApplyResources(this.agSetup, "agSetup");
			// 
			// actFont
			// 
			this.actFont.Image = Properties.Resources.FontDialogHS;
			this.actFont.Name = "actFont";
			resources.ApplyResources(this.actFont, "actFont");
			this.actFont.Click += new EventHandler(this.actFont_Click);
			// 
			// actTemplatesManager
			// 
			this.actTemplatesManager.IntroductionDate = new DateTime(2008, 1, 29, 10, 45, 22, 250);
			this.actTemplatesManager.Name = "actTemplatesManager";
			resources.ApplyResources(this.actTemplatesManager, "actTemplatesManager");
			this.actTemplatesManager.Click += new EventHandler(this.actTemplatesManager_Click);
			// 
			// actCopyToClipboard
			// 
			this.actCopyToClipboard.IntroductionDate = new DateTime(2008, 11, 28, 18, 55, 34, 315);
			this.actCopyToClipboard.IsLocal = true;
			this.actCopyToClipboard.Name = "actCopyToClipboard";
			this.actCopyToClipboard.Shortcut = Keys.Control | Keys.C;
			resources.ApplyResources(this.actCopyToClipboard, "actCopyToClipboard");
			this.actCopyToClipboard.Click += new EventHandler(this.actCopyToClipboard_Click);
			// 
			// ChatPanel
			// 
			resources.ApplyResources(this, "$this");
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.pnlNewMessage);
			this.MinimumSize = new Size(250, 50);
			this.Name = "ChatPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.pnlNewMessage.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}


	/// <summary>
	/// Registered as Notifications. Because the constructor sets IsNews, it listens only to channel
	/// news and has no compose area.
	/// </summary>
	[BusinessPanel("Notifications", SuperCategory = "Communications", MultipleMode = TORLAFEN.UI.Layout.MultipleMode.MultipleMainInstances)]
	public class ResearchPanel : ChatPanel
	{
		public ResearchPanel()
		{
			IsNews = true;
		}
	}
}
