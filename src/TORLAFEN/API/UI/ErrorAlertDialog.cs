/*
 * Builds a modal error dialog in code, together with the plain-text report it shows. The static
 * ShowError creates the report text with CreateErrorText, passes it to a new dialog and returns
 * the button the user picked; the interface method forwards to it. The same text is kept in a
 * field, so the Send Report button submits exactly what the user sees.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Shows an unhandled error with its details. The user can send it as an error report to the
	/// SIP service, go on (Ignore) or close the program (Abort).
	/// </summary>
	public class ErrorAlertDialog : Form, IErrorAlertDialog
	{
		private readonly string _errorText;
		private readonly TextBox tbDetails;
		private readonly Button btSend;

		public ErrorAlertDialog() : this(string.Empty)
		{
		}

		public ErrorAlertDialog(string errorText)
		{
			_errorText = errorText;

			Text = Global.Labeling != null ? Global.Labeling.AppTitle : Resources.Localize("Error");
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(560, 360);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = true;

			var lbMessage = new Label
			{
				Dock = DockStyle.Top,
				Height = 40,
				Padding = new Padding(8),
				Text = Resources.Localize("An unexpected error occurred. You may send the report below to help us fix it.")
			};
			tbDetails = new TextBox
			{
				Dock = DockStyle.Fill,
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Both,
				WordWrap = false,
				Text = errorText
			};
			// Right-to-left flow puts the first added button at the right edge, so the row reads
			// Send Report, Continue, Exit from left to right.
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			var btExit = new Button { Text = Resources.Localize("Exit"), DialogResult = DialogResult.Abort, AutoSize = true };
			var btContinue = new Button { Text = Resources.Localize("Continue"), DialogResult = DialogResult.Ignore, AutoSize = true };
			// Send Report has no DialogResult, so clicking it keeps the dialog open.
			btSend = new Button { Text = Resources.Localize("Send Report"), AutoSize = true };
			btSend.Click += btSend_Click;
			buttons.Controls.Add(btExit);
			buttons.Controls.Add(btContinue);
			buttons.Controls.Add(btSend);

			// The Fill text box is added first so that the later Top and Bottom controls dock
			// first, and it takes only the space left between them.
			Controls.Add(tbDetails);
			Controls.Add(lbMessage);
			Controls.Add(buttons);
			// Both Enter and Escape choose Continue, which returns Ignore.
			AcceptButton = btContinue;
			CancelButton = btContinue;
		}

		/// <summary>
		/// Shows the error modally; Abort asks the caller to close the program.
		/// </summary>
		public static DialogResult ShowError(Exception e)
		{
			// The using block disposes the form once ShowDialog has returned the result.
			using (var dlg = new ErrorAlertDialog(CreateErrorText(e)))
			{
				return dlg.ShowDialog();
			}
		}

		DialogResult IErrorAlertDialog.ShowError(Exception e)
		{
			return ShowError(e);
		}

		/// <summary>
		/// The report's text: program, version, user, time and system, then every exception of the
		/// chain with its stack trace.
		/// </summary>
		public static string CreateErrorText(Exception e)
		{
			var sb = new StringBuilder();
			Assembly entry = Assembly.GetEntryAssembly();
			if (Global.Labeling != null)
				sb.AppendLine("Application: " + Global.Labeling.AppTitle);
			if (entry != null)
				sb.AppendLine("Version: " + entry.GetName().Version);
			sb.AppendLine("User: " + Global.LoggedUserName);
			sb.AppendLine("Time: " + DateTime.UtcNow.ToString("u"));
			sb.AppendLine("OS: " + Environment.OSVersion + ", CLR " + Environment.Version);
			// Walks the InnerException chain from the outermost exception inward, writing one
			// block per exception.
			for (Exception ex = e; ex != null; ex = ex.InnerException)
			{
				sb.AppendLine();
				sb.AppendLine(ex.GetType().FullName + ": " + ex.Message);
				sb.AppendLine(ex.StackTrace);
			}
			return sb.ToString();
		}

		private void btSend_Click(object sender, EventArgs e)
		{
			string reportSendingError;
			if (ErrorReportSendingDialog.SendErrorReport(Global.LoggedUserName, _errorText, out reportSendingError))
			{
				// Disabling after success prevents sending the same report twice. On failure the
				// button stays enabled so the user can retry, and a failure with no message shows
				// nothing.
				btSend.Enabled = false;
				MessageBox.Show(this, Resources.Localize("The error report has been sent. Thank you."), Text);
			}
			else if (!string.IsNullOrEmpty(reportSendingError))
			{
				MessageBox.Show(this, reportSendingError, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
