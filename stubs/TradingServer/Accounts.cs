// Stand-in for the trading server's account keeping (it can't be had here): each account's cash and
// realized P/L per currency and its net position per contract, changed by the fills and sent to the
// client as AccountRequest updates with the account's margin; an equity account's balance carries its
// securities' values.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	partial class Session
	{
		/// <summary>
		/// A request naming only an account asks for its balances and positions; the answer carries
		/// them in AccountData.
		/// </summary>
		partial void HandleAccount(AccountRequest request)
		{
			if (request.Account == null) return;
			Send(new ClientResponse { Account = new AccountRequest { Account = request.Account, AccountData = Ledger.Sheet(request.Account.ID) } });
		}

		/// <summary>
		/// The log-on snapshot carries the accounts' positions and cash, so they stand in the client
		/// when its log-on completes (its balances and positions request is answered later).
		/// </summary>
		partial void SnapshotMoney(APIData snapshot)
		{
			snapshot.Positions = new List<Wire.Position>();
			snapshot.CashHistory = new List<Wire.Balance>();
			foreach (var account in snapshot.Accounts)
			{
				var sheet = Ledger.Sheet(account.ID);
				snapshot.Positions.AddRange(sheet.Positions);
				snapshot.CashHistory.AddRange(sheet.Balances);
			}
			// The contracts served on request (options, equities) that the orders and positions are in, an option's underlying first.
			foreach (int id in snapshot.Orders.Select(o => o.ContractID).Concat(snapshot.Positions.Select(p => p.ContractID))
				.SelectMany(id => new[] { Data.FindContract(id)?.ParentID ?? 0, id }).Distinct())
			{
				Wire.Contract contract = Data.FindContract(id);
				if (contract == null || snapshot.Contracts.Contains(contract))
					continue;
				if (!snapshot.BaseContracts.Any(b => b.ID == contract.BaseContractID))
					snapshot.BaseContracts.Add(Data.BaseContracts.First(b => b.ID == contract.BaseContractID));
				snapshot.Contracts.Add(contract);
			}
		}

		partial void OnFill(Wire.Fill fill, Wire.Order order)
		{
			Send(new ClientResponse { Account = Ledger.Apply(fill, order) });
		}
	}

	/// <summary>The balances and positions of every account, shared by all sessions.</summary>
	static class Ledger
	{
		static readonly Dictionary<(int account, int currency), Wire.Balance> balances = new Dictionary<(int, int), Wire.Balance>();
		static readonly Dictionary<(int account, int contract), Wire.Position> positions = new Dictionary<(int, int), Wire.Position>();
		static int lastPositionId;

		public static AccountData Sheet(int accountId)
		{
			lock (balances)
			{
				var data = new AccountData { Balances = new List<Wire.Balance>(), Positions = new List<Wire.Position>() };
				var account = ServerData.Current.Accounts.Find(a => a.ID == accountId);
				if (account == null) return data;
				int currency = account.InitialCurrencyID != 0 ? account.InitialCurrencyID : account.BaseCurrencyID;
				if (!balances.ContainsKey((accountId, currency)))
					balances[(accountId, currency)] = new Wire.Balance { AccountID = accountId, CurrencyID = currency, Date = DateTime.UtcNow, Cash = account.InitialAmount };
				foreach (var balance in balances.Values) if (balance.AccountID == accountId) data.Balances.Add(Copy(balance));
				foreach (var position in positions.Values) if (position.AccountID == accountId) data.Positions.Add(Copy(position));
				data.PortfolioMargins = new List<Wire.PortfolioMargin> { Margin(accountId) };
				return data;
			}
		}

		/// <summary>
		/// Moves the account's net position by the fill (average price kept while it only shrinks,
		/// the fill's price once it turns) and its cash by the realized P/L less the commission.
		/// </summary>
		public static AccountRequest Apply(Wire.Fill fill, Wire.Order order)
		{
			var contract = Market.Contract(fill.ContractID);
			bool buy = order.Side == Wire.OrderSide.Buy || order.Side == Wire.OrderSide.Cover || order.Side == Wire.OrderSide.BuyToCover;
			int qty = buy ? Math.Abs(fill.Quantity) : -Math.Abs(fill.Quantity);
			double size = contract != null && contract.ContractSize > 0 ? contract.ContractSize : 1;
			lock (balances)
			{
				Sheet(order.AccountID);
				Wire.Position position;
				if (!positions.TryGetValue((order.AccountID, fill.ContractID), out position))
					positions[(order.AccountID, fill.ContractID)] = position = new Wire.Position { ID = ++lastPositionId, AccountID = order.AccountID, ContractID = fill.ContractID };
				double realized = 0;
				int old = position.Quantity, now = old + qty;
				if (old == 0 || Math.Sign(old) == Math.Sign(qty))
					position.Price = (position.Price * old + fill.Price * qty) / now;
				else
				{
					realized = (fill.Price - position.Price) * Math.Min(Math.Abs(qty), Math.Abs(old)) * Math.Sign(old) * size;
					if (now == 0) position.Price = 0;
					else if (Math.Sign(now) != Math.Sign(old)) position.Price = fill.Price;
				}
				position.Quantity = now;
				position.Date = fill.Timestamp;

				int currency = contract != null ? contract.CurrencyID : 0;
				Wire.Balance balance;
				if (!balances.TryGetValue((order.AccountID, currency), out balance))
					balances[(order.AccountID, currency)] = balance = new Wire.Balance { AccountID = order.AccountID, CurrencyID = currency, Cash = 0 };
				balance.Amount += realized;
				balance.Cash = (balance.Cash ?? 0) + realized - fill.Commission;
				balance.Date = fill.Timestamp;
				balance.RelatedFillID = fill.ID;
				balance.RelatedContractID = fill.ContractID;
				return new AccountRequest { Operation = AccountOperation.Change, Position = Copy(position), Balance = Copy(balance), SpanMargin = Margin(order.AccountID) };
			}
		}

		/// <summary>
		/// The account's margin over its positions: the contracts' margins by the lots held (no credit
		/// for spreads); the options' net value at the last price.
		/// </summary>
		static Wire.PortfolioMargin Margin(int accountId)
		{
			var margin = new Wire.PortfolioMargin { AccountID = accountId };
			foreach (var position in positions.Values)
			{
				var contract = Market.Contract(position.ContractID);
				if (position.AccountID != accountId || contract == null) continue;
				var rates = ServerData.Current.ContractMargins.Find(m => m.ContractID == contract.ID);
				if (rates != null)
				{
					margin.Initial += Math.Abs(position.Quantity) * rates.Initial;
					margin.Maintenance += Math.Abs(position.Quantity) * rates.Maintenance;
				}
				if (contract.ContractKind == Wire.ContractKind.Option || contract.ContractKind == Wire.ContractKind.EquityOption || contract.ContractKind == Wire.ContractKind.FuturesOption)
					margin.NetOptionValue += position.Quantity * Market.Last(contract.ID) * (contract.ContractSize > 0 ? contract.ContractSize : 1);
			}
			return margin;
		}

		static Wire.Position Copy(Wire.Position p)
		{
			return new Wire.Position { ID = p.ID, AccountID = p.AccountID, ContractID = p.ContractID, Quantity = p.Quantity, Price = p.Price, Date = p.Date };
		}

		static Wire.Balance Copy(Wire.Balance b)
		{
			return new Wire.Balance { AccountID = b.AccountID, CurrencyID = b.CurrencyID, Date = b.Date, Amount = b.Amount, Cash = b.Cash, RelatedFillID = b.RelatedFillID, RelatedContractID = b.RelatedContractID, EquityBalance = Equity(b) };
		}

		/// <summary>
		/// An equity account's figures in the balance's currency (null for other accounts): its
		/// positions at the last price, options by kind, and the cash it can buy with (the stand-in
		/// lends no margin and keeps no money market funds).
		/// </summary>
		static Wire.EquityBalance Equity(Wire.Balance b)
		{
			var account = ServerData.Current.Accounts.Find(a => a.ID == b.AccountID);
			if (account == null || account.Type != Wire.AccountType.Equity) return null;
			double cash = b.Cash ?? 0;
			var figures = new Wire.EquityBalance { CashAvailable = cash, BuyingPower = cash };
			foreach (var position in positions.Values)
			{
				var contract = Market.Contract(position.ContractID);
				if (position.AccountID != b.AccountID || contract == null || contract.CurrencyID != b.CurrencyID) continue;
				double value = position.Quantity * Market.Last(contract.ID) * (contract.ContractSize > 0 ? contract.ContractSize : 1);
				if (contract.ContractKind != Wire.ContractKind.Option && contract.ContractKind != Wire.ContractKind.EquityOption && contract.ContractKind != Wire.ContractKind.FuturesOption)
					figures.OtherSecurityBalance += value;
				else if (position.Quantity > 0 && contract.Put) figures.LongPutOptionsValue += value;
				else if (position.Quantity > 0) figures.LongCallOptionsValue += value;
				else if (contract.Put) figures.ShortPutOptionsValue += value;
				else figures.ShortCallOptionsValue += value;
			}
			double held = figures.OtherSecurityBalance + figures.LongCallOptionsValue + figures.LongPutOptionsValue;
			double securities = figures.OtherSecurityBalance + figures.LongCallOptionsValue + figures.LongPutOptionsValue + figures.ShortCallOptionsValue + figures.ShortPutOptionsValue;
			figures.MarginEquityPercentage = held != 0 ? (cash + securities) * 100 / held : 0;
			return figures;
		}
	}
}
