// Stand-in for the trading server's chat, news and presence (the real one can't be had here):
// which users are on line and in which sessions, the chat between users, the news channels, and
// the disconnection of one session of a user by another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	/// <summary>The logged-on sessions and the messages sent; one lock for all of them.</summary>
	static class Presence
	{
		internal static readonly object Sync = new object();
		internal static readonly Dictionary<Session, Wire.LoggedUserSession> Sessions = new Dictionary<Session, Wire.LoggedUserSession>();
		internal static readonly List<Wire.ChatMessage> Chat = new List<Wire.ChatMessage>();
		internal static readonly List<Wire.NewsMessage> News = new List<Wire.NewsMessage>();
		static int lastID;

		internal static int NextID()
		{
			return ++lastID;
		}

		internal static IEnumerable<Session> SessionsOf(int userID)
		{
			return Sessions.Keys.Where(s => s.User.ID == userID).ToList();
		}

		internal static bool IsOnline(int userID)
		{
			return Sessions.Keys.Any(s => s.User.ID == userID);
		}

		internal static List<Wire.LoggedUserSession> ClientsOf(int userID)
		{
			return Sessions.Where(p => p.Key.User.ID == userID).Select(p => p.Value).ToList();
		}

		/// <summary>Sends to another session; one that is going does not stop the others.</summary>
		internal static void Deliver(Session session, ClientResponse response)
		{
			try
			{
				session.Send(response);
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
			}
		}
	}

	partial class Session
	{
		/// <summary>The other users with their status, the channels, the user's chat, the news and sessions.</summary>
		partial void SnapshotChat(APIData snapshot)
		{
			lock (Presence.Sync)
			{
				bool wasOnline = Presence.IsOnline(User.ID);
				Presence.Sessions[this] = new Wire.LoggedUserSession
				{
					ID = Presence.NextID(), ApplicationName = "Trader", LoginTime = DateTime.UtcNow, Host = "127.0.0.1"
				};
				snapshot.Relations = Data.Users.Where(u => u.ID != User.ID)
					.Select(u => new Wire.UserStatus { UserID = u.ID, Name = u.Name, Online = Presence.IsOnline(u.ID) }).ToList();
				snapshot.ReadChannels = Data.Channels;
				snapshot.WriteChannels = Data.Channels;
				snapshot.ChatMessages = Presence.Chat.Where(m => m.FromUserID == User.ID || m.ToUserID == User.ID).ToList();
				snapshot.NewsMessages = Presence.News.ToList();
				snapshot.LoggedUserClients = Presence.ClientsOf(User.ID);
				if (!wasOnline)
					TellStatus(true);
				TellClients(this);
			}
		}

		partial void ClosedChat()
		{
			lock (Presence.Sync)
			{
				if (User == null || !Presence.Sessions.Remove(this))
					return;
				if (!Presence.IsOnline(User.ID))
					TellStatus(false);
				TellClients(null);
			}
		}

		/// <summary>The users related to this one learn that it came or went.</summary>
		void TellStatus(bool online)
		{
			var status = new Wire.UserStatus { UserID = User.ID, Name = User.Name, Online = online };
			foreach (Session session in Presence.Sessions.Keys.ToList())
				if (session.User.ID != User.ID)
					Presence.Deliver(session, new ClientResponse { UserStatus = status });
		}

		/// <summary>The user's other sessions learn the sessions the user now has.</summary>
		void TellClients(Session except)
		{
			List<Wire.LoggedUserSession> clients = Presence.ClientsOf(User.ID);
			foreach (Session session in Presence.SessionsOf(User.ID))
				if (session != except)
					Presence.Deliver(session, new ClientResponse { LoggedUserClients = clients });
		}

		/// <summary>A chat message goes to the sessions of the user it is for; news to every other session.</summary>
		partial void HandleMessage(MessageRequest request)
		{
			lock (Presence.Sync)
			{
				if (request.ChatMessage != null)
				{
					Wire.ChatMessage message = request.ChatMessage;
					message.ID = Presence.NextID();
					message.FromUserID = User.ID;
					message.Timestamp = DateTime.UtcNow;
					Presence.Chat.Add(message);
					foreach (Session session in Presence.SessionsOf(message.ToUserID))
						Presence.Deliver(session, new ClientResponse { Message = new MessageRequest { ChatMessage = message } });
				}
				if (request.NewsMessage != null)
				{
					Wire.NewsMessage message = request.NewsMessage;
					message.Timestamp = DateTime.UtcNow;
					Presence.News.Add(message);
					foreach (Session session in Presence.Sessions.Keys.ToList())
						if (session != this)
							Presence.Deliver(session, new ClientResponse { Message = new MessageRequest { NewsMessage = message } });
				}
			}
		}

		/// <summary>Ends another session of the same user, telling it why.</summary>
		partial void HandleLoggedUserSessionCommand(Wire.LoggedUserSessionCommand command)
		{
			Session target;
			lock (Presence.Sync)
				target = Presence.Sessions.Where(p => p.Key.User.ID == User.ID && p.Value.ID == command.SessionID).Select(p => p.Key).FirstOrDefault();
			if (target == null || command.Type != Wire.LoggedUserSessionCommandType.Disconnect)
				return;
			Presence.Deliver(target, new ClientResponse { Error = new Error { Message = "Disconnected by another session of the user", UserID = User.ID } });
			target.m_socket.Close();
		}
	}
}
