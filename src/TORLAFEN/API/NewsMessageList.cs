namespace TORLAFEN.API
{
	/// <summary>The session's news messages, found by ID.</summary>
	public class NewsMessageList : IDList<NewsMessage>
	{
		protected override int GetID(NewsMessage item)
		{
			return item.ID;
		}
	}
}
