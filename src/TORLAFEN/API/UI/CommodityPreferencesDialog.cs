/*
 * Lets the user pick preferred contracts. A tree on the left lists base contracts, filtered and
 * grouped by the stored PrefContractConfig, and a virtual list on the right shows a PrefContract
 * entry for each chosen one. Toggling a tree node adds or removes entries in a cloned
 * PrefContracts collection and in the list together, and group nodes show how many of their
 * children are checked through their image index and text. Editors beside the list set the default
 * quantity and the month mode (All, Nearest, or Custom months and years) for the selected rows.
 * Typed keys run an incremental search over the tree, and a timer clears it; on OK the clone
 * replaces the global list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;
using BRIRETO.Filtering.Filters;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.API.UI
{
  /// <summary>
  /// Summary description for CommodityPreferencesDialog.
  /// </summary>
  public class CommodityPreferencesDialog : DialogBase
  {
    #region Global config
    /// <summary>
    /// Names of groups that were expanded before a rebuild; only the keys matter. A group missing
    /// from the current tree keeps its entry, so it opens expanded again when a filter change
    /// brings it back.
    /// </summary>
    SortedList<string, int> expList = new SortedList<string, int>();

    /// <summary>
    /// Working copy of the preferences, indexed by base symbol; the code treats a null result from
    /// the indexer as "not selected".
    /// </summary>
    private PrefContracts PrefContracts;
    /// <summary>
    /// Cached by the Config property on first use.
    /// </summary>
    private PrefContractConfig m_Config;
    /// <summary>
    /// Set by actTest_Click and read in ShowDialog after the dialog has closed.
    /// </summary>
    private bool m_Test;

    /// <summary>
    /// Loaded from UIGlobal.Storage on first access and then reused, so filter, grouping and column
    /// changes all land on the same object.
    /// </summary>
    private PrefContractConfig Config
    {
      get
      {
        if (m_Config == null)
          m_Config = UIGlobal.Storage.Get<PrefContractConfig>();
        return m_Config;
      }
    }

    #endregion

    public CommodityPreferencesDialog()
    {
      // Edits go to a clone. The global list is only replaced in FormClosing when the result is
      // OK, so Cancel discards everything.
      PrefContracts = (PrefContracts)Global.GlobalConfig.PrefContracts.Clone();

      StoreParameters = true;

      InitializeComponent();
    }

    /// <summary>
    /// Runs the default constructor first, so the controls exist before the lookup action is shown
    /// or hidden. With false, that action is both hidden and disabled.
    /// </summary>
    public CommodityPreferencesDialog(bool test)
      : this()
    {
      actTest.Visible = actTest.Enabled = test;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// UTC time of the last search keystroke. It starts at MinValue, so until a key is typed every
    /// timer tick sees more than 3 seconds gone.
    /// </summary>
    DateTime m_LastSearch = DateTime.MinValue;

    #region Private methods
    /// <summary>
    /// Clear and populate treeview with contracts
    /// </summary>
    private void RefreshAll()
    {
      // Any pending search text is dropped; the next keystroke starts a new search over the
      // rebuilt tree.
      SearchText = string.Empty;
      // Group name to its contracts. SortedList keeps the keys ordered by the default string
      // comparer, which sets the order of the group nodes.
      SortedList<string, List<BaseContract>> baselist = new SortedList<string, List<BaseContract>>();
      string name;
      // Only contracts that pass Config.Filter appear, and Config.GetGroupName decides which group
      // each one joins.
      foreach (BaseContract contract in Config.Filter(TORLAFENClient.Global.BaseContracts))
      {
        name = Config.GetGroupName(contract);
        if (!baselist.ContainsKey(name))
          baselist[name] = new List<BaseContract>();
        baselist[name].Add(contract);
      }
      // The list is reloaded from the whole working copy whatever the tree filter is, so chosen
      // contracts stay listed even when hidden from the tree.
      lvSelected.List.Load(this.PrefContracts);
      // Load user expended folders
      foreach (TreeNode node in tvAll.Nodes)
        if (node.IsExpanded)
          expList[(string)node.Tag] = 0;
        else
          expList.Remove((string)node.Tag);

      // The Tag is a group-name string for group nodes and a BaseContract for contract nodes, or
      // string.Empty when nothing is selected. Both kinds are restored after the rebuild.
      object oldSelected = tvAll.SelectedNode != null ? tvAll.SelectedNode.Tag : string.Empty;

      TreeNode newSelect = null;
      // BeginUpdate and EndUpdate sit in try/finally, so the tree repaints once and painting
      // resumes even if a Config call throws.
      tvAll.BeginUpdate();
      try
      {
        // Clearing drops the old nodes, so both the selection and the expanded state have to be
        // restored from oldSelected and expList.
        tvAll.Nodes.Clear();
        foreach (KeyValuePair<string, List<BaseContract>> item in baselist)
        {
          TreeNode groupNode = tvAll.Nodes.Add(item.Key);
          groupNode.Tag = item.Key;
          int total = 0;
          int n = 0;
          // Each group's contracts are sorted in place with Config.Compare before their nodes are
          // added, so node order follows that comparer.
          item.Value.Sort(Config.Compare);
          foreach (BaseContract bc in item.Value)
          {
            TreeNode node = groupNode.Nodes.Add(Config.Format(bc));
            node.Tag = bc;
            bool isPreferred = this.PrefContracts[bc.Symbol] != null;
            // Contract nodes are level 1, so they get image 3 when preferred and 1 when not.
            SetNodeChecked(node, isPreferred, false);
            // This is a reference comparison, so it matches only the same BaseContract instance.
            if (node.Tag == oldSelected)
              newSelect = node;
            total += isPreferred ? 1 : 0;
            ++n;
          }
          // The counts gathered in the loop set the group's image and text without scanning its
          // children again.
          CheckGroupNode(groupNode, total, n);
          // Expand if needed
          if (expList.ContainsKey((string)groupNode.Tag))
            groupNode.Expand();
          // Select if oldSelected is group name
          if (oldSelected != null && oldSelected is string && (string)groupNode.Tag == (string)oldSelected)
            newSelect = groupNode;
        }
        // If the old selection is no longer in the tree, the tree is left with no selected node.
        if (newSelect != null)
          tvAll.SelectedNode = newSelect;
      }
      finally
      {
        tvAll.EndUpdate();
      }
      // EnsureVisible is called after EndUpdate so the scroll position uses the final layout.
      if (newSelect != null)
        newSelect.EnsureVisible();

      // Button states are updated for the new tree selection and list contents.
      SetEnabled();
    }

    /// <summary>
    /// ImageIndex and SelectedImageIndex are both set, so the check image does not change when the
    /// node is selected.
    /// </summary>
    void SetNodeChecked(TreeNode tn, bool Checked, bool Partially)
    {
      // The check state lives only in ImageIndex: 0 unchecked, 2 checked, 4 partial, plus 1 on
      // child nodes. A checked contract gets 3 and a group with some children checked gets 4.
      // Partially is ignored when Checked is false.
      tn.SelectedImageIndex = tn.ImageIndex = (Checked ? (Partially ? 4 : 2) : 0) + (tn.Level > 0 ? 1 : 0);
    }

    void AddSelected(TreeNode Node, bool visible)
    {
      // A node without a parent is a group. All of its unchecked children are added in one list
      // update without scrolling to each one, and the group is marked fully checked.
      if (Node.Parent == null)
      {
        lvSelected.BeginUpdate();
        try
        {
          foreach (TreeNode child in Node.Nodes)
            if (!this.Checked(child))
            {
              AddSelected((BaseContract)child.Tag, false);
              SetNodeChecked(child, true, false);
            }
          // Every child is now checked, so the count equals the total, which gives the full-check
          // image 2.
          CheckGroupNode(Node, Node.Nodes.Count, Node.Nodes.Count);
        }
        finally
        {
          lvSelected.EndUpdate();
        }
      }
      else
      {
        BaseContract bc = (BaseContract)Node.Tag;
        // A contract node that is already checked is left alone, so adding it twice never creates
        // a second list row.
        if (!Checked(Node))
        {
          AddSelected(bc, visible);
          SetNodeChecked(Node, true, false);
          // Recounts the parent's children to update its image and its "name - n/total" text.
          CheckGroupNode(Node.Parent);
        }
      }
    }

    void AddSelected(BaseContract baseContract, bool visible)
    {
      // An existing entry for the symbol is reused, so its earlier quantity and month settings are
      // kept. A new entry takes the current quantity, and strategies default to All, others to
      // Nearest.
      PrefContract pc = this.PrefContracts[baseContract.Symbol];
      if (pc == null)
      {
        pc = new PrefContract();
        pc.DefQuantity = cbQuantity.Value;
        pc.BaseSymbol = baseContract.Symbol;
        pc.Type = baseContract.IsCompound ? PrefContract.PrefType.All : PrefContract.PrefType.Nearest;

        this.PrefContracts.Add(pc);
      }
      // Available months and contracts are computed once, when not yet filled.
      if (pc.AvailableMonths == "")
      {
        pc.AvailableMonths = PrefContract.GetAvailableMonths(baseContract);
        pc.AvailableContracts = PrefContract.GetAvailableContracts(baseContract);
      }
      // The link to the BaseContract is reset on every add. FindNode and SelectListItem compare
      // this instance by reference.
      pc.BaseContract = baseContract;
      // The row is appended at the end, so the last index is the new row when visible asks to
      // scroll to it.
      lvSelected.List.Add(pc);
      if (visible)
        lvSelected.Items[lvSelected.List.Count - 1].EnsureVisible();
    }

    /// <summary>
    /// Looks up by symbol, not by reference, so an entry restored from the clone is found for a
    /// freshly loaded BaseContract.
    /// </summary>
    PrefContract FindSelected(BaseContract contract)
    {
      return this.PrefContracts[contract.Symbol];
    }


    /// <summary>
    /// Mirrors AddSelected: a group removes every checked child in one list update, and a contract
    /// node is handled only when it is checked. SetEnabled runs in both cases because the list may
    /// now be empty.
    /// </summary>
    void RemoveSelected(TreeNode Node)
    {
      if (Node.Parent == null)
      {
        lvSelected.BeginUpdate();
        try
        {
          foreach (TreeNode child in Node.Nodes)
            if (Checked(child))
            {
              RemoveSelected((BaseContract)child.Tag);
              SetNodeChecked(child, false, false);
            }
          // All children are now unchecked, so the count is 0.
          CheckGroupNode(Node, 0, Node.Nodes.Count);
        }
        finally
        {
          lvSelected.EndUpdate();
        }
      }
      else
      {
        if (Checked(Node))
        {
          BaseContract bc = (BaseContract)Node.Tag;
          // The symbol lookup comes before the node is unchecked; a contract with no entry only
          // has its image reset.
          RemoveSelected(bc);
          SetNodeChecked(Node, false, false);
          CheckGroupNode(Node.Parent);
        }
      }
      SetEnabled();
    }

    void RemoveSelected(BaseContract bc)
    {
      PrefContract pc = FindSelected(bc);
      if (pc != null)
      { RemoveSelected(pc); }
    }
    /// <summary>
    /// Removes the entry from the working copy and from the list together so the two stay in step.
    /// The callers fix up the tree images.
    /// </summary>
    void RemoveSelected(PrefContract pc)
    {
      this.PrefContracts.Remove(pc);
      lvSelected.List.Remove(pc);
    }

    /// <summary>
    /// Searches only the group and contract levels, comparing tags by reference. A contract
    /// filtered out of the tree gives null.
    /// </summary>
    TreeNode FindNode(BaseContract bc)
    {
      foreach (TreeNode group in tvAll.Nodes)
        foreach (TreeNode child in group.Nodes)
          if (child.Tag == bc)
            return child;
      return null;
    }

    /// <summary>
    /// Counts the checked children, for example 2 of 5, and passes them on, giving image 4 and text
    /// "name - 2/5".
    /// </summary>
    void CheckGroupNode(TreeNode node)
    {
      int i = 0;
      int total = 0;
      foreach (TreeNode child in node.Nodes)
      {
        i += Checked(child) ? 1 : 0;
        ++total;
      }
      CheckGroupNode(node, i, total);
    }

    void CheckGroupNode(TreeNode node, int cnt, int total)
    {
      SetNodeChecked(node, cnt > 0, cnt < total);
      // The text shows checked over total only when something is checked, e.g. "Metals - 2/5" or
      // "Metals - 5".
      node.Text = string.Format("{0} - {1}{2}", node.Tag, cnt > 0 ? cnt + "/" : string.Empty, total);
    }

    bool Checked(TreeNode n)
    {
      // Only 2 and 3 count as checked, so a partially checked group (4) reads as unchecked, and
      // toggling it adds the remaining children rather than removing the checked ones.
      return n.ImageIndex == 2 || n.ImageIndex == 3;
    }



    /// <summary>
    /// Add needs a tree selection, Remove and all editors need at least one selected row, and
    /// Remove All needs any row at all.
    /// </summary>
    void SetEnabled()
    {
      btnAdd.Enabled = tvAll.SelectedNode != null;
      btnRemove.Enabled = lvSelected.SelectedIndices.Count > 0;
      btnRemoveAll.Enabled = lvSelected.Items.Count > 0;
      pnlEditors.Enabled = btnSet.Enabled = btnSet1.Enabled = lvSelected.SelectedIndices.Count > 0;
    }


    /// <summary>
    /// With changetype true the radio buttons are loaded from the row's stored type; with false the
    /// current radio choice is kept and only the enabled states and the boxes are rebuilt.
    /// </summary>
    private void SetEditors(bool changetype)
    {
      // Every month and year box starts unchecked and disabled. Only boxes for months and years
      // that occur in the rows' available contracts are enabled again below.
      ClearCheckBoxes(pnlMonths);
      ClearCheckBoxes(pnlYears);

      // Reset so a row that is not Nearest does not show the previous row's number.
      nNearest.Value = new decimal(1);

      if (lvSelected.SelectedIndices.Count > 0)
      {
        // Quantity, type and nearest number come from SelectedObject alone, while the Custom boxes
        // are merged across every selected row.
        PrefContract pc = lvSelected.SelectedObject;
        cbQuantity.Value = pc.DefQuantity;

        if (changetype)
        {
          rbAll.Checked = pc.Type == PrefContract.PrefType.All;
          rbNearest.Checked = pc.Type == PrefContract.PrefType.Nearest;
          rbCustom.Checked = pc.Type == PrefContract.PrefType.Custom;
        }
        // nNearest and the month and year panels are usable only for the mode that reads them.
        nNearest.Enabled = rbNearest.Checked;
        pnlMonths.Enabled = pnlYears.Enabled = rbCustom.Checked;
        if (rbNearest.Checked)
        {
          // The NumericUpDown minimum is 1, and setting a Value below it throws.
          nNearest.Value = Math.Max(1, pc.NearestNumber);
        }
        if (rbCustom.Checked)
        {
          foreach (PrefContract row in lvSelected.SelectedObjects)
          {
            foreach (Contract contract in row.AvailableContracts.Values)
            {
              SetCheckboxEnabled(pnlMonths, contract.Month, true);
              // % binds tighter than -, so the tag is contract.Year minus the two-digit current
              // year. In 2025 a contract year of 27 maps to tag 2. Only tags 0 to 9 exist, so
              // contracts outside that span enable no box.
              SetCheckboxEnabled(pnlYears, contract.Year - DateTime.Today.Year % 100, true);
            }

            // With several rows selected the boxes are merged. A month checked by an earlier row
            // but missing from this one turns Indeterminate, which still reads as Checked.
            for (int i = 1; i <= 12; i++)
            {
              // Tags 1 to 12 all exist in pnlMonths, so this lookup always finds a box.
              CheckBox cb = GetCheckbox(pnlMonths, i);
              if (cb.Checked && row.Months.IndexOf(i) == -1)
                cb.CheckState = CheckState.Indeterminate;
              if (!cb.Checked && row.Months.IndexOf(i) != -1)
                cb.Checked = true;
            }


            // Year boxes use tags 0 to 9 counted from the two-digit current year; in 2025, tag 3
            // stands for year 28.
            for (int i = 0; i < 10; i++)
            {
              CheckBox cb = GetCheckbox(pnlYears, i);
              if (cb.Checked)
                if (row.Years.IndexOf(i + DateTime.Today.Year % 100) == -1)
                  cb.CheckState = CheckState.Indeterminate;
              if (!cb.Checked)
                if (row.Years.IndexOf(i + DateTime.Today.Year % 100) != -1)
                  cb.Checked = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Controls that are not CheckBoxes are skipped.
    /// </summary>
    void ClearCheckBoxes(Panel pnl)
    {
      for (int ctrli = 0; ctrli < pnl.Controls.Count; ctrli++)
      {
        if (pnl.Controls[ctrli] is CheckBox)
        {
          (pnl.Controls[ctrli] as CheckBox).Checked = false;
          (pnl.Controls[ctrli] as CheckBox).Enabled = false;
        }
      }
    }

    /// <summary>
    /// Returns the first CheckBox whose string Tag parses to the given number, or null. A CheckBox
    /// whose Tag is not a numeric string makes Int32.Parse throw.
    /// </summary>
    CheckBox GetCheckbox(Panel pnl, int tag)
    {
      for (int ctrli = 0; ctrli < pnl.Controls.Count; ctrli++)
      {
        if (pnl.Controls[ctrli] is CheckBox && Int32.Parse((string)(pnl.Controls[ctrli] as CheckBox).Tag) == tag)
          return (pnl.Controls[ctrli] as CheckBox);
      }
      return null;
    }

    /// <summary>
    /// Applies to every matching box; a tag with no box changes nothing.
    /// </summary>
    void SetCheckboxEnabled(Panel pnl, int tag, bool val)
    {
      for (int ctrli = 0; ctrli < pnl.Controls.Count; ctrli++)
      {
        if (pnl.Controls[ctrli] is CheckBox && Int32.Parse((string)(pnl.Controls[ctrli] as CheckBox).Tag) == tag)
          (pnl.Controls[ctrli] as CheckBox).Enabled = val;
      }
    }

    /// <summary>
    /// Returns false when no box carries the tag, so contract years outside the ten shown boxes are
    /// treated as unchecked.
    /// </summary>
    bool GetCheckboxChecked(Panel pnl, int tag)
    {
      for (int ctrli = 0; ctrli < pnl.Controls.Count; ctrli++)
      {
        if (pnl.Controls[ctrli] is CheckBox && Int32.Parse((string)(pnl.Controls[ctrli] as CheckBox).Tag) == tag)
          return (pnl.Controls[ctrli] as CheckBox).Checked;
      }
      return false;
    }

    void ReloadToolTip()
    {
      BaseContract contract = null;
      Control ctrl = null;
      string availableMonths = "";
      // Only list items produce a tooltip; any other hovered object turns it off.
      if (_olditem is ListViewItem)
      {
        // In virtual mode the item index is the position in lvSelected.List, so the hovered row
        // maps directly to its PrefContract.
        PrefContract pc = lvSelected.List[(_olditem as ListViewItem).Index];
        contract = pc.BaseContract;
        ctrl = lvSelected;
        availableMonths = pc.AvailableMonths;
      }

      if (contract != null && ctrl != null)
      {
        // The placeholders are numbered out of order; each number must keep matching its argument
        // position in the call below.
        string tooltip = "Group: {0}\nExchange: {3}\nType: {7}\nCurrency: {2}\nTickSize: {4}\nPriceMask: {5}\nPerPoint: {1}\nAvailable Months: {6}";
        // The contract size uses grouping and two decimals, so 1250 is shown as "1,250.00".
        tooltip = string.Format(tooltip, contract.ContractGroup.Name,
          contract.ContractSize.ToString("#,0.00"),
          contract.Currency.Name,
          contract.Exchange.Name,
          contract.TickSize.ToString(),
          Strings.GetPriceMask(contract.PriceFormat, contract.TickSize),
          availableMonths,
          Strings.ContractTypeName[(int)contract.Type]);
        // Start and stop times are printed as two-digit hours and minutes; 9 h 30 m to 16 h 15 m
        // reads "09:30-16:15".
        tooltip += string.Format("\nTradingTime: {0:00}:{1:00}-{2:00}:{3:00}", contract.StartTime.Hours, contract.StartTime.Minutes, contract.StopTime.Hours, contract.StopTime.Minutes);
        // The tooltip is attached to the whole list control, not to a row, which is why it is
        // rebuilt each time the hovered row changes.
        ttContract.SetToolTip(ctrl, tooltip);
        ttContract.Active = true;
      }
      else
        ttContract.Active = false;
    }
    #endregion

    #region Component Designer generated code
    private Panel panel2;
    private Panel panel3;
    private Panel panel4;
    private Panel panel5;
    /// <summary>
    /// Top-level nodes are groups tagged with their name string; their children are contracts
    /// tagged with their BaseContract.
    /// </summary>
    private TreeView tvAll;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Button btnAdd;
    private Button btnRemove;
    private Button btnRemoveAll;
    private ToolTip ttContract;
    private Panel panel7;
    private PrefContractListView lvSelected;
    private Panel panel8;
    private Panel pnlEditors;
    private Panel panel6;
    private NumericUpDown nNearest;
    /// <summary>
    /// Holds the ten year boxes, tagged "0" to "9".
    /// </summary>
    private Panel pnlYears;
    private CheckBox checkBox12;
    private CheckBox checkBox13;
    private CheckBox checkBox14;
    private CheckBox checkBox15;
    private CheckBox checkBox16;
    private CheckBox checkBox18;
    private CheckBox checkBox19;
    private CheckBox checkBox20;
    private CheckBox checkBox21;
    private CheckBox cbYear1;
    /// <summary>
    /// Holds the twelve month boxes, tagged "1" to "12".
    /// </summary>
    private Panel pnlMonths;
    private CheckBox checkBox7;
    private CheckBox checkBox8;
    private CheckBox checkBox9;
    private CheckBox checkBox10;
    private CheckBox checkBox11;
    private CheckBox checkBox5;
    private CheckBox checkBox4;
    private CheckBox checkBox3;
    private CheckBox checkBox2;
    private CheckBox checkBox1;
    private CheckBox cbMonth1;
    private CheckBox checkBox6;
    private RadioButton rbCustom;
    private RadioButton rbNearest;
    private RadioButton rbAll;
    private Panel panel9;
    private Button btnSet1;
    private Button btnSet;
    private QuantityEditor cbQuantity;
    private Label label4;
    private Panel panel10;
    private Button btnOK;
    private Button btnCancel;
    private Panel panel1;
    private Label label1;
    private Panel panel11;
    private Label label3;
    private Panel panel12;
    private ActionList actionList;
    private ActionGroup agDefault;
    private Action actColumnSetup;
    private ContextMenuStrip cmListView;
    private ToolStripMenuItem columnSetupToolStripMenuItem;
    private Splitter splitter;
    private ActionGroup agFilter;
    private TORLAFEN.UI.Layout.ToolStrip toolStrip;
    private Action actFutures;
    private Action actOptions;
    private Action actCompounds;
    private Action actType;
    private Action actExchange;
    private ToolButton toolButton1;
    private ToolButton toolButton2;
    private ToolButton toolButton3;
    private ToolSeparator toolSeparator1;
    /// <summary>
    /// Image positions must match the indexes SetNodeChecked writes: 0 to 4 for the group and
    /// contract check states.
    /// </summary>
    private ImageList treeImages;
    private Label lbSearch;
    private ToolStripLabel toolStripLabel1;
    private ToolComboBox toolComboBox1;
    private ToolStripLabel toolStripLabel2;
    private ToolComboBox toolComboBox2;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripLabel toolStripLabel3;
    private ToolComboBox toolComboBox3;
    private Action actOrderBy;
    private ToolStripLabel toolStripLabel4;
    private ToolComboBox toolComboBox4;
    /// <summary>
    /// Enabled from the start; each tick may clear the search text.
    /// </summary>
    private System.Windows.Forms.Timer timer1;
    private ToolStripLabel toolStripLabel5;
    private ToolStripSeparator toolStripSeparator2;
    private Action actTest;
    private ToolButton toolButton4;
    private ToolSeparator toolSeparator2;
    private Action actGroupBy;

    /// <summary>
    /// Builds the controls and wires their handlers. The Tag strings on the month and year boxes
    /// and the image order in treeImages are what GetCheckbox and SetNodeChecked rely on.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommodityPreferencesDialog));
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel7 = new System.Windows.Forms.Panel();
      this.lvSelected = new TORLAFEN.API.UI.Views.PrefContractListView();
      this.cmListView = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.columnSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panel8 = new System.Windows.Forms.Panel();
      this.panel10 = new System.Windows.Forms.Panel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.pnlEditors = new System.Windows.Forms.Panel();
      this.panel6 = new System.Windows.Forms.Panel();
      this.nNearest = new System.Windows.Forms.NumericUpDown();
      this.pnlYears = new System.Windows.Forms.Panel();
      this.checkBox12 = new System.Windows.Forms.CheckBox();
      this.checkBox13 = new System.Windows.Forms.CheckBox();
      this.checkBox14 = new System.Windows.Forms.CheckBox();
      this.checkBox15 = new System.Windows.Forms.CheckBox();
      this.checkBox16 = new System.Windows.Forms.CheckBox();
      this.checkBox18 = new System.Windows.Forms.CheckBox();
      this.checkBox19 = new System.Windows.Forms.CheckBox();
      this.checkBox20 = new System.Windows.Forms.CheckBox();
      this.checkBox21 = new System.Windows.Forms.CheckBox();
      this.cbYear1 = new System.Windows.Forms.CheckBox();
      this.pnlMonths = new System.Windows.Forms.Panel();
      this.checkBox7 = new System.Windows.Forms.CheckBox();
      this.checkBox8 = new System.Windows.Forms.CheckBox();
      this.checkBox9 = new System.Windows.Forms.CheckBox();
      this.checkBox10 = new System.Windows.Forms.CheckBox();
      this.checkBox11 = new System.Windows.Forms.CheckBox();
      this.checkBox6 = new System.Windows.Forms.CheckBox();
      this.checkBox5 = new System.Windows.Forms.CheckBox();
      this.checkBox4 = new System.Windows.Forms.CheckBox();
      this.checkBox3 = new System.Windows.Forms.CheckBox();
      this.checkBox2 = new System.Windows.Forms.CheckBox();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.cbMonth1 = new System.Windows.Forms.CheckBox();
      this.rbCustom = new System.Windows.Forms.RadioButton();
      this.rbNearest = new System.Windows.Forms.RadioButton();
      this.rbAll = new System.Windows.Forms.RadioButton();
      this.panel9 = new System.Windows.Forms.Panel();
      this.btnSet1 = new System.Windows.Forms.Button();
      this.btnSet = new System.Windows.Forms.Button();
      this.cbQuantity = new TORLAFEN.API.UI.Controls.QuantityEditor();
      this.label4 = new System.Windows.Forms.Label();
      this.panel11 = new System.Windows.Forms.Panel();
      this.label3 = new System.Windows.Forms.Label();
      this.panel12 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.btnAdd = new System.Windows.Forms.Button();
      this.btnRemoveAll = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      this.splitter = new System.Windows.Forms.Splitter();
      this.panel3 = new System.Windows.Forms.Panel();
      this.tvAll = new System.Windows.Forms.TreeView();
      this.treeImages = new System.Windows.Forms.ImageList(this.components);
      this.panel1 = new System.Windows.Forms.Panel();
      this.lbSearch = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.ttContract = new System.Windows.Forms.ToolTip(this.components);
      this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
      this.agDefault = new TORLAFEN.UI.Actions.ActionGroup();
      this.actColumnSetup = new TORLAFEN.UI.Actions.Action();
      this.actGroupBy = new TORLAFEN.UI.Actions.Action();
      this.actOrderBy = new TORLAFEN.UI.Actions.Action();
      this.actTest = new TORLAFEN.UI.Actions.Action();
      this.agFilter = new TORLAFEN.UI.Actions.ActionGroup();
      this.actFutures = new TORLAFEN.UI.Actions.Action();
      this.actOptions = new TORLAFEN.UI.Actions.Action();
      this.actCompounds = new TORLAFEN.UI.Actions.Action();
      this.actType = new TORLAFEN.UI.Actions.Action();
      this.actExchange = new TORLAFEN.UI.Actions.Action();
      this.toolButton1 = new TORLAFEN.UI.Layout.ToolButton();
      this.toolButton2 = new TORLAFEN.UI.Layout.ToolButton();
      this.toolButton3 = new TORLAFEN.UI.Layout.ToolButton();
      this.toolComboBox1 = new TORLAFEN.UI.Layout.ToolComboBox();
      this.toolComboBox2 = new TORLAFEN.UI.Layout.ToolComboBox();
      this.toolComboBox3 = new TORLAFEN.UI.Layout.ToolComboBox();
      this.toolComboBox4 = new TORLAFEN.UI.Layout.ToolComboBox();
      this.toolButton4 = new TORLAFEN.UI.Layout.ToolButton();
      this.toolStrip = new TORLAFEN.UI.Layout.ToolStrip();
      this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
      this.toolSeparator1 = new TORLAFEN.UI.Layout.ToolSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
      this.toolSeparator2 = new TORLAFEN.UI.Layout.ToolSeparator();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.panel2.SuspendLayout();
      this.panel5.SuspendLayout();
      this.panel7.SuspendLayout();
      this.cmListView.SuspendLayout();
      this.panel8.SuspendLayout();
      this.panel10.SuspendLayout();
      this.pnlEditors.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nNearest)).BeginInit();
      this.pnlYears.SuspendLayout();
      this.pnlMonths.SuspendLayout();
      this.panel11.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.panel5);
      this.panel2.Controls.Add(this.panel4);
      this.panel2.Controls.Add(this.splitter);
      this.panel2.Controls.Add(this.panel3);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 25);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(786, 479);
      this.panel2.TabIndex = 1;
      // 
      // panel5
      // 
      this.panel5.Controls.Add(this.panel7);
      this.panel5.Controls.Add(this.panel11);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel5.Location = new System.Drawing.Point(354, 0);
      this.panel5.MinimumSize = new System.Drawing.Size(150, 0);
      this.panel5.Name = "panel5";
      this.panel5.Padding = new System.Windows.Forms.Padding(0, 10, 10, 10);
      this.panel5.Size = new System.Drawing.Size(432, 479);
      this.panel5.TabIndex = 2;
      // 
      // panel7
      // 
      this.panel7.Controls.Add(this.lvSelected);
      this.panel7.Controls.Add(this.panel8);
      this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel7.Location = new System.Drawing.Point(0, 31);
      this.panel7.Name = "panel7";
      this.panel7.Size = new System.Drawing.Size(422, 438);
      this.panel7.TabIndex = 19;
      // 
      // lvSelected
      // 
      this.lvSelected.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.lvSelected.AllowColumnReorder = true;
      this.lvSelected.ContextMenuStrip = this.cmListView;
      this.lvSelected.CustomColor = TORLAFEN.UI.View.CustomColor.Yellow;
      this.lvSelected.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvSelected.FullRowSelect = true;
      this.lvSelected.HideSelection = false;
      this.lvSelected.Location = new System.Drawing.Point(0, 0);
      this.lvSelected.Name = "lvSelected";
      this.lvSelected.SelectedObject = null;
      this.lvSelected.Size = new System.Drawing.Size(302, 438);
      this.lvSelected.SortColumn = "PrefContract";
      this.lvSelected.SortReverse = false;
      this.lvSelected.TabIndex = 0;
      this.lvSelected.UseCompatibleStateImageBehavior = false;
      this.lvSelected.View = System.Windows.Forms.View.Details;
      this.lvSelected.VirtualMode = true;
      this.lvSelected.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvSelected_VirtualItemsSelectionRangeChanged);
      this.lvSelected.SelectedIndexChanged += new System.EventHandler(this.lvSelected_SelectedIndexChanged);
      this.lvSelected.DoubleClick += new System.EventHandler(this.lvSelected_DoubleClick);
      this.lvSelected.Click += new System.EventHandler(this.lvSelected_Click);
      // 
      // cmListView
      // 
      this.cmListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnSetupToolStripMenuItem});
      this.cmListView.Name = "cmListView";
      this.cmListView.Size = new System.Drawing.Size(152, 26);
      // 
      // columnSetupToolStripMenuItem
      // 
      this.actionList.SetAction(this.columnSetupToolStripMenuItem, "actColumnSetup");
      this.columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
      this.columnSetupToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
      this.columnSetupToolStripMenuItem.Text = "Column Setup";
      this.columnSetupToolStripMenuItem.ToolTipText = "Column Setup";
      // 
      // panel8
      // 
      this.panel8.Controls.Add(this.panel10);
      this.panel8.Controls.Add(this.pnlEditors);
      this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel8.Location = new System.Drawing.Point(302, 0);
      this.panel8.Name = "panel8";
      this.panel8.Size = new System.Drawing.Size(120, 438);
      this.panel8.TabIndex = 21;
      // 
      // panel10
      // 
      this.panel10.Controls.Add(this.btnCancel);
      this.panel10.Controls.Add(this.btnOK);
      this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel10.Location = new System.Drawing.Point(0, 360);
      this.panel10.Name = "panel10";
      this.panel10.Size = new System.Drawing.Size(120, 78);
      this.panel10.TabIndex = 1;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnCancel.Location = new System.Drawing.Point(8, 48);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(104, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnOK.Location = new System.Drawing.Point(8, 16);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(104, 23);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      // 
      // pnlEditors
      // 
      this.pnlEditors.Controls.Add(this.panel6);
      this.pnlEditors.Controls.Add(this.nNearest);
      this.pnlEditors.Controls.Add(this.pnlYears);
      this.pnlEditors.Controls.Add(this.pnlMonths);
      this.pnlEditors.Controls.Add(this.rbCustom);
      this.pnlEditors.Controls.Add(this.rbNearest);
      this.pnlEditors.Controls.Add(this.rbAll);
      this.pnlEditors.Controls.Add(this.panel9);
      this.pnlEditors.Controls.Add(this.btnSet1);
      this.pnlEditors.Controls.Add(this.btnSet);
      this.pnlEditors.Controls.Add(this.cbQuantity);
      this.pnlEditors.Controls.Add(this.label4);
      this.pnlEditors.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlEditors.Location = new System.Drawing.Point(0, 0);
      this.pnlEditors.Name = "pnlEditors";
      this.pnlEditors.Size = new System.Drawing.Size(120, 360);
      this.pnlEditors.TabIndex = 0;
      // 
      // panel6
      // 
      this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel6.BackColor = System.Drawing.Color.Silver;
      this.panel6.Location = new System.Drawing.Point(8, 360);
      this.panel6.Name = "panel6";
      this.panel6.Size = new System.Drawing.Size(110, 1);
      this.panel6.TabIndex = 50;
      // 
      // nNearest
      // 
      this.nNearest.Location = new System.Drawing.Point(64, 104);
      this.nNearest.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
      this.nNearest.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nNearest.Name = "nNearest";
      this.nNearest.Size = new System.Drawing.Size(48, 20);
      this.nNearest.TabIndex = 45;
      this.nNearest.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
      // 
      // pnlYears
      // 
      this.pnlYears.BackColor = System.Drawing.SystemColors.Control;
      this.pnlYears.Controls.Add(this.checkBox12);
      this.pnlYears.Controls.Add(this.checkBox13);
      this.pnlYears.Controls.Add(this.checkBox14);
      this.pnlYears.Controls.Add(this.checkBox15);
      this.pnlYears.Controls.Add(this.checkBox16);
      this.pnlYears.Controls.Add(this.checkBox18);
      this.pnlYears.Controls.Add(this.checkBox19);
      this.pnlYears.Controls.Add(this.checkBox20);
      this.pnlYears.Controls.Add(this.checkBox21);
      this.pnlYears.Controls.Add(this.cbYear1);
      this.pnlYears.Location = new System.Drawing.Point(8, 240);
      this.pnlYears.Name = "pnlYears";
      this.pnlYears.Size = new System.Drawing.Size(115, 81);
      this.pnlYears.TabIndex = 49;
      // 
      // checkBox12
      // 
      this.checkBox12.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox12.Location = new System.Drawing.Point(59, 67);
      this.checkBox12.Name = "checkBox12";
      this.checkBox12.Size = new System.Drawing.Size(55, 16);
      this.checkBox12.TabIndex = 58;
      this.checkBox12.Tag = "9";
      this.checkBox12.Text = "JAN";
      // 
      // checkBox13
      // 
      this.checkBox13.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox13.Location = new System.Drawing.Point(59, 51);
      this.checkBox13.Name = "checkBox13";
      this.checkBox13.Size = new System.Drawing.Size(55, 16);
      this.checkBox13.TabIndex = 57;
      this.checkBox13.Tag = "8";
      this.checkBox13.Text = "JAN";
      // 
      // checkBox14
      // 
      this.checkBox14.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox14.Location = new System.Drawing.Point(59, 35);
      this.checkBox14.Name = "checkBox14";
      this.checkBox14.Size = new System.Drawing.Size(55, 16);
      this.checkBox14.TabIndex = 56;
      this.checkBox14.Tag = "7";
      this.checkBox14.Text = "JAN";
      // 
      // checkBox15
      // 
      this.checkBox15.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox15.Location = new System.Drawing.Point(59, 19);
      this.checkBox15.Name = "checkBox15";
      this.checkBox15.Size = new System.Drawing.Size(55, 16);
      this.checkBox15.TabIndex = 55;
      this.checkBox15.Tag = "6";
      this.checkBox15.Text = "JAN";
      this.checkBox15.CheckedChanged += new System.EventHandler(this.checkBox15_CheckedChanged);
      // 
      // checkBox16
      // 
      this.checkBox16.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox16.Location = new System.Drawing.Point(59, 3);
      this.checkBox16.Name = "checkBox16";
      this.checkBox16.Size = new System.Drawing.Size(55, 16);
      this.checkBox16.TabIndex = 54;
      this.checkBox16.Tag = "5";
      this.checkBox16.Text = "11";
      this.checkBox16.CheckedChanged += new System.EventHandler(this.checkBox16_CheckedChanged);
      // 
      // checkBox18
      // 
      this.checkBox18.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox18.Location = new System.Drawing.Point(6, 67);
      this.checkBox18.Name = "checkBox18";
      this.checkBox18.Size = new System.Drawing.Size(55, 16);
      this.checkBox18.TabIndex = 52;
      this.checkBox18.Tag = "4";
      this.checkBox18.Text = "JAN";
      // 
      // checkBox19
      // 
      this.checkBox19.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox19.Location = new System.Drawing.Point(6, 51);
      this.checkBox19.Name = "checkBox19";
      this.checkBox19.Size = new System.Drawing.Size(55, 16);
      this.checkBox19.TabIndex = 51;
      this.checkBox19.Tag = "3";
      this.checkBox19.Text = "JAN";
      // 
      // checkBox20
      // 
      this.checkBox20.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox20.Location = new System.Drawing.Point(6, 35);
      this.checkBox20.Name = "checkBox20";
      this.checkBox20.Size = new System.Drawing.Size(55, 16);
      this.checkBox20.TabIndex = 50;
      this.checkBox20.Tag = "2";
      this.checkBox20.Text = "JAN";
      // 
      // checkBox21
      // 
      this.checkBox21.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox21.Location = new System.Drawing.Point(6, 19);
      this.checkBox21.Name = "checkBox21";
      this.checkBox21.Size = new System.Drawing.Size(55, 16);
      this.checkBox21.TabIndex = 49;
      this.checkBox21.Tag = "1";
      this.checkBox21.Text = "JAN";
      // 
      // cbYear1
      // 
      this.cbYear1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cbYear1.Location = new System.Drawing.Point(6, 3);
      this.cbYear1.Name = "cbYear1";
      this.cbYear1.Size = new System.Drawing.Size(55, 16);
      this.cbYear1.TabIndex = 48;
      this.cbYear1.Tag = "0";
      this.cbYear1.Text = "06";
      // 
      // pnlMonths
      // 
      this.pnlMonths.BackColor = System.Drawing.SystemColors.Control;
      this.pnlMonths.Controls.Add(this.checkBox7);
      this.pnlMonths.Controls.Add(this.checkBox8);
      this.pnlMonths.Controls.Add(this.checkBox9);
      this.pnlMonths.Controls.Add(this.checkBox10);
      this.pnlMonths.Controls.Add(this.checkBox11);
      this.pnlMonths.Controls.Add(this.checkBox6);
      this.pnlMonths.Controls.Add(this.checkBox5);
      this.pnlMonths.Controls.Add(this.checkBox4);
      this.pnlMonths.Controls.Add(this.checkBox3);
      this.pnlMonths.Controls.Add(this.checkBox2);
      this.pnlMonths.Controls.Add(this.checkBox1);
      this.pnlMonths.Controls.Add(this.cbMonth1);
      this.pnlMonths.Location = new System.Drawing.Point(8, 138);
      this.pnlMonths.Name = "pnlMonths";
      this.pnlMonths.Size = new System.Drawing.Size(115, 97);
      this.pnlMonths.TabIndex = 48;
      // 
      // checkBox7
      // 
      this.checkBox7.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox7.Location = new System.Drawing.Point(59, 67);
      this.checkBox7.Name = "checkBox7";
      this.checkBox7.Size = new System.Drawing.Size(55, 16);
      this.checkBox7.TabIndex = 58;
      this.checkBox7.Tag = "11";
      this.checkBox7.Text = "Z-JAN";
      // 
      // checkBox8
      // 
      this.checkBox8.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox8.Location = new System.Drawing.Point(59, 51);
      this.checkBox8.Name = "checkBox8";
      this.checkBox8.Size = new System.Drawing.Size(55, 16);
      this.checkBox8.TabIndex = 57;
      this.checkBox8.Tag = "10";
      this.checkBox8.Text = "JAN";
      // 
      // checkBox9
      // 
      this.checkBox9.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox9.Location = new System.Drawing.Point(59, 35);
      this.checkBox9.Name = "checkBox9";
      this.checkBox9.Size = new System.Drawing.Size(55, 16);
      this.checkBox9.TabIndex = 56;
      this.checkBox9.Tag = "9";
      this.checkBox9.Text = "JAN";
      // 
      // checkBox10
      // 
      this.checkBox10.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox10.Location = new System.Drawing.Point(59, 19);
      this.checkBox10.Name = "checkBox10";
      this.checkBox10.Size = new System.Drawing.Size(55, 16);
      this.checkBox10.TabIndex = 55;
      this.checkBox10.Tag = "8";
      this.checkBox10.Text = "JAN";
      // 
      // checkBox11
      // 
      this.checkBox11.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox11.Location = new System.Drawing.Point(59, 3);
      this.checkBox11.Name = "checkBox11";
      this.checkBox11.Size = new System.Drawing.Size(55, 16);
      this.checkBox11.TabIndex = 54;
      this.checkBox11.Tag = "7";
      this.checkBox11.Text = "JAN";
      // 
      // checkBox6
      // 
      this.checkBox6.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox6.Location = new System.Drawing.Point(59, 83);
      this.checkBox6.Name = "checkBox6";
      this.checkBox6.Size = new System.Drawing.Size(55, 16);
      this.checkBox6.TabIndex = 59;
      this.checkBox6.Tag = "12";
      this.checkBox6.Text = "JAN";
      // 
      // checkBox5
      // 
      this.checkBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox5.Location = new System.Drawing.Point(6, 83);
      this.checkBox5.Name = "checkBox5";
      this.checkBox5.Size = new System.Drawing.Size(55, 16);
      this.checkBox5.TabIndex = 53;
      this.checkBox5.Tag = "6";
      this.checkBox5.Text = "JAN";
      // 
      // checkBox4
      // 
      this.checkBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox4.Location = new System.Drawing.Point(6, 67);
      this.checkBox4.Name = "checkBox4";
      this.checkBox4.Size = new System.Drawing.Size(55, 16);
      this.checkBox4.TabIndex = 52;
      this.checkBox4.Tag = "5";
      this.checkBox4.Text = "JAN";
      // 
      // checkBox3
      // 
      this.checkBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox3.Location = new System.Drawing.Point(6, 51);
      this.checkBox3.Name = "checkBox3";
      this.checkBox3.Size = new System.Drawing.Size(55, 16);
      this.checkBox3.TabIndex = 51;
      this.checkBox3.Tag = "4";
      this.checkBox3.Text = "JAN";
      // 
      // checkBox2
      // 
      this.checkBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox2.Location = new System.Drawing.Point(6, 35);
      this.checkBox2.Name = "checkBox2";
      this.checkBox2.Size = new System.Drawing.Size(55, 16);
      this.checkBox2.TabIndex = 1;
      this.checkBox2.Tag = "3";
      this.checkBox2.Text = "JAN";
      // 
      // checkBox1
      // 
      this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.checkBox1.Location = new System.Drawing.Point(6, 19);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(55, 16);
      this.checkBox1.TabIndex = 49;
      this.checkBox1.Tag = "2";
      this.checkBox1.Text = "JAN";
      // 
      // cbMonth1
      // 
      this.cbMonth1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cbMonth1.Location = new System.Drawing.Point(6, 3);
      this.cbMonth1.Name = "cbMonth1";
      this.cbMonth1.Size = new System.Drawing.Size(55, 16);
      this.cbMonth1.TabIndex = 0;
      this.cbMonth1.Tag = "1";
      this.cbMonth1.Text = "F-JAN";
      // 
      // rbCustom
      // 
      this.rbCustom.Location = new System.Drawing.Point(4, 124);
      this.rbCustom.Name = "rbCustom";
      this.rbCustom.Size = new System.Drawing.Size(80, 16);
      this.rbCustom.TabIndex = 4;
      this.rbCustom.Text = "Custom:";
      this.rbCustom.Click += new System.EventHandler(this.rbCustom_Click);
      // 
      // rbNearest
      // 
      this.rbNearest.Checked = true;
      this.rbNearest.Location = new System.Drawing.Point(4, 106);
      this.rbNearest.Name = "rbNearest";
      this.rbNearest.Size = new System.Drawing.Size(68, 16);
      this.rbNearest.TabIndex = 3;
      this.rbNearest.TabStop = true;
      this.rbNearest.Text = "Nearest:";
      this.rbNearest.Click += new System.EventHandler(this.rbCustom_Click);
      // 
      // rbAll
      // 
      this.rbAll.Location = new System.Drawing.Point(4, 88);
      this.rbAll.Name = "rbAll";
      this.rbAll.Size = new System.Drawing.Size(80, 16);
      this.rbAll.TabIndex = 2;
      this.rbAll.Text = "All Months";
      this.rbAll.Click += new System.EventHandler(this.rbCustom_Click);
      // 
      // panel9
      // 
      this.panel9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel9.BackColor = System.Drawing.Color.Silver;
      this.panel9.Location = new System.Drawing.Point(5, 80);
      this.panel9.Name = "panel9";
      this.panel9.Size = new System.Drawing.Size(110, 1);
      this.panel9.TabIndex = 42;
      // 
      // btnSet1
      // 
      this.btnSet1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnSet1.Location = new System.Drawing.Point(8, 48);
      this.btnSet1.Name = "btnSet1";
      this.btnSet1.Size = new System.Drawing.Size(104, 23);
      this.btnSet1.TabIndex = 1;
      this.btnSet1.Text = "Set Qty";
      this.btnSet1.Click += new System.EventHandler(this.btnSet1_Click);
      // 
      // btnSet
      // 
      this.btnSet.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnSet.Location = new System.Drawing.Point(8, 328);
      this.btnSet.Name = "btnSet";
      this.btnSet.Size = new System.Drawing.Size(104, 23);
      this.btnSet.TabIndex = 1;
      this.btnSet.Text = "Set Months";
      this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
      // 
      // cbQuantity
      // 
      this.cbQuantity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cbQuantity.Items.AddRange(new object[] {
            1,
            2,
            3,
            4,
            5,
            10,
            15,
            20,
            50,
            100,
            1,
            2,
            3,
            4,
            5,
            10,
            15,
            20,
            50,
            100});
      this.cbQuantity.Location = new System.Drawing.Point(8, 24);
      this.cbQuantity.MaxLength = 3;
      this.cbQuantity.MaxValue = 100;
      this.cbQuantity.Name = "cbQuantity";
      this.cbQuantity.Size = new System.Drawing.Size(104, 21);
      this.cbQuantity.TabIndex = 0;
      this.cbQuantity.Text = "0";
      this.cbQuantity.Value = 0;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(8, 8);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(48, 16);
      this.label4.TabIndex = 21;
      this.label4.Text = "Def.Qty:";
      // 
      // panel11
      // 
      this.panel11.Controls.Add(this.label3);
      this.panel11.Controls.Add(this.panel12);
      this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel11.Location = new System.Drawing.Point(0, 10);
      this.panel11.Name = "panel11";
      this.panel11.Size = new System.Drawing.Size(422, 21);
      this.panel11.TabIndex = 0;
      // 
      // label3
      // 
      this.label3.Dock = System.Windows.Forms.DockStyle.Left;
      this.label3.Location = new System.Drawing.Point(0, 0);
      this.label3.Name = "label3";
      this.label3.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
      this.label3.Size = new System.Drawing.Size(72, 21);
      this.label3.TabIndex = 1;
      this.label3.Text = "Selected:";
      this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // panel12
      // 
      this.panel12.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel12.Location = new System.Drawing.Point(302, 0);
      this.panel12.Name = "panel12";
      this.panel12.Size = new System.Drawing.Size(120, 21);
      this.panel12.TabIndex = 4;
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.btnAdd);
      this.panel4.Controls.Add(this.btnRemoveAll);
      this.panel4.Controls.Add(this.btnRemove);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel4.Location = new System.Drawing.Point(306, 0);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(48, 479);
      this.panel4.TabIndex = 1;
      // 
      // btnAdd
      // 
      this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnAdd.Location = new System.Drawing.Point(6, 39);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(32, 23);
      this.btnAdd.TabIndex = 0;
      this.btnAdd.Text = ">";
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // btnRemoveAll
      // 
      this.btnRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnRemoveAll.Location = new System.Drawing.Point(6, 129);
      this.btnRemoveAll.Name = "btnRemoveAll";
      this.btnRemoveAll.Size = new System.Drawing.Size(32, 23);
      this.btnRemoveAll.TabIndex = 2;
      this.btnRemoveAll.Text = "<<";
      this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
      // 
      // btnRemove
      // 
      this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnRemove.Location = new System.Drawing.Point(6, 89);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(32, 23);
      this.btnRemove.TabIndex = 1;
      this.btnRemove.Text = "<";
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      // 
      // splitter
      // 
      this.splitter.BackColor = System.Drawing.SystemColors.Control;
      this.splitter.Location = new System.Drawing.Point(300, 0);
      this.splitter.Name = "splitter";
      this.splitter.Size = new System.Drawing.Size(6, 479);
      this.splitter.TabIndex = 4;
      this.splitter.TabStop = false;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.tvAll);
      this.panel3.Controls.Add(this.panel1);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.MinimumSize = new System.Drawing.Size(190, 0);
      this.panel3.Name = "panel3";
      this.panel3.Padding = new System.Windows.Forms.Padding(10, 10, 2, 10);
      this.panel3.Size = new System.Drawing.Size(300, 479);
      this.panel3.TabIndex = 0;
      // 
      // tvAll
      // 
      this.tvAll.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvAll.FullRowSelect = true;
      this.tvAll.HideSelection = false;
      this.tvAll.ImageIndex = 0;
      this.tvAll.ImageList = this.treeImages;
      this.tvAll.ItemHeight = 18;
      this.tvAll.Location = new System.Drawing.Point(10, 31);
      this.tvAll.Name = "tvAll";
      this.tvAll.SelectedImageIndex = 0;
      this.tvAll.Size = new System.Drawing.Size(288, 438);
      this.tvAll.TabIndex = 1;
      this.tvAll.DoubleClick += new System.EventHandler(this.tvAll_DoubleClick);
      this.tvAll.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAll_AfterSelect);
      this.tvAll.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvAll_MouseMove);
      this.tvAll.Click += new System.EventHandler(this.tvAll_Click);
      // 
      // treeImages
      // 
      this.treeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImages.ImageStream")));
      this.treeImages.TransparentColor = System.Drawing.Color.Transparent;
      this.treeImages.Images.SetKeyName(0, "Folder.png");
      this.treeImages.Images.SetKeyName(1, "cbx0.png");
      this.treeImages.Images.SetKeyName(2, "Folder Check.png");
      this.treeImages.Images.SetKeyName(3, "cbx1.png");
      this.treeImages.Images.SetKeyName(4, "Folder Progress.png");
      this.treeImages.Images.SetKeyName(5, "cbx0.png");
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.lbSearch);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(10, 10);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(288, 21);
      this.panel1.TabIndex = 0;
      // 
      // lbSearch
      // 
      this.lbSearch.AutoSize = true;
      this.lbSearch.BackColor = System.Drawing.SystemColors.Info;
      this.lbSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lbSearch.Dock = System.Windows.Forms.DockStyle.Right;
      this.lbSearch.ForeColor = System.Drawing.SystemColors.InfoText;
      this.lbSearch.Location = new System.Drawing.Point(221, 0);
      this.lbSearch.Name = "lbSearch";
      this.lbSearch.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
      this.lbSearch.Size = new System.Drawing.Size(67, 21);
      this.lbSearch.TabIndex = 2;
      this.lbSearch.Text = "Search Text";
      this.lbSearch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lbSearch.UseMnemonic = false;
      this.lbSearch.Visible = false;
      this.lbSearch.Click += new System.EventHandler(this.lbSearch_Click);
      // 
      // label1
      // 
      this.label1.Dock = System.Windows.Forms.DockStyle.Left;
      this.label1.Location = new System.Drawing.Point(0, 0);
      this.label1.Margin = new System.Windows.Forms.Padding(3);
      this.label1.Name = "label1";
      this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
      this.label1.Size = new System.Drawing.Size(58, 21);
      this.label1.TabIndex = 1;
      this.label1.Text = "Available:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // ttContract
      // 
      this.ttContract.Active = false;
      this.ttContract.AutoPopDelay = 1000000;
      this.ttContract.InitialDelay = 100;
      this.ttContract.ReshowDelay = 100;
      this.ttContract.ShowAlways = true;
      // 
      // actionList
      // 
      this.actionList.ActionGroups.Add(this.agDefault);
      this.actionList.ActionGroups.Add(this.agFilter);
      this.actionList.DesignAtRuntime = false;
      this.actionList.Images = null;
      this.actionList.UpdateEnabled = true;
      // 
      // agDefault
      // 
      this.agDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actColumnSetup,
            this.actGroupBy,
            this.actOrderBy,
            this.actTest});
      this.agDefault.Name = "agDefault";
      this.agDefault.Text = "Default";
      // 
      // actColumnSetup
      // 
      this.actColumnSetup.IntroductionDate = new System.DateTime(((long)(0)));
      this.actColumnSetup.Name = "actColumnSetup";
      this.actColumnSetup.Text = "Column Setup";
      this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
      // 
      // actGroupBy
      // 
      this.actGroupBy.HasCases = true;
      this.actGroupBy.IntroductionDate = new System.DateTime(2008, 4, 30, 11, 55, 37, 15);
      this.actGroupBy.Name = "actGroupBy";
      this.actGroupBy.Text = "Group By";
      this.actGroupBy.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actGroupBy_CaseClick);
      // 
      // actOrderBy
      // 
      this.actOrderBy.HasCases = true;
      this.actOrderBy.IntroductionDate = new System.DateTime(2008, 4, 30, 15, 35, 30, 390);
      this.actOrderBy.Name = "actOrderBy";
      this.actOrderBy.Text = "Order By";
      this.actOrderBy.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actOrderBy_CaseClick);
      // 
      // actTest
      // 
      this.actTest.IntroductionDate = new System.DateTime(2008, 5, 14, 13, 35, 16, 734);
      this.actTest.Name = "actTest";
      this.actTest.Text = "Contract Lookup...";
      this.actTest.ToolTipText = "Close this window and open the Contract Lookup window.";
      this.actTest.Click += new System.EventHandler(this.actTest_Click);
      // 
      // agFilter
      // 
      this.agFilter.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actFutures,
            this.actOptions,
            this.actCompounds,
            this.actType,
            this.actExchange});
      this.agFilter.Name = "agFilter";
      this.agFilter.Text = "Filter";
      // 
      // actFutures
      // 
      this.actFutures.Checked = true;
      this.actFutures.IntroductionDate = new System.DateTime(2008, 4, 29, 14, 1, 8, 46);
      this.actFutures.Name = "actFutures";
      this.actFutures.Text = "Futures";
      this.actFutures.Click += new System.EventHandler(this.actFilterCheck_Click);
      // 
      // actOptions
      // 
      this.actOptions.IntroductionDate = new System.DateTime(2008, 4, 29, 14, 1, 9, 281);
      this.actOptions.Name = "actOptions";
      this.actOptions.Text = "Options";
      this.actOptions.Click += new System.EventHandler(this.actFilterCheck_Click);
      // 
      // actCompounds
      // 
      this.actCompounds.IntroductionDate = new System.DateTime(2008, 4, 29, 14, 1, 9, 609);
      this.actCompounds.Name = "actCompounds";
      this.actCompounds.Text = "Strategies";
      this.actCompounds.Click += new System.EventHandler(this.actFilterCheck_Click);
      // 
      // actType
      // 
      this.actType.HasCases = true;
      this.actType.IntroductionDate = new System.DateTime(2008, 4, 29, 14, 2, 18, 546);
      this.actType.Name = "actType";
      this.actType.Text = "Type";
      this.actType.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actType_CaseClick);
      // 
      // actExchange
      // 
      this.actExchange.HasCases = true;
      this.actExchange.IntroductionDate = new System.DateTime(2008, 4, 29, 14, 2, 46, 765);
      this.actExchange.Name = "actExchange";
      this.actExchange.Text = "Exchange";
      this.actExchange.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actExchange_CaseClick);
      // 
      // toolButton1
      // 
      this.actionList.SetAction(this.toolButton1, "actFutures");
      this.toolButton1.Checked = true;
      this.toolButton1.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolButton1.Image")));
      this.toolButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolButton1.Name = "toolButton1";
      this.toolButton1.Size = new System.Drawing.Size(46, 20);
      this.toolButton1.Text = "Futures";
      this.toolButton1.ToolTipText = "Futures";
      // 
      // toolButton2
      // 
      this.actionList.SetAction(this.toolButton2, "actOptions");
      this.toolButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolButton2.Image")));
      this.toolButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolButton2.Name = "toolButton2";
      this.toolButton2.Size = new System.Drawing.Size(47, 20);
      this.toolButton2.Text = "Options";
      this.toolButton2.ToolTipText = "Options";
      // 
      // toolButton3
      // 
      this.actionList.SetAction(this.toolButton3, "actCompounds");
      this.toolButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolButton3.Image")));
      this.toolButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolButton3.Name = "toolButton3";
      this.toolButton3.Size = new System.Drawing.Size(58, 20);
      this.toolButton3.Text = "Strategies";
      this.toolButton3.ToolTipText = "Strategies";
      // 
      // toolComboBox1
      // 
      this.actionList.SetAction(this.toolComboBox1, "actExchange");
      this.toolComboBox1.AutoSize = false;
      this.toolComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolComboBox1.DropDownWidth = 100;
      this.toolComboBox1.MaxDropDownItems = 15;
      this.toolComboBox1.Name = "toolComboBox1";
      this.toolComboBox1.Size = new System.Drawing.Size(40, 21);
      this.toolComboBox1.ToolTipText = "Exchange";
      // 
      // toolComboBox2
      // 
      this.actionList.SetAction(this.toolComboBox2, "actType");
      this.toolComboBox2.AutoSize = false;
      this.toolComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolComboBox2.Name = "toolComboBox2";
      this.toolComboBox2.Size = new System.Drawing.Size(60, 21);
      this.toolComboBox2.ToolTipText = "Type";
      // 
      // toolComboBox3
      // 
      this.actionList.SetAction(this.toolComboBox3, "actGroupBy");
      this.toolComboBox3.AutoSize = false;
      this.toolComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolComboBox3.Name = "toolComboBox3";
      this.toolComboBox3.Size = new System.Drawing.Size(60, 21);
      this.toolComboBox3.ToolTipText = "Group By";
      // 
      // toolComboBox4
      // 
      this.actionList.SetAction(this.toolComboBox4, "actOrderBy");
      this.toolComboBox4.AutoSize = false;
      this.toolComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolComboBox4.Name = "toolComboBox4";
      this.toolComboBox4.Size = new System.Drawing.Size(60, 21);
      this.toolComboBox4.ToolTipText = "Order By";
      // 
      // toolButton4
      // 
      this.actionList.SetAction(this.toolButton4, "actTest");
      this.toolButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolButton4.Image")));
      this.toolButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolButton4.Name = "toolButton4";
      this.toolButton4.Size = new System.Drawing.Size(99, 20);
      this.toolButton4.Text = "Contract Lookup...";
      this.toolButton4.ToolTipText = "Close this window and open the Contract Lookup window.";
      // 
      // toolStrip
      // 
      this.toolStrip.CanOverflow = false;
      this.toolStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel5,
            this.toolButton1,
            this.toolButton2,
            this.toolButton3,
            this.toolSeparator1,
            this.toolStripLabel1,
            this.toolComboBox1,
            this.toolStripLabel2,
            this.toolComboBox2,
            this.toolStripSeparator1,
            this.toolStripLabel3,
            this.toolComboBox3,
            this.toolStripSeparator2,
            this.toolStripLabel4,
            this.toolComboBox4,
            this.toolSeparator2,
            this.toolButton4});
      this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Padding = new System.Windows.Forms.Padding(1);
      this.toolStrip.Size = new System.Drawing.Size(786, 25);
      this.toolStrip.Stretch = true;
      this.toolStrip.TabIndex = 21;
      this.toolStrip.Text = "toolStrip1";
      // 
      // toolStripLabel5
      // 
      this.toolStripLabel5.Name = "toolStripLabel5";
      this.toolStripLabel5.Size = new System.Drawing.Size(35, 20);
      this.toolStripLabel5.Text = "Filter :";
      // 
      // toolSeparator1
      // 
      this.toolSeparator1.Name = "toolSeparator1";
      this.toolSeparator1.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(55, 20);
      this.toolStripLabel1.Text = "Exchange";
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new System.Drawing.Size(44, 20);
      this.toolStripLabel2.Text = "Session";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripLabel3
      // 
      this.toolStripLabel3.Name = "toolStripLabel3";
      this.toolStripLabel3.Size = new System.Drawing.Size(36, 20);
      this.toolStripLabel3.Text = "Group";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripLabel4
      // 
      this.toolStripLabel4.Name = "toolStripLabel4";
      this.toolStripLabel4.Size = new System.Drawing.Size(33, 20);
      this.toolStripLabel4.Text = "Order";
      // 
      // toolSeparator2
      // 
      this.toolSeparator2.Name = "toolSeparator2";
      this.toolSeparator2.Size = new System.Drawing.Size(6, 23);
      // 
      // timer1
      // 
      this.timer1.Enabled = true;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // CommodityPreferencesDialog
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(786, 504);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.toolStrip);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.KeyPreview = true;
      this.MaximizeBox = true;
      this.MinimumSize = new System.Drawing.Size(700, 531);
      this.Name = "CommodityPreferencesDialog";
      this.Text = "Contract Setup";
      this.Load += new System.EventHandler(this.CommodityPreferencesDialog_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CommodityPreferencesDialog_KeyPress);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CommodityPreferencesDialog_FormClosing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CommodityPreferencesDialog_KeyDown);
      this.panel2.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      this.panel7.ResumeLayout(false);
      this.cmListView.ResumeLayout(false);
      this.panel8.ResumeLayout(false);
      this.panel10.ResumeLayout(false);
      this.pnlEditors.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nNearest)).EndInit();
      this.pnlYears.ResumeLayout(false);
      this.pnlMonths.ResumeLayout(false);
      this.panel11.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Form events
    private void CommodityPreferencesDialog_Load(object sender, System.EventArgs e)
    {
      // The toolbar actions are loaded from the stored filter before the first tree build.
      actFutures.Checked = Config.Futures;
      actOptions.Checked = Config.Options;
      actCompounds.Checked = Config.Compounds;
      List<string> items = new List<string>();
      items.Add("All");
      foreach (Exchange item in TORLAFENClient.Global.Exchanges)
        items.Add(item.Name);
      // "All" is the first case, followed by each exchange name; SelectedCase is matched against
      // the stored exchange string.
      actExchange.Cases = items;
      actExchange.SelectedCase = Config.Exchange;

      List<TypeItem> typeItems = new List<TypeItem>();
      // Three TypeItem cases built from the values -1, 0 and 1, in that order.
      typeItems.Add(new TypeItem(-1));
      typeItems.Add(new TypeItem(0));
      typeItems.Add(new TypeItem(1));
      actType.Cases = typeItems;
      // ContractType runs from -1 to 1, so adding 1 gives the index into the three cases.
      actType.SelectedCase = typeItems[Config.ContractType + 1];

      // Every value of the enum becomes a case, and the stored value is preselected.
      actGroupBy.Cases = Enum<GroupByType>.GetValues();
      actGroupBy.SelectedCase = Config.GroupBy;
      actOrderBy.Cases = Enum<OrderByType>.GetValues();
      actOrderBy.SelectedCase = Config.OrderBy;


      // The tree is built here, after the actions show the stored filter values.
      RefreshAll();

      #region Init controls
      for (int ctrli = 0; ctrli < pnlMonths.Controls.Count; ctrli++)
      {
        // Tags 1 to 12 become indexes 0 to 11 into the month-code letters and the culture's
        // abbreviated month names. This assumes every control in pnlMonths is a CheckBox with a
        // numeric string Tag.
        int tag = Int32.Parse((string)(pnlMonths.Controls[ctrli] as CheckBox).Tag) - 1;
        (pnlMonths.Controls[ctrli] as CheckBox).Text = "FGHJKMNQUVXZ"[tag] + "-" + System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[tag];
      }
      // Year boxes are labelled with the four-digit year, the current year plus the tag; in 2025,
      // tag 4 reads "2029".
      for (int ctrli = 0; ctrli < pnlYears.Controls.Count; ctrli++)
      {
        (pnlYears.Controls[ctrli] as CheckBox).Text = (DateTime.Today.Year + Int32.Parse((string)(pnlYears.Controls[ctrli] as CheckBox).Tag)).ToString();
      }

      // Runs after the first build, when the tree has no selection yet.
      SetEnabled();

      #endregion
    }

    void tvAll_Click(object sender, EventArgs e)
    {
      MouseEventArgs me = e as MouseEventArgs;
      if (e == null)
        return;

      // Hit-tests the click position to find which part of which node was clicked.
      TreeViewHitTestInfo info = tvAll.HitTest(me.Location);

      // Only a click on the node image toggles it; a click on the text just selects the node.
      if (info.Location == TreeViewHitTestLocations.Image)
      {
        ToggleNode(info.Node);
      }
    }

    /// <summary>
    /// A checked node is removed. A node that is unchecked or partly checked (image 4) is added,
    /// which fills in the rest of a partial group.
    /// </summary>
    private void ToggleNode(TreeNode node)
    {
      if (Checked(node))
        RemoveSelected(node);
      else
        AddSelected(node, true);

    }

    private void tvAll_DoubleClick(object sender, EventArgs e)
    {
    }


    private void btnAdd_Click(object sender, System.EventArgs e)
    {
      // The button is enabled only while a node is selected. For a contract node the list scrolls
      // to the new row.
      AddSelected(tvAll.SelectedNode, true);
    }

    /// <summary>
    /// Tries to select item in listview and returns it or null if not found
    /// </summary>
    /// <param name="bc"></param>
    /// <returns></returns>
    ListViewItem SelectListItem(BaseContract bc)
    {
      for (int i = 0; i < lvSelected.List.Count; i++)
      {
        if (lvSelected.List[i].BaseContract == bc)
        {
          ListViewItem item = lvSelected.Items[i];
          item.Selected = true;
          return item;
        }
      }
      return null;
    }

    private void tvAll_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      RefreshSelection();
    }

    void RefreshSelection()
    {
      // The previous list selection is cleared first, so only rows for the current tree node stay
      // selected.
      lvSelected.SelectedIndices.Clear();
      if (tvAll.SelectedNode != null)
      {
        // A leaf selects its own row; a group selects the rows of all its children.
        if (tvAll.SelectedNode.Nodes.Count == 0)
          SelectListItem((BaseContract)tvAll.SelectedNode.Tag);
        else
          foreach (TreeNode child in tvAll.SelectedNode.Nodes)
            SelectListItem((BaseContract)child.Tag);
        // Scrolls to the first selected row; contracts without a row add nothing to the selection.
        if (lvSelected.SelectedIndices.Count > 0)
          lvSelected.Items[lvSelected.SelectedIndices[0]].EnsureVisible();
      }
      SetEnabled();
      SearchText = string.Empty;
    }

    /// <summary>
    /// Double-clicking a row removes the selected rows, just like the Remove button.
    /// </summary>
    private void lvSelected_DoubleClick(object sender, System.EventArgs e)
    {
      if (btnRemove.Enabled)
        btnRemove_Click(null, null);
    }


    private void btnRemove_Click(object sender, System.EventArgs e)
    {
      // The selection is copied first because removing rows changes SelectedObjects during the
      // loop.
      List<PrefContract> items = new List<PrefContract>(lvSelected.SelectedObjects);
      lvSelected.BeginUpdate();
      try
      {
        foreach (PrefContract pc in items)
          RemoveSelected(pc);
      }
      finally
      {
        lvSelected.EndUpdate();
      }
      // The tree is rebuilt so its check images match the reduced list.
      RefreshAll();
    }

    /// <summary>
    /// Loads the radio choice from the newly selected row as well as updating the buttons.
    /// </summary>
    private void lvSelected_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SetEnabled();
      SetEditors(true);
    }

    /// <summary>
    /// The working copy and the list are both emptied, then the rebuilt tree shows every node
    /// unchecked.
    /// </summary>
    private void btnRemoveAll_Click(object sender, System.EventArgs e)
    {
      PrefContracts.Clear();
      lvSelected.List.Clear();
      RefreshAll();
    }

    private void lvSelected_OnHideEditor(System.Windows.Forms.ListViewItem ListItem, int SubItemIndex, System.Windows.Forms.Control Editor, ref bool SetTextToSubItem)
    {

    }

    /// <summary>
    /// Last hovered tree node or list item, so repeated mouse moves over the same object do
    /// nothing.
    /// </summary>
    object _olditem = null;
    private void tvAll_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      TreeNode item = tvAll.GetNodeAt(e.X, e.Y);
      // _olditem is shared by the tree and the list, so the tooltip is reloaded only when the
      // hovered object changes.
      if (item == _olditem)
        return;

      _olditem = item;
      if (item != null)
      {
        ReloadToolTip();
      }
      else
      {
        ttContract.Active = false;
      }
    }

    void lvSelected_MouseMove(object sender, MouseEventArgs e)
    {
      ListViewItem item = lvSelected.GetItemAt(e.X, e.Y);
      if (item == _olditem)
        return;

      _olditem = item;
      if (item != null)
      {
        ReloadToolTip();
      }
      else
      {
        ttContract.Active = false;
      }
    }

    private void btnSet_Click(object sender, System.EventArgs e)
    {
      foreach (PrefContract pc in lvSelected.SelectedObjects)
      {
        // The radio buttons decide the type, and ClearMonthYears empties the stored months and
        // years before they are refilled.
        pc.Type = rbAll.Checked ? PrefContract.PrefType.All : rbNearest.Checked ? PrefContract.PrefType.Nearest : PrefContract.PrefType.Custom;
        pc.ClearMonthYears();
        if (rbNearest.Checked)
          pc.NearestNumber = Math.Max(1, (int)nNearest.Value);
        if (rbCustom.Checked)
        {
          // Seeds for the minima: 12 is the highest month and 999 is above any contract year. If
          // no box matches, the earliest year and smallest month among the available contracts are
          // stored. For contracts month 6 year 26 and month 3 year 25, that is year 25 and month
          // 3. With no available contracts, Custom is saved with empty lists.
          int mn = 999;
          int mm = 12;
          foreach (Contract contract in pc.AvailableContracts.Values)
          {
            mm = Math.Min(mm, contract.Month);
            mn = Math.Min(mn, contract.Year);
            if (GetCheckboxChecked(pnlMonths, contract.Month))
              pc.AddMonth(contract.Month);
            // Same year-to-tag mapping as in SetEditors. A year with no box reads as unchecked.
            if (GetCheckboxChecked(pnlYears, contract.Year - DateTime.Today.Year % 100))
              pc.AddYear(contract.Year);
          }
          if (pc.Months.Count == 0 || pc.Years.Count == 0)
          {

            if (pc.AvailableContracts.Count > 0)
            {
              if (pc.Years.Count == 0)
                pc.AddYear(mn);
              if (pc.Months.Count == 0)
                pc.AddMonth(mm);
            }
          }
        }
        // Lets the list redraw this row with its new values.
        lvSelected.List.Changed(pc);
      }
      // Passing false keeps the radio choice the user just applied while the checkboxes are
      // rebuilt from the stored months and years, once every selected row has read them.
      SetEditors(false);
    }

    /// <summary>
    /// Writes the current quantity to every selected row; type and months are left unchanged.
    /// </summary>
    private void btnSet1_Click(object sender, System.EventArgs e)
    {
      foreach (PrefContract pc in lvSelected.SelectedObjects)
      {
        pc.DefQuantity = cbQuantity.Value;
        lvSelected.List.Changed(pc);
      }
    }

    private void miSelectAll_Click(object sender, System.EventArgs e)
    {
      // Selects every row by index, up to VirtualListSize.
      for (int i = 0; i < lvSelected.VirtualListSize; i++)
      {
        ListViewItem item = lvSelected.Items[i];
        item.Selected = true;
      }

    }

    /// <summary>
    /// Shared by all three radio buttons; false keeps the choice just clicked and re-enables the
    /// matching editors.
    /// </summary>
    private void rbCustom_Click(object sender, System.EventArgs e)
    {
      SetEditors(false);
    }

    /// <summary>
    /// Range selections in the virtual list are reported here, so the buttons are updated; the
    /// editors are not reloaded.
    /// </summary>
    private void lvSelected_VirtualItemsSelectionRangeChanged(object sender, System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventArgs e)
    {
      SetEnabled();
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
      // base.OnLoad raises Load, so CommodityPreferencesDialog_Load has built the tree before the
      // saved column states are applied.
      base.OnLoad(e);

      // Saved column states replace the defaults only when some were stored.
      if (Config.ColumnStates.Count > 0)
      {
        lvSelected.ColumnStates.Clear();
        lvSelected.ColumnStates.AddRange(Config.ColumnStates);
      }

      lvSelected.ResetView();
    }

    protected override void OnClosed(EventArgs e)
    {
      // Column states are saved on every close, whether the result was OK or Cancel.
      Config.ColumnStates.Clear();
      Config.ColumnStates.AddRange(lvSelected.ColumnStates);
      base.OnClosed(e);
    }

    /// <summary>
    /// Declared with new, so it hides the base method; only calls made through this type open the
    /// lookup afterwards.
    /// </summary>
    public new DialogResult ShowDialog()
    {
      DialogResult result = base.ShowDialog();

      // m_Test is set by the Contract Lookup action, which closes with OK, so the settings are
      // saved before the lookup opens. For a group the lookup starts from the first child's first
      // contract.
      if (m_Test)
      {
        Contract defContract = null;
        if (tvAll.SelectedNode != null)
        {
          BaseContract bc = null;
          if (tvAll.SelectedNode.Nodes.Count == 0)
            bc = (BaseContract)tvAll.SelectedNode.Tag;
          else
            bc = (BaseContract)tvAll.SelectedNode.Nodes[0].Tag;
          if (bc != null)
            defContract = bc.First;
        }

        // defContract stays null when no tree node was selected. NoFilter puts no restriction on
        // the contracts offered.
        ContractSelectorDialog.SelectContract(defContract, new NoFilter<Contract>());
      }

      return result;
    }

    private void actColumnSetup_Click(object sender, EventArgs e)
    {
      // The list view supplies its own column setup dialog through IColumnSetupSupport.
      bool b;
      ((IColumnSetupSupport)lvSelected).Execute("Commodity Preferences", false, out b);
    }

    private void CommodityPreferencesDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Any other result leaves the global list untouched, so the clone is discarded.
      if (DialogResult == DialogResult.OK)
      {
        if (PrefContracts.Count == 0)
        {
          // Declining keeps the dialog open. DialogResult is reset to None so the OK result does
          // not stick.
          if (!MessageDialog.Confirm(this, "You have no contracts selected. Do you want to reset to default settings?", "Confirmation", true))
          {
            DialogResult = DialogResult.None;
            e.Cancel = true;
            return;
          }
        }

        // The working copy is assigned first, then defaults are checked and contracts loaded on
        // the global list.
        Global.GlobalConfig.PrefContracts.Assign(PrefContracts);
        // When the user agreed to reset, an empty list was assigned and CheckDefault runs on it.
        Global.GlobalConfig.PrefContracts.CheckDefault();
        Global.GlobalConfig.PrefContracts.LoadContracts();
      }
    }

    #region Filters event handler

    private void actFilterCheck_Click(object sender, EventArgs e)
    {
      // Shared by the Futures, Options and Strategies actions; sender tells which one was clicked.
      Action action = sender as Action;
      if (action == null)
        return;

      // The check state is flipped by hand, and all three flags are written back to the config
      // before the tree is rebuilt.
      action.Checked = !action.Checked;

      Config.Futures = actFutures.Checked;
      Config.Options = actOptions.Checked;
      Config.Compounds = actCompounds.Checked;

      RefreshAll();
    }

    private void actExchange_CaseClick(Action sender, object Case)
    {
      // "All" is stored like any exchange name.
      Config.Exchange = (string)Case;
      RefreshAll();
    }

    private void actType_CaseClick(Action sender, object Case)
    {
      // The stored value is -1, 0 or 1, which Load turns back into a case index by adding 1.
      Config.ContractType = ((TypeItem)Case).value;
      RefreshAll();
    }

    #endregion

    private void tvAll_KeyPress(object sender, KeyPressEventArgs e)
    {

    }


    /// <summary>
    /// Builds the new search text from the key, for example "co" plus 'r' gives "cor", and searches
    /// from the current node, which may itself match.
    /// </summary>
    void DoSearch(char key)
    {
      bool current = true;
      string text = SearchText;

      // Enter skips the current node and looks for the next match. Other control characters, such
      // as the '\n' sent by a click on the label, search again from the current node without
      // changing the text.
      if (key == '\r')
        current = false;
      else if (key == '\b')
      {
        if (text.Length > 0)
          text = text.Substring(0, text.Length - 1);
      }
      else if (!char.IsControl(key))
        text += key;

      // A failed search beeps and keeps the previous text.
      if (FindNext(text, current))
        SearchText = text;
      else
        Tools.MessageBeep(Tools.MessageBeepType.Error);

      // The timer clears the search text once 3 seconds pass without a keystroke.
      m_LastSearch = DateTime.UtcNow;
    }

    /// <summary>
    /// The label text doubles as the storage for the search string.
    /// </summary>
    string SearchText
    {
      get { return lbSearch.Text; }
      set
      {
        lbSearch.Text = value;
        // The label shows only while there is search text.
        lbSearch.Visible = lbSearch.Text.Length > 0;
      }
    }


    /// <summary>
    /// Search data and select corresponding node, trying to get data that starts from then  
    /// </summary>
    /// <param name="text"></param>
    /// <param name="current"></param>
    bool FindNext(string text, bool current)
    {
      // Prefix matches are tried before substring matches, both ignoring case.
      bool result = FindNext(item => item.StartsWith(text, StringComparison.InvariantCultureIgnoreCase), current);

      if (!result)
        result = FindNext(item => item.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0, current);

      return result;
    }

    /// <summary>
    /// A depth-first walk over the two-level tree, including collapsed groups. It wraps to the
    /// first group after the last node and stops on returning to the start node. With no selection
    /// it starts at the first group and tests it.
    /// </summary>
    bool FindNext(Predicate<string> predicate, bool current)
    {
      if (tvAll.Nodes.Count == 0)
        return false;

      // The search starts at the selected node. With none, it starts at the first group, and
      // current is forced to true so that group is tested.
      TreeNode node = tvAll.SelectedNode;
      if (node == null)
      {
        node = tvAll.Nodes[0];
        current = true;
      }

      TreeNode stopnode = node;
      bool found = false;

      while (!found)
      {
        // With current false the start node is skipped once; every later node is tested.
        if (current)
          found = predicate(node.Text);

        current = true;
        if (found)
          break;

        // Order of the walk: a node's first child, then its next sibling, then its parent's next
        // sibling.
        if (node.Nodes.Count > 0)
          node = node.Nodes[0];
        else if (node.NextNode != null)
          node = node.NextNode;
        else if (node.Parent != null)
          node = node.Parent.NextNode;
        else
          node = null;

        // Past the last node the walk wraps to the first group.
        if (node == null)
          node = tvAll.Nodes[0];
        // Returning to the start node ends the search without a match.
        if (node == stopnode)
          break;
      }
      if (found)
      {
        tvAll.SelectedNode = node;
        node.EnsureVisible();
      }
      return found;
    }


    private void actGroupBy_CaseClick(Action sender, object Case)
    {
      // GroupBy is stored and the tree is rebuilt with the new group names.
      Config.GroupBy = (GroupByType)Case;
      RefreshAll();
    }

    private void tvAll_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
    }

    private void tvAll_KeyDown(object sender, KeyEventArgs e)
    {
    }

    private void actOrderBy_CaseClick(Action sender, object Case)
    {
      // Reads the action's SelectedCase rather than the Case argument.
      Config.OrderBy = (OrderByType)actOrderBy.SelectedCase;
      RefreshAll();
    }

    private void lbSearch_Click(object sender, EventArgs e)
    {
      // '\n' is a control character, so the text stays the same and the search runs again from the
      // current node.
      DoSearch('\n');
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      // Runs on every tick; the text is cleared once more than 3 seconds have passed since the
      // last search key.
      if (DateTime.UtcNow - m_LastSearch > TimeSpan.FromSeconds(3))
        SearchText = string.Empty;
    }

    private void lvSelected_Click(object sender, EventArgs e)
    {
      // Clicking a row selects the matching tree node, which in turn reselects the list rows
      // through tvAll_AfterSelect.
      PrefContract pc = lvSelected.SelectedObject;
      if (pc != null)
      {
        // FindNode returns null when the contract is filtered out of the tree, which clears the
        // tree selection.
        tvAll.SelectedNode = FindNode(pc.BaseContract);
      }
    }

    private void actTest_Click(object sender, EventArgs e)
    {
      // The flag is set before closing, so FormClosing sees OK and saves the changes, and
      // ShowDialog then opens the lookup.
      m_Test = true;
      DialogResult = DialogResult.OK;
      Close();
    }

    private void CommodityPreferencesDialog_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Back) 
      {
        // Backspace is handled here and its KeyPress is suppressed, so '\b' reaches DoSearch only
        // once. KeyPreview lets the form see keys before the focused control.
        DoSearch((char)e.KeyCode);
        e.Handled = true;
        e.SuppressKeyPress = true;
      }
    }

    private void CommodityPreferencesDialog_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Printable characters and Enter go to the search; marking the key handled keeps the focused
      // control from also taking the character.
      if ((!char.IsControl(e.KeyChar)) || (e.KeyChar == '\r'))
      {
        char c = e.KeyChar;
        DoSearch(c);
        e.Handled = true;
      }
    }

    private void checkBox16_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void checkBox15_CheckedChanged(object sender, EventArgs e)
    {

    }
  }


}
