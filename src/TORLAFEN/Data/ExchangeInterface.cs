using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// A server link to an exchange, for execution or for data, and whether it is up.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ExchangeInterface : NamedEntity
   {
      [Tag(10)] public ExchangeInterfaceType Type;
      [Tag(11)] public ExchangeInterfaceState State;
   }
}
