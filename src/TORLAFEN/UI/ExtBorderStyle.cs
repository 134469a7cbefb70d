namespace TORLAFEN.UI
{
	public enum ExtBorderStyle
	{
		None,
		FixedSingle,
		Fixed,
		Fixed3d,
		Solid,
		Dotted,
		Raised,
		Rounded,
		Rich,
		Rich3d
	}
}
