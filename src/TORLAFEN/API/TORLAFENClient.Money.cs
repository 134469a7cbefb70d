using System;
using System.Collections.Generic;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// The money of the session's accounts: balances and positions as the server keeps them; each
	/// fill comes as the position and balance after it, from which the position's fills, its lots
	/// (detailed positions) and its realized P/L are kept here.
	/// </summary>
	public partial class TORLAFENClient
	{
		readonly List<Account> moneyAccounts = new List<Account>();

		public event OnPositionChangedEvent OnAvgPositionChanged;
		public event OnPositionChangedEvent OnDetailedPositionChanged;
		public event OnBalanceChangedEvent OnBalanceChanged;
		public event OnAccountSummaryChangedEvent OnAccountSummaryChanged;

		/// <summary>Takes the snapshot's positions and cash, then asks the server for each account's balances and positions.</summary>
		partial void InitMoney(APIData data)
		{
			if (data.Accounts == null) return;
			foreach (var item in data.Accounts)
			{
				var account = FindAccount(item.ID);
				if (account == null) continue;
				lock (moneyAccounts) moneyAccounts.Add(account);
				Send(new ClientRequest { Account = new AccountRequest { Account = new Data.Account { ID = item.ID } } });
			}
			if (data.CashHistory != null)
				foreach (var balance in data.CashHistory) ApplyBalance(balance);
			if (data.Positions != null)
				foreach (var position in data.Positions) ApplyPosition(position, 0);
			if (data.PrevPositions != null)
				foreach (var prev in data.PrevPositions) ApplyPrevPosition(prev);
			if (data.Fills != null)
				foreach (var fill in data.Fills) CountFill(FindFill(fill.ID));
			if (data.PortfolioMargins != null)
				foreach (var margin in data.PortfolioMargins) ApplyPortfolioMargin(margin);
		}

		partial void ProcessAccount(AccountRequest response)
		{
			if (response.AccountData != null)
			{
				if (response.AccountData.Balances != null)
					foreach (var balance in response.AccountData.Balances) ApplyBalance(balance);
				if (response.AccountData.Positions != null)
					foreach (var position in response.AccountData.Positions) ApplyPosition(position, 0);
				if (response.AccountData.PortfolioMargins != null)
					foreach (var margin in response.AccountData.PortfolioMargins) ApplyPortfolioMargin(margin);
			}
			if (response.SpanMargin != null)
				ApplyPortfolioMargin(response.SpanMargin);
			if (response.Position != null)
				ApplyPosition(response.Position, response.Balance != null ? response.Balance.RelatedFillID : 0);
			if (response.Balance != null)
				ApplyBalance(response.Balance);
		}

		partial void ResetMoney()
		{
			lock (moneyAccounts)
			{
				foreach (var account in moneyAccounts)
				{
					account.Balances.Clear();
					account.AvgPositions.Clear();
					account.DetailedPositions.Clear();
				}
				moneyAccounts.Clear();
			}
			ResetMarketData();
		}

		/// <summary>Data.Balance carries the cash (Cash), the day's realized P/L (Amount) and an equity account's figures (EquityBalance).</summary>
		void ApplyBalance(Data.Balance data)
		{
			var account = FindAccount(data.AccountID);
			var currency = Currencies[data.CurrencyID];
			if (account == null) return;
			var balance = account.Balances.Get(account, currency, account.Type == Data.AccountType.Equity ? () => new EquityBalance(account, currency, false) : (System.Func<Balance>)null);
			if (data.Cash != null) balance.Cash = data.Cash.Value;
			balance.RealizedPnL = data.Amount;
			if (data.EquityBalance != null) balance.EquityFigures = data.EquityBalance;
			account.AddUpBalances();
			Raise(() => OnBalanceChanged?.Invoke(account, currency));
			Raise(() => OnAccountSummaryChanged?.Invoke(account, currency));
		}

		/// <summary>The account's portfolio margin now; a hypothetical one is not the account's.</summary>
		void ApplyPortfolioMargin(Data.PortfolioMargin data)
		{
			var account = FindAccount(data.AccountID);
			if (account == null || data.Hypothetical) return;
			account.PortfolioMargin.Current = new PortfolioMarginValues(data);
			Raise(() => OnAccountSummaryChanged?.Invoke(account, account.BaseCurrency));
		}

		void ApplyPrevPosition(Data.Position data)
		{
			var position = AvgPosition(data.AccountID, data.ContractID);
			if (position == null) return;
			position.Prev = new VolPrice(data.Quantity, data.Price) { TimeStamp = data.Date };
			Raise(() => OnAvgPositionChanged?.Invoke(position.Account, position));
		}

		/// <summary>
		/// A fill of the day before the log-on counts in its position's bought or sold, as it did when it came;
		/// the position's realized P/L is then what was sold less what was bought, plus the position now at its
		/// average price less the one at the start of the day (what the fills realized one by one).
		/// </summary>
		static void CountFill(Fill fill)
		{
			var position = fill != null && fill.Active && fill.Order.Account != null ? fill.Order.Account.AvgPositions[fill.Contract] : null;
			if (position == null) return;
			if (fill.Order.IsBuySide)
				position.Long = Add(position.Long, fill.Quantity, fill.Price, fill.Timestamp);
			else
				position.Short = Add(position.Short, fill.Quantity, fill.Price, fill.Timestamp);
			position.CurrencyNetGain = (position.Short.Volume * position.Short.Price - position.Long.Volume * position.Long.Price
				+ position.Net.Volume * position.Net.Price - position.Prev.Volume * position.Prev.Price) * position.Contract.ContractSize;
		}

		Position AvgPosition(int accountID, int contractID)
		{
			var account = FindAccount(accountID);
			var contract = FindContract(contractID);
			if (account == null || contract == null) return null;
			var position = account.AvgPositions[contract];
			if (position == null)
				account.AvgPositions.Set(contract, position = new Position(account, contract, false));
			return position;
		}

		/// <summary>The server's position after a fill (fillID), or as it stands (fillID 0).</summary>
		void ApplyPosition(Data.Position data, int fillID)
		{
			var position = AvgPosition(data.AccountID, data.ContractID);
			if (position == null) return;
			var account = position.Account;
			var contract = position.Contract;
			var old = position.Net;
			int delta = data.Quantity - old.Volume;
			var changedLots = new List<Position>();
			var lots = account.DetailedPositions[contract];
			if (lots == null)
				account.DetailedPositions.Set(contract, lots = new PositionList());
			if (delta != 0 && fillID != 0)
			{
				var fill = FindFill(fillID);
				bool opening = old.Volume == 0 || Math.Sign(delta) == Math.Sign(old.Volume);
				// The price of the volume the fill added, which the new average tells when the fill
				// only adds or turns the position.
				double price = fill != null ? fill.Price
					: !opening && Math.Sign(data.Quantity) == Math.Sign(old.Volume) ? old.Price
					: opening ? (data.Price * data.Quantity - old.Price * old.Volume) / delta : data.Price;
				var positionFill = new PositionFill(fillID, delta, price, old);
				position.Fills.Add(positionFill);
				if (delta > 0)
					position.Long = Add(position.Long, delta, price, data.Date);
				else
					position.Short = Add(position.Short, -delta, price, data.Date);
				double commission = fill != null ? fill.Commission : 0;
				if (opening)
					position.OpenCommissions += commission;
				else
				{
					position.RealizedCommissions += commission;
					position.CurrencyNetGain += Realized(contract, old.Price, price, Math.Min(Math.Abs(delta), Math.Abs(old.Volume)), old.Volume);
				}
				ApplyToLots(account, contract, lots, positionFill, delta, price, data.Date, changedLots);
			}
			else if (fillID == 0)
			{
				lots.Clear();
				if (data.Quantity != 0)
				{
					var lot = Lot(account, contract, data.Quantity, data.Price, data.Date);
					lots.Add(lot);
					changedLots.Add(lot);
				}
			}
			position.Net = new VolPrice(data.Quantity, data.Price) { TimeStamp = data.Date };
			position.Date = data.Date;
			if (data.Quantity != 0)
				PriceForPnL(contract);
			if (old.Volume == 0 && data.Quantity != 0)
				position.Time = new PositionTime { UtcTimeOpen = data.Date };
			else if (data.Quantity == 0)
				position.Time = new PositionTime { UtcTimeOpen = position.Time.UtcTimeOpen, UtcTimeClose = data.Date };
			Raise(() => OnAvgPositionChanged?.Invoke(account, position));
			foreach (var lot in changedLots)
				Raise(() => OnDetailedPositionChanged?.Invoke(account, lot));
			Raise(() => OnAccountSummaryChanged?.Invoke(account, contract.Currency));
		}

		/// <summary>A fill adds a lot, or closes the oldest lots first (and opens one with what turns the position).</summary>
		static void ApplyToLots(Account account, Contract contract, PositionList lots, PositionFill fill, int delta, double price, DateTime date, List<Position> changed)
		{
			int left = Math.Abs(delta);
			while (left > 0 && lots.Count > 0 && Math.Sign(lots[0].Net.Volume) != Math.Sign(delta))
			{
				var lot = lots[0];
				int closed = Math.Min(left, Math.Abs(lot.Net.Volume));
				lot.CurrencyNetGain += Realized(contract, lot.Net.Price, price, closed, lot.Net.Volume);
				lot.Net = new VolPrice(lot.Net.Volume - Math.Sign(lot.Net.Volume) * closed, lot.Net.Price) { TimeStamp = date };
				lot.Fills.Add(fill);
				if (lot.Net.Volume == 0)
				{
					lots.RemoveAt(0);
					lot.Time = new PositionTime { UtcTimeOpen = lot.Time.UtcTimeOpen, UtcTimeClose = date };
				}
				changed.Add(lot);
				left -= closed;
			}
			if (left > 0)
			{
				var lot = Lot(account, contract, Math.Sign(delta) * left, price, date);
				lot.Fills.Add(fill);
				lots.Add(lot);
				changed.Add(lot);
			}
		}

		static Position Lot(Account account, Contract contract, int volume, double price, DateTime date)
		{
			var lot = new Position(account, contract, true) { Date = date, Time = new PositionTime { UtcTimeOpen = date } };
			lot.Net = new VolPrice(volume, price) { TimeStamp = date };
			if (volume > 0) lot.Long = lot.Net;
			else lot.Short = new VolPrice(-volume, price) { TimeStamp = date };
			return lot;
		}

		static VolPrice Add(VolPrice side, int volume, double price, DateTime date)
		{
			int total = side.Volume + volume;
			return new VolPrice(total, (side.Price * side.Volume + price * volume) / total) { TimeStamp = date };
		}

		static double Realized(Contract contract, double openPrice, double closePrice, int closed, int openVolume)
		{
			return (closePrice - openPrice) * closed * Math.Sign(openVolume) * contract.ContractSize;
		}

		/// <summary>A new price moves the market price and open P/L of the positions (and lots) in the contract and of the accounts holding it.</summary>
		void PriceMovedPositions(Contract contract)
		{
			List<Account> accounts;
			lock (moneyAccounts) accounts = new List<Account>(moneyAccounts);
			foreach (var account in accounts)
			{
				var position = account.AvgPositions[contract];
				if (position == null) continue;
				Raise(() => OnAvgPositionChanged?.Invoke(account, position));
				foreach (var lot in account.DetailedPositions[contract] ?? new PositionList())
					Raise(() => OnDetailedPositionChanged?.Invoke(account, lot));
				if (position.Net.Volume != 0)
					Raise(() => OnAccountSummaryChanged?.Invoke(account, contract.Currency));
			}
		}
	}
}
