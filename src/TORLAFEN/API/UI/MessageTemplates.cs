using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A chat message kept for reuse, with an optional hotkey that types it.
	/// </summary>
	public class MessageTemplate
	{
		public string Title = string.Empty;
		public string Body = string.Empty;
		public Keys Hotkey = Keys.None;
	}

	/// <summary>
	/// A folder of message templates and of further folders.
	/// </summary>
	public class MessageTemplateFolder
	{
		public string Caption = string.Empty;
		public List<MessageTemplateFolder> Folders = new List<MessageTemplateFolder>();
		public List<MessageTemplate> Templates = new List<MessageTemplate>();

		public void AddChild(MessageTemplateFolder folder)
		{
			if (Folders == null) Folders = new List<MessageTemplateFolder>();
			Folders.Add(folder);
		}

		public void AddChild(MessageTemplate template)
		{
			if (Templates == null) Templates = new List<MessageTemplate>();
			Templates.Add(template);
		}
	}

	public class MessageTemplateSelectedEventArgs : EventArgs
	{
		public readonly MessageTemplate Template;

		public MessageTemplateSelectedEventArgs(MessageTemplate template)
		{
			Template = template;
		}
	}

	/// <summary>
	/// The user's message templates, kept in the global configuration. Chat panels listen to
	/// Changed to rebuild their template menus and to Selected to take a chosen template.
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
}
