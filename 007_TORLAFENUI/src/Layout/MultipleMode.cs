namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// How many views of a panel category may be open.
	/// </summary>
	public enum MultipleMode
	{
		Single,
		Multiple,
		MultipleExtendedMenu,
		MultipleMainInstances,
		Exclusive
	}
}
