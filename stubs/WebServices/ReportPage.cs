// Stand-in for the maker's report page (<WebServerUrl>/Reports/Report.aspx), which the Reports menu's
// ReportDialog posts to through the panels' DownloadTSButton: one form field, HiddenQueryString, holding the
// report's ReportName, FromDate and ToDate, AccountID, BaseContract, OrderID_TicketID and Format. The page
// builds the report it names from the fills in WebServices.xml and answers it as an attachment in the
// format asked: CSV, TXT, PDF (the text in Courier) or XLS (an Excel XML spreadsheet).
// Where the data comes from: the maker's reports are made by its web servers from their own trade
// history, not by the trading server; WebServices.xml plays that history (the fills the performance
// analysis reads too, with the trading server stand-in's account and contract ids). The trading
// server's stand-in keeps the fills it makes in memory only and its data.xml holds no trade history, so
// the fills a session makes are not in these reports. The request names no user or session (the dialog
// sends none), so the page serves the account it names.
// Reports: DailyStatement and MonthlyStatement (one account's fills in the period with the profit or
// loss each closes, first in first out, and the balance before and after), OrderHistory (the fills of
// the account, or of every account, of a base contract or an order's ticket). FromDate and ToDate both
// 2100-01-01 stand for the last trade date. A report it can't make answers as the real page does, with
// an HTML page whose message element (RepControl_lblErrorMessage, or the viewer's "no data" element)
// DownloadTSButton shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace WebServices
{
	static class ReportPage
	{
		public const string Path = "/Reports/Report.aspx";

		const string ErrorElement = "RepControl_lblErrorMessage";
		const string NoDataElement = "RepControl_cntGridReportViewer_tblGridReportViewer_trGridReportViewer_tdGridReportViewer_GridReportViewer_divNoData";
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
		static readonly DateTime LastTradeDate = new DateTime(2100, 1, 1);

		class Report
		{
			public readonly List<string> Title = new List<string>();
			public string[] Header;
			public readonly List<string[]> Rows = new List<string[]>();
			public readonly List<string> Footer = new List<string>();
		}

		class Lot
		{
			public int Quantity;
			public double Price;
		}

		public static void Serve(HttpListenerContext context)
		{
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string query;
			Dictionary<string, string> values = Parse(Parse(body).TryGetValue("HiddenQueryString", out query) ? query : "");
			string name = Value(values, "ReportName"), format = (Value(values, "Format") ?? "").ToUpperInvariant();
			if (format != "CSV" && format != "TXT" && format != "PDF" && format != "XLS")
			{
				Page(context, ErrorElement, "The report is not made in the format " + format + ".");
				return;
			}
			string error;
			Report report = Make(name, values, out error);
			if (report == null)
			{
				Page(context, ErrorElement, error);
				return;
			}
			if (report.Rows.Count == 0)
			{
				Page(context, NoDataElement, "No data for the chosen period.");
				return;
			}
			byte[] bytes;
			switch (format)
			{
				case "CSV":
					bytes = Encoding.UTF8.GetBytes(ToCsv(report));
					context.Response.ContentType = "text/csv";
					break;
				case "TXT":
					bytes = Encoding.UTF8.GetBytes(string.Join("\r\n", ToText(report)) + "\r\n");
					context.Response.ContentType = "text/plain";
					break;
				case "PDF":
					bytes = ToPdf(ToText(report));
					context.Response.ContentType = "application/pdf";
					break;
				default:
					bytes = Encoding.UTF8.GetBytes(ToXls(report));
					context.Response.ContentType = "application/vnd.ms-excel";
					break;
			}
			context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + name + "." + format.ToLowerInvariant() + "\"");
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		static Dictionary<string, string> Parse(string query)
		{
			var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				values[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return values;
		}

		static string Value(Dictionary<string, string> values, string name)
		{
			string value;
			return values.TryGetValue(name, out value) && value.Length > 0 ? value : null;
		}

		static Report Make(string name, Dictionary<string, string> values, out string error)
		{
			error = null;
			ServiceData data = ServiceData.Current;
			string account = Value(values, "AccountID"), baseSymbol = Value(values, "BaseContract"), ticket = Value(values, "OrderID_TicketID");
			int accountID = account != null ? int.Parse(account, Invariant) : 0;
			var fills = data.Fills.Where(f => account == null || f.AccountID == accountID).OrderBy(f => f.Time).ThenBy(f => f.ID).ToList();
			if (name == "OrderHistory")
				fills = fills.Where(f => (baseSymbol == null || string.Equals(BaseSymbol(data, f), baseSymbol, StringComparison.OrdinalIgnoreCase))
					&& (ticket == null || f.Ticket == int.Parse(ticket, Invariant))).ToList();
			else if (name != "DailyStatement" && name != "MonthlyStatement")
			{
				error = "Unknown report " + name + ".";
				return null;
			}
			else if (account == null)
			{
				error = "Choose an account.";
				return null;
			}

			var report = new Report();
			report.Title.Add(name == "OrderHistory" ? "Order History" : name == "DailyStatement" ? "Daily Statement" : "Monthly Statement");
			report.Title.Add("Account: " + (account ?? "all accounts"));
			DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
			string fromText = Value(values, "FromDate"), toText = Value(values, "ToDate");
			if (fromText != null && toText != null)
			{
				from = DateTime.Parse(fromText, Invariant);
				to = DateTime.Parse(toText, Invariant);
				if (from == LastTradeDate && to == LastTradeDate)
					from = to = fills.Count > 0 ? fills.Last().Time.Date : DateTime.UtcNow.Date;
				report.Title.Add("Period: " + Date(from) + " - " + Date(to));
				// A date without a time takes in the whole of its last day.
				if (to.TimeOfDay == TimeSpan.Zero)
					to = to.AddDays(1);
			}

			if (name == "OrderHistory")
			{
				report.Header = new[] { "Account", "Time", "Symbol", "Quantity", "Price", "Commission" };
				foreach (FillEntry f in fills.Where(f => f.Time >= from && f.Time < to))
					report.Rows.Add(new[] { f.AccountID.ToString(Invariant), Time(f.Time), f.Symbol, f.Quantity.ToString(Invariant), Number(f.Price), Number(f.Commission) });
				return report;
			}

			// The statement: each fill's realized profit or loss needs the fills before the period too
			// (and the opening balance those before From, which may come after To: then the period is empty).
			Dictionary<FillEntry, double> realized = Realized(fills);
			double initial;
			data.InitialLiquidity.TryGetValue(accountID, out initial);
			double opening = initial + fills.Where(f => f.Time < from).Sum(f => realized[f] - f.Commission);
			var period = fills.Where(f => f.Time >= from && f.Time < to).ToList();
			report.Title.Add("Opening balance: " + Number(opening));
			report.Header = new[] { "Time", "Symbol", "Quantity", "Price", "Commission", "Realized P&L" };
			foreach (FillEntry f in period)
				report.Rows.Add(new[] { Time(f.Time), f.Symbol, f.Quantity.ToString(Invariant), Number(f.Price), Number(f.Commission), Number(realized[f]) });
			report.Footer.Add("Commission: " + Number(period.Sum(f => f.Commission)));
			report.Footer.Add("Realized P&L: " + Number(period.Sum(f => realized[f])));
			report.Footer.Add("Closing balance: " + Number(opening + period.Sum(f => realized[f] - f.Commission)));
			return report;
		}

		static string BaseSymbol(ServiceData data, FillEntry fill)
		{
			string symbol;
			return data.BaseSymbols.TryGetValue(fill.BaseContractID, out symbol) ? symbol : null;
		}

		/// <summary>The profit or loss each fill realizes, closing the account's oldest open fills first.</summary>
		static Dictionary<FillEntry, double> Realized(IEnumerable<FillEntry> fills)
		{
			var result = new Dictionary<FillEntry, double>();
			foreach (var contractFills in fills.GroupBy(f => new { f.AccountID, f.ContractID }))
			{
				var open = new List<Lot>();
				foreach (FillEntry fill in contractFills)
				{
					double pnl = 0;
					int left = fill.Quantity;
					while (left != 0 && open.Count > 0 && Math.Sign(open[0].Quantity) != Math.Sign(left))
					{
						Lot first = open[0];
						int quantity = Math.Min(Math.Abs(left), Math.Abs(first.Quantity));
						pnl += (fill.Price - first.Price) * quantity * Math.Sign(first.Quantity) * fill.ContractSize;
						first.Quantity -= quantity * Math.Sign(first.Quantity);
						left -= quantity * Math.Sign(left);
						if (first.Quantity == 0)
							open.RemoveAt(0);
					}
					if (left != 0)
						open.Add(new Lot { Quantity = left, Price = fill.Price });
					result[fill] = pnl;
				}
			}
			return result;
		}

		static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", Invariant);
		}

		static string Date(DateTime time)
		{
			return time.ToString(time.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", Invariant);
		}

		static string Number(double value)
		{
			return value.ToString("0.00##", Invariant);
		}

		static void Page(HttpListenerContext context, string element, string message)
		{
			byte[] bytes = Encoding.UTF8.GetBytes("<html><body><span id=\"" + element + "\">" + WebUtility.HtmlEncode(message) + "</span></body></html>");
			context.Response.ContentType = "text/html; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		static IEnumerable<string[]> Records(Report report)
		{
			return report.Title.Select(t => new[] { t }).Concat(new[] { report.Header }).Concat(report.Rows).Concat(report.Footer.Select(t => new[] { t }));
		}

		static string ToCsv(Report report)
		{
			var text = new StringBuilder();
			foreach (string[] record in Records(report))
				text.Append(string.Join(",", record.Select(v => v.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? v : "\"" + v.Replace("\"", "\"\"") + "\"")) + "\r\n");
			return text.ToString();
		}

		/// <summary>The report as lines of text, its table in columns.</summary>
		static List<string> ToText(Report report)
		{
			int[] widths = report.Header.Select((h, i) => report.Rows.Select(r => r[i].Length).Concat(new[] { h.Length }).Max()).ToArray();
			Func<string[], string> line = r => string.Join("  ", r.Select((v, i) => v.PadRight(widths[i]))).TrimEnd();
			var lines = new List<string>(report.Title) { "", line(report.Header) };
			lines.AddRange(report.Rows.Select(line));
			lines.Add("");
			lines.AddRange(report.Footer);
			return lines;
		}

		static string ToXls(Report report)
		{
			XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
			double number;
			var workbook = new XElement(ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", ss.NamespaceName),
				new XElement(ss + "Worksheet", new XAttribute(ss + "Name", "Report"),
					new XElement(ss + "Table", Records(report).Select(r => new XElement(ss + "Row", r.Select(v => new XElement(ss + "Cell",
						new XElement(ss + "Data", new XAttribute(ss + "Type", double.TryParse(v, NumberStyles.Float, Invariant, out number) ? "Number" : "String"), v))))))));
			return "<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n" + workbook;
		}

		/// <summary>A PDF of the lines in Courier, on landscape A4 pages of 45 lines.</summary>
		static byte[] ToPdf(List<string> lines)
		{
			var pages = new List<List<string>>();
			for (int i = 0; i < lines.Count; i += 45)
				pages.Add(lines.Skip(i).Take(45).ToList());
			var objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>"
			};
			foreach (List<string> page in pages)
			{
				string content = "BT /F1 10 Tf 12 TL 36 560 Td " + string.Concat(page.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
				objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
			}
			var pdf = new StringBuilder("%PDF-1.4\n");
			var offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10", Invariant)).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			return Encoding.ASCII.GetBytes(pdf.ToString());
		}
	}
}
