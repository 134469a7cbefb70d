/*
 * A tagged name–value property attached to a user ID, with no behaviour.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class UserProperty
   {
      [Tag(1)] public int UserID;
      [Tag(2)] public string Name;
      [Tag(3)] public string Value;
   }
}
