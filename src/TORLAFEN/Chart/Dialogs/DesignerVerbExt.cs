/*
 * A designer verb that can close an attached property dialog before it runs. Invoke hides and
 * closes the dialog when ClosePropertyEditor is true and PropertyEditor is set, then runs the
 * handler through the base class.
 */
using System;
using System.ComponentModel.Design;
namespace TORLAFEN.Chart.Dialogs {
    public class DesignerVerbExt : DesignerVerb {
        public readonly bool ClosePropertyEditor;
        /// <summary>
        /// This class never assigns it; while it is null, Invoke only runs the handler.
        /// </summary>
        internal PropertyDialog PropertyEditor;        
        public DesignerVerbExt(string Text, bool ClosePropertyEditor, EventHandler handler) : base(Text, handler){
            this.ClosePropertyEditor = ClosePropertyEditor;                    
        }

        public override void Invoke() {
            if (ClosePropertyEditor && (PropertyEditor != null)) {
                PropertyEditor.Visible = false;
                PropertyEditor.Close();                
            }
            base.Invoke();
        }
    }
}
