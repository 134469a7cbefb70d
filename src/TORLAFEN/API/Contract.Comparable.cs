using System;

namespace TORLAFEN.API
{
	/// <summary>Contracts compare as objects too (by their sort key), as the post-allocation lines sort them.</summary>
	public partial class Contract : IComparable
	{
		int IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as Contract);
		}
	}
}
