/*
 * A grid of chain rows whose columns are rebuilt from scratch by FillColumns whenever a layout
 * setting changes. Contract columns come from an OptionsContractView and are composed through the
 * CallContract or PutContract member, so each one reads one side of the row. columnTypes is filled
 * in step with Columns, which lets GetColumnType map a column index to its call, put or center
 * side. With bid/ask links on, the Bid and Ask cells raise Populate with that side's contract.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public class OptionsChainView : ExtView<ChainItem>
	{
		private const string CallContract = "CallContract";
		private const string PutContract = "PutContract";

		/// <summary>
		/// The default center column is the call's strike times StrikeDisplayFactor; for example,
		/// strike 5000 with factor 0.01 shows 50.
		/// </summary>
		private IColumn<ChainItem> _centerColumn = new Column<ChainItem, float>("Strike", new ColumnStyle<float>(),
			new CompositeField<ChainItem, Contract, float>(CallContract, new DelegateField<Contract, float>(x => (float) (x.Strike*x.BaseContract.StrikeDisplayFactor))));

		public OptionsChainView()
		{
			FillColumns();
		}

		public delegate void PopulateOrderHandler(Contract contract, bool isBid);
		public event PopulateOrderHandler Populate;

		public OptionChainColumnType GetColumnType(int ind)
		{
			return columnTypes[ind];
		}

		private OptionChainType _type = OptionChainType.CallsPuts;
		public OptionChainType Type
		{
			get { return _type; }
			// Rebuilds the columns on every set, even when the value is unchanged.
			set
			{
				_type = value;
				FillColumns();
			}
		}

		public IColumn<ChainItem> CenterColumn
		{
			get { return _centerColumn; }
			set
			{
				_centerColumn = value;
				FillColumns();
			}
		}

		private bool _bidAskLinks;
		public bool BidAskLinks
		{
			get { return _bidAskLinks; }
			set
			{
				if (_bidAskLinks != value)
				{
					_bidAskLinks = value;
					FillColumns();
				}
			}
		}

		private bool _greeks;
		public bool Greeks
		{
			get { return _greeks; }
			set
			{
				_greeks = value;
				FillColumns();
			}
		}

		private bool _showSymbolColumn = true;
		public bool ShowSymbolColumn
		{
			get { return _showSymbolColumn; }
			set
			{
				if (value != _showSymbolColumn)
				{
					_showSymbolColumn = value;
					FillColumns();
				}
			}
		}

		/// <summary>
		/// Holds one entry per column, in the same order as Columns.
		/// </summary>
		private readonly List<OptionChainColumnType> columnTypes = new List<OptionChainColumnType>();

		private void FillColumns()
		{
			DefaultColumn = ThisColumn;
			columnTypes.Clear();
			Columns.Clear();
			// Calls and Puts put the center column first; any other type gives calls, then center,
			// then puts.
			switch (Type)
			{
				case OptionChainType.Calls:
					AddCenterCol();
					AddCallCols();
					break;
				case OptionChainType.Puts:
					AddCenterCol();
					AddPutCols();
					break;
				default:
					AddCallCols();
					AddCenterCol();
					AddPutCols();
					break;
			}
		}

		private void AddCallCols()
		{
			AddCols(new Column<Contract>(CallContract), new OptionsContractView(Greeks, ShowSymbolColumn), OptionChainColumnType.Call);
		}

		private void AddPutCols()
		{
			AddCols(new Column<Contract>(PutContract), new  OptionsContractView(Greeks, ShowSymbolColumn), OptionChainColumnType.Put);
		}

		private void AddCenterCol()
		{
			AddColumns(CenterColumn);
			columnTypes.Add(OptionChainColumnType.Center);
		}

		private void AddCols(Column<ChainItem, Contract> column, ExtView<Contract> optionsContractView, OptionChainColumnType type)
		{
			foreach (var col in optionsContractView.Columns)
			{
				var newCol = col.GetComposite(column);
				if (BidAskLinks)
				{
					// Only the exact titles Bid and Ask become links, not Bid Value or Ask Value.
					if (col.Title == "Bid")
						newCol = GetBidAskColumn(newCol, type, true);
					if (col.Title == "Ask")
						newCol = GetBidAskColumn(newCol, type, false);
				}
				AddColumns(newCol);
				columnTypes.Add(type);
			}
		}

		private IColumn<ChainItem> GetBidAskColumn(IColumn<ChainItem> newCol, OptionChainColumnType type, bool isBid)
		{
			// The link is active only when the row has a contract on this side, so separator rows
			// and one-sided rows give no link.
			return new LinkColumn<ChainItem, double>((Column<ChainItem, double>)Transform(newCol), chainItem => ContractOf(chainItem, type) != null, chainItem => OnPopulate(ContractOf(chainItem, type), isBid));
		}

		private void OnPopulate(Contract contract, bool isBid)
		{
			if (Populate != null)
				Populate(contract, isBid);
		}

		private static Contract ContractOf(ChainItem chainItem, OptionChainColumnType type)
		{
			// Any type other than Call, Center included, yields the put contract.
			return chainItem != null ? (type == OptionChainColumnType.Call ? chainItem.CallContract : chainItem.PutContract) : null;
		}
	}
}
