using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   /// <summary>
   /// One of the sessions the logged-on user has open; ID is the session's ID.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class LoggedUserSession : IDEntity
   {
      [Tag(2)] public string ApplicationName;
      [Tag(3)] public DateTime LoginTime;
      [Tag(4)] public string Host;
   }
}
