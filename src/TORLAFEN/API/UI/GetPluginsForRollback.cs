using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Finds the installed plugins that are newer than the version the update service lists for
	/// the program's version: those no longer fit it and have to be rolled back to the listed one.
	/// </summary>
	public class GetPluginsForRollback : IGetPluginsForRollback
	{
		private readonly ICreateVersion _createVersion;

		public GetPluginsForRollback(ICreateVersion createVersion)
		{
			if (createVersion == null) throw new ArgumentNullException("createVersion");

			_createVersion = createVersion;
		}

		public IList<PluginUpdateInfo> Get(UpdateManager.UpdateInfo[] pluginsUpdateInfos)
		{
			var result = new List<PluginUpdateInfo>();
			if (pluginsUpdateInfos == null)
			{
				return result;
			}

			foreach (var installed in Plugins.Plugins.GetPluginMetadata())
			{
				foreach (var updateInfo in pluginsUpdateInfos)
				{
					if (updateInfo.ClientTypeID != installed.ClientId)
					{
						continue;
					}

					// A version that can't be read is never rolled back.
					System.Version installedVersion = _createVersion.Create(installed.Version);
					System.Version listedVersion = _createVersion.Create(updateInfo.Version);
					if (installedVersion != null && listedVersion != null && installedVersion > listedVersion)
					{
						result.Add(new PluginUpdateInfo(updateInfo, installed));
					}
					break;
				}
			}
			return result;
		}
	}
}
