/*
 * Posts hidden report parameters to a URL in the background, shows the progress in the button text
 * and saves the returned bytes as a file in the download folder. DownloadFile starts the POST. The
 * progress handler reads the response headers to pick a file name, or marks an error when the
 * server sends HTML. The completion handler then either writes the file and offers Open and Save
 * As, or loads the HTML page to find an error message for the tooltip. The handlers share the
 * client field and FileName, so DownloadFile must run before Cancel or Close is clicked.
 */
using BRIRETO.CommLib;
using TORLAFEN.UI;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    public class DownloadTSButton : ToolStripSplitButton
    {
        /// <summary>
        /// Event for Cancel Menu Items.
        /// </summary>
        public event EventHandler OnCancel;

        /// <summary>
        /// File name for button text, menu and checking async progress.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Save to Directory.
        /// </summary>
        public string DownloadFolder { get; set; }

        /// <summary>
        /// Report Url for POST events.
        /// </summary>
        Uri Url { get; set; }

        /// <summary>
        /// File name after cutting for button text.
        /// </summary>
        string DisplayFileName { get; set; }

        /// <summary>
        /// Hidden form parameters for POST events.
        /// </summary>
        string ParametersForSubmit { get; set; }

        /// <summary>
        /// File postfix from DateTime.
        /// </summary>
        string FileNameHidePart { get; set; }

        /// <summary>
        /// Set only by SetError; the completion handler uses it to decide between writing the file
        /// and reading an error page.
        /// </summary>
        bool Error { get; set; }

        /// <summary>
        /// Becomes true on the first progress event; if none ever fires, completion is treated as a
        /// failure.
        /// </summary>
        bool HasResponse { get; set; }

        string StandartError
        {
            get
            {
                return Resources.Localize("Server was not found or was not accessible.");
            }
        }

        /// <summary>
        /// Create button with report parameters.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="downloadFolder"></param>
        /// <param name="parametersForSubmit"></param>
        /// <param name="img"></param>
        public DownloadTSButton(Uri uri, string downloadFolder, string parametersForSubmit, Image img)
        {
            DownloadFolder = downloadFolder;
            ParametersForSubmit = parametersForSubmit;
            Image = img;
            // Fourteen digits, down to the second. It is inserted before the extension of the
            // server's file name, so buttons created in different seconds save under different
            // names.
            FileNameHidePart = DateTime.Now.ToString("yyyyMMddHHmmss");
            Url = uri;
            ToolStripMenuItem it;

            // The only item until the download completes; the completion handler clears it.
            it = new ToolStripMenuItem(Resources.Localize("Cancel"));
            it.Click += it_Click;
            DropDownItems.Add(it);
        }

        private void SetDisplayName()
        {
            // No name is known until the Content-Disposition header has been read, so the text
            // shows "..." meanwhile.
            if (string.IsNullOrEmpty(FileName))
            {
                DisplayFileName = "...";
                return;
            }

            DisplayFileName = Path.GetFileName(FileName);

            if (!string.IsNullOrEmpty(FileNameHidePart))
            {
                // The stamp is hidden in the button text. If the stamp is S, a file "Sales" + S +
                // ".xlsx" is shown as "Sales....xlsx".
                DisplayFileName = DisplayFileName.Replace(FileNameHidePart, "...");
            }
        }

        WebClient client;

        /// <summary>
        /// Load report with POST request.
        /// </summary>
        public void DownloadFile()
        {
            SetDisplayName();
            Text = "(0%) " + DisplayFileName;
            client = new WebClient();
            client.UploadValuesCompleted += client_UploadValuesCompleted;
            client.UploadProgressChanged += client_UploadProgressChanged;
            NameValueCollection values = new NameValueCollection();
            // All parameters travel in one form field, named HiddenQueryString.
            values.Add("HiddenQueryString", ParametersForSubmit);
            client.UploadValuesAsync(Url, values);
        }

        private void client_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            HasResponse = true;
            var ResponseHeaders = client.ResponseHeaders;
            // Headers are parsed only while FileName is empty, so this runs once. After SetError,
            // FileName is "Error", which also stops the parsing.
            if (ResponseHeaders != null && string.IsNullOrEmpty(FileName))
            {
                // An HTML content type means the server sent a page instead of a report file.
                if (ResponseHeaders["Content-Type"].Contains("html"))
                {
                    SetError();
                }
                else
                {
                    // Only the first Content-Disposition value is split on ';'. For attachment;
                    // filename="Sales.xlsx", Substring(10) drops the ten characters filename=" and
                    // Trim removes the closing quote, leaving Sales.xlsx.
                    foreach (string s in ResponseHeaders.GetValues("Content-Disposition")[0].Split(';'))
                    {
                        if (s.TrimStart().StartsWith("filename=\""))
                        {
                            FileName = s.TrimStart().Substring(10).Trim('\"');
                            FileName = Path.GetFileNameWithoutExtension(FileName) + FileNameHidePart + Path.GetExtension(FileName);
                            FileName = Path.Combine(DownloadFolder, FileName);
                            ToolTipText = FileName;
                            SetDisplayName();
                        }
                    }
                }
            }
            // WebClient counts the upload as the first half of ProgressPercentage and the response
            // as the second. So 75 maps to (75-50)*2 = 50 and 100 maps to 100, while values under
            // 50 come out negative.
            int PercentComplete = (e.ProgressPercentage - 50) * 2;
            Text = string.Format("({0}%) ", PercentComplete) + DisplayFileName;
        }

        void SetError()
        {
            // The literal "Error" becomes the button text through SetDisplayName.
            FileName = "Error";
            ForeColor = System.Drawing.Color.Red;
            Error = true;
            SetDisplayName();
        }

        private void client_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // A failure is a request with no progress event at all, or one that ended with an
            // error or was cancelled.
            if (!HasResponse || e.Error != null || e.Cancelled)
            {
                SetError();
                ToolTipText = StandartError;
            }

            // Removes the Cancel item, which is no longer useful.
            DropDownItems.Clear();
            Image = null;
            Text = DisplayFileName;

            if (!Error)
            {
                // Writes to the folder path built from the response header.
                File.WriteAllBytes(FileName, e.Result);
                ToolStripMenuItem it;

                it = new ToolStripMenuItem(Resources.Localize("Open"));
                it.Click += it_ClickOpen;
                DropDownItems.Add(it);
                // Makes Open the default item.
                DefaultItem = it;

                it = new ToolStripMenuItem(Resources.Localize("Save As..."));
                it.Click += it_ClickSaveAs;
                DropDownItems.Add(it);
            }
            else if (HasResponse && e.Error == null && !e.Cancelled)
            {
                ErrorFromBuffer(e.Result);
            }

            // Close is added in every outcome and reuses the cancel handler, so it also raises
            // OnCancel.
            ToolStripMenuItem cl = new ToolStripMenuItem(Resources.Localize("Close"));
            cl.Click += it_Click;
            DropDownItems.Add(cl);
        }

        /// <summary>
        /// Cancel and Close share this handler. Each click disposes the client and notifies
        /// OnCancel subscribers with null event arguments.
        /// </summary>
        void it_Click(object sender, EventArgs e)
        {
            client.CancelAsync();
            client.Dispose();
            if (OnCancel != null)
            {
                OnCancel(this, null);
            }
        }

        void ErrorFromBuffer(byte[] buffer)
        {
            // The browser control is never shown; it only parses the HTML so the completion
            // handler can look up elements by id.
            WebBrowser browser = new WebBrowser();
            browser.ScriptErrorsSuppressed = true;
            browser.DocumentCompleted += wb_DocumentCompleted;

            try
            {
                MemoryStream stream = new MemoryStream(buffer);
                browser.DocumentStream = stream;
            }
            catch (Exception)
            {
                ToolTipText = StandartError;
            }
        }

        void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Three element ids are checked in order: the error label, the no-data block and the
            // info label. The first with non-blank text becomes the tooltip; if all are blank, the
            // standard message stays.
            string Error = StandartError;
            var wb = (WebBrowser)sender;
            HtmlElement element = wb.Document.GetElementById("RepControl_lblErrorMessage");
            if (element != null && !string.IsNullOrEmpty(element.InnerText.Trim()))
            {
                Error = element.InnerText;
            }
            else
            {
                element = wb.Document.GetElementById("RepControl_cntGridReportViewer_tblGridReportViewer_trGridReportViewer_tdGridReportViewer_GridReportViewer_divNoData");
                if (element != null && !string.IsNullOrEmpty(element.InnerText.Trim()))
                {
                    Error = element.InnerText;
                }
                else
                {
                    element = wb.Document.GetElementById("RepControl_lblInfoMessage");
                    if (element != null && !string.IsNullOrEmpty(element.InnerText.Trim()))
                    {
                        Error = element.InnerText;
                    }
                }
            }
            ToolTipText = Error;
        }

        void it_ClickOpen(object sender, EventArgs e)
        {
            // The saved file may have been moved or deleted since the download, so its existence
            // is checked first.
            if (File.Exists(FileName))
            {
                try
                {
                    Process.Start(FileName);
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertLocalized(Parent.FindForm(), "Error executing file: '{0}'\r\nError: {1}", FileName, ex.Message);
                }
            }
            else
            {
                MessageDialog.AlertLocalized(Parent.FindForm(), "File not found: '{0}'", FileName);
            }
        }

        void it_ClickSaveAs(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = Path.GetFileName(FileName);
            // Builds the filter from the extension without its dot, so ".xlsx" yields "xlsx files
            // (*.xlsx)|*.xlsx".
            string ext = Path.GetExtension(FileName).Trim(new char[] { '.' });
            dlg.Filter = string.Format("{0} files (*.{1})|*.{2}", ext, ext, ext);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The copy overwrites any existing target. The button then points at the copy,
                    // and the original download stays where it was.
                    File.Copy(FileName, dlg.FileName, true);
                    FileName = dlg.FileName;
                    SetDisplayName();
                    Text = DisplayFileName;
                    ToolTipText = FileName;
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertExceptionMessage(Parent.FindForm(), ex, false);
                }
            }
        }
    }
}
