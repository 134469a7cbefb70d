/*
 * Checks the update service for a main application update and for plugin updates, then shows one
 * update dialog and reports the outcome as an UpdateResult. In full mode the main update is looked
 * up first, and plugin jobs are fetched only when there is no main update or it isn't critical.
 * When a main update exists, DoParallel fetches plugin jobs for the current version and for the
 * new version on two threads. A service error becomes an error result and an empty outcome becomes
 * a no-update result. Otherwise the dialog's ShouldExit and AnySuccess flags are carried back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.UpdateManager;


namespace TORLAFEN.API.UI
{
    public class CheckUpdates : ICheckUpdates
    {
        private readonly IGetCurrentVersion _getCurrentVersion;
        private readonly ICreateUpdateManager _createUpdateManager;
        private readonly ICreateUpdateJob _createUpdateJob;
        private readonly ICreateUpdateDialog _createUpdateDialog;
        private readonly IGetPluginUpdateJobs _getPluginUpdateJobs;

        public CheckUpdates(IGetCurrentVersion getCurrentVersion, ICreateUpdateManager createUpdateManager, ICreateUpdateJob createUpdateJob, ICreateUpdateDialog createUpdateDialog, IGetPluginUpdateJobs getPluginUpdateJobs)
        {
            if (getCurrentVersion == null)
            {
                throw new ArgumentNullException("getCurrentVersion");
            }
            if (createUpdateManager == null)
            {
                throw new ArgumentNullException("createUpdateManager");
            }
            if (createUpdateJob == null)
            {
                throw new ArgumentNullException("createUpdateJob");
            }
            if (createUpdateDialog == null)
            {
                throw new ArgumentNullException("createUpdateDialog");
            }
            if (getPluginUpdateJobs == null)
            {
                throw new ArgumentNullException("getPluginUpdateJobs");
            }

            _getCurrentVersion = getCurrentVersion;
            _createUpdateManager = createUpdateManager;
            _createUpdateJob = createUpdateJob;
            _createUpdateDialog = createUpdateDialog;
            _getPluginUpdateJobs = getPluginUpdateJobs;
        }


        /// <summary>
        /// isOnlyNewPlugins skips the main update lookup and is passed on to every plugin job
        /// query. showSplash covers only the service calls, not the dialog.
        /// </summary>
        public UpdateResult Check(bool isOnlyNewPlugins, bool showSplash)
        {
            var mainUpdate = Maybe<UpdateJob>.None;
            IList<UpdateJob> newVersionPluginUpdateJobs = new List<UpdateJob>();
            IList<UpdateJob> currentVersionPluginUpdateJobs = new List<UpdateJob>();

            if (showSplash)
            {
                UpdateDialogSplash.ShowSplash();
            }

            try
            {
                var updateManager = CreateUpdateManager();
                var currentVersion = _getCurrentVersion.Get();

                var shouldCheckPluginUpdates = isOnlyNewPlugins;
                if (!isOnlyNewPlugins)
                {
                    mainUpdate = GetMainUpdateJob(updateManager, currentVersion);
                    // A critical main update maps to false and a non-critical one to true; with no
                    // main update, ValueOrDefault gives true.
                    shouldCheckPluginUpdates = mainUpdate.Map(main => !main.IsCritical).ValueOrDefault(true);
                }

                if (shouldCheckPluginUpdates)
                {
                    if (!mainUpdate.HasValue)
                    {
                        // With no main update, only plugins for the installed version are queried,
                        // with None as the old version.
                        currentVersionPluginUpdateJobs = GetPluginUpdateJobs(updateManager, Maybe<string>.None, currentVersion, isOnlyNewPlugins);
                    }
                    else
                    {
                        // Both lambdas assign captured locals, so the two lists can be read here
                        // once DoParallel has joined the thread.
                        DoParallel(
                            () => currentVersionPluginUpdateJobs = GetPluginUpdateJobs(updateManager, Maybe<string>.None, currentVersion, isOnlyNewPlugins),
                            () => newVersionPluginUpdateJobs = GetPluginUpdateJobs(updateManager, currentVersion.ToMaybe(), mainUpdate.Value.NewVersion, isOnlyNewPlugins));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service or from either parallel query end up here, and the
                // finally block still hides the splash.
                return UpdateResult.CreateWithError(ex);
            }
            finally
            {
                if (showSplash)
                {
                    UpdateDialogSplash.HideSplash();
                }
            }

            // A main update on its own is enough to show the dialog, even when both plugin lists
            // are empty.
            if (!mainUpdate.HasValue && !currentVersionPluginUpdateJobs.Any() && !newVersionPluginUpdateJobs.Any())
            {
                return UpdateResult.CreateWithNoUpdate();
            }

            using (var updateDlg = _createUpdateDialog.Create(mainUpdate, currentVersionPluginUpdateJobs, newVersionPluginUpdateJobs))
            {
                if (isOnlyNewPlugins)
                {
                    updateDlg.SetCancelButtonText("Close");
                }

                updateDlg.ShowDialog();

                // The result is read from the dialog after ShowDialog returns and before the using
                // block disposes it.
                return UpdateResult.CreateAfterDialog(updateDlg);
            }
        }


        IList<UpdateJob> GetPluginUpdateJobs(UpdateManager.UpdateManager updateManager, Maybe<string> oldVersion, string version, bool showOnlyNewPlugins)
        {
            return _getPluginUpdateJobs.Get(updateManager, oldVersion, version, showOnlyNewPlugins);
        }


        /// <summary>
        /// Runs parallel on a new thread and action on the calling thread, then joins the thread
        /// and rethrows the exception it captured. If action itself throws, the exception
        /// propagates at once and Join is never reached.
        /// </summary>
        void DoParallel(MethodInvoker action, MethodInvoker parallel)
        {
            Exception error = null;

            var th = new Thread(() =>
            {
                try
                {
                    parallel.Invoke();
                }
                catch (Exception ex)
                {
                    // The exception is stored in the shared local; the Join below makes this write
                    // visible to the calling thread.
                    error = ex;
                }
            });
            th.Start();

            action.Invoke();

            th.Join();

            if (error != null)
            {
                throw error;
            }
        }


        UpdateManager.UpdateManager CreateUpdateManager()
        {
            return _createUpdateManager.Create();
        }


        /// <summary>
        /// Asks the service about the brand, client type and current version. When IsNew is false
        /// the result is None; otherwise a main UpdateJob is built.
        /// </summary>
        Maybe<UpdateJob> GetMainUpdateJob(UpdateManager.UpdateManager updateManager, string curVersion)
        {
            var updateInfo = updateManager.CheckUpdateBranched(Global.Labeling.BrandID, Global.Labeling.ClientTypeID, "3.5", curVersion);
            if (!updateInfo.IsNew)
            {
                return Maybe<UpdateJob>.None;
            }

            return CreateMainUpdateJob(curVersion, updateInfo).ToMaybe();
        }


        UpdateJob CreateMainUpdateJob(string curVersion, UpdateInfo mainUpdateInfo)
        {
            return _createUpdateJob.CreateMainUpdateJob(curVersion, mainUpdateInfo);
        }


        /// <summary>
        /// Immutable outcome of a check. The parameterized constructor is private, so outside code
        /// builds values through the three factories.
        /// </summary>
        public struct UpdateResult
        {
            UpdateResult(bool updatesFound, bool shouldExit, Maybe<Exception> error, bool anySuccess)
            {
                UpdatesFound = updatesFound;
                ShouldExit = shouldExit;
                Error = error;
                AnySuccess = anySuccess;
            }


            /// <summary>
            /// Error results also report UpdatesFound as false, which is why CheckNewPlugins
            /// inspects Error only on that branch.
            /// </summary>
            public static UpdateResult CreateWithError(Exception error)
            {
                return new UpdateResult(false, false, error.ToMaybe(), false);
            }


            public static UpdateResult CreateWithNoUpdate()
            {
                return new UpdateResult(false, false, Maybe<Exception>.None, false);
            }


            public static UpdateResult CreateAfterDialog(UpdateDialog updateDialog)
            {
                // UpdatesFound is true whenever the dialog was shown, whatever the user did in it.
                return new UpdateResult(true, updateDialog.ShouldExit, Maybe<Exception>.None, updateDialog.AnySuccess);
            }


            public bool UpdatesFound { get; }
            public bool ShouldExit { get; }
            public Maybe<Exception> Error { get; }
            public bool AnySuccess { get; }
        }
    }
}
