using System;
using System.Collections.Generic;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Keeps the loaded plugins that may provide news and opens a news panel from the one that
	/// serves a provider. With no plugin for it, the user is offered the check for new plugins.
	/// </summary>
	public class NewsPluginStore : IRegisterNewsPlugin, ICreateNewsPanel, ICreateFinancialNewsPanel
	{
		/// <summary>The provider name the financial news panel asks plugins for.</summary>
		public const string FinancialNewsProvider = "Financial News";

		private readonly ICheckNewPlugins _checkNewPlugins;
		private readonly IMessageDialog _messageDialog;
		private readonly List<IPlugin> _plugins = new List<IPlugin>();

		public NewsPluginStore(ICheckNewPlugins checkNewPlugins, IMessageDialog messageDialog)
		{
			if (checkNewPlugins == null) throw new ArgumentNullException("checkNewPlugins");
			if (messageDialog == null) throw new ArgumentNullException("messageDialog");

			_checkNewPlugins = checkNewPlugins;
			_messageDialog = messageDialog;
		}

		public void Register(IPlugin plugin)
		{
			if (plugin == null) throw new ArgumentNullException("plugin");

			lock (_plugins)
			{
				if (!_plugins.Contains(plugin))
					_plugins.Add(plugin);
			}
		}

		public void Create(string providerName)
		{
			// Each plugin is asked for a visual of the provider; one that does not serve it answers
			// null.
			foreach (IPlugin plugin in GetPlugins())
			{
				var panel = plugin.CreateVisual(providerName) as BasePanel;
				if (panel != null)
				{
					ViewManager.Manager.AddNewView(panel);
					return;
				}
			}

			if (_messageDialog.ConfirmLocalized(OwnerStyle.WindowManager,
				"The news plugin for {0} is not installed. Do you want to check for new plugins?", null, true, false, providerName))
			{
				_checkNewPlugins.Check();
			}
		}

		public void Create()
		{
			Create(FinancialNewsProvider);
		}

		private IPlugin[] GetPlugins()
		{
			lock (_plugins)
			{
				return _plugins.ToArray();
			}
		}
	}
}
