/*
 * A modal progress dialog that saves the UI configuration, gzips it, and posts it with the error
 * text to the SIP service asynchronously. SendErrorReport shows the dialog and returns true only
 * when it closes with OK, passing back any error text it collected. OnShown does the work, the
 * completion handler sets the result and closes the dialog, and Cancel asks the service to abort
 * the pending call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API.UI.SIPServiceClient;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class ErrorReportSendingDialog : Form
	{
		readonly string _errtext;
		readonly string _sender;
		string _reportSendingError;
		SIPService _sipService;

		public ErrorReportSendingDialog()
		{
			InitializeComponent();
		}

		public ErrorReportSendingDialog(string sender, string errtext)
			: this()
		{
			_sender = sender;
			_errtext = errtext;
		}

		internal static bool SendErrorReport(string sender, string errtext, out string reportSendingError)
		{
			using (var dlg = new ErrorReportSendingDialog(sender, errtext))
			{
				var result = dlg.ShowDialog();
				reportSendingError = dlg._reportSendingError;
				return result == DialogResult.OK;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			// Update forces a repaint, because the work below runs on the UI thread before control
			// returns to the message loop.
			lbProgress.Text = TORLAFEN.UI.Resources.Localize("Progress: Saving configuration...");
			Update();

			byte[] config = null;
			string storageError = string.Empty;
			try
			{
				if (TORLAFEN.UI.UIGlobal.Storage != null)
				{
					StringBuilder sb = new StringBuilder();
					using (var sw = new StringWriter(sb))
						TORLAFEN.UI.UIGlobal.Storage.Save(sw);

					// Encoding.Default is the system's ANSI code page, so characters outside it
					// may not survive.
					config = ZipFile(Encoding.Default.GetBytes(sb.ToString()));
				}
			}
			catch (Exception ex)
			{
				// A failed save does not stop the report; its message is put before the error
				// description.
				storageError = TORLAFEN.UI.Resources.Localize("Error during saving configuration: {0}", ex);
			}

			lbProgress.Text = TORLAFEN.UI.Resources.Localize("Progress: Sending error report...");
			Update();

			btCancel.Enabled = true;

			try
			{
				_sipService = new SIPService();
				// Falls back to the service's built-in Url when no SIP URL is configured.
				_sipService.Url = TORLAFEN.UI.UIGlobal.SIPUrl ?? _sipService.Url;
				_sipService.PostErrorDataCompleted += _sip_PostErrorDataCompleted;
				_sipService.PostErrorDataAsync(new ErrorData()
					{
						ErrorDescription = string.IsNullOrEmpty(storageError) ? _errtext : storageError + Environment.NewLine + Environment.NewLine + _errtext,
						Sender = _sender,
						XmlConfig = config
					});
			}
			catch (Exception ex)
			{
				_reportSendingError = storageError + Environment.NewLine + Environment.NewLine + TORLAFEN.UI.Resources.Localize("Error during sending reporting request: {0}", ex);
				// Closing without setting DialogResult makes the modal result Cancel, so
				// SendErrorReport returns false.
				Close();
			}
		}

		static byte[] ZipFile(byte[] file)
		{
			using (var dest = new MemoryStream())
			{
				using (Stream gzipCompress = new GZipStream(dest, CompressionMode.Compress))
				{
					using (Stream src = new MemoryStream(file, false))
					{
						var buffer = new byte[4096];
						int read;

						while ((read = src.Read(buffer, 0, buffer.Length)) > 0)
							gzipCompress.Write(buffer, 0, read);
					}
				}
				// ToArray is read after the GZipStream is disposed, so the final compressed block
				// has been written to dest.
				return dest.ToArray();
			}
		}

		private void _sip_PostErrorDataCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// A cancelled call counts as OK, just like success. Only an actual error is recorded,
			// and it leads to a false return.
			if (e.Cancelled || e.Error == null)
				DialogResult = DialogResult.OK;
			else
				_reportSendingError = e.Error.ToString();
			Close();
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			lbProgress.Text = TORLAFEN.UI.Resources.Localize("Progress: Canceling...");
			_sipService.CancelAsync(null);
		}
	}
}
