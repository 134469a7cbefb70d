/*
 * Factory that CheckUpdates uses to build the update dialog. It keeps the threading, localization,
 * main-install, parallel-run, plugin-job and download services and combines them with the main
 * update and the two plugin job lists of each check. Null dependencies are rejected at
 * construction.
 */
using System;
using System.Collections.Generic;
using BRIRETO.CommLib;


namespace TORLAFEN.API.UI
{
    public class CreateUpdateDialog : ICreateUpdateDialog
    {
        readonly ILaunchThread _launchThread;
        readonly IGetLocalization _getLocalization;
        readonly IInstallMainUpdate _installMainUpdate;
        readonly IRunParallel _runParallel;
        readonly IRunPluginUpdateJob _runPluginUpdateJob;
        readonly IDownloadUpdate _downloadUpdate;


        public CreateUpdateDialog(ILaunchThread launchThread, IGetLocalization getLocalization, IInstallMainUpdate installMainUpdate, IRunParallel runParallel, IRunPluginUpdateJob runPluginUpdateJob, IDownloadUpdate downloadUpdate)
        {
            if (launchThread == null)
            {
                throw new ArgumentNullException("launchThread");
            }
            if (getLocalization == null)
            {
                throw new ArgumentNullException("getLocalization");
            }
            if (installMainUpdate == null)
            {
                throw new ArgumentNullException("installMainUpdate");
            }
            if (runParallel == null)
            {
                throw new ArgumentNullException("runParallel");
            }
            if (runPluginUpdateJob == null)
            {
                throw new ArgumentNullException("runPluginUpdateJob");
            }
            if (downloadUpdate == null)
            {
                throw new ArgumentNullException("downloadUpdate");
            }

            _launchThread = launchThread;
            _getLocalization = getLocalization;
            _installMainUpdate = installMainUpdate;
            _runParallel = runParallel;
            _runPluginUpdateJob = runPluginUpdateJob;
            _downloadUpdate = downloadUpdate;
        }


        /// <summary>
        /// mainUpdate may be None and either list may be empty. CheckUpdates calls this only when
        /// at least one of the three has content, and it disposes the dialog after reading the
        /// result.
        /// </summary>
        public UpdateDialog Create(Maybe<UpdateJob> mainUpdate, IList<UpdateJob> currentVersionPluginUpdateJobs, IList<UpdateJob> newVersionPluginUpdateJobs)
        {
            return new UpdateDialog(_launchThread, _getLocalization, _installMainUpdate, 
                _runParallel, _runPluginUpdateJob, _downloadUpdate, mainUpdate, currentVersionPluginUpdateJobs, newVersionPluginUpdateJobs);
        }
    }
}
