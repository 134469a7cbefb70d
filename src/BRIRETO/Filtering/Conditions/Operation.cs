/*
 * Base for condition operators: Text is shown to users, and two operations are equal when their
 * Name, by default the runtime type name, matches.
 */
namespace BRIRETO.Filtering.Conditions
{
	public abstract class Operation
	{
		public abstract string Text { get; }
		public virtual string Name { get {return GetType().Name;} }
		public override string ToString() { return Text; }
		public override bool Equals(object obj) { var other=obj as Operation; return other!=null && Name==other.Name; }
		public override int GetHashCode() { return Name.GetHashCode(); }
	}
}
