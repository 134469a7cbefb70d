/*
 * Runs an update check limited to new plugins, with a splash, and then tells the user the outcome.
 * A failed check is logged and shown as a retry alert, an empty result gives a nothing-found
 * alert, and found updates with at least one success give a restart notice.
 */
using System;
using BRIRETO.CommLib;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI
{
    public class CheckNewPlugins : ICheckNewPlugins
    {
        private readonly ICheckUpdates _checkUpdates;

        public CheckNewPlugins(ICheckUpdates checkUpdates)
        {
            if (checkUpdates == null)
            {
                throw new ArgumentNullException("checkUpdates");
            }

            _checkUpdates = checkUpdates;
        }


        public void Check()
        {
            // The arguments set isOnlyNewPlugins and showSplash, so no main application update is
            // looked up.
            var result = _checkUpdates.Check(true, true);

            if (!result.UpdatesFound)
            {
                result.Error.Match(error =>
                                       {
                                           Log.WriteLine("Error during checking for new plugins: {0}", error);

                                           MessageDialog.AlertLocalized(OwnerStyle.WindowManager, "Error during checking for new plugins, try again later");
                                       },
                                   () => MessageDialog.AlertLocalized(OwnerStyle.WindowManager, "No new plugins found"));
            }
            else 
            {
                // When updates were found but AnySuccess is false, no message is shown at all.
                if(result.AnySuccess)
                {
                    MessageDialog.AlertLocalized(OwnerStyle.WindowManager, "Changes will take effect after restart");
                }
            }
        }
    }
}
