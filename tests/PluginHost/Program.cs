// The entry assembly of the plugin test in place of the program: it carries the program's own key
// (Trader/Trader.snk), which the plugin loader compares a plugin's key with, where the test
// runner's entry assembly carries the runner's key.
using System;
using System.Linq;
using TORLAFEN.API.UI.Plugins;

namespace PluginHost
{
	static class Program
	{
		/// <summary>
		/// Argument: the application's short type whose plugins to load. The names of the assemblies
		/// of the plugins loaded go back to the caller's domain as the domain's "plugins" data.
		/// </summary>
		static int Main(string[] args)
		{
			Plugins.ApplicationShortType = args[0];
			AppDomain.CurrentDomain.SetData("plugins", Plugins.PanelPlugins.Select(p => p.GetType().Assembly.GetName().Name).ToArray());
			return 0;
		}
	}
}
