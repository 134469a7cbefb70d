using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Rapid order entry: for a contract, a row of Buy and Sell buttons, one pair for each quantity
	/// of the settings; a button sends a market order of that quantity at once (confirmed first
	/// when the settings say so).
	/// </summary>
	[BusinessPanel("Rapid Order Entry", TabHeader = "Rapid", SuperCategory = "Order Tickets", MultipleMode = MultipleMode.Multiple, Order = 50)]
	public class RapidOrderPanel : BasePanel
	{
		private readonly ContractLookup contractLookup;
		private readonly TableLayoutPanel tblButtons;
		private RapidSettings _settings = new RapidSettings();

		public RapidOrderPanel()
		{
			contractLookup = new ContractLookup { Dock = DockStyle.Top };
			tblButtons = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			Controls.Add(tblButtons);
			Controls.Add(contractLookup);
			contractLookup.SelectedValueChanged += (s, e) => UpdateHeader();
			BuildButtons();
		}

		[XmlSerializable]
		public RapidSettings Settings
		{
			get { return _settings; }
			set
			{
				_settings = value ?? new RapidSettings();
				BuildButtons();
			}
		}

		public Contract Contract
		{
			get { return contractLookup.SelectedValue; }
			set { contractLookup.SelectedValue = value; }
		}

		private void UpdateHeader()
		{
			HeaderText = Contract != null ? string.Concat(Contract.Symbol, " - ", Category) : Category;
		}

		private void BuildButtons()
		{
			tblButtons.SuspendLayout();
			tblButtons.Controls.Clear();
			tblButtons.RowStyles.Clear();
			tblButtons.RowCount = _settings.Quantities.Length;
			for (int row = 0; row < _settings.Quantities.Length; row++)
			{
				int qty = _settings.Quantities[row];
				tblButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / _settings.Quantities.Length));
				tblButtons.Controls.Add(CreateButton(OrderSide.Buy, qty, Global.clLong), 0, row);
				tblButtons.Controls.Add(CreateButton(OrderSide.Sell, qty, Global.clShort), 1, row);
			}
			tblButtons.ResumeLayout();
		}

		private Button CreateButton(OrderSide side, int qty, Color color)
		{
			var button = new Button
			{
				Dock = DockStyle.Fill,
				BackColor = color,
				Text = string.Format("{0} {1}", Resources.Localize(side.ToString()), qty)
			};
			button.Click += (s, e) => SendMarketOrder(side, qty);
			return button;
		}

		/// <summary>Sends a market order of the contract; null when none is chosen or the send is refused.</summary>
		public Order SendMarketOrder(OrderSide side, int qty)
		{
			if (Contract == null)
				return null;
			NewOrderDraft draft = TORLAFENClient.Global.CreateDraft();
			Hub.Instance.SetAccount(draft);
			draft.Contract = Contract;
			draft.Side = side;
			draft.Quantity = qty;
			draft.Type = OrderType.Market;
			return Hub.Instance.SendOrder(draft, _settings.Confirm);
		}
	}
}
