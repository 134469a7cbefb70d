/*
 * Defines the list UI for turbo orders: a row model, its columns, row colouring, and a checkable
 * list view. TurboOrder lazily creates its NewOrderDraft from the global client and fills it from
 * StoredDraft, which is the serialized form that persists. The colorer colours rows by
 * allocation-block grouping or by side and readiness. The list view keeps each row's check box in
 * step with TurboOrder.Checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using Resources = TORLAFEN.UI.Resources;
using CustomColor = TORLAFEN.UI.View.CustomColor;

using OrderSide = TORLAFEN.Data.OrderSide;

namespace TORLAFEN.API.UI
{
	public class TurboOrderView : ExtView<TurboOrder>
	{
		public TurboOrderView()
			: base(Singleton<TurboOrderColorer>.Instance)
		{
			AddView<NewOrderDraft>(new Column<TurboOrder, NewOrderDraft>("OrderDraft"), new OrderDraftView());
			AddColumns(new Column<string>("Status"));
			Columns.Insert(9, new Column<string>("Chain"));
		}
	}

	public class TurboOrderList : BaseExtList<TurboOrder>
	{
	}

	public class TurboOrderColorer : Colorer<TurboOrder>
	{
		internal bool ABMode = false;

		/// <summary>
		/// In AB mode, ready orders are shaded by the parity of ABGroupID: odd IDs get the window
		/// colour mixed with text colour, even IDs plain window. Otherwise buy and sell use working
		/// colours when ready and completed colours when not, and any other side gets Color.Empty.
		/// </summary>
		public override Color Get(TurboOrder item)
		{
			if (ABMode && item.IsReady)
			{
				if ((item.ABGroupID % 2) != 0)
					return Tools.MixColor(Color.FromKnownColor(KnownColor.Window), Color.FromKnownColor(KnownColor.WindowText), 4);
				return Color.FromKnownColor(KnownColor.Window);
			}

			switch (item.OrderDraft.Side)
			{
				case OrderSide.Buy:
					return (item.IsReady) ? OrderColorer.clWorkingBuy : OrderColorer.clCompletedBuy;
				case OrderSide.Sell:
					return (item.IsReady) ? OrderColorer.clWorkingSell : OrderColorer.clCompletedSell;
			}
			return Color.Empty;
		}
	}

	public class TurboOrderListView : EditableListView<TurboOrder, TurboOrderList, TurboOrderView>
	{
		public TurboOrderListView()
		{
			this.CustomColor = CustomColor.Forecolor;
		}

		protected override System.Windows.Forms.ListViewItem CreateItem(int index)
		{
			// Copies the model's Checked state onto the row before the base creates the item.
			CheckObject(List[index], List[index].Checked);
			return base.CreateItem(index);
		}

		protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
		{
			// Writes the new check state back into the model before base handling, so Status
			// reflects it.
			List[ice.Index].Checked = (ice.NewValue == System.Windows.Forms.CheckState.Checked);
			base.OnItemCheck(ice);
		}

		/// <summary>
		/// Fits each column to the wider of its header and its rows, as rows are added.
		/// </summary>
		public void UpdateWidths()
		{
			for (int i = 0; i < Columns.Count; i++)
			{
				AutoResizeColumn(i, System.Windows.Forms.ColumnHeaderAutoResizeStyle.HeaderSize);
				int header = Columns[i].Width;
				// The header width is captured first because the content pass overwrites it; a
				// header of 80 with content of 50 keeps 80.
				AutoResizeColumn(i, System.Windows.Forms.ColumnHeaderAutoResizeStyle.ColumnContent);
				if (Columns[i].Width < header)
					Columns[i].Width = header;
			}
		}
	}

	public class QvTurboOrderListPanel : QuickViewPanel<TurboOrderListView>
	{}

	public class TurboOrder : IComparable<TurboOrder>
	{
		public const string EmptyChain = "None";
		private NewOrderDraft _orderDraft;

		public TurboOrder()
		{
			Chain = EmptyChain;
		}

		/// <summary>
		/// The getter always returns empty, so only StoredDraft carries data when writing. Setting
		/// it parses CSV into StoredDraft but does not reload an OrderDraft that already exists.
		/// </summary>
		[XmlSerializable]
		public string AsString
		{
			get { return string.Empty; }
			set { StoredDraft = OrderDraftSerializable.DeserializeFromCSV(value); }
		}

		[XmlSerializable] public bool Checked { get; set; }
		[XmlSerializable] public string Chain { get; set; }
		[XmlIgnore] public int ABGroupID { get; set; }

		[XmlSerializable]
		public OrderDraftSerializable StoredDraft { get; set; }

		/// <summary>
		/// Created on the first get and filled from StoredDraft if one is present. The setter
		/// immediately serializes the new draft into StoredDraft.
		/// </summary>
		public NewOrderDraft OrderDraft
		{
			get
			{
				if (_orderDraft == null)
				{
					_orderDraft = TORLAFENClient.Global.CreateDraft();
					if (StoredDraft != null) LoadDraft();
				}
				return _orderDraft;
			}
			set
			{
				_orderDraft = value;
				SaveDraft();
			}
		}

		[XmlIgnore] public bool IsChainStatusOK { get; set; }

		public string Status
		{
			get
			{
				if (OrderDraft != null)
				{
					// Invalid parts Price with a chain that is not OK give "Price, Chain"; valid
					// parts with a bad chain give "Chain". When both are OK, the text is "Ready to
					// send" or "Order Parked", depending on Checked.
					var invParts = OrderDraft.GetInvalidParts();
					var res = (invParts == OrderParts.None) ? string.Empty : invParts.ToString();
					res += ((res == string.Empty)||IsChainStatusOK) ? string.Empty : ", ";
					res += (!IsChainStatusOK) ? Resources.Localize("Chain") : string.Empty;
					return (res == string.Empty) ?
						Resources.Localize((Checked) ? "Ready to send" : "Order Parked")
						: res;
				}
				return string.Empty;
				 
			}
		}

		public bool IsReady
		{
			get 
			{
				// Unlike Status, this ignores both chain status and Checked.
				if ((OrderDraft != null) && (OrderDraft.GetInvalidParts() == OrderParts.None)) {return true;}
				return false;
			}
		}

		public void SaveDraft()
		{
			if (StoredDraft == null)
				StoredDraft = new OrderDraftSerializable();
			StoredDraft.FromDraft(OrderDraft);
		}

		public void LoadDraft()
		{
			StoredDraft.ToDraft(OrderDraft);
			CheckDefaultABQuatity();
		}

		/// <summary>
		/// Needs a non-null StoredDraft. After its contracts resolve, the draft is reloaded from it
		/// and then the callback runs.
		/// </summary>
		public void Resolve(Action<TurboOrder> callback)
		{
			StoredDraft.ResolveContracts(true, (OrderDraftSerializable od)=>
			{
				LoadDraft();
				callback(this);
			});
		}

		private void CheckDefaultABQuatity()
		{
			// Quantity defaults to AB.TotalLots when AB selected
			if ((OrderDraft.AllocationBlock != null) && (OrderDraft.Quantity == 0))
				OrderDraft.Quantity = OrderDraft.AllocationBlock.TotalLots;
		}

		#region IComparable<TurboOrder> Members

		public int CompareTo(TurboOrder other)
		{
			// false sorts before true, so orders with a symbol come before those without; "ES"
			// against "" gives -1. Symbols are compared only when both are present.
			var res = string.IsNullOrEmpty(StoredDraft.Symbol).CompareTo(string.IsNullOrEmpty(other.StoredDraft.Symbol));
			if ((res == 0) && (!string.IsNullOrEmpty(StoredDraft.Symbol)))
				res = StoredDraft.Symbol.CompareTo(other.StoredDraft.Symbol);
			return res;
		}
		#endregion
	}
}
