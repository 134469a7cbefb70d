/*
 * Serializable metadata for a strategy parameter: its name, type, default value as a string,
 * description, category, optional flag, nested children and allowed domain values. ToString
 * renders all of it on one line.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyParamInfo
	{
		#region Fields
		[Tag(11)]
		public string Name;
		
		[Tag(12)]
		public ServerStrategyParamType Type;

		[Tag(13)]
		public string DefaultValue;

		[Tag(14)]
		public string Description;

		[Tag(15)]
		public string Category;

		[Tag(16)]
		public bool	Optional;

		[Tag(17)]
		public List<ServerStrategyParamInfo>	Children;

		[Tag(18)]
		public List<string> DomainValues;
		#endregion

		#region Helpers
		public override string ToString()
		{
			// Example: an optional parameter with DomainValues a and b renders as Name? : Type =
			// Default, { 'a' 'b' }, 'Category', 'Description', and a null list gives { }.
			string condition = "{ ";
			if (this.DomainValues != null)
				foreach (var s in DomainValues)
					condition += "'" + s + "' ";
			condition += "}";
			return string.Format("{0}{1} : {2} = {3}, {4}, '{5}', '{6}'", Name ?? "NULL", Optional ? "?" : "", Type, DefaultValue ?? "NULL", condition, this.Category ?? "NULL", Description ?? "NULL");
		}
		#endregion
	}
}
