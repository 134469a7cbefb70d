/*
 * Defines the column layouts for quote grids. QuotesView shows rows that are contracts or headers,
 * colors contract rows by risk-limit state, and nests the columns of BaseQuotesView.
 * BaseQuotesView in turn nests BaseContractView and BaseBrowsableContractView under the
 * base-contract and browsable-contract fields. BaseQuotesView.Transform maps a column by title and
 * value type: it wraps price-like doubles in price-formatting columns, gates columns on
 * asset-class conditions, or returns null. The custom price columns read the global quote price
 * format each time they format, so a change to that setting shows up on the next render.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Views {
  public partial class BaseContractView : ExtView<BaseContract> {
    public BaseContractView() : this(true) { }

    /// <summary>
    /// Formats a ContractType through a fixed name table. The static list is shared by every
    /// instance of this style.
    /// </summary>
    public class ContractTypeStyle : ColumnStyle<ContractType> {
      static SortedList<ContractType, string> ContractTypeNames;

      /// <summary>
      /// The static constructor runs before the first instance is built, so the list is filled by
      /// the time the instance constructor hands it to the formatter. SortedList.Add throws on a
      /// duplicate key, so each enum value may appear only once here.
      /// </summary>
      static ContractTypeStyle() {
        ContractTypeNames = new SortedList<ContractType, string>();

        ContractTypeNames.Add(ContractType.E, "E");
        ContractTypeNames.Add(ContractType.Pit, "Pit");
        ContractTypeNames.Add(ContractType.SBS, "SBS");
        ContractTypeNames.Add(ContractType.Routed, "Routed");
      }

      public ContractTypeStyle()
        : base(new NamedFormatter<ContractType>(ContractTypeNames, false)) { }
    }

    public class TickColumn : Column<double> {
      public TickColumn()
        : base("Tick Size", "TickSize") { }

      public override string GetString(BaseContract item) {
        // A base contract with no child contracts falls back to a tick size of 1.0, so the column
        // still renders a value.
        var tickSize = item.Contracts.First != null ? item.Contracts.First.TickSize : 1.0;
        return TORLAFEN.API.Strings.PriceToString(item.PriceFormat, item.PriceMultiplier, tickSize, tickSize);
      }
    }
  }

  public class QuotesView : ExtView<ContractOrHeader> {
    public QuotesView() : base(new ThisColumn<ContractOrHeader>(
      new NamedStyle<ContractOrHeader, API.ContractSortKey>(new QuotesColorer()))) {
      AddView<Contract>(new Column<Contract>("Contract", "contract"), Singleton<BaseQuotesView>.Instance);
      AddColumns(new Column<string>("Trend")); 
    }

    protected override IColumn<ContractOrHeader> Transform(IColumn<ContractOrHeader> col) {
      // The condition holds only for non-null rows that are contracts, so header rows and empty
      // rows never reach the wrapped column's getter.
      return col.CreateConditional((x) => x != null && x.IsContract);
    }

    class QuotesColorer : Colorer<ContractOrHeader> {
      static readonly System.Drawing.Color LockedItemColor = System.Drawing.Color.OrangeRed;
      readonly static System.Drawing.Color LiqOnlyItemColor = System.Drawing.Color.Yellow;
      readonly static System.Drawing.Color SpecialLimitItemColor = System.Drawing.Color.Orange;

      /// <summary>
      /// Index into Contract.RiskLimitsTypes whose entry decides the row background below.
      /// </summary>
      const int TORLAFENRiskProvider = 8;
      public override System.Drawing.Color GetBackColor(ContractOrHeader item) {
        var cont = (item != null && item.IsContract) ? item.contract : null;
        if (cont == null)
          return base.GetBackColor(item);

        // Locked, liquidation-only and special limits each get their own color. Any other limit
        // type, and any row that is not a contract, keeps the base colorer's background.
        switch (cont.RiskLimitsTypes[TORLAFENRiskProvider]) {
          case RiskLimitsType.Locked:
            return LockedItemColor;
          case RiskLimitsType.LiquidationOnly:
            return LiqOnlyItemColor;
          case RiskLimitsType.Special:
            return SpecialLimitItemColor;
          default:
            return base.GetBackColor(item);
        }
      }
    }
  }

  public class BaseQuotesView : ExtView<Contract> {
    const string FOS = "Contract Type";

    public BaseQuotesView()
      : base(Singleton<SymbolColumn>.Instance, Singleton<SymbolColumn>.Instance) {
      // A null contract yields an empty description. Otherwise the contract name is shown
      // upper-cased.
      AddColumns(
        new Column<string>("Description", (c) => (c == null) ? "" : c.Name.ToUpper()),
        new Column<string>(FOS, (c) => OptionsHelper.GetContractKindString(c), false));

      var priceColumn = new Column<Price>("Price", "CurrentPrice");
      AddView<Price>(priceColumn, Singleton<PriceView>.Instance);

      AddColumns(
        AssetClassConditions.HasBaseSymbol(new Column<string>("Base Contract", c => c.IsOption && c.IsEquityAsset ? c.ParentContract.Symbol : c.BaseSymbol)),
        AssetClassConditions.HasExpiration(new Column<DateTime>("Expires", Singleton<ShortDateFormatter>.Instance, "ExpirationDate")));

      AddView<BaseContract>(new Column<BaseContract>("Base", "BaseContract"), new BaseContractView(false));

      AddColumns(
        new TickColumn(),
        new Column<double>("Per Point", (c) => c.ContractSize),
        AssetClassConditions.OnlyFx(new UsdPipValueColumn()),
        AssetClassConditions.OnlyFx(new MarginRequiredColumn()));

      // A fresh BrowsableContract is built from each contract through the factory, and its margin
      // columns come from BaseBrowsableContractView.
      AddView<BrowsableContract>(new Column<BrowsableContract>("BrowsableContract", (c) => BrowsableContractFactory.CreateBrowsableContract(c)), new BaseBrowsableContractView());
    }

    /// <summary>
    /// The title checks come before the type checks. For example, a double column titled "Per
    /// Point" becomes an inverse price column and never reaches the generic double branch. Theta
    /// and Rho are scaled up by the price multiplier, and Gamma is scaled down by it.
    /// </summary>
    protected override IColumn<Contract> Transform(IColumn<Contract> col) {
      if (col.Title == "Per Point")
        col = new CustomInvPriceColumn(col as Column<Contract, double>);
      else if (col.Title == "Theta")
        col = new CustomPriceMultiplerColumn(col as Column<Contract, double>);
      else if (col.Title == "Rho")
        col = new CustomPriceMultiplerColumn(col as Column<Contract, double>);
      else if (col.Title == "Gamma")
        col = new CustomInvPriceMultiplerColumn(col as Column<Contract, double>);
      else if (col.Type == typeof(double)) {
        // "Chg%" is only gated on a last price being present. It gets no price formatting, so it
        // keeps its percentage format.
        if (col.Title == "Chg%")
          col = AssetClassConditions.HasLastPrice(col as Column<Contract, double>);
        else if (
          // ignore extra dec. places for these:
          col.Title != "Close" &&
          col.Title.IndexOf("Margin") == -1 &&
          col.Title != "USD Pip Value") {
          // columns with custom formatters are left unchanged.
          var pc = col as Column<Contract, double>;
          // A column with its own formatter keeps it. Only columns still using the default double
          // formatter are rewrapped to render as prices.
          if (pc == null || pc.Style.Formatter == Column<Contract, double>.DefaultStyle.Formatter) {
            col = new CustomPriceColumn(col as Column<Contract, double>);
          }

          // These gates wrap the column after any price wrapping. "Open" is first limited to
          // non-FX contracts and then to contracts with OHLC data.
          if (col.Title == "Open")
            col = AssetClassConditions.NonFx(col as Column<Contract, double>);
          if (col.Title == "Prior Settle")
            col = AssetClassConditions.FuturesOnly(col as Column<Contract, double>);
          if (col.Title == "Prelim Settle")
            col = AssetClassConditions.FuturesOnly(col as Column<Contract, double>);
          if (col.Title == "Open" ||
            col.Title == "High" ||
            col.Title == "Low")
            col = AssetClassConditions.HasOHLC(col as Column<Contract, double>);
          if (col.Title == "Chg" ||
            col.Title == "Last")
            col = AssetClassConditions.HasLastPrice(col as Column<Contract, double>);
        }
      }
      else if (col.Type == typeof(int) && (col.Title.EndsWith("Size") || col.Title.EndsWith("Vol"))) {
        // Integer size and volume columns are split by prefix. For example, "BidSize" is shown
        // only where bid/ask data exists, while "TotalVol" is limited to non-FX contracts.
        if (col.Title.StartsWith("Ask") || col.Title.StartsWith("Bid"))
          col = AssetClassConditions.HasBidAsk(col as Column<Contract, int>);
        else
          col = AssetClassConditions.NonFx(col as Column<Contract, int>);
      }
      else if (col.Title == "Open Interest")
        col = AssetClassConditions.HasOpenInterest(col as Column<Contract, int>);
      else if (
        col.FullTitle == "Base.Symbol" ||
        col.FullTitle == "Base.Description" ||
        col.Title == "Symbols")
        return null;
      else if (col.Title == "Group" || col.Title == FOS) {
        // This is an equality test, so Group and the contract-type column are dropped only when
        // futures is the sole entitled asset class.
        if (AssetClassConditions.EntitledAssetClasses == AssetClass.Futures)
          return null;
      }

      return col;
    }

    /// <summary>
    /// The price columns below read this same global setting directly each time they format.
    /// </summary>
    public static CustomPriceFormat CustomPriceFormat {
      get { return Global.GlobalConfig.QuoteCustomPriceFormat; }
    }

    public class TickColumn : Column<double> {
      public TickColumn()
        : base("Tick Size", (c) => c.TickSize) { }

      /// <summary>
      /// Unlike the tick column in BaseContractView, this one uses the row contract's own tick size
      /// and price formatting.
      /// </summary>
      public override string GetString(Contract item) {
        var tickSize = item.TickSize;
        return item.PriceToString(tickSize);
      }
    }

    public class ExpireTimespanFormatter : Formatter<DateTime> {
      /// <summary>
      /// An unset (default) DateTime renders blank. Any other value uses the culture's short-time
      /// pattern "t".
      /// </summary>
      public override string Format(DateTime value) {
        if (value == default(DateTime))
          return string.Empty;

        return value.ToString("t");
      }
    }

    class UsdPipValueColumn : Column<Contract, double> {
      public UsdPipValueColumn()
        : base("USD Pip Value", new StringFormatter<double>("f2"), Column<Contract, double>.NoField) { }

      public const string title = "USD Pip Value";
      public override double Get(Contract item) {
        return (item != null) ? GetPip(item) : double.NaN;
      }

      /// <summary>
      /// The contract size is overridden by the position's contract size when the selected account
      /// has an account or block for this contract; an account takes precedence over an allocation
      /// block. For example, a size of 100000 with tick size 0.0001 gives 10, and a currency price
      /// of 1.0 gives a pip value of 10.0. A currency price of zero yields NaN.
      /// </summary>
      public static double GetPip(Contract item) {
        double contractSize = item.ContractSize;

        if (Hub.Instance.SelectedAccount.Value != null) {
          IAccountOrBlock block = Hub.Instance.SelectedAccount.Value[item];
          if (block != null) {
            contractSize = ((block.Account != null) ?
              Position.GetContractSize(item, block.Account) :
              Position.GetContractSize(item, block.AllocationBlock));
          }
        }

        contractSize *= item.TickSize;

        if (item.Currency.CurrentPrice != 0.0) {
          return contractSize * item.Currency.CurrentPrice;
        }

        return double.NaN;
      }
    }

    class MarginRequiredColumn : Column<Contract, double> {
      public MarginRequiredColumn()
        : base("$ Margin Required", new StringFormatter<double>("f2"), Column<Contract, double>.NoField) { }

      /// <summary>
      /// The currency price is scaled by 100000 for FX spot, multiplied by the initial margin and
      /// rounded to a whole number using Math.Round's default to-even rule. For example, 1.1 ×
      /// 100000 × 0.02 = 2200. A null contract or a zero currency price gives NaN.
      /// </summary>
      public override double Get(Contract item) {
        if (item != null && item.Currency.CurrentPrice != 0.0) {
          double val = item.Currency.CurrentPrice;
          if (!TORLAFEN.UI.Tools.EqualDouble(val, 0.0)) {

            if (item.BaseContract.ContractKind == ContractKind.FxSPT)
              val *= 100000;

            return Math.Round(val * item.GetInitialMargin(null));
          }
        }
        return double.NaN;
      }
    }

    public class CustomPriceColumn : Column<Contract, double> {
      Column<Contract, double> inner;
      public CustomPriceColumn(Column<Contract, double> copy) : base(copy) {
        this.inner = copy;
      }

      /// <summary>
      /// The cell is blank whenever the wrapped column would print nothing. Otherwise the global
      /// custom price format is used if it is set, and the contract's own PriceToString if it is
      /// not.
      /// </summary>
      public override string GetString(Contract item) {
        if (item == null || string.IsNullOrEmpty(inner.GetString(item)))
          return "";

        return (Global.GlobalConfig.QuoteCustomPriceFormat != null) ?
          Global.GlobalConfig.QuoteCustomPriceFormat.PriceToString(item, this[item]) :
          item.PriceToString(this[item]);
      }
    }

    public class CustomPriceMultiplerColumn : Column<Contract, double> {
      Column<Contract, double> _inner;
      public CustomPriceMultiplerColumn(Column<Contract, double> copy) : base(copy) {
        _inner = copy;
      }

      public override string GetString(Contract item) {
        if (item == null || string.IsNullOrEmpty(_inner.GetString(item)))
          return "";

        // The per-symbol format's multiplier takes precedence over the contract's PriceMultiplier.
        // For example, a value of 0.05 with multiplier 2 becomes 5 before the wrapped formatter
        // prints it.
        var format = Global.GlobalConfig.QuoteCustomPriceFormat?[item.Symbol];

        return _inner.Style.Formatter.Format(this[item] * Math.Pow(10, format?.Multiplier ?? item.PriceMultiplier));
      }
    }

    public class CustomInvPriceMultiplerColumn : Column<Contract, double> {
      Column<Contract, double> _inner;
      public CustomInvPriceMultiplerColumn(Column<Contract, double> copy) : base(copy) {
        _inner = copy;
      }

      public override string GetString(Contract item) {
        if (item == null || string.IsNullOrEmpty(_inner.GetString(item)))
          return "";

        var format = Global.GlobalConfig.QuoteCustomPriceFormat?[item.Symbol];

        // This is the mirror of the multiplier column: 5 with multiplier 2 becomes 0.05.
        return _inner.Style.Formatter.Format(this[item] * Math.Pow(10, -(format?.Multiplier ?? item.PriceMultiplier)));
      }
    }

    public class CustomInvPriceColumn : Column<Contract, double> {
      public CustomInvPriceColumn(Column<Contract, double> copy) : base(copy) { }


      public override string GetString(Contract item) {        
        if (item == null)
          return "";

        // Uses the custom format's inverse conversion when one is configured, and the plain
        // contract price string when none is.
        return (Global.GlobalConfig.QuoteCustomPriceFormat != null) ?
          Global.GlobalConfig.QuoteCustomPriceFormat.InvPriceToString(item, this[item]) :
          item.PriceToString(this[item]);
      }
    }

    /// <summary>
    /// Shows the contract row itself, styled and sorted through the named style keyed on
    /// ContractSortKey.
    /// </summary>
    public class SymbolColumn : ThisColumn<Contract> {
      public SymbolColumn()
        : base("Symbol", Singleton<NamedStyle<Contract, API.ContractSortKey>>.Instance) { }
    }
  }
}
