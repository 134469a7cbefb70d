/*
 * Shows a modal dialog that downloads a file from a URL into memory, saves it in the temp folder
 * under a name taken from the response headers, then starts it through the shell. DownloadAndRun
 * creates the dialog and calls Download, which sets the captions and stores the URL before
 * ShowDialog. The Shown event starts the async download, progress events move the bar, and the
 * completion handler writes the file and sets DialogResult, which closes the dialog. Cancelling or
 * any failure sets Cancel, so Download returns false and Filename holds no usable path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class Downloader : DialogBase
	{
		private string m_URL;
		private string m_filename=string.Empty;
		#region UI Members

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lbText;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Net.WebClient webClient1;

		#endregion

		public Downloader()
		{
			StoreParameters=false;
			InitializeComponent();

		}

		// returns true if OK to proceed with application
		public static bool DownloadAndRun(string title,string URL,	bool terminate)
		{
			 Downloader dl=new Downloader();
			 bool bRet=dl.Download(title,URL);
			 if(bRet)
			 {
				 // run it
				try
				{
					string filename=dl.Filename;
					new TORLAFEN.API.UI.VerifySignature().Verify(filename);
					// use shellexecute since MSI's/EXE's might be double-clicked
					Process p=Process.Start(new ProcessStartInfo{UseShellExecute=true,FileName=filename});
					// With terminate set, the caller gets false right after the process starts so
					// it stops; otherwise UI messages are pumped every 100 ms until the process
					// exits, keeping the window responsive.
					if(terminate)
						return false;
					 while(!p.WaitForExit(100))Application.DoEvents();
				}
				 catch(Exception x)
				 {
					 // A failure in verification or in starting the process is shown to the user
					 // and turns the result to false.
					 MessageDialog.AlertExceptionMessage(OwnerStyle.LastFocused,x,false);
					 bRet=false;
				 }
			 }
			return bRet;
		}
		#region Properties

		public string Filename
		{
			get{return m_filename;}
		}

		#endregion

		#region Downloading

		protected bool Download(string title,string URL)
		{
			 lbText.Text=string.Format(Resources.Localize("Downloading update for {0}"),title);
			 this.Text=Resources.Localize(UIGlobal.Labeling.AppTitle);
			
			 // Downloader_Shown reads m_URL, so it must be set before ShowDialog.
			 m_URL=URL;

			 // Blocks until a handler sets DialogResult; OK is set only after the file has been
			 // written.
			 return ShowDialog()==DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the dialog at once; the completion event then arrives
			// with Cancelled set.
			webClient1.CancelAsync();
			DialogResult=System.Windows.Forms.DialogResult.Cancel;
		}

		private void webClient1_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			// The total is -1 when the server sends no length, so the bar is left unchanged.
			if(e.TotalBytesToReceive<=0)
				return;
			progressBar1.Maximum=(int)e.TotalBytesToReceive;
			progressBar1.Value=(int)e.BytesReceived;
		}

		private void Downloader_Shown(object sender, System.EventArgs e)
		{
			try
			{
				// A malformed URL throws here and the dialog closes as Cancel.
				Uri uri=new Uri(m_URL);
				webClient1.DownloadDataAsync(uri);

			}
			catch(Exception x)
			{
				MessageDialog.AlertExceptionMessage(FindForm(),x,false);
				DialogResult=System.Windows.Forms.DialogResult.Cancel;
			}			
		}

		private void webClient1_DownloadDataCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
		{
			// A user cancel is not reported as an error.
			if (e.Error!=null && ! e.Cancelled)
			{
				MessageDialog.AlertExceptionMessage(FindForm(),e.Error,false);
			}

			if(e.Cancelled  || e.Error!=null)
			{
				DialogResult=System.Windows.Forms.DialogResult.Cancel;				
				return;
			}					

			// else got it - write it to a temp file
			try
			{
				// Cleared so that a name from an earlier run is never reused.
				m_filename=string.Empty;
				// try to determin file name from content-disposition
				if(webClient1.ResponseHeaders["content-disposition"]!=null)
				{
					ContentDisposition cd=new System.Net.Mime.ContentDisposition(webClient1.ResponseHeaders["content-disposition"]);
					if(cd.FileName!=null && cd.FileName!=string.Empty)
					m_filename =TempPathFor(cd.FileName);
				}
				else if(webClient1.ResponseHeaders["content-type"]!=null)
				{
					// The name parameter is read only when there is no content-disposition header,
					// e.g. "application/octet-stream; name=setup.msi" gives the temp folder plus
					// setup.msi.
					ContentType ct=new System.Net.Mime.ContentType(webClient1.ResponseHeaders["content-type"]);
					if(ct.Name!=null && ct.Name!=string.Empty)
						m_filename =TempPathFor(ct.Name);
				}
				if(m_filename == string.Empty)
					throw new Exception("No filename specified - unable to run");

				// FileMode.Create overwrites any file of the same name already in the temp folder.
				FileStream fsDownloaded=new FileStream(m_filename,FileMode.Create);
				fsDownloaded.Write(e.Result,0,e.Result.Length);
				fsDownloaded.Close();
				
				DialogResult =System.Windows.Forms.DialogResult.OK;
			}
			catch(Exception x)
			{
				MessageDialog.AlertExceptionMessage(FindForm(),x,false);
				DialogResult=System.Windows.Forms.DialogResult.Cancel;
			}	
		}

		// keeps only the file name part so the file always lands directly in the temp folder
		private static string TempPathFor(string name)
		{
			string file=System.IO.Path.GetFileName(name);
			// A name ending in a separator yields an empty part; the caller then sees an empty
			// path and throws.
			if(string.IsNullOrEmpty(file) || file=="." || file=="..")
				return string.Empty;
			return System.IO.Path.Combine(System.IO.Path.GetTempPath(),file);
		}


		#endregion

		/// <summary>
		/// Releases the designer components before the base dialog is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Downloader));
			this.lbText = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.webClient1 = new System.Net.WebClient();
			this.SuspendLayout();
			// 
			// lbText
			// 
			resources.ApplyResources(this.lbText, "lbText");
			this.lbText.Name = "lbText";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// webClient1
			// 
			this.webClient1.BaseAddress = "";
			this.webClient1.CachePolicy = null;
			this.webClient1.Credentials = null;
			this.webClient1.Encoding = ((System.Text.Encoding)(resources.GetObject("webClient1.Encoding")));
			this.webClient1.Headers = ((System.Net.WebHeaderCollection)(resources.GetObject("webClient1.Headers")));
			this.webClient1.QueryString = ((System.Collections.Specialized.NameValueCollection)(resources.GetObject("webClient1.QueryString")));
			this.webClient1.UseDefaultCredentials = false;
			this.webClient1.DownloadDataCompleted += new System.Net.DownloadDataCompletedEventHandler(this.webClient1_DownloadDataCompleted);
			this.webClient1.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(this.webClient1_DownloadProgressChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lbText);
			this.Name = "Downloader";
			this.Shown += new System.EventHandler(this.Downloader_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

	}
}
