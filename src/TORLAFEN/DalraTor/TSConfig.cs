using System;
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// The AutoX settings: the capture of strategy e-mails (listener, sender, redirect and
	/// notifications), how captured orders are sent, the workspace/symbol mappings and the remote
	/// API switch. Edited in TSCaptureSettingsForm and kept in the program's storage.
	/// </summary>
	[XmlSerializable]
	public class TSConfig
	{
		public bool Enabled;
		public bool ExtensionEnabled;
		public bool Confirmation;
		/// <summary>The local port the capture server listens on (the strategy platform's SMTP server setting).</summary>
		public int ListenPort = 25;
		/// <summary>Only e-mails whose From field equals this (case-insensitive) are captured.</summary>
		public string FromField = string.Empty;
		public MailSettings RedirectSettings = new MailSettings();
		public string NotificationEmails = string.Empty;
		public bool RedirectMessages;
		public bool AddRedirectComment = true;

		public SendMode SendMode = SendMode.AsIs;
		/// <summary>Seconds before a filled report converts the working order to market.</summary>
		public int FilledTimeout;
		/// <summary>Seconds a fill may wait for the strategy's filled report.</summary>
		public int DesynchronizationTimeout = 30;
		public bool NoMarketCBL;

		public List<AccountMapping> AccountMappings = new List<AccountMapping>();
		public List<SymbolMapping> DefaultSymbolMappings = new List<SymbolMapping>();
		public bool UseExtendedMap;
		public ExtendedMap ExtendedMap = new ExtendedMap();
		public OrderMapConfig OrderMap = new OrderMapConfig();
		public List<string> SignalHistory = new List<string>();

		public TORLAFEN.UI.View.FilterDescription<Log> LastLogFilter = new TORLAFEN.UI.View.FilterDescription<Log>();
		public FilterDescriptionList<Log> LogFilters = new FilterDescriptionList<Log>();

		/// <summary>The mapping of the workspace as the strategy e-mail names it (exact text); null if none.</summary>
		public AccountMapping FindAccount(string Workspace)
		{
			return AccountMappings.Find(delegate(AccountMapping m) { return m.Workspace == Workspace; });
		}

		public void AddSignalToHistory(string Signal)
		{
			if (!string.IsNullOrEmpty(Signal) && !SignalHistory.Contains(Signal))
			{
				SignalHistory.Add(Signal);
				SignalHistory.Sort();
			}
		}
	}
}
