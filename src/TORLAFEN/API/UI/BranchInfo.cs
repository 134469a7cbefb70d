/*
 * Exposes one compile-time string constant, ThisBranch, for callers to read.
 */
namespace TORLAFEN.API.UI
{
	public static class BranchInfo
	{
		public const string ThisBranch = "3.5";
	}
}
