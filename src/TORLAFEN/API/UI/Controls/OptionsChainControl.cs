/*
 * A user control that shows an options list under a bold header label and keeps both in one of
 * three modes: calls, puts or strike. Two flags hold the mode, and every mode setter calls
 * UpdateHeader to push it to the header text and the list view. Setting Font resizes the header
 * and resets the list view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TORLAFEN.API.UI.Views;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls {
    public partial class OptionsChainControl : UserControl {
        /// <summary>
        /// When m_strike is set it wins; otherwise m_call true means calls and false means puts, so
        /// Call and Put never both read true.
        /// </summary>
        private bool m_strike, m_call;

        public OptionsChainControl() {
            InitializeComponent();
            this.ListView.CustomColor = CustomColor.Silver;
        }

        public OptionsChainListView ListView { get { return this.listView; } }

        [Browsable(true)]
        public override ContextMenuStrip ContextMenuStrip {
            get { return base.ContextMenuStrip; }
            set {
                base.ContextMenuStrip = value;
                this.ListView.ContextMenuStrip = value;
            }
        }

        [DefaultValue(false)]
        public bool Call {
            get { return !this.m_strike && this.m_call; }
            // Call set to false with Strike off leaves the control in puts mode, because Put reads
            // true once m_call is false.
            set {
                if (value)
                    this.m_strike = false;
                this.m_call = value;
                this.UpdateHeader();
            }
        }

        [DefaultValue(false)]
        public bool Put {
            get { return !this.m_strike && !this.m_call; }
            set {
                // Put set to false sets m_call, so the control switches to calls.
                if (value)
                    this.m_strike = false;
                this.m_call = !value;
                this.UpdateHeader();
            }
        }

        [DefaultValue(false)]
        public bool Strike {
            get { return this.m_strike; }
            set {
                this.m_strike = value;
                this.UpdateHeader();
            }
        }

        protected override void OnLoad(EventArgs e) {
            // The list view is reset only at run time, not in the designer.
            if (!this.DesignMode)
                this.ListView.ResetView();
            base.OnLoad(e);
        }

        /// <summary>
        /// In strike mode the header text is emptied; otherwise it names the side and sets the
        /// matching list view flag.
        /// </summary>
        private void UpdateHeader() {
            this.listView.Strike = this.Strike;
            if (this.Strike) {
                this.lblHeader.Text = string.Empty;
                this.listView.Strike = true;
            }
            else {
                if (this.Call) {
                    this.lblHeader.Text = "Calls";
                    this.listView.Call = true;
                }
                else {
                    this.lblHeader.Text = "Puts";
                    this.listView.Put = true;
                }
            }
        }

        public new Font Font {
            get { return base.Font; }
            set {
                this.lblHeader.Font = new Font(value, FontStyle.Bold);
                // The header is the font height plus top and bottom padding plus 2, e.g. a
                // 13-pixel font with the designer's 5-pixel padding gives 25.
                this.lblHeader.Height = value.Height + this.lblHeader.Padding.Top + this.lblHeader.Padding.Bottom + 2;
                this.ListView.Font = value.Clone() as Font;
                this.ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                this.ListView.HeaderStyle = ColumnHeaderStyle.Clickable;
                this.ListView.ResetView();
            }
        }

        private void listView_Leave(object sender, EventArgs e) {
            // Clearing the selection on leave means no row stays selected once focus moves
            // elsewhere.
            this.ListView.SelectedObject = null;
        }
    }
}
