/*
 * Arithmetic operators; numeric conditions find their names inside braces, like {Mult}.
 */
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Fields
{
	public enum ArithmeticOperation {Add, Sub, Mult, Div}
}
