using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Tags are serialized field numbers; keep them fixed.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ExchangeDailyStats
   {
      [Tag(1)] public int ExchangeID;
      [Tag(2)] public DateTime TradeDate;
      [Tag(3)] public long TotalVolume;
   }
}
