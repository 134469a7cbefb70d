using System;
using System.Windows.Forms;



namespace TORLAFEN.UI.Controls
{
    ///<summary>
    /// ComboBox that allows to select email group.
    ///</summary>
    public class EmailSelector : ComboBox
    {
        private MailSettings _mailSettings;

        ///<summary>
        /// Email configuration.
        ///</summary>
        public MailSettings MailSettings
        {
            get { return this._mailSettings; }
            set { this._mailSettings = value; }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ComboBox.DropDown"></see> event.
        /// </summary>
        /// <param name="e">An  that contains the event data.</param>
        protected override void OnDropDown(EventArgs e)
        {
            // Rebuilt on every drop-down so the list follows the current groups. MailSettings must
            // be set before the list is opened.
            this.LoadEmails();
            base.OnDropDown(e);
        }

        private void LoadEmails()
        {
            // Only group names are stored as items, so a selection yields a name, not a MailGroup.
            this.Items.Clear();
            foreach (MailGroup gr in this.MailSettings.Groups)
            {
                this.Items.Add(gr.Name);
            }
        }
    }
}
