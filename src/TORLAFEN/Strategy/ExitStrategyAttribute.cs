/*
 * Class-only attribute that tags a class with one name string.
 */
using System;

namespace TORLAFEN.Strategy
{
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class ExitStrategyAttribute : System.Attribute
	{
		/// <summary>
		/// Set only by the constructor.
		/// </summary>
		public readonly string Name;
		public ExitStrategyAttribute(string name) { Name = name; }
	}
}
