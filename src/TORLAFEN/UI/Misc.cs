/*
 * Keeps a log as a sequence of timestamped messages and shows it, together with a few small
 * settings types. A LogWriter is a TextWriter that gathers written text into one pending message
 * and adds it to a LogMessageExtList when a line ends, when Flush is called or when an error is
 * logged. A LogMessageExtList can mirror another list by listening to its ListChanged event, and
 * can append each added message to a file. LogExtListView shows such messages and colours errors
 * red.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using TORLAFEN.UI.View;
using System.Security;
using System.Security.Permissions;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.UI {
	public class Holiday : IComparable<Holiday> {
		public DateTime Date;
		public string Name;
		/// <summary>
		/// Orders holidays by Date alone, so two holidays on the same date compare as equal
		/// whatever their names.
		/// </summary>
		public int CompareTo(Holiday other) {
			return this.Date.CompareTo(other.Date);
		}
	}
	
	public class LogMessage<SourceT> : IComparable<LogMessage<SourceT>> {
		public readonly DateTime Timestamp = DateTime.Now;
		public readonly bool Error;
		public readonly object SenderObject;
		public readonly string Sender;
		public readonly Exception Exception;
		public string Text {
			get {return _Text;}
			internal set {_Text = value;}
		}
		public readonly SourceT Source;
		/// <summary>
		/// Each new message takes the next number from the shared counter, so CompareTo orders
		/// messages by when they were created, not by Timestamp, which a caller may set to any
		/// time.
		/// </summary>
		private int id = ++id_counter;
		private static int id_counter = 0;
		private string _Text = string.Empty;
		
		public LogMessage(string Text, object SenderObject, bool Error, DateTime Timestamp, SourceT Source) {
			this._Text = Text;
			this.Sender = (SenderObject != null ? SenderObject.ToString() : string.Empty);
			this.SenderObject = SenderObject;
			this.Error = Error;
			// Replaces the DateTime.Now initial value, so the stored time is the one the caller
			// passed in.
			this.Timestamp = Timestamp;
			this.Source = Source;
		}

		/// <summary>
		/// Error messages built from an exception take their text from ex.Message and keep the
		/// exception itself.
		/// </summary>
		public LogMessage(Exception ex, object Sender, SourceT Source) : this(ex.Message, Sender, true, DateTime.Now, Source) {
			this.Exception = ex; 
		}

		public override string ToString() {
			return string.Format("{0},{1},{2},{3}", this.Timestamp, this.Sender, Source, this.Text);
		}
		
		public int CompareTo(LogMessage<SourceT> other) {
			return this.id.CompareTo(other.id);
		}
	}

	public class LogMessageExtList<SourceT> : ExtList<LogMessage<SourceT>> {
		private readonly bool createFile;
		private StreamWriter _File;
		private StreamWriter File {
			get {
				// The file is opened on first use. If opening throws, _File stays null and the
				// next access tries again.
				if (createFile && _File == null) {
					try {
						_File = new StreamWriter(GetFilename());
					} catch {
						_File = null;
					}
				}
				return _File;
			}
		}

		protected virtual string GetFilename() {return null;}

		public LogMessageExtList(bool createFile) {
			this.createFile = createFile;
		}
		public LogMessageExtList() : this(false) {
		}

		private LogMessageExtList<SourceT> Another;
		public void Load(LogMessageExtList<SourceT> Another) {
			this.Load(Another, true);
		}
		public void Load(LogMessageExtList<SourceT> Another, bool Assign) {
			// A list already mirroring another is cleared and unsubscribed first, so two sources
			// never feed it at once.
			if (this.Another != null) {
				this.Clear();
				Unhook();
			}
			// With Assign false the items are only copied once and later changes to the source are
			// not followed.
			if (Assign) {
				this.Another = Another;
				Another.ListChanged += Instance_ListChanged;
			}
			this.Load((IEnumerable<LogMessage<SourceT>>) Another);
		}

		private void Unhook() {
			if (this.Another != null) {
				this.Another.ListChanged -= Instance_ListChanged;
				this.Another = null;
			}
		}

		public override void Dispose() {
			Unhook();
			base.Dispose();
		}

		void Instance_ListChanged(BaseExtList<LogMessage<SourceT>> sender, ListEventAction<LogMessage<SourceT>> action) {
			switch (action.Type) {
				case ListActionType.Add:
					// Adds are ignored when the item is already present, so an item is never added
					// twice.
					if (this.IndexOf(action.Item)==-1) {
						this.Add(action.Item);
					}
					break;
				case ListActionType.Change:
					if (this.IndexOf(action.Item) > -1) {
						this.Changed(action.Item);
					}
					break;
				// Any other change, such as a removal or clear, is handled by reloading the list.
				default:
					this.Reload();
					break;
			}
		}

		public override void Add(LogMessage<SourceT> item) {
			base.Add(item);
			if(File!=null){
				try {
					// Writes one comma-separated line per message (see ToString) and flushes at
					// once. Write errors are swallowed so that logging never breaks adding to the
					// list.
					File.WriteLine(item.ToString());
					File.Flush();
				} catch {}
			}
		}
	}

	public class LogWriter<SourceT, OutputPanelT> : TextWriter
		where OutputPanelT : global::TORLAFEN.UI.Layout.BasePanel {
		public LogMessageExtList<SourceT> Storage;
		public readonly object Sender;
		protected SourceT _Source;
		public SourceT Source {
			get { return GetSource(); }
			set { SetSource(value); }
		}
		protected virtual SourceT GetSource() { return this._Source; }
		protected virtual void SetSource(SourceT value) { this._Source = value; }
		public LogWriter(object Sender, LogMessageExtList<SourceT> Storage) {
			this.Sender = Sender;
			this.Storage = Storage;
		}

		#region CurrentTimeProvider externalization and replacement (for debugging purposes)
		public static DateTime RealTimeCurrentTime() {
			return DateTime.Now;
		}
		public delegate DateTime CurrentTimeProvider();
		/// <summary>
		/// Replace this delegate to give messages a time other than the clock's.
		/// </summary>
		public CurrentTimeProvider CurrentTime = RealTimeCurrentTime;
		#endregion

		private LogMessage<SourceT> _Current;
		private LogMessage<SourceT> Current {
			get {
				if (_Current == null) {
					// The pending message is created at the first write, so its timestamp and
					// Source are taken then, not when the line is finished.
					_Current = new LogMessage<SourceT>(string.Empty, this.Sender,false, CurrentTime(), Source);
				}
				return _Current;
			}
		}

		private System.Text.Encoding m_encoding;
		public override System.Text.Encoding Encoding { get {
			if (m_encoding == null) {
				// UTF-16 little-endian with no byte order mark, created once on first request.
				m_encoding = new System.Text.UnicodeEncoding(false, false);
			}
			return m_encoding;
		} }

		public override void Write(char value) {
			Write(value.ToString());
		}

		public override void Write(string value) {
			// Text is added to the pending message until a string ends with NewLine. For example,
			// Write("abc") then Write("def" + NewLine) gives one message "abcdef", with the line
			// end removed.
			bool complete = value.EndsWith(NewLine);
			if (complete) {
				value = value.Substring(0, value.Length - NewLine.Length);
			}
			Current.Text += value;
			if (complete) {
				Flush();
			}
		}

		public void Error(string Message) {
			// Flushing first keeps any half-written text as its own message before the error is
			// added and flushed straight away.
			Flush();
			this._Current = new LogMessage<SourceT>(Message, this.Sender, true, CurrentTime(), Source);
			Flush();
			ActivateLogPanel();
		}

		public void Error(Exception ex) {
			Flush();
			this._Current = new LogMessage<SourceT>(ex, this.Sender, Source);
			Flush();
			ActivateLogPanel();
		}

		public static void ActivateLogPanel() {
			// The work is posted through BeginInvoke on the shared InvokeControl, so callers don't
			// wait for it. Any exception is swallowed.
			Singleton<InvokeControl>.Instance.BeginInvoke(new SimpleDelegate(delegate {
				try {
					OutputPanelT found = ViewManager.Manager.GetFirstVisible<OutputPanelT>();
					// The output panel is activated only when no instance of it is both visible
					// and on screen.
					if (found == null || !ViewManager.IsOnScreen(found))
						ViewManager.Manager.Activate<OutputPanelT>();
				} catch { }
			}));
		}

		public override void Flush() {
			if (this._Current != null) {
				// The unrestricted SecurityPermission is asserted only around adding to Storage.
				// It is reverted in the finally block even if the add throws.
				new SecurityPermission(PermissionState.Unrestricted).Assert();
				try {
					this.Storage.Add(Current);
					_Current = null;
				} finally {
					System.Security.CodeAccessPermission.RevertAssert();
				} 
			}
		}

		public override void Write(char[] buffer, int index, int count) {
			string s = string.Empty;
			// Copies the count characters starting at index into one string, then handles them
			// like a single Write call.
			for (int i = 0; i < count; ++i) {
				s += buffer[index + i];
			}
			Write(s);
		}

		public void Clear() {
			new SecurityPermission(PermissionState.Unrestricted).Assert();
			try {
				this.Storage.Clear();
			}finally{
				SecurityPermission.RevertAssert();
			}
		}
	}

	public class LogExtListView<SourceT, LogMessageListT, LogMessageExtView> : ExtListView<LogMessage<SourceT>, LogMessageListT, LogMessageExtView>
	where LogMessageListT : ExtList<LogMessage<SourceT>>,new()
	where LogMessageExtView : ExtView<LogMessage<SourceT>>, new() {

		public LogExtListView() : base() {
		}
		public LogExtListView(LogMessageListT list)
			: base(list) {
		}

		protected override ListViewItem CreateItem(int index) {
			ListViewItem lvi = base.CreateItem(index);
			if (lvi != null) {
				// Error messages are drawn in red. Other items keep the base item's colour.
				if (List[index].Error) {
					lvi.ForeColor = Color.Red;
				}
			}
			return lvi;
		}
	}

	[XmlSerializable]
	public class MailSettings {
		public bool SendMail = true;
		public string Sender = "me@mydomain.com";
		public string Un = string.Empty;
		public string CryptedPwd = string.Empty;
		public bool UseAuth = false;
		public string SmtpHost = "smtp.mydomain.com";
		public int SmtpPort = 25;
		public bool SSL = false;
		public bool SendStartConfirmation = true;
		public List<MailGroup> Groups = new List<MailGroup>();
		/// <summary>
		/// Not serialized itself. The password is stored through CryptedPwd, and each get or set
		/// converts it.
		/// </summary>
		[XmlIgnore]
		public string Pwd { 
			get { 
				return Decode(CryptedPwd);
			}
			set {
				CryptedPwd = Encode(value);
			}
		}

		private string Encode(string raw) {
			// Each character becomes one byte taken from its low eight bits, and the bytes are
			// then Base64-encoded.
			byte[] allBytes = new byte[raw.Length];
			for (int i = 0; i < raw.Length; i++) {
				allBytes[i] = (byte)raw[i];
			}
			return Convert.ToBase64String(allBytes);
		}
		private string Decode(string encoded) {
			// FromBase64String throws if CryptedPwd is not valid Base64. An empty string gives an
			// empty password.
			byte[] allBytes = Convert.FromBase64String(encoded);
			string raw = string.Empty;
			for(int i = 0;i<allBytes.Length;i++){
				raw+=((char)allBytes[i]);
			}
			return raw;
		}

		public MailSettings Clone() {
			return Tools.Clone(this);
		}
	}
	[XmlSerializable]
	public class MailGroup {
		public string Name = string.Empty;
		/// <summary>
		/// All of a group's addresses are held in this single string.
		/// </summary>
		public string Addresses = string.Empty;
	}
}
