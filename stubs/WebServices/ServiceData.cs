// Stand-in for the maker's web servers: their database, read from WebServices.xml beside the program (the
// versions of the program and of each plugin with their release notes and installers, the activity
// monitor's parameters, chart patterns, the fills the performance analysis and the reports are computed from), and
// what the program posts to it (activity, error reports), kept in memory and in posted/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace WebServices
{
	/// <summary>One version of the program (IsPlugin false) or of a plugin.</summary>
	public class VersionEntry
	{
		public bool IsPlugin;
		public int? BrandID;
		public int ClientTypeID;
		public string Branch;
		public string Title;
		public string Description;
		public Version Version;
		public DateTime Date;
		public bool IsCritical;
		/// <summary>The installer's name in files/.</summary>
		public string File;
		public string UserManualUrl;
		public string MinVersion;
		public string MaxVersion;
		public string ReleaseNotes;

		/// <summary>Whether this plugin version runs with that version of the program.</summary>
		public bool Supports(Version programVersion)
		{
			return (string.IsNullOrEmpty(MinVersion) || new Version(MinVersion) <= programVersion)
				&& (string.IsNullOrEmpty(MaxVersion) || programVersion <= new Version(MaxVersion));
		}
	}

	/// <summary>One fill of an account, as the performance analysis reads it.</summary>
	public class FillEntry
	{
		public int ID;
		public int AccountID;
		public int ContractID;
		public int BaseContractID;
		public string Symbol;
		public DateTime Time;
		public int Quantity;
		public double Price;
		public double Commission;
		public double TickSize;
		public double ContractSize;
		public int CurrencyID;
		public string Currency;
		/// <summary>The ticket of the order the fill is of; 0 when the data names none.</summary>
		public int Ticket;
	}

	public class ErrorReport
	{
		public string Sender;
		public string Description;
		/// <summary>The program's configuration, unzipped.</summary>
		public string Configuration;
		public DateTime Received;
	}

	public class ServiceData
	{
		public static ServiceData Current { get; private set; }

		public readonly List<VersionEntry> Versions = new List<VersionEntry>();
		public readonly List<XElement> ChartPatterns = new List<XElement>();
		public readonly List<FillEntry> Fills = new List<FillEntry>();
		/// <summary>Each account's net liquidity at the start of the data, by currency id.</summary>
		public readonly Dictionary<int, double> InitialLiquidity = new Dictionary<int, double>();
		/// <summary>The users the services know, by name, with their passwords.</summary>
		public readonly Dictionary<string, string> Users = new Dictionary<string, string>();
		/// <summary>The base contracts' symbols, by id, as the reports filter on them.</summary>
		public readonly Dictionary<int, string> BaseSymbols = new Dictionary<int, string>();
		public XElement ActivityMonitor;
		public string FilesFolder;
		public string PostedFolder;

		readonly List<XElement> m_activity = new List<XElement>();
		readonly List<ErrorReport> m_errorReports = new List<ErrorReport>();

		public static string DefaultPath
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(ServiceData).Assembly.Location), "WebServices.xml"); }
		}

		/// <summary>The address the installers' links start with; set when the server starts.</summary>
		public static string BaseUrl;

		public static void Load(string path)
		{
			XElement root = XDocument.Load(path).Root;
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));
			var data = new ServiceData
			{
				FilesFolder = Path.Combine(folder, "files"),
				PostedFolder = Path.Combine(folder, "posted"),
				ActivityMonitor = root.Element("activityMonitor")
			};
			foreach (XElement e in root.Elements("version").Concat(root.Elements("plugin")))
			{
				data.Versions.Add(new VersionEntry
				{
					IsPlugin = e.Name == "plugin",
					BrandID = e.Attribute("brand") != null ? (int?)(int)e.Attribute("brand") : null,
					ClientTypeID = (int)e.Attribute("client"),
					Branch = (string)e.Attribute("branch") ?? "main",
					Title = (string)e.Attribute("title"),
					Description = (string)e.Attribute("description"),
					Version = new Version((string)e.Attribute("version")),
					Date = DateTime.Parse((string)e.Attribute("date"), CultureInfo.InvariantCulture),
					IsCritical = (bool?)e.Attribute("critical") ?? false,
					File = (string)e.Attribute("file"),
					UserManualUrl = (string)e.Attribute("userManual"),
					MinVersion = (string)e.Attribute("minVersion"),
					MaxVersion = (string)e.Attribute("maxVersion"),
					ReleaseNotes = ((string)e.Element("releaseNotes") ?? "").Trim()
				});
			}
			data.ChartPatterns.AddRange(root.Elements("chartPattern"));
			foreach (XElement e in root.Elements("user"))
				data.Users[(string)e.Attribute("name")] = (string)e.Attribute("password");
			foreach (XElement e in root.Elements("initialLiquidity"))
				data.InitialLiquidity[(int)e.Attribute("account")] = (double)e.Attribute("value");
			foreach (XElement e in root.Elements("fill"))
			{
				data.Fills.Add(new FillEntry
				{
					ID = (int)e.Attribute("id"),
					AccountID = (int)e.Attribute("account"),
					ContractID = (int)e.Attribute("contract"),
					BaseContractID = (int)e.Attribute("baseContract"),
					Symbol = (string)e.Attribute("symbol"),
					// Fills are dated relative to today, so every period has its trades.
					Time = DateTime.UtcNow.Date.AddDays(-(int)e.Attribute("daysAgo")) + TimeSpan.Parse((string)e.Attribute("at"), CultureInfo.InvariantCulture),
					Quantity = (int)e.Attribute("quantity"),
					Price = (double)e.Attribute("price"),
					Commission = (double?)e.Attribute("commission") ?? 0,
					TickSize = (double)e.Attribute("tickSize"),
					ContractSize = (double)e.Attribute("contractSize"),
					CurrencyID = (int)e.Attribute("currencyID"),
					Currency = (string)e.Attribute("currency"),
					Ticket = (int?)e.Attribute("ticket") ?? 0
				});
			}
			foreach (XElement e in root.Elements("baseContract"))
				data.BaseSymbols[(int)e.Attribute("id")] = (string)e.Attribute("symbol");
			Current = data;
		}

		/// <summary>Whether the name and password are those of a known user.</summary>
		public bool IsAuthorized(string userName, string password)
		{
			string known;
			return userName != null && Users.TryGetValue(userName, out known) && known == password;
		}

		public string LinkOf(VersionEntry entry)
		{
			return string.IsNullOrEmpty(entry.File) ? null : BaseUrl + "files/" + entry.File;
		}

		/// <summary>Keeps one activity event (the posted element) and appends it to posted/activity.xml.</summary>
		public void AddActivity(XElement eventData)
		{
			lock (m_activity)
			{
				m_activity.Add(eventData);
				Directory.CreateDirectory(PostedFolder);
				File.AppendAllText(Path.Combine(PostedFolder, "activity.xml"), eventData.ToString(SaveOptions.DisableFormatting) + Environment.NewLine);
			}
		}

		public XElement[] Activity
		{
			get { lock (m_activity) return m_activity.ToArray(); }
		}

		/// <summary>Keeps an error report and writes it to posted/error-N.txt.</summary>
		public void AddErrorReport(ErrorReport report)
		{
			lock (m_errorReports)
			{
				m_errorReports.Add(report);
				Directory.CreateDirectory(PostedFolder);
				File.WriteAllText(Path.Combine(PostedFolder, "error-" + m_errorReports.Count + ".txt"),
					"Sender: " + report.Sender + Environment.NewLine + "Received: " + report.Received.ToString("u") + Environment.NewLine + Environment.NewLine
					+ report.Description + Environment.NewLine + Environment.NewLine + report.Configuration);
			}
		}

		public ErrorReport[] ErrorReports
		{
			get { lock (m_errorReports) return m_errorReports.ToArray(); }
		}

		public static string ToXml(DateTime value)
		{
			return XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind);
		}

		public static string ToXml(double value)
		{
			return XmlConvert.ToString(value);
		}
	}
}
