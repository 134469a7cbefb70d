/*
 * Shows a modal, topmost window that posts the selected futures account number to a disclaimer
 * page. On close it ends the web session before letting the window go. The first close request is
 * cancelled and sends a second browser to a session-ending page. The shared DocumentCompleted
 * handler then finishes the close once a page loads. Two flags track this progress, and a
 * Destroying event from the main browser also queues a close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.Trader.Dialogs
{
	public class QuotesDisclaimerBrowser : Form
	{
		#region Fields

		/// <summary>
		/// Set once the session-end navigation has started, so later close requests are cancelled
		/// without navigating again.
		/// </summary>
		private bool _closingSession;
		/// <summary>
		/// OnClosing lets the window close only when this is true.
		/// </summary>
		private bool _sessionClosed;
		private System.ComponentModel.IContainer components = null;
		private ExtendedWebBrowser webBrowser;
		private Label lbInfo;
		private WebBrowser webBrowserForClosingSession;

		#endregion

		public QuotesDisclaimerBrowser()
		{
			InitializeComponent();
			Icon = TORLAFEN.UI.UIGlobal.Labeling.Icon;
			webBrowser.Destroying += delegate
				{
					// BeginInvoke queues Close on the message loop rather than closing inside the
					// Destroying event.
					BeginInvoke(new SimpleDelegate(Close));
				};
		}

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			// Null when no account is selected or it has no futures entry.
			var acct = Hub.Instance.SelectedAccount.Value != null &&
					   Hub.Instance.SelectedAccount.Value[AssetClass.FuturePair] != null
							   ? Hub.Instance.SelectedAccount.Value[AssetClass.FuturePair].Account
							   : null;

			if(acct == null)
			{
				ShowMessage("No account selected.", true);
				return;
			}

			ShowMessage("Loading disclaimer...");

			webBrowser.Navigate("https://www.broker-portal.example/myaccount/gateway_agreement.cfm",
								"_self",
								Encoding.UTF8.GetBytes("AcctNum=" + acct.Spec),
								"Content-Type: application/x-www-form-urlencoded" + Environment.NewLine);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if(_sessionClosed)
				return;

			// Cancels each close until a page load after the session request sets _sessionClosed.
			e.Cancel = true;

			if(_closingSession)
				return;

			_closingSession = true;

			ShowMessage("Closing session...");
			webBrowserForClosingSession.Navigate("https://www.broker-portal.example/myaccount/gateway_killsession.cfm");
		}

		#endregion

		#region Methods

		internal static void Execute()
		{
			using(var browser = new QuotesDisclaimerBrowser())
			{
				browser.ShowDialog();
			}
		}

		private void ShowMessage(string message)
		{
			ShowMessage(message, false);
		}

		private void ShowMessage(string message, bool error)
		{
			lbInfo.Text = message;
			lbInfo.Visible = true;
			lbInfo.ForeColor = error ? Color.Red : SystemColors.WindowText;
		}

		private void HideMessage()
		{
			lbInfo.Visible = false;
		}

		#endregion

		#region Events

		/// <summary>
		/// Both browsers use this handler, so any page completing after closing has begun closes
		/// the window.
		/// </summary>
		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			HideMessage();

			if(_closingSession)
			{
				_sessionClosed = true;
				Close();
			}
		}

		#endregion

		#region WinForms Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotesDisclaimerBrowser));
			this.webBrowser = new TORLAFEN.Trader.Dialogs.ExtendedWebBrowser();
			this.lbInfo = new System.Windows.Forms.Label();
			this.webBrowserForClosingSession = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
			// 
			// lbInfo
			// 
			resources.ApplyResources(this.lbInfo, "lbInfo");
			this.lbInfo.Name = "lbInfo";
			// 
			// webBrowserForClosingSession
			// 
			resources.ApplyResources(this.webBrowserForClosingSession, "webBrowserForClosingSession");
			this.webBrowserForClosingSession.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowserForClosingSession.Name = "webBrowserForClosingSession";
			this.webBrowserForClosingSession.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
			// 
			// QuotesDisclaimerBrowser
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lbInfo);
			this.Controls.Add(this.webBrowser);
			this.Controls.Add(this.webBrowserForClosingSession);
			this.Name = "QuotesDisclaimerBrowser";
			this.TopMost = true;
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
