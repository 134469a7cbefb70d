/*
 * A value key for contract lookups: a contract ID plus a pit or electronic flag. Equality and
 * ordering compare the ID first and then the Pit flag. The hash and the explicit int conversion
 * use the signed ID.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Composite key for Contract cache.
   /// Signed ID is the contract ID, negated for Pit contracts.
   /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct ContractKey : IComparable<ContractKey>
   {
      public readonly int ContractID;
      public readonly bool Pit;
      
      public ContractKey(int contractID, bool pit) {
         ContractID = contractID;
         Pit = pit;
      }
      /// <summary>
      /// The same contract ID on the other venue.
      /// </summary>
      public ContractKey    Inverse {
         get { return new ContractKey(ContractID, !Pit); }
      }
      public override bool Equals(object obj) {
         if (!(obj is ContractKey))
            return false;

         var other = (ContractKey)obj;
         // Two keys are equal only when both ID and Pit match, because Equals defers to CompareTo.
         return CompareTo(other) == 0;
      }
       
      public int SignedContractID {
         get {
            // Example: 42 with Pit gives -42. ID 0 gives 0 for both venues.
            return (Pit ? -1 : 1) * ContractID;
         }
      }
      public override int GetHashCode() {
         return SignedContractID;
      }
      public static explicit operator int(ContractKey contractKey) {
         return contractKey.SignedContractID;
      }

      public int CompareTo(ContractKey other) {
         var res = ContractID.CompareTo(other.ContractID);
         if (res == 0)
            res = Pit.CompareTo(other.Pit);
         return res;
      }
      public static ContractKey             GetElectronic(int id) {
         return new ContractKey(id, false);
      }

      public static ContractKey             GetPit(int id) {
         return new ContractKey(id, true);
      }
      public override string              ToString() {
         // Example: "42(pit)" or "42".
         return ContractID.ToString() + (Pit ? "(pit)" : string.Empty);
      }
         
   }
}
