using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Exchange : NamedEntity
   {
      /// <summary>
      /// Its market data needs a data-feed entitlement.
      /// </summary>
      [Tag(10)] public bool PaidData;
   }
}
