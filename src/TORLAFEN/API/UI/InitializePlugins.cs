using System;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Hands the connected client and the view manager to every loaded plugin and registers each
	/// with the news store; a plugin that fails to initialize is logged and left out.
	/// </summary>
	public class InitializePlugins : IInitializePlugins
	{
		private readonly IRegisterNewsPlugin _registerNewsPlugin;

		public InitializePlugins(IRegisterNewsPlugin registerNewsPlugin)
		{
			if (registerNewsPlugin == null) throw new ArgumentNullException("registerNewsPlugin");

			_registerNewsPlugin = registerNewsPlugin;
		}

		public void Initialize(TORLAFENClient torlafenClient)
		{
			foreach (IPlugin plugin in Plugins.Plugins.PanelPlugins)
			{
				try
				{
					plugin.Initialize(torlafenClient, ViewManager.Manager);
					_registerNewsPlugin.Register(plugin);
				}
				catch (Exception ex)
				{
					Log.WriteLine("Error initializing plugin {0}: {1}", plugin.GetType().FullName, ex);
				}
			}
		}
	}
}
