using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Tells that trading on an exchange has started or ended.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ExchangeNotification
   {
      [Tag(1)] public int ExchangeID;
      [Tag(2)] public ExchangeNotificationState State;
   }
}
