/*
 * Two logical joins, And and Or.
 */
namespace BRIRETO.Filtering.Filters
{
	public enum LogicalOperation {And, Or}
}
