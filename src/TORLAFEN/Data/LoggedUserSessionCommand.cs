using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Tags are serialized field numbers; keep them fixed.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class LoggedUserSessionCommand
   {
      [Tag(1)] public LoggedUserSessionCommandType Type;
      [Tag(2)] public int SessionID;
   }
}
