// Stand-in for ProtoSharp.Core (third-party, not served): the attributes that tag the wire classes.
using System;

namespace ProtoSharp.Core
{
	/// <summary>Field number of a member on the wire.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TagAttribute : Attribute
	{
		public TagAttribute(int number) { Number = number; }
		public int Number { get; private set; }
	}

	/// <summary>Field number of a member that is written even when it holds its default value.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class MandatoryTagAttribute : TagAttribute
	{
		public MandatoryTagAttribute(int number) : base(number) { }
	}

	/// <summary>Field number under which a subclass travels inside its base type.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SubtypeTagAttribute : Attribute
	{
		public SubtypeTagAttribute(int number) { Number = number; }
		public int Number { get; private set; }
	}
}
