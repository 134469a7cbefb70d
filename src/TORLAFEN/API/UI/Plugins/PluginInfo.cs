/*
 * Holds one plugin entry read from the registry. For example, Title Ladder and FileName ladder.dll
 * give 'Ladder' (ladder.dll).
 */
using System;

namespace TORLAFEN.API.UI.Plugins
{
    public class PluginInfo
    {
        public string Title { get; set; }
        public string Version { get; set; }
        public int ClientId { get; set; }
        public string FileName { get; set; }
        public string Description { get; set; }
        public DateTime InstallationTimestamp { get; set; }

        public override string ToString()
        {
            return String.Format("'{0}' ({1})", Title, FileName);
        }
    }
}
