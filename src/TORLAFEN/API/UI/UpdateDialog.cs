/*
 * A Windows Forms dialog that lists the main-application update and plugin update jobs, installs
 * the ones the user has ticked, and reports whether the program must exit afterwards. The list is
 * filled once at construction and rebuilt whenever the main job's ShouldUpdate flag changes, so
 * the plugin jobs shown always match the main version chosen. Pressing install hands the work to a
 * launched thread, which runs every plugin job and at most one main download in parallel. Plugin
 * outcomes go into _jobResults, while a successful main download leaves a pending install action
 * that only runs when the dialog closes. The UI is then updated through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI.View;
using TORLAFEN.UI;
using Tools = TORLAFEN.Tools;
using ControlExtensions = TORLAFEN.ControlExtensions;

namespace TORLAFEN.API.UI
{
    public sealed class UpdateDialog : DialogBase
    {
        private readonly ILaunchThread _launchThread;
        private readonly IGetLocalization _getLocalization;
        private readonly IInstallMainUpdate _installMainUpdate;
        private readonly IRunParallel _runParallel;
        private readonly IRunPluginUpdateJob _runPluginUpdateJob;
        private readonly IDownloadUpdate _downloadUpdate;
        /// <summary>
        /// Optional main-application job; when it is absent, only the current-version plugin jobs
        /// are listed.
        /// </summary>
        private readonly Maybe<UpdateJob> _mainUpdateJob;
        /// <summary>
        /// Listed together with the main job when the main job is not set to update, and listed
        /// alone when there is no main job.
        /// </summary>
        private readonly IList<UpdateJob> _currentVersionPluginUpdateJobs;
        /// <summary>
        /// Listed instead of the current-version plugin jobs once the main job's ShouldUpdate is
        /// true.
        /// </summary>
        private readonly IList<UpdateJob> _newVersionPluginUpdateJobs;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnInstall;
        private UpdateJobListView lvUpdateJobs;
        private Button btnReleaseNotes;
        /// <summary>
        /// Shared by every plugin job and by the main download, and cancelled when the dialog
        /// closes, so running work is told to stop.
        /// </summary>
        private readonly CancellationTokenSource _updateCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Success flag per plugin job, written from the parallel update actions; main-application
        /// results are never stored here.
        /// </summary>
        private readonly SafeDictionary<UpdateJob, bool> _jobResults = new SafeDictionary<UpdateJob, bool>();
        /// <summary>
        /// Set only when the main download returns a file path; its presence counts as main-update
        /// success and supplies the install that runs on closing.
        /// </summary>
        private Maybe<Net4Action> _installMainUpdateAction = Maybe<Net4Action>.None;

        public UpdateDialog(
            ILaunchThread launchThread,
            IGetLocalization getLocalization,
            IInstallMainUpdate installMainUpdate,
            IRunParallel runParallel,
            IRunPluginUpdateJob runPluginUpdateJob,
            IDownloadUpdate downloadUpdate,
            Maybe<UpdateJob> mainUpdateJob,
            IList<UpdateJob> currentVersionPluginUpdateJobs,
            IList<UpdateJob> newVersionPluginUpdateJobs)
        {
            if (launchThread == null) throw new ArgumentNullException("launchThread");
            if (getLocalization == null) throw new ArgumentNullException("getLocalization");
            if (installMainUpdate == null) throw new ArgumentNullException("installMainUpdate");
            if (runParallel == null) throw new ArgumentNullException("runParallel");
            if (runPluginUpdateJob == null) throw new ArgumentNullException("runPluginUpdateJob");
            if (downloadUpdate == null) throw new ArgumentNullException("downloadUpdate");
            // The cast to object tests the reference itself, so an equality operator defined on
            // Maybe cannot affect the null check.
            if ((object)mainUpdateJob == null) throw new ArgumentNullException("mainUpdateJob");
            if (currentVersionPluginUpdateJobs == null) throw new ArgumentNullException("currentVersionPluginUpdateJobs");
            if (newVersionPluginUpdateJobs == null) throw new ArgumentNullException("newVersionPluginUpdateJobs");

            InitializeComponent();
            _launchThread = launchThread;
            _getLocalization = getLocalization;
            _installMainUpdate = installMainUpdate;
            _runParallel = runParallel;
            _runPluginUpdateJob = runPluginUpdateJob;
            _downloadUpdate = downloadUpdate;
            _mainUpdateJob = mainUpdateJob;
            _currentVersionPluginUpdateJobs = currentVersionPluginUpdateJobs;
            _newVersionPluginUpdateJobs = newVersionPluginUpdateJobs;

            // Fills the list before the handler below is attached, so the first build does not
            // depend on any ShouldUpdate event.
            RefreshUpdateList();

            // Toggling the main job rebuilds the list, which swaps between the two plugin job
            // lists.
            _mainUpdateJob.MaybeExecute(
                x => x.ShouldUpdateChanged += RefreshUpdateList
                );
        }

        public override bool SmartTopMost { get { return false; } }

        /// <summary>
        /// The update check of the starters that take a static check (Starter&lt;MainForm&gt;): the
        /// updater is composed as CompositionRoot composes it. False when the program has to exit
        /// for the update.
        /// </summary>
        public static bool CheckUpdate()
        {
            var convertVersion = new ConvertVersion();
            var createUpdateJob = new CreateUpdateJob(convertVersion);
            var downloadUpdate = new DownloadUpdate(new WriteFileBytes(), new GetWebClientUpdateFilePath());
            var launchThread = new LaunchThread();
            var getLocalization = new GetLocalization();
            var runPluginUpdateJob = new RunPluginUpdateJob(downloadUpdate,
                new InstallPluginUpdate(new VerifySignature(), new RunProcessSynchronous()), new RemovePlugin(), getLocalization);
            var createUpdateDialog = new CreateUpdateDialog(launchThread, getLocalization, new InstallMainUpdate(new VerifySignature(), new StartProcess()),
                new RunParallel(launchThread), runPluginUpdateJob, downloadUpdate);
            var checkUpdates = new CheckUpdates(new GetCurrentVersion(), new CreateUpdateManager(), createUpdateJob,
                createUpdateDialog, new GetPluginUpdateJobs(convertVersion, createUpdateJob));
            // Inverts the result, so true means the program may keep running.
            return !checkUpdates.Check(false, true).ShouldExit;
        }
        /// <summary>
        /// True when at least one plugin job recorded success; the main download has no effect on
        /// it.
        /// </summary>
        public bool AnySuccess { get; private set; }

        /// <summary>
        /// The label set here is overwritten by a later list refresh or when the install run
        /// finishes.
        /// </summary>
        public void SetCancelButtonText(string text)
        {
            btnCancel.Text = text;
        }

        /// <summary>
        /// Set to true at once when a rollback is listed, and recomputed after an install run.
        /// </summary>
        public bool ShouldExit { get; private set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancellation comes before the main install so that downloads or plugin jobs still
            // running receive it first.
            _updateCancellationTokenSource.Cancel();
            _installMainUpdateAction.MaybeExecute(action =>
            {
                try
                {
                    action();
                }
                catch
                {
                    // A failing install only shows an alert; the dialog still closes.
                    MessageDialog.AlertLocalized(FindForm(), "Update wasn't successful, please try again or reinstall application manually");
                }
            });
            base.OnClosing(e);
        }

        private IList<UpdateJob> GetSelectedJobs()
        {
            // Only jobs currently ticked (ShouldUpdate) are returned, taken from what the list
            // shows.
            return Tools.AsList(Tools.Where(Tools.AsList(lvUpdateJobs.List), job => job.ShouldUpdate));
        }

        private void RefreshUpdateList()
        {
            lvUpdateJobs.List.Clear();
            lvUpdateJobs.List.AddRange(GetUpdateJobs());
            // Rollback takes precedence over a critical job; only this branch relabels the install
            // button, and it never resets ShouldExit back to false.
            if (Tools.Any(lvUpdateJobs.List, p => p.IsRollback))
            {
                Text = Resources.Localize("Incompatible Plugins rollback!");
                btnCancel.Text = Resources.Localize("Cancel");
                btnInstall.Text = Resources.Localize("Rollback");
                ShouldExit = true;
            }
            else if (Tools.Any(lvUpdateJobs.List, p => p.IsCritical))
            {
                Text = Localize("Mandatory Update!");
                btnCancel.Text = Localize("Cancel");
            }
            else
            {
                Text = Localize("Software Update");
                btnCancel.Text = Localize("Remind Me Later");
            }
        }

        private IEnumerable<UpdateJob> GetUpdateJobs()
        {
            // No main job gives [current plugins]. A main job not set to update gives [main,
            // current plugins]. A main job set to update gives [main, new-version plugins].
            return _mainUpdateJob.Map(
                    main => Tools.Concat(
                        Tools.ToEnumerable(main),
                        main.ShouldUpdate ? _newVersionPluginUpdateJobs : _currentVersionPluginUpdateJobs
                        )
                ).ValueOrDefault(
                    _currentVersionPluginUpdateJobs
                );
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var jobs = GetSelectedJobs();
            // With nothing ticked, the click does nothing and the controls stay enabled.
            if (!Tools.Any(jobs))
            {
                return;
            }
            btnInstall.Enabled = false;
            btnCancel.Text = "Cancel";
            lvUpdateJobs.Enabled = false;
            _launchThread.Launch(
                () =>
                {
                    // Plugin actions come first, then the optional main action.
                    _runParallel.Run(Tools.ToArray(
                        Tools.MaybeConcat(
                            GetPluginUpdateActions(jobs),
                            GetMainUpdateAction(jobs)))
                            );

                    // This reads _jobResults after Run returns, so it counts only plugin results
                    // recorded by then.
                    AnySuccess = Tools.Any(_jobResults.LockedValues, isSuccess => isSuccess);
                    // This code runs on the launched thread, so the control updates are marshalled
                    // back to the form.
                    Invoke(
                        () =>
                        {
                            btnCancel.Text = GetCancelButtonText();
                            ShouldExit = GetShouldExit();
                            SetListReadOnly();
                        });
                });
        }

        private IEnumerable<Net4Action> GetPluginUpdateActions(IList<UpdateJob> jobs)
        {
            return Tools.Select(Tools.Where(jobs, job => !job.IsMainApp), job => (Net4Action)(() => UpdatePlugin(job)));
        } 

        private Maybe<Net4Action> GetMainUpdateAction(IList<UpdateJob> jobs)
        {
            // Only the first main job that has UpdateInfo is used; if there is none, no main
            // action is added.
            return Tools.MaybeFirst(jobs, job => job.IsMainApp && job.UpdateInfo.HasValue).Map(job => (Net4Action)(() => UpdateMain(job)));
        }
        private void UpdatePlugin(UpdateJob job)
        {
            _jobResults[job] = _runPluginUpdateJob.Run(job, ReportProgress, _updateCancellationTokenSource.Token);
        }

        private Maybe<Net4Action> UpdateMain(UpdateJob job)
        {
            return _installMainUpdateAction =
                DownloadMainUpdate(job)
                    .Map(filePath => (Net4Action)(() => _installMainUpdate.Install(filePath, job.IsCritical))
                    );
        }

        private Maybe<string> DownloadMainUpdate(UpdateJob j)
        {
            // Progress text is localized from the format and arguments before it is shown in the
            // job's row. This is only reached for jobs whose UpdateInfo has a value, so Value is
            // present.
            return _downloadUpdate.Download(j.UpdateInfo.Value.Link, (string format, object[] args) => ReportProgress(j, Localize(format, args)), _updateCancellationTokenSource.Token);
        }

        private void Invoke(Net4Action action)
        {
            ControlExtensions.TryInvoke(this, action);
        }

        private bool GetShouldExit()
        {
            // For example, a critical main job whose download failed still forces exit, and so
            // does a failed critical plugin job.
            return IsMainUpdateSuccess() || IsMainUpdateCritical() || IsAnyCriticalFailed() || IsAnyRollbackFailed();
        }

        private bool IsAnyRollbackFailed()
        {
            // The two tests are independent: a rollback job anywhere plus a failed job anywhere
            // returns true, even if they are different jobs.
            return Tools.Any(_jobResults.LockedDictionary, pair => pair.Key.IsRollback) 
                && Tools.Any(_jobResults.LockedDictionary, pair => !pair.Value);
        }

        private bool IsMainUpdateSuccess()
        {
            // Success here means the file was downloaded; the install itself only runs on closing.
            return _installMainUpdateAction.HasValue;
        }

        private bool IsMainUpdateCritical()
        {
            // False when there is no main job.
            return _mainUpdateJob.Map(main => main.IsCritical).ValueOrDefault(false);
        }

        private bool IsAnyCriticalFailed()
        {
            return Tools.Any(_jobResults.LockedDictionary, j => j.Key.IsCritical && !j.Value);
        }
        
        private string GetCancelButtonText()
        {
            // "Restart Program" appears because a downloaded main update is installed as the
            // dialog closes.
            return Localize(IsMainUpdateSuccess() ? "Restart Program" : "Close");
        }

        private void ReportProgress(UpdateJob job, string text)
        {
            // Progress is set on the calling thread, and only the row refresh is marshalled to the
            // form.
            job.Progress = text;
            Invoke(() =>
            {
                lvUpdateJobs.List.Changed(job);
            });
        }

        private string Localize(string text, params object[] args)
        {
            return _getLocalization.Get(text, args);
        }

        private void SetListReadOnly()
        {
            // The list is enabled again so it can be browsed, while ReadOnly and grey colours stop
            // further ticking.
            lvUpdateJobs.Enabled = true;
            lvUpdateJobs.ReadOnly = true;
            lvUpdateJobs.BackColor = SystemColors.Control;
            lvUpdateJobs.ForeColor = SystemColors.GrayText;
        }

        private void btnReleaseNotes_Click(object sender, EventArgs e)
        {
            // The release notes cover every listed job, not just the ticked ones.
            var dialog = new ReleaseNotesDialog(lvUpdateJobs.List);
            dialog.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel carries DialogResult.OK, so pressing it closes the form and triggers
        /// OnClosing; btnInstall is wired to btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(UpdateDialog));
            var updateJobView = new UpdateJobView();
            btnCancel = new Button();
            btnInstall = new Button();
            lvUpdateJobs = new UpdateJobListView();
            btnReleaseNotes = new Button();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.OK;
            btnCancel.Name = "btnCancel";
            // 
            // btnInstall
            // 
            resources.ApplyResources(btnInstall, "btnInstall");
            btnInstall.Name = "btnInstall";
            btnInstall.Click += btnOK_Click;
            // 
            // lvUpdateJobs
            // 
            lvUpdateJobs.AllowColumnReorder = true;
            resources.ApplyResources(lvUpdateJobs, "lvUpdateJobs");
            lvUpdateJobs.ColumnView = updateJobView;
            lvUpdateJobs.CustomColor = CustomColor.Alternate;
            lvUpdateJobs.FullRowSelect = true;
            lvUpdateJobs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvUpdateJobs.MultiSelect = false;
            lvUpdateJobs.Name = "lvUpdateJobs";
            lvUpdateJobs.OwnerDraw = true;
            lvUpdateJobs.SelectedObject = null;
            lvUpdateJobs.SortColumn = "UpdateJob";
            lvUpdateJobs.SortReverse = false;
            lvUpdateJobs.UseCompatibleStateImageBehavior = false;
            lvUpdateJobs.View = View.Details;
            lvUpdateJobs.VirtualMode = true;
            // 
            // btnReleaseNotes
            // 
            resources.ApplyResources(btnReleaseNotes, "btnReleaseNotes");
            btnReleaseNotes.Name = "btnReleaseNotes";
            btnReleaseNotes.Click += btnReleaseNotes_Click;
            // 
            // UpdateDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnReleaseNotes);
            Controls.Add(lvUpdateJobs);
            Controls.Add(btnCancel);
            Controls.Add(btnInstall);
            FormBorderStyle = FormBorderStyle.Sizable;
            Name = "UpdateDialog";
            ResumeLayout(false);
        }
    }
}
