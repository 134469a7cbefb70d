/*
 * Sends a plain-text message over SMTP to a mail group's contacts. Send resolves the group from
 * the settings or treats the group name as an address, and SeparateContacts splits the contact
 * list into email and SMS gateway addresses. SmtpSend is then called once for each list, and SMS
 * recipients get the subject as their body. When Async is set, messages go out through SendAsync,
 * and OnSendCompleted re-raises SendCompleted and disposes the message. Calls to Send are
 * serialized by a lock on the Mailer type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class Mailer
	{
		public bool					Async;
		private class MyCredentials : ICredentialsByHost
		{
			private MailSettings Settings;
			public MyCredentials( MailSettings Settings )
			{
				this.Settings = Settings;
			}
			/// <summary>
			/// Supplies the configured user name and password only for the LOGIN mechanism,
			/// compared case-insensitively; any other mechanism gets null.
			/// </summary>
			public NetworkCredential GetCredential( string host, int port, string authenticationType )
			{
				if ( authenticationType.ToLower() != "login" )
					return null;
				return new NetworkCredential( Settings.Un, Settings.Pwd );
			}
		}

		public string SourceName = string.Empty;
		public Mailer()
		{
			IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
			// Send appends this local host name to every subject unless SourceName is cleared.
			SourceName = ipProperties.HostName;
		}


		private void SeparateContacts( string Contacts, List<string> emails, List<string> sms )
		{
			string [] Mails = Contacts.Split( new [] {';', ',', '\n'} );
			foreach ( string item in Mails )
			{
				// Entries are lowercased and trimmed, and blank pieces, such as the one after a
				// trailing separator, are skipped.
				string s = item.ToLower().Trim();
				if ( string.IsNullOrEmpty( s ) )
					continue;

				long l;
				// An entry counts as a phone number when it has the sms: prefix or parses as a
				// long. For example, "sms:123" becomes "123" and, since it has no @, expands into
				// five provider gateway addresses, one of them prefixed with 1.
				if ( s.StartsWith( "sms:" ) || long.TryParse( s, out l ) )
				{
					string phone = s.Replace( "sms:", "" );
					if ( phone.IndexOf( '@' ) == -1 )
					{
						// search providers
						sms.Add( phone + "@tmomail.net" );
						sms.Add( phone + "@vtext.com" );
						sms.Add( phone + "@messaging.sprintpcs.com" );
						sms.Add( "1" + phone + "@mobile.mycingular.com" );
						sms.Add( phone + "@alltelmessage.com" );
					}
					else
						sms.Add( phone );
				}
				else
					emails.Add( s );
			}
		}


		public event SendCompletedEventHandler SendCompleted;

		public bool Send( MailSettings Settings, string Subject, string Message, string GroupName )
		{
			return Send( Settings, Subject, Message, GroupName, string.Empty );
		}
		public bool Send( MailSettings Settings, string Subject, string Message, string GroupName, string Attachment )
		{
			List<string> l = new List<string>();
			if ( !string.IsNullOrEmpty( Attachment ) )
				l.Add( Attachment );
			return Send( Settings, Subject, Message, GroupName, l );
		}
		public bool Send( MailSettings settings, string subject, string message, string groupName, List<string> attachments )
		{
			lock ( typeof( Mailer ) )
			{

				if ( !settings.SendMail )
					return false;

				if ( string.IsNullOrEmpty( settings.Sender ) )
					return false;

				MailGroup myGroup = settings.Groups.Find( _group => _group.Name == groupName );
				List<string> emails = new List<string>();
				List<string> sms = new List<string>();

				// A group name that matches no group but looks like an address becomes the only
				// email recipient, and no SMS is sent.
				if ( myGroup == null && !string.IsNullOrEmpty( groupName ) && IsValidEmail( groupName ) )
				{
					// group name is email address. Send emails directly.
					emails.Add( groupName );
				}
				else
				{
					// An unknown group name that is not an address falls back to the first
					// configured group; if no groups exist, this throws.
					if ( myGroup == null )
					{
						// group not found. Use default group
						if ( settings.Groups.Count == 0 )
							throw new Exception( "No groups for TO: field" );
						myGroup = settings.Groups[0];
						if ( myGroup == null )
							return false;
					}
					SeparateContacts( myGroup.Addresses, emails, sms );
				}

				if ( !string.IsNullOrEmpty( SourceName ) )
					subject += string.Format( " ({0})", SourceName );

				// SmtpSend returns false only for an empty list, so the result is true when either
				// list had recipients; a failed synchronous send throws instead.
				bool emailSent = SmtpSend( settings, subject, message, emails, attachments );
				bool smsSent = SmtpSend( settings, subject, subject, sms, null );

				return emailSent || smsSent;
			}
		}

		private bool IsValidEmail( string strIn )
		{
			// Return true if strIn is in valid e-mail format.
			string rx = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
			return Regex.IsMatch( strIn, rx );
		}
		

		private bool SmtpSend( MailSettings Settings, string Subject, string Message, List<string> Contracts, List<string> Attachments )
		{
			if ( Contracts.Count == 0 )
				return false;

			// The first contact becomes the To address and the rest are added as CC; attachment
			// paths that are empty or name no existing file are skipped.
			MailMessage m = new MailMessage( Settings.Sender, Contracts[0], Subject, Message );
			for ( int i = 1; i < Contracts.Count; ++i )
				m.CC.Add( new MailAddress( Contracts[i] ) );
			m.IsBodyHtml = false;

			if ( Attachments != null )
			{
				foreach ( string file in Attachments )
				{
					if ( !string.IsNullOrEmpty( file ) )
						if ( System.IO.File.Exists( file ) )
							m.Attachments.Add( new Attachment( file ) );
				}
			}

			SmtpClient sms = new SmtpClient( Settings.SmtpHost, Settings.SmtpPort );
			sms.DeliveryMethod = SmtpDeliveryMethod.Network;
			
			sms.EnableSsl = Settings.SSL;
			if ( !string.IsNullOrEmpty( Settings.Un ) && Settings.UseAuth )
				sms.Credentials = new MyCredentials( Settings );

			// The message is passed as the async user state so OnSendCompleted can dispose it; the
			// synchronous path disposes it in finally even if Send throws.
			if ( Async )
			{
				sms.SendAsync( m, m );
				sms.SendCompleted += OnSendCompleted;
			}
			else
			{
				try
				{
					sms.Send( m );
				}
				finally
				{
					m.Dispose();
				}
			}
			return true;
		}


		private void OnSendCompleted( object sender, AsyncCompletedEventArgs e )
		{
			if ( SendCompleted != null )
				SendCompleted( sender, e );

			// dispose the message
			MailMessage m = e.UserState as MailMessage;
			if ( m != null )
				m.Dispose();
		}
	}
}
