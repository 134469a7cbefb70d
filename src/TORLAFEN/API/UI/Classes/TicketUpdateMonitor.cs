/*
 * Collapses the change events of many input controls into one TicketChanged event. The constructor
 * walks a container's controls recursively and hooks each supported control's change event to
 * OnTicketChanged. That handler raises TicketChanged, with the monitor as sender, unless
 * monitoring is suspended. Add hooks controls placed later, and ResumeMonitor raises one catch-up
 * event for changes dropped while suspended.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI.Classes
{
    public class TicketUpdateMonitor
    {
        public event EventHandler TicketChanged;
        private bool _monitorSuspended = false;

        public TicketUpdateMonitor(Control control, EventHandler handler)
        {
            SubscribeTicketChanges(control);
            if (handler != null)
                TicketChanged += handler;
        }

        private void SubscribeTicketChanges(Control container)
        {
            foreach (Control control in container.Controls)
            {
                var comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    // A drop-down list changes only by selection, so its selected value is
                    // watched; an editable combo box is watched by its text so typed input counts
                    // too.
                    if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                    {
                        comboBox.SelectedValueChanged += OnTicketChanged;
                    }
                    else
                    {
                        comboBox.TextChanged += OnTicketChanged;
                    }
                    
                }
                else if (control is ContractLookup)
                {
                    ((ContractLookup)control).SelectedValueChanged += OnTicketChanged;
                }
                else if (control is CheckBox)
                {
                    ((CheckBox)control).CheckedChanged += OnTicketChanged;
                }
                else if (control is RadioButton)
                {
                    var rb = (RadioButton)control;
                    // Only the button that becomes checked reports, so switching a group raises
                    // one event instead of one per button.
                    rb.CheckedChanged += (sender, args) =>
                    {
                        if (rb.Checked) OnTicketChanged(sender, args);
                    };
                }
                else if (control is TextBox || control is UpDownBase)
                {
                    control.TextChanged += OnTicketChanged;
                }
                else if (control is GroupBox || control is Panel)
                {
                    SubscribeTicketChanges(control);
                }
            }
        }

        private void OnTicketChanged(object sender, EventArgs eventArgs)
        {
            if (!_monitorSuspended)
            {
                if (TicketChanged != null) TicketChanged(this, EventArgs.Empty);
            }
        }

        public void SuspendMonitor()
        {
            _monitorSuspended = true;
        }

        public void ResumeMonitor()
        {
            _monitorSuspended = false;
            // Raises one event even if nothing changed while suspended, so listeners can refresh
            // once.
            OnTicketChanged(this, EventArgs.Empty);
        }

        public void Add(Control control)
        {
            SubscribeTicketChanges(control);
        }
    }
}
