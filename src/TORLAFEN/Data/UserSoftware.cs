/*
 * A tagged software entry for a user, identified for equality by its UUID. Equals and Update let
 * an existing entry be found and refreshed from another copy. ToString gives a one-line summary.
 */
using ProtoSharp.Core;
using System;
using System.ComponentModel;
namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class UserSoftware : IEquatable<UserSoftware>
   {
      [Tag(1)] public int UserID;
      [Tag(2)] public int SoftwareID;
      [Tag(3)] public string AppTitle;
      [Tag(5)] public bool Enabled;
      [Tag(6)] public string UUID;
      [Tag(7)] public bool RealTimePnL;

      public bool Equals(UserSoftware other) {
         // Compares the UUID only, ignoring user and software IDs, so two entries with null UUIDs
         // are equal.
         return other != null && UUID == other.UUID;
      }
      public UserSoftware Update(UserSoftware software) {
         // Copies only the title and the two flags. IDs and UUID stay, and the method returns this
         // so calls can chain.
         AppTitle = software.AppTitle;
         Enabled = software.Enabled;
         RealTimePnL = software.RealTimePnL;
         return this;
      }
      public override string ToString() {
         // An enabled entry ends with an empty last field.
         return  string.Format("{0}: {1} [{2}] {3}", SoftwareID, AppTitle, UUID, Enabled ? "" : "disabled");
      }
   }
}
