/*
 * Base panel that remembers a contract by its symbol and base symbol, stored through
 * XmlSerializable properties, and turns them back into a Contract once the client is connected.
 * Execute finds or creates the panel for a contract: first an open panel with the same symbol,
 * then one recovered by its tag, then a new one, and activates it. OnShow subscribes to login
 * completion and resolves at once. Resolution looks the symbol up locally or hands it to
 * Hub.ResolveContract, and both paths end in the OnContractResolved hook for subclasses.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI.Layout;
using Control = System.Windows.Forms.Control;
using System.Windows.Forms;
using static TORLAFEN.Tools;

namespace TORLAFEN.API.UI
{
	public class SymbolPersistentPanel : BasePanel
	{
		/// <summary>
		/// Tag for panels without a symbol, shared by StoredTag and the recovery key in Execute.
		/// </summary>
		private const string EmptyTag = "Empty";

		private IContainer components;

		public SymbolPersistentPanel()
		{
			InitializeComponent();
		}

		[XmlSerializable]
		public virtual string StoredSymbol { get; set; }

		[XmlSerializable]
		public string StoredBaseSymbol { get; set; }

		protected static T Execute<T>(Contract contract) where T : SymbolPersistentPanel, new()
		{
			T panel = default(T);

			foreach (T exist in ViewManager.Manager.GetPanels<T>())
			{
				// A null contract matches a panel with no stored symbol; otherwise the symbols
				// must be equal.
				if (contract != null && exist.StoredSymbol == contract.Symbol
					|| contract == null && string.IsNullOrEmpty(exist.StoredSymbol))
				{
					panel = exist;
					break;
				}
			}

			if (panel == null)
			{
				// The key follows the same rule as StoredTag, so a saved panel for this symbol, or
				// the Empty one, can be restored.
				panel = ViewManager.Manager.RecoverPanel<T>(contract == null ? EmptyTag : contract.Symbol);
			}

			if (panel == null)
			{
				T newOne = new T();
				// No contract leaves StoredSymbol null, so StoredTag gives EmptyTag.
				newOne.StoredSymbol = contract != null ? contract.Symbol : null;

				panel = newOne;
			}

			ViewManager.Manager.Activate(panel);

			return panel;
		}

		public override string StoredTag
		{
			// Example: StoredSymbol "" or null gives "Empty"; "ABC" gives "ABC".
			get { return !string.IsNullOrEmpty(StoredSymbol) ? StoredSymbol : EmptyTag; }
		}

		protected internal override void OnShow()
		{
			base.OnShow();

			TORLAFENClient.Global.OnLoginComplete += ResolveSymbol;

			ResolveSymbol();
		}

		protected internal override void OnHide()
		{
			TORLAFENClient.Global.OnLoginComplete -= ResolveSymbol;

			base.OnHide();
		}

		protected void SetStoringContract(Contract contract)
		{
			if (contract != null)
			{
				StoredSymbol = contract.Symbol;
				// The base symbol is kept so ResolveContract can use it when the symbol is not in
				// the local contract list.
				StoredBaseSymbol = contract.BaseContract.Symbol;
			}
			else
			{
				// Empty strings make ResolveSymbol return early and StoredTag give EmptyTag.
				StoredSymbol = "";
				StoredBaseSymbol = "";
			}
		}

		void ResolveSymbol()
		{
			// Does nothing until connected; the OnLoginComplete subscription runs it again after
			// login.
			if (!TORLAFENClient.Global.CompleteConnected || String.IsNullOrEmpty(StoredSymbol))
			{
				return;
			}

			Contract contract = TORLAFENClient.Global.Contracts[StoredSymbol];
			// Not known locally, so Hub resolves it and calls OnContractResolved through the
			// passed callback.
			if (contract == null)
			{
				Hub.Instance.ResolveContract(StoredSymbol, StoredBaseSymbol, OnContractResolved);
				return;
			}

			OnContractResolved(contract);
		}

		protected virtual void OnContractResolved(Contract contract) { }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolPersistentPanel));
			((ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// SymbolPersistentPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "SymbolPersistentPanel";
			((ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
