/*
 * Defines a grid view over IPositionWrapper rows whose nested column types turn a row's numbers or
 * contract into display text. Each column reads its value through a field callback or field, then
 * overrides GetString to pick the formatting. Quantities use kilo formatting when the contract
 * calls for it. Money uses the account balance's formatting, and plain amounts get two decimals
 * plus the currency name. Prices use the global custom average-price format when one is set, and
 * otherwise the contract's own. A static helper tests whether a row's first fill has a source
 * fill.
 */
using System;
using System.Text;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.Views
{
  public class BasePositionView : ExtView<IPositionWrapper>
  {
    public BasePositionView(ThisColumn<IPositionWrapper> defaultColumn, params IColumn<IPositionWrapper>[] columns)
      : base(defaultColumn, columns)
    {
    }

    /// <summary>
    /// Read from the global config on every access and never cached, so a config change shows up on
    /// the next render.
    /// </summary>
    public static CustomPriceFormat CustomPriceFormat
    {
      get { return Global.GlobalConfig.AvgCustomPriceFormat; }
    }

    /// <summary>
    /// The checks short-circuit in order, so each one guards the next dereference. A row with an
    /// empty Fills list returns false. Only the first fill's SourceFill is checked, not the others.
    /// </summary>
    protected static bool IsFillAvailable(IPositionWrapper item)
    {
      return item != null 
        && item.Fills != null 
        && item.Fills.Count > 0 
        && item.Fills[0].SourceFill != null;
    }

    #region Nested type: KiloIntColumn

    public class KiloIntColumn : Column<int>
    {
      public KiloIntColumn(string title, Field<IPositionWrapper, int>.ReadCallback field) : base(title, field) {}
      public KiloIntColumn(string title, ColumnStyle<int> style, Field<IPositionWrapper, int>.ReadCallback field) : base(title, style, field) {}

      public override string GetString(IPositionWrapper item)
      {
        // When the contract needs quantity formatting, the raw field value goes straight to the
        // kilo formatter and skips the base column formatting.
        if (Strings.QuantityFormattingRequired(item.Contract))
          return Strings.KiloNumberFormatter.Format(Field.Get(item));

        return base.GetString(item);
      }
    }
    #endregion

    #region Nested type: MoneyColumn

    public class MoneyColumn : Column<double>
    {
      public MoneyColumn( string Title, Field<IPositionWrapper, double>.ReadCallback field )
        : base( Title, field )
      {
      }

      public MoneyColumn( string Title, Field<IPositionWrapper, double> field )
        : base( Title, field )
      {
      }

      public override string GetString( IPositionWrapper item )
      {
        // Formatting follows the row account's TotalBalance object, not the contract, so
        // item.Account must be set.
        return item.Account.TotalBalance.MoneyToString(Get(item));
      }
    }
    #endregion

    #region Nested type: CurrencyColumn

    public class CurrencyColumn : Column<double>
    {
      public CurrencyColumn( string Title, Field<IPositionWrapper, double>.ReadCallback field )
        : base( Title, DefaultStyle, field )
      {
      }

      public CurrencyColumn( string Title, Field<IPositionWrapper, double> field )
        : base( Title, DefaultStyle, field )
      {
      }

      public override string GetString( IPositionWrapper item )
      {
        // The value gets group separators and two decimals in the current culture, then a space
        // and the contract currency name; 1234.5 becomes "1,234.50" followed by the name.
        return this[item].ToString( "#,0.00" ) + " " + item.Contract.Currency.Name;
      }
    }
    #endregion

    #region Nested type: PriceColumn

    public class PriceColumn : Column<double>
    {
      public PriceColumn( string Title, Field<IPositionWrapper, double>.ReadCallback field )
        : base( Title, DefaultStyle, field )
      {
      }

      #region Column<IPositionWrapper,double> Members
      public override string GetString( IPositionWrapper item )
      {
        double price = this[item];
        // NaN or infinite prices give an empty cell instead of text such as "NaN".
        if ( Double.IsNaN( price ) || Double.IsInfinity( price ) )
          return string.Empty;

        // A configured global custom format overrides the contract's own price formatting.
        if (CustomPriceFormat != null)
          return CustomPriceFormat.PriceToString(item.Contract, price);

        return item.Contract.PriceToString(price);
      }
      #endregion
    }
    #endregion

    #region Nested type: ContractColumn

    public class ContractColumn : Column<Contract>
    {
      public ContractColumn()
        : base("Symbol", new ColumnStyle<Contract>(Singleton<ContractComparer>.Instance), "Contract")
      {
      }

      public override string GetString( IPositionWrapper item )
      {
        // The cell text is DisplayContractSymbol, but sorting uses ContractComparer on the
        // Contract value, so sort order need not follow the displayed text.
        return item.DisplayContractSymbol;
      }
    }
    #endregion

  }
}
