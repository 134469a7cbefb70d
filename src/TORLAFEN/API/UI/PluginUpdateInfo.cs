namespace TORLAFEN.API.UI
{
	/// <summary>
	/// An installed plugin together with the version of it that the update service lists for the
	/// program's version.
	/// </summary>
	public class PluginUpdateInfo
	{
		public PluginUpdateInfo(UpdateManager.UpdateInfo updateInfo, Plugins.PluginInfo pluginInfo)
		{
			UpdateInfo = updateInfo;
			PluginInfo = pluginInfo;
		}

		public UpdateManager.UpdateInfo UpdateInfo { get; private set; }

		public Plugins.PluginInfo PluginInfo { get; private set; }
	}
}
