/*
 * Shows the selected account's positions as a list and offers exit, exit-all, limit exit, roll,
 * price-format, task and symbol actions on them. OnShow loads the current account and subscribes
 * to position, account-selection and allocation-block events, and OnHide removes the same
 * handlers, so each reload path runs only while the panel is shown. Each time the action list's
 * Update event fires, its handler recomputes which actions are enabled from the selection and the
 * connection state. The exit and roll actions share GetExitPositions, which picks one non-flat row
 * per contract.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.UI.Layout;
using System.Drawing;
using TORLAFEN.UI.Actions;
using BRIRETO.Filtering.Fields;
using Action=TORLAFEN.UI.Actions.Action;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.Strategy;



namespace TORLAFEN.API.UI.Panels.Positions
{
	[BusinessPanel("Positions", SuperCategory = "Positions", ReleaseAutoShow = true)]
	public class PositionsPanel: QuickViewAvgPositionListPanel, IDropDragDdeLinkView
	{
		/// <summary>
		/// Marked for XML serialization; the value is read from and written to the list, so the
		/// panel keeps no copy of its own.
		/// </summary>
		[XmlSerializable]
		public ExternalFilterMode AccountFilterMode
		{
			get { return ListView.List.AccountFilterMode; }
			set { ListView.List.AccountFilterMode = value; }
		}

		/// <summary>
		/// Set when the panel loses focus, and cleared by the next click that re-selects the
		/// already-selected position.
		/// </summary>
		private bool _isLeaved;
		/// <summary>
		/// Cleared by the alert's "Do not show this again" option; nothing in this class sets it
		/// back to true.
		/// </summary>
		private bool _showAlert = true;

		#region Constructor and overrides

		public PositionsPanel()
		{
			InitializeComponent();

            // Needs symbolContext, which InitializeComponent creates, so it must run after that
            // call.
            this.AddSymbolContextActions();
		}

        private void AddSymbolContextActions()
        {
            // Passes a getter over the selected row's contract, which gives null when nothing is
            // selected.
            symbolContext.RegisterContext(() => { return this.Contract; });

            // Replaces whatever the group held with just the DOM and historical-quotes actions.
            groupOperations.Actions.Clear();
            groupOperations.Actions.AddRange(new[] 
            {
                symbolContext.actDOM,
                symbolContext.actHistQuotes
            });
        }

		protected internal override void OnShow()
		{
			base.OnShow();
			// Without a selected account nothing is loaded here; the account-selection handler
			// loads positions once an account is picked.
			if (Hub.Instance.SelectedAccount.Value != null)
			{
				ListView.List.LoadPositions(Hub.Instance.SelectedAccount.Value);
			}
			// Every handler added here is removed in OnHide, so a new subscription needs a
			// matching removal there.
			TORLAFENClient.Global.OnAvgPositionChanged += GlobalOnAvgPositionChanged;
			TORLAFENClient.Global.OnDetailedPositionChanged += GlobalOnDetailedPositionChanged;
			Hub.Instance.SelectedAccount.OnPropertyChanged += SelectedAccountPropertyChanged;
			
			Hub.Instance.AllocationBlocks.OnPropertyChanged += AllocationBlocks_OnPropertyChanged;
		}

		protected internal override void OnHide()
		{
			TORLAFENClient.Global.OnAvgPositionChanged -= GlobalOnAvgPositionChanged;
			TORLAFENClient.Global.OnDetailedPositionChanged -= GlobalOnDetailedPositionChanged;
			Hub.Instance.SelectedAccount.OnPropertyChanged -= SelectedAccountPropertyChanged;
			
			Hub.Instance.AllocationBlocks.OnPropertyChanged -= AllocationBlocks_OnPropertyChanged;
			
			base.OnHide();
		}


		void AllocationBlocks_OnPropertyChanged(AllocationBlockList value)
		{
			// Reloads only when an account is selected, and forgets collapsed states before
			// loading, as the account-selection handler does.
			if (Hub.SelectedAccount.Value != null)
			{
				ListView.ForgetCollapsedStates();
				ListView.List.LoadPositions(Hub.SelectedAccount.Value);
			}
		}

		void SelectedAccountPropertyChanged(IMultiAssetAccountOrBlock value)
		{
			ListView.ForgetCollapsedStates();
			ListView.List.LoadPositions(value);
		}

		void GlobalOnAvgPositionChanged(Account account, Position pos)
		{
			// Average-position updates pass false as the third argument; the detailed handler
			// below passes true.
			ListView.List.Changed(account, pos, false);
		}

		void GlobalOnDetailedPositionChanged(Account account, Position pos)
		{
			// A null position triggers a full reload instead of a single-row update.
			if (pos != null)
				ListView.List.Changed(account, pos, true);
			else
				ListView.List.Reload();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Null when no row is selected; it is read afresh on each access, so the actions always
		/// use the current selection.
		/// </summary>
		private Contract Contract
		{
			get
			{
				IPositionWrapper selected = ListView.SelectedObject;
				return selected == null ? null : selected.Contract;
			}
		}

		private static Hub Hub
		{
			get { return Hub.Instance; }
		}
		#endregion

		#region Get Positions

		/// <summary>
		/// Walks every list row, or only the selected ones when onlySelected is true, skips flat
		/// rows and keeps one row per contract. The first row for a contract is kept unless a later
		/// one belongs to an allocation block, which replaces it; for example, rows [account A long
		/// ES, block B long ES] yield the block B row.
		/// </summary>
		private List<IPositionWrapper> GetExitPositions(bool onlySelected)
		{
			var mapExitPositions = new Dictionary<Contract, IPositionWrapper>();

			for (int i = 0; i < ListView.List.Count; i++)
			{
				var wrapper = ListView.List[i];
				// IndexOf returns -1 for rows that are not selected.
				if (!onlySelected || ListView.SelectedIndices.IndexOf(i) > -1)
				{
					if (!APITools.IsFlat(wrapper))
					{
						if (!mapExitPositions.ContainsKey(wrapper.Contract))
						{
							mapExitPositions.Add(wrapper.Contract, wrapper);
						}
						else if (wrapper.Account.AllocationBlock != null)
						{
							mapExitPositions[wrapper.Contract] = wrapper;
						}
					}
				}
			}

			var positions = new List<IPositionWrapper>();
			positions.AddRange(mapExitPositions.Values);
			return positions;
		}

		#region UI events

		private void actExit_Click(object sender, EventArgs e)
		{
			ExitPositions(false);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			_isLeaved = true;
		}

		private void ListView_ItemClicked(IPositionWrapper item)
		{
			if (item == null) return;

			Hub.SelectedContract.Value = item.Contract;
			// Clicking the position that is already selected, after the panel has lost focus,
			// passes true and resets the flag; every other click passes false.
			if (_isLeaved && ReferenceEquals(Hub.SelectedPosition.Value, item))
			{
				Hub.SelectedPosition.Set(item, true);
				_isLeaved = false;
			}
			else
				Hub.SelectedPosition.Set(item, false);
		}

		private void actAvgPriceFormat_Click(object sender, EventArgs e)
		{
			if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.AvgCustomPriceFormat, ListView.SelectedObjects))
				ListView.RefreshList();
		}

		public override void HideUnaccessible()
		{
			base.HideUnaccessible();
			// Roll is visible only when the SingleOption bit is set in the entitled asset classes.
			actRoll.Visible = (AssetClassConditions.EntitledAssetClasses & AssetClass.SingleOption) != 0;
		}

		/// <summary>
		/// Collects the distinct asset classes of the positions. An empty list, or a mix such as
		/// one single option and one future option, gives a count other than one and returns false.
		/// </summary>
		private static bool RollingEnabled(List<IPositionWrapper> positions)
		{
			var assets = new Dictionary<AssetClass, object>();
			positions.ForEach(p => assets[AssetClassConditions.GetAssetClass(p.Contract)] = null);
			if (assets.Count != 1)
				return false;

			switch (Tools.FirstOrNull(assets.Keys))
			{
				case AssetClass.SingleOption:
					return true;
				case AssetClass.FutureOption:
					//из позиций по фьючерсным опционам разрешаем быстро закрывать только безОпционные позиции.
					return positions.Count == 1 && positions[0].Contract.BaseContract.ContractKind == ContractKind.Future;
			}
			return false;
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			IPositionWrapper selectedObject = ListView.SelectedObject;
			this.actAvgPriceFormat.Enabled = (selectedObject != null);

			// While the client is not fully connected, every exit and roll action is disabled.
			if (TORLAFENClient.Global.CompleteConnected)
			{
				var exits = GetExitPositions(true);
				this.actExit.Enabled = exits.Count > 0;
				// Roll needs at least one selected exitable row, and all those rows must share one
				// permitted asset class.
				actRoll.Enabled = actExit.Enabled && RollingEnabled(exits);
				this.actExitAll.Enabled = GetExitPositions(false).Count > 0;
				// Limit exit needs exactly one selected row, and that row must not be flat.
				this.actExitLmt.Enabled = ListView.SelectedIndices.Count < 2 && selectedObject != null && !APITools.IsFlat(selectedObject);
			}
			else
			{
				actRoll.Enabled = actExit.Enabled = actExitAll.Enabled = actExitLmt.Enabled = false;
			}
			this.actPosTask.Enabled = (selectedObject != null);
			this.actAddToQuotes.Enabled = this.Contract != null;
			
            // The &= keeps whatever enabled state these actions already have, and can only turn
            // them off: when no contract is selected, or, for historical quotes, when the contract
            // is an index.
            this.symbolContext.actDOM.Enabled &= this.Contract != null;
		    this.symbolContext.actHistQuotes.Enabled &= this.Contract != null && this.Contract.BaseContract.ContractKind != ContractKind.Index;
		}

		private void actExitAll_Click(object sender, EventArgs e)
		{
			ExitPositions(true);
		}

		private void ExitPositions(bool all)
		{
			// Exit all passes false, so every row is considered; Exit passes true, so only the
			// selection is used.
			var exits = GetExitPositions(!all);

			// Rows the hub refuses are left out of the batch and counted for the alert below.
			var foundOne = exits.FindAll(pos => Hub.CanExit(pos));
			ExecuteExitStrategy(foundOne);

			//если была фильтрация и были позиции, которые не подходят - покажем предупреждение.
			if (_showAlert && (foundOne.Count < exits.Count))
			{ //"Есть позиции, которые требуют ручного закрытия. Воспользуйтесь обычным окном ордера для закрытия позиций"
				// Runs after ExecuteExitStrategy returns, whether or not the user confirmed there.
				MessageDialog.AlertModeless(FindForm(), Resources.Localize("You have positions that require you to Exit manually them. Please use the standard order ticket to Exit them"), delegate
												{
													_showAlert = false;
												}, Resources.Localize("Do not show this again"));
			}
		}

		private void ExecuteExitStrategy(IEnumerable<IPositionWrapper> positions)
		{
			// One confirmation covers the whole batch; declining it exits none of the positions.
			if (!DOMPanel.ConfirmExitAtMktandCxl(FindForm(), true))
				return;

			foreach (IPositionWrapper pos in positions)
			{
				// A fresh strategy and context are created for each position.
				new BasicExitStrategyEx(true).Execute(new StrategyContext(), pos);
			}
		}

		#endregion
		#endregion

		#region IDropDragDdeLinkView Members

		void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
		{
			// Each row is keyed as account spec, underscore, symbol; for example, spec ACC1 and
			// symbol ES give ACC1_ES. GetContracts supplies the row's single contract.
			support.Register<IPositionWrapper, Contract, MixedPositionList>(ListView, pos => pos.Account.Spec + "_" + pos.Contract.Symbol, "acct", GetContracts, "Account", "Symbol");
		}

		private static IEnumerable<Contract> GetContracts(IPositionWrapper p)
		{
			yield return p.Contract;
		}

		#endregion

		#region Roll

		/// <summary>
		/// Takes the same selected, non-flat, one-per-contract rows as Exit and narrows them to
		/// single options and future options.
		/// </summary>
		public List<IPositionWrapper> GetRollPositions()
		{
			return GetExitPositions(true).FindAll(
				pos =>
					{
						AssetClass ac = AssetClassConditions.GetAssetClass(pos);
						return ac == AssetClass.SingleOption || ac == AssetClass.FutureOption;
					});
		}

		#endregion

		private void actAddToQuotes_Click(object sender, EventArgs e)
		{
			if (this.Contract != null)
				QuoteListPanels.AddQuote(null, this.Contract);
		}

		#region Controls

		#region Other actions

		private void actRoll_Click(object sender, EventArgs e)
		{
			Hub.Roll(GetRollPositions());
		}

		private void actPosTask_Click(object sender, EventArgs e)
		{
			// Reads SelectedObject directly; actionList_Update keeps this action disabled while
			// nothing is selected.
			TaskManager.ShowManager(ListView.SelectedObject.Account.Account,
			                        ListView.SelectedObject.Contract,
			                        1);
		}

		private void actExpandAll_Click(object sender, EventArgs e)
		{
			// The argument false expands every node, and true collapses them.
			ListView.CollapseOrExpandAll(false);
		}

		private void actCollapseAll_Click(object sender, EventArgs e)
		{
			ListView.CollapseOrExpandAll(true);
		}

		#endregion

		#region Windows Form Designer generated code

		private void actExitLmt_Click(object sender, EventArgs e)
		{
			if (ListView.SelectedObject != null)
				OrderEntry.PopulateExitOrder(ListView.SelectedObject, true);
		}

		#endregion


        #endregion

        #region Fields

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
	 
    	/// <summary>
    	/// The designer adds it to the action list; AddSymbolContextActions then fills it with the
    	/// symbol actions.
    	/// </summary>
    	private TORLAFEN.UI.Actions.ActionGroup groupOperations;
        private TORLAFEN.UI.Actions.ActionGroup actGroup;
        private TORLAFEN.UI.Actions.Action actExit;
        private TORLAFEN.UI.Actions.Action actAvgPriceFormat;
        private TORLAFEN.UI.Actions.Action actExitAll;
        private TORLAFEN.UI.Actions.Action actRoll;
        private Action actPosTask;
        private Action actExpandAll;
        private Action actCollapseAll;
        private Action actExitLmt;
        private TORLAFEN.UI.Actions.Action actAddToQuotes;
        private SymbolContext symbolContext;

		#endregion

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on a Dispose() call, not during finalization.
			if (disposing && (components != null))
				components.Dispose();
			
			base.Dispose(disposing);
		}
		#endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PositionsPanel));
            this.actGroup = new TORLAFEN.UI.Actions.ActionGroup();
            this.actExit = new TORLAFEN.UI.Actions.Action();
            this.actExitAll = new TORLAFEN.UI.Actions.Action();
            this.actAvgPriceFormat = new TORLAFEN.UI.Actions.Action();
            this.actRoll = new TORLAFEN.UI.Actions.Action();
            this.actPosTask = new TORLAFEN.UI.Actions.Action();
            this.actExpandAll = new TORLAFEN.UI.Actions.Action();
            this.actCollapseAll = new TORLAFEN.UI.Actions.Action();
            this.actExitLmt = new TORLAFEN.UI.Actions.Action();
            this.actAddToQuotes = new TORLAFEN.UI.Actions.Action();
            this.groupOperations = new TORLAFEN.UI.Actions.ActionGroup();
            this.symbolContext = new TORLAFEN.API.UI.SymbolContext(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.ItemClicked += new System.Action<TORLAFEN.API.IPositionWrapper>(this.ListView_ItemClicked);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actGroup);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actGroup
            // 
            this.actGroup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExit,
            this.actExitAll,
            this.actAvgPriceFormat,
            this.actRoll,
            this.actPosTask,
            this.actExpandAll,
            this.actCollapseAll,
            this.actExitLmt,
            this.actAddToQuotes});
            this.actGroup.Name = "actGroup";
            resources.ApplyResources(this.actGroup, "actGroup");
            // 
            // actExit
            // 
            this.actExit.Name = "actExit";
            this.actExit.Shortcut = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.actExit, "actExit");
            this.actExit.Click += new System.EventHandler(this.actExit_Click);
            // 
            // actExitAll
            // 
            this.actExitAll.Name = "actExitAll";
            resources.ApplyResources(this.actExitAll, "actExitAll");
            this.actExitAll.Click += new System.EventHandler(this.actExitAll_Click);
            // 
            // actAvgPriceFormat
            // 
            this.actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(this.actAvgPriceFormat, "actAvgPriceFormat");
            this.actAvgPriceFormat.Click += new System.EventHandler(this.actAvgPriceFormat_Click);
            // 
            // actRoll
            // 
            this.actRoll.Name = "actRoll";
            resources.ApplyResources(this.actRoll, "actRoll");
            this.actRoll.Click += new System.EventHandler(this.actRoll_Click);
            // 
            // actPosTask
            // 
            this.actPosTask.Name = "actPosTask";
            resources.ApplyResources(this.actPosTask, "actPosTask");
            this.actPosTask.Click += new System.EventHandler(this.actPosTask_Click);
            // 
            // actExpandAll
            // 
            this.actExpandAll.IntroductionDate = new System.DateTime(2009, 9, 16, 12, 41, 49, 109);
            this.actExpandAll.Name = "actExpandAll";
            resources.ApplyResources(this.actExpandAll, "actExpandAll");
            this.actExpandAll.Click += new System.EventHandler(this.actExpandAll_Click);
            // 
            // actCollapseAll
            // 
            this.actCollapseAll.IntroductionDate = new System.DateTime(2009, 9, 16, 12, 41, 49, 984);
            this.actCollapseAll.Name = "actCollapseAll";
            resources.ApplyResources(this.actCollapseAll, "actCollapseAll");
            this.actCollapseAll.Click += new System.EventHandler(this.actCollapseAll_Click);
            // 
            // actExitLmt
            // 
            this.actExitLmt.IntroductionDate = new System.DateTime(2010, 4, 29, 20, 19, 1, 171);
            this.actExitLmt.Name = "actExitLmt";
            resources.ApplyResources(this.actExitLmt, "actExitLmt");
            this.actExitLmt.Click += new System.EventHandler(this.actExitLmt_Click);
            // 
            // actAddToQuotes
            // 
            this.actAddToQuotes.IntroductionDate = new System.DateTime(2012, 5, 4, 10, 45, 3, 680);
            this.actAddToQuotes.Name = "actAddToQuotes";
            resources.ApplyResources(this.actAddToQuotes, "actAddToQuotes");
            this.actAddToQuotes.Click += new System.EventHandler(this.actAddToQuotes_Click);
            // 
            // groupOperations
            // 
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // PositionsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(150, 70);
            this.Name = "PositionsPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
	}
}
