/*
 * Builds post-allocation instructions for a single order in a modal dialog. The upper list shows
 * the order's fills, and the lower check-box list holds instructions (account, contract, price,
 * qty). Checked instructions are tallied against fills by matching contract and exact price.
 * Loading merges the order's existing allocation items, shown checked, with unchecked candidate
 * rows taken from a template or from every eligible account. Add, Split, the APS toggle, Reset and
 * the Auto distributions all rebuild or edit that list, and each list change recomputes the
 * per-fill totals. Submit checks one block per leg contract before sending any, and the client's
 * global post-allocation event reports the outcome.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using TORLAFEN;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using System.Drawing;
using SplitContainer = System.Windows.Forms.SplitContainer;

#endregion

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
	public class AllocationInstructionsDialog : TORLAFEN.UI.DialogBase
	{	
		private IContainer components;
		private InstructionListView lvAllocations;
		private Button btAdd;
		private Button btRemove;
		private Button btCommit;
		private Button btClose;
		private Label lbClearing;
		private Label lbFills;
		private Label lbOrder;
		private GroupBox groupOrder;
		private GroupBox groupBox2;
		private ComboBox cbTemplate;
		private Label label3;
		private FillListView lvFills;
		private Button btDeleteTemplate;
		private Button btSaveTemplate;
		private Label lbAllocStatus;
		private Label lbOrderStatus;
		/// <summary>
		/// Returns the selected fill unless it is a summary row; otherwise returns the first
		/// non-summary fill in the list, or null when the list is empty or has only summary rows.
		/// </summary>
		private Fill CurrentFill
		{
			get
			{
				if( lvFills.SelectedObject != null && !( lvFills.SelectedObject is SummaryFill ) )
					return lvFills.SelectedObject;
				if( lvFills.List.Count > 0 )
					return lvFills.List.Find( ( Fill f ) => !( f is SummaryFill ) );
				return null;
			}
		}
		private Order _order;
		private Account MasterAccount
		{
			get
			{
				return _order.Account;
			}
		}
		/// <summary>
		/// Re-entry guard for UpdateFillsAllocations, which changes checks and refreshes both lists
		/// while it runs.
		/// </summary>
		private bool _updating;
		private Button btnReset;
		private CheckBox chbAPS;

		private bool IsAPS
		{
			get
			{
				return chbAPS.Checked;
			}
		}
		public AllocationInstructionsDialog( Order order )
		{
			InitializeComponent();
			_order = order;
			// The contract column appears only for compound orders; stored column states are
			// cleared and both views reset after this flag changes.
			this.lvFills.ColumnView.ShowContract = this.lvAllocations.ColumnView.ShowContract = order.Contract.IsCompound;
			lvFills.ColumnStates.Clear();
			lvAllocations.ColumnStates.Clear();
			lvFills.ResetView();
			lvAllocations.ResetView();
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			// Nothing is hooked to the global client at design time.
			if( DesignMode )
				return;
			// Unsubscribed in Dispose.
			TORLAFENClient.Global.OnPostAllocation += Global_OnPostAllocation;
			// The column view gets delegates rather than values, so it reads the current fill and
			// check state each time it draws.
			lvAllocations.ColumnView.CurrentFill = () => CurrentFill;
			lvAllocations.ColumnView.CurrentFills = () => Tools.Filter( lvFills.List, fill => !( fill is SummaryFill ) );
			lvAllocations.ColumnView.DefaultColumn.Style.Colorer = new QtyColorer(
				() => lvFills.List,
				IsChecked
			);
			lvAllocations.ColumnView.IsChecked = IsChecked;
			lvAllocations.List.ListChanged += lvAllocations_ListChanged;
			ReloadOrder();
			ReloadTemplates();
		}

		private bool IsChecked( Instruction instr )
		{
			return Tools.Contains( lvAllocations.CheckedObjects, instr );
		}

		/// <summary>
		/// Fills load before allocations because ReloadAllocations builds candidates from
		/// CurrentFill, which reads lvFills.
		/// </summary>
		private void ReloadOrder()
		{
			lbClearing.Text = "Clearing: " + _order.Account.CH;
			lbOrder.Text = "Order: "+_order;
			groupOrder.Text = "Order #" + _order.ID;
			lbOrderStatus.Text = "Order Status: " + _order.CurrentState;
			lbAllocStatus.Text = "Allocation Status: " + _order.PostAllocationInstructions.State;

			ReloadFills();
			ReloadAllocations();
		}
		private void ReloadFills()
		{
			lbFills.Text = "Fills:";
			lvFills.Load( _order, chbAPS.Checked );
		}
		private void lvFills_OnSelectedObjectsChanged( object sender, EventArgs e )
		{
		}

		private void lvAllocations_ListChanged( BaseExtList<Instruction> sender, ListEventAction<Instruction> args )
		{
			UpdateFillsAllocations();
			lvAllocations.RefreshList();
		}

		/// <summary>
		/// Recomputes every fill's Allocated from scratch: zero all fills, force read-only
		/// instructions checked, then add each checked instruction's Qty to the first fill with the
		/// same contract and price. Example: fills 10@100 and 5@101 with checked 4@100 and 3@100
		/// give 7 and 0; an instruction whose price matches no fill adds nothing.
		/// </summary>
		private void UpdateFillsAllocations()
		{
			if( _updating )
				return;
			_updating = true;

			try
			{
				foreach( var fill in lvFills.List )
					fill.Allocated = 0;
				foreach( Instruction instr in lvAllocations.List )
				{
					// Read-only instructions are already allocated and are re-checked on every
					// pass, so they cannot stay unchecked.
					if(instr.Status== InstructionStatus.ReadOnly && !Tools.Contains( lvAllocations.CheckedObjects, instr))
						lvAllocations.CheckObject( instr, true );
				}
				foreach( Instruction instr in lvAllocations.CheckedObjects )
				{
					// Prices are compared with exact equality, and only the first match in list
					// order receives the quantity.
					Fill f = lvFills.List.Find( ( Fill fill ) => fill.Contract == instr.Contract && fill.Price == instr.Price );
					if( f != null )
					{
						f.Allocated += instr.Qty;
					}
				}
                lvFills.RefreshList();
				lvAllocations.RefreshList();
			}
			finally
			{
				_updating = false;
			}
		}
		private void ReloadAllocations()
		{
			ReloadAllocations( GetPostAllocation( _order ) );
		}
		/// <summary>
		/// The given instructions are loaded checked, and template or default candidates for
		/// accounts not already present are added unchecked. The combined list is sorted before
		/// loading.
		/// </summary>
		private void ReloadAllocations( IEnumerable<Instruction> prealloc )
		{
			List<Instruction> preallocList = new List<Instruction>( prealloc );
			List<Instruction> fromTemplate = new List<Instruction>( GetFromTemplate( preallocList ) );
			List<Instruction> instructions = new List<Instruction>( preallocList.Concat( fromTemplate ) );
             instructions.Sort();

             // The old checked set is cleared before the list is replaced.
             lvAllocations.UncheckAll();
             lvAllocations.List.Load( instructions );
             foreach( Instruction instr in preallocList )
             {
                 lvAllocations.CheckObject( instr, true );
			}
             
			UpdateFillsAllocations();			
		}
		/// <summary>
		/// An account qualifies only if it has the same risk provider and clearing house ID as the
		/// order's account, has a clearing house, is not a Master, is not an ABMaster while APS is
		/// on, and has PostAllocationPermission None.
		/// </summary>
		private bool CanBeAllocated( Account account )
		{
			return account.RiskProviderId == MasterAccount.RiskProviderId
				&& account.CH != null && account.CH.ID == MasterAccount.CH.ID
				&& account.Type != AccountType.Master
				&& ( !IsAPS || account.Type != AccountType.ABMaster )
				&& account.PostAllocationPermission == PostAllocationPermission.None;
		} 
		 
		/// <summary>
		/// Candidates carry only an account and CurrentFill's contract, with no price or quantity;
		/// with no fill the result is empty. Accounts or external specs already present in except
		/// are skipped.
		/// </summary>
		private IEnumerable<Instruction> GetFromTemplate( IEnumerable<Instruction> except )
		{
			List<Instruction> result = new List<Instruction>();
			if( CurrentFill == null )
				return result;

			AllocationTemplate currentAT = cbTemplate.SelectedItem as AllocationTemplate;
			if( currentAT == null )
			{
				List<Account> accounts = new List<Account>( TORLAFENClient.Global.Accounts );
				// With no template, every eligible account is offered, ordered by Spec.
				accounts.Sort((Account x, Account y) => x.Spec.CompareTo(y.Spec) );
				foreach( Account account in Tools.Filter( accounts, CanBeAllocated ) )
				{
					if( !Tools.Any( except, instr => instr.Account == account ) )
						result.Add( new Instruction() { Account = account, Contract = CurrentFill.Contract } );
				}
			}
			else
			{
				foreach( AllocationTemplateItem item in currentAT.Items )
				{
					if( string.IsNullOrEmpty( item.Spec ) )
						continue;
					// A template item with CHID 0 and no FirmID names an internal account looked
					// up by Spec; CreateTemplateItem writes internal accounts this way.
					if( item.CHID == 0 && string.IsNullOrEmpty( item.FirmID ) )
					{
						Account account = TORLAFENClient.Global.Accounts[item.Spec];
						if( account != null &&
							 !Tools.Any( except, instr => instr.Account == account ) )
						{
							result.Add( new Instruction() { Account = account, Contract = CurrentFill.Contract } );
						}
					}
					else
					{
						ClearingHouse ch = TORLAFENClient.Global.ClearingHouses[item.CHID];
						// The clearing house may be null here when only a FirmID is given.
						if( ch != null || !string.IsNullOrEmpty( item.FirmID ) )
						{
							// External candidates are de-duplicated by Spec alone.
							if( !Tools.Any( except, instr => instr.ExternalAccount != null && instr.ExternalAccount.Spec == item.Spec ) )
							{
								result.Add( new Instruction() { ExternalAccount = new ExtAccount() { ClearingHouse = ch, FirmID = item.FirmID, Spec = item.Spec }, Contract = CurrentFill.Contract } );
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The event fires for any order, so it is filtered by ID. On OK the whole order is
		/// reloaded to show the accepted state; otherwise the result name is expanded into words
		/// for the alert.
		/// </summary>
		private void Global_OnPostAllocation( Order order, Contract contract, PostAllocationBlock allocationBlock, PostAllocationCheckResult result )
		{
			if( order.ID == _order.ID )
			{
				if( result == PostAllocationCheckResult.OK )
				{
					ReloadOrder();
					MessageDialog.AlertLocalized( FindForm(), "Post-allocation accepted successfully for {0}", contract.Symbol );
					return;
				}

				MessageDialog.AlertLocalized( FindForm(), "Post-allocation was not accepted for {0}: {1}",
					 contract.Symbol, result.ToString().ExpandCamelCasing() );
			}
		}

		/// <summary>
		/// Modal; disposal after closing removes the global event handler.
		/// </summary>
		internal static void Execute( Order order )
		{
			using( AllocationInstructionsDialog dlg = new AllocationInstructionsDialog( order ) )
				dlg.ShowDialog();
		}

		/// <summary>
		/// The new instruction takes the current fill's contract and price. Its quantity defaults
		/// to the fill quantity minus TotalLots of the block built from checked instructions, at
		/// least 1. Example: a fill of 10 with 7 lots gives 3; with 12 lots it gives 1.
		/// </summary>
		private void btAdd_Click( object sender, EventArgs e )
		{
			if( CurrentFill == null )
				return;
			
			PostAllocationBlock iPreAlloc = CreateAllocation( CurrentFill.Contract );
			Instruction newInstr = new Instruction() { Contract = CurrentFill.Contract, Price = CurrentFill.Price, Qty = Math.Max( 1, CurrentFill.Qty - iPreAlloc.TotalLots ) };

			// The selector's filter also hides accounts already in the list; the row is added only
			// when the selector returns true.
			if( AccountSelector.Execute( newInstr, _order.Account.PostAllocationPermission,
				account =>
					CanBeAllocated( account )
					&& lvAllocations.List.Find( x => x.Account == account ) == null,
					IsAPS ) )
			{
				lvAllocations.List.Add( newInstr );
			}
		}

		private void btRemove_Click( object sender, EventArgs e )
		{			
			// Iterates over a copy because rows are removed during the loop. It stops at the first
			// row already present in the order's allocation block, and rows before it stay
			// removed.
			foreach( Instruction instruction in new List<Instruction>( lvAllocations.SelectedObjects ) )
			{
				PostAllocationBlock alloc = _order.PostAllocationInstructions[instruction.Contract];
				if(alloc!=null)
				{
					if( ( instruction.ExternalAccount != null && Tools.Any( alloc.Items, i => instruction.ExternalAccount.EqualsTo( i.ExternalAccount ) ) ) ||
						( instruction.Account != null && Tools.Any( alloc.Items, i => i.Account == instruction.Account ) ) )
					{
						MessageDialog.AlertLocalized( FindForm(), "Cannot remove already allocated item" );
						return;
					}
				}
				lvAllocations.List.Remove( instruction );
			}
		}

		private List<AllocationTemplate> _templates;
		/// <summary>
		/// Loaded from storage on first use and cached for the dialog's lifetime.
		/// </summary>
		private List<AllocationTemplate> Templates
		{
			get
			{
				if( _templates == null )
					_templates = UIGlobal.Storage.Get<AllocationTemplates>().Items;
				return _templates;
			}
		}

		private void ReloadTemplates()
		{
			cbTemplate.Items.Clear();
			Templates.ForEach( t => cbTemplate.Items.Add( t ) );
		}

		/// <summary>
		/// Yields each leg contract of a compound contract, otherwise the contract itself.
		/// </summary>
		private IEnumerable<Contract> GetContracts( Contract contract )
		{
			if( contract.IsCompound )
			{
				foreach( Leg leg in contract.Legs )
					yield return leg.Contract;
			}
			else
				 yield return contract;

            yield break;
		}
		/// <summary>
		/// Turns the order's existing allocation items into instructions. Each item is matched to
		/// an active fill of the AB child order with the same account, with equal lots and a price
		/// within a hundredth of the tick size. Example: a tick of 0.25 gives a tolerance of
		/// 0.0025. If no fill matches, null is passed.
		/// </summary>
		private IEnumerable<Instruction> GetPostAllocation( Order parent )
		{			
			foreach( Contract c in GetContracts( parent.Contract ) )
			{
				double eps = c.TickSize / 100;

				PostAllocationBlock alloc = parent.PostAllocationInstructions[c];
				if(alloc!=null)
					foreach( PostAllocationBlockItem abItem in alloc.Items)
					{
						Order abChild = parent.ABChildren.FirstOrNull( ord => ord.Account == abItem.Account );
						TORLAFEN.API.Fill fill = abChild == null ? null : abChild.Fills.FirstOrNull( fl => fl.Active && fl.Price.EqualDouble( abItem.AllocationPrice, eps ) && fl.Quantity == abItem.Lots );
						yield return new Instruction( abItem, c, fill );
					}
			}
		}
		/// <summary>
		/// Every leg's block is checked before any is posted, so one failing leg stops the whole
		/// submission. Each block is rebuilt from the currently checked rows.
		/// </summary>
		private void btCommit_Click( object sender, EventArgs e )
		{
			if( !TORLAFENClient.Global.CompleteConnected )
			{
				MessageDialog.AlertLocalized( FindForm(), "Cannot submit while disconnected" );
				return;
			}
			foreach( Contract c in GetContracts( _order.Contract ) )
			{
				PostAllocationCheckResult res = CreateAllocation( c ).CheckPostAllocationInstructions( _order, c );
				if( res != PostAllocationCheckResult.OK )
				{
					MessageDialog.AlertLocalized( FindForm(), "Please check: {0} for {1}", res.ToString().ExpandCamelCasing(), c.Symbol );
					return;
				}
			}
			foreach( Contract c in GetContracts( _order.Contract ) )
			{
				TORLAFENClient.Global.PostAllocate( _order, c, CreateAllocation( c ) );
			}
		}

		/// <summary>
		/// Only checked instructions for this contract are included. A row without an Account is
		/// treated as external, and its ExternalAccount is read.
		/// </summary>
		private PostAllocationBlock CreateAllocation( Contract contract )
		{
			PostAllocationBlock iPreAlloc = new PostAllocationBlock( chbAPS.Checked );
			foreach( Instruction instr in lvAllocations.CheckedObjects )
				if( instr.Contract == contract )
				{
					if( instr.Account != null )
					{
						iPreAlloc.Add( instr.Account, instr.Qty, instr.Price );
					}
					else
					{
						ClearingHouse ch = instr.ExternalAccount.ClearingHouse;
						iPreAlloc.Add( new ExternalAccount( instr.ExternalAccount.Spec, ch, instr.ExternalAccount.FirmID ), instr.Qty, instr.Price );
					}
				}
			return iPreAlloc;
		}

		private void btnReset_Click( object sender, EventArgs e )
		{
			ReloadAllocations();
		}

		/// <summary>
		/// Fills are reloaded in the new mode, then checked rows carry over. Read-only rows are
		/// kept as they are. In APS mode, editable rows of non-ABMaster accounts are repriced to
		/// the first fill of their contract, and other rows are dropped. Outside APS, a row keeps
		/// its price if a fill has exactly that price; otherwise its price becomes 0.
		/// </summary>
		private void chbAPS_CheckedChanged( object sender, EventArgs e )
		{
			ReloadFills();			
			List<Instruction> prealloc = new List<Instruction>();
			foreach( Instruction instr in lvAllocations.CheckedObjects )
			{
				if( instr.Status == InstructionStatus.ReadOnly )
					prealloc.Add( instr );
				else if( chbAPS.Checked )
				{
					Fill f = lvFills.List.Find( fill => fill.Contract == instr.Contract );
					if( f != null && instr.Account != null && instr.Account.Type != AccountType.ABMaster )
					{
						instr.Price = f.Price;
						prealloc.Add( instr );
					}
				}
				else
				{
					Fill f = lvFills.List.Find( fill => fill.Contract == instr.Contract && fill.Price == instr.Price );
					instr.Price = ( f != null ) ? f.Price : 0;
					prealloc.Add( instr );
				}
			}
			ReloadAllocations( prealloc );

			// The residual column is shown only in APS mode.
			lvAllocations.ColumnView.ShowRisidual = chbAPS.Checked;
			lvAllocations.ResetView();
		}

		/// <summary>
		/// The split half is inserted right after the selected row with the same checked state;
		/// nothing happens when the selection is not in the list.
		/// </summary>
		private void btSplit_Click( object sender, EventArgs e )
		{
			int i = lvAllocations.List.IndexOf( lvAllocations.SelectedObject );
			if( i >= 0 )
			{
				bool isChecked = lvAllocations.CheckedObjects.Contains( lvAllocations.SelectedObject );
				Instruction newInstruction = lvAllocations.SelectedObject.Split();
				lvAllocations.List.Insert( i + 1, newInstruction );
				lvAllocations.CheckObject( newInstruction, isChecked );
			}
		}

		/// <summary>
		/// Copies the selected fill's contract, price and quantity into the selected editable
		/// instruction and checks it. List.Changed lets the totals recompute.
		/// </summary>
		private void lvFills_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			if( lvAllocations.SelectedObject != null && lvFills.SelectedObject != null
				&& lvAllocations.SelectedObject.Status != InstructionStatus.ReadOnly)
			{
				lvAllocations.CheckObject( lvAllocations.SelectedObject, true );
				lvAllocations.SelectedObject.Contract = lvFills.SelectedObject.Contract;
				lvAllocations.SelectedObject.Price = lvFills.SelectedObject.Price;
				lvAllocations.SelectedObject.Qty = lvFills.SelectedObject.Qty;
				lvAllocations.List.Changed( lvAllocations.SelectedObject );
			}
		}

		/// <summary>
		/// Switching templates rebuilds the list from the order's existing allocations, so
		/// unsubmitted edits are replaced.
		/// </summary>
		private void cbTemplate_SelectedIndexChanged( object sender, EventArgs e )
		{
			ReloadAllocations();
		}

		private void btDeleteTemplate_Click( object sender, EventArgs e )
		{
			if( cbTemplate.SelectedItem != null )
				cbTemplate.Items.Remove( cbTemplate.SelectedItem );
		}

		/// <summary>
		/// Replaces any template with the same name. Items come from every row in the list, checked
		/// or not, and rows that yield no item are dropped.
		/// </summary>
		private void btSaveTemplate_Click( object sender, EventArgs e )
		{
			string name = InputBox.ExecuteLocalized( "Save Template", "Choose Name", null );
			if( !string.IsNullOrEmpty( name ) )
			{
				Templates.RemoveAll( ( AllocationTemplate t ) =>
 					t.Name == name
				);
				Templates.Add( new AllocationTemplate()
				{
					Name = name,
					Items = Tools.Filter(
						Tools.Convert( lvAllocations.List, (MyFunc<Instruction, AllocationTemplateItem>)CreateTemplateItem ),
						i => i != null
					).ToList()
				} );
				ReloadTemplates();
			}
		}
		/// <summary>
		/// Internal accounts store only Spec. External accounts store Spec, FirmID and the clearing
		/// house ID, or 0 when there is none. Rows with neither kind of account yield null.
		/// </summary>
		private AllocationTemplateItem CreateTemplateItem( Instruction instr )
		{
			if( instr.Account != null )
			{
				return new AllocationTemplateItem()
				{
				 	Spec = instr.Account.Spec
				};
			}
			else if( instr.ExternalAccount != null )
			{
				return new AllocationTemplateItem()
				{
					Spec = instr.ExternalAccount.Spec,
					CHID = instr.ExternalAccount.ClearingHouse != null ? instr.ExternalAccount.ClearingHouse.ID : 0,
					FirmID = instr.ExternalAccount.FirmID
				};
			}
			return null;
		}

		/// <summary>
		/// Auto's first argument orders fills low to high and its second orders accounts low to
		/// high, so "High Price" variants pass false first.
		/// </summary>
		private void LowAccountLowPrice_Click( object sender, EventArgs e )
		{
			Auto( true, true );
		}

		private void LowAccountHighPrice_Click( object sender, EventArgs e )
		{
			Auto( false, true );
		}

		private void HighAccountLowPrice_Click( object sender, EventArgs e )
		{
			Auto( true, false );
		}

		private void HighAccountHighPrice_Click( object sender, EventArgs e )
		{
			Auto( false, false );
		}

		/// <summary>
		/// The main Auto button runs the low-account, low-price variant.
		/// </summary>
		private void btnAuto_Click( object sender, EventArgs e )
		{
			LowAccountLowPrice_Click( null, null );
		}

		/// <summary>
		/// Spreads each contract's fill quantity across unique accounts, taken from checked rows or
		/// from all rows if none are checked. Each account gets ceil(remaining / accounts left)
		/// lots, consumed from fills in order, and its row is split whenever its share crosses a
		/// fill boundary. The result replaces the list as checked rows.
		/// </summary>
		private void Auto( bool lowToHighFills, bool lowToHighAccounts )
		{
			if( lvFills.List.Count == 0 )
				return;
			IEnumerable<Fill> filteredFills = Tools.Filter( lvFills.List, f => !( f is SummaryFill ) );
			IEnumerable<Pair<Contract, IEnumerable<Fill>>> groupedFills = Tools.GroupBy( lowToHighFills ? filteredFills : Tools.Reverse( filteredFills ), fl => fl.Contract );
			
			IEnumerable<Instruction> allInstructions = GetNewUniqueInstructions(lvAllocations.CheckedObjects.Any() 
															? lvAllocations.CheckedObjects 
															: lvAllocations.List );

			List<Instruction> instructions = new List<Instruction>( lowToHighAccounts ? allInstructions : Tools.Reverse( allInstructions ) );

			if( instructions.Count == 0 )
				return;

			List<Instruction> newInstructions = new List<Instruction>();

			foreach( Pair<Contract, IEnumerable<Fill>> pair in groupedFills )
			{
				// Each contract gets fresh clones, so every account can receive rows for every
				// leg.
				List<Instruction> instructionClones = new List<Instruction>( Tools.Convert( instructions, instr => instr.Clone() ) );
				List<Fill> fills = new List<Fill>( pair.Right );

				int remain = Tools.Sum( fills, f => f.Qty );

				int fillInd = 0;
				int remainFill = fills[fillInd].Qty;

				int fillIncrement = 0;
				int instrIndex = 0;
				while( instrIndex < instructionClones.Count && fillInd < fills.Count )
				{
					// Example: fills 5@100 and 5@101 across three accounts give 4@100; then 1@100
					// and 2@101 (split); then 3@101. Rows beyond the available lots are never
					// reached and are added unchanged.
					int qtyPerInstruction = (int)Math.Max( 1, Math.Ceiling( ( 1.0 * remain ) / ( instructionClones.Count - instrIndex ) ) );
					qtyPerInstruction = Math.Min( qtyPerInstruction, remain );
					
					fillIncrement = 0;

					while( qtyPerInstruction > 0 && remainFill > 0 )
					{
						int qty = Math.Min(remainFill, qtyPerInstruction);
						if( fillIncrement > 0 )
						{
							// A share that continues into the next fill becomes a split copy
							// placed right after the account's row. The count minus instrIndex
							// therefore still equals the accounts left.
							instructionClones.Insert( instrIndex + fillIncrement, instructionClones[instrIndex].Split() );
						}
						Instruction currentInstruction = instructionClones[instrIndex + fillIncrement];
						currentInstruction.Qty = qty;
						currentInstruction.Price = fills[fillInd].Price;
						currentInstruction.Contract = fills[fillInd].Contract;
						
						remain -= qty;
						qtyPerInstruction -= qty;
						remainFill -= qty;

						if( remainFill <= 0 )
						{
							fillInd++;
							if( fillInd < fills.Count )
								remainFill = fills[fillInd].Qty;
						}
						fillIncrement++;
					}
					// Skips past the account's row and any splits made for it.
					instrIndex += Math.Max( 1, fillIncrement );
				}
				newInstructions.AddRange( instructionClones );
			}

			ReloadAllocations( newInstructions );
		}

		/// <summary>
		/// Yields fresh instructions that carry only the account or external account, once each in
		/// first-seen order. A row that has both kinds yields two.
		/// </summary>
		private IEnumerable<Instruction> GetNewUniqueInstructions(IEnumerable<Instruction> checkedInstructions)
		{
			Set<Account> addedAccounts = new Set<Account>();
			Set<ExtAccount> addedExternalAccounts = new Set<ExtAccount>();

			foreach( Instruction checkedInstruction in checkedInstructions )
			{
				if( checkedInstruction.Account != null )
					if( !addedAccounts.Contains( checkedInstruction.Account ) )
					{
						addedAccounts.Add( checkedInstruction.Account );
						yield return new Instruction() { Account = checkedInstruction.Account };
					}

				if( checkedInstruction.ExternalAccount != null )
					if( !addedExternalAccounts.Contains( checkedInstruction.ExternalAccount ) )
					{
						addedExternalAccounts.Add( checkedInstruction.ExternalAccount );
						yield return new Instruction() { ExternalAccount = checkedInstruction.ExternalAccount };
					}

			}
			yield break;
		}

		private void lbAcc_MouseClick( object sender, MouseEventArgs e )
		{
			lvAllocations.RefreshList();
		}

		/// <summary>
		/// The global client outlives the dialog, so its event handler is removed here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				TORLAFENClient.Global.OnPostAllocation -= Global_OnPostAllocation;
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout and event wiring. The template combo, its label and the save and delete
		/// buttons start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			FillView fillView1 = new FillView();
			InstructionView instructionView1 = new InstructionView();
			this.btAdd = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btCommit = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.lbClearing = new System.Windows.Forms.Label();
			this.lbFills = new System.Windows.Forms.Label();
			this.lbOrder = new System.Windows.Forms.Label();
			this.groupOrder = new System.Windows.Forms.GroupBox();
			this.chbAPS = new System.Windows.Forms.CheckBox();
			this.lbAllocStatus = new System.Windows.Forms.Label();
			this.lbOrderStatus = new System.Windows.Forms.Label();
			this.lvFills = new TORLAFEN.API.UI.Dialogs.PostAllocation.FillListView();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.sbtnLoadDefault = new TORLAFEN.UI.SplitButton();
			this.contextMenuStripAuto = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.auto2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lowAcctLowPriceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lowAcctLowPriceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.btSplit = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.lvAllocations = new TORLAFEN.API.UI.Dialogs.PostAllocation.InstructionListView();
			this.btDeleteTemplate = new System.Windows.Forms.Button();
			this.btSaveTemplate = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cbTemplate = new System.Windows.Forms.ComboBox();
			this.groupOrder.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.contextMenuStripAuto.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btAdd
			// 
			this.btAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btAdd.Location = new System.Drawing.Point( 521, 19 );
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size( 64, 23 );
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler( this.btAdd_Click );
			// 
			// btRemove
			// 
			this.btRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btRemove.Location = new System.Drawing.Point( 521, 76 );
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size( 64, 23 );
			this.btRemove.TabIndex = 2;
			this.btRemove.Text = "Remove";
			this.btRemove.UseVisualStyleBackColor = true;
			this.btRemove.Click += new System.EventHandler( this.btRemove_Click );
			// 
			// btCommit
			// 
			this.btCommit.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btCommit.Location = new System.Drawing.Point( 521, 279 );
			this.btCommit.Name = "btCommit";
			this.btCommit.Size = new System.Drawing.Size( 64, 23 );
			this.btCommit.TabIndex = 3;
			this.btCommit.Text = "Submit";
			this.btCommit.UseVisualStyleBackColor = true;
			this.btCommit.Click += new System.EventHandler( this.btCommit_Click );
			// 
			// btClose
			// 
			this.btClose.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.Location = new System.Drawing.Point( 525, 430 );
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size( 64, 23 );
			this.btClose.TabIndex = 4;
			this.btClose.Text = "Close";
			this.btClose.UseVisualStyleBackColor = true;
			// 
			// lbClearing
			// 
			this.lbClearing.Location = new System.Drawing.Point( 6, 22 );
			this.lbClearing.Name = "lbClearing";
			this.lbClearing.Size = new System.Drawing.Size( 222, 13 );
			this.lbClearing.TabIndex = 5;
			this.lbClearing.Text = "Clearing: ";
			this.lbClearing.MouseClick += new System.Windows.Forms.MouseEventHandler( this.lbAcc_MouseClick );
			// 
			// lbFills
			// 
			this.lbFills.AutoSize = true;
			this.lbFills.Location = new System.Drawing.Point( 234, 22 );
			this.lbFills.Name = "lbFills";
			this.lbFills.Size = new System.Drawing.Size( 27, 13 );
			this.lbFills.TabIndex = 8;
			this.lbFills.Text = "Fills:";
			// 
			// lbOrder
			// 
			this.lbOrder.Location = new System.Drawing.Point( 6, 45 );
			this.lbOrder.Name = "lbOrder";
			this.lbOrder.Size = new System.Drawing.Size( 222, 13 );
			this.lbOrder.TabIndex = 11;
			this.lbOrder.Text = "Order: ";
			// 
			// groupOrder
			// 
			this.groupOrder.Controls.Add( this.chbAPS );
			this.groupOrder.Controls.Add( this.lbAllocStatus );
			this.groupOrder.Controls.Add( this.lbOrderStatus );
			this.groupOrder.Controls.Add( this.lvFills );
			this.groupOrder.Controls.Add( this.lbClearing );
			this.groupOrder.Controls.Add( this.lbFills );
			this.groupOrder.Controls.Add( this.lbOrder );
			this.groupOrder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupOrder.Location = new System.Drawing.Point( 0, 0 );
			this.groupOrder.Name = "groupOrder";
			this.groupOrder.Size = new System.Drawing.Size( 593, 110 );
			this.groupOrder.TabIndex = 14;
			this.groupOrder.TabStop = false;
			this.groupOrder.Text = "Order";
			// 
			// chbAPS
			// 
			this.chbAPS.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.chbAPS.AutoSize = true;
			this.chbAPS.Location = new System.Drawing.Point( 538, 21 );
			this.chbAPS.Name = "chbAPS";
			this.chbAPS.Size = new System.Drawing.Size( 47, 17 );
			this.chbAPS.TabIndex = 17;
			this.chbAPS.Text = "APS";
			this.chbAPS.UseVisualStyleBackColor = true;
			this.chbAPS.CheckedChanged += new System.EventHandler( this.chbAPS_CheckedChanged );
			// 
			// lbAllocStatus
			// 
			this.lbAllocStatus.Location = new System.Drawing.Point( 6, 91 );
			this.lbAllocStatus.Name = "lbAllocStatus";
			this.lbAllocStatus.Size = new System.Drawing.Size( 222, 13 );
			this.lbAllocStatus.TabIndex = 16;
			this.lbAllocStatus.Text = "Allocation Status: Not Implemeneted";
			// 
			// lbOrderStatus
			// 
			this.lbOrderStatus.Location = new System.Drawing.Point( 6, 68 );
			this.lbOrderStatus.Name = "lbOrderStatus";
			this.lbOrderStatus.Size = new System.Drawing.Size( 222, 13 );
			this.lbOrderStatus.TabIndex = 15;
			this.lbOrderStatus.Text = "Order Status: ";
			// 
			// lvFills
			// 
			this.lvFills.AllowColumnReorder = true;
			this.lvFills.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			fillView1.ShowContract = false;
			this.lvFills.ColumnView = fillView1;
			this.lvFills.CustomColor = TORLAFEN.UI.View.CustomColor.GrayAndAltenateTextColor;
			this.lvFills.FullRowSelect = true;
			this.lvFills.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvFills.HideSelection = false;
			this.lvFills.Location = new System.Drawing.Point( 234, 38 );
			this.lvFills.Name = "lvFills";
			this.lvFills.SelectedObject = null;
			this.lvFills.Size = new System.Drawing.Size( 351, 65 );
			this.lvFills.SortColumn = "Fill";
			this.lvFills.SortReverse = false;
			this.lvFills.TabIndex = 13;
			this.lvFills.UseCompatibleStateImageBehavior = false;
			this.lvFills.View = System.Windows.Forms.View.Details;
			this.lvFills.VirtualMode = true;
			this.lvFills.OnSelectedObjectsChanged += new System.EventHandler( this.lvFills_OnSelectedObjectsChanged );
			this.lvFills.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.lvFills_MouseDoubleClick );
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.splitContainer1.Location = new System.Drawing.Point( 4, 2 );
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add( this.groupOrder );
			this.splitContainer1.Panel1MinSize = 110;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add( this.groupBox2 );
			this.splitContainer1.Size = new System.Drawing.Size( 593, 422 );
			this.splitContainer1.SplitterDistance = 110;
			this.splitContainer1.TabIndex = 17;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add( this.sbtnLoadDefault );
			this.groupBox2.Controls.Add( this.btSplit );
			this.groupBox2.Controls.Add( this.btnReset );
			this.groupBox2.Controls.Add( this.btCommit );
			this.groupBox2.Controls.Add( this.lvAllocations );
			this.groupBox2.Controls.Add( this.btAdd );
			this.groupBox2.Controls.Add( this.btRemove );
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point( 0, 0 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 593, 308 );
			this.groupBox2.TabIndex = 15;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Allocation";
			// 
			// sbtnLoadDefault
			// 
			this.sbtnLoadDefault.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.sbtnLoadDefault.AutoSize = true;
			this.sbtnLoadDefault.DropDownMenu = this.contextMenuStripAuto;
			this.sbtnLoadDefault.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.sbtnLoadDefault.Location = new System.Drawing.Point( 521, 250 );
			this.sbtnLoadDefault.Name = "sbtnLoadDefault";
			this.sbtnLoadDefault.Size = new System.Drawing.Size( 64, 23 );
			this.sbtnLoadDefault.TabIndex = 18;
			this.sbtnLoadDefault.Text = "Auto";
			this.sbtnLoadDefault.UseVisualStyleBackColor = true;
			this.sbtnLoadDefault.Click += new System.EventHandler( this.btnAuto_Click );
			// 
			// contextMenuStripAuto
			// 
			this.contextMenuStripAuto.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.autoToolStripMenuItem,
            this.auto2ToolStripMenuItem,
            this.lowAcctLowPriceToolStripMenuItem,
            this.lowAcctLowPriceToolStripMenuItem1} );
			this.contextMenuStripAuto.Name = "contextMenuStripAuto";
			this.contextMenuStripAuto.Size = new System.Drawing.Size( 207, 92 );
			// 
			// autoToolStripMenuItem
			// 
			this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
			this.autoToolStripMenuItem.Size = new System.Drawing.Size( 206, 22 );
			this.autoToolStripMenuItem.Text = "Low Account Low Price";
			this.autoToolStripMenuItem.Click += new System.EventHandler( this.LowAccountLowPrice_Click );
			// 
			// auto2ToolStripMenuItem
			// 
			this.auto2ToolStripMenuItem.Name = "auto2ToolStripMenuItem";
			this.auto2ToolStripMenuItem.Size = new System.Drawing.Size( 206, 22 );
			this.auto2ToolStripMenuItem.Text = "Low Account High Price";
			this.auto2ToolStripMenuItem.Click += new System.EventHandler( this.LowAccountHighPrice_Click );
			// 
			// lowAcctLowPriceToolStripMenuItem
			// 
			this.lowAcctLowPriceToolStripMenuItem.Name = "lowAcctLowPriceToolStripMenuItem";
			this.lowAcctLowPriceToolStripMenuItem.Size = new System.Drawing.Size( 206, 22 );
			this.lowAcctLowPriceToolStripMenuItem.Text = "High Account Low Price";
			this.lowAcctLowPriceToolStripMenuItem.Click += new System.EventHandler( this.HighAccountLowPrice_Click );
			// 
			// lowAcctLowPriceToolStripMenuItem1
			// 
			this.lowAcctLowPriceToolStripMenuItem1.Name = "lowAcctLowPriceToolStripMenuItem1";
			this.lowAcctLowPriceToolStripMenuItem1.Size = new System.Drawing.Size( 206, 22 );
			this.lowAcctLowPriceToolStripMenuItem1.Text = "High Account High Price";
			this.lowAcctLowPriceToolStripMenuItem1.Click += new System.EventHandler( this.HighAccountHighPrice_Click );
			// 
			// btSplit
			// 
			this.btSplit.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btSplit.Location = new System.Drawing.Point( 521, 47 );
			this.btSplit.Name = "btSplit";
			this.btSplit.Size = new System.Drawing.Size( 64, 23 );
			this.btSplit.TabIndex = 17;
			this.btSplit.Text = "Split";
			this.btSplit.UseVisualStyleBackColor = true;
			this.btSplit.Click += new System.EventHandler( this.btSplit_Click );
			// 
			// btnReset
			// 
			this.btnReset.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btnReset.Location = new System.Drawing.Point( 521, 221 );
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size( 64, 23 );
			this.btnReset.TabIndex = 16;
			this.btnReset.Text = "Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler( this.btnReset_Click );
			// 
			// lvAllocations
			// 
			this.lvAllocations.AllowColumnReorder = true;
			this.lvAllocations.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lvAllocations.CheckBoxes = true;
			instructionView1.ShowContract = false;
			instructionView1.ShowRisidual = false;
			this.lvAllocations.ColumnView = instructionView1;
			this.lvAllocations.CustomColor = TORLAFEN.UI.View.CustomColor.GrayAndAltenateTextColor;
			this.lvAllocations.FullRowSelect = true;
			this.lvAllocations.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvAllocations.HideSelection = false;
			this.lvAllocations.Location = new System.Drawing.Point( 6, 19 );
			this.lvAllocations.Name = "lvAllocations";
			this.lvAllocations.OwnerDraw = true;
			this.lvAllocations.SelectedObject = null;
			this.lvAllocations.Size = new System.Drawing.Size( 509, 283 );
			this.lvAllocations.SortColumn = "Instruction";
			this.lvAllocations.SortReverse = false;
			this.lvAllocations.TabIndex = 0;
			this.lvAllocations.UseCompatibleStateImageBehavior = false;
			this.lvAllocations.View = System.Windows.Forms.View.Details;
			this.lvAllocations.VirtualMode = true;
			// 
			// btDeleteTemplate
			// 
			this.btDeleteTemplate.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.btDeleteTemplate.Image = global::TORLAFEN.API.UI.Properties.Resources.Delete;
			this.btDeleteTemplate.Location = new System.Drawing.Point( 294, 430 );
			this.btDeleteTemplate.Name = "btDeleteTemplate";
			this.btDeleteTemplate.Size = new System.Drawing.Size( 23, 23 );
			this.btDeleteTemplate.TabIndex = 14;
			this.btDeleteTemplate.UseVisualStyleBackColor = true;
			this.btDeleteTemplate.Visible = false;
			this.btDeleteTemplate.Click += new System.EventHandler( this.btDeleteTemplate_Click );
			// 
			// btSaveTemplate
			// 
			this.btSaveTemplate.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.btSaveTemplate.Image = global::TORLAFEN.API.UI.Properties.Resources.Add;
			this.btSaveTemplate.Location = new System.Drawing.Point( 271, 430 );
			this.btSaveTemplate.Name = "btSaveTemplate";
			this.btSaveTemplate.Size = new System.Drawing.Size( 23, 23 );
			this.btSaveTemplate.TabIndex = 13;
			this.btSaveTemplate.UseVisualStyleBackColor = true;
			this.btSaveTemplate.Visible = false;
			this.btSaveTemplate.Click += new System.EventHandler( this.btSaveTemplate_Click );
			// 
			// label3
			// 
			this.label3.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 12, 435 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 103, 13 );
			this.label3.TabIndex = 9;
			this.label3.Text = "Allocation Template:";
			this.label3.Visible = false;
			// 
			// cbTemplate
			// 
			this.cbTemplate.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.cbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTemplate.FormattingEnabled = true;
			this.cbTemplate.Location = new System.Drawing.Point( 116, 431 );
			this.cbTemplate.Name = "cbTemplate";
			this.cbTemplate.Size = new System.Drawing.Size( 149, 21 );
			this.cbTemplate.TabIndex = 8;
			this.cbTemplate.Visible = false;
			this.cbTemplate.SelectedIndexChanged += new System.EventHandler( this.cbTemplate_SelectedIndexChanged );
			// 
			// AllocationInstructionsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 601, 465 );
			this.Controls.Add( this.splitContainer1 );
			this.Controls.Add( this.btClose );
			this.Controls.Add( this.btDeleteTemplate );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.cbTemplate );
			this.Controls.Add( this.btSaveTemplate );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size( 427, 415 );
			this.Name = "AllocationInstructionsDialog";
			this.Text = "Allocation Instructions";
			this.groupOrder.ResumeLayout( false );
			this.groupOrder.PerformLayout();
			this.groupBox2.ResumeLayout( false );
			this.groupBox2.PerformLayout();
			this.contextMenuStripAuto.ResumeLayout( false );
			this.splitContainer1.Panel1.ResumeLayout( false );
			this.splitContainer1.Panel2.ResumeLayout( false );
			this.splitContainer1.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		private Button btSplit;
		private SplitContainer splitContainer1;
		private TORLAFEN.UI.SplitButton sbtnLoadDefault;
		private ContextMenuStrip contextMenuStripAuto;
		private ToolStripMenuItem autoToolStripMenuItem;
		private ToolStripMenuItem auto2ToolStripMenuItem;
		private ToolStripMenuItem lowAcctLowPriceToolStripMenuItem;
		private ToolStripMenuItem lowAcctLowPriceToolStripMenuItem1;
	}
}
