/*
 * Dialog storage that is XML-serializable and also records the window state.
 */
using System.Windows.Forms;

namespace TORLAFEN.API.UI
{
    [TORLAFEN.XmlSerializable]
    public class FormStorage: TORLAFEN.UI.DialogStorage
    {
        public FormWindowState WindowState;
    }
}
