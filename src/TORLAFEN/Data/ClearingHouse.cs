/*
 * A distinct named entity type that carries only what NamedEntity supplies.
 */
using System.ComponentModel;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ClearingHouse : NamedEntity
   {
   }
}
