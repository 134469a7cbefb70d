// Stand-in for the performance-analysis service (<WebServerUrl>/PerformanceAnalyze/PerformanceAnalyzeService.svc):
// computes the report of an account over a period from its fills in WebServices.xml, pairing buys and sells
// first in, first out, with the statistics per currency.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WebServices
{
	static class PerformanceService
	{
		static readonly XNamespace Ns = "http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data";

		public static void Register(Dictionary<string, Func<XElement, XElement>> operations)
		{
			operations["GetAnalyzeReport"] = GetAnalyzeReport;
		}

		class Pair
		{
			public FillEntry Buy, Sell;
			public int Quantity;
			public double PurchaseAndSale, Commission;
			public DateTime Closed;
		}

		static XElement GetAnalyzeReport(XElement call)
		{
			XElement request = WebServer.Arg(call, "request");
			ServiceData data = ServiceData.Current;
			string status = "Done";
			var content = new List<object>();
			if (request == null)
			{
				status = "IncorrectRequest";
			}
			else if (!data.IsAuthorized(WebServer.ArgString(request, "UserName"), WebServer.ArgString(request, "Password")))
			{
				status = "NotAuthorized";
			}
			else
			{
				int accountID = WebServer.ArgInt(request, "AccountID");
				string contract = WebServer.ArgString(request, "ContractID");
				DateTime from, to;
				if (!PeriodOf(WebServer.ArgString(request, "Period") ?? "TodayFIFO", DateTime.UtcNow, out from, out to))
					status = "IncorrectRequest";
				else if (!data.InitialLiquidity.ContainsKey(accountID))
					status = "NoInitialLiq";
				else
					content.AddRange(Report(data, accountID, string.IsNullOrEmpty(contract) ? (int?)null : int.Parse(contract), from, to));
			}
			return WebServer.Response(call, new XElement(WebServer.Tempuri + "GetAnalyzeReportResult",
				new XElement(Ns + "RequestStatus", status), content));
		}

		/// <summary>The period's first moment and the moment after it, in UTC.</summary>
		static bool PeriodOf(string period, DateTime now, out DateTime from, out DateTime to)
		{
			DateTime today = now.Date;
			DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
			DateTime month = new DateTime(today.Year, today.Month, 1);
			to = today.AddDays(1);
			switch (period)
			{
				case "TodayFIFO":
				case "Today": from = today; break;
				case "Yesterday": from = today.AddDays(-1); to = today; break;
				case "ThisWeek": from = monday; break;
				case "LastWeek": from = monday.AddDays(-7); to = monday; break;
				case "ThisMonth": from = month; break;
				case "LastMonth": from = month.AddMonths(-1); to = month; break;
				case "Last3Month": from = today.AddMonths(-3); break;
				case "Last6Month": from = today.AddMonths(-6); break;
				case "Last12Month": from = today.AddMonths(-12); break;
				case "ThisYear": from = new DateTime(today.Year, 1, 1); break;
				case "LastYear": from = new DateTime(today.Year - 1, 1, 1); to = new DateTime(today.Year, 1, 1); break;
				default: from = to; return false;
			}
			return true;
		}

		static IEnumerable<XElement> Report(ServiceData data, int accountID, int? contractID, DateTime from, DateTime to)
		{
			var fills = data.Fills
				.Where(f => f.AccountID == accountID && f.Time >= from && f.Time < to && (contractID == null || f.ContractID == contractID))
				.OrderBy(f => f.Time).ThenBy(f => f.ID).ToList();
			var paired = new Dictionary<int, int>();
			var pairs = new List<Pair>();
			int maxHeld = 0;

			// First in, first out: each fill closes the oldest open fills of the other side.
			foreach (var contractFills in fills.GroupBy(f => f.ContractID))
			{
				var open = new List<FillEntry>();
				int position = 0;
				foreach (FillEntry fill in contractFills)
				{
					paired[fill.ID] = 0;
					int left = Math.Abs(fill.Quantity);
					while (left > 0 && open.Count > 0 && Math.Sign(open[0].Quantity) != Math.Sign(fill.Quantity))
					{
						FillEntry first = open[0];
						int qty = Math.Min(left, Math.Abs(first.Quantity) - paired[first.ID]);
						FillEntry buy = fill.Quantity > 0 ? fill : first, sell = fill.Quantity > 0 ? first : fill;
						pairs.Add(new Pair
						{
							Buy = buy, Sell = sell, Quantity = qty, Closed = fill.Time,
							PurchaseAndSale = (sell.Price - buy.Price) * qty * fill.ContractSize,
							Commission = buy.Commission * qty / Math.Abs(buy.Quantity) + sell.Commission * qty / Math.Abs(sell.Quantity)
						});
						paired[first.ID] += qty;
						paired[fill.ID] += qty;
						left -= qty;
						if (paired[first.ID] == Math.Abs(first.Quantity))
							open.RemoveAt(0);
					}
					if (left > 0)
						open.Add(fill);
					position += fill.Quantity;
					maxHeld = Math.Max(maxHeld, Math.Abs(position));
				}
			}

			var statistics = fills.GroupBy(f => f.CurrencyID).Select(g => Statistics(
				data.InitialLiquidity[accountID], g.First(), pairs.Where(p => p.Buy.CurrencyID == g.Key).OrderBy(p => p.Closed).ToList(),
				g.Sum(f => f.Commission), maxHeld, from, to)).ToList();
			if (statistics.Count == 0)
				yield break;

			yield return new XElement(Ns + "Statistics", statistics);
			yield return new XElement(Ns + "RawData",
				new XElement(Ns + "Transactions", fills.Select(f => new XElement(Ns + "Transaction",
					new XElement(Ns + "FillID", f.ID),
					new XElement(Ns + "ContractID", f.ContractID),
					new XElement(Ns + "BaseContractID", f.BaseContractID),
					new XElement(Ns + "Symbol", f.Symbol),
					new XElement(Ns + "Timestamp", ServiceData.ToXml(f.Time)),
					new XElement(Ns + "Quantity", f.Quantity),
					new XElement(Ns + "PairedQty", paired[f.ID]),
					new XElement(Ns + "Price", ServiceData.ToXml(f.Price)),
					new XElement(Ns + "TickSize", ServiceData.ToXml(f.TickSize)),
					new XElement(Ns + "ContractSize", ServiceData.ToXml(f.ContractSize)),
					new XElement(Ns + "Rate", ServiceData.ToXml(1.0))))),
				new XElement(Ns + "Pairs", pairs.Select(p => new XElement(Ns + "Pair",
					new XElement(Ns + "FillID1", p.Buy.ID),
					new XElement(Ns + "FillID2", p.Sell.ID),
					new XElement(Ns + "BaseContractID", p.Buy.BaseContractID),
					new XElement(Ns + "Symbol", p.Buy.Symbol),
					new XElement(Ns + "Quantity", p.Quantity),
					new XElement(Ns + "PurchaseAndSale", ServiceData.ToXml(p.PurchaseAndSale)),
					new XElement(Ns + "Commission", ServiceData.ToXml(p.Commission))))));
		}

		static XElement Statistics(double initialNetLiq, FillEntry currency, List<Pair> pairs, double totalCommission, int maxHeld, DateTime from, DateTime to)
		{
			double grossProfit = pairs.Where(p => p.PurchaseAndSale > 0).Sum(p => p.PurchaseAndSale);
			double grossLoss = pairs.Where(p => p.PurchaseAndSale < 0).Sum(p => p.PurchaseAndSale);
			double adjustedGrossProfit = pairs.Where(p => p.PurchaseAndSale - p.Commission > 0).Sum(p => p.PurchaseAndSale - p.Commission);
			double adjustedGrossLoss = pairs.Where(p => p.PurchaseAndSale - p.Commission <= 0).Sum(p => p.PurchaseAndSale - p.Commission);
			int winning = pairs.Count(p => p.PurchaseAndSale > 0);
			int losing = pairs.Count(p => p.PurchaseAndSale < 0);

			// Runs of winning and losing trades, and the net liquidity after each trade.
			int winRun = 0, lossRun = 0, maxWinRun = 0, maxLossRun = 0;
			double winSum = 0, lossSum = 0, maxWinSum = 0, maxLossSum = 0;
			double netLiq = initialNetLiq, maxNetLiq = initialNetLiq, maxDrawdown = 0, maxDrawdownPercent = 0;
			DateTime maxDrawdownDate = from;
			foreach (Pair p in pairs)
			{
				if (p.PurchaseAndSale > 0)
				{
					winRun++; winSum += p.PurchaseAndSale; lossRun = 0; lossSum = 0;
				}
				else if (p.PurchaseAndSale < 0)
				{
					lossRun++; lossSum += p.PurchaseAndSale; winRun = 0; winSum = 0;
				}
				maxWinRun = Math.Max(maxWinRun, winRun);
				maxLossRun = Math.Max(maxLossRun, lossRun);
				maxWinSum = Math.Max(maxWinSum, winSum);
				maxLossSum = Math.Min(maxLossSum, lossSum);

				netLiq += p.PurchaseAndSale - p.Commission;
				maxNetLiq = Math.Max(maxNetLiq, netLiq);
				if (maxNetLiq - netLiq > maxDrawdown)
				{
					maxDrawdown = maxNetLiq - netLiq;
					maxDrawdownPercent = maxNetLiq != 0 ? maxDrawdown / maxNetLiq * 100 : 0;
					maxDrawdownDate = p.Closed;
				}
			}

			double netProfit = grossProfit + grossLoss;
			double adjustedNetProfit = adjustedGrossProfit + adjustedGrossLoss;
			double returnOnInitial = initialNetLiq != 0 ? adjustedNetProfit / initialNetLiq * 100 : 0;
			double years = Math.Max((to - from).TotalDays, 1) / 365.0;
			Func<string, object, XElement> e = (name, value) => new XElement(Ns + name,
				value is double ? ServiceData.ToXml((double)value) : value is DateTime ? ServiceData.ToXml((DateTime)value) : value);
			return new XElement(Ns + "PrecalculatedStatistics",
				e("AdjustedGrossLoss", adjustedGrossLoss),
				e("AdjustedGrossProfit", adjustedGrossProfit),
				e("AdjustedNetProfit", adjustedNetProfit),
				e("AnnualReturnRate", returnOnInitial / years),
				e("AnnualReturnRateCapitalization", (Math.Pow(1 + returnOnInitial / 100, 1 / years) - 1) * 100),
				e("AvgLosingTrade", losing > 0 ? grossLoss / losing : 0.0),
				e("AvgTradeNetProfit", pairs.Count > 0 ? adjustedNetProfit / pairs.Count : 0.0),
				e("AvgWinningTrade", winning > 0 ? grossProfit / winning : 0.0),
				e("EndDate", to),
				e("FromDate", from),
				e("GrossLoss", grossLoss),
				e("GrossProfit", grossProfit),
				new XElement(Ns + "InitialLiqInfo",
					e("CurrencyID", currency.CurrencyID),
					e("Currency", currency.Currency),
					e("Value", initialNetLiq),
					e("Date", from)),
				e("InitialNetLiq", initialNetLiq),
				e("LargestLosingSequence", maxLossSum),
				e("LargestLosingTrade", pairs.Count > 0 ? Math.Min(0, pairs.Min(p => p.PurchaseAndSale)) : 0.0),
				e("LargestWinningSequence", maxWinSum),
				e("LargestWinningTrade", pairs.Count > 0 ? Math.Max(0, pairs.Max(p => p.PurchaseAndSale)) : 0.0),
				e("LosingTrades", losing),
				e("MaxConsecutiveLosingTrade", maxLossRun),
				e("MaxConsecutiveWinningTrade", maxWinRun),
				e("MaxContractsHeld", maxHeld),
				e("MaxDrawdownDate", maxDrawdownDate),
				e("MaxDrawdownPercent", maxDrawdownPercent),
				e("MaxDrawdownValue", maxDrawdown),
				e("MaxNetLiq", maxNetLiq),
				e("NetLiq", netLiq),
				e("ProfitFactor", grossLoss != 0 ? grossProfit / -grossLoss : 0.0),
				e("ReturnOnInitialCapital", returnOnInitial),
				e("TotalCommission", totalCommission),
				e("TotalNetProfit", netProfit),
				e("TradesCount", pairs.Count),
				e("TradingPeriodTicks", (to - from).Ticks),
				e("WinningTrades", winning));
		}
	}
}
