using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Null means the dealer gives no price on that side.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DealQuoteData
   {
      [Tag(1)] public double? BidPx;
      [Tag(2)] public double? OfferPx;
   }
}
