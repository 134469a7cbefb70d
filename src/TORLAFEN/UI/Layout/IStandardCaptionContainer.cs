namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// A host whose caption is the text of the control it contains.
	/// </summary>
	public interface IStandardCaptionContainer
	{
	}
}
