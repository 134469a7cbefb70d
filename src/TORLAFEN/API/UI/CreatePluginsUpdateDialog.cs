/*
 * Holds the download, install, removal, threading, parallel-run and job-creation services and
 * passes the same instances to every PluginsUpdateDialog it builds for a given plugin list. The
 * constructor rejects any null dependency with ArgumentNullException, so Create never hands a null
 * service to a dialog. CheckPluginUpdate calls Create and disposes the result after the modal
 * dialog closes.
 */
using System;
using TORLAFEN.API.UI.UpdateManager;


namespace TORLAFEN.API.UI
{
    public class CreatePluginsUpdateDialog : ICreatePluginsUpdateDialog
    {
         readonly ICreateUpdateJob _createUpdateJob;
         readonly IDownloadUpdate _downloadUpdate;
         readonly IInstallPluginUpdate _installPluginUpdate;
         readonly IRemovePlugin _removePlugin;
         readonly ILaunchThread _launchThread;
         readonly IRunParallel _runParallel;


        /// <summary>
        /// Arguments are checked in declaration order, so the first null one is the one named in
        /// the exception.
        /// </summary>
        public CreatePluginsUpdateDialog(
            ICreateUpdateJob createUpdateJob, IDownloadUpdate downloadUpdate, 
            IInstallPluginUpdate installPluginUpdate, IRemovePlugin removePlugin, 
            ILaunchThread launchThread, IRunParallel runParallel)
        {
            if (createUpdateJob == null)
            {
                throw new ArgumentNullException("createUpdateJob");
            }
            if (downloadUpdate == null)
            {
                throw new ArgumentNullException("downloadUpdate");
            }
            if (installPluginUpdate == null)
            {
                throw new ArgumentNullException("installPluginUpdate");
            }
            if (removePlugin == null)
            {
                throw new ArgumentNullException("removePlugin");
            }
            if (launchThread == null)
            {
                throw new ArgumentNullException("launchThread");
            }
            if (runParallel == null)
            {
                throw new ArgumentNullException("runParallel");
            }

            _createUpdateJob = createUpdateJob;
            _downloadUpdate = downloadUpdate;
            _installPluginUpdate = installPluginUpdate;
            _removePlugin = removePlugin;
            _launchThread = launchThread;
            _runParallel = runParallel;
        }


        /// <summary>
        /// Each call builds a new dialog, and the caller owns and must dispose it.
        /// </summary>
        public PluginsUpdateDialog Create(PluginUpdateInfoResult pluginUpdateInfoResult)
        {
            return new PluginsUpdateDialog(_createUpdateJob, _downloadUpdate, _installPluginUpdate, _removePlugin, _launchThread, _runParallel, pluginUpdateInfoResult);
        }
    }
}
