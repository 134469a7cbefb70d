/*
 * Wraps an existing column so that its cells can be edited in place, and adds the editing members
 * of IEditableColumn. The caller creates the editor control, then calls InitializeEditor, which
 * may refuse by returning false, and finally ApplyChanges, which parses the control's value and
 * passes it to the apply delegate. Each list item's Tag must hold its T, because both methods cast
 * it.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
  public class EditableColumn<T, ColT> : IndirectColumn<T, ColT>, IEditableColumn
  {
    /// <summary>
    /// Default predicate for constructors without one, so an editor is offered for every item.
    /// </summary>
    internal static bool True(T item)
    {
      return true;
    }


    public EditableColumn(Column<T, ColT> original, EditorStyle<ColT> editorStyle, ApplyAction<T, ColT> doApplyChanges) :
      this(original, editorStyle, doApplyChanges, EditableColumn<T, ColT>.True) { }


    public EditableColumn(Column<T, ColT> original, EditorStyle<ColT> editorStyle, ApplyAction<T, ColT> doApplyChanges, Predicate<T> shouldShowEditor)
      : base(original.Title, original.Style, original.GetField<ColT>(), original, original.Parent, original.VisibleByDefault)
    {
      this.EditorStyle = editorStyle;
      this.DoApplyChanges = doApplyChanges;
      this.ShouldShowEditor = shouldShowEditor;
    }

    public EditorStyle<ColT> EditorStyle
    {
      get;
      private set;
    }

    private readonly ApplyAction<T, ColT> DoApplyChanges;
    private readonly Predicate<T> ShouldShowEditor;

    #region IEditableColumn Members

    public Control CreateControl(Control parent)
    {
      Control res = this.EditorStyle.CreateControl();
      res.Parent = parent;
      return res;
    }

    public void ApplyChanges(ListViewItem item, Control editor)
    {
      ColT val = this.EditorStyle.Parse(editor);
      DoApplyChanges((T)item.Tag, val);

      ExtEditorStyle<ColT> extEditor = this.EditorStyle as ExtEditorStyle<ColT>;
      // Finalization is only for extended editor styles and runs after the value has been applied.
      if (extEditor != null) extEditor.FinalizeEditor(editor);
    }

    public bool InitializeEditor(ListViewItem item, Control editor)
    {
      T val = (T)item.Tag;
      if (this.ShouldShowEditor(val))
      {
        this.EditorStyle.InitializeEditor(editor, this.Get(val));
        return true;
      }
      else
      {
        return false;
      }
    }

    #endregion
  }
}
