/*
 * Supplies QuantityEditor controls for int values: CreateControl builds one and calls CheckItems,
 * InitializeEditor sets its Value, and Parse reads Value back. Both casts need a control that this
 * style created.
 */
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
    class QuantityEditorStyle: EditorStyle<int>
    {
        public Control CreateControl()
        {
            var quantityEditor = new QuantityEditor();
            quantityEditor.CheckItems();
            return quantityEditor;
        }

        public int Parse(Control editor)
        {
            return ((QuantityEditor) editor).Value;
        }

        public void InitializeEditor(Control editor, int value)
        {
            ((QuantityEditor)editor).Value = value;
        }
    }
}
