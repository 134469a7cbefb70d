/*
 * Provides an error handler that shows errors through ErrorAlertDialog and holds a throttled
 * routine for mailing a detailed report. That routine saves the current workspace to a side file
 * and gzips it, along with any files attached to exceptions in the chain. It then mails the report
 * text with those archives to the labeling's support address. Everything it throws is caught and
 * dropped, so reporting does not raise a second error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

using TORLAFEN.UI;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.SIP
{
    public class ErrorAlertHandler : IErrorAlertDialog
    {
        public readonly string StorageFilename;

        public ErrorAlertHandler(string StorageFilename)
        {
            this.StorageFilename = StorageFilename;
        }

        public DialogResult ShowError(Exception e)
        {
            return ErrorAlertDialog.ShowError(e);
        }

        /// <summary>
        /// MinValue lets the first report through the ten-minute throttle.
        /// </summary>
        DateTime dtLastReport = DateTime.MinValue;
        private void SendDetailedReport(Exception e)
        {
            try
            {
                if (UIGlobal.Storage == null)
                    return;

                // not more often than every ten minutes
                if ((DateTime.Now - dtLastReport).TotalMinutes <= 10)
                    return;
                // The time is stamped before saving and sending, so a failed attempt still blocks
                // further reports for ten minutes.
                dtLastReport = DateTime.Now;

                // For a StorageFilename of C:\w\ws.xml this gives C:\w\Auto.ws.xml and the archive
                // C:\w\Auto.ws.xml.gzip.
                string Auto = Path.GetDirectoryName(StorageFilename) + "\\Auto." + Path.GetFileName(StorageFilename);

                string gzip = Auto + ".gzip";
                try
                {
                    // If saving fails, the existing workspace file is zipped instead, still into
                    // the Auto-based archive name computed above.
                    UIGlobal.Storage.Save(Auto);
                }
                catch
                {
                    // in case of incompatible workspace file, use old one.
                    Auto = StorageFilename;
                }

                List<string> attachments = new List<string>();

                ZipFile(Auto, gzip);
                attachments.Add(gzip);

                // Only attachments that exist on disk are zipped, each next to its source file
                // with a .gzip suffix.
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                    if (ex is ExceptionWithAttachment)
                    {
                        string attach = ((ExceptionWithAttachment)ex).Attachment;
                        if (File.Exists(attach))
                        {
                            string gzipAttach = attach + ".gzip";

                            ZipFile(attach, gzipAttach);
                            attachments.Add(gzipAttach);
                        }
                    }
                SendEmail(e, attachments, "mail.reports-host.example");
            }
            catch
            {
            }
        }

        private static void ZipFile(string file, string zip)
        {
            // FileMode.Create overwrites an earlier archive. The GZipStream is disposed before its
            // underlying file, so the compressed trailer is written.
            using (Stream compressed = new FileStream(zip, FileMode.Create))
            {
                using (Stream gzip = new GZipStream(compressed,
                                        CompressionMode.Compress))
                {
                    using (Stream original = new FileStream(file,
                                FileMode.Open))
                    {
                        byte[] buff = new byte[4096];
                        int count = 0;
                        while ((count = original.Read(buff, 0, buff.Length)) > 0)
                            gzip.Write(buff, 0, count);
                    } // using
                } // using
            } // using
        }

        private static void SendEmail(Exception e, List<string> attachments, string Host)
        {
            MailSettings settings = new MailSettings();
            settings.Sender = "improve@reports-host.example";
            settings.SmtpHost = Host;
            settings.SmtpPort = 25;

            MailGroup group = new MailGroup();
            group.Name = "Auto";
            // Without a support address nothing is sent.
            if (Global.Labeling != null && !string.IsNullOrEmpty(Global.Labeling.SupportEmail))
            {
                group.Addresses = Global.Labeling.SupportEmail;
                settings.Groups.Add(group);

                Mailer mailer = new Mailer();

                mailer.SourceName = string.Empty;

                mailer.Async = true;

                string ExceptionText = ErrorAlertDialog.CreateErrorText(e);
                // The body is cut to its first 65536 characters.
                if (ExceptionText.Length > 65536)
                    ExceptionText = ExceptionText.Substring(0, 65536);

                string subject = "Auto Error Report";
                if (Global.Labeling != null)
                    subject += ": " + Global.Labeling.AppTitle;

                mailer.Send(settings, subject, ExceptionText, null, attachments);
            }
        }
    }
}
