/*
 * Tags a strategy policy class with an optional comment, empty when none is given, and an
 * Unsupported flag settable in attribute syntax.
 */
using System;

namespace TORLAFEN.Strategies
{
	[AttributeUsage(AttributeTargets.Class)]
	public class StrategyPolicyAttribute : Attribute
	{
		public string Comment { get; private set; }
		public bool Unsupported { get; set; }

		public StrategyPolicyAttribute() : this(String.Empty) { }

		public StrategyPolicyAttribute(string comment)
		{
			Comment = comment;
		}
	}
}
