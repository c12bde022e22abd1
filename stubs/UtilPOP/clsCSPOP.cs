// Replacement for UtilPOP.dll's clsCSPOP and the native Windows mail libraries it wraps
// (CSMSGL32.DLL, CSPOPL32.DLL, pop3vb.dll), which can't be had here. It keeps only the members the
// control calls and hands the POP3 and MIME work to MailKit.
using System;
using System.Collections.Generic;
using System.IO;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;
using MimeKit.Utils;

namespace EPControl
{
	public class clsCSPOP
	{
		public string m_sHost = "";
		public int m_nPort = 110;
		/// <summary>In seconds.</summary>
		public int m_nTimeout = 60;
		public string m_sUser = "";
		public string m_sPassword = "";
		private string sAttachPath = "";
		private string sLastErr = "";
		private Pop3Client client;
		private List<Mail> mails = new List<Mail>();

		private class Mail
		{
			public HeaderList headers;
			public string error = "";
			public bool messageOK;
			public string body = "";
			public List<string> attachments = new List<string>();
			public bool deleted;
		}

		public void POP_SetAttachPath(string path)
		{
			sAttachPath = path;
		}
		public string POP_getLastErr()
		{
			return sLastErr;
		}
		public bool POP_Connected
		{
			get { return client != null && client.IsConnected; }
		}
		/// <summary>Connects, logs in and reads every mail's headers; disconnects first if connected.</summary>
		public bool POP_connect()
		{
			POP_disconnect();
			mails.Clear();
			sLastErr = "";
			try
			{
				client = new Pop3Client();
				client.Timeout = m_nTimeout * 1000;
				client.Connect(m_sHost, m_nPort, SecureSocketOptions.None);
				client.Authenticate(m_sUser, m_sPassword);
				for(int i = 0, n = client.Count; i < n; i++)
				{
					Mail mail = new Mail();
					try
					{
						mail.headers = client.GetMessageHeaders(i);
					}
					catch(Exception ex)
					{
						mail.error = sLastErr = ex.Message;
					}
					mails.Add(mail);
				}
				return true;
			}
			catch(Exception ex)
			{
				sLastErr = ex.Message;
				POP_disconnect();
				return false;
			}
		}
		/// <summary>Ends the session with QUIT, so the server removes the mails marked deleted.</summary>
		public void POP_disconnect()
		{
			if(client == null)
				return;
			try
			{
				if(client.IsConnected)
					client.Disconnect(true);
			}
			catch(Exception ex)
			{
				sLastErr = ex.Message;
			}
			client.Dispose();
			client = null;
		}
		public int getMailCount()
		{
			return mails.Count;
		}
		public bool RCV_HeaderOK(int i)
		{
			return mails[i].headers != null;
		}
		private string Header(int i, HeaderId id)
		{
			return mails[i].headers == null ? "" : mails[i].headers[id] ?? "";
		}
		public string RCV_Subject(int i)
		{
			return Header(i, HeaderId.Subject);
		}
		public string RCV_From(int i)
		{
			return Header(i, HeaderId.From);
		}
		public string RCV_To(int i)
		{
			return Header(i, HeaderId.To);
		}
		public string RCV_Cc(int i)
		{
			return Header(i, HeaderId.Cc);
		}
		/// <summary>The Date header's time in UTC; DateTime.MinValue when there is none.</summary>
		public DateTime RCV_Date(int i)
		{
			DateTimeOffset date;
			return DateUtils.TryParse(Header(i, HeaderId.Date), out date) ? date.UtcDateTime : DateTime.MinValue;
		}
		public string RCV_Error(int i)
		{
			return mails[i].error;
		}
		/// <summary>Fetches the whole message and saves each attachment into the attach path.</summary>
		public bool POP_downloadMail(int i)
		{
			Mail mail = mails[i];
			try
			{
				MimeMessage msg = client.GetMessage(i);
				mail.body = msg.TextBody ?? msg.HtmlBody ?? "";
				mail.attachments.Clear();
				foreach(MimeEntity part in msg.Attachments)
				{
					string name = part.ContentDisposition?.FileName ?? part.ContentType.Name ?? "attachment" + (mail.attachments.Count + 1);
					string file = Path.Combine(sAttachPath, Path.GetFileName(name));
					using(FileStream stream = File.Create(file))
						if(part is MessagePart)
							((MessagePart)part).Message.WriteTo(stream);
						else
							((MimePart)part).Content.DecodeTo(stream);
					mail.attachments.Add(file);
				}
				mail.messageOK = true;
				mail.error = "";
				return true;
			}
			catch(Exception ex)
			{
				mail.error = sLastErr = ex.Message;
				return false;
			}
		}
		public bool RCV_MessageOK(int i)
		{
			return mails[i].messageOK;
		}
		public string RCV_Message(int i)
		{
			return mails[i].body;
		}
		/// <summary>The number of attachments saved; 0 until the mail is downloaded.</summary>
		public int RCV_AttachmentCount(int i)
		{
			return mails[i].attachments.Count;
		}
		public string RCV_Attachment(int i, int j)
		{
			return mails[i].attachments[j];
		}
		/// <summary>Marks the mail deleted on the server; it goes when the session ends.</summary>
		public bool POP_deleteMail(int i)
		{
			try
			{
				client.DeleteMessage(i);
				mails[i].deleted = true;
				return true;
			}
			catch(Exception ex)
			{
				mails[i].error = sLastErr = ex.Message;
				return false;
			}
		}
		public bool RCV_MessageDeleted(int i)
		{
			return mails[i].deleted;
		}
	}
}
