using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// A dealer's two-leg quote: QuoteData prices the first leg, QuoteData2 the second.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DealQuote
   {
      [Tag(1)] public DealQuoteState State;
      [Tag(2)] public DealQuoteData QuoteData;
      [Tag(3)] public DealQuoteData QuoteData2;
   }
}
