/*
 * Turns the server's plugin list into the update jobs shown to the user. Get fetches the list for
 * the current client type and version. It marks each entry new or critical by comparing it with
 * installed plugin metadata and the previous main version. It then emits an update job for each
 * entry marked new, followed by a discontinued job for each installed plugin the server did not
 * list. The dotted-number comparison in IsNewer decides both newness and compatibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IO = System.IO;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class GetPluginUpdateJobs : IGetPluginUpdateJobs
    {
        private readonly IConvertVersion _convertVersion;
        private readonly ICreateUpdateJob _createUpdateJob;

        public GetPluginUpdateJobs(IConvertVersion convertVersion, ICreateUpdateJob createUpdateJob)
        {
            if (convertVersion == null) throw new ArgumentNullException("convertVersion");
            if (createUpdateJob == null) throw new ArgumentNullException("createUpdateJob");

            _convertVersion = convertVersion;
            _createUpdateJob = createUpdateJob;
        }

        public IList<UpdateJob> Get(
            UpdateManager.UpdateManager updateManager,
            Maybe<string> oldVersion,
            string version,
            bool showOnlyNewPlugins)
        {
            // The flags are written into the UpdateInfo objects first, because job selection then
            // filters on IsNew and passes IsCritical through.
            IList<UpdateManager.UpdateInfo> pluginUpdateInfos = GetPluginUpdateInfos(updateManager, oldVersion,version, showOnlyNewPlugins);
            return GetNewPluginUpdateJobs(pluginUpdateInfos).Concat(
                GetOutdatedPluginJobs(pluginUpdateInfos)).ToList();
        }

        private IList<UpdateManager.UpdateInfo> GetPluginUpdateInfos(
            UpdateManager.UpdateManager updateManager,
            Maybe<string> oldVersion,
            string version,
            bool showOnlyNewPlugins)
        {
            // A response whose OK is false aborts the whole lookup, with the server's error text
            // as the exception message.
            UpdateManager.PluginUpdateInfoResult updateInfoResult = updateManager.GetPluginList(
                         0, Global.Labeling.ClientTypeID, "3.5", version);
            if (!updateInfoResult.OK)
                throw new Exception(updateInfoResult.ErrorText);
            var updateInfos = updateInfoResult.PluginUdateList.ToList();

            foreach (var info in updateInfos)
            {
                var installedPluginInfo = GetInstalledPluginInfo(info);
                // IsNew is overwritten on the server objects here, while the server's own
                // IsCritical is kept and only widened by the range check.
                info.IsNew = IsPluginNew(showOnlyNewPlugins, installedPluginInfo, ConvertVersion(info.Version));
                info.IsCritical = IsPluginCritical(oldVersion, info);
            }

            return updateInfos;
        }

        private static bool IsPluginCritical(Maybe<string> oldVersion, UpdateManager.UpdateInfo pluginUpdateInfo)
        {
            // Critical if the server says so, or if a previous main version is known and lies
            // outside the plugin's supported range. With no previous version, only the server flag
            // counts.
            return pluginUpdateInfo.IsCritical ||
                   oldVersion.Map(v => IsNotSupportedByOld(v, pluginUpdateInfo))
                   .ValueOrDefault(false);
        }

        private bool IsPluginNew(
             bool showOnlyNewPlugins,
             Maybe<Plugins.PluginInfo> installedPluginInfo,
            string newVersion)
        {
            // When showOnlyNewPlugins is false, only installed plugins qualify: they do when the
            // server version is higher or the installed file is missing. When it is true, only
            // plugins with no installed metadata qualify, whatever their version.
            return !showOnlyNewPlugins
                ? installedPluginInfo
                    .Map(installed => IsNewer(newVersion, GetInstalledVersion(installedPluginInfo)) || !IO.File.Exists(installed.FileName))
                    .ValueOrDefault(false)
                : !installedPluginInfo.HasValue;
        }

        private IEnumerable<UpdateJob> GetNewPluginUpdateJobs(IList<UpdateManager.UpdateInfo> pluginUpdateInfos)
        {
            // Each job's installed version comes from a fresh metadata lookup; for a plugin that
            // is not installed it is the converted empty string.
            return pluginUpdateInfos.Where(info => info.IsNew)
                .Select(info => 
                    CreatePluginUpdateJob(info, ConvertVersion(info.Version), GetInstalledVersion(GetInstalledPluginInfo(info))));
        }

        private IEnumerable<UpdateJob> GetOutdatedPluginJobs(IList<UpdateManager.UpdateInfo> pluginUpdateInfos)
        {
            // Outdated jobs come from installed metadata, not from the IsNew filter, so they
            // appear whether or not any entry is new.
            return GetOutdatedPluginUpdateInfos(GetPluginMetadata(), pluginUpdateInfos).Select(CreateOutdatedPluginUpdateJob);
        }

        private static List<Plugins.PluginInfo> GetPluginMetadata()
        {
            return Plugins.Plugins.GetPluginMetadata();
        }

        private static Maybe<Plugins.PluginInfo> GetInstalledPluginInfo(UpdateManager.UpdateInfo info)
        {
            // Matches on client id and takes the first match; plugin metadata is reloaded on every
            // call.
            return GetPluginMetadata().MaybeFirst(pi => pi.ClientId == info.ClientTypeID);
        }

        private string GetInstalledVersion(Maybe<Plugins.PluginInfo> installedPluginInfo)
        {
            // A missing plugin and a null version both become an empty string before conversion.
            return ConvertVersion(installedPluginInfo.Map(info => info.Version ?? "").ValueOrDefault(""));
        }

        private IEnumerable<Plugins.PluginInfo> GetOutdatedPluginUpdateInfos(IList<Plugins.PluginInfo> installedPluginInfoList, IEnumerable<UpdateManager.UpdateInfo> pluginUpdateInfos)
        {
            // An installed plugin is outdated when no server entry carries its client id, so an
            // empty server list marks every installed plugin.
            return installedPluginInfoList.Where(installedInfo => 
                !pluginUpdateInfos.Any(updateInfo => updateInfo.ClientTypeID == installedInfo.ClientId));
        }

        private UpdateJob CreatePluginUpdateJob(
            UpdateManager.UpdateInfo pluginUpdateInfo,
            string newVersion,
            string installedVersion)
        {
            return _createUpdateJob.CreatePluginUpdateJob(pluginUpdateInfo, newVersion, installedVersion);
        }

        private UpdateJob CreateOutdatedPluginUpdateJob(Plugins.PluginInfo outdatedPluginInfo)
        {
            return _createUpdateJob.CreateOutdatedPluginUpdateJob(outdatedPluginInfo);
        }

        private static bool IsNotSupportedByOld(string oldVersion, UpdateManager.UpdateInfo pluginUpdateInfo)
        {
            // Empty bounds default to a wide-open range. Example: min 2.0, max empty, old version
            // 1.5. IsNewer(2.0, 1.5) is true, so the plugin does not support the old version.
            var minVersion = String.IsNullOrEmpty(pluginUpdateInfo.MainSoftwareMinVersion) ?
                "0.0.0.0" : pluginUpdateInfo.MainSoftwareMinVersion;
            var maxVersion = String.IsNullOrEmpty(pluginUpdateInfo.MainSoftwareMaxVersion) ?
                "999.999.999.999" : pluginUpdateInfo.MainSoftwareMaxVersion;

            // True when the old version is above the maximum.
            bool tooOld = IsNewer(oldVersion, maxVersion);
            // True when the minimum is above the old version.
            bool tooNew = IsNewer(minVersion, oldVersion);

            return tooOld || tooNew;
        }

        private static bool IsNewer(string suggested, string existing)
        {
            var sugPieces = suggested.Split('.');
            var exPieces = existing.Split('.');

            for (int i = 0; i < 4; i++)
            {
                int sug = 0;
                int ex = 0;

                if (i < sugPieces.Length) int.TryParse(sugPieces[i], out sug);
                if (i < exPieces.Length) int.TryParse(exPieces[i], out ex);

                if (sug != ex)
                {
                    return sug > ex;
                }
            }

            return false;
        }

        private string ConvertVersion(string version)
        {
            return _convertVersion.Convert(version);
        }
    }
}
