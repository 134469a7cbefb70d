using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Maps a provider's symbol on a provider's exchange to a base contract.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ProviderContractMap : IDEntityEx<ProviderContractMapKey>
   {
      [Tag(1)] public int ProviderID;
      [Tag(2)] public int BaseContractID;
      [Tag(3)] public string ProviderSymbol;
      [Tag(4)] public string ProviderExchange;

      public override ProviderContractMapKey PrimaryKey {
         get {
            return new ProviderContractMapKey { ProviderID = ProviderID, BaseContractID = BaseContractID, ProviderSymbol = ProviderSymbol, ProviderExchange = ProviderExchange };
         }
      }
   }
}
