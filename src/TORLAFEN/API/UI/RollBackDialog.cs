using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Lists the program's previous versions from the update service. Rolling back to the chosen
	/// one first asks about the installed plugins that don't fit it, then downloads its installer
	/// and starts it through InstallMainUpdate; the program then has to close.
	/// </summary>
	public sealed class RollBackDialog : DialogBase
	{
		/// <summary>The framework argument the update service is asked with everywhere.</summary>
		private const string FrameworkVersion = "3.5";

		private readonly ICreateUpdateManager _createUpdateManager;
		private readonly IGetCurrentVersion _getCurrentVersion;
		private readonly IGetPluginsForRollback _getPluginsForRollback;
		private readonly IShowRollbackPluginsAlert _showRollbackPluginsAlert;
		private readonly ICreateUpdateJob _createUpdateJob;
		private readonly IDownloadUpdate _downloadUpdate;
		private readonly IInstallMainUpdate _installMainUpdate;
		private readonly ILaunchThread _launchThread;
		private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

		private RollbackJobListView lvVersions;
		private Label lbStatus;
		private Button btnRollback;
		private Button btnCancel;

		/// <summary>
		/// All eight collaborators are required; a null one fails here rather than later on a
		/// worker thread.
		/// </summary>
		public RollBackDialog(ICreateUpdateManager createUpdateManager, IGetCurrentVersion getCurrentVersion,
			IGetPluginsForRollback getPluginsForRollback, IShowRollbackPluginsAlert showRollbackPluginsAlert,
			ICreateUpdateJob createUpdateJob, IDownloadUpdate downloadUpdate, IInstallMainUpdate installMainUpdate,
			ILaunchThread launchThread)
		{
			if (createUpdateManager == null) throw new ArgumentNullException("createUpdateManager");
			if (getCurrentVersion == null) throw new ArgumentNullException("getCurrentVersion");
			if (getPluginsForRollback == null) throw new ArgumentNullException("getPluginsForRollback");
			if (showRollbackPluginsAlert == null) throw new ArgumentNullException("showRollbackPluginsAlert");
			if (createUpdateJob == null) throw new ArgumentNullException("createUpdateJob");
			if (downloadUpdate == null) throw new ArgumentNullException("downloadUpdate");
			if (installMainUpdate == null) throw new ArgumentNullException("installMainUpdate");
			if (launchThread == null) throw new ArgumentNullException("launchThread");

			_createUpdateManager = createUpdateManager;
			_getCurrentVersion = getCurrentVersion;
			_getPluginsForRollback = getPluginsForRollback;
			_showRollbackPluginsAlert = showRollbackPluginsAlert;
			_createUpdateJob = createUpdateJob;
			_downloadUpdate = downloadUpdate;
			_installMainUpdate = installMainUpdate;
			_launchThread = launchThread;

			InitializeComponent();
		}

		public override bool SmartTopMost { get { return false; } }

		/// <summary>
		/// True once the installer of the chosen version was started; the program must close.
		/// </summary>
		public bool ShouldExit { get; private set; }

		/// <summary>
		/// The versions the update service keeps before the running one, as rollback jobs.
		/// </summary>
		public IList<UpdateJob> GetRollbackJobs()
		{
			using (var updateManager = _createUpdateManager.Create())
			{
				var result = updateManager.GetPreviousVersions(Global.Labeling.BrandID, Global.Labeling.ClientTypeID,
					FrameworkVersion, _getCurrentVersion.Get());
				if (!result.OK)
				{
					// A failed request surfaces as an exception; OnShown catches it and shows its
					// message in the status line.
					throw new Exception(result.ErrorText);
				}

				var jobs = new List<UpdateJob>();
				// A missing version list counts as no previous versions rather than an error.
				foreach (var info in result.VersionList ?? new UpdateManager.UpdateInfo[0])
				{
					jobs.Add(_createUpdateJob.CreateRollbackJob(info));
				}
				return jobs;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			lbStatus.Text = Resources.Localize("Getting previous versions...");
			// The service call runs off the UI thread, so every control update below goes through
			// Invoke.
			_launchThread.Launch(() =>
			{
				try
				{
					var jobs = GetRollbackJobs();
					Invoke(() =>
					{
						lvVersions.List.AddRange(jobs);
						lbStatus.Text = jobs.Count == 0 ? Resources.Localize("No previous versions found") : string.Empty;
						// Rollback stays disabled unless at least one version came back.
						btnRollback.Enabled = jobs.Count > 0;
					});
				}
				catch (Exception ex)
				{
					Invoke(() => lbStatus.Text = Resources.Localize("Couldn't get previous versions: {0}", ex.Message));
				}
			});
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling here stops a running download when the dialog closes before it finishes.
			_cancellationTokenSource.Cancel();
			base.OnClosing(e);
		}

		private void btnRollback_Click(object sender, EventArgs e)
		{
			var job = lvVersions.SelectedObject;
			// A version without update info has no installer link, so clicking does nothing.
			if (job == null || !job.UpdateInfo.HasValue)
			{
				return;
			}

			// Both stay disabled while a rollback runs, so a second one can't start; ResetControls
			// turns them back on when the user declines or the rollback fails or ends without a
			// file.
			btnRollback.Enabled = false;
			lvVersions.Enabled = false;
			_launchThread.Launch(() => RollbackTo(job));
		}

		/// <summary>
		/// Plugins that don't fit the chosen version are rolled back after the main rollback (by the
		/// start's plugin check); the user confirms first.
		/// </summary>
		private void RollbackTo(UpdateJob job)
		{
			try
			{
				IList<PluginUpdateInfo> plugins;
				using (var updateManager = _createUpdateManager.Create())
				{
					var pluginList = updateManager.GetPluginList(Global.Labeling.BrandID, Global.Labeling.ClientTypeID,
						FrameworkVersion, job.NewVersion);
					// If the plugin list can't be fetched, the alert is still shown, with no
					// plugins in it.
					plugins = pluginList != null && pluginList.OK
						? _getPluginsForRollback.Get(pluginList.PluginUdateList)
						: new List<PluginUpdateInfo>();
				}

				bool proceed = true;
				// The alert runs on the UI thread; its answer decides whether the download starts.
				Invoke(() => proceed = _showRollbackPluginsAlert.Show(plugins, job.NewVersion));
				if (!proceed)
				{
					Invoke(ResetControls);
					return;
				}

				_downloadUpdate.Download(job.UpdateInfo.Value.Link,
					(format, args) => Invoke(() => lbStatus.Text = Resources.Localize(format, args)),
					_cancellationTokenSource.Token)
					.Match(filePath =>
					{
						_installMainUpdate.Install(filePath, job.IsCritical);
						// Set only after Install returns, and before the dialog closes with OK.
						ShouldExit = true;
						Invoke(() =>
						{
							DialogResult = DialogResult.OK;
							Close();
						});
					},
					() => Invoke(ResetControls));
			}
			catch (Exception ex)
			{
				Invoke(() =>
				{
					lbStatus.Text = Resources.Localize("Rollback failed: {0}", ex.Message);
					ResetControls();
				});
			}
		}

		private void ResetControls()
		{
			btnRollback.Enabled = true;
			lvVersions.Enabled = true;
		}

		private void Invoke(Net4Action action)
		{
			ControlExtensions.TryInvoke(this, action);
		}

		private void InitializeComponent()
		{
			lvVersions = new RollbackJobListView();
			lbStatus = new Label();
			btnRollback = new Button();
			btnCancel = new Button();
			SuspendLayout();

			lvVersions.ColumnView = new RollbackJobView();
			lvVersions.FullRowSelect = true;
			lvVersions.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvVersions.Name = "lvVersions";
			lvVersions.OwnerDraw = true;
			lvVersions.View = View.Details;
			lvVersions.VirtualMode = true;
			lvVersions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lvVersions.Location = new Point(8, 8);
			lvVersions.Size = new Size(384, 220);

			lbStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lbStatus.Location = new Point(8, 236);
			lbStatus.Size = new Size(384, 20);

			btnRollback.Text = Resources.Localize("Rollback");
			btnRollback.Enabled = false;
			btnRollback.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnRollback.Location = new Point(228, 262);
			btnRollback.Size = new Size(80, 26);
			btnRollback.Click += btnRollback_Click;

			btnCancel.Text = Resources.Localize("Cancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.Location = new Point(312, 262);
			btnCancel.Size = new Size(80, 26);

			ClientSize = new Size(400, 296);
			Controls.Add(lvVersions);
			Controls.Add(lbStatus);
			Controls.Add(btnRollback);
			Controls.Add(btnCancel);
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "RollBackDialog";
			Text = Resources.Localize("Rollback");
			ResumeLayout(false);
		}
	}
}
