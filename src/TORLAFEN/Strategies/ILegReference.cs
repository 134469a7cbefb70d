namespace TORLAFEN.Strategies
{
	public interface ILegReference
	{
		/// <summary>
		/// Maps a leg's index to its reference leg's index; GetReference picks from legs.
		/// </summary>
		int GetIndex(int myIndex);
		T GetReference<T>(T[] legs, int index);
	}
}
