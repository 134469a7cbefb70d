using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Edits a regular expression that alert texts are matched with, and tries it on a sample
    /// text: the test tells whether the sample matches, or what is wrong with the pattern.
    /// </summary>
    public class RegexPatternDialog : DialogBase
    {
        private readonly TextBox tbPattern = new TextBox();
        private readonly TextBox tbSample = new TextBox();
        private readonly Label lbResult = new Label();

        private RegexPatternDialog(string pattern)
        {
            StoreParameters = false;
            InitializeComponent();
            tbPattern.Text = pattern;
        }

        /// <summary>
        /// The edited pattern, or the given one when the dialog is cancelled.
        /// </summary>
        public static string EditPattern(string pattern)
        {
            using (var dialog = new RegexPatternDialog(pattern))
                return dialog.ShowDialog() == DialogResult.OK ? dialog.tbPattern.Text : pattern;
        }

        /// <summary>
        /// What testing the pattern on the sample tells.
        /// </summary>
        public static string Test(string pattern, string sample)
        {
            try
            {
                // Null counts as empty. An empty pattern matches at the start, giving Matches: "".
                Match match = Regex.Match(sample ?? string.Empty, pattern ?? string.Empty);
                return match.Success
                    ? Resources.Localize("Matches: \"{0}\"", match.Value)
                    : Resources.Localize("Does not match");
            }
            catch (ArgumentException ex)
            {
                return Resources.Localize("Invalid pattern: {0}", ex.Message);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(new Label { Text = Resources.Localize("Pattern:"), AutoSize = true, Location = new Point(10, 13) });
            tbPattern.Location = new Point(90, 10);
            tbPattern.Width = 280;
            Controls.Add(new Label { Text = Resources.Localize("Sample text:"), AutoSize = true, Location = new Point(10, 41) });
            tbSample.Location = new Point(90, 38);
            tbSample.Width = 280;
            var btnTest = new Button { Text = Resources.Localize("Test"), Location = new Point(10, 66) };
            btnTest.Click += (s, e) => lbResult.Text = Test(tbPattern.Text, tbSample.Text);
            lbResult.Location = new Point(90, 70);
            lbResult.Size = new Size(280, 40);
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(214, 114) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(295, 114) };
            Controls.AddRange(new Control[] { tbPattern, tbSample, btnTest, lbResult, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(380, 146);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            Text = Resources.Localize("Pattern");
            ResumeLayout(false);
        }
    }
}
