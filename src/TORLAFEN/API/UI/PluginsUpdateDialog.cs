using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Lists the plugins the update service offers for this version: installed ones up to date are
	/// fixed, the others can be ticked and installed; an installed plugin can be removed. "Check
	/// for new plugins" closes with Yes, which starts that check.
	/// </summary>
	public sealed class PluginsUpdateDialog : DialogBase
	{
		private readonly ICreateUpdateJob _createUpdateJob;
		private readonly IDownloadUpdate _downloadUpdate;
		private readonly IInstallPluginUpdate _installPluginUpdate;
		private readonly IRemovePlugin _removePlugin;
		private readonly ILaunchThread _launchThread;
		private readonly IRunParallel _runParallel;
		/// <summary>
		/// Cancelled when the dialog closes, so downloads still running stop, and a download that
		/// finishes after closing is not installed.
		/// </summary>
		private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

		private UpdatePluginJobListView lvPlugins;
		private Button btnInstall;
		private Button btnRemove;
		private Button btnCheckNew;
		private Button btnClose;

		public PluginsUpdateDialog(ICreateUpdateJob createUpdateJob, IDownloadUpdate downloadUpdate,
			IInstallPluginUpdate installPluginUpdate, IRemovePlugin removePlugin,
			ILaunchThread launchThread, IRunParallel runParallel,
			UpdateManager.PluginUpdateInfoResult pluginUpdateInfoResult)
		{
			if (createUpdateJob == null) throw new ArgumentNullException("createUpdateJob");
			if (downloadUpdate == null) throw new ArgumentNullException("downloadUpdate");
			if (installPluginUpdate == null) throw new ArgumentNullException("installPluginUpdate");
			if (removePlugin == null) throw new ArgumentNullException("removePlugin");
			if (launchThread == null) throw new ArgumentNullException("launchThread");
			if (runParallel == null) throw new ArgumentNullException("runParallel");
			if (pluginUpdateInfoResult == null) throw new ArgumentNullException("pluginUpdateInfoResult");

			_createUpdateJob = createUpdateJob;
			_downloadUpdate = downloadUpdate;
			_installPluginUpdate = installPluginUpdate;
			_removePlugin = removePlugin;
			_launchThread = launchThread;
			_runParallel = runParallel;

			InitializeComponent();
			// Must come after InitializeComponent, which creates the list view.
			lvPlugins.List.AddRange(GetJobs(pluginUpdateInfoResult));
		}

		public override bool SmartTopMost { get { return false; } }

		/// <summary>
		/// Opens a plugin's user guide in the browser.
		/// </summary>
		public static void ClickUserGuid(UpdateJob job)
		{
			job.UserManualUrl.MaybeExecute(url =>
			{
				try
				{
					Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = url });
				}
				catch (Exception ex)
				{
					MessageDialog.AlertExceptionMessage(OwnerStyle.WindowManager, ex, false);
				}
			});
		}

		/// <summary>
		/// One job a listed plugin. A plugin is offered for install when it isn't installed or the
		/// installed one is older; the progress column shows the installed version.
		/// </summary>
		private IEnumerable<UpdateJob> GetJobs(UpdateManager.PluginUpdateInfoResult result)
		{
			var installed = Plugins.Plugins.GetPluginMetadata();
			var jobs = new List<UpdateJob>();
			// A result without a list shows an empty dialog.
			foreach (var info in result.PluginUdateList ?? new UpdateManager.UpdateInfo[0])
			{
				// The lambda captures this per-iteration copy.
				var info1 = info;
				var installedInfo = installed.Find(p => p.ClientId == info1.ClientTypeID);
				// A plugin whose versions can't be compared (see IsOlder) counts as up to date
				// when installed, so it is not offered.
				info.IsNew = installedInfo == null || IsOlder(installedInfo.Version, info.Version);
				string progress = installedInfo == null ? "" : Resources.Localize("Installed {0}", installedInfo.Version);
				jobs.Add(_createUpdateJob.CreateInProgressPluginUpdateJob(info, progress));
			}
			return jobs;
		}

		private static bool IsOlder(string installedVersion, string listedVersion)
		{
			System.Version installed, listed;
			var convert = new ConvertVersion();
			// Either version failing to convert or parse makes this false. A null conversion
			// counts as unparsable.
			if (!System.Version.TryParse(convert.Convert(installedVersion) ?? "", out installed) ||
				!System.Version.TryParse(convert.Convert(listedVersion) ?? "", out listed))
			{
				return false;
			}
			return installed < listed;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Cancel before closing so parallel installs see the flag before the form goes away.
			_cancellationTokenSource.Cancel();
			base.OnClosing(e);
		}

		private void btnInstall_Click(object sender, EventArgs e)
		{
			var jobs = new List<UpdateJob>();
			foreach (UpdateJob job in lvPlugins.List)
			{
				// Jobs installed earlier in this session have IsNew cleared and are skipped, so
				// installing twice does nothing more.
				if (job.ShouldUpdate && job.UpdateInfo.HasValue && job.UpdateInfo.Value.IsNew)
					jobs.Add(job);
			}
			if (jobs.Count == 0)
			{
				return;
			}

			// Buttons and list stay disabled until every install action has returned, so no
			// removal or second batch overlaps a running one.
			SetButtonsEnabled(false);
			var actions = jobs.ConvertAll(job => (Net4Action)(() => Install(job)));
			_launchThread.Launch(() =>
			{
				_runParallel.Run(actions.ToArray());
				// Runs on the worker thread after all actions finish; re-enabling must go back to
				// the UI thread.
				Invoke(() => SetButtonsEnabled(true));
			});
		}

		private void Install(UpdateJob job)
		{
			var info = job.UpdateInfo.Value;
			_downloadUpdate.Download(info.Link, (format, args) => ReportProgress(job, format, args), _cancellationTokenSource.Token)
				.MaybeExecute(filePath =>
				{
					// A dialog closed during the download leaves the file uninstalled.
					if (!_cancellationTokenSource.IsCancelled &&
						_installPluginUpdate.Install(filePath, (format, args) => ReportProgress(job, format, args)))
					{
						// Cleared only on success; a failed install keeps the job ticked and new,
						// so Install retries it.
						info.IsNew = false;
						job.ShouldUpdate = false;
					}
				});
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			var job = lvPlugins.SelectedObject;
			// Plugin metadata is read again because installs in this session may have changed it.
			// Only installed plugins can be removed.
			if (job == null || Plugins.Plugins.GetPluginMetadata().Find(p => p.ClientId == job.ClientId) == null)
			{
				return;
			}
			if (!MessageDialog.Confirm(OwnerStyle.WindowManager, Resources.Localize("Remove plugin {0}?", job.Title), Text, true))
			{
				return;
			}
			if (_removePlugin.Remove(job.ClientId, (format, args) => ReportProgress(job, format, args)))
			{
				// A removed plugin becomes installable again.
				job.UpdateInfo.MaybeExecute(info => info.IsNew = true);
				lvPlugins.List.Changed(job);
			}
		}

		private void ReportProgress(UpdateJob job, string format, object[] args)
		{
			// Called from worker threads during installs. Only the repaint is marshalled to the UI
			// thread.
			job.Progress = Resources.Localize(format, args);
			Invoke(() => lvPlugins.List.Changed(job));
		}

		private void Invoke(Net4Action action)
		{
			ControlExtensions.TryInvoke(this, action);
		}

		private void SetButtonsEnabled(bool enabled)
		{
			btnInstall.Enabled = enabled;
			btnRemove.Enabled = enabled;
			btnCheckNew.Enabled = enabled;
			lvPlugins.Enabled = enabled;
		}

		private void InitializeComponent()
		{
			lvPlugins = new UpdatePluginJobListView();
			btnInstall = new Button();
			btnRemove = new Button();
			btnCheckNew = new Button();
			btnClose = new Button();
			SuspendLayout();

			lvPlugins.ColumnView = new UpdatePluginJobView();
			lvPlugins.FullRowSelect = true;
			lvPlugins.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvPlugins.Name = "lvPlugins";
			lvPlugins.OwnerDraw = true;
			lvPlugins.View = View.Details;
			lvPlugins.VirtualMode = true;
			lvPlugins.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lvPlugins.Location = new Point(8, 8);
			lvPlugins.Size = new Size(544, 260);

			btnCheckNew.Text = Resources.Localize("Check for new plugins");
			btnCheckNew.DialogResult = DialogResult.Yes;
			btnCheckNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnCheckNew.Location = new Point(8, 280);
			btnCheckNew.Size = new Size(150, 26);

			btnRemove.Text = Resources.Localize("Remove");
			btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnRemove.Location = new Point(304, 280);
			btnRemove.Size = new Size(80, 26);
			btnRemove.Click += btnRemove_Click;

			btnInstall.Text = Resources.Localize("Install");
			btnInstall.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnInstall.Location = new Point(388, 280);
			btnInstall.Size = new Size(80, 26);
			btnInstall.Click += btnInstall_Click;

			btnClose.Text = Resources.Localize("Close");
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnClose.Location = new Point(472, 280);
			btnClose.Size = new Size(80, 26);

			ClientSize = new Size(560, 314);
			Controls.Add(lvPlugins);
			Controls.Add(btnCheckNew);
			Controls.Add(btnRemove);
			Controls.Add(btnInstall);
			Controls.Add(btnClose);
			CancelButton = btnClose;
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "PluginsUpdateDialog";
			Text = Resources.Localize("Plugins");
			ResumeLayout(false);
		}
	}
}
