/*
 * Changes a list view's extended styles through the Win32 message interface. Each public method
 * reads the current extended style bits from the control's handle, sets or clears flags, and
 * writes the whole value back, so bits it does not touch stay as they were. Reading Handle makes
 * WinForms create the window if it does not exist yet.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TORLAFEN.UI.Classes
{
  public class ListViewHelper
  {
    /// <summary>
    /// A private constructor so the class is used only through its static methods.
    /// </summary>
    private ListViewHelper() { }

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int SendMessage(System.IntPtr handle, int messg, int wparam, int lparam);

    public static void SetExtendedStyle(Control control, ListViewExtendedStyles exStyle)
    {
      var styles = (ListViewExtendedStyles)SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);
      styles |= exStyle;
      SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (int)styles);
    }

    public static void EnableDoubleBuffer(Control control)
    {
      var styles = (ListViewExtendedStyles)SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);
      styles |= (ListViewExtendedStyles.DoubleBuffer | ListViewExtendedStyles.BorderSelect);
      SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (int)styles);
    }

    public static void DisableDoubleBuffer(Control control)
    {
      var styles = (ListViewExtendedStyles)SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);
      // Subtracting (styles & flag) clears the flag if it is set and subtracts zero if it is not,
      // so calling this on a control without the flag leaves it unchanged.
      styles = (ListViewExtendedStyles)(styles - (styles & ListViewExtendedStyles.DoubleBuffer));
      styles = (ListViewExtendedStyles)(styles - (styles & ListViewExtendedStyles.BorderSelect));
      SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (int)styles);
    }
  }
}
