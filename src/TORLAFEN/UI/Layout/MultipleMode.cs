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
		Exclusive,
		// Other spellings of the modes above.
		One = Single,
		Signleton = Single,
		ShowSingle = Single,
		AlwaysSingle = Single,
		Hide = Single,
		Global = Single,
		WorkspaceOnly = Single,
		Allow = Multiple,
		Yes = Multiple,
		Always = Multiple,
		AlwaysMultiple = Multiple,
		SingleOrMulti = Multiple,
		Custom = Multiple,
		Group = Multiple,
		Symbols = Multiple,
		Freeform = Multiple,
		ByXmlId_NewByParameter = MultipleExtendedMenu,
		AllowMultiple = Multiple
	}
}
