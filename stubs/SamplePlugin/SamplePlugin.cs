// Stand-in for a third-party plugin of the program (the real ones are the maker's or its partners'):
// one IPlugin of the General category with one command, "Sample Plugin", that opens a panel showing
// the contract of the plugin's context with its last price.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

[assembly: AssemblyTitle("Sample Plugin")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: PluginInfo("Sample Plugin", "1.0.0.0", 101)]

namespace SamplePlugin
{
	public class SamplePlugin : IPlugin
	{
		private TORLAFENClient _client;
		private ViewManager _viewManager;

		public PluginCategory Category
		{
			get { return PluginCategory.General; }
		}

		public PluginContext Context { get; set; }

		public IEnumerable<TORLAFEN.UI.Actions.Action> GetActions(PluginCategory category)
		{
			if ((category & Category) == 0)
				yield break;
			var action = new TORLAFEN.UI.Actions.Action { Name = "actSamplePlugin", Text = "Sample Plugin" };
			action.Click += (sender, e) => (_viewManager ?? ViewManager.Manager).AddNewView((BasePanel)CreateVisual());
			yield return action;
		}

		/// <summary>The plugin the loader started last; a panel read back from a layout shows its context.</summary>
		internal static SamplePlugin Current;

		public void Initialize(TORLAFENClient client, ViewManager viewManager)
		{
			Current = this;
			_client = client;
			_viewManager = viewManager;
		}

		/// <summary>The panel; the plugin serves no news provider, so a provider name gets null.</summary>
		public IViewState CreateVisual(params object[] args)
		{
			if (args != null && args.Length > 0)
				return null;
			return new SamplePanel(this);
		}

		internal Contract Contract
		{
			get { return Context != null ? Context.Contract : null; }
		}
	}

	/// <summary>Shows the context's contract and its last price, refreshed every second.</summary>
	[BusinessPanel("Sample Plugin")]
	public class SamplePanel : BasePanel
	{
		private readonly SamplePlugin _plugin;
		private readonly Label _label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
		private readonly Timer _timer = new Timer { Interval = 1000 };

		/// <summary>The layouts make a panel again through this constructor (a panel without one can't be saved).</summary>
		public SamplePanel()
			: this(SamplePlugin.Current)
		{
		}

		public SamplePanel(SamplePlugin plugin)
		{
			_plugin = plugin;
			HeaderText = "Sample Plugin";
			Controls.Add(_label);
			_timer.Tick += (sender, e) => UpdateText();
			_timer.Start();
			UpdateText();
		}

		private void UpdateText()
		{
			Contract contract = _plugin != null ? _plugin.Contract : null;
			_label.Text = contract == null
				? "No contract selected"
				: contract.Symbol + ": " + (contract.CurrentPrice != null ? contract.CurrentPrice.LastPrice.ToString() : "no price");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
