/*
 * Builds the UpdateJob records the update UI works with, with one factory method per kind of job.
 * Every method passes twelve constructor arguments in the same order. They differ in the three
 * leading flags, the title, the description, the version slots and the progress text, and in
 * whether the source UpdateInfo is attached. Version strings taken from server or installed-plugin
 * data go through the injected converter before being stored.
 */
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class CreateUpdateJob : ICreateUpdateJob
    {
        private readonly IConvertVersion _convertVersion;

        public CreateUpdateJob(IConvertVersion convertVersion)
        {
            _convertVersion = convertVersion;
        }

        /// <summary>
        /// Main-application job: the first flag is true, the critical flag is fixed to false, and
        /// the title comes from the application labeling. Only the server version is converted;
        /// curVersion is stored exactly as passed.
        /// </summary>
        public UpdateJob CreateMainUpdateJob(string curVersion, UpdateManager.UpdateInfo mainUpdateInfo)
        {
            return new UpdateJob(
                true, false, false,
                mainUpdateInfo.ClientTypeID,
                Global.Labeling.AppTitle,
                "",
                ConvertVersion(mainUpdateInfo.Version),
                curVersion,
                Maybe<string>.None,
                true,
                "",
                mainUpdateInfo.ToMaybe());
        }

        /// <summary>
        /// Both versions are stored as given, because GetPluginUpdateJobs converts them before
        /// calling. A null description becomes an empty string.
        /// </summary>
        public UpdateJob CreatePluginUpdateJob(UpdateManager.UpdateInfo pluginUpdateInfo,
            string newVersion,
            string installedVersion)
        {
            return new UpdateJob(
                false,
                pluginUpdateInfo.IsCritical,
                false,
                pluginUpdateInfo.ClientTypeID,
                pluginUpdateInfo.Title,
                pluginUpdateInfo.Description ?? "",
                newVersion,
                installedVersion,
                Maybe<string>.None,
                true,
                "",
                pluginUpdateInfo.ToMaybe());
        }

        /// <summary>
        /// Job for an installed plugin that the server no longer lists. It is always marked
        /// critical, and the new-version slot holds the localized word Discontinued. No UpdateInfo
        /// is attached, which RunPluginUpdateJob treats as a request to remove the plugin.
        /// </summary>
        public UpdateJob CreateOutdatedPluginUpdateJob(Plugins.PluginInfo outdatedPluginInfo)
        {
            return new UpdateJob(
                false, true, false,
                outdatedPluginInfo.ClientId,
                outdatedPluginInfo.Title,
                outdatedPluginInfo.Description ?? "",
                TORLAFEN.UI.Resources.Localize("Discontinued"),
                ConvertVersion(outdatedPluginInfo.Version),
                Maybe<string>.None,
                true,
                "",
                Maybe<UpdateManager.UpdateInfo>.None);
        }

        /// <summary>
        /// The only job kind that blanks both version slots, attaches the user manual URL, passes
        /// false as the tenth argument and carries the supplied progress text.
        /// </summary>
        public UpdateJob CreateInProgressPluginUpdateJob(UpdateManager.UpdateInfo pluginUpdateInfo, string progress)
        {
            return new UpdateJob(
                false,
                pluginUpdateInfo.IsCritical,
                false,
                pluginUpdateInfo.ClientTypeID,
                pluginUpdateInfo.Title,
                pluginUpdateInfo.Description ?? "",
                "",
                "",
                pluginUpdateInfo.UserManualUrl.ToMaybe(),
                false,
                progress,
                pluginUpdateInfo.ToMaybe());
        }

        /// <summary>
        /// Main-application rollback: uses the application title and the converted target version,
        /// and leaves the installed-version slot empty.
        /// </summary>
        public UpdateJob CreateRollbackJob(UpdateManager.UpdateInfo updateInfo)
        {
            return new UpdateJob(
                true,
                updateInfo.IsCritical,
                false,
                updateInfo.ClientTypeID,
                Global.Labeling.AppTitle,
                "",
                ConvertVersion(updateInfo.Version),
                "",
                Maybe<string>.None,
                true,
                "",
                updateInfo.ToMaybe());
        }

        /// <summary>
        /// The only job kind with the third flag set. Title and description come from the installed
        /// plugin; the target version comes from the server entry, and both versions are converted.
        /// </summary>
        public UpdateJob CreatePluginRollbackJob(
            UpdateManager.UpdateInfo updateInfo,
            Plugins.PluginInfo pluginInfo)
        {
            return new UpdateJob(
                false,
                updateInfo.IsCritical,
                true,
                updateInfo.ClientTypeID,
                pluginInfo.Title,
                pluginInfo.Description ?? "",
                ConvertVersion(updateInfo.Version),
                ConvertVersion(pluginInfo.Version),
                Maybe<string>.None,
                true,
                "",
                updateInfo.ToMaybe());
        }

        private string ConvertVersion(string version)
        {
            return _convertVersion.Convert(version);
        }
    }
}
