using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The chat message templates of the global configuration, in folders. The static events tell
    /// every open chat panel that the templates changed or that one was chosen.
    /// </summary>
    public class MessageTemplateFolders
    {
        [XmlSerializable]
        public List<MessageTemplateFolder> Folders = new List<MessageTemplateFolder>();

        public static event EventHandler Changed;
        public static event EventHandler<MessageTemplateSelectedEventArgs> Selected;

        public static void FireChanged()
        {
            Changed?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// A null template (a menu item that holds none) is not announced.
        /// </summary>
        public static void FireSelected(MessageTemplate template)
        {
            if (template != null)
                Selected?.Invoke(null, new MessageTemplateSelectedEventArgs(template));
        }
    }

    public class MessageTemplateSelectedEventArgs : EventArgs
    {
        public MessageTemplateSelectedEventArgs(MessageTemplate template)
        {
            Template = template;
        }

        public MessageTemplate Template { get; private set; }
    }
}
