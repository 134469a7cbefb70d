using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// Logon of an account at an outside broker or exchange.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ExternalAccountCredentials : IDEntity
   {
      [Tag(2)] public int AccountID;
      [Tag(3)] public string UserName;
      [Tag(4)] public string Password;
   }
}
