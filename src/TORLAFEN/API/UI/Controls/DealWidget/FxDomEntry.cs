/*
 * One depth row: bid and ask price and size for a contract, hover highlight flags, and NaN for an
 * absent price.
 */
namespace TORLAFEN.API.UI.Controls.DealWidget
{
  internal class FxDomEntry
  {
    public readonly Contract Contract;

    public bool BidHighlighted;
    public bool AskHighlighted;

    public uint BidSize;
    public uint AskSize;

    public float BidPrice = float.NaN;
    public float AskPrice = float.NaN;

    public FxDomEntry(Contract contract)
    {
      this.Contract = contract;
    }
  }
}
