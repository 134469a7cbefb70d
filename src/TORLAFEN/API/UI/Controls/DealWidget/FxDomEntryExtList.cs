/*
 * Rebuilds a depth ladder from a contract's order book, either copying each bid and ask level or
 * turning them into cumulative volume-weighted prices at fixed size steps. Reload picks the mode,
 * resizes the list to the longer side, fills every row, then raises one list-changed notification.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
  internal class FxDomEntryExtList : BaseExtList<FxDomEntry>
  {
    #region DomMode enum (nested type)
    public enum DomMode
    {
      Basic,
      VWAP
    }
    #endregion

    private const uint VwapStep = 5000000;

    private List<PriceLevel> Asks = new List<PriceLevel>();
    private List<PriceLevel> Bids = new List<PriceLevel>();

    internal void Reload(Contract contract, DomMode mode)
    {
      switch (mode)
      {
        case DomMode.Basic:
          this.DoBasicMode(contract);
          break;
        case DomMode.VWAP:
          this.DoVwapMode(contract);
          break;
      }
      RaiseListChanged();
    }

    private void DoBasicMode(Contract contract)
    {
      var dom = contract.DOM;

      // The ladder is as long as the deeper side; missing rows on the shorter side get NaN price
      // and zero size, which show blank.
      var max = Math.Max(dom.AskLevels.Length, dom.BidLevels.Length);

      if (max != this.Count)
        this.AdjustLen(contract, max);

      for (int i = 0; i < this.Count; i++)
      {
        var fxDom = this[i];

        if (i < dom.AskLevels.Length)
        {
          fxDom.AskPrice = dom.AskLevels[i];
          fxDom.AskSize = dom.AskSizes[i];
        }
        else
        {
          fxDom.AskPrice = float.NaN;
          fxDom.AskSize = 0;
        }

        if (i < dom.BidLevels.Length)
        {
          fxDom.BidPrice = dom.BidLevels[i];
          fxDom.BidSize = dom.BidSizes[i];
        }
        else
        {
          fxDom.BidPrice = float.NaN;
          fxDom.BidSize = 0;
        }
      }
    }

    private void AdjustLen(Contract contract, int maxItems)
    {
      // Trims from the end, then appends entries bound to the given contract.
      for (int i = this.Count - 1; i >= maxItems; i--)
        this.RemoveAt(i);

      for (int i = this.Count; i < maxItems; i++)
        this.Add(new FxDomEntry(contract));
    }

    private void DoVwapMode(Contract contract)
    {
      var dom = contract.DOM;
      var bids = Tools.ToList(CalculateVwap(dom.BidLevels, dom.BidSizes, VwapStep));
      var asks = Tools.ToList(CalculateVwap(dom.AskLevels, dom.AskSizes, VwapStep));

      var max = Math.Max(bids.Count, asks.Count);

      if (max != this.Count)
        this.AdjustLen(contract, max);

      // Row i is labelled with the cumulative size (i + 1) × VwapStep, matching the i-th yielded
      // average.
      uint size = VwapStep;
      for (int i = 0; i < this.Count; i++)
      {
        var fxDom = this[i];

        if (i < asks.Count)
        {
          fxDom.AskPrice = asks[i];
          fxDom.AskSize = size;
        }
        else
        {
          fxDom.AskPrice = float.NaN;
          fxDom.AskSize = 0;
        }

        if (i < bids.Count)
        {
          fxDom.BidPrice = bids[i];
          fxDom.BidSize = size;
        }
        else
        {
          fxDom.BidPrice = float.NaN;
          fxDom.BidSize = 0;
        }

        size += VwapStep;
      }
    }

    /// <summary>
    /// Takes volume level by level; each time the running total reaches the next multiple of the
    /// step, yields the average price of everything taken so far. E.g. step 5,000,000 with
    /// 3,000,000 at 1.10 and 4,000,000 at 1.20: 3M plus 2M at 1.20 reach 5M and yield 5.7M / 5M =
    /// 1.14; the last 2M leaves the total at 7M, short of 10M, so nothing more is yielded.
    /// </summary>
    private IEnumerable<float> CalculateVwap(FloatList prices, UintList sizes, uint vwapStep)
    {
      uint traded = 0;
      uint step = vwapStep;
      double amt = 0;

      for (int i = 0; i < prices.Length; i++)
      {
        float price = prices[i];
        uint rem = sizes[i];
        uint size = Math.Min(rem, step - traded);

        traded += size;
        amt += size * price;

        while (traded == step)
        {
          float vamt = (float)(amt / traded);
          yield return vamt;

          step += vwapStep;

          rem -= size;

          size = Math.Min(rem, step - traded);
          traded += size;
          amt += size * price;
        }
      }
    }
  }
}
