using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.API.UI.MarginCalculator;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.API.UI.Panels.AccountSummary;
using TORLAFEN.API.UI.Panels.Positions;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.Trader;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using Xunit;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// The Trader's main window, built as Main builds it and logged on to the trading server's
	/// stand-in: its menus' panel actions open their panels, and a workspace saved and opened
	/// again holds the same panels.
	/// </summary>
	public class MainFormMenuTests : IClassFixture<MainFormMenuTests.LoggedOnMainForm>
	{
		/// <summary>The program has one main window: the tests share it.</summary>
		public class LoggedOnMainForm : IDisposable
		{
			// The window registers the program's settings, which can be done once in a process: the
			// Trader's tests (these and TraderTests) share one window, left open to the end.
			private static MainForm s_form;

			public readonly MainForm Form = s_form ?? (s_form = NewLoggedOnMainForm());

			public void Dispose()
			{
			}
		}

		private readonly MainForm _form;

		public MainFormMenuTests(LoggedOnMainForm fixture)
		{
			_form = fixture.Form;
		}

		/// <summary>Each panel action of the menus and the panel it opens.</summary>
		private static readonly Dictionary<string, Type> PanelActions = new Dictionary<string, Type>
		{
			{ "actNewQuotes", typeof(QuoteListPanel) },
			{ "actNewQuoteBoard", typeof(QuoteListPanel) },
			{ "actNewDOM", typeof(DOMPanel) },
			{ "actNewWindow", typeof(DOMPanel) },
			{ "actNewTab", typeof(DOMPanel) },
			{ "actNewCharts", typeof(ChartPanel) },
			{ "actNewChart", typeof(ChartPanel) },
			{ "actNewOptionChain", typeof(OptionsChainPanel) },
			{ "actHistQuotes", typeof(HistoricalQuotesDialog) },
			{ "actNewTickStream", typeof(TickStreamPanel) },
			{ "actAbbrOrder", typeof(OrderEntry) },
			{ "actTurboOrder", typeof(TurboOrderPanel) },
			{ "actOCOOrder", typeof(OrderEntry) },
			{ "actOSOOrder", typeof(OrderEntry) },
			{ "actCompoundOrder", typeof(OrderEntry) },
			{ "actOptionsOrder", typeof(OrderEntry) },
			{ "actOSMOrder", typeof(OSMOrderPanel) },
			{ "actRepeatingOrder", typeof(RepeatingOrderPanel) },
			{ "actDealPair", typeof(DealWidgetPanel) },
			{ "actPositions", typeof(PositionsPanel) },
			{ "actAccountPLSummary", typeof(AccountSummaryPanel) },
			{ "actWorkingOrders", typeof(OpenedOrderListPanel) },
			{ "actFilledOrders", typeof(CompletedOrderListPanel) },
			{ "actStrategyManager", typeof(StrategyManagerPanel) },
			{ "actMarginCalculator", typeof(OvernightMarginCalculatorPanel) },
			{ "actHypoMarginCalculator", typeof(MarginCalculatorPanel) },
			{ "actChat", typeof(ChatPanel) },
			{ "actMarketAnalysis", typeof(ResearchPanel) },
			{ "actAlertsManager", typeof(PriceAlertsManagerPanel) },
		};

		/// <summary>
		/// Main's steps before the starter: the labeling, the plugin registry names and the
		/// composed services; then the form, logged on through its own client.
		/// </summary>
		private static MainForm NewLoggedOnMainForm()
		{
			TraderLabeling labeling = Config.Instance.Labeling;
			Global.Labeling = labeling;
			Plugins.ApplicationShortType = TraderLabeling.ApplicationShortType;
			Plugins.ApplicationName = labeling.ShortAppTitle;
			Plugins.ClientTypeId = labeling.ClientTypeID;
			FolderInfo.InitializeProfileFolders(labeling.ShortAppTitle, TraderLabeling.ApplicationShortType, labeling.CompanyName);
			// The storage and the layouts read the defaults from the entry assembly, here the test
			// runner: the Trader's defaults are the user's file and the layouts' defaults.
			var defaults = new System.Xml.XmlDocument();
			using (Stream resource = typeof(MainForm).Assembly.GetManifestResourceStream("TORLAFEN.Trader.Default.xml"))
				defaults.Load(resource);
			Directory.CreateDirectory(Path.GetDirectoryName(Config.Instance.StorageFilename));
			defaults.Save(Config.Instance.StorageFilename);
			typeof(ViewManager).GetField("_defaultConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ViewManager.Manager, defaults);
			Type root = typeof(MainForm).Assembly.GetType("TORLAFEN.Trader.CompositionRoot");
			root.GetMethod("Compose").Invoke(Activator.CreateInstance(root, true), null);

			var form = new MainForm();
			UIGlobal.MainForm = form;
			var client = Field<TORLAFENClient>(form, "_torlafenClient");
			bool loggedOn = false;
			client.OnLoginComplete += () => loggedOn = true;
			client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
			Assert.True(WaitFor(() => loggedOn), "the main window did not log on");
			form.Show();
			Application.DoEvents();
			return form;
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>Waits with the form's messages pumped.</summary>
		private static bool WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.UtcNow + TestServer.Timeout;
			while (!condition())
			{
				if (DateTime.UtcNow > end)
					return false;
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return true;
		}

		private static void Run(Control form, string actionName)
		{
			var action = Field<Action>(form, actionName);
			// Entitlements hide some actions; the job is tested for all of them.
			action.Visible = true;
			action.Enabled = true;
			using (var answer = new Timer { Interval = 100 })
			{
				// A dialog not answered in 10 s is cancelled, so a broken job fails and does not hang.
				int ticks = 0;
				answer.Tick += (s, e) => AnswerDialogs(form, ++ticks);
				answer.Start();
				action.Execute();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// The dialogs a panel asks with: the symbol lookup answers with the first contract it
		/// lists, any other dialog is cancelled.
		/// </summary>
		private static void AnswerDialogs(Control main, int ticks)
		{
			bool cancelAll = ticks > 100;
			foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (dialog == main || !dialog.Modal)
					continue;
				if (dialog is SymbolLookupForm && !cancelAll)
				{
					var contracts = Field<ListView>(dialog, "lvContracts");
					if (contracts.VirtualListSize == 0)
					{
						var search = Field<Control>(dialog, "edSearchText");
						// A symbol the stand-in serves; asked again each second until the list fills.
						if (search.Text.Length == 0 || ticks % 10 == 0)
						{
							search.Text = "ESZ5";
							dialog.GetType().GetMethod("FilterChanded", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
						}
						continue;
					}
					contracts.SelectedIndices.Add(0);
					dialog.DialogResult = DialogResult.OK;
				}
				else
					dialog.DialogResult = DialogResult.Cancel;
			}
		}

		private static int OpenPanels(Type panelType)
		{
			return ViewManager.Manager.GetPanels(panelType).Count();
		}

		[Fact]
		public void EachPanelActionOpensItsPanel()
		{
			MainForm form = _form;
			var notOpened = new List<string>();
			foreach (KeyValuePair<string, Type> panelAction in PanelActions)
			{
				int before = OpenPanels(panelAction.Value);
				try
				{
					Run(form, panelAction.Key);
				}
				catch (Exception ex)
				{
					Exception error = ex.InnerException ?? ex;
					notOpened.Add(panelAction.Key + ": " + error.Message + " in " + error.TargetSite.DeclaringType + "." + error.TargetSite.Name);
					continue;
				}
				BasePanel panel = ViewManager.Manager.GetPanels(panelAction.Value).LastOrDefault();
				if (panel == null || (OpenPanels(panelAction.Value) == before && !ViewManager.IsOnScreen(panel)))
					notOpened.Add(panelAction.Key);
			}
			// The panels close again with a new workspace, so the next tests find the window as it was.
			Run(form, "actNewWorkspace");
			Assert.True(notOpened.Count == 0, string.Join(Environment.NewLine, notOpened));
		}

		[Fact]
		public void SavedWorkspaceOpensWithTheSamePanels()
		{
			MainForm form = _form;
			// A new workspace first: the one the main window has holds what other tests opened.
			Run(form, "actNewWorkspace");
			Run(form, "actNewQuotes");
			Run(form, "actPositions");
			Run(form, "actWorkingOrders");
			string[] saved = PanelTypes();
			string file = Path.Combine(Path.GetTempPath(), "menus-" + Guid.NewGuid().ToString("N") + "." + WorkspaceHandlers.WorkspaceExtension);
			// What Save As writes to the file the user names.
			File.WriteAllText(file, ViewManager.Manager.Layout);

			Run(form, "actNewWorkspace");
			Assert.Empty(PanelTypes());

			// What Open reads from the file the user picks.
			new LayoutFile(file).Layout.LoadCurrent();
			Application.DoEvents();
			Assert.Equal(saved, PanelTypes());
			File.Delete(file);
		}

		[Fact]
		public void AWorkspaceFileGivenAtTheStartIsTheOneOpened()
		{
			MainForm form = _form;
			Run(form, "actNewWorkspace");
			Run(form, "actPositions");
			Run(form, "actWorkingOrders");
			string[] given = PanelTypes();
			string file = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N") + "." + WorkspaceHandlers.WorkspaceExtension);
			File.WriteAllText(file, ViewManager.Manager.Layout);
			Run(form, "actNewWorkspace");

			// The settings as the start loads them (their workspace the empty one), with the file Main was given.
			var settings = new StringWriter();
			UIGlobal.Storage.Save(settings);
			UIGlobal.StartupWorkspace = WorkspaceHandlers.Instance.ReadWorkspace(new Dictionary<string, string> { { "0", file } });
			UIGlobal.Storage.Load(settings.ToString());
			Application.DoEvents();
			string[] opened = PanelTypes();
			Run(form, "actNewWorkspace");
			File.Delete(file);
			Assert.Equal(given, opened);
		}

		[Fact]
		public void TheAutoXPanelsOpenFromTheToolsMenu()
		{
			var tools = Field<ToolStripMenuItem>(_form, "toolsToolStripMenuItem");
			// The menu is made as it opens.
			tools.ShowDropDown();
			tools.HideDropDown();
			var autoX = tools.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == "AutoX");
			autoX.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "AutoX Log").PerformClick();
			autoX.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "AutoX Queued Messages").PerformClick();
			Application.DoEvents();
			bool opened = ViewManager.Manager.GetPanels<TORLAFEN.DalraTor.UI.LogPanel>().Any() && ViewManager.Manager.GetPanels<TORLAFEN.DalraTor.UI.QueuedMessagesPanel>().Any();
			Run(_form, "actNewWorkspace");
			Assert.True(opened, "the AutoX panels did not open");
		}

		private static string[] PanelTypes()
		{
			return ViewManager.Manager.GetPanels().Where(p => !p.IsDisposed && p.FindForm() != null && !p.FindForm().IsDisposed).Select(p => p.GetType().Name).OrderBy(n => n).ToArray();
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// The options order action opens an order entry on the strategy ticket: a strategy picked in
		/// its type list and the legs entered make a spread that the server takes, in the account
		/// picked in the ticket (not the main menu's).
		/// </summary>
		[Fact]
		public void TheOptionsOrderActionSendsASpread()
		{
			TORLAFENClient client = TORLAFENClient.Global;
			Global.GlobalConfig.Alerts.ConfirmationOrder = Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = false;
			client.SymbolLookup("ESOZ5C4950");
			client.SymbolLookup("ESOZ5C5000");
			Assert.True(WaitFor(() => client.Contracts["ESOZ5C4950"] != null && client.Contracts["ESOZ5C5000"] != null), "no options");
			// Opened before any account is picked.
			Hub.Instance.SelectedAccount.Value = null;
			Run(_form, "actOptionsOrder");
			OrderEntry entry = ViewManager.Manager.GetPanels<OrderEntry>().Last();
			entry.TicketType = new ExtUITicketType { TicketType = UITicketType.UDS, Property = "BullCallSpread" };
			Application.DoEvents();
			var transmit = Find<Button>(entry, "btTransmit");
			Control ticket = transmit;
			while (!(ticket is CustomCompoundOrderPanel))
				ticket = ticket.Parent;
			Find<CheckBox>(ticket, "cbSuggestFirstContract").Checked = false;
			Find<TORLAFEN.API.UI.Controls.OrderTypeCombo>(ticket, "orderTypeCombo").SelectedValue = TORLAFEN.Data.OrderType.Limit;
			// Far below the spread's price, so that it stays working.
			Find<TORLAFEN.API.UI.Controls.PriceEditBox>(ticket, "pedLimit").Price = 0.25;
			Find<TORLAFEN.API.UI.Controls.ContractLookup>(ticket, "contractLookup1").SelectedValue = client.Contracts["ESOZ5C4950"];
			Find<TORLAFEN.API.UI.Controls.ContractLookup>(ticket, "contractLookup2").SelectedValue = client.Contracts["ESOZ5C5000"];
			// The account picked in the ticket once the legs are in.
			Find<TORLAFEN.API.UI.Controls.AccountSelector>(ticket, "accountSelector").AccountOrBlock = new BRIRETO.CommLib.Maybe<IAccountOrBlock>(new AccountOrBlock(client.Accounts["DEMO2"]));
			Assert.True(WaitFor(() => transmit.Enabled), "the spread cannot be sent");
			transmit.PerformClick();
			Order order = null;
			Assert.True(WaitFor(() => (order = client.Orders.FirstOrDefault(o => o.Contract.IsCompound && !o.IsFinalState)) != null && order.CurrentState == TORLAFEN.Data.OrderState.Working), "the spread's order is not working");
			Assert.Equal(TORLAFEN.Data.CompoundType.BullCallSpread, order.Contract.CompoundType);
			Assert.Equal("DEMO2", order.Account.Spec);
			client.CancelOrder(order);
			Hub.Instance.SelectedAccount.Value = null;
			Assert.True(WaitFor(() => order.CurrentState == TORLAFEN.Data.OrderState.Cancelled), "not cancelled");
			Run(_form, "actNewWorkspace");
			// Back to the defaults: the tests' storage has no version, so an import would take the
			// modify confirmation from the order confirmation, as for files older than it.
			Global.GlobalConfig.Alerts.ConfirmationOrder = Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = true;
		}

		/// <summary>Each dialog action of the menus and the dialog it opens.</summary>
		private static readonly Dictionary<string, Type> DialogActions = new Dictionary<string, Type>
		{
			{ "actSymbolLookup", typeof(SymbolLookupForm) },
			{ "actContinuousContractRules", typeof(ContinuousContractRulesForm) },
			{ "actCurSessions", typeof(TORLAFEN.API.UI.Dialogs.LoggedUsersDialog) },
			{ "actAllocBlockManager", typeof(AllocationBlocksDialog) },
			{ "actDailyLossLimit", typeof(TORLAFEN.API.UI.DailyLossLimit.DailyLossLimitSetupDialog) },
			{ "actSoundAlerts", typeof(SoundAlertsManager) },
			{ "actPositionTasks", typeof(TaskManager) },
			{ "actNotifyMail", typeof(MailNotificationListDialog) },
			{ "actConfirmAndNotify", typeof(TORLAFEN.API.UI.Dialogs.ConfirmAndNotifyDialog) },
			{ "actOrderDefaults", typeof(DefaultOrderDialog) },
			{ "actRollConfig", typeof(TORLAFEN.API.UI.Dialogs.RollSettings) },
			{ "actShortcuts", typeof(ShortcutManager).Assembly.GetType("TORLAFEN.UI.Layout.ShortcutManagerForm") },
			{ "actAbout", typeof(AboutDialog) },
		};

		[Fact]
		public void EachDialogActionOpensItsDialog()
		{
			MainForm form = _form;
			// The allocation blocks as the window's log-on handler sets them (the fixture logs on
			// before the window listens).
			Hub.Instance.AllocationBlocks.Set(TORLAFENClient.Global.AllocationBlocks);
			var notOpened = new List<string>();
			foreach (KeyValuePair<string, Type> dialogAction in DialogActions)
			{
				var opened = new List<Type>();
				// Each dialog that opens is noted and closed; the daily loss limit's disclaimer is
				// agreed to, as the limits' dialog comes after it.
				var close = new Timer { Interval = 100 };
				close.Tick += (sender, e) =>
				{
					foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
					{
						if (dialog == form || !dialog.Visible || !(dialog.Modal || dialog.GetType() == dialogAction.Value))
							continue;
						opened.Add(dialog.GetType());
						if (dialog.Modal)
							dialog.DialogResult = dialog is TORLAFEN.API.UI.DailyLossLimit.DisclamerForm ? DialogResult.OK : DialogResult.Cancel;
						else
							dialog.Close();
					}
				};
				close.Start();
				try
				{
					var action = Field<Action>(form, dialogAction.Key);
					action.Visible = action.Enabled = true;
					action.Execute();
					WaitFor(() => opened.Contains(dialogAction.Value));
				}
				catch (Exception ex)
				{
					Exception error = ex.InnerException ?? ex;
					notOpened.Add(dialogAction.Key + ": " + error.Message + " in " + error.TargetSite.DeclaringType + "." + error.TargetSite.Name);
					continue;
				}
				finally
				{
					close.Dispose();
				}
				if (!opened.Contains(dialogAction.Value))
					notOpened.Add(dialogAction.Key + " opened " + string.Join(", ", opened.Select(t => t.Name)));
			}
			Assert.True(notOpened.Count == 0, string.Join(Environment.NewLine, notOpened));
		}

		[Fact]
		public void TheAccountsMenuListsTheAccountsAndSelectsOne()
		{
			var menu = Field<ToolStripMenuItem>(_form, "accountsToolStripMenuItem");
			Func<string, ToolStripItem> item = name => menu.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == name);
			// The update the action list runs when the application is idle after the log-on.
			Field<TORLAFEN.UI.Actions.ActionList>(_form, "actionList").ForceUpdate();
			Assert.True(item("DEMO1") != null && item("DEMO2") != null, "the accounts menu lists no accounts");
			IMultiAssetAccountOrBlock before = Hub.Instance.SelectedAccount.Value;
			string spec = before != null && before.Any.Spec == "DEMO2" ? "DEMO1" : "DEMO2";
			item(spec).PerformClick();
			Assert.Equal(spec, Hub.Instance.SelectedAccount.Value.Any.Spec);
			Assert.True(((ToolStripMenuItem)item(spec)).Checked);
			Hub.Instance.SelectedAccount.Set(before);
		}

		/// <summary>Opens a chart from the menu and waits for its bars.</summary>
		private ChartPanel NewChart()
		{
			Run(_form, "actNewChart");
			ChartPanel chart = ViewManager.Manager.GetPanels<ChartPanel>().Last();
			Assert.True(WaitFor(() => chart.Profile.MasterSeries.MainSeries.Count > 3), "no bars in the chart");
			return chart;
		}

		/// <summary>
		/// Charts &amp; Quotes &gt; Global Crosshair: the crosshair moved in one chart shows at the
		/// same time in the other; with Select Crosshair the other keeps its own.
		/// </summary>
		[Fact]
		public void WithGlobalCrosshairTheCrosshairMovedInOneChartShowsInTheOther()
		{
			TORLAFEN.Chart.ChartControl first = NewChart().chart, second = NewChart().chart;
			try
			{
				Run(_form, "actGlobalCrosshair");
				// Where the mouse puts it (ChartControl.UpdateCursors): a bar both charts show.
				first.CursorX.Position = first.AxisX.ViewPosition + first.AxisX.ViewSize - 2;
				Assert.Equal(first.AxisX.GetTimestamp(first.CursorX.Position), second.AxisX.GetTimestamp(second.CursorX.Position));

				Run(_form, "actSelectCrosshair");
				int own = second.CursorX.Position;
				first.CursorX.Position--;
				Assert.Equal(own, second.CursorX.Position);
			}
			finally
			{
				Run(_form, "actSelectCrosshair");
				Run(_form, "actNewWorkspace");
			}
		}

		/// <summary>
		/// Charts &amp; Quotes &gt; Close Chart Confirmation: a chart closed by its close box asks
		/// to save its profile as a template while the setting is on, and not when it is off.
		/// </summary>
		[Fact]
		public void ClosingAChartAsksToSaveItsTemplateOnlyWithCloseChartConfirmationOn()
		{
			try
			{
				Assert.Equal(new[] { "Save As Template" }, DialogsOnClosingAChart(true));
				Assert.Empty(DialogsOnClosingAChart(false));
			}
			finally
			{
				Global.GlobalConfig.Alerts.ConfirmationSaveChartTemplate = true;
				Run(_form, "actNewWorkspace");
			}
		}

		private List<string> DialogsOnClosingAChart(bool confirmation)
		{
			if (Global.GlobalConfig.Alerts.ConfirmationSaveChartTemplate != confirmation)
				Field<ToolStripMenuItem>(_form, "closeChartConfirmationToolStripMenuItem").PerformClick();
			ChartPanel chart = NewChart();
			var asked = new List<string>();
			using (var answer = new Timer { Interval = 100 })
			{
				answer.Tick += (s, e) =>
				{
					foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != _form && f.Modal).ToArray())
					{
						asked.Add(dialog.Text);
						dialog.DialogResult = DialogResult.No;
					}
				};
				answer.Start();
				chart.DockContainer.Close();
			}
			Assert.True(chart.IsDisposed, "the chart did not close");
			return asked;
		}

		/// <summary>
		/// Strategy Manager &gt; Show Orders lists the orders the server linked to the strategy (its
		/// root order) of the selected account, and the list closes without an error.
		/// </summary>
		[Fact]
		public void AServerStrategysOrdersShowInItsOrdersPanelWhichCloses()
		{
			TORLAFENClient client = TORLAFENClient.Global;
			OrderDraft draft = client.CreateDraft();
			draft.Account = client.Accounts["DEMO1"];
			draft.Contract = client.Contracts["ESZ5"];
			draft.Side = TORLAFEN.Data.OrderSide.Buy;
			draft.Quantity = 1;
			// Far below the market, so that it stays working (a fill would leave its alert open).
			draft.Type = TORLAFEN.Data.OrderType.Limit;
			draft.Price = draft.Contract.TickSize;
			// What the chart's GL strategy sends (OrderStrategy.ExecuteOnServer).
			var strategy = client.ServerStrategyManager.StartStrategy("GL", client.ServerStrategyManager.InfoStrategies["GL"].CreateParamList(), draft);
			Assert.True(WaitFor(() => strategy.State == TORLAFEN.Data.ServerStrategyState.Started && strategy.RootOrder.CurrentState == TORLAFEN.Data.OrderState.Working), "the strategy's order is not working");
			IMultiAssetAccountOrBlock selected = Hub.Instance.SelectedAccount.Value;
			Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(draft.Account));

			Run(_form, "actStrategyManager");
			StrategyManagerPanel manager = ViewManager.Manager.GetPanels<StrategyManagerPanel>().Last();
			manager.ListView.SelectedObject = strategy;
			Run(manager, "actShowOrders");
			StrategyOrderListPanel orders = ViewManager.Manager.GetPanels<StrategyOrderListPanel>().Last();
			Assert.True(WaitFor(() => orders.ListView.RenderList.Any(item => item.Order.ID == strategy.RootOrder.ID)), "the strategy's order is not listed");
			orders.DockContainer.Close();
			Assert.True(orders.IsDisposed, "the strategy orders did not close");
			client.CancelOrder(strategy.RootOrder);
			client.ServerStrategyManager.StopStrategy(strategy);
			Hub.Instance.SelectedAccount.Set(selected);
			Run(_form, "actNewWorkspace");
		}

		[Fact]
		public void AChartFromTheMenuShowsItsTradeModeSwitch()
		{
			Run(_form, "actNewChart");
			DockContainer container = ViewManager.Manager.GetPanels<ChartPanel>().Last().DockContainer;
			Application.DoEvents();
			ToolStripItem mode = container.ToolStrips.SelectMany(strip => strip.Items.Cast<ToolStripItem>())
				.FirstOrDefault(item => container.ActionList.GetAction(item) == "actSwitchMode");
			bool shown = mode != null && mode.Visible;
			Run(_form, "actNewWorkspace");
			Assert.True(shown, "the chart's trade mode switch is not shown");
		}

		/// <summary>
		/// A Turbo Order row's cells edit its draft: the row as edited (a parked CLZ5 Buy 2 LMT 74.50)
		/// is in the settings the program saves as it closes.
		/// </summary>
		[Fact]
		public void ATurboRowsEditIsKeptWhenTheProgramCloses()
		{
			TORLAFENClient client = TORLAFENClient.Global;
			// The quick start page would open after the log-on below, in the wait's loop.
			Global.GlobalConfig.OpenQuickStart_3_5_12 = false;
			Run(_form, "actNewWorkspace");
			Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]));
			Run(_form, "actTurboOrder");
			TurboOrderPanel panel = ViewManager.Manager.GetPanels<TurboOrderPanel>().Last();
			Run(panel, "actNewOrder");
			NewOrderDraft draft = panel.ListView.List.Last().OrderDraft;
			draft.Contract = client.Contracts["CLZ5"];
			draft.Side = TORLAFEN.Data.OrderSide.Buy;
			draft.Quantity = 2;
			draft.Type = TORLAFEN.Data.OrderType.Limit;
			draft.Price = 74.5;
			try
			{
				// What File > Exit runs as the main window closes.
				typeof(MainForm).GetMethod("OnFormClosed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_form, new object[] { new FormClosedEventArgs(CloseReason.UserClosing) });
			}
			finally
			{
				Hub.Instance.SelectedAccount.Value = null;
				Global.GlobalConfig.TurboOrders.Clear();
				client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
				Assert.True(WaitFor(() => client.CompleteConnected), "not logged on again");
				Run(_form, "actNewWorkspace");
			}
			// The row as the next start reads it back from the saved settings.
			var saved = new System.Xml.XmlDocument();
			saved.Load(Config.Instance.StorageFilename);
			System.Xml.XmlNode row = saved.SelectNodes("//TurboOrder/StoredDraft").Cast<System.Xml.XmlNode>().Last();
			Assert.Equal(new[] { "CLZ5", "Buy", "2", "74.5" }, new[] { "Symbol", "Side", "Quantity", "PriceString" }.Select(name => row[name].InnerText));
		}
	}
}
