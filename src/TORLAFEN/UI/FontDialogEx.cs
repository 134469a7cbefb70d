/*
 * Shows the font dialog, turning an ArgumentException from it into a reported message and a Cancel
 * result.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class FontDialogEx:FontDialog
	{
		public System.Windows.Forms.DialogResult ShowDialog(IWin32Window owner=null)
		{
			try
			{
				return base.ShowDialog(owner);
			}
			catch(ArgumentException x)
			{
				MessageDialog.AlertLocalized(OwnerStyle.LastFocused,x.Message);
				// Callers get the same value as when the user presses Cancel, so they cannot tell
				// the two apart.
				return System.Windows.Forms.DialogResult.Cancel;
			}
		}
	}
}
