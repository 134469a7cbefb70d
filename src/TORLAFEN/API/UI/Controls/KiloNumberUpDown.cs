/*
 * Domain up-down control that raises its own Up and Down events after the base class has handled
 * the up or down button.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    public class KiloNumberUpDown : DomainUpDown
    {
        public event EventHandler<EventArgs> Up;

        private void RaiseUp(EventArgs e)
        {
            // Copying to a local keeps the handler from turning null between the check and the
            // call if a subscriber leaves.
            EventHandler<EventArgs> tmp = this.Up;

            if (tmp != null)
                tmp(this, e);
        }

        public event EventHandler<EventArgs> Down;

        private void RaiseDown(EventArgs e)
        {
            EventHandler<EventArgs> tmp = this.Down;

            if (tmp != null)
                tmp(this, e);
        }

        public override void UpButton()
        {
            base.UpButton();

            this.RaiseUp(EventArgs.Empty);
        }

        public override void DownButton()
        {
            base.DownButton();

            this.RaiseDown(EventArgs.Empty);
        }
    }
}
