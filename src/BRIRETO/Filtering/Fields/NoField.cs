/*
 * Field that returns default(TValue) for every item and shows "NULL" as its name.
 */
namespace BRIRETO.Filtering.Fields
{
    public class NoField<T, TValue> : Field<T, TValue>
    {
        public NoField()
        {
        }

        public override TValue Get(T item)
        {
            return default(TValue);
        }

        public override string Name
        {
            get { return "NULL"; }
        }

    }
}
