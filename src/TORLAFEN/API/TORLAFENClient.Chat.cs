using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	/// <summary>Chat with the related users, the news channels, the users' status and the traders.</summary>
	public partial class TORLAFENClient
	{
		public NamedList<Channel> Channels { get; } = new NamedList<Channel>();
		public ChatMessageList Chat { get; } = new ChatMessageList();
		public NewsMessageList News { get; } = new NewsMessageList();
		/// <summary>The user categories the traders belong to.</summary>
		public NamedList<NamedObject> TraderCategories { get; } = new NamedList<NamedObject>();

		public event OnUserMessageEvent OnUserMessage;
		public event OnNewsMessageEvent OnNewsMessage;
		public event OnUserStatusChangedEvent OnUserStatusChanged;
		public event OnConfigChangedEvent OnRelationsChanged;
		public event OnConfigChangedEvent OnTradersChanged;

		/// <summary>Sends a chat message to the user; it is kept in Chat as sent.</summary>
		public void SendMessage(User user, string message)
		{
			var item = new Data.ChatMessage { ToUserID = user.ID, Message = message };
			// Stored as an outgoing message before it is sent.
			Chat.Add(new ChatMessage(item, user, false));
			Send(new ClientRequest { Message = new MessageRequest { ChatMessage = item } });
		}

		/// <summary>Posts the message to the news channel.</summary>
		public void SendNewsMessage(Channel channel, string message)
		{
			Send(new ClientRequest { Message = new MessageRequest { NewsMessage = new Data.NewsMessage { Channel = channel.Name, Message = message } } });
		}

		partial void InitChat(APIData data)
		{
			Channels.Clear();
			// A channel in both lists is kept once, from ReadChannels.
			foreach (var list in new[] { data.ReadChannels, data.WriteChannels })
				ForEach(list, c =>
				{
					if (Channels[c.ID] == null)
						Channels.Add(new Channel(c));
				});
			Chat.Clear();
			ForEach(data.ChatMessages, m => AddChat(m));
			News.Clear();
			ForEach(data.NewsMessages, m => AddNews(m));
		}

		partial void ProcessMessage(MessageRequest response)
		{
			if (response.ChatMessage != null)
			{
				ChatMessage message = AddChat(response.ChatMessage);
				// The sender is looked up by ID and may be null if the user is unknown.
				Raise(() => OnUserMessage?.Invoke(message.User, message.Message));
			}
			if (response.NewsMessage != null)
			{
				NewsMessage message = AddNews(response.NewsMessage);
				Raise(() => OnNewsMessage?.Invoke(message.Channel, message.Message));
			}
			// Batched messages are stored without raising events.
			ForEach(response.ChatMessages, m => AddChat(m));
			ForEach(response.NewsMessages, m => AddNews(m));
		}

		/// <summary>A message to a user of the relations is one this user sent; any other came to this user.</summary>
		ChatMessage AddChat(Data.ChatMessage item)
		{
			// The direction rests only on whether the addressee is among Users.
			User to = Users[item.ToUserID];
			var message = to != null ? new ChatMessage(item, to, false) : new ChatMessage(item, Users[item.FromUserID], true);
			Chat.Add(message);
			return message;
		}

		NewsMessage AddNews(Data.NewsMessage item)
		{
			// News is numbered from 1 in arrival order; after Clear the numbering restarts, so the
			// third message then gets 3.
			var message = new NewsMessage(item, News.Count + 1);
			News.Add(message);
			return message;
		}

		partial void ProcessUserStatus(Data.UserStatus status)
		{
			User user = Users[status.UserID];
			// A status for an unknown user adds that user.
			if (user == null)
				Users.Add(user = new User(status));
			user.Online = status.Online;
			Raise(() => OnUserStatusChanged?.Invoke(user));
		}

		partial void ProcessRelations(List<Data.UserStatus> relations)
		{
			Fill(Users, relations, x => new User(x));
			Raise(() => OnRelationsChanged?.Invoke());
		}

		partial void ProcessTraders(List<Data.Trader> traders)
		{
			// TraderCategories must already be loaded for each trader to get its category.
			Fill(Traders, traders, x => new Trader(x, TraderCategories[x.CategoryID]));
			// Accounts not known here are skipped; the trader is looked up after the list is
			// refilled.
			foreach (Data.Trader trader in traders)
				foreach (Data.Account account in trader.Accounts ?? new List<Data.Account>())
					if (Accounts[account.ID] != null)
						Accounts[account.ID].Trader = Traders[trader.ID];
			Raise(() => OnTradersChanged?.Invoke());
		}
	}
}
