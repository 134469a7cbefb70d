using System;
using System.Collections.Generic;
using System.IO;
using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// Maps a strategy platform's root symbol (TS) to this program's base contract (TORLAFEN), its
	/// continuous contract ("@TS") and a price multiplier.
	/// </summary>
	[XmlSerializable]
	public class SymbolMapping : IComparable<SymbolMapping>
	{
		public string TS = string.Empty;
		public string TORLAFEN = string.Empty;
		public string Continuous = string.Empty;
		public double Multiplier = 1;
		/// <summary>Made from a preferred contract and never edited; such mappings are not saved.</summary>
		public bool IsDefault;

		public SymbolMapping() { }

		public SymbolMapping(string Symbol)
		{
			TS = TORLAFEN = Symbol;
			IsDefault = true;
		}

		public int CompareTo(SymbolMapping other)
		{
			return string.Compare(TS, other.TS, StringComparison.Ordinal);
		}

		public override string ToString()
		{
			return TS + " => " + TORLAFEN;
		}
	}

	/// <summary>
	/// Assigns the orders of one strategy workspace (its path without extension) to an account,
	/// with the workspace's own symbol mappings.
	/// </summary>
	[XmlSerializable]
	public class AccountMapping
	{
		public string Workspace = string.Empty;
		public string Account = string.Empty;
		public List<SymbolMapping> SymbolMappings = new List<SymbolMapping>();

		public AccountMapping() { }

		public AccountMapping(string Workspace, string Account)
		{
			this.Workspace = Workspace;
			this.Account = Account;
		}

		public string WorkspaceName
		{
			get { return Path.GetFileName(Workspace.Replace('\\', '/')); }
		}

		/// <summary>The workspace's own mapping of the TS symbol, else the default one; null if none.</summary>
		public SymbolMapping Find(string TSSymbol)
		{
			Predicate<SymbolMapping> match = delegate(SymbolMapping sm) { return sm.TS == TSSymbol; };
			SymbolMapping res = SymbolMappings.Find(match);
			if (res == null)
				res = CaptureManager.Instance.Config.DefaultSymbolMappings.Find(match);
			return res;
		}
	}

	/// <summary>
	/// A line of the extended map: workspace, TS symbol and interval (empty = any) decide the
	/// account, the contract, the multipliers and the order type mappings of each signal.
	/// </summary>
	[XmlSerializable]
	public class ExtendedMapLine : IComparable<ExtendedMapLine>
	{
		public string Workspace = string.Empty;
		public string TSSymbol = string.Empty;
		public string Interval = string.Empty;
		public string Account = string.Empty;
		/// <summary>A base contract (the month is taken from the TS symbol) or a contract.</summary>
		public string TORLAFENSymbol = string.Empty;
		public double PriceMultiplier = 1;
		public int QtyMultiplier = 1;
		public bool CheckDuplicateSignals;
		public bool DuplicatesBySessionHours;
		public string DefaultSignalOrderMap = NamedOrderMapping.Standard;
		public List<SignalOrderMapping> SignalOrderMap = new List<SignalOrderMapping>();

		public ExtendedMapLine() { }

		public ExtendedMapLine(string Workspace, string TSSymbol, string Interval)
		{
			this.Workspace = Workspace;
			this.TSSymbol = TSSymbol;
			this.Interval = Interval;
		}

		public string WorkspaceName
		{
			get { return Path.GetFileName(Workspace.Replace('\\', '/')); }
		}

		/// <summary>The order type mapping named for the signal, else the line's default.</summary>
		public string FindSignalOrderMap(string Signal)
		{
			SignalOrderMapping m = SignalOrderMap.Find(delegate(SignalOrderMapping s) { return s.Signal == Signal; });
			return m != null ? m.NamedMapping : DefaultSignalOrderMap;
		}

		/// <summary>
		/// The contract for a TS symbol: the mapped contract itself, or the mapped base contract
		/// with the TS symbol's month and year ("ESZ09" or "ESZ9" on "ES" gives "ESZ9"); for a
		/// continuous TS symbol ("@ES") the base contract's first contract.
		/// </summary>
		public Contract GetContract(string TSSymbol)
		{
			string symbol = string.IsNullOrEmpty(TORLAFENSymbol) ? TSSymbol : TORLAFENSymbol;
			Contract contract = TORLAFENClient.Global.Contracts[symbol];
			if (contract != null)
				return contract;

			BaseContract baseContract = TORLAFENClient.Global.BaseContracts[symbol];
			if (baseContract == null)
				return null;
			if (TSSymbol.StartsWith("@"))
				return baseContract.Contracts.Count > 0 ? baseContract.Contracts[0] : null;

			string ts = TSSymbol;
			if (ts.EndsWith(".D"))
				ts = ts.Substring(0, ts.Length - 2);
			if (ts.Length > 2 && ts[ts.Length - 2] == '0')
				ts = ts.Remove(ts.Length - 2, 1);
			if (ts.Length < 3)
				return null;
			return TORLAFENClient.Global.Contracts[baseContract.Symbol + ts.Substring(ts.Length - 2)];
		}

		public int CompareTo(ExtendedMapLine other)
		{
			int res = string.Compare(Workspace, other.Workspace, StringComparison.OrdinalIgnoreCase);
			if (res == 0)
				res = string.Compare(TSSymbol, other.TSSymbol, StringComparison.OrdinalIgnoreCase);
			if (res == 0)
				res = string.Compare(Interval, other.Interval, StringComparison.OrdinalIgnoreCase);
			return res;
		}

		/// <summary>The order type mapping (by name) that a signal's orders go through.</summary>
		[XmlSerializable]
		public class SignalOrderMapping
		{
			public string Signal = string.Empty;
			public string NamedMapping = NamedOrderMapping.Standard;
		}
	}
}
