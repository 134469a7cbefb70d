using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// Makes, fills and reads the in-place editor of an editable column.
    /// </summary>
    public interface EditorStyle<T>
    {
        Control CreateControl();
        T Parse(Control control);
        void InitializeEditor(Control control, T value);
    }

    /// <summary>
    /// An editor style that must tidy its editor after the value is applied.
    /// </summary>
    public interface ExtEditorStyle<T>
    {
        void FinalizeEditor(Control editor);
    }

    /// <summary>
    /// Stores an edited value into its item.
    /// </summary>
    public delegate void ApplyAction<T, ColT>(T item, ColT value);
}
