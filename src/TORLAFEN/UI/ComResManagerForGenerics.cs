/*
 * Component resource manager for a type whose resource base name is supplied explicitly and
 * replaces the one derived from the type.
 */
using System.ComponentModel;

namespace TORLAFEN.UI
{
	public class ComResManagerForGenerics : ComponentResourceManager
	{
		public ComResManagerForGenerics( System.Type t, string baseresname )
			: base( t )
		{
			BaseNameField = baseresname;
		}
	}
}
