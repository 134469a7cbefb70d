using System.ComponentModel;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Named contract group with no extra members.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ContractGroup : NamedEntity
   {
   }
}
