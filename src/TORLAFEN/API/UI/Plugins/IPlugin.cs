/*
 * Declares the category flags and the members a plugin type implements. Categories are powers of
 * two, so one plugin can claim several by OR-ing them, for example Quotes|Charts is 5.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Plugins
{
    [Flags]
    public enum PluginCategory
    {
        Quotes = 1,
        DOM = 2,
        Charts = 4,
        General = 8,
        API = 16,
        Layer = 32
    }

    public interface IPlugin
    {
        PluginCategory Category { get; }

        PluginContext Context { get; set; }

        IEnumerable<TORLAFEN.UI.Actions.Action> GetActions(PluginCategory category);

        void Initialize(TORLAFENClient client, ViewManager viewManager);

        IViewState CreateVisual(params object[] args);

    }
}
