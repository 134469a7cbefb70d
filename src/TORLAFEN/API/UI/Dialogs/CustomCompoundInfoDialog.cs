/*
 * Shows a read-only, centered rich-text box for a strategy, holding its description (or its full
 * name if there is none) followed by a rules disclaimer. Href tags are turned into links that open
 * when clicked and show their target as a tooltip. Once the dialog is shown, it resizes itself to
 * fit the text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.Strategies;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.Strategies.Properties;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class CustomCompoundInfoDialog : DialogBase
	{
		public CustomCompoundInfoDialog()
		{
			InitializeComponent();
		}

		public static void ShowDialog(IStrategyPolicy strategy)
		{
			string strategyName = CustomCompoundOrderPanel.GetStrategyFullName(strategy);
			string title = strategy.Description ?? strategyName;

			using (CustomCompoundInfoDialog dialog = new CustomCompoundInfoDialog())
			{
				ScrollableRichTextBox infoTextBox = dialog.rtbInfo;
				infoTextBox.BeginUpdate();
				try
				{
					StringBuilder infoText = new StringBuilder(title);
					infoText.Append(@"\line\line");
					infoText.Append(StrategyInfoResources.RulesDisclaimer);
					// Setting a plain placeholder and then swapping it inside the generated RTF
					// lets the inserted text carry RTF control words such as \line.
					infoTextBox.Text = @"[INFO]";
					infoTextBox.Rtf = infoTextBox.Rtf.Replace(@"[INFO]", infoText.ToString());
					infoTextBox.ReplaceAHrefTags();
					// Centers all the text, then clears the selection so nothing is left
					// highlighted.
					infoTextBox.SelectAll();
					infoTextBox.SelectionAlignment = TextAlign.Center;
					infoTextBox.Select(0, 0);
				}
				finally
				{
					infoTextBox.EndUpdate();
				}

				dialog.Text = string.Format("{0} Info", strategyName);
				dialog.ShowDialog();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			int newHeight = pnlBack.Height + rtbInfo.Height + rtbInfo.Margin.Vertical + SystemInformation.CaptionHeight + Tools.WindowBorderPadding * 2;
			// Moving Top by half the height change keeps the window's vertical center in place.
			// Example: growing from 93 to 133 moves it up 20.
			Top -= (newHeight - Height) / 2;
			Height = newHeight;
		}

		private void rtbInfo_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			Tools.OpenLink(e.LinkText);
		}

		private void rtbInfo_LinkToolTipRequest(object sender, TORLAFEN.UI.Controls.ToolTipRequestEventArgs e)
		{
			e.ToolTip = e.Link;
		}
	}
}
