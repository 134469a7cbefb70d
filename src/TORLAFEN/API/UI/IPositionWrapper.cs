/*
 * Declares a read-only view of a position with its account and contract. It gives volume and price
 * figures for the long, short, net and previous sides, along with profit-and-loss, margin, cost
 * and market figures, most of them in a plain and a Currency-prefixed form. It also exposes fills
 * and a parent link. IPositionWrapperList looks positions up by contract or by position, and two
 * enums list the sort and grouping choices.
 */
using System;
using TORLAFEN.API.Bases;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	using TORLAFEN.API.UI;

	/// <summary>
	/// Both comparison interfaces are required, so positions can be compared as plain objects or as
	/// typed positions.
	/// </summary>
	public interface IPositionWrapper : IComparable, IComparable<IPositionWrapper>
	{
		IAccountOrBlock Account { get; }
		Contract Contract { get; }
		double RealizedCommissions { get; }
		double OpenCommissions { get; }
		VolPrice Long { get; }
		VolPrice Short { get; }
		VolPrice Net { get; }
		VolPrice Prev { get; }
		DateTime Date { get; }
		double CurrencyNetGain { get; }
		double NetGain { get; }
		double CurrencyOTE { get; }
		double OTE { get; }
		double CurrencyGain { get; }
		double Gain { get; }
		double CurrencySettlePnL { get; }
		double SettlePnL { get; }
		bool Detailed { get; }

		string DisplayContractSymbol { get; }
		Contract PositionContract { get; }
		/// <summary>
		/// The only member that can be set.
		/// </summary>
		DateTime ErrorDate { get; set; }
		double InitialMargin { get; }
		double MaintenanceMargin { get; }
		double CurrencyInitialMargin { get; }
		double CurrencyMaintenanceMargin { get; }
		PositionFillList Fills { get; }
		double CurrencyCostBasis { get; }
		double CostBasis { get; }
		double CurrencyMarketValue { get; }
		double MarketValue { get; }
		double CurrencyHypoPnL { get; }
		double HypoPnL { get; }
		double MarketPrice { get; }
		double ContractSize { get; }
		PositionTime Time { get; }
		/// <summary>The block position a member account's position stands under, or null.</summary>
		IPositionWrapper Parent { get; }
		void Reset();
	}

	public interface IPositionWrapperList: IEnumerable<IPositionWrapper>
	{
		IPositionWrapper this[Contract Contract]{ get; }
		IPositionWrapper this[Position Position]{ get; }
	}
}

namespace TORLAFEN.API.UI
{

	public enum OrderByType
	{
		Symbol=0,
		Description,
		Type,
	}
	
	public enum GroupByType
	{
		Group=0,
		Exchange,
		Type,
		Strategy
	}
}
