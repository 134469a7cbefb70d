/*
 * Shows orders that belong to one server strategy, or to every strategy of a given type, on top of
 * the inherited order list. The constructors store either the strategy or the type. The
 * GetOrderFilter override returns a StrategyOrderFilter, built once, whose predicate is
 * CheckOrder. A "Stop Strategy" action asks the strategy manager to stop the strategy of each
 * selected order. That action is enabled only while the client is fully connected and at least one
 * order is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.Strategies;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
    [BusinessPanel("Strategy Orders", MultipleMode = MultipleMode.AlwaysMultiple)]
    public class StrategyOrderListPanel : OrderListPanel
    {
        private StrategyOrderFilter Filter;

        private readonly ServerStrategy Strategy;
        private readonly string Type;

        private System.ComponentModel.IContainer components;
        private ActionGroup grpStrategy;
        private TORLAFEN.UI.Actions.Action actStopStrategy;

        /// <summary>
        /// Leaves Strategy null, so CheckOrder matches orders by strategy type only.
        /// </summary>
        public StrategyOrderListPanel(string strategyType)
            : this((ServerStrategy)null, strategyType)
        {
        }

        public StrategyOrderListPanel(ServerStrategy strategy)
            : this(strategy, null)
        {
        }

        public StrategyOrderListPanel(ServerStrategy strategy, string type)
            : base()
        {
            this.Strategy = strategy;
            this.Type = type;
            
            this.InitializeComponent();
            // Runs after InitializeComponent and puts the strategy column first, ahead of the
            // inherited columns.
            this.ListView.ColumnView.InsertColumns(0, new StandardOrderView.StrategyColumn());
        }

        public string StrategyHeader
        {
            // A strategy with ID 7 and type "X" gives "#7 X"; with no strategy the header is just
            // the type string, which may be null.
            get { return Strategy == null ? Type : string.Format("#{0} {1}", Strategy.ID, Strategy.Type); }
        }

        public override string TabHeader
        {
            get { return TORLAFEN.UI.Resources.Localize("Strategy orders") + ": " + this.StrategyHeader; }
            set
            {
                base.TabHeader = value;
            }
        }

        private bool CheckOrder(Order order)
        {
            // A set strategy takes precedence: matching goes by ID alone and Type is ignored. With
            // no strategy, a null or empty type matches nothing.
            if (Strategy != null)
                return Strategy.ID == order.ServerStrategy.ID;
            else if (!string.IsNullOrEmpty(Type) && Type == order.ServerStrategy.Type)
                return true;
            else
                return false;
        }

        protected override Filter<AbstractOrderListItem> GetOrderFilter()
        {
            // Built on the first call and reused afterwards; the lambda reads Strategy and Type
            // each time it runs.
            if (Filter == null)
                Filter = new StrategyOrderFilter(order => CheckOrder(order));
            return Filter;
        }

        private void actStopStrategy_Click(object sender, EventArgs e)
        {
            var strategies = this.ListView.SelectedObjects.Convert(order => order.ServerStrategy);
            foreach (var s in strategies)
                TORLAFENClient.Global.ServerStrategyManager.StopStrategy(s);
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Recomputed whenever the action list raises Update, which InitializeComponent wires
            // to this handler.
            this.actStopStrategy.Enabled = TORLAFENClient.Global.CompleteConnected && this.ListView.SelectedObjects.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StrategyOrderListPanel));
            this.grpStrategy = new ActionGroup();
            this.actStopStrategy = new TORLAFEN.UI.Actions.Action();
            ((System.ComponentModel.ISupportInitialize)this.actionList).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.grpStrategy);
            this.actionList.Update += new EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.Images.SetKeyName(0, "Find.png");
            // 
            // grpStrategy
            // 
            this.grpStrategy.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { this.actStopStrategy });
            this.grpStrategy.Name = "grpStrategy";
            this.grpStrategy.Text = "Strategy";
            // 
            // actStopStrategy
            // 
            this.actStopStrategy.IntroductionDate = new DateTime(2013, 2, 26, 9, 57, 34, 363);
            this.actStopStrategy.Name = "actStopStrategy";
            this.actStopStrategy.Text = "Stop Strategy";
            this.actStopStrategy.Click += new EventHandler(this.actStopStrategy_Click);
            // 
            // StrategyOrderListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "StrategyOrderListPanel";
            ((System.ComponentModel.ISupportInitialize)this.actionList).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Rejects null items and items with no strategy before the predicate runs, so the predicate is
    /// reached only for items whose ServerStrategy is set.
    /// </summary>
    internal class StrategyOrderFilter : Filter<AbstractOrderListItem>
    {
        private readonly Func<Order, bool> StrategyChecker;

        public StrategyOrderFilter(Func<Order, bool> strategyChecker)
            : base()
        {
            this.StrategyChecker = strategyChecker; 
        }

        public override bool Test(AbstractOrderListItem order)
        {
            if (order != null && order.ServerStrategy != null)
                return this.StrategyChecker.Invoke(order.Order);
            else
                return false;
        }
    }
}
