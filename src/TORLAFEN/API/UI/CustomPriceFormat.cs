/*
 * Turns prices into strings using per-symbol overrides of price format and multiplier.
 * ContractPriceFormat holds the overrides, treats -100 as unset and falls back to the contract's
 * own values. CustomPriceFormat keeps the overrides in a serialized list plus a symbol index that
 * it rebuilds lazily from that list, and raises Changed after each Add.
 */
using System.Collections.Generic;
using System;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	public class ContractPriceFormat
	{
		/// <summary>
		/// Any other value, zero or negative included, counts as an override.
		/// </summary>
		public const int DefaultValue = -100;
		[XmlSerializable]
		public string Symbol;
		[XmlSerializable]
		public int CustomFormat = DefaultValue;
		[XmlSerializable]
		public int CustomMultiplier = DefaultValue;

		public ContractPriceFormat() { }

		public ContractPriceFormat(string symbol) { Symbol = symbol; }

		/// <summary>
		/// Looked up by Symbol on every read; Format and Multiplier treat a null result as no
		/// contract.
		/// </summary>
		public Contract Contract { get { return TORLAFENClient.Global.Contracts[Symbol]; } }

		public int Format { get { if (CustomFormat != DefaultValue) return CustomFormat; return Contract == null ? DefaultValue : Contract.PriceFormat; } }
		public int Multiplier { get { if (CustomMultiplier != DefaultValue) return CustomMultiplier; return Contract == null ? DefaultValue : Contract.PriceMultiplier; } }
		/// <summary>
		/// True when neither the overrides nor the contract supply a value, e.g. no overrides and a
		/// symbol whose lookup returns null.
		/// </summary>
		public bool Default { get { return Format == DefaultValue && Multiplier == DefaultValue; } }

		public string PriceToString(Contract contract, double price) { return Strings.AvgPriceToString(CustomFormat == DefaultValue ? contract.PriceFormat : CustomFormat, CustomMultiplier == DefaultValue ? contract.PriceMultiplier : CustomMultiplier, contract.TickSize, price); }
		/// <summary>
		/// The multiplier is negated after it is chosen, so a custom multiplier of 4 is passed as
		/// -4.
		/// </summary>
		public string InvPriceToString(Contract contract, double price) { return Strings.AvgPriceToString(CustomFormat == DefaultValue ? contract.PriceFormat : CustomFormat, -(CustomMultiplier == DefaultValue ? contract.PriceMultiplier : CustomMultiplier), contract.TickSize, price); }
	}

	public class CustomPriceFormatEventArgs : EventArgs
	{
		public ContractPriceFormat ContractPriceFormat;
		public CustomPriceFormatEventArgs(ContractPriceFormat contractPriceFormat) { ContractPriceFormat = contractPriceFormat; }
	}

	public class CustomPriceFormat
	{
		[XmlSerializable]
		public List<ContractPriceFormat> List = new List<ContractPriceFormat>();
		private readonly SortedList<string, ContractPriceFormat> _index = new SortedList<string, ContractPriceFormat>();

		public ContractPriceFormat this[string symbol]
		{
			get
			{
				CheckIndex();
				ContractPriceFormat contractPriceFormat;
				return _index.TryGetValue(symbol, out contractPriceFormat) ? contractPriceFormat : null;
			}
		}

		public event EventHandler<CustomPriceFormatEventArgs> Changed;

		public void Add(ContractPriceFormat cpf)
		{
			CheckIndex();
			// Indexed first, so a duplicate symbol throws from SortedList.Add before the entry
			// reaches List or Changed fires.
			_index.Add(cpf.Symbol, cpf);
			List.Add(cpf);
			OnChanged(cpf);
		}

		private void CheckIndex()
		{
			// Walks backward so RemoveAt doesn't shift unvisited entries; entries whose resolved
			// format and multiplier are both -100 are dropped, and duplicate symbols make Add
			// throw.
			if (_index.Count == 0 && List.Count > 0)
				for (int i = List.Count - 1; i >= 0; i--)
				{
					ContractPriceFormat cpf = List[i];
					if (cpf.Default) List.RemoveAt(i); else _index.Add(cpf.Symbol, cpf);
				}
		}

		public void OnChanged(ContractPriceFormat contractPriceFormat) { if (Changed != null) Changed(this, new CustomPriceFormatEventArgs(contractPriceFormat)); }

		public string PriceToString(Contract contract, double price)
		{
			ContractPriceFormat cpf = this[contract.Symbol];
			if (cpf == null) return contract.IsEquityAsset ? contract.PriceToString(price) : Strings.AvgPriceToString(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, price);
			return cpf.PriceToString(contract, price);
		}

		public string InvPriceToString(Contract contract, double price)
		{
			ContractPriceFormat cpf = this[contract.Symbol];
			// Unlike PriceToString, equity assets get no separate path here.
			return cpf == null ? Strings.AvgPriceToString(contract.PriceFormat, -contract.PriceMultiplier, contract.TickSize, price) : cpf.InvPriceToString(contract, price);
		}
	}
}
