using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// The contracts an index is made of.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class IndexInfo
   {
      [Tag(1)] public int ContractID;
      [Tag(2)] public List<int> ComponentIDs;
   }
}
