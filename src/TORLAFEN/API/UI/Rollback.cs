/*
 * Starts a rollback only when the client is not fully connected. Otherwise it asks the user to
 * disconnect first. When the client is disconnected, it builds a rollback dialog through the
 * factory, shows it modally and disposes it.
 */
using System;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI
{
    public class Rollback : IRollback
    {
        readonly ICreateRollbackDialog _createRollbackDialog;


        public Rollback(ICreateRollbackDialog createRollbackDialog)
        {
            if (createRollbackDialog == null)
            {
                throw new ArgumentNullException("createRollbackDialog");
            }

            _createRollbackDialog = createRollbackDialog;
        }


        public void Execute()
        {
            // The check runs before any dialog is created, so while connected no rollback services
            // are touched.
            if (TORLAFENClient.Global.CompleteConnected)
            {
                MessageDialog.Alert(OwnerStyle.WindowManager, "Please disconnect the application first");
            }
            else
            {
                using (var dlg = _createRollbackDialog.Create())
                {
                    dlg.ShowDialog();
                }
            }
        }
    }
}
