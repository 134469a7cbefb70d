/*
 * Abstract panel that hosts an embedded browser and opens the address that a subclass supplies
 * through UrlToNavigate.
 */
using System;
using System.Windows.Forms;

using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using System.ComponentModel;
using System.Drawing;

namespace TORLAFEN.API.UI {
    public abstract class InternalBrowserPanel :BasePanel {
        private System.ComponentModel.IContainer components;
        private BrowserPanel wb;

        protected InternalBrowserPanel() {
            InitializeComponent();
            // The browser is set up with drag-drop, its context menu and shortcuts turned off,
            // script errors suppressed and scroll bars on.
            wb.SafeInitializeBrowser(
                browser => {
                    browser.AllowWebBrowserDrop = false;
                    browser.IsWebBrowserContextMenuEnabled = false;
                    browser.ScriptErrorsSuppressed = true;
                    browser.ScrollBarsEnabled = true;
                    browser.WebBrowserShortcutsEnabled = false;
                }
            );
        }

        #region the Url to navigate
        protected abstract String UrlToNavigate {
            get;
        }
        #endregion

        #region navigation
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Navigation waits for load, so the subclass's UrlToNavigate is read once construction
            // has finished.
            this.wb.SafeNavigate(UrlToNavigate);
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser starts with empty document text, and its layout comes from the resources.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternalBrowserPanel));
            this.wb = new BrowserPanel();
            this.SuspendLayout();
            // 
            // wb
            // 
            this.wb.BackColor = Color.Transparent;
            resources.ApplyResources(this.wb, "wb");
            this.wb.DocumentText = "";
            this.wb.Name = "wb";
            // 
            // InternalBrowserPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.wb);
            this.Name = "InternalBrowserPanel";
            this.ResumeLayout(false);
        }
    }
}
