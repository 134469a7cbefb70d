using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Counts the chat messages that came while no chat panel showed them, so that the main window
    /// can tell the user about them. Chat panels report here when they are shown and hidden.
    /// </summary>
    public static class ChatMessagesStatus
    {
        public delegate void StatusChangedHandler(bool hasMessages);

        private static readonly object Sync = new object();
        private static readonly List<BasePanel> ShownPanels = new List<BasePanel>();
        private static TORLAFENClient _client;
        private static int _unread;
        private static StatusChangedHandler _statusChanged;

        /// <summary>
        /// Raised when messages become unread (true) or all are read (false).
        /// </summary>
        public static event StatusChangedHandler StatusChanged
        {
            add
            {
                lock (Sync) _statusChanged += value;
                Hook();
            }
            remove
            {
                lock (Sync) _statusChanged -= value;
            }
        }

        public static bool HasMessages
        {
            get { return _unread > 0; }
        }

        public static int UnreadCount
        {
            get { return _unread; }
        }

        public static string StatusText
        {
            get { return Resources.Localize("{0} new message(s)", _unread); }
        }

        public static string StatusDescription
        {
            get { return Resources.Localize("Click to read the new chat messages"); }
        }

        /// <summary>
        /// The notice's image; none is shipped, so the notice shows its text alone.
        /// </summary>
        public static Image StatusImage
        {
            get { return null; }
        }

        /// <summary>
        /// A chat panel tells whether it is shown: while one is, messages count as read.
        /// </summary>
        public static void UpdateSubscription(BasePanel panel, bool shown)
        {
            Hook();
            bool cleared = false;
            lock (Sync)
            {
                ShownPanels.Remove(panel);
                if (shown)
                {
                    ShownPanels.Add(panel);
                    cleared = _unread > 0;
                    _unread = 0;
                }
            }
            if (cleared)
                Raise(false);
        }

        /// <summary>
        /// Opens the chat so that the new messages are read.
        /// </summary>
        public static void ActivatePanels()
        {
            ChatPanel.ActivatePanel(false);
        }

        private static void Hook()
        {
            var client = TORLAFENClient.Global;
            lock (Sync)
            {
                if (client == null || client == _client)
                    return;
                if (_client != null)
                    _client.OnUserMessage -= Client_OnUserMessage;
                _client = client;
                _client.OnUserMessage += Client_OnUserMessage;
            }
        }

        private static void Client_OnUserMessage(User user, string message)
        {
            lock (Sync)
            {
                // The chat panel on screen, or a conversation with this user on screen, shows the
                // message.
                foreach (BasePanel panel in ShownPanels)
                {
                    if (panel is ChatPanel && !((ChatPanel)panel).IsNews)
                        return;
                    if (panel is SingleChatPanel && user != null && ((SingleChatPanel)panel).Receiver == user.Name)
                        return;
                }
                _unread++;
            }
            Raise(true);
        }

        private static void Raise(bool hasMessages)
        {
            StatusChangedHandler handler;
            lock (Sync) handler = _statusChanged;
            if (handler != null)
                handler(hasMessages);
        }
    }
}
