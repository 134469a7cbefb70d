using System.ComponentModel;

namespace TORLAFEN.Data
{
   /// <summary>
   /// The remote API session an order came through; ID is the session's ID.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class RemotingSession : IDEntity
   {
   }
}
