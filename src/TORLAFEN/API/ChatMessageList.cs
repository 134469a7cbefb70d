namespace TORLAFEN.API
{
	/// <summary>The session's chat messages, found by ID.</summary>
	public class ChatMessageList : IDList<ChatMessage>
	{
		protected override int GetID(ChatMessage item)
		{
			return item.ID;
		}
	}
}
