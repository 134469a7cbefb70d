/*
 * Builds the fill grid for post-allocation. EnumGroupFills groups an order's fills by contract and
 * price, or by contract alone when aps is set, into averaged Fill rows. FillListView.Load then
 * follows each contract's run of rows with a SummaryFill that totals them. ContractPrice is the
 * key used for grouping and is also the price value shown and edited, and FillView builds the
 * columns, colouring allocation counts and bolding summary rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using System.Linq;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
  public class Fill : IComparable<Fill>
  {
    public Contract Contract { get; set; }

    public bool IsBuySide { get; set; }

    public virtual int Qty { get; set; }
    public Double Price { get; set; }

    public virtual int Allocated { get; set; }
    /// <summary>
    /// The value goes negative when more has been allocated than was filled, which the Colorer
    /// shows in red.
    /// </summary>
    public virtual int ToBeAllocated { get { return Qty - Allocated; } }

    #region IComparable<Fill> Members

    /// <summary>
    /// Fills without a contract sort first: the null test orders false before true and is then
    /// negated. Otherwise contract order decides, then price.
    /// </summary>
    public Int32 CompareTo(Fill other)
    {
      var compContract = (Contract == null).CompareTo(other.Contract == null) * -1;
      if (compContract != 0)
        return compContract;
      if (Contract != null)
      {
        compContract = Contract.CompareTo(other.Contract);
        if (compContract != 0) return compContract;
      }
      return Price.CompareTo(other.Price);
    }

    #endregion

    internal virtual ContractPrice GetContractPrice()
    {
      return new ContractPrice {Contract = Contract, Price = Price};
    }
  }

  /// <summary>
  /// A per-contract total row. Its quantities are summed from Fills on every read and its setters
  /// discard writes, so the totals follow any change to the child fills.
  /// </summary>
  public class SummaryFill : Fill
  {
    public override Int32 Allocated { get { return Tools.Sum(Fills, f => f.Allocated); } set {} }
    public override Int32 Qty { get { return Tools.Sum(Fills, f => f.Qty); } set {} }
    public override Int32 ToBeAllocated { get { return Tools.Sum(Fills, f => f.ToBeAllocated); } }

    public List<Fill> Fills = new List<Fill>();

    /// <summary>
    /// A total has no single price, so the Allocation Price cell of a summary row gets null.
    /// </summary>
    internal override ContractPrice GetContractPrice()
    {
      return null;
    }
  }

  public class FillListView : ExtListView<Fill, BaseExtList<Fill>, FillView>
  {
    /// <summary>
    /// Adds each group row and, whenever the contract differs from the previous group's, the
    /// summary for the run just ended. The last summary is added after the loop, so an order with
    /// no fills still yields one empty SummaryFill. Contracts are compared with !=, so a contract
    /// whose groups are not adjacent gets one summary per run.
    /// </summary>
    internal void Load(Order order, Boolean aps)
    {
      var list = new List<Fill>();
      var total = new SummaryFill();
      foreach (var g in EnumGroupFills(order, aps))
      {
        if (total.Contract == null)
          total.Contract = g.Contract;
        if (g.Contract != total.Contract)
        {
          list.Add(total);
          total = new SummaryFill {Contract = g.Contract};
        }
        list.Add(g);
        total.Fills.Add(g);
      }
      list.Add(total);
      List.Load(list);
    }

    internal static IEnumerable<Fill> EnumGroupFills(Order order, Boolean aps)
    {
      foreach (var grp in Tools.GroupBy(order.Fills, f => new ContractPrice { Contract = f.Contract, Price = aps ? 0 : f.Price }))
      {
        // A fill on a leg with negative quantity counts as the opposite side of the order.
        var contr = order.Contract.Legs.FirstOrNull(l => l.Contract == grp.Left.Contract);
        var isbuy = order.IsBuySide;
        if (contr != null && contr.Quantity < 0)
          isbuy = !isbuy;
        var qty = grp.Right.Sum(g => g.Quantity);
        // Qty is the group total and Price the quantity-weighted average: 3 lots at 100 and 1 lot
        // at 104 give 4 lots at (300 + 104) / 4 = 101.
        yield return new Fill { Contract = grp.Left.Contract, Qty = qty, Price = grp.Right.Sum(g => g.Price * g.Quantity) / qty, IsBuySide = isbuy };
      }
    }
  }
  /// <summary>
  /// Key pairing a contract with a price, used to group fills and to fill the price combo. Equality
  /// and hashing are defined so Distinct, grouping and combo selection treat matching pairs as one.
  /// </summary>
  class ContractPrice : IComparable<ContractPrice>
  {
    public Contract Contract;
    public Double Price;

    /// <summary>
    /// Orders by price first, then puts a non-null contract before a null one, then compares
    /// contracts. Equals relies on this, so two keys are equal only when both price and contract
    /// match.
    /// </summary>
    public Int32 CompareTo(ContractPrice other)
    {
      var res = Price.CompareTo(other.Price);
      if (res != 0) return res;
      res = (Contract == null).CompareTo(other.Contract==null);
      if (res != 0) return res;
      if(Contract != null)
      return Contract.CompareTo(other.Contract);
      return res;
    }

    public override String ToString()
    {
      // Without a contract the raw price is shown; otherwise the global average-price format
      // renders it for that contract.
      return Contract == null ? Price.ToString() : Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, Price);
    }

    public override bool Equals(Object obj)
    {
      var other = obj as ContractPrice;
      return other != null && this.CompareTo(other) == 0;
    }

    public override int GetHashCode()
    {
      // Truncating the price keeps the hash consistent with Equals, since equal keys always share
      // a price.
      return (int)Price;
    }
  }
  public class FillView : ExtView<Fill>
  {
    private Boolean showContract;
    public Boolean ShowContract
    {
      get { return showContract; }
      set
      {
        showContract = value;
        // Changing the flag rebuilds every column so the contract column appears or disappears at
        // once.
        CreateColumns();
      }
    }

    public FillView() : base(new ThisColumn<Fill>(new ColumnStyle<Fill>{ FontStyler = new FontStyler() }))
    {
      CreateColumns();
    }

    private void CreateColumns()
    {
      Columns.Clear();
      AddColumns(
        new Column<Int32>("Qty"),
        new Column<ContractPrice>("Allocation Price", new DelegateField<Fill, ContractPrice>(fill => fill.GetContractPrice())),
        new Column<Int32>("Allocated", new Colorer()),
        new Column<Int32>("To Be Allocated", new Colorer(), "ToBeAllocated")
        );
      // The contract column is put in front of all the others.
      if (ShowContract)
        this.InsertColumns(0, new Column<Contract>("Contract"));
    }

    class Colorer : Colorer<Int32>
    {
      public override Color Get(Int32 item)
      {
        // Zero shows green and negative red; any other value falls back to the base colour.
        if (item == 0) return Color.Green;
        if (item < 0) return Color.Red;
        return base.Get(item);
      }
    }
  }

  class FontStyler : TORLAFEN.UI.View.FontStyler<Fill>
  {
    public override TORLAFEN.UI.View.FontStyle Get(Fill item)
    {
      // Summary rows are drawn bold so the per-contract totals stand out from the group rows.
      return item is SummaryFill ? TORLAFEN.UI.View.FontStyle.Bold : base.Get(item);
    }
  }
}
