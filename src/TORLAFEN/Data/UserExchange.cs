/*
 * A tagged link between a user ID and an exchange ID, with no behaviour.
 */
using System.ComponentModel;
using ProtoSharp.Core;
namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class UserExchange
   {
      [Tag(1)] public int UserID;
      [Tag(2)] public int ExchangeID;
   }
}
