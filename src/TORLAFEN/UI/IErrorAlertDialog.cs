using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Shows an unhandled exception; Abort closes the main form.
	/// </summary>
	public interface IErrorAlertDialog
	{
		DialogResult ShowError(Exception e);
	}
}
