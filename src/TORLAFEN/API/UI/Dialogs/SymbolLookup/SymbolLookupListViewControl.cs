/*
 * Builds a search panel from a caller-supplied lookup provider, search text box and list view, and
 * wires them together in InitializeComponent. SymbolLookupReceived is registered as the provider's
 * callback. It reloads the list with each batch of results, then preselects and focuses the first
 * row. Typing stops the running lookup, and Enter in the text box clicks Go, which calls
 * FilterChanded. A selection change in the list raises SelectedContractChanged. Enter or a
 * double-click raises ContractSelected for the selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Dialogs.SymbolLookup
{
    /// <summary>
    /// Provides a panel containing a lookup box control for symbol/descr, a
    /// Go button and a list view with the found contracts.
    /// User can select contract from dropdown or from ListView.
    /// </summary>
    public class SymbolLookupListViewControl<T, TExtList, TDropDownView, TListView> : UserControl 
        where T : class 
        where TExtList : BaseExtList<T>, new()
        where TDropDownView : ExtView<T>, new()
        where TListView : ExtView<T>, new()
    {
        private System.ComponentModel.IContainer components;
        private Button btGo;
        private Label label1;
        /// <summary>
        /// Not created here. The constructor receives it, and InitializeComponent configures it and
        /// attaches its handlers.
        /// </summary>
        private TORLAFEN.UI.LookupTextBox<T, TExtList, TDropDownView> edSearchText;
        private TORLAFEN.UI.View.ExtListView<T, TExtList, TListView> lvContracts;

        private TORLAFEN.UI.ILookupProvider<T> LookupProvider { get; set; }

        public event ContractEventHandler ContractSelected;
        public event ContractEventHandler SelectedContractChanged;

        public delegate void ContractEventHandler(object sender, T contract);
		
        /// <summary>
        /// Returns the first selected object. Since MultiSelect is false, that is the only one.
        /// </summary>
        private T SelectedContract
        {
            get 
            {
                var e = lvContracts.SelectedObjects.GetEnumerator();
                e.MoveNext();
                return e.Current;
            }
        }

        public SymbolLookupListViewControl(
            TORLAFEN.UI.ILookupProvider<T> provider,
            TORLAFEN.UI.LookupTextBox<T, TExtList, TDropDownView> lookupTextBox,
			TORLAFEN.UI.View.ExtListView<T, TExtList, TListView> listView)
		{
            // These must be assigned before InitializeComponent, which sets properties and
            // attaches handlers on the text box and list view and would otherwise dereference null
            // fields.
            this.LookupProvider = provider;
            this.edSearchText = lookupTextBox;
            this.lvContracts = listView;

			InitializeComponent();

            // Registered only after InitializeComponent, so results are loaded into a list that is
            // already configured.
            this.LookupProvider.SetLookupCallback(SymbolLookupReceived);
		}

        /// <summary>
        /// Passes straight through to the provider so the owner can end a pending lookup.
        /// </summary>
        public void StopRequireLookup()
        {
            this.LookupProvider.StopRequireLookup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void FilterChanded()
        {
        }

        /// <summary>
        /// Handler for "Go" button.
        /// </summary>
        private void btGo_Click(object sender, EventArgs arg)
        {
            FilterChanded();
        }

        /// <summary>
        /// Handler for search text change. Stops the running lookup.
        /// </summary>
        private void edSearchText_TextChanged(object sender, System.EventArgs args)
        {
            LookupProvider.StopRequireLookup();
        }

        /// <summary>
        /// Handler for search text key down event. Presses "Go" on Enter.
        /// </summary>
        private void edSearchText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // PerformClick sends Enter through the same Click handler as the Go button.
                btGo.PerformClick();
            }
        }

        /// <summary>
        /// Handler for ListView selection index change event. Generates events.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs args)
        {
            // Both OnSelectedObjectsChanged and SelectedIndexChanged are wired to this handler, so
            // listeners can receive SelectedContractChanged more than once for one change.
            OnSelectedContractChanged();
        }

        /// <summary>
        /// Handler for ListView key down event. Selects active contract. 
        /// </summary>
        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Select contract activated in ListView view
                OnContractSelected();
            }
        }

        /// <summary>
        /// Handler for ListView double click event. Selects double 
        /// clicked contract. 
        /// </summary>
        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Select contract under mouse cursor in ListView view
            OnContractSelected();
        }

        /// <summary>
        /// Provides search result after the search will be handled.
        /// </summary>
        /// <param name="contracts">Found contracts.</param>
		private void SymbolLookupReceived(
            IEnumerable<T> contracts)
		{
			// EndUpdate sits in finally so the list resumes drawing even if Clear or Load throws.
			this.lvContracts.BeginUpdate();
			try
			{
			    this.lvContracts.List.Clear();
			    this.lvContracts.List.Load(contracts.AsEnumerable<T>());
			}
			finally
			{
				this.lvContracts.EndUpdate();
			}

			// An empty result leaves the list cleared and focus unchanged. Otherwise row 0 is
			// preselected and focused, so Enter picks it through listView_KeyDown.
			if(this.lvContracts.List.Count > 0)
			{
                this.lvContracts.SelectedIndices.Add(0);
				this.lvContracts.Focus();
			}
		}

        /// <summary>
        /// Raise ContractSelected event for the selected contract.
        /// </summary>
        private void OnContractSelected()
        {
            // The local copy keeps the handler from changing between the null check and the call.
            // Nothing is raised when no contract is selected.
            ContractEventHandler selectContract = this.ContractSelected;
            T contract = SelectedContract;
            if (contract != null && selectContract != null)
            {
                selectContract(this, contract);
            }
        }

        /// <summary>
        /// Raise SelectedContractChanged event for the selected contract.
        /// </summary>
        private void OnSelectedContractChanged()
        {
            // Unlike OnContractSelected, this raises the event without checking the contract, so
            // listeners get whatever SelectedContract returns, including when no row is selected.
            ContractEventHandler selectContractChanged = SelectedContractChanged;
            if (selectContractChanged != null)
            {
                selectContractChanged(this, SelectedContract);
            }
        }

        /// <summary>
        /// Layout comes from the resource file. The list runs in virtual mode with single
        /// selection, sorted by the Symbol column.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolLookupListViewControl<T, TExtList, TDropDownView, TListView>));
            new TORLAFEN.API.UI.LookupSymbolView();
            this.btGo = new Button();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // btGo
            // 
            resources.ApplyResources(this.btGo, "btGo");
            this.btGo.Name = "btGo";
            this.btGo.UseVisualStyleBackColor = true;
            this.btGo.Click += new EventHandler(this.btGo_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edSearchText
            // 
            resources.ApplyResources(this.edSearchText, "edSearchText");
            this.edSearchText.Name = "edSearchText";
            this.edSearchText.PopulateOnLostFocus = false;
            this.edSearchText.SelectedObject = null;
            this.edSearchText.TextChanged += new EventHandler(this.edSearchText_TextChanged);
            this.edSearchText.KeyDown += new KeyEventHandler(this.edSearchText_KeyDown);
            // 
            // lvContracts
            // 
            this.lvContracts.AllowColumnReorder = true;
            resources.ApplyResources(this.lvContracts, "lvContracts");
            this.lvContracts.CustomColor = CustomColor.Alternate;
            this.lvContracts.FullRowSelect = true;
            this.lvContracts.MultiSelect = false;
            this.lvContracts.Name = "lvContracts";
            this.lvContracts.SelectedObject = null;
            this.lvContracts.SortColumn = "Symbol";
            this.lvContracts.SortReverse = false;
            this.lvContracts.UseCompatibleStateImageBehavior = false;
            this.lvContracts.View = System.Windows.Forms.View.Details;
            this.lvContracts.VirtualMode = true;
            this.lvContracts.OnSelectedObjectsChanged += new EventHandler(this.listView_SelectedIndexChanged);
            this.lvContracts.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            this.lvContracts.KeyDown += new KeyEventHandler(this.listView_KeyDown);
            this.lvContracts.MouseDoubleClick += new MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // SymbolLookupListViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btGo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edSearchText);
            this.Controls.Add(this.lvContracts);
            this.Name = "SymbolLookupListViewControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
