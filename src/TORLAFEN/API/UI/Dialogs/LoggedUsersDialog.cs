/*
 * Lists the sessions in TORLAFENClient.Global.LoggedUserClients, lets the user disconnect the
 * selected ones, and stores whether the list is shown at startup. ShowLoggedUsers runs the dialog
 * modally. After a failed login it hides Disconnect and the startup checkbox, shows the force
 * label and moves OK into Disconnect's place. OnLoad subscribes to the global client-list and
 * disconnect events, and OnClosed unsubscribes from them. Every list change rebuilds the rows
 * through Reload, and UpdateButtons keeps Disconnect enabled only while a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class LoggedUsersDialog : TORLAFEN.UI.DialogBase
	{
		public LoggedUsersDialog()
		{
			InitializeComponent();
		}

		public static void ShowLoggedUsers(bool failedLogin)
		{
			using (var form = new LoggedUsersDialog())
			{
				if (failedLogin)
				{
					form.btDisconnect.Visible = false;
					form.labelForce.Visible = true;
					// OK takes the hidden Disconnect button's position so the button row has no
					// gap.
					form.btOk.Location = form.btDisconnect.Location;
					form.chbShowOnStart.Visible = false;
				}

				form.ShowDialog();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			chbShowOnStart.Checked = Global.GlobalConfig.ShowLoggedSessionsOnStartup;
			// These handlers are removed in OnClosed; if they stayed attached, the global events
			// would keep calling into a closed form.
			TORLAFENClient.Global.OnLoggedUserClientsChanged += Global_OnLoggedUserClientsChanged;
			TORLAFENClient.Global.OnDisconnected += Global_OnDisconnected;
			Reload();
		}

		void Global_OnDisconnected(bool unexpected)
		{
			if (listView == null)
			{
				return;
			}
			
			listView.List?.Clear();
			UpdateButtons();
		}

		protected override void OnClosed(EventArgs e)
		{
			TORLAFENClient.Global.OnLoggedUserClientsChanged -= Global_OnLoggedUserClientsChanged;
			TORLAFENClient.Global.OnDisconnected -= Global_OnDisconnected;
		}

		private void Reload()
		{
			listView.List.Clear();
			foreach (LoggedUserClient loggedUser in TORLAFENClient.Global.LoggedUserClients)
				listView.List.Add(loggedUser);
			
			UpdateButtons();
		}

		void Global_OnLoggedUserClientsChanged(LoggedUserClientList loggedUserClientList)
		{
			// The global event can still arrive after the form has been disposed, so Reload is
			// skipped rather than touching disposed controls.
			if (IsDisposed || Disposing)
				return;

			Reload();
		}

		private void btDisconnect_Click(object sender, EventArgs e)
		{
			foreach (LoggedUserClient client in listView.SelectedObjects)
			{
				// The rows are not removed here; the list only changes when the global change
				// event later triggers Reload.
				TORLAFENClient.Global.DisconnectClient(client);
			}
		}

		private void chbShowOnStart_CheckedChanged(object sender, EventArgs e)
		{
			Global.GlobalConfig.ShowLoggedSessionsOnStartup = chbShowOnStart.Checked;
		}

		private void listView_OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			var selectedClients = listView.SelectedObjects;

			// Both a null selection and an empty selection disable Disconnect.
			btDisconnect.Enabled = selectedClients != null && (selectedClients.Count > 0);
		}
	}
}
