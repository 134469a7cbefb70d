/*
 * Implements IErrorAlertDialog by passing each exception to ErrorAlertDialog.ShowError and
 * returning its dialog result.
 */
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public class ErrorAlertHandler : IErrorAlertDialog
    {
        public System.Windows.Forms.DialogResult ShowError(System.Exception e)
        {
            return ErrorAlertDialog.ShowError(e);
        }
    }
}
