/*
 * Builds rollback dialogs. It stores the services the dialog needs, among them update manager
 * creation, version lookup, the plugin rollback alert, job creation, download, main install and
 * thread launching, and passes them unchanged into every RollBackDialog it creates. Null
 * dependencies are rejected when the factory is constructed, so no dialog receives a null service
 * from here. Rollback.Execute uses this factory and disposes each dialog after it closes.
 */
using System;


namespace TORLAFEN.API.UI
{
    public class CreateRollbackDialog : ICreateRollbackDialog
    {
        readonly ICreateUpdateManager _createUpdateManager;
        readonly IGetCurrentVersion _getCurrentVersion;
        readonly IGetPluginsForRollback _getPluginsForRollback;
        readonly IShowRollbackPluginsAlert _showRollbackPluginsAlert;
        readonly ICreateUpdateJob _createUpdateJob;
        readonly IDownloadUpdate _downloadUpdate;
        readonly IInstallMainUpdate _installMainUpdate;
        readonly ILaunchThread _launchThread;


        /// <summary>
        /// The parameter order matches the RollBackDialog constructor call in Create, so a new
        /// dependency has to be added to both places in the same position.
        /// </summary>
        public CreateRollbackDialog(ICreateUpdateManager createUpdateManager, IGetCurrentVersion getCurrentVersion, IGetPluginsForRollback getPluginsForRollback, IShowRollbackPluginsAlert showRollbackPluginsAlert, ICreateUpdateJob createUpdateJob, IDownloadUpdate downloadUpdate, IInstallMainUpdate installMainUpdate, ILaunchThread launchThread)
        {
            if (createUpdateManager == null)
            {
                throw new ArgumentNullException("createUpdateManager");
            }
            if (getCurrentVersion == null)
            {
                throw new ArgumentNullException("getCurrentVersion");
            }
            if (getPluginsForRollback == null)
            {
                throw new ArgumentNullException("getPluginsForRollback");
            }
            if (showRollbackPluginsAlert == null)
            {
                throw new ArgumentNullException("showRollbackPluginsAlert");
            }
            if (createUpdateJob == null)
            {
                throw new ArgumentNullException("createUpdateJob");
            }
            if (downloadUpdate == null)
            {
                throw new ArgumentNullException("downloadUpdate");
            }
            if (installMainUpdate == null)
            {
                throw new ArgumentNullException("installMainUpdate");
            }
            if (launchThread == null)
            {
                throw new ArgumentNullException("launchThread");
            }

            _createUpdateManager = createUpdateManager;
            _getCurrentVersion = getCurrentVersion;
            _getPluginsForRollback = getPluginsForRollback;
            _showRollbackPluginsAlert = showRollbackPluginsAlert;
            _createUpdateJob = createUpdateJob;
            _downloadUpdate = downloadUpdate;
            _installMainUpdate = installMainUpdate;
            _launchThread = launchThread;
        }


        /// <summary>
        /// Takes no arguments because everything the dialog needs comes from the stored services;
        /// each call builds a new dialog.
        /// </summary>
        public RollBackDialog Create()
        {
            return new RollBackDialog(_createUpdateManager, _getCurrentVersion, _getPluginsForRollback, _showRollbackPluginsAlert, _createUpdateJob, _downloadUpdate, _installMainUpdate, _launchThread);
        }
    }
}
