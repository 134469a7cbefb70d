/*
 * Runs a modal settings dialog for AutoX order capture. The constructor clones CaptureManager's
 * config, copies the clone into the controls, and loads the symbol, account and extended mapping
 * lists. Buttons are bound to ActionList actions whose handlers edit those lists.
 * actionList_Update recalculates which actions and fields are enabled. On OK, btnOK_Click writes
 * every control back into the clone and then copies it over the live config. The one symbols pane
 * is shared between the default mappings and each account's mappings, so every switch must Store
 * the outgoing list before Load brings in the next one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Storage;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Controls;
using TORLAFEN.API.UI;
using SplitContainer = System.Windows.Forms.SplitContainer;

namespace TORLAFEN.DalraTor.UI {

public class TSCaptureSettingsForm : TORLAFEN.UI.DialogBase {

  /// <summary>
  /// The dialog's working copy. lvSymbols and lvExtended are loaded from lists inside it, and
  /// GatherSignalHistory adds to it, so none of these touch the live config directly.
  /// </summary>
  readonly TSConfig Config;

  /// <summary>
  /// Owns actionList, which is created with it; Dispose releases it.
  /// </summary>
  System.ComponentModel.IContainer components;
  GroupBox groupBox1;
  CheckBox chkConfirmation;
  CheckBox chkEnabled;
  GroupBox groupBox2;
  TextBox tbFrom;
  Label label2;
  GroupBox groupBox3;
  CheckBox chkUseOutgoingSMTP;
  GroupBox gbAuth;
  CheckBox chkUseAuthentication;
  TextBox tbPwd;
  Label label4;
  TextBox tbUser;
  Label label3;
  NumericUpDown nudRedirectPort;
  Label label6;
  TextBox tbHost;
  Label label7;
  GroupBox gbAccountMapping;
  ColumnHeader columnHeader1;
  ColumnHeader columnHeader2;
  Button btnOK;
  Button btnCancel;
  RadioButton rbConvertOnFilled;
  RadioButton rbMarketOnFilled;
  RadioButton rbSendASIS;
  Label label5;
  NumericUpDown nudFilledTimeout;
  Label label1;
  ColumnHeader columnHeader3;
  ColumnHeader columnHeader4;
  ColumnHeader columnHeader5;
  ColumnHeader columnHeader6;
  /// <summary>
  /// Raises Update, handled by actionList_Update, to refresh enabled states. Buttons are linked to
  /// actions by the name strings given to SetAction.
  /// </summary>
  TORLAFEN.UI.Actions.ActionList actionList;
  TORLAFEN.UI.Actions.ActionGroup groupSymbols;
  TORLAFEN.UI.Actions.Action actAddSymbol;
  TORLAFEN.UI.Actions.Action actEditSymbol;
  TORLAFEN.UI.Actions.Action actRemoveSymbol;
  TORLAFEN.UI.Actions.ActionGroup groupAccounts;
  TORLAFEN.UI.Actions.Action actAddAccount;
  TORLAFEN.UI.Actions.Action actRemoveAccount;
  OpenFileDialog ofdWorkspace;
  Label label9;
  NumericUpDown nudDesynch;
  Label label8;
  CheckBox chkLimitCBL;
  Button button1;
  CheckBox chkExtension;
  ColumnHeader columnHeader7;
  TORLAFEN.UI.Actions.Action actDefaultSymbolMap;
  SplitContainer splitContainer1;
  TabControl tabControl;
  TabPage tpSimple;
  TORLAFEN.API.UI.Controls.AccountOrBlockCombo accountOrBlockCombo;
  Panel panel1;
  Button btnRemove;
  Button btnAdd;
  /// <summary>
  /// Each row's Tag holds an AccountMapping. Column 1 is edited in place through
  /// accountOrBlockCombo.
  /// </summary>
  AccountMappingListView lvAccounts;
  TabPage tpExtended;
  GroupBox gbSymbols;
  Button button2;
  Button btnEdit;
  Button btnRemoveSymbol;
  Button btnAddSymbol;
  /// <summary>
  /// A single pane that shows either Config.DefaultSymbolMappings or the selected account's
  /// SymbolMappings, as chosen by the last Load.
  /// </summary>
  SymbolMappingListView lvSymbols;
  ExtendedMapLineListView lvExtended;
  Button btnRemoveExt;
  Button button3;
  TORLAFEN.UI.Actions.ActionGroup groupExtended;
  TORLAFEN.UI.Actions.Action actAddExt;
  TORLAFEN.UI.Actions.Action actRemoveExt;
  TORLAFEN.UI.Actions.Action actEditExt;
  Button button4;
  Label label10;
  TextBox tbNotifications;
  Button btnSendTestMessage;
  TORLAFEN.UI.Actions.ActionGroup groupSMTP;
  TORLAFEN.UI.Actions.Action actTestMessage;
  CheckBox chkRedirect;
  CheckBox chkAddComment;

  public TSCaptureSettingsForm() {
    InitializeComponent();
    // Every edit works on this clone, so Cancel leaves the live CaptureManager config untouched.
    // OK copies the clone back at the end of btnOK_Click.
    Config = TORLAFEN.UI.Tools.Clone(CaptureManager.Instance.Config);
    // Reads the live activation state rather than the clone's Enabled; OK writes the checkbox into
    // both.
    chkEnabled.Checked = CaptureManager.Instance.Activated;
    chkConfirmation.Checked = Config.Confirmation;
    chkExtension.Checked = RemoteHost.Instance.Enabled;
    tbFrom.Text = Config.FromField;
    chkUseOutgoingSMTP.Checked = Config.RedirectSettings.SendMail;
    tbHost.Text = Config.RedirectSettings.SmtpHost;
    // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range, so the
    // stored port must lie within the designer's 1 to 16000.
    nudRedirectPort.Value = Config.RedirectSettings.SmtpPort;
    chkUseAuthentication.Checked = Config.RedirectSettings.UseAuth;
    tbUser.Text = Config.RedirectSettings.Un;
    tbPwd.Text = Config.RedirectSettings.Pwd;
    tbNotifications.Text = Config.NotificationEmails;
    chkRedirect.Checked = Config.RedirectMessages;
    chkAddComment.Checked = Config.AddRedirectComment;

    //NOTE: Сортам символы по внутреннему приоритету.
    List<SymbolMapping> newMappings = new List<SymbolMapping>();
    // Works on a copy because the config list itself is cleared and refilled below.
    List<SymbolMapping> map = new List<SymbolMapping>(Config.DefaultSymbolMappings);
    // Ensures every preferred contract has a default mapping, reusing an existing one or adding a
    // fresh SymbolMapping for its base symbol.
    foreach (PrefContract pc in Global.GlobalConfig.PrefContracts) {
      // Find returns only the first match, so a second mapping with the same TS stays in map and
      // is appended by AddRange.
      SymbolMapping sm = map.Find(delegate(SymbolMapping sm_) { return sm_.TS == pc.BaseSymbol; });
      if (sm != null) {
        newMappings.Add(sm);
        // Matched entries leave map, so the AddRange below appends only mappings with no preferred
        // contract.
        map.Remove(sm);
      } else
        newMappings.Add(new SymbolMapping(pc.BaseSymbol));
    }
    newMappings.AddRange(map);

    // The SymbolMapping comparison sets the final order; the order from the loop above does not
    // survive it.
    newMappings.Sort();

    // Refills the same list object instead of replacing it, and lvSymbols is loaded from that
    // object next.
    Config.DefaultSymbolMappings.Clear();
    Config.DefaultSymbolMappings.AddRange(newMappings);

    lvSymbols.List.Load(Config.DefaultSymbolMappings);
    // Only a SendMode equal to one of these three values leaves a radio button checked.
    rbSendASIS.Checked = Config.SendMode == SendMode.AsIs;
    rbMarketOnFilled.Checked = Config.SendMode == SendMode.MarketOnFilled;
    rbConvertOnFilled.Checked = Config.SendMode == SendMode.ConvertOnFilled;
    // Both timeouts must lie in the designer range of 0 to 10000 for these assignments to succeed.
    nudFilledTimeout.Value = Config.FilledTimeout;
    chkLimitCBL.Checked = Config.NoMarketCBL;
    nudDesynch.Value = Config.DesynchronizationTimeout;
    lvAccounts.AssignEditor(1, accountOrBlockCombo);
    // Changing the index to 1 raises tabControl_SelectedIndexChanged, which executes
    // actDefaultSymbolMap and so reloads the default mappings.
    tabControl.SelectedIndex = Config.UseExtendedMap ? 1 : 0;
    lvExtended.List.Load(Config.ExtendedMap.List);

    // Runs after the clone exists, so the gathered signals go into the copy and reach the live
    // config only through OK.
    GatherSignalHistory();
  }

  /// <summary>
  /// Rebuilds the signal history from order comments, and only when fully connected. For example,
  /// "AutoX: Breakout(short), ..." yields "Breakout". Comments without a comma are skipped.
  /// </summary>
  void GatherSignalHistory() {
    if (TORLAFENClient.Global.CompleteConnected) {
      foreach (Order o in TORLAFENClient.Global.Orders)
        if (o.Comments.StartsWith("AutoX: ")) {
          int index = o.Comments.IndexOf(',');
          if (index > -1) {
            // The prefix "AutoX: " has no comma, so index is at least 7 and the length is never
            // negative. For "AutoX: Breakout(short), ...", index is 22 and Substring(7, 15) gives
            // "Breakout(short)".
            string id = o.Comments.Substring("AutoX: ".Length, index - "AutoX: ".Length);
            // 7 and 10 are the lengths of "(short)" and "(to cover)".
            if (id.EndsWith("(short)")) id = id.Substring(0, id.Length - 7);
            else if (id.EndsWith("(to cover)")) id = id.Substring(0, id.Length - 10);
            Config.AddSignalToHistory(id);
          }
        }
    }
  }

  /// <summary>
  /// Shared by OK and the test message, so a test uses the values on screen even if they were never
  /// saved.
  /// </summary>
  void GatherRedirectSettings(TORLAFEN.UI.MailSettings RedirectSettings) {
    // Sender comes from the same From box that OK also stores in FromField.
    RedirectSettings.Sender = tbFrom.Text;
    RedirectSettings.SendMail = chkUseOutgoingSMTP.Checked;
    RedirectSettings.SmtpHost = tbHost.Text;
    RedirectSettings.SmtpPort = (int)nudRedirectPort.Value;
    RedirectSettings.UseAuth = chkUseAuthentication.Checked;
    RedirectSettings.Un = tbUser.Text;
    RedirectSettings.Pwd = tbPwd.Text;
  }

  /// <summary>
  /// btnOK has DialogResult.OK, so the dialog closes after this handler returns. Cancel has no
  /// handler and only closes.
  /// </summary>
  void btnOK_Click(object sender, EventArgs e) {
    Config.Enabled = chkEnabled.Checked;
    Config.ExtensionEnabled = chkExtension.Checked;
    Config.Confirmation = chkConfirmation.Checked;
    Config.FromField = tbFrom.Text;
    GatherRedirectSettings(Config.RedirectSettings);
    Config.NotificationEmails = tbNotifications.Text;
    Config.RedirectMessages = chkRedirect.Checked;
    Config.AddRedirectComment = chkAddComment.Checked;

    // Falls through to ConvertOnFilled whenever neither of the first two buttons is checked.
    if (rbSendASIS.Checked) Config.SendMode = SendMode.AsIs;
    else if (rbMarketOnFilled.Checked) Config.SendMode = SendMode.MarketOnFilled;
    else Config.SendMode = SendMode.ConvertOnFilled;

    Config.FilledTimeout = (int)nudFilledTimeout.Value;
    Config.DesynchronizationTimeout = (int)nudDesynch.Value;
    Config.NoMarketCBL = chkLimitCBL.Checked;

    // Must run before Config's mapping lists are read below, so edits still in the visible list
    // are written back.
    lvSymbols.List.Store();
    lvExtended.List.Store();

    // Rebuilt in list order from the rows that are visible now, so removed accounts disappear from
    // the saved config.
    Config.AccountMappings.Clear();
    foreach (AccountMapping m in lvAccounts.List)
      Config.AccountMappings.Add(m);

    // The live SMTP server gets the new redirect settings at once, before the full config copy
    // below.
    CaptureManager.Instance.SmtpServer.RedirectSettings = Config.RedirectSettings;

    // Activation and the extension switch take effect on the live objects here, not through the
    // config copy.
    CaptureManager.Instance.Activated = Config.Enabled;
    RemoteHost.Instance.Enabled = Config.ExtensionEnabled;

    // A snapshot is needed because the config list is cleared on the next line.
    List<SymbolMapping> defaultMappings = new List<SymbolMapping>(Config.DefaultSymbolMappings);

    Config.DefaultSymbolMappings.Clear();
    // Mappings still flagged IsDefault are dropped, so only edited or user-added default mappings
    // are saved.
    foreach (SymbolMapping m in defaultMappings)
      if (!m.IsDefault)
        Config.DefaultSymbolMappings.Add(m);

    // Tab index 1 is the Extended tab; the selected tab decides which map is used.
    Config.UseExtendedMap = tabControl.SelectedIndex == 1;

    // Writes the clone's properties into the live config; nothing reaches it before this line.
    Serializer.CopyProps(Config, CaptureManager.Instance.Config);
  }

  /// <summary>
  /// Builds the form, which clones the config, shows it modally, and disposes it when it closes.
  /// </summary>
  public static void Execute() {
    // The result is ignored. OK applies settings through its Click handler, and Cancel simply
    // discards the clone.
    using (TSCaptureSettingsForm dlg = new TSCaptureSettingsForm()) {
      dlg.ShowDialog();
    }
  }

  /// <summary>
  /// A cancelled mapping form adds nothing. When the TS is a duplicate, the existing row is
  /// selected and the new mapping is discarded.
  /// </summary>
  void actAddSymbol_Click(object sender, EventArgs e) {
    SymbolMapping m = new SymbolMapping();
    // Duplicates are checked by TS symbol against whichever list lvSymbols currently shows,
    // default or per-account.
    if (SymbolMappingForm.Execute(m, Config.DefaultSymbolMappings)) {
      foreach (SymbolMapping mm in lvSymbols.List)
        if (mm.TS == m.TS) {
          lvSymbols.SelectedIndices.Clear();
          lvSymbols.SelectedObject = mm;
          MessageDialog.Alert(string.Format("Mapping for {0} exists already", m.TS));
          return;
        }
      lvSymbols.List.Add(m);
    }
  }

  /// <summary>
  /// Edits the selected object in place; Changed only tells the list that row m was modified.
  /// </summary>
  void actEditSymbol_Click(object sender, EventArgs e) {
    SymbolMapping m = lvSymbols.SelectedObject;
    if (m != null && SymbolMappingForm.Execute(m, null)) lvSymbols.List.Changed(m);
  }

  void actRemoveSymbol_Click(object sender, EventArgs e) {
    // Snapshot the selection first, because removing items can change SelectedObjects while it is
    // being enumerated.
    List<SymbolMapping> mm = new List<SymbolMapping>(lvSymbols.SelectedObjects);
    foreach (SymbolMapping m in mm) {
      lvSymbols.List.Remove(m);
    }
  }

  /// <summary>
  /// Add and edit need a complete connection, while remove only needs a selection. SMTP detail
  /// fields follow the Outgoing SMTP and Use Authentication checkboxes.
  /// </summary>
  void actionList_Update(object sender, EventArgs e) {
    bool connected = TORLAFENClient.Global.CompleteConnected;
    bool symbolSelected = lvSymbols.SelectedIndices.Count > 0;
    actAddSymbol.Enabled = connected;
    actAddAccount.Enabled = connected;
    actRemoveAccount.Enabled = lvAccounts.SelectedIndices.Count > 0;
    actRemoveSymbol.Enabled = symbolSelected;
    actEditSymbol.Enabled = connected && symbolSelected;
    actAddExt.Enabled = connected;
    actEditExt.Enabled = connected && lvExtended.SelectedIndices.Count > 0;
    actRemoveExt.Enabled = lvExtended.SelectedIndices.Count > 0;
    // Chained assignment: the user and password fields need both checkboxes, while host, port and
    // the auth group need only Outgoing SMTP.
    tbUser.Enabled = tbPwd.Enabled = chkUseAuthentication.Checked && chkUseOutgoingSMTP.Checked;
    tbHost.Enabled = nudRedirectPort.Enabled = gbAuth.Enabled = chkUseOutgoingSMTP.Checked;
    actTestMessage.Enabled = !string.IsNullOrEmpty(tbNotifications.Text) && chkUseOutgoingSMTP.Enabled;
    chkAddComment.Enabled = chkRedirect.Checked && chkUseOutgoingSMTP.Checked;
    chkRedirect.Enabled = tbNotifications.Enabled = btnSendTestMessage.Enabled = chkUseOutgoingSMTP.Checked;
  }

  /// <summary>
  /// Same snapshot-before-remove pattern as actRemoveSymbol_Click.
  /// </summary>
  void actRemoveAccount_Click(object sender, EventArgs e) {
    List<AccountMapping> mm = new List<AccountMapping>(lvAccounts.SelectedObjects);
    foreach (AccountMapping m in mm)
      lvAccounts.List.Remove(m);
    // Once the account is gone, the symbols pane falls back to the default mappings.
    actDefaultSymbolMap.Execute();
  }

  void actAddAccount_Click(object sender, EventArgs e) {
    if (ofdWorkspace.ShowDialog() == DialogResult.OK) {
      string sWorkspace = ofdWorkspace.FileName;
      // The stored workspace key drops the extension, so "C:\WS\Main.tsw" becomes "C:\WS\Main".
      // FindAccount compares keys in this form, with exact case.
      sWorkspace = Path.GetDirectoryName(sWorkspace) + "\\" + Path.GetFileNameWithoutExtension(sWorkspace);
      AccountMapping amap = FindAccount(sWorkspace);
      if (amap != null) {
        lvAccounts.SelectedIndices.Clear();
        // Selects the existing mapping for this workspace so the user can see which account
        // already owns it.
        lvAccounts.SelectedObjects.Add(amap);
        MessageDialog.Alert("This workspace has been already assigned to account " + amap.Account);
      } else {
        // A null result leaves the account list unchanged.
        IAccountOrBlock account = AccountOrBlockSelectionDialog.SelectAccount();
        if (account != null) {
          amap = new AccountMapping(sWorkspace, account.Spec);
          lvAccounts.List.Add(amap);
          lvAccounts.SelectedIndices.Clear();
          lvAccounts.SelectedObject = amap;
          // Right after a new account is added, the user is prompted for its first symbol mapping.
          actAddSymbol.Execute();
        }
      }
    }
  }

  /// <summary>
  /// Linear scan that returns the first mapping whose Workspace matches exactly, or null if none
  /// does.
  /// </summary>
  AccountMapping FindAccount(string sWorkspace) {
    foreach (AccountMapping amap in lvAccounts.List)
      if (amap.Workspace == sWorkspace)
        return amap;
    return null;
  }


  /// <summary>
  /// Any result not listed in the switch does nothing.
  /// </summary>
  void button1_Click(object sender, EventArgs e) {
    // Only OldVersion starts an install; every other result just reports.
    switch (TSExtInstaller.Check()) {
      case TSExtInstaller.ValidationResult.OK:
        MessageDialog.Alert("No update is required", "AutoX Extension", false);
        break;
      case TSExtInstaller.ValidationResult.TradeStationNotFound:
        MessageDialog.Alert("Installation path is not found", "AutoX Extension", false);
        break;
      case TSExtInstaller.ValidationResult.InvalidTORLAFEN:
        MessageDialog.Alert("Invalid installation of Trader", "AutoX Extension", false);
        break;
      case TSExtInstaller.ValidationResult.OldVersion:
        TSExtInstaller.InstallWithConfirmation();
        break;
    }
  }

  /// <summary>
  /// Before the combo opens, it is preset to the row's current account.
  /// </summary>
  void lvAccounts_OnShowEditor(ListViewItem ListItem, int SubItemIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem) {
    // Column 1 is the account column, whose editor is assigned in the constructor.
    if (SubItemIndex == 1)
      accountOrBlockCombo.SelectedValue = Hub.Instance.FindAccount((ListItem.Tag as AccountMapping).Account);
  }

  /// <summary>
  /// Writes back the chosen account's Spec, the same form used when a mapping is created in
  /// actAddAccount_Click.
  /// </summary>
  void lvAccounts_OnHideEditor(ListViewItem ListItem, int SubItemIndex, Control Editor) {
    // If nothing is selected in the combo, the mapping keeps its previous account.
    if (accountOrBlockCombo.SelectedValue != null)
      (ListItem.Tag as AccountMapping).Account = accountOrBlockCombo.SelectedValue.Spec;
  }

  #region Double Click
  void lvSymbols_DoubleClick(object sender, EventArgs e) {
    actEditSymbol.Execute();
  }
  #endregion

  /// <summary>
  /// Loading the selected account's own SymbolMappings means symbol add, edit and remove now act on
  /// that account.
  /// </summary>
  void lvAccounts_OnSelectedObjectChanged(AccountMapping value) {
    // Store the outgoing list before loading the next one, or edits to the previous account's
    // symbols are lost.
    lvSymbols.List.Store();
    lvSymbols.List.Load(value.SymbolMappings);
    // The group title shows which list the pane is currently editing.
    gbSymbols.Text = "Symbols: " + value.WorkspaceName;
  }

  /// <summary>
  /// Runs on every selection change. Only an empty selection resets the pane; a new selection is
  /// handled by lvAccounts_OnSelectedObjectChanged.
  /// </summary>
  void lvAccounts_SelectedIndexChanged(object sender, EventArgs e) {
    // An empty account selection returns the pane to the default mappings.
    if (lvAccounts.SelectedIndices.Count == 0)
      actDefaultSymbolMap.Execute();
  }

  /// <summary>
  /// Same Store-then-Load order as an account switch, so edits to an account's symbols are kept
  /// when returning to the defaults.
  /// </summary>
  void actDefaultSymbolMap_Click(object sender, EventArgs e) {
    lvSymbols.List.Store();
    lvSymbols.List.Load(Config.DefaultSymbolMappings);
    gbSymbols.Text = "Symbols: default";
  }

  /// <summary>
  /// The form receives the default mappings and the whole Config. A duplicate is a line with the
  /// same Workspace, TSSymbol and Interval; it is selected rather than added.
  /// </summary>
  void actAddExt_Click(object sender, EventArgs e) {
    ExtendedMapLine m = new ExtendedMapLine();
    if (ExtendedMappingForm.Execute(m, Config.DefaultSymbolMappings, Config)) {
      foreach (ExtendedMapLine mm in lvExtended.List)
        if (mm.Workspace == m.Workspace && mm.TSSymbol == m.TSSymbol && mm.Interval == m.Interval) {
          lvExtended.SelectedIndices.Clear();
          lvExtended.SelectedObject = mm;
          MessageDialog.Alert("This mapping exists already");
          return;
        }
      lvExtended.List.Add(m);
    }
  }

  /// <summary>
  /// The selection is copied before removal, as in the other remove handlers.
  /// </summary>
  void actRemoveExt_Click(object sender, EventArgs e) {
    List<ExtendedMapLine> mm = new List<ExtendedMapLine>(lvExtended.SelectedObjects);
    foreach (ExtendedMapLine m in mm) {
      lvExtended.List.Remove(m);
    }
  }

  void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
    // Any tab switch resets the symbols pane to the default mappings.
    actDefaultSymbolMap.Execute();
  }

  /// <summary>
  /// Passes null in place of the mapping list, unlike add, so no default list is given to the form.
  /// </summary>
  void actEditExt_Click(object sender, EventArgs e) {
    ExtendedMapLine m = lvExtended.SelectedObject;
    if (m != null && ExtendedMappingForm.Execute(m, null, Config)) lvExtended.List.Changed(m);
  }

  /// <summary>
  /// Recipients come from the notifications box on screen, not from Config.NotificationEmails.
  /// </summary>
  void actTestMessage_Click(object sender, EventArgs e) {
    // A fresh MailSettings is used so that sending a test leaves Config unchanged.
    TORLAFEN.UI.MailSettings ms = new TORLAFEN.UI.MailSettings();
    GatherRedirectSettings(ms);
    CaptureManager.SendNotification(ms, tbNotifications.Text, "Test Message", "", false);
  }

  /// <summary>
  /// Disposing components also disposes actionList, which was registered with it.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  #region Designer
  /// <summary>
  /// Designer layout. The SuspendLayout and BeginInit calls are paired with ResumeLayout and
  /// EndInit at the end. Every event handler in the form is wired here. SetAction binds each button
  /// to an action by its Name string, so renaming an action breaks that link. ofdWorkspace accepts
  /// files that do not exist and does not add an extension.
  /// </summary>
  void InitializeComponent() {
    components = new System.ComponentModel.Container();
    groupBox1 = new GroupBox();
    chkLimitCBL = new CheckBox();
    label9 = new Label();
    nudDesynch = new NumericUpDown();
    label8 = new Label();
    label5 = new Label();
    nudFilledTimeout = new NumericUpDown();
    label1 = new Label();
    rbConvertOnFilled = new RadioButton();
    rbMarketOnFilled = new RadioButton();
    rbSendASIS = new RadioButton();
    chkConfirmation = new CheckBox();
    chkEnabled = new CheckBox();
    groupBox2 = new GroupBox();
    groupBox3 = new GroupBox();
    chkAddComment = new CheckBox();
    chkRedirect = new CheckBox();
    btnSendTestMessage = new Button();
    tbNotifications = new TextBox();
    label10 = new Label();
    chkUseOutgoingSMTP = new CheckBox();
    gbAuth = new GroupBox();
    chkUseAuthentication = new CheckBox();
    tbPwd = new TextBox();
    label4 = new Label();
    tbUser = new TextBox();
    label3 = new Label();
    nudRedirectPort = new NumericUpDown();
    label6 = new Label();
    tbHost = new TextBox();
    label7 = new Label();
    tbFrom = new TextBox();
    label2 = new Label();
    gbAccountMapping = new GroupBox();
    splitContainer1 = new SplitContainer();
    tabControl = new TabControl();
    tpSimple = new TabPage();
    lvAccounts = new AccountMappingListView();
    accountOrBlockCombo = new TORLAFEN.API.UI.Controls.AccountOrBlockCombo();
    panel1 = new Panel();
    btnRemove = new Button();
    btnAdd = new Button();
    tpExtended = new TabPage();
    button4 = new Button();
    btnRemoveExt = new Button();
    button3 = new Button();
    lvExtended = new ExtendedMapLineListView();
    gbSymbols = new GroupBox();
    button2 = new Button();
    btnEdit = new Button();
    btnRemoveSymbol = new Button();
    btnAddSymbol = new Button();
    lvSymbols = new SymbolMappingListView();
    columnHeader3 = new ColumnHeader();
    columnHeader4 = new ColumnHeader();
    columnHeader7 = new ColumnHeader();
    columnHeader5 = new ColumnHeader();
    columnHeader6 = new ColumnHeader();
    columnHeader1 = new ColumnHeader();
    columnHeader2 = new ColumnHeader();
    btnOK = new Button();
    btnCancel = new Button();
    actionList = new TORLAFEN.UI.Actions.ActionList(components);
    groupSymbols = new TORLAFEN.UI.Actions.ActionGroup();
    actAddSymbol = new TORLAFEN.UI.Actions.Action();
    actEditSymbol = new TORLAFEN.UI.Actions.Action();
    actRemoveSymbol = new TORLAFEN.UI.Actions.Action();
    actDefaultSymbolMap = new TORLAFEN.UI.Actions.Action();
    groupAccounts = new TORLAFEN.UI.Actions.ActionGroup();
    actAddAccount = new TORLAFEN.UI.Actions.Action();
    actRemoveAccount = new TORLAFEN.UI.Actions.Action();
    groupExtended = new TORLAFEN.UI.Actions.ActionGroup();
    actAddExt = new TORLAFEN.UI.Actions.Action();
    actRemoveExt = new TORLAFEN.UI.Actions.Action();
    actEditExt = new TORLAFEN.UI.Actions.Action();
    groupSMTP = new TORLAFEN.UI.Actions.ActionGroup();
    actTestMessage = new TORLAFEN.UI.Actions.Action();
    ofdWorkspace = new OpenFileDialog();
    button1 = new Button();
    chkExtension = new CheckBox();
    groupBox1.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)nudDesynch).BeginInit();
    ((System.ComponentModel.ISupportInitialize)nudFilledTimeout).BeginInit();
    groupBox2.SuspendLayout();
    groupBox3.SuspendLayout();
    gbAuth.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)nudRedirectPort).BeginInit();
    gbAccountMapping.SuspendLayout();
    splitContainer1.Panel1.SuspendLayout();
    splitContainer1.Panel2.SuspendLayout();
    splitContainer1.SuspendLayout();
    tabControl.SuspendLayout();
    tpSimple.SuspendLayout();
    panel1.SuspendLayout();
    tpExtended.SuspendLayout();
    gbSymbols.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)actionList).BeginInit();
    SuspendLayout();
    //
    // groupBox1
    //
    groupBox1.Controls.Add(chkLimitCBL);
    groupBox1.Controls.Add(label9);
    groupBox1.Controls.Add(nudDesynch);
    groupBox1.Controls.Add(label8);
    groupBox1.Controls.Add(label5);
    groupBox1.Controls.Add(nudFilledTimeout);
    groupBox1.Controls.Add(label1);
    groupBox1.Controls.Add(rbConvertOnFilled);
    groupBox1.Controls.Add(rbMarketOnFilled);
    groupBox1.Controls.Add(rbSendASIS);
    groupBox1.Controls.Add(chkConfirmation);
    groupBox1.Controls.Add(chkEnabled);
    groupBox1.Location = new Point(12, 12);
    groupBox1.Name = "groupBox1";
    groupBox1.Size = new Size(297, 190);
    groupBox1.TabIndex = 0;
    groupBox1.TabStop = false;
    groupBox1.Text = "General";
    //
    // chkLimitCBL
    //
    chkLimitCBL.AutoSize = true;
    chkLimitCBL.CheckAlign = ContentAlignment.MiddleRight;
    chkLimitCBL.Location = new Point(58, 137);
    chkLimitCBL.Name = "chkLimitCBL";
    chkLimitCBL.Size = new Size(172, 17);
    chkLimitCBL.TabIndex = 11;
    chkLimitCBL.Text = "Don't use MARKET for eCBOT";
    chkLimitCBL.UseVisualStyleBackColor = true;
    //
    // label9
    //
    label9.AutoSize = true;
    label9.Location = new Point(205, 162);
    label9.Name = "label9";
    label9.Size = new Size(29, 13);
    label9.TabIndex = 10;
    label9.Text = "secs";
    //
    // nudDesynch
    //
    nudDesynch.Location = new Point(151, 160);
    nudDesynch.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
    nudDesynch.Name = "nudDesynch";
    nudDesynch.Size = new Size(48, 20);
    nudDesynch.TabIndex = 6;
    nudDesynch.TextAlign = HorizontalAlignment.Right;
    //
    // label8
    //
    label8.AutoSize = true;
    label8.Location = new Point(7, 162);
    label8.Name = "label8";
    label8.Size = new Size(138, 13);
    label8.TabIndex = 8;
    label8.Text = "Desynchronization Timeout:";
    //
    // label5
    //
    label5.AutoSize = true;
    label5.Location = new Point(252, 115);
    label5.Name = "label5";
    label5.Size = new Size(29, 13);
    label5.TabIndex = 7;
    label5.Text = "secs";
    //
    // nudFilledTimeout
    //
    nudFilledTimeout.Location = new Point(198, 111);
    nudFilledTimeout.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
    nudFilledTimeout.Name = "nudFilledTimeout";
    nudFilledTimeout.Size = new Size(48, 20);
    nudFilledTimeout.TabIndex = 5;
    nudFilledTimeout.TextAlign = HorizontalAlignment.Right;
    //
    // label1
    //
    label1.AutoSize = true;
    label1.Location = new Point(56, 115);
    label1.Name = "label1";
    label1.Size = new Size(133, 13);
    label1.TabIndex = 5;
    label1.Text = "if order has not filled during";
    //
    // rbConvertOnFilled
    //
    rbConvertOnFilled.AutoSize = true;
    rbConvertOnFilled.Location = new Point(6, 88);
    rbConvertOnFilled.Name = "rbConvertOnFilled";
    rbConvertOnFilled.Size = new Size(286, 17);
    rbConvertOnFilled.TabIndex = 4;
    rbConvertOnFilled.TabStop = true;
    rbConvertOnFilled.Text = "Send AS-IS, but convert to market order on Filled report";
    rbConvertOnFilled.UseVisualStyleBackColor = true;
    //
    // rbMarketOnFilled
    //
    rbMarketOnFilled.AutoSize = true;
    rbMarketOnFilled.Location = new Point(6, 42);
    rbMarketOnFilled.Name = "rbMarketOnFilled";
    rbMarketOnFilled.Size = new Size(260, 17);
    rbMarketOnFilled.TabIndex = 2;
    rbMarketOnFilled.TabStop = true;
    rbMarketOnFilled.Text = "Send market order on Filled report (recommended)";
    rbMarketOnFilled.UseVisualStyleBackColor = true;
    //
    // rbSendASIS
    //
    rbSendASIS.AutoSize = true;
    rbSendASIS.Location = new Point(6, 65);
    rbSendASIS.Name = "rbSendASIS";
    rbSendASIS.Size = new Size(115, 17);
    rbSendASIS.TabIndex = 3;
    rbSendASIS.TabStop = true;
    rbSendASIS.Text = "Send signals AS-IS";
    rbSendASIS.UseVisualStyleBackColor = true;
    //
    // chkConfirmation
    //
    chkConfirmation.AutoSize = true;
    chkConfirmation.Location = new Point(77, 19);
    chkConfirmation.Name = "chkConfirmation";
    chkConfirmation.Size = new Size(122, 17);
    chkConfirmation.TabIndex = 1;
    chkConfirmation.Text = "Manual Confirmation";
    chkConfirmation.UseVisualStyleBackColor = true;
    //
    // chkEnabled
    //
    chkEnabled.AutoSize = true;
    chkEnabled.Location = new Point(6, 19);
    chkEnabled.Name = "chkEnabled";
    chkEnabled.Size = new Size(65, 17);
    chkEnabled.TabIndex = 0;
    chkEnabled.Text = "Enabled";
    chkEnabled.UseVisualStyleBackColor = true;
    //
    // groupBox2
    //
    groupBox2.Controls.Add(groupBox3);
    groupBox2.Controls.Add(tbFrom);
    groupBox2.Controls.Add(label2);
    groupBox2.Location = new Point(12, 210);
    groupBox2.Name = "groupBox2";
    groupBox2.Size = new Size(299, 243);
    groupBox2.TabIndex = 1;
    groupBox2.TabStop = false;
    groupBox2.Text = "Email Settings";
    //
    // groupBox3
    //
    groupBox3.Controls.Add(chkAddComment);
    groupBox3.Controls.Add(chkRedirect);
    groupBox3.Controls.Add(btnSendTestMessage);
    groupBox3.Controls.Add(tbNotifications);
    groupBox3.Controls.Add(label10);
    groupBox3.Controls.Add(chkUseOutgoingSMTP);
    groupBox3.Controls.Add(gbAuth);
    groupBox3.Controls.Add(nudRedirectPort);
    groupBox3.Controls.Add(label6);
    groupBox3.Controls.Add(tbHost);
    groupBox3.Controls.Add(label7);
    groupBox3.Location = new Point(6, 45);
    groupBox3.Name = "groupBox3";
    groupBox3.Size = new Size(287, 192);
    groupBox3.TabIndex = 2;
    groupBox3.TabStop = false;
    //
    // chkAddComment
    //
    chkAddComment.AutoSize = true;
    chkAddComment.Location = new Point(10, 168);
    chkAddComment.Name = "chkAddComment";
    chkAddComment.Size = new Size(268, 17);
    chkAddComment.TabIndex = 9;
    chkAddComment.Text = "Add AutoX comment to subject (e.g. \"- Processed\")";
    chkAddComment.UseVisualStyleBackColor = true;
    //
    // chkRedirect
    //
    chkRedirect.AutoSize = true;
    chkRedirect.Location = new Point(10, 145);
    chkRedirect.Name = "chkRedirect";
    chkRedirect.Size = new Size(158, 17);
    chkRedirect.TabIndex = 8;
    chkRedirect.Text = "Redirect Strategy messages";
    chkRedirect.UseVisualStyleBackColor = true;
    //
    // btnSendTestMessage
    //
    actionList.SetAction(btnSendTestMessage, "actTestMessage");
    btnSendTestMessage.AutoSize = true;
    btnSendTestMessage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
    btnSendTestMessage.Location = new Point(245, 118);
    btnSendTestMessage.Name = "btnSendTestMessage";
    btnSendTestMessage.Size = new Size(38, 23);
    btnSendTestMessage.TabIndex = 7;
    btnSendTestMessage.Text = "Test";
    btnSendTestMessage.UseVisualStyleBackColor = true;
    //
    // tbNotifications
    //
    tbNotifications.Location = new Point(10, 119);
    tbNotifications.Name = "tbNotifications";
    tbNotifications.Size = new Size(236, 20);
    tbNotifications.TabIndex = 5;
    //
    // label10
    //
    label10.AutoSize = true;
    label10.Location = new Point(10, 103);
    label10.Name = "label10";
    label10.Size = new Size(245, 13);
    label10.TabIndex = 4;
    label10.Text = "Send error and connection statuses to email/SMS:";
    //
    // chkUseOutgoingSMTP
    //
    chkUseOutgoingSMTP.AutoSize = true;
    chkUseOutgoingSMTP.Location = new Point(10, 0);
    chkUseOutgoingSMTP.Name = "chkUseOutgoingSMTP";
    chkUseOutgoingSMTP.Size = new Size(102, 17);
    chkUseOutgoingSMTP.TabIndex = 0;
    chkUseOutgoingSMTP.Text = "Outgoing SMTP";
    chkUseOutgoingSMTP.UseVisualStyleBackColor = true;
    //
    // gbAuth
    //
    gbAuth.Controls.Add(chkUseAuthentication);
    gbAuth.Controls.Add(tbPwd);
    gbAuth.Controls.Add(label4);
    gbAuth.Controls.Add(tbUser);
    gbAuth.Controls.Add(label3);
    gbAuth.Location = new Point(10, 47);
    gbAuth.Name = "gbAuth";
    gbAuth.Size = new Size(271, 53);
    gbAuth.TabIndex = 3;
    gbAuth.TabStop = false;
    //
    // chkUseAuthentication
    //
    chkUseAuthentication.AutoSize = true;
    chkUseAuthentication.Location = new Point(14, 0);
    chkUseAuthentication.Name = "chkUseAuthentication";
    chkUseAuthentication.Size = new Size(116, 17);
    chkUseAuthentication.TabIndex = 0;
    chkUseAuthentication.Text = "Use Authentication";
    chkUseAuthentication.UseVisualStyleBackColor = true;
    //
    // tbPwd
    //
    tbPwd.Location = new Point(192, 19);
    tbPwd.Name = "tbPwd";
    tbPwd.PasswordChar = '*';
    tbPwd.Size = new Size(64, 20);
    tbPwd.TabIndex = 2;
    //
    // label4
    //
    label4.AutoSize = true;
    label4.Location = new Point(157, 22);
    label4.Name = "label4";
    label4.Size = new Size(31, 13);
    label4.TabIndex = 14;
    label4.Text = "Pwd:";
    //
    // tbUser
    //
    tbUser.Location = new Point(44, 19);
    tbUser.Name = "tbUser";
    tbUser.Size = new Size(107, 20);
    tbUser.TabIndex = 1;
    //
    // label3
    //
    label3.AutoSize = true;
    label3.Location = new Point(6, 19);
    label3.Name = "label3";
    label3.Size = new Size(32, 13);
    label3.TabIndex = 12;
    label3.Text = "User:";
    //
    // nudRedirectPort
    //
    nudRedirectPort.Location = new Point(210, 21);
    nudRedirectPort.Maximum = new decimal(new int[] { 16000, 0, 0, 0 });
    nudRedirectPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
    nudRedirectPort.Name = "nudRedirectPort";
    nudRedirectPort.Size = new Size(56, 20);
    nudRedirectPort.TabIndex = 2;
    nudRedirectPort.TextAlign = HorizontalAlignment.Right;
    nudRedirectPort.Value = new decimal(new int[] { 25, 0, 0, 0 });
    //
    // label6
    //
    label6.AutoSize = true;
    label6.Location = new Point(175, 23);
    label6.Name = "label6";
    label6.Size = new Size(29, 13);
    label6.TabIndex = 2;
    label6.Text = "Port:";
    //
    // tbHost
    //
    tbHost.Location = new Point(46, 20);
    tbHost.Name = "tbHost";
    tbHost.Size = new Size(123, 20);
    tbHost.TabIndex = 1;
    //
    // label7
    //
    label7.AutoSize = true;
    label7.Location = new Point(7, 20);
    label7.Name = "label7";
    label7.Size = new Size(32, 13);
    label7.TabIndex = 0;
    label7.Text = "Host:";
    //
    // tbFrom
    //
    tbFrom.Location = new Point(55, 19);
    tbFrom.Name = "tbFrom";
    tbFrom.Size = new Size(232, 20);
    tbFrom.TabIndex = 1;
    //
    // label2
    //
    label2.AutoSize = true;
    label2.Location = new Point(16, 22);
    label2.Name = "label2";
    label2.Size = new Size(33, 13);
    label2.TabIndex = 2;
    label2.Text = "From:";
    //
    // gbAccountMapping
    //
    gbAccountMapping.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    gbAccountMapping.Controls.Add(splitContainer1);
    gbAccountMapping.Location = new Point(315, 12);
    gbAccountMapping.Name = "gbAccountMapping";
    gbAccountMapping.Size = new Size(429, 441);
    gbAccountMapping.TabIndex = 3;
    gbAccountMapping.TabStop = false;
    gbAccountMapping.Text = "Mapping";
    //
    // splitContainer1
    //
    splitContainer1.Dock = DockStyle.Fill;
    splitContainer1.Location = new Point(3, 16);
    splitContainer1.Name = "splitContainer1";
    splitContainer1.Orientation = Orientation.Horizontal;
    splitContainer1.Panel1.Controls.Add(tabControl);
    splitContainer1.Panel2.Controls.Add(gbSymbols);
    splitContainer1.Size = new Size(423, 422);
    splitContainer1.SplitterDistance = 199;
    splitContainer1.TabIndex = 9;
    //
    // tabControl
    //
    tabControl.Appearance = TabAppearance.FlatButtons;
    tabControl.Controls.Add(tpSimple);
    tabControl.Controls.Add(tpExtended);
    tabControl.Dock = DockStyle.Fill;
    tabControl.Location = new Point(0, 0);
    tabControl.Name = "tabControl";
    tabControl.SelectedIndex = 0;
    tabControl.Size = new Size(423, 199);
    tabControl.TabIndex = 9;
    tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
    //
    // tpSimple
    //
    tpSimple.Controls.Add(lvAccounts);
    tpSimple.Controls.Add(accountOrBlockCombo);
    tpSimple.Controls.Add(panel1);
    tpSimple.Location = new Point(4, 25);
    tpSimple.Name = "tpSimple";
    tpSimple.Padding = new Padding(3);
    tpSimple.Size = new Size(415, 170);
    tpSimple.TabIndex = 0;
    tpSimple.Text = "Simple";
    tpSimple.UseVisualStyleBackColor = true;
    //
    // lvAccounts
    //
    lvAccounts.AllowColumnReorder = true;
    lvAccounts.CustomColor = TORLAFEN.UI.View.CustomColor.Alternate;
    lvAccounts.Dock = DockStyle.Fill;
    lvAccounts.FullRowSelect = true;
    lvAccounts.Location = new Point(3, 3);
    lvAccounts.Name = "lvAccounts";
    lvAccounts.SelectedObject = null;
    lvAccounts.Size = new Size(409, 133);
    lvAccounts.SortColumn = "AccountMapping";
    lvAccounts.SortReverse = false;
    lvAccounts.TabIndex = 7;
    lvAccounts.UseCompatibleStateImageBehavior = false;
    lvAccounts.View = View.Details;
    lvAccounts.VirtualMode = true;
    lvAccounts.OnShowEditor += lvAccounts_OnShowEditor;
    lvAccounts.SelectedIndexChanged += new EventHandler(lvAccounts_SelectedIndexChanged);
    lvAccounts.OnHideEditor += lvAccounts_OnHideEditor;
    lvAccounts.OnSelectedObjectChanged += lvAccounts_OnSelectedObjectChanged;
    //
    // accountOrBlockCombo
    //
    accountOrBlockCombo.DrawMode = DrawMode.OwnerDrawFixed;
    accountOrBlockCombo.FormattingEnabled = true;
    accountOrBlockCombo.Location = new Point(144, 61);
    accountOrBlockCombo.Name = "accountOrBlockCombo";
    accountOrBlockCombo.SelectedValue = null;
    accountOrBlockCombo.Size = new Size(121, 21);
    accountOrBlockCombo.TabIndex = 11;
    //
    // panel1
    //
    panel1.Controls.Add(btnRemove);
    panel1.Controls.Add(btnAdd);
    panel1.Dock = DockStyle.Bottom;
    panel1.Location = new Point(3, 136);
    panel1.Name = "panel1";
    panel1.Size = new Size(409, 31);
    panel1.TabIndex = 10;
    //
    // btnRemove
    //
    actionList.SetAction(btnRemove, "actRemoveAccount");
    btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnRemove.Location = new Point(325, 3);
    btnRemove.Name = "btnRemove";
    btnRemove.Size = new Size(75, 23);
    btnRemove.TabIndex = 11;
    btnRemove.Text = "Remove";
    btnRemove.UseVisualStyleBackColor = true;
    //
    // btnAdd
    //
    actionList.SetAction(btnAdd, "actAddAccount");
    btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnAdd.Location = new Point(243, 3);
    btnAdd.Name = "btnAdd";
    btnAdd.Size = new Size(75, 23);
    btnAdd.TabIndex = 10;
    btnAdd.Text = "Add";
    btnAdd.UseVisualStyleBackColor = true;
    //
    // tpExtended
    //
    tpExtended.Controls.Add(button4);
    tpExtended.Controls.Add(btnRemoveExt);
    tpExtended.Controls.Add(button3);
    tpExtended.Controls.Add(lvExtended);
    tpExtended.Location = new Point(4, 25);
    tpExtended.Name = "tpExtended";
    tpExtended.Padding = new Padding(3);
    tpExtended.Size = new Size(415, 170);
    tpExtended.TabIndex = 1;
    tpExtended.Text = "Extended";
    tpExtended.UseVisualStyleBackColor = true;
    //
    // button4
    //
    actionList.SetAction(button4, "actEditExt");
    button4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    button4.Location = new Point(246, 139);
    button4.Name = "button4";
    button4.Size = new Size(75, 23);
    button4.TabIndex = 3;
    button4.Text = "Edit";
    button4.UseVisualStyleBackColor = true;
    //
    // btnRemoveExt
    //
    actionList.SetAction(btnRemoveExt, "actRemoveExt");
    btnRemoveExt.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnRemoveExt.Location = new Point(328, 139);
    btnRemoveExt.Name = "btnRemoveExt";
    btnRemoveExt.Size = new Size(75, 23);
    btnRemoveExt.TabIndex = 2;
    btnRemoveExt.Text = "Remove";
    btnRemoveExt.UseVisualStyleBackColor = true;
    //
    // button3
    //
    actionList.SetAction(button3, "actAddExt");
    button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    button3.Location = new Point(163, 139);
    button3.Name = "button3";
    button3.Size = new Size(75, 23);
    button3.TabIndex = 1;
    button3.Text = "Add";
    button3.UseVisualStyleBackColor = true;
    //
    // lvExtended
    //
    lvExtended.AllowColumnReorder = true;
    lvExtended.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    lvExtended.CustomColor = TORLAFEN.UI.View.CustomColor.Alternate;
    lvExtended.FullRowSelect = true;
    lvExtended.Location = new Point(3, 3);
    lvExtended.Name = "lvExtended";
    lvExtended.SelectedObject = null;
    lvExtended.Size = new Size(409, 134);
    lvExtended.SortColumn = "ExtendedMapLine";
    lvExtended.SortReverse = false;
    lvExtended.TabIndex = 0;
    lvExtended.UseCompatibleStateImageBehavior = false;
    lvExtended.View = View.Details;
    lvExtended.VirtualMode = true;
    //
    // gbSymbols
    //
    gbSymbols.Controls.Add(button2);
    gbSymbols.Controls.Add(btnEdit);
    gbSymbols.Controls.Add(btnRemoveSymbol);
    gbSymbols.Controls.Add(btnAddSymbol);
    gbSymbols.Controls.Add(lvSymbols);
    gbSymbols.Dock = DockStyle.Fill;
    gbSymbols.Location = new Point(0, 0);
    gbSymbols.Name = "gbSymbols";
    gbSymbols.Size = new Size(423, 219);
    gbSymbols.TabIndex = 3;
    gbSymbols.TabStop = false;
    gbSymbols.Text = "Symbols: default";
    //
    // button2
    //
    actionList.SetAction(button2, "actDefaultSymbolMap");
    button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    button2.Location = new Point(6, 186);
    button2.Name = "button2";
    button2.Size = new Size(90, 23);
    button2.TabIndex = 4;
    button2.Text = "Show Default";
    button2.UseVisualStyleBackColor = true;
    //
    // btnEdit
    //
    actionList.SetAction(btnEdit, "actEditSymbol");
    btnEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnEdit.Location = new Point(250, 186);
    btnEdit.Name = "btnEdit";
    btnEdit.Size = new Size(75, 23);
    btnEdit.TabIndex = 2;
    btnEdit.Text = "Edit";
    btnEdit.UseVisualStyleBackColor = true;
    //
    // btnRemoveSymbol
    //
    actionList.SetAction(btnRemoveSymbol, "actRemoveSymbol");
    btnRemoveSymbol.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnRemoveSymbol.Location = new Point(332, 186);
    btnRemoveSymbol.Name = "btnRemoveSymbol";
    btnRemoveSymbol.Size = new Size(75, 23);
    btnRemoveSymbol.TabIndex = 3;
    btnRemoveSymbol.Text = "Remove";
    btnRemoveSymbol.UseVisualStyleBackColor = true;
    //
    // btnAddSymbol
    //
    actionList.SetAction(btnAddSymbol, "actAddSymbol");
    btnAddSymbol.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnAddSymbol.Location = new Point(169, 186);
    btnAddSymbol.Name = "btnAddSymbol";
    btnAddSymbol.Size = new Size(75, 23);
    btnAddSymbol.TabIndex = 1;
    btnAddSymbol.Text = "Add";
    btnAddSymbol.UseVisualStyleBackColor = true;
    //
    // lvSymbols
    //
    lvSymbols.AllowColumnReorder = true;
    lvSymbols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    lvSymbols.CustomColor = TORLAFEN.UI.View.CustomColor.Alternate;
    lvSymbols.FullRowSelect = true;
    lvSymbols.HideSelection = false;
    lvSymbols.Location = new Point(6, 19);
    lvSymbols.Name = "lvSymbols";
    lvSymbols.SelectedObject = null;
    lvSymbols.Size = new Size(413, 161);
    lvSymbols.SortColumn = "SymbolMapping";
    lvSymbols.SortReverse = false;
    lvSymbols.TabIndex = 0;
    lvSymbols.UseCompatibleStateImageBehavior = false;
    lvSymbols.View = View.Details;
    lvSymbols.VirtualMode = true;
    lvSymbols.DoubleClick += new EventHandler(lvSymbols_DoubleClick);
    //
    // column headers
    //
    columnHeader3.Text = "AutoX";
    columnHeader4.Text = "TORLAFEN";
    columnHeader7.Text = "Continuous";
    columnHeader5.Text = "Multiplier";
    columnHeader5.TextAlign = HorizontalAlignment.Right;
    columnHeader6.Text = "Description";
    columnHeader6.Width = 100;
    columnHeader1.Text = "Account";
    columnHeader2.Text = "Workspace";
    columnHeader2.Width = 200;
    //
    // btnOK
    //
    btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnOK.DialogResult = DialogResult.OK;
    btnOK.Location = new Point(585, 464);
    btnOK.Name = "btnOK";
    btnOK.Size = new Size(75, 23);
    btnOK.TabIndex = 4;
    btnOK.Text = "OK";
    btnOK.UseVisualStyleBackColor = true;
    btnOK.Click += new EventHandler(btnOK_Click);
    //
    // btnCancel
    //
    btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(667, 464);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 23);
    btnCancel.TabIndex = 5;
    btnCancel.Text = "Cancel";
    btnCancel.UseVisualStyleBackColor = true;
    //
    // actionList
    //
    actionList.ActionGroups.Add(groupSymbols);
    actionList.ActionGroups.Add(groupAccounts);
    actionList.ActionGroups.Add(groupExtended);
    actionList.ActionGroups.Add(groupSMTP);
    actionList.DesignAtRuntime = false;
    actionList.Images = null;
    actionList.UpdateEnabled = true;
    actionList.Update += new EventHandler(actionList_Update);
    //
    // groupSymbols
    //
    groupSymbols.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actAddSymbol, actEditSymbol, actRemoveSymbol, actDefaultSymbolMap });
    groupSymbols.Name = "groupSymbols";
    groupSymbols.Text = "Symbols";
    //
    // actAddSymbol
    //
    actAddSymbol.CaseEditor = null;
    actAddSymbol.Name = "actAddSymbol";
    actAddSymbol.Text = "Add";
    actAddSymbol.Click += new EventHandler(actAddSymbol_Click);
    //
    // actEditSymbol
    //
    actEditSymbol.CaseEditor = null;
    actEditSymbol.Name = "actEditSymbol";
    actEditSymbol.Text = "Edit";
    actEditSymbol.Click += new EventHandler(actEditSymbol_Click);
    //
    // actRemoveSymbol
    //
    actRemoveSymbol.CaseEditor = null;
    actRemoveSymbol.Name = "actRemoveSymbol";
    actRemoveSymbol.Text = "Remove";
    actRemoveSymbol.Click += new EventHandler(actRemoveSymbol_Click);
    //
    // actDefaultSymbolMap
    //
    actDefaultSymbolMap.CaseEditor = null;
    actDefaultSymbolMap.Name = "actDefaultSymbolMap";
    actDefaultSymbolMap.Text = "Show Default";
    actDefaultSymbolMap.Click += new EventHandler(actDefaultSymbolMap_Click);
    //
    // groupAccounts
    //
    groupAccounts.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actAddAccount, actRemoveAccount });
    groupAccounts.Name = "groupAccounts";
    groupAccounts.Text = "Accounts";
    //
    // actAddAccount
    //
    actAddAccount.CaseEditor = null;
    actAddAccount.Name = "actAddAccount";
    actAddAccount.Text = "Add";
    actAddAccount.Click += new EventHandler(actAddAccount_Click);
    //
    // actRemoveAccount
    //
    actRemoveAccount.CaseEditor = null;
    actRemoveAccount.Name = "actRemoveAccount";
    actRemoveAccount.Text = "Remove";
    actRemoveAccount.Click += new EventHandler(actRemoveAccount_Click);
    //
    // groupExtended
    //
    groupExtended.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actAddExt, actRemoveExt, actEditExt });
    groupExtended.Name = "groupExtended";
    groupExtended.Text = "Extended";
    //
    // actAddExt
    //
    actAddExt.CaseEditor = null;
    actAddExt.Name = "actAddExt";
    actAddExt.Text = "Add";
    actAddExt.Click += new EventHandler(actAddExt_Click);
    //
    // actRemoveExt
    //
    actRemoveExt.CaseEditor = null;
    actRemoveExt.Name = "actRemoveExt";
    actRemoveExt.Text = "Remove";
    actRemoveExt.Click += new EventHandler(actRemoveExt_Click);
    //
    // actEditExt
    //
    actEditExt.CaseEditor = null;
    actEditExt.Name = "actEditExt";
    actEditExt.Text = "Edit";
    actEditExt.Click += new EventHandler(actEditExt_Click);
    //
    // groupSMTP
    //
    groupSMTP.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actTestMessage });
    groupSMTP.Name = "groupSMTP";
    groupSMTP.Text = "SMTP";
    //
    // actTestMessage
    //
    actTestMessage.CaseEditor = null;
    actTestMessage.Name = "actTestMessage";
    actTestMessage.Text = "Test";
    actTestMessage.ToolTipText = "Send Test Message to notification emails/phones";
    actTestMessage.Click += new EventHandler(actTestMessage_Click);
    //
    // ofdWorkspace
    //
    ofdWorkspace.AddExtension = false;
    ofdWorkspace.CheckFileExists = false;
    ofdWorkspace.CheckPathExists = false;
    ofdWorkspace.DefaultExt = "tsw";
    ofdWorkspace.Filter = "Workspace Files|*.tsw|All Files|*.*";
    ofdWorkspace.Title = "Workspace";
    //
    // button1
    //
    button1.Location = new Point(12, 464);
    button1.Name = "button1";
    button1.Size = new Size(116, 23);
    button1.TabIndex = 6;
    button1.Text = "Install AutoX Extension";
    button1.UseVisualStyleBackColor = true;
    button1.Click += new EventHandler(button1_Click);
    //
    // chkExtension
    //
    chkExtension.AutoSize = true;
    chkExtension.Location = new Point(134, 468);
    chkExtension.Name = "chkExtension";
    chkExtension.Size = new Size(114, 17);
    chkExtension.TabIndex = 8;
    chkExtension.Text = "Extension Enabled";
    chkExtension.UseVisualStyleBackColor = true;
    //
    // TSCaptureSettingsForm
    //
    ClientSize = new Size(757, 497);
    Controls.Add(chkExtension);
    Controls.Add(button1);
    Controls.Add(btnCancel);
    Controls.Add(gbAccountMapping);
    Controls.Add(btnOK);
    Controls.Add(groupBox2);
    Controls.Add(groupBox1);
    FormBorderStyle = FormBorderStyle.Sizable;
    MaximizeBox = true;
    MinimumSize = new Size(694, 522);
    Name = "TSCaptureSettingsForm";
    Text = "AutoX Capture Settings";
    groupBox1.ResumeLayout(false);
    groupBox1.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)nudDesynch).EndInit();
    ((System.ComponentModel.ISupportInitialize)nudFilledTimeout).EndInit();
    groupBox2.ResumeLayout(false);
    groupBox2.PerformLayout();
    groupBox3.ResumeLayout(false);
    groupBox3.PerformLayout();
    gbAuth.ResumeLayout(false);
    gbAuth.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)nudRedirectPort).EndInit();
    gbAccountMapping.ResumeLayout(false);
    splitContainer1.Panel1.ResumeLayout(false);
    splitContainer1.Panel2.ResumeLayout(false);
    splitContainer1.ResumeLayout(false);
    tabControl.ResumeLayout(false);
    tpSimple.ResumeLayout(false);
    panel1.ResumeLayout(false);
    tpExtended.ResumeLayout(false);
    gbSymbols.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)actionList).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
  #endregion

}

}
