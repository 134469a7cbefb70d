using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Tags are serialized field numbers; keep them fixed.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class PitRoute
   {
      [Tag(1)] public int PitGroupID;
      [Tag(2)] public int RouteID;
   }
}
