using System.ComponentModel;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Named pit group with no extra members.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class PitGroup : NamedEntity
   {
   }
}
