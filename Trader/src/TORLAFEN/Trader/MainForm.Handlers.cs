using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.API.UI.AutochartistService;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.API.UI.DailyLossLimit;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.API.UI.MarginCalculator;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.API.UI.Panels.Positions;
using TORLAFEN.API.UI.Panels.AccountSummary;
using TORLAFEN.DalraTor;
using TORLAFEN.DalraTor.UI;
using TORLAFEN.Strategy;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// The jobs of the main menu's actions and of the status bar: each panel action opens its
    /// panel in the workspace, each dialog action its dialog, each switch flips its setting.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// The news provider whose panel the market commentary action opens.
        /// </summary>
        private const string MarketCommentaryProvider = "Market Commentary";
        private const string MarketInsiderProvider = "Market Insider";

        #region Panels

        /// <summary>
        /// Opens the panel the action's Tag names: a panel type opens in the workspace, a news
        /// provider's name opens that provider's news panel.
        /// </summary>
        private void actClick_NewPanel(object sender, EventArgs e)
        {
            // Senders that are not actions are ignored.
            Action action = sender as Action;
            if (action == null)
                return;

            // A panel type is checked before a provider name. A Tag that is neither does nothing.
            if (action.Tag is Type)
                OpenPanel((Type)action.Tag);
            else if (action.Tag is string)
                _createNewsPanel.Create((string)action.Tag);
        }

        private BasePanel OpenPanel(Type panelType)
        {
            return OpenPanel(panelType, false);
        }

        private BasePanel OpenPanel(Type panelType, bool separately)
        {
            // Returns the panel created. With separately, the panel opens in a window of its own;
            // otherwise it opens as a tab.
            return ViewManager.Manager.CreateNewView(panelType, separately);
        }

        private void actNewQuotes_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(QuoteListPanel));
        }

        private void actNewQuoteBoard_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(QuoteListPanel));
        }

        private void actNewDOM_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(DOMPanel));
        }

        private void actNewCharts_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(ChartPanel));
        }

        private void actNewChart_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(ChartPanel));
        }

        private void actNewOptionChain_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(OptionsChainPanel));
        }

        private void actHistQuotes_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(HistoricalQuotesDialog));
        }

        private void actNewTickStream_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(TickStreamPanel));
        }

        private void actAbbrOrder_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(OrderEntry));
        }

        private void actTurboOrder_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(TurboOrderPanel));
        }

        private void actOCOOrder_Click(object sender, EventArgs e)
        {
            OpenTicket(UITicketType.OCO);
        }

        private void actOSOOrder_Click(object sender, EventArgs e)
        {
            OpenTicket(UITicketType.OSO);
        }

        private void actCompoundOrder_Click(object sender, EventArgs e)
        {
            OpenTicket(UITicketType.Complex);
        }

        /// <summary>
        /// Options spreads are entered on the user-defined strategy ticket.
        /// </summary>
        private void actOptionsOrder_Click(object sender, EventArgs e)
        {
            OpenTicket(UITicketType.UDS);
        }

        /// <summary>
        /// The OCO, OSO and strategy tickets live in the order entry, whose type list gives them their strategy
        /// and account: a new order entry shows the ticket, as for a populated spread draft.
        /// </summary>
        private void OpenTicket(UITicketType ticketType)
        {
            ((OrderEntry)OpenPanel(typeof(OrderEntry))).SetActiveTicket(AssetPolicyType.Futures, ticketType);
        }

        private void actOSMOrder_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(OSMOrderPanel));
        }

        private void actRepeatingOrder_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(RepeatingOrderPanel));
        }

        /// <summary>
        /// A deal pair trades the contract the user looks up.
        /// </summary>
        private void actDealPair_Click(object sender, EventArgs e)
        {
            DealWidgetPanel.Execute(SymbolLookupForm.LookupSymbol());
        }

        private void actPositions_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(PositionsPanel));
        }

        private void actAccountPLSummary_Click(object sender, EventArgs e)
        {
            // A Type in the action's Tag replaces the default panel. Any other Tag, or none, opens
            // the account summary panel.
            OpenPanel(actAccountPLSummary.Tag as Type ?? typeof(AccountSummaryPanel));
        }

        private void actAlertsManager_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(PriceAlertsManagerPanel));
        }

        private void actEconomicCalendar_Click(object sender, EventArgs e)
        {
            OpenPanel(typeof(EconomicCalendarPanel));
        }

        private void actAutochartist_Click(object sender, EventArgs e)
        {
            AutochartistRequestType patternsType = AutochartistRequestType.CompletedPatterns;
            // The sender is compared by reference with the actions. Any other sender, including
            // the completed patterns action, gets completed patterns. Each click activates a new
            // panel.
            if (sender == actAutochartistEmergingPatterns)
                patternsType = AutochartistRequestType.EmergingPatterns;
            else if (sender == actAutochartistTradeIdeas)
                patternsType = AutochartistRequestType.TradeIdeas;
            ViewManager.Manager.Activate(new AutochartistPanel(patternsType));
        }

        private void actMarketInsider_Click(object sender, EventArgs e)
        {
            _createNewsPanel.Create(MarketInsiderProvider);
        }

        private void actFinancialNews_Click(object sender, EventArgs e)
        {
            _createFinancialNewsPanel.Create();
        }

        /// <summary>
        /// The panel of the sub-menu the item was chosen from (Order Ticket DOM, Option Chain),
        /// in a window of its own or as a tab.
        /// </summary>
        private void OpenPanelOfMenu(Action action, bool separately)
        {
            ToolStripItem item = action.GetExecuteOwner() as ToolStripItem;
            // The panel type is the Tag of the parent menu item of the clicked item. When the
            // action runs from anything other than a ToolStripItem (a shortcut, say), or the
            // parent's Tag is not a Type, a DOM panel opens.
            Type panelType = (item != null && item.OwnerItem != null ? item.OwnerItem.Tag : null) as Type ?? typeof(DOMPanel);
            OpenPanel(panelType, separately);
        }

        private void actNewWindow_Click(object sender, EventArgs e)
        {
            OpenPanelOfMenu(actNewWindow, true);
        }

        private void actNewTab_Click(object sender, EventArgs e)
        {
            OpenPanelOfMenu(actNewTab, false);
        }

        /// <summary>
        /// Links the labeling names go to the research menu, the market commentary action opens
        /// its provider's news; Autochartist is offered to its subscribers only.
        /// </summary>
        private void PrepareResearchAndIdeas()
        {
            // A string Tag makes actClick_NewPanel open that provider's news panel, and a Type Tag
            // a panel of that type.
            actMarketCommentary.Tag = MarketCommentaryProvider;
            actCustomIndicators.Tag = typeof(ChartPanel);
            RefreshAutochartist();
        }

        private void RefreshAutochartist()
        {
            // The pattern actions show only once the connection is complete and the user has the
            // plan. CheckTSStatus calls this again after log on, so they appear then.
            bool autochartist = _torlafenClient.CompleteConnected && AutochartistPanel.IsProPlusUser;
            actAutochartistCompletedPatterns.Visible = actAutochartistEmergingPatterns.Visible = actAutochartistTradeIdeas.Visible = autochartist;
        }

        #endregion

        #region Dialogs

        private void actSymbolLookup_Click(object sender, EventArgs e)
        {
            // The lookup is shown for browsing, and its result is not used.
            SymbolLookupForm.LookupSymbol();
        }

        private void actContinuousContractRules_Click(object sender, EventArgs e)
        {
            ContinuousContractRulesForm.ShowContinuousContractRules();
        }

        private void actCurSessions_Click(object sender, EventArgs e)
        {
            LoggedUsersDialog.ShowLoggedUsers(false);
        }

        private void actAllocBlockManager_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is not disposed on closing, so the using block disposes
            // it.
            using (var dialog = new AllocationBlocksDialog())
                dialog.ShowDialog(this);
        }

        private void actDailyLossLimit_Click(object sender, EventArgs e)
        {
            IMultiAssetAccountOrBlock selected = Hub.Instance.SelectedAccount.Value;
            // With no account selected, the form gets a null account.
            DailyLossManager.Instance.ShowDailyLossForm(selected != null ? selected.Account : null);
        }

        private void actSoundAlerts_Click(object sender, EventArgs e)
        {
            // Distinct drops duplicates where two names share one value.
            var levels = (PresentationLevel[])Enum.GetValues(typeof(PresentationLevel));
            using (var dialog = new SoundAlertsManager(GlobalConfig.AlertPresentations, new BRIRETO.Filtering.Filters.NoFilter<AlertPresentation>(), levels.Distinct(), Config.Instance.MailSettings))
                dialog.ShowDialog(this);
        }

        private void actPositionTasks_Click(object sender, EventArgs e)
        {
            TaskManager.ShowManager();
        }

        private void actNotifyMail_Click(object sender, EventArgs e)
        {
            MailNotificationScheduler.ShowEditorDialog();
        }

        private void actConfirmAndNotify_Click(object sender, EventArgs e)
        {
            ConfirmAndNotifyDialog.Execute();
        }

        private void actOrderDefaults_Click(object sender, EventArgs e)
        {
            IMultiAssetAccountOrBlock selected = Hub.Instance.SelectedAccount.Value;
            // The dialog gets null when nothing is selected or the selection is not an
            // AccountOrBlock.
            using (var dialog = new DefaultOrderDialog(GlobalConfig.OrderDefaults, selected != null ? selected.Any as AccountOrBlock : null))
                dialog.ShowDialog(this);
        }

        private void actRollConfig_Click(object sender, EventArgs e)
        {
            RollSettings.Execute();
        }

        private void actShortcuts_Click(object sender, EventArgs e)
        {
            ShortcutManager.Instance.EditShortcuts(Name, actionList, this);
        }

        private void actAbout_Click(object sender, EventArgs e)
        {
            using (var dialog = new AboutDialog())
                dialog.ShowDialog(this);
        }

        private void actChangePassword_Click(object sender, EventArgs e)
        {
            PasswordExpiration.ShowChangePasswordPage();
        }

        private void actDataFeedEntitlement_Click(object sender, EventArgs e)
        {
            Global.ShowMarketDataPage();
        }

        /// <summary>
        /// The market data page (the data feed entitlements link) once logged on; before, the
        /// login prompt.
        /// </summary>
        private bool ShowMarketDataPage()
        {
            // Before the connection is complete, the result is the login prompt's answer.
            if (!_torlafenClient.CompleteConnected)
                return Global.MarketDataPageLoginFirstAlert();
            Tools.OpenLink(UIGlobal.DataFeedEntitlementsUrl);
            return true;
        }

        private void actPlugins_Click(object sender, EventArgs e)
        {
            _checkPluginUpdate.Check();
        }

        private void actRollback_Click(object sender, EventArgs e)
        {
            _rollback.Execute();
        }

        private void tsslTradeStation_DoubleClick(object sender, EventArgs e)
        {
            TSCaptureSettingsForm.Execute();
        }

        private void lbServerStrategies_Click(object sender, EventArgs e)
        {
            StrategyManager.Instance.ConfirmStrategiesExecution(false);
        }

        #endregion

        #region Accounts

        private void actSelectAccount_CaseClick(Action sender, object obj)
        {
            // Only accounts select. The blank separator case does nothing.
            IAccountOrBlock accountOrBlock = obj as IAccountOrBlock;
            if (accountOrBlock == null)
                return;

            // The hub is set before RefreshAccountCases, which reads the selection back from the
            // hub through SelectedAccountOrBlock. The spec is stored so the choice is kept in the
            // configuration.
            Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(accountOrBlock));
            GlobalConfig.SelectedAccount = accountOrBlock.Spec;
            RefreshAccountCases();
        }

        /// <summary>
        /// An account shows its name and is checked when selected; the empty case that parts the
        /// groups stays a disabled blank line.
        /// </summary>
        private void actSelectAccount_CaseDetails(Action sender, ActionCaseDetails details)
        {
            IAccountOrBlock accountOrBlock = details.Case as IAccountOrBlock;
            if (accountOrBlock == null)
            {
                details.Text = string.Empty;
                details.Enabled = false;
                return;
            }
            details.Text = accountOrBlock.DisplayName;
            // The static Equals accepts a null selected case, and then no account is checked.
            details.Checked = Equals(accountOrBlock, sender.SelectedCase);
        }

        private IAccountOrBlock SelectedAccountOrBlock
        {
            get
            {
                IMultiAssetAccountOrBlock selected = Hub.Instance.SelectedAccount.Value;
                // Null when no account is selected.
                return selected != null ? selected.Any : null;
            }
        }

        /// <summary>
        /// The account menus list the accounts as they are now and the selected one.
        /// </summary>
        private void RefreshAccountCases()
        {
            // One snapshot of the accounts is shared by both menus, so they list the same
            // accounts.
            var accounts = Hub.Instance.AvailableAccounts.ToList();
            IAccountOrBlock selected = SelectedAccountOrBlock;
            foreach (Action action in new[] { actSelectAccount, actSelectAccount2 })
            {
                action.Cases = accounts;
                action.SelectedCase = selected;
            }
            // With nothing selected, the menu shows the localized word "Accounts".
            actSelectAccount.Text = selected != null ? selected.DisplayName : Resources.Localize("Accounts");
        }

        private void showAccountsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAccountCases();
            // The cases are rebuilt before the drop-down opens, so it lists the accounts as they
            // are now.
            accountsToolStripMenuItem.ShowDropDown();
        }

        #endregion

        #region Allocation blocks

        private void actExportABs_Click(object sender, EventArgs e)
        {
            string[] names = TORLAFENClient.Global.AllocationBlocks.Select(ab => ab.Name).ToArray();
            // With no blocks, the user is told so and no file dialog opens.
            if (names.Length == 0)
            {
                MessageDialog.AlertLocalized(this, "There are no allocation blocks to export.");
                return;
            }
            // The dialog appends "xml" when the user types no extension.
            using (var dialog = new SaveFileDialog { Filter = Resources.Localize("XML files|*.xml|CSV files|*.csv"), DefaultExt = "xml" })
            {
                if (TORLAFEN.UI.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    AllocationBlocksStorage.Export(dialog.FileName, names);
            }
        }

        private void actImportABs_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = Resources.Localize("XML files|*.xml|CSV files|*.csv"), DefaultExt = "xml" })
            {
                if (TORLAFEN.UI.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    AllocationBlocksStorage.Import(dialog.FileName);
            }
        }

        private void actResendABOrders_Click(object sender, EventArgs e)
        {
            // The check mark takes the flipped setting, not its own opposite.
            GlobalConfig.SuggestToRecreateBlock = !GlobalConfig.SuggestToRecreateBlock;
            actResendABOrders.Checked = GlobalConfig.SuggestToRecreateBlock;
        }

        #endregion

        #region Switches

        private void actClearAfterSubmit_Click(object sender, EventArgs e)
        {
            // The setting is flipped first and the check mark takes the new value, so the mark
            // never drives the setting.
            actClearAfterSubmit.Checked = GlobalConfig.ClearOrder = !GlobalConfig.ClearOrder;
        }

        private void actConfNewOrder_Click(object sender, EventArgs e)
        {
            actConfNewOrder.Checked = GlobalConfig.Alerts.ConfirmationOrder = !GlobalConfig.Alerts.ConfirmationOrder;
        }

        private void actConfModifyOrder_Click(object sender, EventArgs e)
        {
            actConfModifyOrder.Checked = GlobalConfig.Alerts.ConfirmationModify = !GlobalConfig.Alerts.ConfirmationModify;
        }

        private void actConfCancelOrder_Click(object sender, EventArgs e)
        {
            actConfCancelOrder.Checked = GlobalConfig.Alerts.CancelOrder = !GlobalConfig.Alerts.CancelOrder;
        }

        private void actConfExitAtMkt_Click(object sender, EventArgs e)
        {
            actConfExitMkt.Checked = GlobalConfig.Alerts.ExitAtMkt = !GlobalConfig.Alerts.ExitAtMkt;
        }

        private void actConfClearTurbo_Click(object sender, EventArgs e)
        {
            actConfClearTurbo.Checked = GlobalConfig.Alerts.ConfirmationClearTurbo = !GlobalConfig.Alerts.ConfirmationClearTurbo;
        }

        private void actVisibleOrdersOnly_Click(object sender, EventArgs e)
        {
            actVisibleOrdersOnly.Checked = GlobalConfig.Alerts.VisibleOrdersOnlyNotification = !GlobalConfig.Alerts.VisibleOrdersOnlyNotification;
        }

        private void saveChartTemplateOnCloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actCloseChartConfirmation.Checked = GlobalConfig.Alerts.ConfirmationSaveChartTemplate = !GlobalConfig.Alerts.ConfirmationSaveChartTemplate;
        }

        private static bool IsPopup(EventType eventType)
        {
            return GlobalConfig.AlertPresentations[eventType].Level == PresentationLevel.PopupMessage;
        }

        /// <summary>
        /// A notification pops up a message or is not presented, as in the confirmation and
        /// notification dialog.
        /// </summary>
        private static void SetPopup(bool popup, params EventType[] eventTypes)
        {
            foreach (EventType eventType in eventTypes)
                GlobalConfig.AlertPresentations[eventType].Level = popup ? PresentationLevel.PopupMessage : PresentationLevel.None;
        }

        private void actNotifyNewFill_Click(object sender, EventArgs e)
        {
            // Any level other than PopupMessage counts as off, so a click from such a level sets
            // PopupMessage.
            SetPopup(!IsPopup(EventType.FillReceived), EventType.FillReceived);
            actNotifyNewFill.Checked = IsPopup(EventType.FillReceived);
        }

        private void actNotifyCmdFailed_Click(object sender, EventArgs e)
        {
            // One switch covers two event types. If either pops up, the item counts as on (see
            // actionList_Update), so a click turns both off. Only when neither pops up does a
            // click turn both on. For example, ModifyFailed popping up and CancelFailed at None
            // shows checked, and a click sets both to None.
            bool popup = !(IsPopup(EventType.ModifyFailed) || IsPopup(EventType.CancelFailed));
            SetPopup(popup, EventType.ModifyFailed, EventType.CancelFailed);
            actNotifyCmdFailed.Checked = popup;
        }

        /// <summary>
        /// Whether the completed orders' lists show the cancelled (rejected) orders too.
        /// </summary>
        private void actShowCancelled_Click(object sender, EventArgs e)
        {
            // The new value is the opposite of the check mark, not of a panel's setting. It is
            // written to every open completed orders panel. With none open, only the check mark
            // changes.
            bool show = !actShowCancelled.Checked;
            foreach (CompletedOrderListPanel panel in ViewManager.Manager.GetPanels<CompletedOrderListPanel>())
                panel.CancelledOrders = show;
            actShowCancelled.Checked = show;
        }

        private void actShowRejected_Click(object sender, EventArgs e)
        {
            bool show = !actShowRejected.Checked;
            foreach (CompletedOrderListPanel panel in ViewManager.Manager.GetPanels<CompletedOrderListPanel>())
                panel.RejectedOrders = show;
            actShowRejected.Checked = show;
        }

        private void actGlobalCrosshair_Click(object sender, EventArgs e)
        {
            // The two crosshair actions behave as a pair: exactly one stays checked.
            GlobalConfig.ForceGlobalCrosshair = true;
            actGlobalCrosshair.Checked = true;
            actSelectCrosshair.Checked = false;
        }

        private void actSelectCrosshair_Click(object sender, EventArgs e)
        {
            GlobalConfig.ForceGlobalCrosshair = false;
            actGlobalCrosshair.Checked = false;
            actSelectCrosshair.Checked = true;
        }

        private void actAllowDDE_Click(object sender, EventArgs e)
        {
            var ddeConfig = UIGlobal.Storage.Get<TORLAFEN.DDE.DDEConfig>();
            // The new value is the opposite of whether the DDE server runs, not of the stored
            // flag, so a click brings the stored flag and the server into line.
            ddeConfig.AllowDDE = !_dde.Enabled;
            _dde.Enabled = ddeConfig.AllowDDE;
            actAllowDDE.Checked = _dde.Enabled;
        }

        private void actSaveAtClose_Click(object sender, EventArgs e)
        {
            actSaveAtClose.Checked = GlobalConfig.WorkspacesSaveAtClose = !GlobalConfig.WorkspacesSaveAtClose;
        }

        #endregion

        #region Log on, exit, settings

        private void actLogon_Click(object sender, EventArgs e)
        {
            Connect();
        }

        private void actLogoff_Click(object sender, EventArgs e)
        {
            _torlafenClient.Disconnect();
            // Refreshed right after disconnecting, so the server strategies label follows the
            // closed connection.
            RefreshStrategiesDisclaimer();
        }

        /// <summary>
        /// Closing the form saves the configuration (OnFormClosed).
        /// </summary>
        private void actExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void actSaveConfig_Click(object sender, EventArgs e)
        {
            SaveConfiguration(false);
        }

        private void actSaveSettings_Click(object sender, EventArgs e)
        {
            SaveConfiguration(false);
        }

        /// <summary>
        /// Writes all settings and the layout to the file the user names.
        /// </summary>
        private void SaveSettingsTo(string fileName)
        {
            try
            {
                // Errors are shown, not thrown, so callers go on after a failed save.
                UIGlobal.Storage.Save(fileName);
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot save the configuration: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reads all settings and the layout from the file the user names.
        /// </summary>
        private void LoadSettingsFrom(string fileName)
        {
            try
            {
                // Windows are shown only after a successful load. A failed load shows the error
                // and leaves the windows as they were.
                UIGlobal.Storage.Load(fileName, DefaultXMLResource, false);
                ViewManager.Manager.ShowAllWindows();
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot load the configuration: {0}", ex.Message);
            }
        }

        private static string SettingsFileFilter
        {
            get { return Resources.Localize("XML files|*.xml|All files|*.*"); }
        }

        private void actExportXML_Click(object sender, EventArgs e)
        {
            if (TORLAFEN.UI.Tools.ShowDialogOnTop(sfdExportXML) == DialogResult.OK)
                SaveSettingsTo(sfdExportXML.FileName);
        }

        private void actImportXML_Click(object sender, EventArgs e)
        {
            if (TORLAFEN.UI.Tools.ShowDialogOnTop(ofdImportXml) == DialogResult.OK)
                LoadSettingsFrom(ofdImportXml.FileName);
        }

        private void actSaveSettingsAs_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = SettingsFileFilter, DefaultExt = "xml", Title = Resources.Localize("Save Settings As") })
            {
                if (TORLAFEN.UI.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    SaveSettingsTo(dialog.FileName);
            }
        }

        private void actLoadSettings_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = SettingsFileFilter, DefaultExt = "xml", Title = Resources.Localize("Load Settings") })
            {
                if (TORLAFEN.UI.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    LoadSettingsFrom(dialog.FileName);
            }
        }

        /// <summary>
        /// Backups are kept beside the versioned copies of the configuration.
        /// </summary>
        private void actBackupSettings_Click(object sender, EventArgs e)
        {
            // Local time to the second, written with hyphens because colons are not allowed in
            // Windows file names. Two backups within the same second share one name.
            string fileName = Path.Combine(Config.Instance.VersionedConfigFolder, "Backup " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml");
            SaveSettingsTo(fileName);
            // SaveSettingsTo reports its own errors and does not throw, so the file's presence
            // decides whether success is announced.
            if (File.Exists(fileName))
                MessageDialog.AlertLocalized(this, "The settings are saved to {0}", fileName);
        }

        private void actRestoreSettings_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = SettingsFileFilter, DefaultExt = "xml", InitialDirectory = Config.Instance.VersionedConfigFolder, Title = Resources.Localize("Restore Settings") })
            {
                if (TORLAFEN.UI.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    LoadSettingsFrom(dialog.FileName);
            }
        }

        #endregion

        #region Workspaces

        private void actNewWorkspace_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.NewWorkspace();
        }

        private void actOpenWorkspace_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.OpenWorkspace();
        }

        private void actSaveWorkspace_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.SaveWorkspace(true);
        }

        private void actSaveWorkspaceAs_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.SaveAsWorkspace();
        }

        private void actRestoreDefaultLayout_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.RestoreDefaultWorkspace();
        }

        private void actDownloadWorkspace_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.DownloadFromTORLAFEN();
        }

        private void actSendWorkspace_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.SendTo();
        }

        private void actActivateSnippingTool_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start throws when the program cannot be found or started. The error is
                // shown instead.
                Process.Start("SnippingTool.exe");
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot start the snipping tool: {0}", ex.Message);
            }
        }

        /// <summary>
        /// A double click on the workspace's name in the status bar saves it.
        /// </summary>
        private void lbCurrentWorkspace_DoubleClick(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.SaveWorkspace(true);
        }

        private void lbCurrentWorkspace_MouseEnter(object sender, EventArgs e)
        {
            statusStrip1.Cursor = Cursors.Hand;
        }

        private void lbCurrentWorkspace_MouseLeave(object sender, EventArgs e)
        {
            statusStrip1.Cursor = Cursors.Default;
        }

        #endregion

        #region Help and links

        private static void OpenLabelingLink(string url)
        {
            // A null or empty link opens nothing.
            if (!string.IsNullOrEmpty(url))
                Tools.OpenLink(url);
        }

        private void actContactUs_Click(object sender, EventArgs e)
        {
            OpenLabelingLink(Global.Labeling.ContactUsUrl);
        }

        private void actQuickStart_Click(object sender, EventArgs e)
        {
            OpenLabelingLink(Global.Labeling.QuickStartUrl);
            // The flag is cleared even when the labeling has no quick start link and nothing
            // opens.
            GlobalConfig.OpenQuickStart_3_5_12 = false;
        }

        private void actReleaseNotes_Click(object sender, EventArgs e)
        {
            OpenLabelingLink(TraderLabeling.Instance.ReleaseNotesUrl);
        }

        private void actNewFeatures_Click(object sender, EventArgs e)
        {
            OpenLabelingLink(TraderLabeling.Instance.NewFeaturesUrl);
        }

        private void actRemoteAssistance_Click(object sender, EventArgs e)
        {
            OpenLabelingLink("mailto:" + TraderLabeling.Instance.RemoteSupportEmail);
        }

        /// <summary>
        /// The labeling's link whose key is the tutorial action's name without "act".
        /// </summary>
        private static ToolboxLink FindLink(string key)
        {
            List<ToolboxLink> links = TraderLabeling.Instance.ToolBoxLinks;
            // Only accessible links match, and keys compare case-insensitively. With no list,
            // nothing matches.
            return links == null ? null : links.Find(l => l.Accessible && string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Each tutorial opens the labeling's link of the same key; tutorials the labeling has no
        /// link for are hidden, and so is the menu when none is left.
        /// </summary>
        private void PrepareTutorials()
        {
            bool any = false;
            foreach (Action action in groupTutorials.Actions)
            {
                // The first three characters of the name are dropped, so an action named "act" +
                // key looks up that key. A name shorter than three characters throws
                // ArgumentOutOfRangeException.
                ToolboxLink link = FindLink(action.Name.Substring("act".Length));
                action.Tag = link;
                action.Visible = link != null;
                // The menu stays visible while at least one tutorial has a link.
                any |= link != null;
            }
            tutorialsToolStripMenuItem.Visible = any;
        }

        private void actTutorialAction_Click(object sender, EventArgs e)
        {
            Action action = sender as Action;
            ToolboxLink link = action != null ? action.Tag as ToolboxLink : null;
            if (link != null)
                OpenLabelingLink(link.Link);
        }

        /// <summary>
        /// The labeling's other links go to the Tools menu (ToolsItem) or the Help menu.
        /// </summary>
        private void PrepareToolboxLinks()
        {
            List<ToolboxLink> links = TraderLabeling.Instance.ToolBoxLinks;
            if (links == null)
                return;

            // Links go just above About, in list order, because the index moves on with each
            // insert. For example, with About at 5 and links A and B, A lands at 5, B at 6 and
            // About moves to 7. Without About (index -1) they are appended.
            int helpIndex = helpToolStripMenuItem.DropDownItems.IndexOf(aboutToolStripMenuItem);
            foreach (ToolboxLink link in links)
            {
                // Keys beginning with "Tutorial" belong to the tutorials menu (PrepareTutorials).
                // A null key is tested as empty, so it is not skipped by that test and its item is
                // named "link".
                if (!link.Accessible || string.IsNullOrEmpty(link.Link) || (link.Key ?? string.Empty).StartsWith("Tutorial", StringComparison.OrdinalIgnoreCase))
                    continue;

                // The URL is copied to a local so that each item's click handler keeps its own
                // link's address.
                string url = link.Link;
                // Without a title, the key is the item's text.
                var item = new ToolStripMenuItem(Resources.Localize(link.Title ?? link.Key)) { Name = "link" + link.Key, Tag = link };
                item.Click += (s, e) => OpenLabelingLink(url);
                if (link.ToolsItem)
                    toolsToolStripMenuItem.DropDownItems.Add(item);
                else if (helpIndex >= 0)
                    helpToolStripMenuItem.DropDownItems.Insert(helpIndex++, item);
                else
                    helpToolStripMenuItem.DropDownItems.Add(item);
            }
        }

        #endregion

        #region Status bar

        private void timerClock_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            // "G" is the culture's short date with long time. Otherwise only the long time shows.
            // Each tick also refreshes the replay label and the chat image.
            lbClock.Text = showFullDateToolStripMenuItem.Checked ? now.ToString("G") : now.ToLongTimeString();
            lbMarketReplay.Visible = MarketReplayEnabled;
            UpdateChatStatusImage();
        }

        /// <summary>
        /// The status bar tells whether strategies run on the server or on this computer, for a
        /// user entitled to server strategies while connected.
        /// </summary>
        private void RefreshStrategiesDisclaimer()
        {
            // Callers may run off the UI thread. BeginInvoke queues the refresh on the form's
            // thread and returns at once, so the labels change later.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshStrategiesDisclaimer));
                return;
            }
            // Hidden whenever the connection is closed or the user is not entitled. The text shows
            // the stored choice either way.
            lbServerStrategies.Visible = !_torlafenClient.ConnectionClosed && GlobalConfig.LastEntitledServerStrategies;
            lbServerStrategies.Text = Resources.Localize(GlobalConfig.StrategySettings.ExecuteOnServer ? "Server-side strategies" : "Client-side strategies");
            lbServerStrategies.ToolTipText = Resources.Localize("Click to choose where strategies are executed");
        }

        /// <summary>
        /// After log on the TradeStation link (the capture and the remote API of the extension) runs
        /// as configured when the user is entitled to it, and stops otherwise; the status bar shows its state.
        /// </summary>
        private void CheckTSStatus()
        {
            CaptureManager capture = CaptureManager.Instance;
            bool available = AutoXStub.Available;
            lbAutoX.Visible = available;
            try
            {
                // Both parts need the link to be available. A failure is shown, and the steps
                // below still run.
                capture.Activated = available && capture.Config.Enabled;
                RemoteHost.Instance.Enabled = available && capture.Config.ExtensionEnabled;
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot start the TradeStation link: {0}", ex.Message);
            }
            // Reads Activated after the attempt, so a failed activation is what the status bar
            // reports.
            TS_ActivationChanged(capture.Activated);
            RefreshAutochartist();
        }

        #endregion

        #region Menus' state

        private void tradingToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Entitlements are read each time the menu opens, so the items follow the latest
            // entitlement without a restart.
            actOSMOrder.Visible = GlobalConfig.LastEntitledOsm;
            actRepeatingOrder.Visible = GlobalConfig.LastEntitledRepeatingOrders;
            actMarginCalculator.Visible = actHypoMarginCalculator.Visible = GlobalConfig.LastEntitledMarginCalculator;
            actStrategyManager.Visible = new StrategyManagerPanelAttribute().Accessible;
            // The allocation block items show only when WashAccounts has at least one entry.
            allocationBlocksToolStripMenuItem.Visible = allocationBlocksToolStripSeparator.Visible = TORLAFENClient.Global.WashAccounts.Count > 0;
        }

        /// <summary>
        /// Runs when the application is idle: the actions show the state they switch, log on and
        /// log off follow the connection, the account menus the accounts. An action's own update
        /// (before it runs) refreshes log on and log off only.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            // Log on and log off are never enabled together.
            bool closed = _torlafenClient.ConnectionClosed;
            actLogon.Enabled = closed;
            actLogoff.Enabled = !closed;

            // Everything below runs only for the list-wide idle update. An action's own update
            // stops here, so the settings are not re-read and RefreshAccountCases, which rebuilds
            // both account menus, does not run for every single action.
            if (sender != actionList)
                return;

            actClearAfterSubmit.Checked = GlobalConfig.ClearOrder;
            actConfNewOrder.Checked = GlobalConfig.Alerts.ConfirmationOrder;
            actConfModifyOrder.Checked = GlobalConfig.Alerts.ConfirmationModify;
            actConfCancelOrder.Checked = GlobalConfig.Alerts.CancelOrder;
            actConfExitMkt.Checked = GlobalConfig.Alerts.ExitAtMkt;
            actConfClearTurbo.Checked = GlobalConfig.Alerts.ConfirmationClearTurbo;
            actVisibleOrdersOnly.Checked = GlobalConfig.Alerts.VisibleOrdersOnlyNotification;
            actCloseChartConfirmation.Checked = GlobalConfig.Alerts.ConfirmationSaveChartTemplate;
            actNotifyNewFill.Checked = IsPopup(EventType.FillReceived);
            actNotifyCmdFailed.Checked = IsPopup(EventType.ModifyFailed) || IsPopup(EventType.CancelFailed);
            actResendABOrders.Checked = GlobalConfig.SuggestToRecreateBlock;
            actSaveAtClose.Checked = GlobalConfig.WorkspacesSaveAtClose;
            actGlobalCrosshair.Checked = GlobalConfig.ForceGlobalCrosshair;
            actSelectCrosshair.Checked = !GlobalConfig.ForceGlobalCrosshair;
            actAllowDDE.Checked = _dde.Enabled;

            // The check marks follow the first completed orders panel only. With none open they
            // keep their last state. The click handlers set all panels alike, so after a click the
            // first panel speaks for all.
            CompletedOrderListPanel completed = ViewManager.Manager.GetPanels<CompletedOrderListPanel>().FirstOrDefault();
            if (completed != null)
            {
                actShowCancelled.Checked = completed.CancelledOrders;
                actShowRejected.Checked = completed.RejectedOrders;
            }

            RefreshAccountCases();
        }

        #endregion
    }
}
