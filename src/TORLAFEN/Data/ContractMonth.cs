using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// One month of a product calendar: ID is the contract's ID.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ContractMonth : IDEntity
   {
      [Tag(2)] public int BaseContractID;
      [Tag(3)] public DateTime ExpirationDate;
   }
}
