/*
 * Identifies a client session by user ID and session code, with equality, ordering and hashing
 * that all compare the code case-insensitively and treat a null code like an empty one. Equals
 * goes through CompareTo and the hash uses the same case-insensitive comparer, so equal keys hash
 * alike in dictionaries and sets.
 */
using ProtoSharp.Core;
using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
	/// <summary>
	/// Client session key.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClientKey : IComparable<ClientKey>
	{
		#region Compare
		public override bool Equals(object obj)
		{
			// Any object that is not a ClientKey becomes null here, and CompareTo then returns -1,
			// so Equals is false.
			return CompareTo(obj as ClientKey) == 0;
		}

		public override int GetHashCode()
		{
			// The hash must agree with equality, so the code is hashed ignoring case.
			return UserId.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(SessionCode ?? "");
		}

		public int CompareTo(ClientKey other)
		{
			// A non-null key sorts before null.
			if (other == null)
				return -1;

			int res = UserId.CompareTo(other.UserId);
			if (res != 0)
				return res;
			return string.Compare(SessionCode ?? "", other.SessionCode ?? "", StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		public ClientKey Clone()
		{
			return new ClientKey { SessionCode = SessionCode, UserId = UserId };
		}

		public override string ToString()
		{
			return string.Format("UserId:{0}, SessionCode:{1}", UserId, SessionCode ?? "NULL");
		}

		[Tag(1)]
		public int UserId;

		[Tag(2)]
		public string SessionCode;
	}
}
