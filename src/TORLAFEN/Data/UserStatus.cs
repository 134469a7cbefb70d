/*
 * A tagged user ID with a name and an online flag; it holds data only.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class UserStatus
   {
      [Tag(1)] public int UserID;
      [Tag(2)] public string Name;
      [Tag(3)] public bool Online;
   }
}
