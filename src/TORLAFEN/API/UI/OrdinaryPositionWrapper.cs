using System;
using TORLAFEN.API.Bases;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A position row over one account's position (average or detailed), or over an allocation
	/// block's aggregated position. A member account's position may stand under the block
	/// position of its block (Parent).
	/// </summary>
	public class OrdinaryPositionWrapper : IPositionWrapper
	{
		/// <summary>
		/// Exactly one of _position and _abPosition is set. Every member tests _position first and
		/// otherwise reads the block's aggregated position.
		/// </summary>
		readonly Position _position;
		readonly ABAggregatedPosition _abPosition;
		readonly IAccountOrBlock _account;
		readonly IPositionWrapper _parent;

		public OrdinaryPositionWrapper(Position position) : this(position, null) { }

		public OrdinaryPositionWrapper(Position position, IPositionWrapper parent)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			_position = position;
			_parent = parent;
			_account = new AccountOrBlock(position.Account);
		}

		/// <summary>
		/// The parent stays null with this constructor.
		/// </summary>
		public OrdinaryPositionWrapper(IAccountOrBlock account, Position position)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			_position = position;
			_account = account;
		}

		/// <summary>
		/// A block row: Position is null, Time is empty and Detailed is false.
		/// </summary>
		public OrdinaryPositionWrapper(IAccountOrBlock account, ABAggregatedPosition position)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			_abPosition = position;
			_account = account;
		}

		/// <summary>The wrapped account position, or null for a block's aggregated position.</summary>
		public Position Position => _position;

		public IAccountOrBlock Account => _account;
		public Contract Contract => _position != null ? _position.Contract : _abPosition.Contract;
		public Contract PositionContract => Contract.PositionContract;
		public string DisplayContractSymbol => _position != null ? _position.DisplayContractSymbol : Contract.Symbol;
		public bool Detailed => _position != null && _position.Detailed;
		public IPositionWrapper Parent => _parent;

		public double RealizedCommissions => _position != null ? _position.RealizedCommissions : _abPosition.RealizedCommissions;
		public double OpenCommissions => _position != null ? _position.OpenCommissions : _abPosition.OpenCommissions;
		public VolPrice Long => _position != null ? _position.Long : _abPosition.Long;
		public VolPrice Short => _position != null ? _position.Short : _abPosition.Short;
		public VolPrice Net => _position != null ? _position.Net : _abPosition.Net;
		public VolPrice Prev => _position != null ? _position.Prev : _abPosition.Prev;
		public DateTime Date => _position != null ? _position.Date : _abPosition.Date;
		public PositionTime Time => _position != null ? _position.Time : PositionTime.Empty;
		/// <summary>
		/// A block row gets a new empty list on each call, so anything added to it is not kept.
		/// </summary>
		public PositionFillList Fills => _position != null ? _position.Fills : new PositionFillList();

		public double CurrencyNetGain => _position != null ? _position.CurrencyNetGain : _abPosition.CurrencyNetGain;
		public double NetGain => CurrencyNetGain;
		public double CurrencyOTE => _position != null ? _position.CurrencyOTE : _abPosition.CurrencyOTE;
		public double OTE => CurrencyOTE;
		/// <summary>
		/// For example, a realized gain of 150 and an OTE of -40 give 110.
		/// </summary>
		public double CurrencyGain => CurrencyNetGain + CurrencyOTE;
		public double Gain => CurrencyGain;
		public double CurrencySettlePnL => _position != null ? _position.CurrencySettlePnL : _abPosition.CurrencySettlePnL;
		public double SettlePnL => CurrencySettlePnL;
		public double CurrencyInitialMargin => _position != null ? _position.CurrencyInitialMargin : _abPosition.CurrencyInitialMargin;
		public double InitialMargin => CurrencyInitialMargin;
		public double CurrencyMaintenanceMargin => _position != null ? _position.CurrencyMaintenanceMargin : _abPosition.CurrencyMaintenanceMargin;
		public double MaintenanceMargin => CurrencyMaintenanceMargin;

		public double ContractSize => Contract.ContractSize;
		/// <summary>The contract's last price, or 0 while it has none.</summary>
		public double MarketPrice => Contract.CurrentPrice != null ? Contract.CurrentPrice.LastPrice : 0;
		/// <summary>What the open volume cost at its average price.</summary>
		public double CurrencyCostBasis => Net.Price * Net.Volume * ContractSize;
		public double CostBasis => CurrencyCostBasis;
		/// <summary>The open volume at the last price.</summary>
		public double CurrencyMarketValue => MarketPrice * Net.Volume * ContractSize;
		public double MarketValue => CurrencyMarketValue;
		/// <summary>The P/L the open volume would make if closed at the last price.</summary>
		public double CurrencyHypoPnL => CurrencyNetGain + CurrencyOTE;
		public double HypoPnL => CurrencyHypoPnL;

		public DateTime ErrorDate { get; set; }

		/// <summary>
		/// Clears the error mark of this row and of the block row above it, so a changed position
		/// shows afresh.
		/// </summary>
		public void Reset()
		{
			ErrorDate = DateTime.MinValue;
			// Walks up to the block row, so a changed member position also refreshes its block.
			_parent?.Reset();
		}

		public override bool Equals(object obj)
		{
			var other = obj as OrdinaryPositionWrapper;
			if (other == null) return false;
			// Rows are equal when they hold the same object, or have the same contract, account
			// and detailed flag; detailed rows must also have the same date. A position row never
			// equals a block row.
			if (_position != null)
				return _position == other._position || other._position != null && _position.Contract == other._position.Contract && _position.Account == other._position.Account && _position.Detailed == other._position.Detailed && (!_position.Detailed || _position.Date == other._position.Date);
			// Block rows are equal on contract and allocation block.
			return other._abPosition != null && _abPosition.Contract == other._abPosition.Contract && _abPosition.AllocationBlock == other._abPosition.AllocationBlock;
		}

		public override int GetHashCode()
		{
			// Only the contract and account are hashed, so detailed rows of different dates share
			// a hash and Equals tells them apart.
			return Contract.GetHashCode() ^ (_account != null ? _account.Spec.GetHashCode() : 0);
		}

		public int CompareTo(object y)
		{
			return CompareTo(y as IPositionWrapper);
		}

		public virtual int CompareTo(IPositionWrapper another)
		{
			// A null row sorts after this one.
			if (another == null) return -1;
			// Rows are ordered by contract, then account, then date.
			int result = Singleton<ContractComparer>.Instance.Compare(Contract, another.Contract);
			if (result == 0)
				result = Account.CompareTo(another.Account);
			if (result == 0)
				result = Date.CompareTo(another.Date);
			return result;
		}

		public override string ToString()
		{
			return _position != null ? _position.ToString() : _abPosition.ToString();
		}
	}
}
