/*
 * Downloads an update file synchronously and saves it under a temporary path named by the server's
 * response headers. Download starts an asynchronous WebClient transfer and then blocks on a gate.
 * The completion handler sets that gate after writing the bytes or reporting a failure. Progress,
 * cancellation and errors all become reportProgress messages. The path from
 * IGetWebClientUpdateFilePath is returned only when the bytes were written; otherwise the result
 * is None.
 */
using System;
using System.Net;
using System.Net.Mime;
using System.Threading;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class DownloadUpdate : IDownloadUpdate
    {
        private readonly IWriteFileBytes _writeFileBytes;
        private readonly IGetWebClientUpdateFilePath _getWebClientUpdateFilePath;

        public DownloadUpdate(IWriteFileBytes writeFileBytes,
            IGetWebClientUpdateFilePath getWebClientUpdateFilePath)
        {
            if (writeFileBytes == null) throw new ArgumentNullException("writeFileBytes");
            if (getWebClientUpdateFilePath == null) throw new ArgumentNullException("getWebClientUpdateFilePath");

            _writeFileBytes = writeFileBytes;
            _getWebClientUpdateFilePath = getWebClientUpdateFilePath;
        }

        public Maybe<string> Download(
            string link,
            LocalizingHandler reportProgress,
            CancellationToken cancellationToken)
        {
            // An empty link is reported and yields None without any network access.
            if (string.IsNullOrEmpty(link))
            {
                reportProgress("Invalid URL");
                return Maybe<string>.None;
            }

            if (cancellationToken.IsCancelled)
            {
                return Maybe<string>.None;
            }

            var webClient = new WebClient();
            var gate = new ManualResetEvent(false);
            bool isSuccess = false;

            // Cancelling the token after the transfer has started aborts it through CancelAsync,
            // so the completion handler sees e.Cancelled.
            cancellationToken.RegisterCancellationAction(() => webClient.CancelAsync());

            webClient.DownloadProgressChanged += delegate(object _, DownloadProgressChangedEventArgs e)
            {
                ReportDownloadProgress(reportProgress, e);
            };
            // Every branch falls through to gate.Set, so the waiting caller is released whether
            // the download succeeded, failed or was cancelled.
            webClient.DownloadDataCompleted += (sender, e) =>
            {
                if (e.Cancelled)
                {
                    reportProgress("Canceled");
                }
                else if (e.Error != null)
                {
                    reportProgress("Failed to download ({0})", e.Error.Message);
                }
                else
                {

                    // The name comes from the response headers. A response without a usable name
                    // counts as a failure even though its bytes arrived.
                    GetUpdateFilePath(webClient).Match(
                        path =>
                        {
                            try
                            {
                                _writeFileBytes.Write(path, e.Result);
                                isSuccess = true;
                            }
                            catch (Exception fsException)
                            {
                                reportProgress("Failed to run ({0})", fsException.Message);
                            }
                        },
                        () => reportProgress("No filename specified - unable to run"));

                }

                gate.Set();
            };

            try
            {
                reportProgress("Downloading...");

                webClient.DownloadDataAsync(new Uri(link));
                // Blocks until the completion handler runs; isSuccess is read only after this
                // point, once the handler has finished writing it.
                gate.WaitOne();
                
                if (!isSuccess)
                {
                    return Maybe<string>.None;
                }
            }
            catch (Exception exception)
            {
                // Catches failures raised before the transfer starts, such as a link the Uri
                // constructor rejects.
                reportProgress("Failed to download ({0})", exception.Message);
                return Maybe<string>.None;
            }

            // Reads the same response headers again, so it returns the path the bytes were written
            // to.
            return GetUpdateFilePath(webClient);
        }

        private Maybe<string> GetUpdateFilePath(WebClient webClient)
        {
            return _getWebClientUpdateFilePath.Get(webClient);
        }

        private static void ReportDownloadProgress(
            LocalizingHandler reportProgress,
            DownloadProgressChangedEventArgs e)
        {
            // Bytes received divided by the expected total, formatted as a percentage. For
            // example, 512 of 2048 bytes gives 0.25, shown as 25 percent.
            reportProgress("{0} downloaded", ((float)e.BytesReceived / (float)e.TotalBytesToReceive).ToString("P"));
        }
    }
}
