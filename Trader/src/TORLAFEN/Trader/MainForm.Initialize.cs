/*
 * Sets up the trading main window and reacts to connection events. InternalInitialize runs only
 * outside the designer: it registers panel types, plugins, execution layers and storage objects,
 * loads configuration and wires client events. OnLoad subscribes the login, error and disconnect
 * handlers, and OnShown, on the first showing only, offers layout import and then connects. After
 * a successful login, OnLoginComplete queues entitlement, position-roll and account-selection work
 * on the form's message loop and defers the password reminder to the first idle moment. A failed
 * login reports the reason and connects again, while chat notices and plugin menu items keep their
 * state in the form's own controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.DailyLossLimit;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.API.UI.MarginCalculator;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.API.UI.Panels.Positions;
using TORLAFEN.API.UI.Panels.AccountSummary;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.API.Layers;
using TORLAFEN.Data;
using TORLAFEN.DDE;
using TORLAFEN.Strategy;

using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Storage;
using TORLAFEN.UI.View;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using TORLAFEN.UI.Controls;
using System.Xml.Serialization;
using Account = TORLAFEN.API.Account;
using AllocationBlock = TORLAFEN.API.AllocationBlock;
using Contract = TORLAFEN.API.Contract;
using Position = TORLAFEN.API.Position;

namespace TORLAFEN.Trader
{
    public partial class MainForm : System.Windows.Forms.Form, IUpdateMinSize
    {
        #region Methods

        private void InternalInitialize()
        {
            // Everything here touches the live client, the global view manager and stored
            // configuration, so none of it runs when the form is hosted by the designer.
            if (!DesignMode)
            {
                // this event handler must be established before OnLoginComplete
                _torlafenClient.OnLoginComplete += OnLoginComplete_BeforeAll;
                // Hands the form's market data page method to the shared Global object so code
                // outside this form can open that page through it.
                Global.ShowMarketDataPage = ShowMarketDataPage;

                // Each panel type must be registered with the view manager before layouts are
                // restored, so saved layouts that refer to these panels can recreate them.
                ViewManager.Manager.RegisterCategory(typeof(DealWidgetPanel));
                ViewManager.Manager.RegisterCategory(typeof(DealWidgetsPanel));
                ViewManager.Manager.RegisterCategory(typeof(PriceAlertsManagerPanel));

                // Some registrations also pass a string along with the type; it is kept exactly as
                // written.
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.OrderEntry), "AbbreviatedOrderPanel");
                ViewManager.Manager.RegisterCategory(typeof(PositionsPanel), "AvgPositionListPanel");
                ViewManager.Manager.RegisterCategory(typeof(AccountSummaryPanel), "AccountSummaryListPanel");
                ViewManager.Manager.RegisterCategory(typeof(CompletedOrderListPanel));
                ViewManager.Manager.RegisterCategory(typeof(OpenedOrderListPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.QuoteListPanel));
                // The chat handlers are attached before ChatPanel is registered, so any chat panel
                // built from a restored layout already reports link clicks and status changes to
                // this form.
                ChatPanel.LinkClicked += new LinkClickedEventHandler(ChatLinkClicked);
                ChatMessagesStatus.StatusChanged += new ChatMessagesStatus.StatusChangedHandler(ChatMessagesStatusChanged);
                ViewManager.Manager.RegisterCategory(typeof(ChatPanel));
                ViewManager.Manager.RegisterCategory(typeof(ResearchPanel), "ChatPanel@Research");
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.DOMPanel));
                ViewManager.Manager.RegisterCategory(typeof(OvernightMarginCalculatorPanel));
                ViewManager.Manager.RegisterCategory(typeof(MarginCalculatorPanel));
                ViewManager.Manager.RegisterCategory(typeof(TurboOrderPanel));
                ViewManager.Manager.RegisterCategory(typeof(RapidOrderPanel));
                ViewManager.Manager.RegisterCategory(typeof(OSMOrderPanel));
                ViewManager.Manager.RegisterCategory(typeof(OptionsChainPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.SingleChatPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.HistoricalQuotesDialog));
                ViewManager.Manager.RegisterCategory(typeof(TickStreamPanel));
                ViewManager.Manager.RegisterCategory(typeof(StrategyManagerPanel));
                ViewManager.Manager.RegisterCategory(typeof(RepeatingOrderPanel));
                ViewManager.Manager.RegisterCategory(typeof(EconomicCalendarPanel));
                ViewManager.Manager.RegisterCategory(typeof(AutochartistPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.API.UI.Chart.ChartPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.DalraTor.UI.LogPanel));
                ViewManager.Manager.RegisterCategory(typeof(TORLAFEN.DalraTor.UI.QueuedMessagesPanel));

                // these presentation defs use at least layout initialization, it must be executed before layouts restoring

                _initializePlugins.Initialize(_torlafenClient);

                // Plugins are activated only after the plugin host has been initialized with the
                // client on the previous line, since layer plugins add their assemblies to that
                // same client.
                InitializeGeneralPlugins();

                // Menu actions get their panel types in their Tag before the view manager is
                // registered with the menus on the following lines.
                InitializeMenuItems();

                // Panels in the "Custom Indicators" category are listed under the Charts/Quotes
                // menu.
                ViewManager.Manager.AssignCategories(chartsQuotesToolStripMenuItem, new[] { "Custom Indicators" });
                // The AutoX panels: made in the Tools menu by the generator Register gives it.
                ViewManager.Manager.AssignCategories(toolsToolStripMenuItem, new[] { "AutoX" }, false);
                // Registration binds the view manager to the workspace container and the default
                // XML resource, and feeds the recently closed, open windows and tools menus; it
                // must follow all category registrations above.
                ViewManager.Manager.Register(this.workspaceContainer, DefaultXMLResource, TraderLabeling.Instance.ShowDownloadLayoutItem, recentlyClosedToolStripMenuItem, openWindowsToolStripMenuItem, toolsToolStripMenuItem);

                // The storage registrations decide which objects are saved and restored with the
                // configuration, so LoadConfiguration further down can fill them.
                UIGlobal.Storage.Register(ViewManager.Manager);
                UIGlobal.Storage.Register(new StorageImpl<Config>(Config.Instance));
                UIGlobal.Storage.Register(new StorageImpl<TORLAFEN.UI.Layout.ShortcutManager>(TORLAFEN.UI.Layout.ShortcutManager.Instance));
                UIGlobal.Storage.Register(new StorageImpl<MarginCalculatorConfig>(MarginCalculatorConfig.Instance));
                UIGlobal.Storage.Register(new StorageImpl<TORLAFEN.DalraTor.TSConfig>(TORLAFEN.DalraTor.CaptureManager.Instance.Config));

                // global
                TypedStorage.RegisterExpirator<DomOptions>(DomOptions.CheckExpired);

                // initial data
                Hub.Instance.Initialize();
                // ToList takes a snapshot of the hub's accounts at this point, which is why
                // Hub.Instance.Initialize must run first; both account selectors get separate
                // lists.
                this.actSelectAccount.Cases = Hub.Instance.AvailableAccounts.ToList();
                this.actSelectAccount2.Cases = Hub.Instance.AvailableAccounts.ToList();

                // Configuration is loaded before anything below reads Config.Instance or
                // GlobalConfig values.
                LoadConfiguration();

                // move the turbo orders from separate config to global one
                if (Config.Instance.TurboOrders.Count > 0)
                {
                    // Turbo orders are copied only when the global list is still empty. For
                    // example, 3 local orders and 0 global ones end as 3 global orders; 3 local
                    // and 2 global leave the global 2 alone. In both cases the local list is then
                    // emptied.
                    if (GlobalConfig.TurboOrders.Count == 0)
                    {
                        GlobalConfig.TurboOrders.AddRange(Config.Instance.TurboOrders);
                    }
                    Config.Instance.TurboOrders.Clear();
                }

                // display the "Import Layouts" dialog for the first time
                if (GlobalConfig.SuggestImportLayout)
                {
                    // Legacy layout import is offered once; clearing the flag afterwards stops it
                    // from being offered on later starts.
                    ImportLayouts.ImportLegacyLayouts(null, false);
                    GlobalConfig.SuggestImportLayout = false;
                }

                // The event manager is built from the alert presentations loaded with the
                // configuration.
                _simpleEventManager = new SimpleEventManager(GlobalConfig.AlertPresentations);

                TORLAFEN.API.UI.Reports.Instance.Assign(miReports, 0);

                // The reports object starts from the hub's current account and order selection.
                TORLAFEN.API.UI.Reports.Instance.SelectedAccount = Hub.Instance.SelectedAccount;
                TORLAFEN.API.UI.Reports.Instance.SelectedOrder = Hub.Instance.SelectedOrder;
                TORLAFEN.API.UI.Reports.Instance.IsAdmin = false;
                try
                {
                    // A failure to load report resources is shown to the user but does not stop
                    // the rest of initialization.
                    TORLAFEN.API.UI.Reports.Instance.LoadResource();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, Resources.Localize("Cannot initialize reports: {0}", ex.Message));
                }

                TaskManager.InitializeTasks();

                PrepareTutorials();

                PrepareResearchAndIdeas();

                MailNotificationScheduler.InitializeMailScheduler(Config.Instance.MailSettings);

                // The price host comes from configuration, so this must follow LoadConfiguration.
                _torlafenClient.PriceHost = Config.Instance.PriceHost;

                // Filter editing uses a contract lookup for contracts and an account combo filled
                // from the client's accounts. The listed order types and sides are excluded from
                // filter choices.
                FilterConfig instance = FilterConfig.Instance;
                instance.RegisterStringDesigner<Contract, ContractLookup>();
                instance.RegisterStringDesigner<Account, AccountCombo>(TORLAFENClient.Global.Accounts);
                instance.RegisterExcludedEnum<OrderType>(new[] { OrderType.HiddenOption, OrderType.HiddenContingency });
                instance.RegisterExcludedEnum<OrderSide>(new[] { OrderSide.Swap, OrderSide.IPO });
                // The daily loss manager and price alerts attach to the client with their
                // configuration loaded above.
                DailyLossManager.Instance.Initialize(_torlafenClient, GlobalConfig.DailyLossConfigs, Config.Instance.MailSettings);
                GlobalConfig.PriceAlerts.Initialize(_torlafenClient);

                // Menus are first trimmed with whatever entitlements are known now;
                // OnLoginComplete runs the same trimming again after login.
                HideUnaccessibleFeatures();

                PrepareToolboxLinks();

                // The form supplies shortcut information for its own actions, and the action list
                // is registered under the form's Name with the shortcut manager.
                actionList.RegisterShortcutsInfoProvider(this);
                TORLAFEN.UI.Layout.ShortcutManager.Instance.RegisterActionList(Name, actionList);

                // Allocation block changes pushed by the client are routed through
                // LoadAllocationBlocks, the same path used right after login.
                _torlafenClient.OnAllocationBlocksChanged += LoadAllocationBlocks;

                actDownloadWorkspace.Visible = TraderLabeling.Instance.ShowDownloadLayoutItem;

                // The configuration is saved again whenever the UI culture changes.
                CultureManager.UICultureChanged += culture => SaveConfiguration(false);
            }
        }

        /// <summary>
        /// The Tag of each action records the panel type it is associated with.
        /// </summary>
        private void InitializeMenuItems()
        {
            actMarginCalculator.Tag = typeof(OvernightMarginCalculatorPanel);
            actHypoMarginCalculator.Tag = typeof(MarginCalculatorPanel);
            actStrategyManager.Tag = typeof(StrategyManagerPanel);
            actPerformanceAnalyze.Tag = typeof(PerformanceAnalyzePanel);
            orderTicketDOMToolStripMenuItem.Tag = typeof(DOMPanel);
            optionChainToolStripMenuItem.Tag = typeof(OptionsChainPanel);
            actAccountPLSummary.Tag = typeof(AccountSummaryPanel);
            actWorkingOrders.Tag = typeof(OpenedOrderListPanel);
            actFilledOrders.Tag = typeof(CompletedOrderListPanel);
            actChat.Tag = typeof(ChatPanel);
            actMarketAnalysis.Tag = typeof(ResearchPanel);

            // temporarily
            this.actPerformanceAnalyze.Visible = false;
        }

        /// <summary>
        /// Shows or hides the chat notice label in the status strip. When the label is first shown,
        /// its Tag counter is set to 0 and it starts with image and text. The next
        /// UpdateChatStatusImage call then counts down to -1 and starts flashing at once.
        /// </summary>
        void ChatMessagesStatusChanged(bool hasMessages)
        {
            if (hasMessages)
            {
                lbNotice.Text = ChatMessagesStatus.StatusText;
                lbNotice.ToolTipText = ChatMessagesStatus.StatusDescription;
                // The status image is set only while the label has none, so an image already in
                // place is kept across later notices.
                if (lbNotice.Image == null)
                    lbNotice.Image = ChatMessagesStatus.StatusImage;
                if (!lbNotice.Visible)
                {
                    lbNotice.Tag = 0;
                    lbNotice.AutoSize = true;
                    lbNotice.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    lbNotice.Visible = true;
                }
            }
            else
            {
                // Hiding the label also stops the flashing, because UpdateChatStatusImage does
                // nothing while the label is hidden.
                lbNotice.Visible = false;
            }
        }

        void lbNotice_Click(object sender, EventArgs e)
        {
            // Clicking the notice hands off to ChatMessagesStatus to bring its chat panels
            // forward.
            ChatMessagesStatus.ActivatePanels();
        }

        /// <summary>
        /// Makes the chat notice flash by switching between image-and-text and text-only display.
        /// lbNotice.Tag holds an int countdown of calls until the next switch. The countdown is 400
        /// divided by timerClock.Interval: with an interval of 100 it is 4, so the style changes on
        /// every fourth call. With an interval above 400 the countdown is 0 and the style changes
        /// on every call. Tag must already hold an int, which ChatMessagesStatusChanged ensures
        /// before showing the label.
        /// </summary>
        private void UpdateChatStatusImage()
        {
            if (lbNotice.Visible)
            {
                int cnt = (int)lbNotice.Tag;
                if (--cnt <= 0)
                {
                    cnt = 400 / timerClock.Interval; // 0.4 sec flash
                    if (lbNotice.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
                    {
                        // AutoSize is turned off in text-only mode, which keeps the label from
                        // changing size at every switch.
                        lbNotice.AutoSize = false;
                        lbNotice.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    }
                    else
                    {
                        lbNotice.AutoSize = true;
                        lbNotice.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                }
                lbNotice.Tag = cnt;
            }
        }

        private void ChatLinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (_whiteListUrls == null)
            {
                _whiteListHosts = new List<string> { "broker-site.example" };
                _whiteListUrls = new List<string> { TraderLabeling.Instance.QuickStartUrl, TraderLabeling.Instance.ContactUsUrl };
            }

            // A link that new Uri cannot parse throws here and ends up in the catch, so nothing is
            // opened.
            try
            {
                string link = e.LinkText;
                Uri uri = new Uri(link);
                string linkHost = uri.Host.Replace("www.", "");
                if (_whiteListHosts.Exists(u => u.Equals(linkHost, StringComparison.OrdinalIgnoreCase)) ||
                    _whiteListUrls.Exists(u => u.Equals(link, StringComparison.OrdinalIgnoreCase)) ||
                    MessageDialog.ConfirmLocalized(this.FindForm(),
                    "You are going to open a web page that is not associated with {0} Company. Do you want to proceed?",
                    null, true, false, TraderLabeling.Instance.CompanyName))
                {
                    Tools.OpenLink(link);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the client's allocation blocks in the hub and collects their warnings into one
        /// alert. A warning that starts with "Accounts not found" becomes "Invalid allocation
        /// block: &lt;name&gt;", added once per block name. Any other warning is added word for
        /// word. When there are no warnings, no alert is shown.
        /// </summary>
        private void LoadAllocationBlocks(AllocationBlockList allocationBlocks)
        {
            Hub.Instance.AllocationBlocks.Set(allocationBlocks);

            var warnings = new List<string>();
            var badBlocks = new List<string>();
            foreach (AllocationBlock allocationBlock in allocationBlocks.Values)
            {
                if (!string.IsNullOrEmpty(allocationBlock.Warning))
                {
                    if (allocationBlock.Warning.StartsWith("Accounts not found", StringComparison.OrdinalIgnoreCase) &&
                        !badBlocks.Contains(allocationBlock.Name))
                    {
                        badBlocks.Add(allocationBlock.Name);
                        warnings.Add("Invalid allocation block: " + allocationBlock.Name);
                    }
                    else
                    {
                        warnings.Add(allocationBlock.Warning);
                    }
                }
            }

            // All warnings are joined with line breaks into a single alert, so the user dismisses
            // it only once.
            if (warnings.Count > 0)
            {
                MessageDialog.AlertLocalized(this.FindForm(), "Allocation blocks warnings:\n{0}", string.Join(Environment.NewLine, warnings.ToArray()));
            }
        }

        /// <summary>
        /// Reads the Enabled property of the market replay layer configuration by reflection. It is
        /// true only when that object and property were found by InitializeGeneralPlugins and the
        /// value is the boolean true; a null or non-bool value gives false.
        /// </summary>
        private bool MarketReplayEnabled
        {
            get
            {
                if (_marketReplayEnabledProp != null && _marketReplayConfig != null)
                {
                    object val = _marketReplayEnabledProp.GetValue(_marketReplayConfig, null);
                    return val is bool && (bool)val;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the plugin menu and attaches layer plugins. General plugins are activated into
        /// the plugin drop-down first. Every assembly that holds a layer plugin is then added to
        /// the client. Each named layer configuration gets a menu item, and the whole plugin menu
        /// is hidden when nothing was added.
        /// </summary>
        private void InitializeGeneralPlugins()
        {
            // initialize and activate plugins
            var plugins = new ToolStripPluginManager(PluginCategory.General);
            // Plugin items are added to the drop-down only when at least one general plugin
            // exists.
            if (plugins.Count > 0)
                plugins.ActivatePlugin(pluginToolStripMenuItem.DropDown, actionList, false, -1);

            foreach (IPlugin p in Plugins.FindPlugins(PluginCategory.Layer))
                _torlafenClient.AddLayer(p.GetType().Assembly);

            // find Market Replay configuration obj
            foreach (object layer in _torlafenClient.LayerConfigurations)
            {
                // The market replay configuration is matched by its full type name, so no
                // compile-time reference to its type is needed; only the first match is kept.
                if (layer != null && layer.GetType().FullName == "TORLAFEN.MarketReplay.MarketReplayConfig")
                {
                    _marketReplayConfig = layer;
                    _marketReplayEnabledProp = _marketReplayConfig.GetType().GetProperty("Enabled");
                    break;
                }
            }

            // add execution layers and show menu item
            bool needSeparator = pluginToolStripMenuItem.DropDown.Items.Count > 0;
            // A separator is added once, before the first layer item, and only when plugin items
            // already fill the drop-down; this keeps the separator from being the first entry.
            foreach (object layerConfig in TORLAFENClient.Global.LayerConfigurations)
            {
                string layerName = layerConfig.ToString();
                if (!string.IsNullOrEmpty(layerName))
                {
                    // add plugin item into main menu
                    if (needSeparator)
                    {
                        // add separator after plugins item
                        ToolSeparator separator = new ToolSeparator();
                        pluginToolStripMenuItem.DropDown.Items.Add(separator);
                        needSeparator = false;
                    }

                    // The layer configuration object rides in the item's Tag, and
                    // apiLayerConfig_Click reads it back from there.
                    ToolMenuItem menuItem = new ToolMenuItem(Resources.Localize(layerName)) { Tag = layerConfig };
                    menuItem.Click += apiLayerConfig_Click;
                    pluginToolStripMenuItem.DropDown.Items.Add(menuItem);
                }

                // register for automatic storage management
                IXmlSerializable ixml = layerConfig as IXmlSerializable;
                if (ixml != null)
                    UIGlobal.Storage.Register(ixml);
            }
            // The plugin menu and its separator are shown only when the drop-down ended up with at
            // least one item.
            pluginToolStripMenuItem.Visible = pluginToolStripSeparator.Visible = pluginToolStripMenuItem.DropDown.Items.Count > 0;
        }

        /// <summary>
        /// A configuration that implements IExecutionLayerConfig shows its own setup with this form
        /// as owner. Any other Tag is edited in a generic property dialog titled with its ToString
        /// text.
        /// </summary>
        void apiLayerConfig_Click(object sender, EventArgs e)
        {
            ToolMenuItem menuItem = sender as ToolMenuItem;
            IExecutionLayerConfig layerConfig = menuItem.Tag as IExecutionLayerConfig;
            if (layerConfig != null)
            {
                layerConfig.Configure(this);
            }
            else
            {
                PropertyDialog.Edit(menuItem.Tag, menuItem.Tag.ToString());
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                // DDE actions stay hidden until OnLoginComplete learns from the server whether DDE
                // is offered.
                actAllowDDE.Visible = remotingToolStripSeparator.Visible = false;
                actRepeatingOrder.Visible = GlobalConfig.LastEntitledRepeatingOrders;
                actSaveAtClose.Checked = GlobalConfig.WorkspacesSaveAtClose;
            }
            // Help links are shown only when the labeling supplies a non-empty URL for them.
            actContactUs.Visible = !string.IsNullOrEmpty(Global.Labeling.ContactUsUrl);
            actReleaseNotes.Visible = !string.IsNullOrEmpty(TraderLabeling.Instance.ReleaseNotesUrl);
            actNewFeatures.Visible = !string.IsNullOrEmpty(TraderLabeling.Instance.NewFeaturesUrl);
            actQuickStart.Visible = !String.IsNullOrEmpty(Global.Labeling.QuickStartUrl);
            menuStrip1.CanOverflow = true;
            if (!DesignMode)
            {
                // OnLoginComplete is subscribed here, later than OnLoginComplete_BeforeAll in
                // InternalInitialize, so with ordinary delegate ordering the account check runs
                // first.
                _torlafenClient.OnLoginComplete += OnLoginComplete;
                _torlafenClient.OnLoginFailed += OnLoginFailed;
                _torlafenClient.OnError += TORLAFENClient_OnError;
                _torlafenClient.OnDisconnected += OnDisconnected;
                _torlafenClient.OnForciblyDisconnected += OnForciblyDisconnected;
                AutoXStub.State.OnPropertyChanged += TS_ActivationChanged;
                StrategyManager.Instance.OnExecutionSideConfirmed += StrategyManager_OnExecutionSideConfirmed;
                RefreshStrategiesDisclaimer();
            }
            actRemoteAssistance.Visible = false;
        }

        private void OnForciblyDisconnected(string message)
        {
            MessageDialog.AlertLocalized(this.FindForm(), message);
        }

        /// <summary>
        /// Shows client errors in a modeless alert. A message that is in _ErrorsList is not shown
        /// again. Only "Data feed is not entitled" is ever added to that list, so repeats of it are
        /// held back while its alert is open. When the alert closes, its callback takes the first
        /// argument as the message and removes it from the list, so the next occurrence shows
        /// again. Other messages are shown every time they arrive.
        /// </summary>
        private void TORLAFENClient_OnError(System.Exception ex)
        {
            string message = ex.Message;
            if (_ErrorsList.Contains(message) == false)
            {
                MessageDialog.AlertModelessLocalized(this.FindForm(), "System Error: {0}", (f, p) =>
                {
                    string msg = p.FirstOrDefault() as string;
                    if (msg != null)
                    {
                        _ErrorsList.RemoveAll(m => m == msg);
                    }
                }, message);
                if ("Data feed is not entitled" == message)
                {
                    _ErrorsList.Add(message);
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // _firsttime makes the import check and the first connection happen on the first
            // showing only, not each time the form is shown again.
            if (_firsttime)
            {
                _firsttime = false;
                this.Focus();
                DialogBase.LastActiveForm = this;
                // The import prompt is answered before Connect starts, so a chosen import and
                // reload of configuration happens before login.
                CheckImportLayout();
                Connect();
            }
        }

        private void CheckImportLayout()
        {
            // The import action and prompt appear only when other installed versions are detected
            // and SuggestImportLayout is still set. InternalInitialize clears that flag when it
            // imports legacy layouts.
            actImportLayouts.Visible = ImportLayouts.IsNeedShowImportLayouts() && GlobalConfig.SuggestImportLayout;
            if (actImportLayouts.Visible)
            {
                if (MessageDialog.Confirm(this.FindForm(), Resources.Localize(@"There are other versions of the application found on your computer, do you want to see import layouts dialog now?
You can do it later from main menu ""File"" > ""Import Configuration from Other Versions"" dialog"),
                Resources.Localize("Import configuration confirmation")))
                {
                    // LoadConfiguration is passed as the callback, so settings are reloaded from
                    // the imported data.
                    ImportLayouts.ShowImportLayouts(LoadConfiguration);
                }
                // The flag is cleared whether the user accepts or declines, so the prompt is not
                // repeated on later starts.
                GlobalConfig.SuggestImportLayout = false;
            }
        }

        private void actImportLayouts_Click(object sender, EventArgs e)
        {
            ImportLayouts.ShowImportLayouts(LoadConfiguration);
            GlobalConfig.SuggestImportLayout = false;
        }

        /// <summary>
        /// BeginInvoke posts the handling to the form's message loop. The reconnecting dialog is
        /// hidden unless the client is still auto-reconnecting. An expired password gets its own
        /// message and other reasons the standard login-failed message. For a user already logged
        /// in elsewhere, the list of logged sessions is shown when the client reports any. Connect
        /// is then called again.
        /// </summary>
        void OnLoginFailed(FailReason reason)
        {
            this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (!_torlafenClient.InAutoReconnect)
                    {
                        AutoReconnectingDialog.Hide();
                    }
                    if (reason == FailReason.FR_PasswordExpired)
                    {
                        PasswordExpiration.ShowExpiredMessage();
                    }
                    else
                    {
                        APITools.DisplayLoginFailed(reason);
                    }
                    if (reason == FailReason.FR_UserAlreadyExists && _torlafenClient.LoggedUserClients.Count > 0)
                    {
                        LoggedUsersDialog.ShowLoggedUsers(true);
                    }
                    Connect();
                }
            ));
        }

        void OnDisconnected(Boolean unexpected)
        {
            // The reconnecting dialog is shown only while the client is in its auto-reconnect
            // cycle; OnLoginComplete_BeforeAll and OnLoginFailed hide it again.
            if (_torlafenClient.InAutoReconnect)
            {
                AutoReconnectingDialog.Show();
            }
            RefreshStrategiesDisclaimer();
        }

        /// <summary>
        /// Runs before the other login handlers. A login with zero accounts shows the reason,
        /// disconnects and closes the main form, so the rest of the login setup would run against a
        /// client that is closing.
        /// </summary>
        private void OnLoginComplete_BeforeAll()
        {
            AutoReconnectingDialog.Hide();
            // without acces to the accounts, the client cannot work
            if (_torlafenClient.Accounts.Count == 0)
            {
                // we add a message box so the operator can read why the connection was suddenly closed
                MessageBox.Show(this, Resources.Localize("This user has no accounts. Please call support."));
                _torlafenClient.Disconnect();
                this.Close();
            }
        }

        private void OnLoginComplete()
        {
            // Application_Idle unsubscribes itself, so the password reminder and quick start run
            // once, at the first idle moment after each login.
            Application.Idle += Application_Idle;

            // DDE is offered only when the server property "DDE" is exactly "1". It is enabled
            // only when it is offered and the stored DDE configuration also allows it; the
            // checkbox mirrors the enabled state.
            actAllowDDE.Visible = TORLAFENClient.Global.Properties["DDE"] == "1";
            _dde.Enabled = actAllowDDE.Visible && UIGlobal.Storage.Get<TORLAFEN.DDE.DDEConfig>().AllowDDE;
            actAllowDDE.Checked = _dde.Enabled;
            remotingToolStripSeparator.Visible = actAllowDDE.Visible;

            // These checks are posted with BeginInvoke, so they run after this handler returns, in
            // the order they were queued, with SelectSavedAccount last.
            this.BeginInvoke(new SimpleDelegate(CheckTSStatus));
            this.BeginInvoke(new SimpleDelegate(CheckExpiredPositions));
            this.BeginInvoke(new SimpleDelegate(HideUnaccessibleFeatures));
            this.BeginInvoke(new SimpleDelegate(CheckDataFeedEntitlements));
            // The account picked last in the Accounts menu is selected again (after the hub clears its selection).
            this.BeginInvoke(new SimpleDelegate(SelectSavedAccount));

            actRepeatingOrder.Visible = GlobalConfig.LastEntitledRepeatingOrders;
            lbAutoX.Visible = AutoXStub.Available;
            // The allocation blocks that arrived with login go through the same path as later
            // change notifications.
            LoadAllocationBlocks(_torlafenClient.AllocationBlocks);
            CheckIfAllocationBlocksLoadedFirstTime();
            // Logged sessions are listed on startup only when more than one client is logged in
            // and the setting asks for it.
            if (_torlafenClient.LoggedUserClients.Count > 1 && GlobalConfig.ShowLoggedSessionsOnStartup)
            {
                LoggedUsersDialog.ShowLoggedUsers(false);
            }
        }

        private void SelectSavedAccount()
        {
            // Null items part the groups; a user with one account has it selected.
            List<IAccountOrBlock> accounts = Hub.Instance.AvailableAccounts.Where(accountOrBlock => accountOrBlock != null).ToList();
            // With several accounts, the saved choice is matched by Spec against
            // GlobalConfig.SelectedAccount; when nothing matches, no account is selected.
            IAccountOrBlock saved = accounts.Count == 1 ? accounts[0] : accounts.FirstOrDefault(accountOrBlock => accountOrBlock.Spec == GlobalConfig.SelectedAccount);
            // Selection goes through the same handler as a click in the Accounts menu, so every
            // effect of a manual pick applies.
            if (saved != null)
                actSelectAccount_CaseClick(actSelectAccount, saved);
        }

        private void CheckDataFeedEntitlements()
        {
        }

        /// <summary>
        /// Reminds the user of an approaching password expiry at most once a day. The warning
        /// window comes from the "PasswordExpirationWarningDays" property, or "5" when the property
        /// is null; a value that does not parse leaves the window at 0. Remaining days are
        /// truncated: 4.9 days counts as 4, which is within a 5-day window.
        /// </summary>
        private void CheckPasswordExpiration()
        {
            if (_torlafenClient.PasswordExpirationDate == DateTime.MinValue)
            {
                return; //no configured expiration date
            }
            int warningDays;
            Int32.TryParse(_torlafenClient.Properties["PasswordExpirationWarningDays"] ?? "5", out warningDays);
            int remainingDays = (int)(_torlafenClient.PasswordExpirationDate - DateTime.UtcNow).TotalDays;
            // The reminder shows only when more than a day has passed since the last reminder
            // time, which is stored before the message appears.
            if (remainingDays <= warningDays && GlobalConfig.LastPasswordExpiredReminderTime.AddDays(1) < System.DateTime.Now)
            {
                GlobalConfig.LastPasswordExpiredReminderTime = DateTime.Now;
                PasswordExpiration.ShowAboutToExpired(remainingDays);
            }
        }

        private void CheckIfAllocationBlocksLoadedFirstTime()
        {
            // When the server has wash accounts but no allocation blocks while the local
            // configuration still holds some, the local blocks are submitted to the server. The
            // local list is then cleared, so they are submitted only this once.
            if (TORLAFENClient.Global.WashAccounts.Count > 0 && TORLAFENClient.Global.AllocationBlocks.Count == 0 && GlobalConfig.AllocationBlocks.Items.Count > 0)
            {
                TORLAFENClient.Global.SubmitAllocationBlocks(AllocationBlocksStorage.Load(GlobalConfig.AllocationBlocks.Items));
                GlobalConfig.AllocationBlocks.Items.Clear();
            }
        }

        /// <summary>
        /// Runs at startup and again after login, once entitlements are known.
        /// </summary>
        void HideUnaccessibleFeatures()
        {
            ViewManager.Manager.HideUnaccessiblePanels();
            // Every tutorial action whose name contains "DOM" follows the same DOM entitlement as
            // the DOM menu.
            bool hasDOM = AssetClassConditions.GetGlobalPolicy().DOM;
            this.dOMToolStripMenuItem.Visible = hasDOM;
            foreach (TORLAFEN.UI.Actions.Action act in this.groupTutorials.Actions)
                if (act.Name.Contains(@"DOM"))
                    act.Visible = hasDOM;
            // Block trading is shown only when futures are among the entitled asset classes.
            blockTradesToolStripMenuItem.Visible = actTutorialBlockTrading.Visible = (AssetClassConditions.EntitledAssetClasses & AssetClass.Futures) != 0;
        }

        /// <summary>
        /// This method detects rollable positions - i.e. futures positions and short option positions that expire shortly and suggests that we roll them.
        /// </summary>
        private void CheckExpiredPositions()
        {
            // Positions are scanned only when the client reports a complete connection.
            if (_torlafenClient.CompleteConnected)
            {
                List<IPositionWrapper> rollable = new List<IPositionWrapper>();
                string positionNames = string.Empty;
                foreach (Account acct in _torlafenClient.Accounts)
                {
                    foreach (Position pos in acct.AvgPositions)
                    {
                        // A position qualifies when it is a future, or an option that is long or,
                        // if OfferRollShortOptions is set, short; its net volume is not zero; and
                        // at most RollWarningDays remain until expiration. For example, with 3
                        // warning days, a future 2.5 days from expiry qualifies. A short option
                        // with volume -2 is skipped unless short rolls are offered. An already
                        // expired contract gives a negative day count and also qualifies.
                        ContractKind contractKind = pos.Contract.BaseContract.ContractKind;
                        // only Futures and short options 
                        if ((contractKind == ContractKind.Future || contractKind == ContractKind.Option)
                            // short options can be rolled only if user ALLOWS it OR if the kind is future 
                            && (GlobalConfig.OfferRollShortOptions || contractKind != ContractKind.Option || pos.Net.Volume >= 0)
                            // if the position is zero we cannot make it smaller
                            && pos.Net.Volume != 0
                            // it has to be the extent of its life (time between NOW and Expiration)
                            && (pos.Contract.ExpirationDate - DateTime.Now).TotalDays <= GlobalConfig.RollWarningDays)
                        {
                            rollable.Add(new OrdinaryPositionWrapper(pos));
                            // Names build up as "Symbol(Account)" entries joined by ", " for the
                            // confirmation text.
                            if (positionNames != string.Empty)
                                positionNames += ", ";
                            positionNames += pos.Contract.Symbol + "(" + pos.Account.Spec + ")";
                        }
                    }//foreach (Position pos in acct.AvgPositions)
                }//foreach (Account acct in _torlafenClient.Accounts)
                if (positionNames != string.Empty)
                {
                    // Text beyond 1000 characters is cut and followed by " etc.", which keeps the
                    // dialog readable with many positions.
                    if (positionNames.Length > 1000)
                        positionNames = positionNames.Substring(0, 1000) + Resources.Localize(" etc.");
                    // ask user to confirm rolling
                    if (MessageDialog.Confirm(this.FindForm(), Resources.Localize("One or more positions ({0})  will be expired soon. Do you want to roll these positions?", positionNames),
                        Resources.Localize("Roll")))
                    {
                        // Only after the user confirms are all collected positions handed to the
                        // hub to roll together.
                        Hub.Instance.Roll(rollable);
                    }
                }
            }//if (_torlafenClient.CompleteConnected)
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // The handler removes itself first, so further idle events do nothing until
            // OnLoginComplete subscribes it again.
            System.Windows.Forms.Application.Idle -= Application_Idle;

            CheckPasswordExpiration();

            // Quick start opens only when the configuration flag is set and the labeling supplies
            // a quick start URL.
            if (GlobalConfig.OpenQuickStart_3_5_12)
            {
                if (!String.IsNullOrEmpty(Global.Labeling.QuickStartUrl))
                {
                    this.Focus();
                    this.actQuickStart.Execute();
                }
            }

            RefreshStrategiesDisclaimer();
        }

        #endregion
    }
}
