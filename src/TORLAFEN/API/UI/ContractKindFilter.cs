/*
 * Shows contract kinds as a checkbox tree and turns the checked leaf boxes into ContractKind
 * values. A global box sits over two group boxes and a Forex leaf. Each leaf box carries its kinds
 * in its Tag, and the constructor collects those leaves into _filters. Every user click and both
 * Set methods end in bt_Click, which rebuilds the group and global boxes from the leaves and
 * raises ContractKindSelectionChanged. GetSelectedContractKinds reads the leaves back by parsing
 * their tags, and OnLoad hides the equity branch outside the designer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
    public class ContractKindFilter : UserControl
    {
        /// <summary>
        /// Holds the eight tagged leaf boxes in the order InitializeComponent adds them to
        /// Controls, which is also the order in which GetSelectedContractKinds yields kinds.
        /// </summary>
        List<CheckBox> _filters = new List<CheckBox>();

        public ContractKindFilter()
        {
            // This must run before the loop below, because it creates the controls and assigns the
            // tags the loop tests.
            InitializeComponent();
            // Only tagged checkboxes are leaf filters. The "all" boxes have no Tag and stay out. A
            // Tag lists kind names separated by commas, e.g. "Future,Continuous" yields two kinds.
            foreach (Control c in Controls)
                if (c is CheckBox && c.Tag != null)
                    _filters.Add(c as CheckBox);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The designer still shows the equity controls.
            if (!DesignMode)
                DisableUnsupportedKinds();
        }

        /// <summary>
        /// Raised at the end of every bt_Click call, so once per user click and once per Set call,
        /// even when nothing changed.
        /// </summary>
        public event EventHandler ContractKindSelectionChanged;

        /// <summary>
        /// For example, passing only Forex checks btForexFilter alone, which leaves both groups and
        /// btAll unchecked.
        /// </summary>
        public void SetSelectedContractKinds(IEnumerable<TORLAFEN.Data.ContractKind> selectedValues)
        {
            // Null means every kind. The values are copied into a list because ApplyToFilters
            // enumerates them once per checkbox.
            selectedValues = new List<TORLAFEN.Data.ContractKind>(selectedValues ?? Enum<TORLAFEN.Data.ContractKind>.GetValues());
            ApplyToFilters(selectedValues, delegate(CheckBox chb, bool found) { chb.Checked = found; });
            // A null sender matches none of the "all" branches, so this only recomputes the group
            // and global boxes from the leaf boxes and raises the change event.
            bt_Click(null, null);
        }

        /// <summary>
        /// Disabling a box does not uncheck it. Only GetSelectedContractKinds(true) leaves out
        /// boxes that are checked but disabled.
        /// </summary>
        public void SetEnabledContractKinds(IEnumerable<TORLAFEN.Data.ContractKind> selectedValues)
        {
            // Boxes whose tags match none of the values are disabled. A null argument throws here,
            // unlike SetSelectedContractKinds.
            ApplyToFilters(selectedValues, delegate(CheckBox chb, bool found) { chb.Enabled = found; });
            bt_Click(null, null);
        }

        /// <summary>
        /// Hiding changes neither Checked nor Enabled, so the equity leaves keep their state and
        /// still count in GetSelectedContractKinds and in btAll.
        /// </summary>
        internal void DisableUnsupportedKinds()
        {
            // Hides the five equity checkboxes and six panels in one chained assignment.
            pnHorLine6.Visible = pnHorLine7.Visible = pnHorLine8.Visible = pnHorLine9.Visible = pnEquity.Visible = pnHorEquities.Visible =
                btEquityOptionsFilter.Visible = btEquityMutualFundsFilter.Visible = btEquityIndicesFilter.Visible = btAllEquitiesFilter.Visible =
                btEquityFilter.Visible = false;
            // This reads btEquityFilter.Visible after it was set to false, giving 99 and 132.
            pnRootLine.Height = btEquityFilter.Visible ? 119 : 99;
            Height = btEquityFilter.Visible ? 237 : 132;
        }

        /// <summary>
        /// With Futures and Forex checked and Futures disabled, passing true yields Forex and
        /// ForexForward, while passing false also yields Future and Continuous, provided their tags
        /// parse.
        /// </summary>
        public IEnumerable<TORLAFEN.Data.ContractKind> GetSelectedContractKinds(bool onlyEnabled)
        {
            // When no box is checked, the result is every enabled kind, so an empty selection
            // reads as "all available" and onlyEnabled has no effect.
            Predicate<CheckBox> checkboxPredicate = _filters.Find(delegate(CheckBox chb) { return chb.Checked; }) != null ?
                delegate(CheckBox chb) { return chb.Checked && (!onlyEnabled || chb.Enabled); } : delegate(CheckBox chb) { return chb.Enabled; };
            // Like the predicate choice above, this loop runs only when the caller enumerates the
            // result, so it reflects the checkbox states at that moment and not at the call.
            foreach (CheckBox chb in _filters)
                if (checkboxPredicate(chb))
                    foreach (string ctString in ((string)chb.Tag).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                        if (Enum<TORLAFEN.Data.ContractKind>.TryParse(ctString, true, out TORLAFEN.Data.ContractKind ctkind))
                            yield return ctkind;
        }

        /// <summary>
        /// Calls action once for every leaf box, with found true when any of the box's tag kinds is
        /// in selectedValues. Boxes that match nothing get false, so every leaf is overwritten.
        /// Passing {Continuous} gives btFuturesFilter true, which then also selects its Future tag.
        /// </summary>
        void ApplyToFilters(IEnumerable<TORLAFEN.Data.ContractKind> selectedValues, Action<CheckBox, bool> action)
        {
            foreach (CheckBox chb in _filters)
            {
                // Reset for each box. The break below stops at the first matching value.
                bool found = false;
                // Each tag is parsed as GetSelectedContractKinds parses it and compared by value,
                // so a kind matches whichever of its spellings it is given in.
                List<string> tags = new List<string>(chb.Tag.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                foreach (TORLAFEN.Data.ContractKind kind in selectedValues)
                    if (tags.Exists(tag => Enum<TORLAFEN.Data.ContractKind>.TryParse(tag, true, out TORLAFEN.Data.ContractKind tagKind) && tagKind == kind))
                    {
                        found = true;
                        break;
                    }
                action(chb, found);
            }
        }

        /// <summary>
        /// Wired to Click on every checkbox here and called with null senders by both Set methods.
        /// Setting Checked from code raises CheckedChanged rather than Click, so the assignments
        /// below do not re-enter this handler.
        /// </summary>
        private void bt_Click(object sender, EventArgs e)
        {
            // A clicked "all" box first pushes its state down. The code below then rebuilds every
            // group state from its members.
            if (sender == btAll)
            {
                // This includes disabled and hidden leaves, so ticking btAll checks them too.
                foreach (CheckBox chb in _filters)
                    chb.Checked = btAll.Checked;
                btAllFutures.Checked = btAllEquitiesFilter.Checked = btAll.Checked;
            }
            else if (sender == btAllFutures)
                btFuturesFilter.Checked = btOptionsFilter.Checked = btStrategiesFilter.Checked = btAllFutures.Checked;
            else if (sender == btAllEquitiesFilter)
                btEquityFilter.Checked = btEquityIndicesFilter.Checked = btEquityMutualFundsFilter.Checked = btEquityOptionsFilter.Checked = btAllEquitiesFilter.Checked;

            // A group is checked only when all its members are. Unchecking btOptionsFilter clears
            // btAllFutures here and then btAll below.
            btAllFutures.Checked = btFuturesFilter.Checked && btOptionsFilter.Checked && btStrategiesFilter.Checked;
            // Likewise, one disabled member disables its group box, and through it btAll.
            btAllFutures.Enabled = btFuturesFilter.Enabled && btOptionsFilter.Enabled && btStrategiesFilter.Enabled;
            btAllEquitiesFilter.Checked = btEquityFilter.Checked && btEquityOptionsFilter.Checked && btEquityIndicesFilter.Checked && btEquityMutualFundsFilter.Checked;
            btAllEquitiesFilter.Enabled = btEquityFilter.Enabled && btEquityOptionsFilter.Enabled && btEquityIndicesFilter.Enabled && btEquityMutualFundsFilter.Enabled;
            // This must come after the group boxes are recomputed, since it reads their new state.
            btAll.Checked = btAllFutures.Checked && btAllEquitiesFilter.Checked && btForexFilter.Checked;
            btAll.Enabled = btAllFutures.Enabled && btAllEquitiesFilter.Enabled && btForexFilter.Enabled;
            // This is raised on every call, including the programmatic ones from the Set methods.
            if (ContractKindSelectionChanged != null)
                ContractKindSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Within this class, this shadows System.Action.
        /// </summary>
        private delegate void Action<T1, T2>(T1 p1, T2 p2);

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the image list created with it, so disposing it releases that list.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContractKindFilter));
            this.btEquityMutualFundsFilter = new System.Windows.Forms.CheckBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btEquityIndicesFilter = new System.Windows.Forms.CheckBox();
            this.pnHorLine8 = new System.Windows.Forms.Panel();
            this.pnEquity = new System.Windows.Forms.Panel();
            this.btAllEquitiesFilter = new System.Windows.Forms.CheckBox();
            this.pnHorEquities = new System.Windows.Forms.Panel();
            this.btOptionsFilter = new System.Windows.Forms.CheckBox();
            this.pnHorLine3 = new System.Windows.Forms.Panel();
            this.btFuturesFilter = new System.Windows.Forms.CheckBox();
            this.pnVertLine1 = new System.Windows.Forms.Panel();
            this.btAllFutures = new System.Windows.Forms.CheckBox();
            this.btEquityOptionsFilter = new System.Windows.Forms.CheckBox();
            this.btEquityFilter = new System.Windows.Forms.CheckBox();
            this.pnHorLine7 = new System.Windows.Forms.Panel();
            this.pnRootLine = new System.Windows.Forms.Panel();
            this.btAll = new System.Windows.Forms.CheckBox();
            this.btForexFilter = new System.Windows.Forms.CheckBox();
            this.btStrategiesFilter = new System.Windows.Forms.CheckBox();
            this.pnHorLine6 = new System.Windows.Forms.Panel();
            this.pnHorLine5 = new System.Windows.Forms.Panel();
            this.pnHorLine1 = new System.Windows.Forms.Panel();
            this.pnHorLine2 = new System.Windows.Forms.Panel();
            this.pnHorLine4 = new System.Windows.Forms.Panel();
            this.pnHorLine9 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btEquityMutualFundsFilter
            // 
            this.btEquityMutualFundsFilter.BackColor = System.Drawing.Color.Transparent;
            this.btEquityMutualFundsFilter.Checked = true;
            this.btEquityMutualFundsFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btEquityMutualFundsFilter, "btEquityMutualFundsFilter");
            this.btEquityMutualFundsFilter.ImageList = this.imageList;
            this.btEquityMutualFundsFilter.Name = "btEquityMutualFundsFilter";
            this.btEquityMutualFundsFilter.Tag = "MutualFund";
            this.btEquityMutualFundsFilter.UseVisualStyleBackColor = false;
            this.btEquityMutualFundsFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream"));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "FolderIcon.png");
            // 
            // btEquityIndicesFilter
            // 
            this.btEquityIndicesFilter.BackColor = System.Drawing.Color.Transparent;
            this.btEquityIndicesFilter.Checked = true;
            this.btEquityIndicesFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btEquityIndicesFilter, "btEquityIndicesFilter");
            this.btEquityIndicesFilter.ImageList = this.imageList;
            this.btEquityIndicesFilter.Name = "btEquityIndicesFilter";
            this.btEquityIndicesFilter.Tag = "EquityIndex";
            this.btEquityIndicesFilter.UseVisualStyleBackColor = false;
            this.btEquityIndicesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine8
            // 
            this.pnHorLine8.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine8, "pnHorLine8");
            this.pnHorLine8.Name = "pnHorLine8";
            // 
            // pnEquity
            // 
            this.pnEquity.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnEquity, "pnEquity");
            this.pnEquity.Name = "pnEquity";
            // 
            // btAllEquitiesFilter
            // 
            this.btAllEquitiesFilter.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btAllEquitiesFilter.Checked = true;
            this.btAllEquitiesFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btAllEquitiesFilter, "btAllEquitiesFilter");
            this.btAllEquitiesFilter.ImageList = this.imageList;
            this.btAllEquitiesFilter.Name = "btAllEquitiesFilter";
            this.btAllEquitiesFilter.UseVisualStyleBackColor = true;
            this.btAllEquitiesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorEquities
            // 
            this.pnHorEquities.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorEquities, "pnHorEquities");
            this.pnHorEquities.Name = "pnHorEquities";
            // 
            // btOptionsFilter
            // 
            this.btOptionsFilter.Checked = true;
            this.btOptionsFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btOptionsFilter, "btOptionsFilter");
            this.btOptionsFilter.ImageList = this.imageList;
            this.btOptionsFilter.Name = "btOptionsFilter";
            this.btOptionsFilter.Tag = "Option";
            this.btOptionsFilter.UseVisualStyleBackColor = true;
            this.btOptionsFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine3
            // 
            this.pnHorLine3.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine3, "pnHorLine3");
            this.pnHorLine3.Name = "pnHorLine3";
            // 
            // btFuturesFilter
            // 
            this.btFuturesFilter.Checked = true;
            this.btFuturesFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btFuturesFilter, "btFuturesFilter");
            this.btFuturesFilter.ImageList = this.imageList;
            this.btFuturesFilter.Name = "btFuturesFilter";
            this.btFuturesFilter.Tag = "Future,Continuous";
            this.btFuturesFilter.UseVisualStyleBackColor = true;
            this.btFuturesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnVertLine1
            // 
            this.pnVertLine1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnVertLine1, "pnVertLine1");
            this.pnVertLine1.Name = "pnVertLine1";
            // 
            // btAllFutures
            // 
            this.btAllFutures.Checked = true;
            this.btAllFutures.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btAllFutures, "btAllFutures");
            this.btAllFutures.ImageList = this.imageList;
            this.btAllFutures.Name = "btAllFutures";
            this.btAllFutures.UseVisualStyleBackColor = true;
            this.btAllFutures.Click += new System.EventHandler(this.bt_Click);
            // 
            // btEquityOptionsFilter
            // 
            this.btEquityOptionsFilter.BackColor = System.Drawing.Color.Transparent;
            this.btEquityOptionsFilter.Checked = true;
            this.btEquityOptionsFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btEquityOptionsFilter, "btEquityOptionsFilter");
            this.btEquityOptionsFilter.ImageList = this.imageList;
            this.btEquityOptionsFilter.Name = "btEquityOptionsFilter";
            this.btEquityOptionsFilter.Tag = "EquityOption";
            this.btEquityOptionsFilter.UseVisualStyleBackColor = false;
            this.btEquityOptionsFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // btEquityFilter
            // 
            this.btEquityFilter.BackColor = System.Drawing.Color.Transparent;
            this.btEquityFilter.Checked = true;
            this.btEquityFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btEquityFilter, "btEquityFilter");
            this.btEquityFilter.ImageList = this.imageList;
            this.btEquityFilter.Name = "btEquityFilter";
            this.btEquityFilter.Tag = "Equity";
            this.btEquityFilter.UseVisualStyleBackColor = false;
            this.btEquityFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine7
            // 
            this.pnHorLine7.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine7, "pnHorLine7");
            this.pnHorLine7.Name = "pnHorLine7";
            // 
            // pnRootLine
            // 
            this.pnRootLine.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnRootLine, "pnRootLine");
            this.pnRootLine.Name = "pnRootLine";
            // 
            // btAll
            // 
            resources.ApplyResources(this.btAll, "btAll");
            this.btAll.Checked = true;
            this.btAll.CheckState = CheckState.Checked;
            this.btAll.ImageList = this.imageList;
            this.btAll.Name = "btAll";
            this.btAll.UseVisualStyleBackColor = true;
            this.btAll.Click += new System.EventHandler(this.bt_Click);
            // 
            // btForexFilter
            // 
            this.btForexFilter.Checked = true;
            this.btForexFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btForexFilter, "btForexFilter");
            this.btForexFilter.ImageList = this.imageList;
            this.btForexFilter.Name = "btForexFilter";
            this.btForexFilter.Tag = "Forex,ForexForward";
            this.btForexFilter.UseVisualStyleBackColor = true;
            this.btForexFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // btStrategiesFilter
            // 
            this.btStrategiesFilter.Checked = true;
            this.btStrategiesFilter.CheckState = CheckState.Checked;
            resources.ApplyResources(this.btStrategiesFilter, "btStrategiesFilter");
            this.btStrategiesFilter.ImageList = this.imageList;
            this.btStrategiesFilter.Name = "btStrategiesFilter";
            this.btStrategiesFilter.Tag = "GenericCompound,FutureCompound,OptionsCompound";
            this.btStrategiesFilter.UseVisualStyleBackColor = true;
            this.btStrategiesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine6
            // 
            this.pnHorLine6.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine6, "pnHorLine6");
            this.pnHorLine6.Name = "pnHorLine6";
            // 
            // pnHorLine5
            // 
            this.pnHorLine5.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine5, "pnHorLine5");
            this.pnHorLine5.Name = "pnHorLine5";
            // 
            // pnHorLine1
            // 
            this.pnHorLine1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine1, "pnHorLine1");
            this.pnHorLine1.Name = "pnHorLine1";
            // 
            // pnHorLine2
            // 
            this.pnHorLine2.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine2, "pnHorLine2");
            this.pnHorLine2.Name = "pnHorLine2";
            // 
            // pnHorLine4
            // 
            this.pnHorLine4.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine4, "pnHorLine4");
            this.pnHorLine4.Name = "pnHorLine4";
            // 
            // pnHorLine9
            // 
            this.pnHorLine9.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine9, "pnHorLine9");
            this.pnHorLine9.Name = "pnHorLine9";
            // 
            // ContractKindFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btEquityMutualFundsFilter);
            this.Controls.Add(this.pnHorLine9);
            this.Controls.Add(this.btEquityIndicesFilter);
            this.Controls.Add(this.pnHorLine8);
            this.Controls.Add(this.pnEquity);
            this.Controls.Add(this.btAllEquitiesFilter);
            this.Controls.Add(this.pnHorEquities);
            this.Controls.Add(this.btOptionsFilter);
            this.Controls.Add(this.pnHorLine3);
            this.Controls.Add(this.btFuturesFilter);
            this.Controls.Add(this.pnVertLine1);
            this.Controls.Add(this.btAllFutures);
            this.Controls.Add(this.btEquityOptionsFilter);
            this.Controls.Add(this.btEquityFilter);
            this.Controls.Add(this.pnHorLine7);
            this.Controls.Add(this.pnRootLine);
            this.Controls.Add(this.btAll);
            this.Controls.Add(this.btForexFilter);
            this.Controls.Add(this.btStrategiesFilter);
            this.Controls.Add(this.pnHorLine6);
            this.Controls.Add(this.pnHorLine5);
            this.Controls.Add(this.pnHorLine1);
            this.Controls.Add(this.pnHorLine2);
            this.Controls.Add(this.pnHorLine4);
            this.Name = "ContractKindFilter";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created and placed by InitializeComponent. The filter boxes carry their kinds in Tag,
        /// while the panels only have a gray background and no handlers.
        /// </summary>
        private System.Windows.Forms.CheckBox btEquityMutualFundsFilter;
        private System.Windows.Forms.CheckBox btEquityIndicesFilter;
        private System.Windows.Forms.Panel pnHorLine8;
        private System.Windows.Forms.Panel pnEquity;
        private System.Windows.Forms.CheckBox btAllEquitiesFilter;
        private System.Windows.Forms.Panel pnHorEquities;
        private System.Windows.Forms.CheckBox btOptionsFilter;
        private System.Windows.Forms.Panel pnHorLine3;
        private System.Windows.Forms.CheckBox btFuturesFilter;
        private System.Windows.Forms.Panel pnVertLine1;
        private System.Windows.Forms.CheckBox btAllFutures;
        private System.Windows.Forms.CheckBox btEquityOptionsFilter;
        private System.Windows.Forms.CheckBox btEquityFilter;
        private System.Windows.Forms.Panel pnHorLine7;
        private System.Windows.Forms.Panel pnRootLine;
        private System.Windows.Forms.CheckBox btAll;
        private System.Windows.Forms.CheckBox btForexFilter;
        private System.Windows.Forms.CheckBox btStrategiesFilter;
        private System.Windows.Forms.Panel pnHorLine6;
        private System.Windows.Forms.Panel pnHorLine5;
        private System.Windows.Forms.Panel pnHorLine1;
        private System.Windows.Forms.Panel pnHorLine2;
        private System.Windows.Forms.Panel pnHorLine4;
        private System.Windows.Forms.Panel pnHorLine9;
        /// <summary>
        /// Shared by all eleven checkboxes as their ImageList.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        #endregion
    }
}
