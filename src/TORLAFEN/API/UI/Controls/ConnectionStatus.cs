/*
 * Shows a TORLAFENClient's connection state on a ToolStripItem as a red, yellow or green image
 * with localized text. The constructors call Hook while no client is stored yet, so events are
 * first subscribed on the first UpdateStatus call that supplies a non-null client. Assigning
 * ConnectionItem also triggers such a call. After that, the login-complete, login-failed and
 * disconnect events all lead back into UpdateStatus, and Dispose unsubscribes them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls {
    public class ConnectionStatus : Component {
        private IContainer components;

        public ConnectionStatus() {
            InitializeComponent();
            Hook();
        }
        public ConnectionStatus(IContainer container) {
            container.Add(this);
   
            InitializeComponent();
            Hook();
        }
        /// <summary>
        /// Set only once: the first non-null client passed to UpdateStatus is kept, and later calls
        /// that pass a different client are ignored.
        /// </summary>
        private TORLAFENClient api;
        /// <summary>
        /// Stops the handlers from being subscribed twice, since Hook runs on every UpdateStatus
        /// call.
        /// </summary>
        private bool m_hooked = false;
        private void Hook() {
            if ((api != null) && !m_hooked) {
                m_hooked = true;
                api.OnLoginComplete += Global_OnLoginComplete;
                api.OnLoginFailed += Global_OnLoginFailed;
                api.OnDisconnected += Global_OnDisconnected;
            }
        }
        /// <summary>
        /// All three client events ignore their arguments and simply recompute the displayed state.
        /// </summary>
        void Global_OnDisconnected(bool Unexpected) {
            UpdateStatus();
        }

        void Global_OnLoginFailed(FailReason Reason) {
            UpdateStatus();
        }

        void Global_OnLoginComplete() {
            UpdateStatus();
        }
        private void Unhook() {
            if ((api != null) && m_hooked) {
                api.OnLoginComplete -= Global_OnLoginComplete;
                api.OnLoginFailed -= Global_OnLoginFailed;
                api.OnDisconnected -= Global_OnDisconnected;
            }
        }

        public void UpdateStatus() {
            UpdateStatus(TORLAFENClient.Global);
        }

        /// <summary>
        /// The defaults cover both a missing client and a closed connection. A client that is
        /// neither closed nor fully connected reads as connecting. Full connection always shows as
        /// connected.
        /// </summary>
        public void UpdateStatus(TORLAFENClient _api) {
            if (api == null)
                api = _api;
            Hook();
            var image = m_Red;
            String res = "red";
            string text = "Disconnected";
            if (api != null) {
                if (!api.ConnectionClosed && !api.CompleteConnected) {
                    text = "Connecting...";
                    res = "yellow";
                    image = m_Yellow;
                }
                else if (api.CompleteConnected) {
                    text = "Connected";
                    res = "green";
                    image = m_Green;
                }
            }
            // Without a target item the state is still computed, but nothing is displayed.
            if (ConnectionItem != null) {
                if (image != null) {
                    ConnectionItem.Image = image.ToBitmap();
                }
                else {
                    // When the matching Icon property is unset, res picks an embedded icon by
                    // name; for example, yellow loads TORLAFEN.API.UI.Images.yellow.ico from this
                    // assembly.
                    var asm = System.Reflection.Assembly.GetAssembly(typeof(ConnectionStatus));
                    var strm = asm.GetManifestResourceStream("TORLAFEN.API.UI.Images." + res + ".ico");
                    ConnectionItem.Image = new Icon(strm).ToBitmap();
                }
                ConnectionItem.Text = Resources.Localize(text);
            }
        }

        private Icon m_Red;

        [Description("Disconnected icon")]
        public Icon Red {
            get {
                return this.m_Red;
            }
            set {
                this.m_Red = value;
            }
        }

        private Icon m_Yellow;

        [Description("Intermediate icon")]
        public Icon Yellow {
            get {
                return this.m_Yellow;
            }
            set {
                this.m_Yellow = value;
            }
        }

        private Icon m_Green;

        [Description("Connected icon")]
        public Icon Green {
            get {
                return this.m_Green;
            }
            set {
                this.m_Green = value;
            }
        }

        private ToolStripItem m_ConnectionItem;
        [Description("ToolStripItem to update")]
        public ToolStripItem ConnectionItem {
            get {
                return this.m_ConnectionItem;
            }
            set {
                this.m_ConnectionItem = value;
                // Setting the item refreshes it at once through TORLAFENClient.Global, which also
                // binds that client if none is bound yet.
                this.UpdateStatus();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Detaching the handlers stops the client's event delegates from keeping this
                // component alive and from updating a disposed item.
                Unhook();
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }
    }
}
