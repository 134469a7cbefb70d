using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// A local SMTP server the strategy platform sends its e-mails to. Each letter is handed to
	/// IncomingLetter on the thread that made the server (the UI thread); the handler may set a new
	/// subject, and the letter is then redirected with it to its recipients through the outgoing
	/// SMTP server of RedirectSettings (a null subject: not redirected).
	/// </summary>
	public class SmtpCaptureServer
	{
		public class IncomingLetterArg
		{
			/// <summary>The header fields by upper-case name; FROM holds the sender's address alone.</summary>
			public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
			/// <summary>The body's lines that are not blank.</summary>
			public string[] Text = new string[0];
			public string NewSubject;
			internal string Body = string.Empty;
			internal readonly List<string> Recipients = new List<string>();
		}

		public delegate void IncomingLetterHandler(IncomingLetterArg arg);
		public event IncomingLetterHandler IncomingLetter;

		public MailSettings RedirectSettings = new MailSettings();

		readonly InvokeControl invoker = new InvokeControl();
		TcpListener listener;

		public bool Activated
		{
			get { return listener != null; }
		}

		public void Start(int Port)
		{
			// A second Start while running does nothing, and the port it was given is ignored.
			if (listener != null)
				return;
			// Bound to loopback, so only processes on this machine can connect.
			TcpListener l = new TcpListener(IPAddress.Loopback, Port);
			l.Start();
			listener = l;
			// The thread is given the listener itself rather than the field, so after Stop clears
			// the field the loop still holds the stopped listener and ends on its exception.
			Thread thread = new Thread(delegate() { Accept(l); });
			thread.IsBackground = true;
			thread.Name = "AutoX SMTP";
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Stop();
			listener = null;
		}

		void Accept(TcpListener l)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = l.AcceptTcpClient();
				}
				catch (Exception)
				{
					// Stop makes AcceptTcpClient throw, which ends the loop. Any other accept
					// failure ends it as well.
					return; // stopped
				}
				// Each connection runs on a pool thread, so a session waiting on the handler does
				// not hold up new connections.
				ThreadPool.QueueUserWorkItem(delegate { Session(client); });
			}
		}

		void Session(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
					writer.NewLine = "\r\n";
					writer.AutoFlush = true;
					writer.WriteLine("220 localhost SMTP capture ready");
					IncomingLetterArg letter = new IncomingLetterArg();
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						// The verb is the first four characters, so "MAIL FROM:<a@b>" gives MAIL.
						// A shorter line matches no case and gets 502.
						string cmd = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
						switch (cmd)
						{
							case "EHLO":
							case "HELO":
								writer.WriteLine("250 localhost");
								break;
							case "MAIL":
								// MAIL starts a new letter and drops the recipients of an
								// unfinished one.
								letter = new IncomingLetterArg();
								writer.WriteLine("250 OK");
								break;
							case "RCPT":
								// Without a colon, IndexOf gives -1 and the whole line goes to
								// Address.
								letter.Recipients.Add(Address(line.Substring(line.IndexOf(':') + 1)));
								writer.WriteLine("250 OK");
								break;
							case "DATA":
								writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
								ReadData(reader, letter);
								// The reply waits until the handler and the redirect are done, so
								// the client blocks until then.
								writer.WriteLine(Deliver(letter) ? "250 OK" : "451 Local error in processing");
								// A fresh letter keeps the next transaction from reusing these
								// recipients.
								letter = new IncomingLetterArg();
								break;
							case "RSET":
								letter = new IncomingLetterArg();
								writer.WriteLine("250 OK");
								break;
							case "NOOP":
								writer.WriteLine("250 OK");
								break;
							case "QUIT":
								writer.WriteLine("221 Bye");
								return;
							default:
								writer.WriteLine("502 Command not implemented");
								break;
						}
					}
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		/// <summary>Reads the letter up to the lone dot: header fields (unfolded), then the body.</summary>
		static void ReadData(StreamReader reader, IncomingLetterArg letter)
		{
			List<string> lines = new List<string>();
			string line;
			// Dot-unstuffing: "..x" becomes ".x". A connection that closes before the lone dot
			// keeps the lines read so far.
			while ((line = reader.ReadLine()) != null && line != ".")
				lines.Add(line.StartsWith("..") ? line.Substring(1) : line);

			int i = 0;
			string name = null;
			// The header ends at the first empty line, and i stops on it. With no empty line, i
			// equals Count and the body is empty.
			for (; i < lines.Count && lines[i].Length > 0; i++)
			{
				string l = lines[i];
				// A line starting with space or tab continues the last field, joined with a single
				// space.
				if ((l[0] == ' ' || l[0] == '\t') && name != null)
					letter.Fields[name] += " " + l.Trim();
				else
				{
					int colon = l.IndexOf(':');
					// A line without a colon is skipped, and a following continuation still goes
					// to the previous field.
					if (colon < 0)
						continue;
					name = l.Substring(0, colon).Trim().ToUpperInvariant();
					// A repeated field keeps its last value.
					letter.Fields[name] = l.Substring(colon + 1).Trim();
				}
			}
			if (letter.Fields.ContainsKey("FROM"))
				letter.Fields["FROM"] = Address(letter.Fields["FROM"]);

			StringBuilder body = new StringBuilder();
			// i++ steps over the empty separator line.
			for (i++; i < lines.Count; i++)
				body.Append(lines[i]).Append("\r\n");
			string encoding;
			letter.Fields.TryGetValue("CONTENT-TRANSFER-ENCODING", out encoding);
			letter.Body = Decode(body.ToString(), encoding);

			List<string> text = new List<string>();
			// Trim removes the '\r' left by splitting on '\n'. Blank lines are dropped.
			foreach (string l in letter.Body.Split('\n'))
				if (l.Trim().Length > 0)
					text.Add(l.Trim());
			letter.Text = text.ToArray();
		}

		static string Decode(string body, string encoding)
		{
			encoding = (encoding ?? string.Empty).Trim().ToLowerInvariant();
			if (encoding == "base64")
				return Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", string.Empty)));
			if (encoding != "quoted-printable")
				return body;
			// Soft line breaks are joined first, so an escape split across lines is rejoined.
			body = body.Replace("=\r\n", string.Empty);
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < body.Length; i++)
			{
				// Only "=" followed by two hex digits is an escape, e.g. "=3D" gives the byte
				// 0x3D. Any other "=" is kept as it is.
				if (body[i] == '=' && i + 2 < body.Length && Uri.IsHexDigit(body[i + 1]) && Uri.IsHexDigit(body[i + 2]))
				{
					bytes.Add(Convert.ToByte(body.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					bytes.AddRange(Encoding.UTF8.GetBytes(body[i].ToString()));
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		/// <summary>"Name &lt;a@b&gt;" or "&lt;a@b&gt;" gives a@b.</summary>
		static string Address(string field)
		{
			int open = field.IndexOf('<'), close = field.LastIndexOf('>');
			// Without a '<' before a '>', the whole trimmed field is the address.
			if (open > -1 && close > open)
				return field.Substring(open + 1, close - open - 1).Trim();
			return field.Trim();
		}

		/// <summary>Hands the letter on and redirects it; false when the handler failed.</summary>
		bool Deliver(IncomingLetterArg letter)
		{
			// A local copy, so an unsubscribe between the null check and the call cannot leave a
			// null.
			IncomingLetterHandler handler = IncomingLetter;
			try
			{
				if (handler != null)
					invoker.Invoke(handler, letter);
			}
			catch (Exception)
			{
				// A failing handler gives 451, and the letter is not redirected.
				return false;
			}
			// Redirected only when the handler set a subject, sending is on, and there is at least
			// one recipient.
			if (letter.NewSubject != null && RedirectSettings.SendMail && letter.Recipients.Count > 0)
				Redirect(letter);
			return true;
		}

		void Redirect(IncomingLetterArg letter)
		{
			try
			{
				string from;
				letter.Fields.TryGetValue("FROM", out from);
				using (MailMessage m = new MailMessage())
				{
					// Falls back to the configured Sender when the letter had no FROM.
					m.From = new MailAddress(string.IsNullOrEmpty(from) ? RedirectSettings.Sender : from);
					foreach (string to in letter.Recipients)
						m.To.Add(to);
					m.Subject = letter.NewSubject;
					m.Body = letter.Body;
					SmtpClient smtp = new SmtpClient(RedirectSettings.SmtpHost, RedirectSettings.SmtpPort);
					smtp.EnableSsl = RedirectSettings.SSL;
					if (RedirectSettings.UseAuth && !string.IsNullOrEmpty(RedirectSettings.Un))
						smtp.Credentials = new NetworkCredential(RedirectSettings.Un, RedirectSettings.Pwd);
					smtp.Send(m);
				}
			}
			catch (Exception e)
			{
				// The error is logged on the creating thread without waiting, and the client still
				// gets 250.
				invoker.BeginInvoke(new SimpleDelegate(delegate { CaptureManager.Instance.AddLog(LogLevel.Error, "Redirect failed: {0}", e.Message); }));
			}
		}
	}
}
