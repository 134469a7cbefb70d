/*
 * Builds the grid for new order drafts. It has columns for account or allocation block, side,
 * quantity, contract, type, a combined iceberg-volume/trailing-offset cell, flags, two prices, and
 * release and cancel times. Nested comparers and formatters set how the composite and nullable
 * columns sort and print. The Account, Contract and Type columns are static fields handed to the
 * base constructor.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.API;
using TORLAFEN;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Views
{
  public class OrderDraftView : ExtView<NewOrderDraft>
  {
    /// <summary>
    /// Vol/Factor is a ThisColumn, so its formatter and comparer receive the whole draft. Its value
    /// depends on both Type and ExtData, not on one field.
    /// </summary>
    public OrderDraftView()
      : base(new ColumnStyle<NewOrderDraft>(Singleton<DraftColorer>.Instance), Account, new Column<OrderSide>("Side"), new Column<int>("Qty", "Quantity"), Contract, Type, new ThisColumn<NewOrderDraft>("Vol/Factor", new ColumnStyle<NewOrderDraft>(new VolOrFactorFormatter(), new VolOrFactorComparer())), new Column<OrderFlags>("Flags"), new PriceColumn("Price"), new PriceColumn("Price2"), new Column<DateTime>("Release", Singleton<ExecutionTimeFormatter>.Instance, "Start"), new Column<DateTime>("Cancel", Singleton<ExecutionTimeFormatter>.Instance, "End"))
    {
    }

    /// <summary>
    /// An allocation block name wins over the account. A draft with neither shows an empty cell.
    /// </summary>
    public static Column<string> Account = new Column<string>("Account", delegate(NewOrderDraft draft)
    {
      if( draft.AllocationBlock != null )
        return draft.AllocationBlock.Name;
      if( draft.Account != null )
        return ( new AccountOrBlock( draft.Account ) ).DisplayName;
      return string.Empty;
    });
    public static ContractCol Contract = new ContractCol();
    public static TypeCol Type = new TypeCol();

    #region Nested type: VolOrFactorComparer

    private class VolOrFactorComparer : IComparer<NewOrderDraft>
    {

      public int Compare(NewOrderDraft x, NewOrderDraft y)
      {
        if ((x == null) && (y == null))
          return 0;

        // Only one side can be null here. false.CompareTo(true) is -1, so non-null drafts sort
        // before null ones.
        int result = (x == null).CompareTo(y == null);

        if (result != 0)
          return result;

        // Grouping by order type first means volumes and deltas are compared only within one type.
        result = x.Type.CompareTo(y.Type);

        if (result != 0)
          return result;

        var xIceberg = x.ExtData as IcebergData;
        var yIceberg = y.ExtData as IcebergData;

        // Drafts carrying IcebergData sort before those without; two icebergs compare by
        // ShowVolume.
        result = ( xIceberg == null ).CompareTo( yIceberg == null );
        
        if( result != 0 )
          return result;

        if( ( xIceberg != null ) && ( yIceberg != null ) )
          return xIceberg.ShowVolume.CompareTo( yIceberg.ShowVolume );

        var xTS = x.ExtData as TrailingStopData;
        var yTS = y.ExtData as TrailingStopData;

        result = ( xTS == null ).CompareTo( yTS == null );

        if( result != 0 )
          return result;

        if( ( xTS != null ) && ( yTS != null ) )
          return xTS.Delta.CompareTo( yTS.Delta );

        // This is a last tie-break for drafts that match on everything above. It gives a fixed but
        // arbitrary order, and 0 only when the hash codes match.
        return x.GetHashCode().CompareTo( y.GetHashCode() );
      }
    }
    #endregion

    #region Nested type: VolOrFactorFormatter

    public class VolOrFactorFormatter : Formatter<NewOrderDraft>
    {
      public override string Format( NewOrderDraft item )
      {
        if ( item == null )
          return string.Empty;

        switch( item.Type )
        {
          case OrderType.Iceberg:
            if( item.ExtData is IcebergData )
              return ( (IcebergData)item.ExtData ).ShowVolume.ToString( "##" );
            break;
          case OrderType.TrailingStopLimit:
          case OrderType.TrailingStopMarket:
            if ( item.ExtData is TrailingStopData )
            {
              double delta = ( (TrailingStopData)item.ExtData).Delta;

              // The shown offset is delta plus one tick. A delta of 0.5 on a 0.25 tick contract
              // prints the contract's text for 0.75.
              if ( item.Contract != null )
                return item.Contract.PriceToString( delta + item.Contract.TickSize );
              else
                return delta.ToString( "##" );
            }
            break;
        }
        return string.Empty;
      }

    }
    #endregion

    #region Nested type: ContractCol

    public class ContractCol : Column<Contract>
    {
      public ContractCol()
        : base("Symbol", new ColumnStyle<Contract>(Singleton<NullableContractComparer>.Instance), "Contract")
      {
      }

    }
    #endregion

    public class NullableContractComparer : ContractComparer, IComparer<Contract>
    {
      #region IComparer<Contract> Members

      /// <summary>
      /// The `new` keyword hides the base method. Because this class lists
      /// IComparer&lt;Contract&gt; again, calls through that interface reach this version. Nulls
      /// sort first, and non-null pairs fall back to ContractComparer.
      /// </summary>
      public new int Compare( Contract x, Contract y )
      {
        if ( x == null && y == null )
          return 0;
        if ( x == null )
          return -1;
        if ( y == null )
          return 1;
        return base.Compare( x, y );
      }

      #endregion

    }



    #region Nested type: TypeCol

    public class TypeCol : Column<OrderType>
    {
      public TypeCol()
        : base("Type")
      {
      }

      public override string GetString( NewOrderDraft item )
      {
        // The enum value is used as an index into OrderTypeNames, so that array's order must match
        // OrderType's numeric values.
        return Resources.Localize( Strings.OrderTypeNames[(int)item.Type] );
      }
    }
    #endregion

    #region Nested type: PriceColumn

    public class PriceColumn : Column<double>
    {
      public PriceColumn( string Title )
        : base( Title, DefaultStyle )
      {
      }

      public override string GetString( NewOrderDraft item )
      {
        if ( item.GetPriceCount() > 0 )
        {
          // A column whose title contains "2" is the second price. It shows a value only when the
          // draft has at least two prices. With one price, "Price" shows it and "Price2" stays
          // empty.
          if ( !Title.Contains( "2" ) || item.GetPriceCount() > 1 )
          {
            if( item.Contract != null )
              return item.Contract.PriceToString( this[item] );

            // Without a contract, the default double ToString is used instead of tick-aware
            // formatting.
            return this[item].ToString();
          }
        }
        return "";
      }
    }
    #endregion
  }
}
