/*
 * A tagged link between a user ID and a pit group ID, with no behaviour.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class UserPitGroup
   {
      [Tag(1)] public int UserID;
      [Tag(2)] public int PitGroupID;
   }
}
