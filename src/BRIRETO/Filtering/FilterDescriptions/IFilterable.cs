/*
 * Delegate shapes taking expression text: one returns many strings, one returns one.
 */
using System.Collections.Generic;

namespace BRIRETO.Filtering.FilterDescriptions
{
	public delegate IEnumerable<string> SmartFilterDelegate(string expression);
	public delegate string SmartFilterPostProcessDelegate(string filterColumn, string expression);
}
