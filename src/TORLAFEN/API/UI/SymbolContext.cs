/*
 * Provides a context menu of contract actions that work on whatever contract and quantity the host
 * registers through callbacks. Clicks hand that contract to the matching panel, chart or dialog,
 * or to order entry. actionList_Update recomputes each action's enabled and visible state from the
 * connection, the contract's asset policy and the updatable-contract filter. It also labels the
 * two side actions with the policy's first order sides. Side clicks go to PopulateOrder
 * subscribers when there are any, otherwise to OrderEntry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN;
using TORLAFEN.Data;
using TORLAFEN.API;
using TORLAFEN.UI.Actions;
using TORLAFEN.API.UI.Panels;

namespace TORLAFEN.API.UI
{
#region Symbol Context

public partial class SymbolContext : Component
{
	public SymbolContext() { InitializeComponent(); }
	public SymbolContext(IContainer container) { container.Add(this); InitializeComponent(); }
	public ContextMenuStrip ContextMenuStrip { get { return contextMenuStrip; } }
	public ActionList ActionList { get { return actionList; } }
	public event PopulateOrderEventHandler PopulateOrder;

	public Contract Contract { get { return _getContractCallback(); } }
	/// <summary>
	/// Until RegisterContext replaces them, the callbacks report no contract and a quantity of -1;
	/// Contract and Qty call them on every read.
	/// </summary>
	private ContractContextCallback _getContractCallback = () => null;
	public int Qty { get { return _getQuantityCallback(); } }
	private QuantityContextCallback _getQuantityCallback = () => -1;
	public void RegisterContext(ContractContextCallback getContractCallback) { _getContractCallback = getContractCallback; }
	public void RegisterContext(QuantityContextCallback getDomOptionsCallback) { _getQuantityCallback = getDomOptionsCallback; }

	private void actOptionChain_Click(object sender, EventArgs e) { OptionsChainPanel.CreatePopup(Contract); }
	private void actDOM_Click(object sender, EventArgs e) { DOMPanel.CreatePopup(Contract, Qty); }
	private void actChart_Click(object sender, EventArgs e) { ChartStub.CreateChart(Contract); }
	private void actHistQuotes_Click(object sender, EventArgs e) { HistoricalQuotesDialog.Execute(Contract); }

	private static string[] _BaseContracts = { "EUR/USD", "EUR/USD FWD" };

	private void actionList_Update(object sender, EventArgs e)
	{
		// Also guards against a callback set to null through RegisterContext.
		bool contractNotNull = _getContractCallback != null && _getContractCallback() != null;
		bool connected = TORLAFENClient.Global.CompleteConnected;
		bool hist = connected;
		foreach (string symbol in _BaseContracts) hist = hist && TORLAFENClient.Global.BaseContracts.FindBySymbol(symbol) != null;

		// Every action starts enabled only when a contract is present; the code below narrows this
		// per action.
		foreach (TORLAFEN.UI.Actions.Action action in actionList.Actions) action.Enabled = contractNotNull;

		actDealWidget.Visible = (AssetClassConditions.EntitledAssetClasses & AssetClass.FX) != 0;

		TORLAFEN.UI.Actions.Action[] actSide = { actSide1, actSide2 };
		string[] noContractActSideText = { "Buy", "Sell", "Buy Cover", "Sell Close" };
		// Without a contract, both side actions show plain Buy and Sell labels, stay visible and
		// remain disabled from the loop above.
		if (!contractNotNull)
		{
			for (int i = 0; i < actSide.Length; i++) actSide[i].Text = noContractActSideText[i];
			actSide1.Visible = actSide2.Visible = true;
			return;
		}

		AssetClassConditions.IAssetPolicy policy = AssetClassConditions.GetPolicy(Contract);

		actDealWidget.Enabled = connected && Contract.IsForex;
		actDOM.Enabled = connected && policy.DOM;
		// Chart and tick stream need a contract that ContractUpdatableFilter accepts.
		bool isUpdatable = Singleton<ContractUpdatableFilter>.Instance.Test(Contract);
		actChart.Enabled = connected && ChartStub.ChartsEnabled && isUpdatable;
		actOptionChain.Enabled = connected && Contract.HasOptions;
		actHistQuotes.Enabled = connected;
		actTickStream.Enabled = (connected && isUpdatable);
		TORLAFEN.UI.View.Formatter<OrderSide> formatter = AssetClassConditions.GetPolicy(Contract).OrderSideFormatter;

		int sideIndex = 0;
		// The first sides of the policy, as many as there are side actions (an equity policy has
		// four: buy, sell, sell short, buy to cover).
		foreach (OrderSide side in System.Linq.Enumerable.Take(policy.OrderSides, actSide.Length))
		{
			// The Tag holds the OrderSide that actSide_Click reads back.
			actSide[sideIndex].Tag = side;
			actSide[sideIndex].Text = String.Format("{0} {1}", formatter.Format(side), Contract.Symbol);
			actSide[sideIndex].Visible = true;
			sideIndex++;
		}
		// Side actions the policy has no side for lose their Tag and are hidden and disabled, e.g.
		// a policy with one side leaves actSide2 hidden.
		for (; sideIndex < actSide.Length; sideIndex++)
		{
			actSide[sideIndex].Tag = null;
			actSide[sideIndex].Text = noContractActSideText[sideIndex];
			actSide[sideIndex].Visible = actSide[sideIndex].Enabled = false;
		}	
	}

	private void actSide_Click(object sender, EventArgs e)
	{
		TORLAFEN.UI.Actions.Action action = sender as TORLAFEN.UI.Actions.Action;
		// Clicks on hidden actions or on ones without a side do nothing.
		if (action == null || !action.Visible || action.Tag == null) return;
		if (PopulateOrder != null) { PopulateOrder(Contract, (OrderSide)action.Tag, Qty); return; }
		OrderEntry.PopulateOrder(Contract, (OrderSide)action.Tag, Qty);
	}

	private void actTickStream_Click(object sender, EventArgs e) { TickStreamPanel.Execute(Contract); }
	private void actDealWidget_Click(object sender, EventArgs e) { DealWidgetPanel.Execute(Contract); }
}

#endregion

}
