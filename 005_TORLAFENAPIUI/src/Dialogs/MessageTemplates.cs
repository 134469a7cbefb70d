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
}
