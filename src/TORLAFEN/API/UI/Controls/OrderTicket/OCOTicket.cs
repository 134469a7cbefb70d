/*
 * Builds the two-leg order ticket from the designer layout, copies the contract lookup's text into
 * the read-only symbol box on every change, and at run time shows the comments panel only when
 * ControlHelper.IsTDM() returns true.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.Data;
using TORLAFEN.UI.Classes;
#region CSHARP_SAMPLE_USING
using TORLAFEN.API;
#endregion

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    /// <summary>
    /// Summary description for OCOTicket.
    /// </summary>
    public partial class OCOTicket : UserControl, IOCOTicket
    {
        public OCOTicket()
        {
            InitializeComponent();            
            // Subscribed after InitializeComponent, because contractCombo1 exists only once the
            // designer code has created it.
            contractCombo1.TextChanged += new EventHandler(contractCombo1_TextChanged);
            // In the designer the helper call is skipped and the panel keeps its designed
            // visibility.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                commentsPanel.Visible = ControlHelper.IsTDM();
            }
        }

        private void contractCombo1_TextChanged(object sender, EventArgs e)
        {
            edSymbolText.Text = contractCombo1.Text;
        }

    } // class OCOTicket
} // namespace TORLAFEN.API.UI.Controls.OrderTicket
