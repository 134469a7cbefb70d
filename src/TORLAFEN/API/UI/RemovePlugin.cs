/*
 * Removes an installed plugin by client id and reports progress. Any exception is swallowed and
 * reported as needing manual removal, and the method returns false.
 */
namespace TORLAFEN.API.UI
{
    public class RemovePlugin : IRemovePlugin
    {
        public bool Remove(int clientId, LocalizingHandler reportProgress)
        {
            reportProgress("Removing...");
            try
            {
                Plugins.Plugins.RemovePlugin(clientId);
                reportProgress("Removed");
            }
            catch
            {
                reportProgress("Failed. Please remove manually");
                return false;
            }
            return true;
        }
    }
}
