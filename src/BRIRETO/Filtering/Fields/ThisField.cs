/*
 * Field that returns the item itself. FieldWrapper.GetComposite checks for it to collapse nesting.
 */
namespace BRIRETO.Filtering.Fields
{
    public class ThisField<T> : Field<T, T>
    {
        #region Interface

        public override T Get(T item)
        {
            return item;
        }

        public override string Name
        {
            get { return "item"; }
        }

        #endregion

    }
}
