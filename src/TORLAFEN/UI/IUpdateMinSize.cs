namespace TORLAFEN.UI
{
	/// <summary>
	/// A container that recomputes its MinimumSize from its children.
	/// </summary>
	public interface IUpdateMinSize
	{
		void UpdateMinSize();
	}
}
