using System.ComponentModel;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Currency of contracts and balances, cached by ID and by Name.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class Currency : NamedEntity
   {
   }
}
