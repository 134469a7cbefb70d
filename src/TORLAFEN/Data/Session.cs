/*
 * Session record holding the client's user name, address, application title, versions, brand, OS
 * and machine identifiers, plugins information and start time, all serialized by tag.
 * GetSessionEnd builds a SessionEnd that carries this session's ID and the current UTC time, so
 * the end record refers to the same session by ID.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	/// <summary>
	/// Client session record.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Session : IDEntity
	{
		[Tag(2)]
		public string UserName;	// For informational purposes

		[Tag(3)]
		public string Address;

		[Tag(4)]
		public string AppTitle;

		[Tag(5)]
		public string Version;

		[Tag(6)]
		public string PublicKeyToken;

		[Tag(7)]
		public DateTime StartTime;

		[Tag(8)]
		public string APIVersion;

		[Tag(9)]
		public string FrameworkVersion;

		[Tag(10)]
		public int BrandId;

		[Tag(11)]
		public string OSVersion;

		[Tag(12)]
		public string APIServer;

		[Tag(13)]
		public string UUID;

		[Tag(14)]
		public string MachineId;

		[Tag(15)]
		public string SHA;

		[Tag(16)]
		public string PluginsInfo;

		[Tag(17)]
		public string UserSessionGuid;

		[Tag(18)]
		public string ClientVersion;

		[Tag(19)]
		public string Location;

		public SessionEnd GetSessionEnd()
		{
			return new SessionEnd
			{
				ID = ID,
				EndTime = DateTime.UtcNow
			};
		}
	}

	/// <summary>
	/// Carries only the inherited ID and the end time of a session.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SessionEnd : IDEntity
	{
		[Tag(2)] public DateTime EndTime;
	}
}
