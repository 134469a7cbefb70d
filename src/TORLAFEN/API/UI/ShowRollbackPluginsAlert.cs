/*
 * Asks the user to confirm a rollback that also affects incompatible plugins, listing each
 * plugin's title and installed version. An empty collection returns true without asking.
 */
using System.Collections.Generic;
using System.Text;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI
{
    public class ShowRollbackPluginsAlert : IShowRollbackPluginsAlert
    {
        public bool Show(ICollection<PluginUpdateInfo> pluginsUpdateInfo, string version, bool mainRollback = true)
        {
            if (pluginsUpdateInfo.Count == 0)
            {
                return true;
            }

            var sb = new StringBuilder();
            // The {2} argument picks singular or plural: one plugin gives "plugin is", two give
            // "plugins are".
            sb.AppendLine(TORLAFEN.UI.Resources.Localize("The following plugin{2} not compatible with {0} {1} and should be rolled back:", UIGlobal.Labeling.ShortAppTitle, version, pluginsUpdateInfo.Count > 1 ? "s are" : " is"));
            foreach (var pluginUpdateInfo in pluginsUpdateInfo)
            {
                sb.AppendFormat("  {0} {1}{2}", pluginUpdateInfo.UpdateInfo.Title, pluginUpdateInfo.PluginInfo.Version, System.Environment.NewLine);
            }

            sb.AppendLine();
            // When mainRollback is true, a note is added that plugins roll back only after the
            // application rollback succeeds.
            if (mainRollback)
            {
                sb.AppendLine(TORLAFEN.UI.Resources.Localize("Plugin rollback will be performed after {0} rollback success.", UIGlobal.Labeling.ShortAppTitle));
            }
            sb.AppendLine(TORLAFEN.UI.Resources.Localize("Do you want to proceed?"));
            sb.AppendLine();
            // The user's answer is the return value, and it decides whether the rollback goes
            // ahead.
            return MessageDialog.Confirm(OwnerStyle.WindowManager, sb.ToString(), TORLAFEN.UI.Resources.Localize(UIGlobal.Labeling.AppTitle), true, true);
        }
    }
}
