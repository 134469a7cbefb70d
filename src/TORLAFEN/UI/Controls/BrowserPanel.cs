using System;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// Hosts a WebBrowser that fills the panel. Where no browser engine can be created the panel
    /// stays empty, and the address it was sent to is still kept in Url.
    /// </summary>
    public class BrowserPanel : Panel
    {
        private WebBrowser _browser;
        private string _documentText;

        public BrowserPanel()
        {
            try
            {
                _browser = new WebBrowser { Dock = DockStyle.Fill };
                Controls.Add(_browser);
            }
            catch (Exception ex)
            {
                Log.WriteLine(Severity.Wrn, "No web browser: {0}", ex.Message);
                _browser = null;
            }
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The browser, or null where none could be created.
        /// </summary>
        public WebBrowser Browser
        {
            get { return _browser; }
        }

        /// <summary>
        /// The address last navigated to.
        /// </summary>
        public string Url { get; private set; }

        public string DocumentText
        {
            get { return _documentText; }
            set
            {
                _documentText = value;
                Run(browser => browser.DocumentText = value);
            }
        }

        /// <summary>
        /// Sets up the browser; a browser engine that fails does not stop the panel.
        /// </summary>
        public void SafeInitializeBrowser(Action<WebBrowser> initialize)
        {
            Run(initialize);
        }

        public void SafeNavigate(string url)
        {
            Url = url;
            if (!string.IsNullOrEmpty(url))
                Run(browser => browser.Navigate(url));
        }

        private void Run(Action<WebBrowser> action)
        {
            if (_browser == null) return;
            try
            {
                action(_browser);
            }
            catch (Exception ex)
            {
                Log.WriteLine(Severity.Wrn, "Web browser: {0}", ex.Message);
            }
        }
    }
}
