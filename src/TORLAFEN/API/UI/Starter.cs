/*
 * Launches the main form through the UI starter and passes it a startup check. That check runs the
 * update check first when requested, then the plugin rollback check. The callback returns false as
 * soon as the update dialog sets ShouldExit, skipping the rollback check; otherwise it returns the
 * result of the rollback check. The two shorter overloads fix the error handler to
 * ErrorAlertHandler and turn off new-plugins-only mode and the splash.
 */
using System.Configuration;
using System.Windows.Forms;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI
{
    public class Starter
    {
        readonly ICheckUpdates _checkUpdates;
        readonly ICheckPluginsRollback _checkPluginsRollback;


        public Starter(ICheckUpdates checkUpdates, ICheckPluginsRollback checkPluginsRollback)
        {
            _checkUpdates = checkUpdates;
            _checkPluginsRollback = checkPluginsRollback;
        }


        public void Run<TMainForm>(bool shouldCheckUpdate)
            where TMainForm : Form, new()
        {
            // A null appSettings is passed straight through to the UI starter.
            Run<TMainForm>(shouldCheckUpdate, null);
        }


        public void Run<TMainForm>(bool shouldCheckUpdate, ApplicationSettingsBase appSettings)
            where TMainForm : Form, new()
        {
            Run<TMainForm, ErrorAlertHandler>(shouldCheckUpdate, appSettings, false, false);
        }


        public void Run<TMainForm, TErrorAlertDialog>(bool shouldCheckUpdate, ApplicationSettingsBase appSettings = null, bool isOnlyNewPlugins = false, bool showSplash = false)
            where TMainForm : Form, new()
            where TErrorAlertDialog : IErrorAlertDialog, new()
        {
            TORLAFEN.UI.Starter<TMainForm, TErrorAlertDialog>.Run(() =>
                                     {
                                         if (shouldCheckUpdate)
                                         {
                                             // Only ShouldExit matters here; error and no-update
                                             // results fall through to the rollback check.
                                             if (_checkUpdates.Check(isOnlyNewPlugins, showSplash).ShouldExit)
                                             {
                                                 return false;
                                             }
                                         }

                                         return _checkPluginsRollback.Check();
                                     }, appSettings);
        }
    }
}
