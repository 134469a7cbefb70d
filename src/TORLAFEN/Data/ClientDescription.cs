/*
 * Serializable client description that pairs a ClientKey with host, application title and login
 * time, and is hidden from editor completion.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClientDescription
    {
		[Tag(1)]
		public string AppTitle;

		[Tag(2)]
		public string Host;

		[Tag(3)]
		public ClientKey Key;

		[Tag(4)]
		public DateTime LoginTime;
    }
}
