/*
 * Works out which asset classes (futures, FX, equity) the session, an account or a row belongs to.
 * It uses that to hide grid columns and to choose a trading policy. EntitledAssetClasses ORs
 * together the classes of all loaded accounts and caches the result in _entitledAssetClasses;
 * before any accounts exist it falls back to the saved config. The column helpers wrap an existing
 * Column in a ConditionalColumn whose predicate hides individual cells, and the private subclass
 * can also hide the whole column when the session lacks the class. The GetPolicy overloads turn a
 * contract kind, asset class, account or policy type into a shared singleton IAssetPolicy that
 * lists order types, flags, sides and feature switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using TORLAFEN.API;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
	public static class AssetClassConditions {
		/// <summary>
		/// Cached union of account asset classes; zero means not yet computed, so the getter
		/// rebuilds it on the next read. Being internal, it can also be set or cleared from
		/// elsewhere in the assembly.
		/// </summary>
		internal static AssetClass _entitledAssetClasses;

		/// <summary>
		/// True when more than one bit is set. For a value of 6, log2 truncates to 2 and 2^2 = 4 ≠
		/// 6, giving true; for 4, log2 is 2 and 2^2 = 4, giving false.
		/// </summary>
		public static bool MultiAssetEnvironment {
			get {
				int log2 = (int)Math.Log((int)EntitledAssetClasses, 2);
				return ((int)Math.Pow(2, log2) != (int)EntitledAssetClasses);
			}
		}
		public static AssetClass EntitledAssetClasses
		{
			get
			{
				// If we don't have any accounts yet, use the most recent entitlements from the last session.
				if (TORLAFENClient.Global == null || TORLAFENClient.Global.Accounts.Count == 0) {
					// Masking with FutureAndForex drops any other bits saved from the last
					// session, so before accounts load only futures and FX can be reported.
					if (Global.GlobalConfig != null) {
						return Global.GlobalConfig.LastEntitledAssetClasses & AssetClass.FutureAndForex;
					} else {
						return AssetClass.FutureAndForex;
					}
				}

				// A nonzero cache wins; it only changes when the field itself is reassigned.
				if (_entitledAssetClasses != 0) {
					return _entitledAssetClasses;
				} else {
					// Starts from no bits and ORs in each account's class; once the union equals
					// All, further accounts cannot change the comparison, so the loop stops early.
					AssetClass ac = (AssetClass)0;
					foreach (var acct in TORLAFENClient.Global.Accounts) {
						ac |= GetAssetClass(new AccountOrBlock(acct));
						if (ac == AssetClass.All) {
							break;
						}
					}

					// Cached even when the union stays zero, but a zero cache is treated as empty
					// and recomputed on the next read.
					_entitledAssetClasses = ac;
					return _entitledAssetClasses;
				}
			}
		}

		#region Condition ColumnTypes

		/// <summary>
		/// Shares its name with the UI.View base, so inside this class the unqualified
		/// ConditionalColumn means this subclass. Helpers that only need a row test spell out the
		/// full TORLAFEN.UI.View name.
		/// </summary>
		private class ConditionalColumn<T, TCol> : TORLAFEN.UI.View.ConditionalColumn<T, TCol>
		{
			private readonly AssetClass _availableIn;

			/// <summary>
			/// A row is shown when its asset class shares a bit with availableIn. The GetAssetClass
			/// overloads map a null row to AssetClass.All, so such rows pass whenever All overlaps
			/// availableIn.
			/// </summary>
			public ConditionalColumn(Column<T, TCol> original, AssetClassGetter<T> assetClassGetter, AssetClass availableIn)
				: base(original, obj => (assetClassGetter(obj) & availableIn) > 0
				)
			{
				_availableIn = availableIn;
			}

			/// <summary>
			/// Uses the caller's row predicate instead of an asset-class test, while column
			/// accessibility still follows availableIn.
			/// </summary>
			public ConditionalColumn(Column<T, TCol> original, AssetClass availableIn,
									 Predicate<T> condition) : base(original, condition)
			{
				_availableIn = availableIn;
			}


			/// <summary>
			/// Column-level gate: the column is offered only if the session's entitled classes
			/// share a bit with availableIn, independent of any row test.
			/// </summary>
			public override bool Accessible
			{
				get { return (_availableIn & EntitledAssetClasses) > 0; }
			}
		}

		/// <summary>
		/// Lets the GetAssetClass method group bind to the overload matching T (Contract,
		/// BaseContract, Position or IPositionWrapper).
		/// </summary>
		private delegate AssetClass AssetClassGetter<in T>(T obj);

		#endregion

		public static Column<Contract, TCol> OnlyFx<TCol>(Column<Contract, TCol> original) {
			return new ConditionalColumn<Contract, TCol>(original, GetAssetClass, AssetClass.FX);
		}

		public static Column<Contract, TCol> NonFx<TCol>(Column<Contract, TCol> original) {
			return new ConditionalColumn<Contract, TCol>(original, GetAssetClass, AssetClass.NonFX);
		}

		/// <summary>
		/// A plain row test with no entitlement check: null rows and FX contracts are hidden.
		/// </summary>
		public static Column<Contract, TCol> HasBidAsk<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && (c.BaseContract.ContractKind != ContractKind.Fx));
		}

		public static Column<Contract, TCol> FuturesOnly<TCol>(Column<Contract, TCol> original) {
			return new ConditionalColumn<Contract, TCol>(original, GetAssetClass, AssetClass.Futures);
		}

		/// <summary>
		/// Uses a list of exclusions, so any kind not listed, including combined flag values such
		/// as Spread | Futures, counts as having an expiration.
		/// </summary>
		public static bool HasExpiration(ContractKind contractKind) {
			return contractKind != ContractKind.Index &&
				   contractKind != ContractKind.Fx &&
				   contractKind != ContractKind.External &&
				   contractKind != ContractKind.Security &&
				   contractKind != ContractKind.MutualFund &&
				   contractKind != ContractKind.Com;
		}

		/// <summary>
		/// Exact matches only, so a combined value like Spread | Futures returns false.
		/// </summary>
		public static bool HasOpenInterest(ContractKind contractKind) {
			switch (contractKind) {
				case ContractKind.Futures:
				case ContractKind.Option:
				case ContractKind.FutomSpread:
					return true;
				default:
					return false;
			}
		}

		public static bool HasLastPrice(ContractKind contractKind) {
			return contractKind != ContractKind.TimeAndSales;
		}

		/// <summary>
		/// Dereferences contract, so callers must pass a non-null one. TimeAndSales contracts have
		/// OHLC only on a Day tenor.
		/// </summary>
		public static bool HasOHLC(Contract contract) {
			var kind = contract.BaseContract.ContractKind;
			return kind != ContractKind.MutualFund &&
				kind != ContractKind.External &&
				(kind != ContractKind.TimeAndSales || contract.Tenor == Tenor.Day);
		}

		/// <summary>
		/// Shown for continuous contracts or ones that expire; null rows are hidden.
		/// </summary>
		public static Column<Contract, TCol> HasBaseSymbol<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && (c.IsContinuous || c.HasExpiration));
		}

		public static Column<Contract, TCol> HasExpiration<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && c.HasExpiration);
		}

		public static Column<Contract, TCol> HasOpenInterest<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && HasOpenInterest(c.BaseContract.ContractKind));
		}

		public static Column<Contract, TCol> HasLastPrice<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && HasLastPrice(c.BaseContract.ContractKind));
		}

		public static Column<Contract, TCol> HasOHLC<TCol>(Column<Contract, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<Contract, TCol>(original,
				c => (c != null) && HasOHLC(c));
		}

		/// <summary>
		/// Reads the wrapped contract's own HasExpiration flag rather than checking by kind.
		/// </summary>
		public static Column<ContractOrHeader, TCol> HasExpiration<TCol>(
			Column<ContractOrHeader, TCol> original)
		{
			return new TORLAFEN.UI.View.ConditionalColumn<ContractOrHeader, TCol>(original,
				c => c.contract.HasExpiration);
		}

		public static Column<BaseContract, TCol> NonFx<TCol>(Column<BaseContract, TCol> original) {
			return new ConditionalColumn<BaseContract, TCol>(original, GetAssetClass, AssetClass.NonFX);
		}

		public static Column<BaseContract, TCol> FuturesOnly<TCol>(Column<BaseContract, TCol> original) {
			return new ConditionalColumn<BaseContract, TCol>(original, GetAssetClass, AssetClass.Futures);
		}

		public static Column<Position, TCol> NonFx<TCol>(Column<Position, TCol> original) {
			return new ConditionalColumn<Position, TCol>(original, GetAssetClass, AssetClass.NonFX);
		}

		public static Column<IPositionWrapper, TCol> NonFx<TCol>(Column<IPositionWrapper, TCol> original) {
			return new ConditionalColumn<IPositionWrapper, TCol>(original, GetAssetClass, AssetClass.NonFX);
		}

		/// <summary>
		/// Cost basis is offered for option or equity-asset positions only.
		/// </summary>
		public static Column<IPositionWrapper, TCol> HasCostBasis<TCol>(Column<IPositionWrapper, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<IPositionWrapper, TCol>(original, pos => pos.Contract.IsOption || pos.Contract.IsEquityAsset);
		}
		public static Column<IPositionWrapper, TCol> OptionsOnly<TCol>(Column<IPositionWrapper, TCol> original) {
			return new TORLAFEN.UI.View.ConditionalColumn<IPositionWrapper, TCol>(original, pos => pos.Contract.IsOption);
		}
		internal static Column<PrefContract, TCol> PrefHasNoExpiration<TCol>(Column<PrefContract, TCol> original) {
			// The row is shown when the preference contract's kind passes
			// HasExpiration(ContractKind).
			return new TORLAFEN.UI.View.ConditionalColumn<PrefContract, TCol>(original, c => HasExpiration(c.BaseContract.ContractKind));
		}

		#region GetAssetClass

		/// <summary>
		/// Delegates to the Contract overload through order.Contract.
		/// </summary>
		public static AssetClass GetAssetClass(Order order) {
			return GetAssetClass(order.Contract);
		}

		public static AssetClass GetAssetClass(Contract contract) {
			// A null contract yields All, so asset-class columns keep rows they cannot classify.
			return contract != null ? GetAssetClass(contract.BaseContract) : AssetClass.All;
		}

		public static AssetClass GetAssetClass(Position position) {
			return position != null ? GetAssetClass(position.Contract) : AssetClass.All;
		}

		public static AssetClass GetAssetClass(IPositionWrapper position) {
			return position != null ? GetAssetClass(position.Contract) : AssetClass.All;
		}

		/// <summary>
		/// TimeAndSales is grouped with FX here. Any kind not listed, such as Futures,
		/// FuturesOption or spread combinations, falls to Futures.
		/// </summary>
		public static AssetClass GetAssetClass(BaseContract baseContract) {
			if (baseContract == null) return AssetClass.All;
			switch (baseContract.ContractKind) {
				case ContractKind.Fx:
				case ContractKind.TimeAndSales:
					return AssetClass.FX;
				case ContractKind.Security:
				case ContractKind.Option:
				case ContractKind.EquityOption:
				case ContractKind.Index:
				case ContractKind.MutualFund:
				case ContractKind.External:
					return AssetClass.Equity;
				default:
					return AssetClass.Futures;
			}
		}
		#endregion

		#region Policies

		/// <summary>
		/// Base for the Forex and Futures policies: the derived constructor fills OrderTypeFlags,
		/// and AllOrderFlags is built lazily from it on first read, after the constructor has run.
		/// </summary>
		private abstract class BaseAssetPolice
		{
			private readonly LazyValue<IEnumerable<OrderFlags>> _allOrderFlags;

			public ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>> OrderTypeFlags { get; protected set; }
			public IEnumerable<OrderFlags> AllOrderFlags { get { return _allOrderFlags.Value; } }

			protected BaseAssetPolice()
			{
				// The lazy value merges all per-type flag lists without duplicates. For Forex,
				// Market {None}, Limit {None, AllOrNone, Volume} and Stop {same} merge to None,
				// AllOrNone and Volume.
				_allOrderFlags = new LazyValue<IEnumerable<OrderFlags>>(() =>
				{
					var allOrderFlags = new Set<OrderFlags>();
					foreach (IEnumerable<OrderFlags> flags in OrderTypeFlags.Values) {
						foreach (OrderFlags flag in flags) {
							if (!allOrderFlags.Contains(flag)) allOrderFlags.Add(flag);
						}
					}
					return allOrderFlags.ToArray();
				});
			}
		}

		/// <summary>
		/// Contract between callers and the per-asset policies: permitted order types with their
		/// flags, order sides and formatters, a quantity cap, covered contract kinds, and feature
		/// switches.
		/// </summary>
		public interface IAssetPolicy
		{
			ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>> OrderTypeFlags { get; }
			IEnumerable<OrderFlags> AllOrderFlags { get; }
			bool DOM { get; }
			bool OCO { get; }
			bool OSO { get; }
			bool Compound { get; }
			bool VolumeCharts { get; }
			bool Histogram { get; }
			bool Options { get; }
			bool ModifySupported { get; }
			bool RegionalBBO { get; }
			bool QuoteDetails { get; }
			bool TimeAndSales { get; }
			EnumFormatter<OrderSide> OrderSideFormatter { get; }
			EnumFormatter<OrderSide> OrderSideShortFormatter { get; }
			IEnumerable<OrderSide> OrderSides { get; }
			decimal MaxSupportedQuantity { get; }
			IEnumerable<ContractKind> ContractKinds { get; }
			AssetClass AssetClass { get; }
			AssetPolicyType Type { get; }
		}

		/// <summary>
		/// FX trading offers Market, Limit and Stop only, and has no StopLimit entry.
		/// </summary>
		private sealed class ForexPolicy : BaseAssetPolice, IAssetPolicy
		{
			public ForexPolicy()
			{
				var ortf = new Dictionary<OrderType, IEnumerable<OrderFlags>>
										{
											{OrderType.Market, new[] {OrderFlags.None}},
											{OrderType.Limit, new[] {OrderFlags.None, OrderFlags.AllOrNone, OrderFlags.Volume}},
											{OrderType.Stop, new[] {OrderFlags.None, OrderFlags.AllOrNone, OrderFlags.Volume}},
										};
				OrderTypeFlags = new ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>>(ortf);
			}

			public bool DOM
			{
				get { return false; }
			}

			public bool OCO
			{
				get { return true; }
			}

			public bool OSO
			{
				get { return true; }
			}

			public bool VolumeCharts
			{
				get { return false; }
			}

			public bool Options
			{
				get { return false; }
			}

			public bool ModifySupported
			{
				get { return false; }
			}

			public bool RegionalBBO
			{
				get { return false; }
			}

			public EnumFormatter<OrderSide> OrderSideFormatter
			{
				get { return Singleton<EnumFormatter<OrderSide>>.Instance; }
			}

			public IEnumerable<OrderSide> OrderSides
			{
				get
				{
					yield return OrderSide.Buy;
					yield return OrderSide.Sell;
				}
			}

			public decimal MaxSupportedQuantity
			{
				// Read from the hub on every access, so a change to MaxOrderQty is seen
				// immediately.
				get { return (decimal)Hub.Instance.MaxOrderQty; }
			}

			public IEnumerable<ContractKind> ContractKinds
			{
				get { yield return ContractKind.Fx; }
			}

			/// <summary>
			/// FX uses the same formatter for short and long side labels.
			/// </summary>
			public EnumFormatter<OrderSide> OrderSideShortFormatter
			{
				get { return OrderSideFormatter; }
			}

			public AssetClass AssetClass
			{
				get { return AssetClass.FX; }
			}

			public AssetPolicyType Type
			{
				get { return AssetPolicyType.Forex; }
			}

			public bool Compound
			{
				get { return false; }
			}

			public bool QuoteDetails
			{
				get { return false; }
			}

			public bool TimeAndSales
			{
				get { return false; }
			}

			public bool Histogram
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Unlike the futures and FX policies, it does not derive from BaseAssetPolice. Most
		/// members are virtual for the subclasses, but AssetClass and Histogram are not, so every
		/// equity subclass keeps Equity and false.
		/// </summary>
		private class EquityPolicy : IAssetPolicy
		{
			public EquityPolicy() {
				// Assigned before the dictionary because each dictionary entry points at this same
				// array. All six order types therefore share one flag list.
				AllOrderFlags = new[] { OrderFlags.None, OrderFlags.AllOrNone };
				OrderTypeFlags = new ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>>(new Dictionary<OrderType, IEnumerable<OrderFlags>> {
					{OrderType.Market, AllOrderFlags},
					{OrderType.Limit, AllOrderFlags},
					{OrderType.StopLimit, AllOrderFlags},
					{OrderType.Stop, AllOrderFlags},
					{OrderType.PeggedMarket, AllOrderFlags},
					{OrderType.PeggedPrimary, AllOrderFlags},
				});
			}

			public ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>> OrderTypeFlags { get; private set; }

			public IEnumerable<OrderFlags> AllOrderFlags { get; private set; }

			public virtual bool DOM
			{
				get { return true; }
			}
			public virtual bool OCO
			{
				get { return true; }
			}
			public virtual bool OSO
			{
				get { return true; }
			}
			public virtual bool VolumeCharts
			{
				get { return true; }
			}
			public virtual bool Options
			{
				get { return true; }
			}
			public virtual bool ModifySupported
			{
				get { return true; }
			}
			public virtual bool RegionalBBO
			{
				get { return true; }
			}
			public virtual EnumFormatter<OrderSide> OrderSideFormatter
			{
				get { return Singleton<EnumFormatter<OrderSide>>.Instance; }
			}
			public virtual IEnumerable<OrderSide> OrderSides
			{
				get
				{
					yield return OrderSide.Buy;
					yield return OrderSide.Sell;
					yield return OrderSide.SellShort;
					yield return OrderSide.BuyToCover;
				}
			}
			public virtual decimal MaxSupportedQuantity
			{
				// No cap: equity orders are not limited by the hub's MaxOrderQty.
				get { return decimal.MaxValue; }
			}
			public virtual IEnumerable<ContractKind> ContractKinds
			{
				get
				{
					yield return ContractKind.Security;
				}
			}
			public virtual EnumFormatter<OrderSide> OrderSideShortFormatter
			{
				get { return Singleton<EquityShortSideFormatter>.Instance; }
			}
			public AssetClass AssetClass
			{
				get { return AssetClass.Equity; }
			}
			public virtual AssetPolicyType Type
			{
				get { return AssetPolicyType.Equity; }
			}

			/// <summary>
			/// Short side labels are formatted through Strings and then localized.
			/// </summary>
			private class EquityShortSideFormatter : EnumFormatter<OrderSide>
			{
				public override string Format(OrderSide item)
				{
					return TORLAFEN.UI.Resources.Localize(Strings.FormatShortEquitySide(item));
				}
			}
			public virtual bool Compound
			{
				get { return false; }
			}

			public virtual bool QuoteDetails
			{
				get { return true; }
			}

			public virtual bool TimeAndSales
			{
				get { return true; }
			}

			public bool Histogram
			{
				get { return false; }
			}
		}

		/// <summary>
		/// Keeps the equity order types, flags, sides and quantity cap. It changes the side
		/// formatters and contract kind, enables Compound, and turns off Options and QuoteDetails.
		/// </summary>
		private class EquityOptionsPolicy : EquityPolicy
		{
			public override EnumFormatter<OrderSide> OrderSideFormatter
			{
				get { return Singleton<EquityOptionSideFormatter>.Instance; }
			}

			public override IEnumerable<ContractKind> ContractKinds
			{
				get { yield return ContractKind.Option; }
			}

			public override EnumFormatter<OrderSide> OrderSideShortFormatter
			{
				get { return Singleton<EquityOptionShortSideFormatter>.Instance; }
			}

			public override bool Compound
			{
				get { return true; }
			}
			public override bool Options
			{
				get { return false; }
			}

			public override AssetPolicyType Type
			{
				get { return AssetPolicyType.EquityOptions; }
			}
			public override bool QuoteDetails
			{
				get { return false; }
			}
			private class EquityOptionShortSideFormatter : EnumFormatter<OrderSide>
			{
				public override string Format(OrderSide item)
				{
					return Strings.FormatShortEquityOptionSide(item);
				}
			}

			private class EquityOptionSideFormatter : EnumFormatter<OrderSide>
			{
				public override string Format(OrderSide item)
				{
					return TORLAFEN.UI.Resources.Localize(Strings.FormatEquityOptionSide(item));
				}
			}
		}

		/// <summary>
		/// Mutual funds keep the equity order table but allow only Buy and Sell, and turn off DOM,
		/// regional BBO, quote details, time and sales, and compound orders.
		/// </summary>
		private class MutualFundsPolicy : EquityPolicy
		{
			public override bool DOM
			{
				get { return false; }
			}
			public override bool RegionalBBO
			{
				get { return false; }
			}
			public override IEnumerable<ContractKind> ContractKinds
			{
				get { yield return ContractKind.MutualFund; }
			}
			public override bool Compound
			{
				get { return false; }
			}
			public override AssetPolicyType Type
			{
				get { return AssetPolicyType.MutualFunds; }
			}
			public override IEnumerable<OrderSide> OrderSides
			{
				get
				{
					yield return OrderSide.Buy;
					yield return OrderSide.Sell;
				}
			}
			public override bool QuoteDetails
			{
				get { return false; }
			}

			public override bool TimeAndSales
			{
				get { return false; }
			}
		}
		/// <summary>
		/// Has the widest order table. ContractKinds, AssetClass, QuoteDetails and TimeAndSales are
		/// virtual so UniversalPolicy can extend them.
		/// </summary>
		private class FuturesPolicy : BaseAssetPolice, IAssetPolicy
		{
			public FuturesPolicy()
			{
        		var ortf = new Dictionary<OrderType, IEnumerable<OrderFlags>>
										{
											{OrderType.Market, new[]{OrderFlags.None}},
											{OrderType.Limit, new[]{OrderFlags.None, OrderFlags.AllOrNone, OrderFlags.Iceberg, OrderFlags.Volume}},
											{OrderType.Stop, new[]{OrderFlags.None, OrderFlags.AllOrNone}},
											{OrderType.StopLimit, new[]{OrderFlags.None, OrderFlags.AllOrNone}},
											{OrderType.MarketIfTouched, new[]{OrderFlags.None, OrderFlags.AllOrNone}},
											{OrderType.MarketOnClosePlusTick, new[]{OrderFlags.None}},
											{OrderType.MarketOnOpenPlusTick, new[]{OrderFlags.None}},
											{OrderType.PeggedMarket,new[]{OrderFlags.None, OrderFlags.AllOrNone}},
											{OrderType.PeggedPrimary,new[]{OrderFlags.None, OrderFlags.AllOrNone}},
											{OrderType.CashMarkerLimit,new[]{OrderFlags.None, OrderFlags.AllOrNone, OrderFlags.Iceberg, OrderFlags.Volume}}
										};
				OrderTypeFlags = new ReadOnlyDictionary<OrderType, IEnumerable<OrderFlags>>(ortf);
			}

			public bool DOM
			{
				get { return true; }
			}

			public bool OCO
			{
				get { return true; }
			}

			public bool OSO
			{
				get { return true; }
			}

			public bool VolumeCharts
			{
				get { return true; }
			}

			public bool Options
			{
				get { return true; }
			}

			public bool ModifySupported
			{
				get { return true; }
			}

			public bool RegionalBBO
			{
				get { return false; }
			}

			public EnumFormatter<OrderSide> OrderSideFormatter
			{
				get { return Singleton<EnumFormatter<OrderSide>>.Instance; }
			}

			public IEnumerable<OrderSide> OrderSides
			{
				get
				{
					yield return OrderSide.Buy;
					yield return OrderSide.Sell;
				}
			}

			public decimal MaxSupportedQuantity
			{
				get { return (decimal)Hub.Instance.MaxOrderQty; }
			}

			public virtual IEnumerable<ContractKind> ContractKinds
			{
				get
				{
					yield return ContractKind.Futures;
					yield return ContractKind.FuturesOption;
					// Combined flag values are listed as separate entries, so membership checks
					// against this list must match the exact combined value.
					yield return ContractKind.Spread | ContractKind.Futures;
					yield return ContractKind.Spread;
					yield return ContractKind.Spread | ContractKind.FuturesOption;
					yield return ContractKind.FutomSpread;
					// The standard ticket also keeps an equity option as its contract.
					yield return ContractKind.EquityOption;
				}
			}

			public EnumFormatter<OrderSide> OrderSideShortFormatter
			{
				get { return OrderSideFormatter; }
			}

			public virtual AssetClass AssetClass
			{
				get { return AssetClass.Futures; }
			}

			public AssetPolicyType Type
			{
				get { return AssetPolicyType.Futures; }
			}

			/// <summary>
			/// Not part of IAssetPolicy, so it is reachable only through a FuturesPolicy reference.
			/// </summary>
			public OrderType GetDefaultOrderFlags() {
				return OrderType.Limit;
			}

			public bool Compound
			{
				get { return true;}
			}

			public virtual bool QuoteDetails
			{
				get { return false; }
			}

			public virtual bool TimeAndSales
			{
				get { return false; }
			}


			public bool Histogram
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Futures behaviour with TimeAndSales added and AssetClass reported as All. Type is not
		/// overridden, so it still reports Futures. GetPolicy(AssetClass) returns it for All.
		/// </summary>
		private class UniversalPolicy : FuturesPolicy
		{
			public override IEnumerable<ContractKind> ContractKinds
			{
				get
				{
					foreach (var ck in base.ContractKinds) { yield return ck; }
					yield return ContractKind.TimeAndSales;
				}
			}

			public override AssetClass AssetClass
			{
				get { return AssetClass.All; }
			}

		}


		#endregion

		/// <summary>
		/// Gets the policy based on contract. If for example futures/future option or equity
		/// </summary>
		/// <param name="contract">Contract</param>
		public static IAssetPolicy GetPolicy(Contract contract) {
			// With no contract, the choice falls back to the session-wide policy from
			// GetGlobalPolicy.
			return contract != null ? GetPolicy(contract.BaseContract) : GetGlobalPolicy();
		}

		public static IAssetPolicy GetPolicy(BaseContract baseContract) {
			return GetPolicy(baseContract.ContractKind);
		}

		/// <summary>
		/// Gets the policy based on contract kind alone
		/// </summary>
		public static IAssetPolicy GetPolicy(ContractKind contractKind) {
			// This does not mirror GetAssetClass(BaseContract). A TimeAndSales contract gets
			// FuturesPolicy here but is classed as FX there, and MutualFund gets its own policy
			// rather than plain equity.
			switch (contractKind) {
				case ContractKind.Fx:
					return Singleton<ForexPolicy>.Instance;
				case ContractKind.Security:
				case ContractKind.Index:
				case ContractKind.External:
					return Singleton<EquityPolicy>.Instance;
				case ContractKind.Option:
				case ContractKind.EquityOption:
					return Singleton<EquityOptionsPolicy>.Instance; 
				case ContractKind.MutualFund:
					return Singleton<MutualFundsPolicy>.Instance;
				default:
					return Singleton<FuturesPolicy>.Instance;
			}
		}

		internal static AssetClass GetAssetClass(Account account) {
			return GetAssetClass(new AccountOrBlock(account));
		}
		/// <summary>
		/// Gets the asset class based on accountOrBlock
		/// </summary>
		public static AssetClass GetAssetClass(IAccountOrBlock aOb) {
			// With neither a block nor an account, the session's entitlements stand in.
			if (aOb.AllocationBlock == null && aOb.Account == null) {
				return EntitledAssetClasses;
			}

			// A block is classified by the account of its first item. An empty block falls back to
			// the session entitlements.
			if (aOb.AllocationBlock != null) {
				if (aOb.AllocationBlock.Items.Count == 0) {
					return EntitledAssetClasses;
				}
				return GetAssetClass(new AccountOrBlock(aOb.AllocationBlock.Items.First.Account));
			}

			switch (aOb.Account.Type) {
				case AccountType.FuturesCFT:
				case AccountType.FuturesHREP:
				case AccountType.FuturesCOM:
					// These futures account types map to the Futures class.
					return AssetClass.Futures;
				case AccountType.BD:
					return AssetClass.Equity;
				case AccountType.FX:
					// An FX account is FX only when its CH reports IsGTX; otherwise it is All,
					// which GetPolicy(AssetClass) turns into UniversalPolicy.
					return aOb.Account.CH.IsGTX ? AssetClass.FX : AssetClass.All;
				default:
					// Account types not listed are treated as futures.
					return AssetClass.Futures;
			}
		}
		/// <summary>
		/// Gets the assetPolicy according to account or block entitlement
		/// </summary>
		/// <param name="account">Account</param>
		public static IAssetPolicy GetPolicy(Account account) {
			return GetPolicy(new AccountOrBlock(account));
		}

		/// <summary>
		/// Gets the asset policy based on accountOrBlock
		/// </summary>
		public static IAssetPolicy GetPolicy(IAccountOrBlock aOb) {
			// Unlike GetAssetClass, an empty account-or-block yields a null policy, so callers
			// must handle null.
			if (aOb.AllocationBlock == null && aOb.Account == null) {
				return null;
			}
			// Example: a BD account maps to Equity and then EquityPolicy; a non-GTX FX account
			// maps to All and then UniversalPolicy.
			return GetPolicy(GetAssetClass(aOb));
		}

		public static IAssetPolicy GetPolicy(AssetClass ac) {
			// Matches exact values only, so a combined class such as FutureAndForex falls to the
			// default FuturesPolicy.
			switch (ac) {
                case AssetClass.FX:
                    return Singleton<ForexPolicy>.Instance;
                case AssetClass.Equity:
                    return Singleton<EquityPolicy>.Instance;
				case AssetClass.All:
					return Singleton<UniversalPolicy>.Instance;
                default:
					return Singleton<FuturesPolicy>.Instance;
			}
		}

		public static IAssetPolicy GetGlobalPolicy() {
			AssetClass ac;
			// A futures bit takes precedence; FX is chosen only when it is the sole entitlement.
			// Anything else, such as FX together with Equity, gives the equity policy. The
			// property is read up to twice, usually from the cache.
			if ((EntitledAssetClasses & AssetClass.Futures) != 0) ac = AssetClass.Futures;
			else if (EntitledAssetClasses == AssetClass.FX) ac = AssetClass.FX;
			else ac = AssetClass.Equity;
			return GetPolicy(ac);
		}

		public static IAssetPolicy GetPolicy(UI.AssetPolicyType uiAssetPolicy) {
			// There is no case for UniversalPolicy; any value not listed throws.
			switch (uiAssetPolicy) {
				case UI.AssetPolicyType.Futures:
					return Singleton<FuturesPolicy>.Instance;
				case UI.AssetPolicyType.Forex:
					return Singleton<ForexPolicy>.Instance;
				case UI.AssetPolicyType.Equity:
					return Singleton<EquityPolicy>.Instance;
				case UI.AssetPolicyType.EquityOptions:
					return Singleton<EquityOptionsPolicy>.Instance;
				case UI.AssetPolicyType.MutualFunds:
					return Singleton<MutualFundsPolicy>.Instance;
				default:
					throw new Exception("Unknown asset policy");
			}
		}

		public static bool IsTradingEnabledFor(Contract contract)
		{
			// Null contracts and index contracts are not tradable; every other kind is allowed
			// here.
			return contract != null && contract.BaseContract.ContractKind != ContractKind.Index;
		}
	}
}
