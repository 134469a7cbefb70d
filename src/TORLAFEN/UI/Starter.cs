/*
 * Starts a WinForms application in a fixed order: runtime check, instance limit, splash screen,
 * optional update check, then creation, labeling and display of the main form and the message
 * loop. Exceptions from the UI thread and from the AppDomain go through HandleException to a
 * dialog of type TErrorAlertDialog. If that dialog fails, a plain message box is shown instead. An
 * Abort answer closes the main form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Configuration;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Bootstraps application
    /// </summary>
    /// <typeparam name="TMainForm"></typeparam>
    /// <typeparam name="TErrorAlertDialog"></typeparam>
    public static class Starter<TMainForm, TErrorAlertDialog>
        where TMainForm : Form, new()
        where TErrorAlertDialog : IErrorAlertDialog, new()
    {
        static bool Shown = false;
        /// <summary>
        /// Update checker
        /// </summary>
        /// <returns></returns>
        public delegate bool UpdateNeeded();
        /// <summary>
        /// Runs a program
        /// </summary>
        /// <param name="checkUpdate"></param>
        public static void Run(UpdateNeeded checkUpdate, ApplicationSettingsBase appSettings)
        {
            // default(TMainForm) is null because TMainForm is a Form, so the full overload creates
            // a new main form.
            Run(default(TMainForm), checkUpdate, appSettings);
        }
        /// <summary>
        /// Runs a program
        /// </summary>
        /// <param name="checkUpdate"></param>
        public static void Run(UpdateNeeded checkUpdate)
        {
            Run(default(TMainForm), checkUpdate, null);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="mainForm"></param>
        /// <param name="checkupdate"></param>
        public static void Run(TMainForm mainForm, UpdateNeeded checkupdate)
        {
            Run(mainForm, checkupdate, null);
        }
        /// <summary>
        /// Runs a program
        /// </summary>
        /// <param name="checkUpdate"></param>
        public static void Run(TMainForm mainForm, UpdateNeeded checkupdate, ApplicationSettingsBase appSettings)
        {
            // Nothing is shown at all when Tools.VerifyDotNetCorrupted returns false.
            if (!Tools.VerifyDotNetCorrupted()) return;

            // The limiter is disposed when Run leaves this block, after the message loop ends or
            // on any early return.
            using (var limiter = new InstanceLimiter(appSettings, 1))
            {
                try
                {
                    // Add the event handler for handling UI thread exceptions 
                    // to the event.
                    Application.ThreadException +=
                        new ThreadExceptionEventHandler(OnThreadException);
                    // Both handlers are attached before any dialog or form appears, so errors
                    // raised from here on reach HandleException.
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                    if (limiter.AlreadyRunning)
                    {
                        string path = Assembly.GetEntryAssembly().FullName;

                        // If another instance is running and the user declines to open a new one,
                        // limiter.ActivateLastWindow is called and startup ends.
                        if (!MessageDialog.ConfirmLocalized(OwnerStyle.LastFocused,
                                                            "Application is already running.\r\nDo you wish to open another instance?", null, true, false, path)) {
                            limiter.ActivateLastWindow();
                            return;
                        }
                    }
                    Splash.ShowSplash();
                    // A false result from the update check ends startup before any main form is
                    // created.
                    if (checkupdate != null)
                        if (!checkupdate())
                        {
                            return;
                        }
                    var mf = mainForm ?? new TMainForm();
                    // The form is stored globally before Show so that code run while it loads can
                    // reach it through UIGlobal.MainForm.
                    UIGlobal.MainForm = mf;

                    mf.Icon = UIGlobal.Labeling.Icon;
                    mf.Text = Resources.Localize(UIGlobal.Labeling.AppTitle);
                    mf.Show();
                    mf.Activate();
                    Splash.Unlock();
                    
                    Application.Run(mf);
                }
                catch (Exception er)
                {
                    // Failures during startup go straight to the error dialog; the using block
                    // still disposes the limiter.
                    ShowThreadExceptionDialog(er);
                }
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// Handles the thread exception.</summary>
        public static void OnThreadException(object sender, ThreadExceptionEventArgs t)
        {
            HandleException(t.Exception);
        }

        private static void HandleException(Exception exception)
        {
            // Starts as Cancel so that, if showing the dialog throws, the form is closed once by
            // the fallback and not again by the Abort check below.
            DialogResult result = DialogResult.Cancel;
            try
            {
                result = ShowThreadExceptionDialog(exception);
            }
            catch
            {
                try
                {
                    var msg = Resources.Localize("Fatal Error");
                    System.Windows.Forms.MessageBox.Show(msg, msg, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                }
                finally
                {
                    // The main form is closed after the fallback message box, whatever button the
                    // user picks.
                    UIGlobal.MainForm.Close();
                }
            }
            if (result == DialogResult.Abort)
                UIGlobal.MainForm.Close();
        }
        private static DialogResult ShowThreadExceptionDialog(Exception e)
        {
            // Shown blocks nested error dialogs: an exception raised while one is open returns
            // Ignore at once, and the finally block clears the flag when the dialog ends.
            if (Shown) return DialogResult.Ignore;
            Shown = true;
            var fatalError = Resources.Localize("Fatal Error");
            var title = fatalError;
            try
            {
                // title takes the full exception text first, so the fallback message box shows the
                // details if creating or showing the custom dialog fails.
                title = e.ToString();
                var xErrorDlg = new TErrorAlertDialog();
                return xErrorDlg.ShowError(e);
            }
            catch
            {
                return MessageBox.Show(title, fatalError, MessageBoxButtons.AbortRetryIgnore,
                                                  MessageBoxIcon.Hand);
            }
            finally
            {
                Shown = false;
            }
            
        }
    }
}
