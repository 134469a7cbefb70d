/*
 * Edits two roll settings in Global.GlobalConfig through a modal OK/Cancel dialog. OnLoad copies
 * the values into the controls. OnClosing writes them back only when the dialog closes with OK,
 * and Execute reports whether that happened.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class RollSettings : OkCancelDialogBase
	{
		public RollSettings()
		{
			InitializeComponent();
		}

		public static bool Execute()
		{
			using (RollSettings form = new RollSettings())
			{
				return form.ShowDialog() == DialogResult.OK;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// NumericUpDown throws if the stored value is outside its 0–30 range.
			edDays.Value = Global.GlobalConfig.RollWarningDays;
			// The checkbox is worded as a negative, so it shows the inverse of
			// OfferRollShortOptions.
			chbRollShortOptions.Checked = !Global.GlobalConfig.OfferRollShortOptions;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			if (DialogResult != DialogResult.OK)
				return;

			Global.GlobalConfig.RollWarningDays = (int)edDays.Value;
			Global.GlobalConfig.OfferRollShortOptions = !chbRollShortOptions.Checked;
		}
	}
}
