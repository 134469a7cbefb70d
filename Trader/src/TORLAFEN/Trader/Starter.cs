/*
 * Starts the given main form through the shared UI starter, passing the update check as the
 * callback for deciding whether an update is needed.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.Trader
{
    public static class Starter<MainForm> where MainForm : Form, new()
    {
        public static void Run()
        {
            TORLAFEN.UI.Starter<MainForm, ErrorAlertHandler>.Run(new TORLAFEN.UI.Starter<MainForm, ErrorAlertHandler>.UpdateNeeded(TORLAFEN.API.UI.UpdateDialog.CheckUpdate));
        }
    }

    internal class ErrorAlertHandler : TORLAFEN.UI.IErrorAlertDialog
    {
        public DialogResult ShowError(Exception e)
        {
            TORLAFEN.DalraTor.CaptureManager.Instance.OnThreadException(e);
            // The exception is reported to the capture manager before the dialog opens. When
            // Config has not been created yet, the dialog gets an empty storage filename.
            return new TORLAFEN.API.UI.SIP.ErrorAlertHandler(Config.Instance != null ? Config.Instance.StorageFilename : string.Empty).ShowError(e);
        }
    }
}
