using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class QuoteDetails
   {
      [Tag(1)] public int ContractID;
      [Tag(2)] public string Details;
   }
}
