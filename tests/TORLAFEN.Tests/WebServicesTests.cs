using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.AutochartistService;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI;
using WebServices;
using Xunit;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The updater, the rollback and the error report against the web services'
    /// stand-in, through the classes the program composes (CompositionRoot).
    /// </summary>
    public class WebServicesTests
    {
        class FixedVersion : IGetCurrentVersion
        {
            readonly string _version;

            public FixedVersion(string version)
            {
                _version = version;
            }

            public string Get()
            {
                return _version;
            }
        }

        /// <summary>The program's update dialogs, closed as soon as they are shown; keeps the main update offered.</summary>
        class ClosingUpdateDialogs : ICreateUpdateDialog
        {
            readonly ICreateUpdateDialog _createUpdateDialog;
            /// <summary>
            /// Starts as None and is overwritten by each Create call, so a check that never asks
            /// for a dialog leaves it None.
            /// </summary>
            public Maybe<UpdateJob> MainUpdate = Maybe<UpdateJob>.None;

            public ClosingUpdateDialogs(ICreateUpdateDialog createUpdateDialog)
            {
                _createUpdateDialog = createUpdateDialog;
            }

            public UpdateDialog Create(Maybe<UpdateJob> mainUpdate, IList<UpdateJob> currentVersionPluginUpdateJobs, IList<UpdateJob> newVersionPluginUpdateJobs)
            {
                MainUpdate = mainUpdate;
                UpdateDialog dialog = _createUpdateDialog.Create(mainUpdate, currentVersionPluginUpdateJobs, newVersionPluginUpdateJobs);
                dialog.StoreParameters = false;
                // The dialog closes as soon as it is shown, so a check that opens it goes on
                // without user input.
                dialog.Shown += (s, e) => dialog.Close();
                return dialog;
            }
        }

        /// <summary>
        /// One converter is shared by the job factory and by the plugin jobs that NewCheckUpdates
        /// builds.
        /// </summary>
        static readonly ConvertVersion s_convertVersion = new ConvertVersion();
        static readonly CreateUpdateJob s_createUpdateJob = new CreateUpdateJob(s_convertVersion);
        /// <summary>
        /// Shared by the update dialog, the plugin jobs, the rollback dialog and the direct
        /// download in the first test.
        /// </summary>
        static readonly DownloadUpdate s_downloadUpdate = new DownloadUpdate(new WriteFileBytes(), new GetWebClientUpdateFilePath());

        static CreateUpdateDialog NewCreateUpdateDialog()
        {
            // The same LaunchThread goes to the dialog and to RunParallel.
            var launchThread = new LaunchThread();
            return new CreateUpdateDialog(launchThread, new GetLocalization(), new InstallMainUpdate(new VerifySignature(), new StartProcess()),
                new RunParallel(launchThread),
                new RunPluginUpdateJob(s_downloadUpdate, new InstallPluginUpdate(new VerifySignature(), new RunProcessSynchronous()), new RemovePlugin(), new GetLocalization()),
                s_downloadUpdate);
        }

        static CheckUpdates NewCheckUpdates(string currentVersion, ICreateUpdateDialog createUpdateDialog)
        {
            // Each call gives a new CheckUpdates that differs only in the reported current version
            // and the dialog factory.
            return new CheckUpdates(new FixedVersion(currentVersion), new CreateUpdateManager(), s_createUpdateJob,
                createUpdateDialog, new GetPluginUpdateJobs(s_convertVersion, s_createUpdateJob));
        }

        [Fact]
        public void UpdateCheckOffersTheNewerVersionAndNotTheCurrentOne()
        {
            Assert.NotNull(TestWebServer.Url);

            var older = new ClosingUpdateDialogs(NewCreateUpdateDialog());
            CheckUpdates.UpdateResult found = NewCheckUpdates("3.5.1.0", older).Check(false, false);
            // If there is an error, it becomes the failure message.
            Assert.False(found.Error.HasValue, found.Error.HasValue ? found.Error.Value.ToString() : null);
            Assert.True(found.UpdatesFound);
            Assert.Equal("3.5.2.0", older.MainUpdate.Value.NewVersion);
            Assert.EndsWith("/files/TraderSetup-3.5.2.0.exe", older.MainUpdate.Value.UpdateInfo.Value.Link);
            // Downloads run on a thread of their own in the dialog, away from the UI thread's context.
            string link = older.MainUpdate.Value.UpdateInfo.Value.Link;
            // Result blocks this thread until the download ends. The progress callback does
            // nothing, and the token is never cancelled.
            Maybe<string> installer = System.Threading.Tasks.Task.Run(() => s_downloadUpdate.Download(link, (format, args) => { }, new CancellationTokenSource().Token)).Result;
            // The downloaded installer keeps the file name from the link, and its text names the
            // version it installs.
            Assert.Equal("TraderSetup-3.5.2.0.exe", System.IO.Path.GetFileName(installer.Value));
            Assert.Contains("Trader 3.5.2.0", System.IO.File.ReadAllText(installer.Value));

            var newest = new ClosingUpdateDialogs(NewCreateUpdateDialog());
            // Checked as the newest version there is no update, so MainUpdate must end as None.
            CheckUpdates.UpdateResult none = NewCheckUpdates("3.5.2.0", newest).Check(false, false);
            Assert.False(none.Error.HasValue);
            Assert.False(none.UpdatesFound);
            Assert.False(newest.MainUpdate.HasValue);
        }

        [Fact]
        public void RollbackListsThePreviousVersionsFromTheService()
        {
            Assert.NotNull(TestWebServer.Url);
            var createRollbackDialog = new CreateRollbackDialog(new CreateUpdateManager(), new FixedVersion("3.5.2.0"),
                new GetPluginsForRollback(new CreateVersion(s_convertVersion)), new ShowRollbackPluginsAlert(),
                s_createUpdateJob, s_downloadUpdate, new InstallMainUpdate(new VerifySignature(), new StartProcess()), new LaunchThread());

            using (RollBackDialog dialog = createRollbackDialog.Create())
            {
                IList<UpdateJob> jobs = dialog.GetRollbackJobs();

                Assert.Equal(new[] { "3.5.1.0", "3.5.0.0" }, jobs.Select(j => j.NewVersion).ToArray());
                // Each job's link names its own version's installer.
                Assert.All(jobs, j => Assert.EndsWith("/files/TraderSetup-" + j.NewVersion + ".exe", j.UpdateInfo.Value.Link));
            }
        }

        [Fact]
        public void ErrorReportReachesTheSipService()
        {
            Assert.NotNull(TestWebServer.Url);
            string text = "Test failure " + Guid.NewGuid();

            using (var dialog = new ErrorReportSendingDialog("demo", text))
            {
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
            }

            Assert.Contains(ServiceData.Current.ErrorReports, r => r.Sender == "demo" && r.Description == text);
        }

        /// <summary>
        /// Research &amp; Ideas &gt; Autochartist Completed Patterns (MainForm.actAutochartist_Click): the
        /// panel lists the service's completed patterns.
        /// </summary>
        [Fact]
        public void TheAutochartistPanelListsTheServicesPatterns()
        {
            Assert.NotNull(TestWebServer.Url);
            // The user the log-on dialog took (MainForm.Connect), whom the panel names to the service.
            Global.LoggedUserName = Global.LoggedUserPassword = "demo";
            // The panel changes its controls from the client's events, so those events must come
            // on this thread.
            TORLAFEN.API.TORLAFENClient client = TestServer.LogOnForPanels();
            var form = new Form();
            try
            {
                var panel = new AutochartistPanel(AutochartistRequestType.CompletedPatterns) { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                panel.CheckShowStatus();
                var list = (ListView)panel.ListView;
                // The list is virtual, so its size grows only once patterns arrive. DoEvents lets
                // them reach the panel while the test waits.
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return list.VirtualListSize > 0; }), "the panel lists no patterns");
                // The texts are sorted first, so the order in which the service lists the patterns
                // does not matter.
                Assert.Equal(new[] { "CLZ5", "ESZ5", "FDAXZ5" }, Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].Text).OrderBy(t => t));
            }
            finally
            {
                // Runs even when an assertion fails: the client disconnects first, then the form
                // is disposed.
                client.Disconnect();
                form.Dispose();
            }
        }
    }
}
