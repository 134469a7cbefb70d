/*
 * Carries out one plugin update job from start to finish. A job with attached UpdateInfo is
 * downloaded and then installed. A job without one, as built for discontinued plugins, removes the
 * plugin instead. Every progress message from these steps is localized and handed to the caller
 * along with the job. Cancellation is checked before starting and again between download and
 * install.
 */
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class RunPluginUpdateJob : IRunPluginUpdateJob
    {
        private readonly IDownloadUpdate _downloadUpdate;
        private readonly IInstallPluginUpdate _installPluginUpdate;
        private readonly IRemovePlugin _removePlugin;
        private readonly IGetLocalization _getLocalization;

        public RunPluginUpdateJob(
            IDownloadUpdate downloadUpdate,
            IInstallPluginUpdate installPluginUpdate,
            IRemovePlugin removePlugin,
            IGetLocalization getLocalization)
        {
            _downloadUpdate = downloadUpdate;
            _installPluginUpdate = installPluginUpdate;
            _removePlugin = removePlugin;
            _getLocalization = getLocalization;
        }

        public bool Run(UpdateJob job, Net4Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancelled)
            {
                return false;
            }

            var isSuccess = false;

            // Match runs exactly one branch, so isSuccess reflects either the download-and-install
            // path or the removal.
            job.UpdateInfo.Match(info =>
            {
                // A failed download yields None, which ValueOrDefault turns into false without any
                // install attempt.
                isSuccess =
                    DownloadUpdate(info, job, reportProgress, cancellationToken).Map(filePath =>
                        Install(filePath, job, reportProgress, cancellationToken)).ValueOrDefault(false);
            }, () => {
                isSuccess = RemovePlugin(job, reportProgress);
            });

            return isSuccess;
        }

        private Maybe<string> DownloadUpdate(UpdateManager.UpdateInfo info, UpdateJob job, Net4Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken)
        {
            return _downloadUpdate.Download(
                info.Link,
                (format, args) => reportProgress(job, Localize(format, args)),
                cancellationToken);
        }

        private bool Install(string filePath, UpdateJob job, Net4Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken)
        {
            // Catches a cancel that arrives after the download completed, so the installer is not
            // started.
            if (cancellationToken.IsCancelled)
            {
                return false;
            }

            return _installPluginUpdate.Install(
                filePath,
                (format, args) => reportProgress(job, Localize(format, args)));
        }

        private bool RemovePlugin(UpdateJob job, Net4Action<UpdateJob, string> reportProgress)
        {
            return _removePlugin.Remove(job.ClientId, (format, args) => reportProgress(job, Localize(format, args)));
        }

        private string Localize(string englishText, params object[] args)
        {
            return _getLocalization.Get(englishText, args);
        }
    }
}
