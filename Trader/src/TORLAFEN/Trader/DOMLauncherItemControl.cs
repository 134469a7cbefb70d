using System;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// One slot of the DOM launcher: the slot's number, the contract its DOM opens with, and the
    /// button that opens the DOM. The slot's options are the DOM's options.
    /// </summary>
    public class DOMLauncherItemControl : UserControl
    {
        private readonly ContractLookup _contract = new ContractLookup { Width = 160 };

        public DomOptions DomOptions { get; private set; }

        public DOMLauncherItemControl(DomOptions options)
        {
            DomOptions = options;

            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = (options.LaunchPosition + 1) + ".", AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(_contract);
            var launch = new Button { Name = "btnLaunch", Text = Resources.Localize("Launch"), AutoSize = true };
            launch.Click += (sender, e) => Launch();
            panel.Controls.Add(launch);
            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _contract.Text = options.StartupContract;
            _contract.SelectedValueChanged += (sender, e) =>
                DomOptions.StartupContract = _contract.SelectedValue != null ? _contract.SelectedValue.Symbol : string.Empty;
        }

        /// <summary>
        /// Opens the slot's DOM, or brings forward the one already open.
        /// </summary>
        public void Launch()
        {
            if (string.IsNullOrEmpty(DomOptions.StartupContract))
            {
                MessageDialog.AlertLocalized(FindForm(), "Please choose a contract first.");
                return;
            }
            DOMPanel.CreatePopup(DomOptions, false, false);
        }

        /// <summary>
        /// Empties the slot.
        /// </summary>
        public void Clear()
        {
            _contract.SelectedValue = null;
            _contract.Text = string.Empty;
            DomOptions.StartupContract = string.Empty;
        }
    }
}
