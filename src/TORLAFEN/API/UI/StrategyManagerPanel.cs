/*
 * Shows server strategies in a list with a Strategy action group holding Stop and Show Orders. The
 * action list's Update handler enables each action from the connection state and the current
 * selection. The Click handlers then either stop every selected strategy through the global
 * strategy manager or open an order list panel for one strategy. InitializeComponent wires all
 * these handlers, so the constructor must run it first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using Action = TORLAFEN.UI.Actions.Action;
using TORLAFEN.API.Strategies;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Lists server-side strategies and lets the user stop them or view their orders.
	/// </summary>
	[BusinessPanel("Strategy Manager"), StrategyManagerPanel]
	public class StrategyManagerPanel : qvStrategyManagerPanel
	{
		private IContainer components;
		private ActionGroup grpStrategy;
		private Action actStop;
		private Action actShowOrders;

		public StrategyManagerPanel()
		{
			InitializeComponent();
		}

		void actShowOrders_Click(object sender, EventArgs e)
		{
			// Uses the single SelectedObject. The action is enabled only while that is not null.
			StrategyOrderListPanel panel = new StrategyOrderListPanel(ListView.SelectedObject);

			ViewManager.Manager.Activate(panel);
		}

		void actStop_Click(object sender, EventArgs e)
		{
			// Sends one stop request per selected strategy.
			foreach (ServerStrategy strategy in ListView.SelectedObjects)
			{
				TORLAFENClient.Global.ServerStrategyManager.StopStrategy(strategy);
			}
		}

		void actionList_Update(object sender, EventArgs e)
		{
			// Both actions need a completed connection. Stop takes any non-empty selection.
			actStop.Enabled = TORLAFENClient.Global.CompleteConnected && ListView.SelectedObjects.Count > 0;

			actShowOrders.Enabled = TORLAFENClient.Global.CompleteConnected && ListView.SelectedObject != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates both actions, puts them in grpStrategy and attaches the Click and Update
		/// handlers, with actionList held between BeginInit and EndInit while its groups change.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpStrategy = new ActionGroup();
			this.actStop = new Action();
			this.actShowOrders = new Action();
			((ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// ListView
			// 
			this.ListView.Size = new Size(176, 95);
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.grpStrategy);
			this.actionList.Update += new EventHandler(this.actionList_Update);
			// 
			// grpStrategy
			// 
			this.grpStrategy.Actions.AddRange(new Action[] {
				this.actStop,
				this.actShowOrders});
			this.grpStrategy.Name = "grpStrategy";
			this.grpStrategy.Text = "Strategy";
			// 
			// actStop
			// 
			this.actStop.IntroductionDate = new DateTime(2013, 2, 26, 10, 28, 20, 863);
			this.actStop.Name = "actStop";
			this.actStop.Text = "Stop";
			this.actStop.Click += new EventHandler(this.actStop_Click);
			// 
			// actShowOrders
			// 
			this.actShowOrders.IntroductionDate = new DateTime(2013, 2, 26, 10, 28, 21, 695);
			this.actShowOrders.Name = "actShowOrders";
			this.actShowOrders.Text = "Show Orders";
			this.actShowOrders.Click += new EventHandler(this.actShowOrders_Click);
			// 
			// StrategyManagerPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "StrategyManagerPanel";
			((ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
