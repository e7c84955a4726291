// Stand-in for Outlook's items (mail, post, meeting, report, appointment, task, journal, contact …), recipients and attachments, kept as .eml files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlFlagStatus { olNoFlag = 0, olFlagComplete = 1, olFlagMarked = 2 }
	public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
	public enum OlSaveAsType { olTXT = 0, olRTF = 1, olTemplate = 2, olMSG = 3, olDoc = 4, olHTML = 5, olVCard = 6, olVCal = 7, olICal = 8, olMSGUnicode = 9, olMHTML = 10 }
	public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
	public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }

	/// <summary>
	/// Common part of every stand-in item. An item is one .eml file of its folder. Its kind comes from the message class:
	/// the header X-Message-Class if present (IPM.Note, IPM.Post, IPM.Schedule.Meeting.Request, REPORT.IPM.Note.DR,
	/// IPM.Appointment, IPM.Task, IPM.Activity, IPM.Contact …), else: Content-Type multipart/report is a delivery report
	/// (REPORT.IPM.Note.NDR when it says "Action: failed"), Content-Class urn:content-classes:calendarmessage or a
	/// text/calendar part is a meeting request, a Newsgroups header makes a post, anything else is a mail.
	/// Fields without an e-mail header are kept as X-Outlook-Name headers.
	/// </summary>
	public abstract class OutlookItem
	{
		internal Application app;
		internal Folder folder;      // the folder the item is in, or will be saved in
		internal string file;        // its .eml file once saved
		internal MimeMessage original;
		internal bool bodyChanged;
		internal string messageClass;
		internal readonly Dictionary<string, string> props = new Dictionary<string, string>();
		internal readonly Recipients recipients;
		internal readonly Attachments attachments;

		/// <summary>Transport headers (PR_TRANSPORT_MESSAGE_HEADERS), as Redemption's Fields reads and writes them.</summary>
		public string TransportHeaders;

		protected OutlookItem()
		{
			recipients = new Recipients(this);
			attachments = new Attachments(this);
		}

		// ---------- kinds ----------
		static readonly string[][] kinds =
		{
			new[] { "IPM.TaskRequest.Accept", "TaskRequestAcceptItem" }, new[] { "IPM.TaskRequest.Decline", "TaskRequestDeclineItem" },
			new[] { "IPM.TaskRequest.Update", "TaskRequestUpdateItem" }, new[] { "IPM.TaskRequest", "TaskRequestItem" },
			new[] { "IPM.Schedule.Meeting", "MeetingItem" }, new[] { "REPORT.", "ReportItem" }, new[] { "IPM.Post", "PostItem" },
			new[] { "IPM.Appointment", "AppointmentItem" }, new[] { "IPM.Task", "TaskItem" }, new[] { "IPM.Activity", "JournalItem" },
			new[] { "IPM.Contact", "ContactItem" }, new[] { "IPM.DistList", "DistListItem" }, new[] { "IPM.StickyNote", "NoteItem" },
			new[] { "IPM.Document", "DocumentItem" }, new[] { "IPM.Remote", "RemoteItem" }, new[] { "", "MailItem" }
		};

		static OutlookItem New(string messageClass)
		{
			foreach (string[] k in kinds)
				if (messageClass.StartsWith(k[0], StringComparison.OrdinalIgnoreCase))
				{
					OutlookItem i = (OutlookItem)Activator.CreateInstance(typeof(OutlookItem).Assembly.GetType("Microsoft.Office.Interop.Outlook." + k[1]), true);
					i.messageClass = messageClass;
					return i;
				}
			return null;
		}

		internal static OutlookItem Create(Application app, OlItemType type, Folder folder)
		{
			string[] classes = { "IPM.Note", "IPM.Appointment", "IPM.Contact", "IPM.Task", "IPM.Activity", "IPM.StickyNote", "IPM.Post", "IPM.DistList" };
			OutlookItem i = New(classes[(int)type]);
			i.app = app;
			i.folder = folder ?? app.session.DefaultFolderFor(type);
			i.CreationTime = DateTime.Now;
			if (type == OlItemType.olAppointmentItem || type == OlItemType.olJournalItem)
			{
				DateTime now = DateTime.Now;
				now = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
				i.props["Start"] = Stamp(now);
				i.props["End"] = Stamp(now.AddMinutes(30));
			}
			return i;
		}

		internal static OutlookItem Load(Folder folder, string file)
		{
			MimeMessage m;
			using (FileStream fs = File.OpenRead(file)) m = MimeMessage.Load(fs);
			OutlookItem i = New(ClassOf(m));
			i.app = folder.ns.app;
			i.folder = folder;
			i.file = file;
			i.original = m;
			i.ReadMime(m);
			return i;
		}

		static string ClassOf(MimeMessage m)
		{
			string c = m.Headers["X-Message-Class"];
			if (!string.IsNullOrEmpty(c)) return c.Trim();
			if (m.Body is MultipartReport)
			{
				foreach (MimeEntity e in m.BodyParts)
					if (e is MessageDeliveryStatus)
						foreach (HeaderList g in ((MessageDeliveryStatus)e).StatusGroups)
							if (string.Equals((g["Action"] ?? "").Trim(), "failed", StringComparison.OrdinalIgnoreCase)) return "REPORT.IPM.Note.NDR";
				return "REPORT.IPM.Note.DR";
			}
			if ((m.Headers["Content-Class"] ?? "").IndexOf("calendarmessage", StringComparison.OrdinalIgnoreCase) >= 0
				|| m.BodyParts.Any(e => e.ContentType.IsMimeType("text", "calendar")))
				return "IPM.Schedule.Meeting.Request";
			if (m.Headers.Contains("Newsgroups")) return "IPM.Post";
			return "IPM.Note";
		}

		// ---------- reading and writing the .eml ----------
		void ReadMime(MimeMessage m)
		{
			subject = m.Subject ?? "";
			html = m.HtmlBody;
			body = m.TextBody;
			if (body == null)
			{
				TextPart t = m.BodyParts.OfType<TextPart>().FirstOrDefault(p => !p.IsAttachment && !p.IsHtml);
				body = t != null ? t.Text : (html != null ? HtmlToText(html) : "");
			}
			// A delivery report's status fields belong to its body, as Outlook shows them.
			foreach (MessageDeliveryStatus s in m.BodyParts.OfType<MessageDeliveryStatus>())
				foreach (HeaderList g in s.StatusGroups)
					foreach (Header h in g) body += "\r\n" + h.Field + ": " + h.Value.Trim();
			MailboxAddress from = m.From.Mailboxes.FirstOrDefault() ?? m.Sender;
			if (from != null) { senderName = string.IsNullOrEmpty(from.Name) ? from.Address : from.Name; senderAddress = from.Address; }
			foreach (MailboxAddress a in m.To.Mailboxes) recipients.list.Add(new Recipient(recipients, a.Name, a.Address, 1));
			foreach (MailboxAddress a in m.Cc.Mailboxes) recipients.list.Add(new Recipient(recipients, a.Name, a.Address, 2));
			foreach (MailboxAddress a in m.Bcc.Mailboxes) recipients.list.Add(new Recipient(recipients, a.Name, a.Address, 3));
			sentOn = m.Date == DateTimeOffset.MinValue ? File.GetLastWriteTime(file) : m.Date.LocalDateTime;
			receivedTime = sentOn;
			string received = m.Headers["Received"];
			DateTimeOffset r;
			if (received != null && received.IndexOf(';') >= 0 && MimeKit.Utils.DateUtils.TryParse(received.Substring(received.LastIndexOf(';') + 1).Trim(), out r))
				receivedTime = r.LocalDateTime;
			importance = m.Importance == MessageImportance.High ? OlImportance.olImportanceHigh : m.Importance == MessageImportance.Low ? OlImportance.olImportanceLow : OlImportance.olImportanceNormal;
			categories = m.Headers["Keywords"] ?? "";
			foreach (Header h in m.Headers)
				if (h.Field.StartsWith("X-Outlook-", StringComparison.OrdinalIgnoreCase)) props[h.Field.Substring(10)] = h.Value.Trim();
			if (props.ContainsKey("CreationTime")) creationTime = Date("CreationTime"); else creationTime = receivedTime;
			StringBuilder sb = new StringBuilder();
			foreach (Header h in m.Headers)
				if (!h.Field.StartsWith("X-Outlook-", StringComparison.OrdinalIgnoreCase)) sb.Append(h.ToString().TrimEnd('\r', '\n')).Append("\r\n");
			TransportHeaders = sb.ToString();
			foreach (MimeEntity e in m.Attachments)
			{
				MemoryStream ms = new MemoryStream();
				string name = e.ContentDisposition != null && e.ContentDisposition.FileName != null ? e.ContentDisposition.FileName : e.ContentType.Name;
				if (e is MimePart) ((MimePart)e).Content.DecodeTo(ms);
				else if (e is MessagePart) { ((MessagePart)e).Message.WriteTo(ms); if (name == null) name = (((MessagePart)e).Message.Subject ?? "message") + ".eml"; }
				attachments.list.Add(new Attachment(attachments, name ?? "attachment", ms.ToArray()));
			}
		}

		internal MimeMessage ToMime()
		{
			MimeMessage m = new MimeMessage();
			if (original != null)
				foreach (Header h in original.Headers)
				{
					string f = h.Field.ToLowerInvariant();
					if (f.StartsWith("x-outlook-") || f.StartsWith("content-") || f == "mime-version" || f == "x-message-class" || f == "from" || f == "to" || f == "cc"
						|| f == "bcc" || f == "subject" || f == "date" || f == "keywords" || f == "importance") continue;
					m.Headers.Add(h.Clone());
				}
			if (!string.IsNullOrEmpty(senderAddress) || !string.IsNullOrEmpty(senderName)) m.From.Add(new MailboxAddress(senderName ?? "", senderAddress ?? ""));
			foreach (Recipient r in recipients.list)
			{
				MailboxAddress a = new MailboxAddress(r.Name ?? "", r.Address ?? "");
				if (r.Type == 2) m.Cc.Add(a); else if (r.Type == 3) m.Bcc.Add(a); else m.To.Add(a);
			}
			m.Subject = subject ?? "";
			m.Date = new DateTimeOffset(sentOn == DateTime.MinValue ? DateTime.Now : sentOn);
			if (!string.IsNullOrEmpty(categories)) m.Headers.Add("Keywords", categories);
			m.Importance = importance == OlImportance.olImportanceHigh ? MessageImportance.High : importance == OlImportance.olImportanceLow ? MessageImportance.Low : MessageImportance.Normal;
			m.Headers.Add("X-Message-Class", messageClass);
			props["CreationTime"] = Stamp(creationTime);
			foreach (KeyValuePair<string, string> p in props) m.Headers.Add("X-Outlook-" + p.Key, p.Value ?? "");
			if (original != null && !bodyChanged) m.Body = original.Body;
			else
			{
				BodyBuilder b = new BodyBuilder();
				b.TextBody = body ?? "";
				if (html != null) b.HtmlBody = html;
				foreach (Attachment a in attachments.list) b.Attachments.Add(a.FileName, a.Data);
				m.Body = b.ToMessageBody();
			}
			return m;
		}

		// ---------- typed property bag ----------
		internal static string Stamp(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
		internal string Str(string name) { string v; return props.TryGetValue(name, out v) ? v : ""; }
		internal DateTime Date(string name)
		{
			DateTime d;
			return DateTime.TryParseExact(Str(name), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : new DateTime(4501, 1, 1);
		}
		internal int Int(string name) { int v; return int.TryParse(Str(name), out v) ? v : 0; }
		internal bool Bool(string name) { return Str(name) == "True"; }
		internal void Set(string name, object value) { props[name] = value is DateTime ? Stamp((DateTime)value) : Convert.ToString(value, CultureInfo.InvariantCulture); }

		static string HtmlToText(string h)
		{
			h = System.Text.RegularExpressions.Regex.Replace(h, @"<(br|/p|/div|/tr)[^>]*>", "\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			h = System.Text.RegularExpressions.Regex.Replace(h, @"<(style|script)[^>]*>.*?</\1>|<[^>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
			return System.Net.WebUtility.HtmlDecode(h).Trim();
		}

		public static string TextToRtf(string t)
		{
			StringBuilder sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 ");
			foreach (char c in t ?? "")
			{
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c == '\n') sb.Append(@"\par ");
				else if (c == '\r') continue;
				else if (c > 127) sb.Append(@"\u").Append((int)(short)c).Append('?');
				else sb.Append(c);
			}
			return sb.Append('}').ToString();
		}

		// ---------- common members ----------
		string subject = "", body = "", html, senderName = "", senderAddress = "", categories = "";
		DateTime sentOn, receivedTime, creationTime;
		OlImportance importance = OlImportance.olImportanceNormal;

		public string Subject { get { return subject; } set { subject = value ?? ""; } }
		public string Body { get { return body; } set { body = value ?? ""; if (html != null) html = null; bodyChanged = true; } }
		public string HTMLBody
		{
			get { return html ?? "<html><head></head><body><pre>" + System.Net.WebUtility.HtmlEncode(body) + "</pre></body></html>"; }
			set { html = value; body = HtmlToText(value ?? ""); bodyChanged = true; }
		}
		/// <summary>Whether the item has an HTML body of its own (not made from the text).</summary>
		internal bool HasHtml { get { return html != null; } }
		internal string HtmlOrNull { get { return html; } }
		public string MessageClass { get { return messageClass; } set { messageClass = value; } }
		public string EntryID { get { if (file == null) throw new InvalidOperationException("The item has not been saved."); return NameSpace.Hex(app.session.Relative(file)); } }
		public object Parent { get { return folder; } }
		public Application Application { get { return app; } }
		public NameSpace Session { get { return app.session; } }
		public string Categories { get { return categories; } set { categories = value ?? ""; } }
		public OlImportance Importance { get { return importance; } set { importance = value; } }
		public DateTime CreationTime { get { return creationTime; } internal set { creationTime = value; } }
		public DateTime SentOn { get { return sentOn == DateTime.MinValue ? new DateTime(4501, 1, 1) : sentOn; } }
		public DateTime ReceivedTime { get { return receivedTime == DateTime.MinValue ? new DateTime(4501, 1, 1) : receivedTime; } }
		public int Size { get { return file != null && File.Exists(file) ? (int)new FileInfo(file).Length : (body ?? "").Length; } }
		public bool UnRead { get { return Bool("UnRead"); } set { Set("UnRead", value); } }
		public OlFlagStatus FlagStatus { get { return (OlFlagStatus)Int("FlagStatus"); } set { Set("FlagStatus", (int)value); } }
		public string FlagRequest { get { return Str("FlagRequest"); } set { Set("FlagRequest", value); } }
		public string SenderName { get { return senderName; } }
		public string SenderEmailAddress { get { return senderAddress; } }
		public string SenderEmailType { get { return string.IsNullOrEmpty(senderAddress) ? "" : "SMTP"; } }
		public Recipients Recipients { get { return recipients; } }
		public Attachments Attachments { get { return attachments; } }
		public string To { get { return Names(1); } set { SetNames(1, value); } }
		public string CC { get { return Names(2); } set { SetNames(2, value); } }
		void SetNames(int type, string names)
		{
			recipients.list.RemoveAll(r => r.Type == type);
			foreach (string n in (names ?? "").Split(';', ','))
				if (n.Trim().Length > 0) { Recipient r = new Recipient(recipients, n.Trim(), "", type); r.Resolve(); recipients.list.Add(r); }
		}
		string Names(int type) { return string.Join("; ", recipients.list.Where(r => r.Type == type).Select(r => string.IsNullOrEmpty(r.Name) ? r.Address : r.Name)); }

		/// <summary>Stand-in only: sets the sender (Outlook sets it on sending).</summary>
		public void SetSender(string name, string address) { senderName = name ?? ""; senderAddress = address ?? ""; }

		/// <summary>Writes the item to its folder; a new item lands in its folder and raises the folder's ItemAdd.</summary>
		public void Save()
		{
			if (folder == null) folder = app.session.DefaultFolderFor(OlItemType.olMailItem);
			bool isNew = file == null;
			Items items = folder.Items; // read the folder before the new file is there
			if (isNew)
			{
				if (sentOn == DateTime.MinValue) sentOn = receivedTime = DateTime.Now;
				file = FreeName(folder.path, subject);
			}
			MimeMessage m = ToMime();
			using (FileStream fs = File.Create(file)) m.WriteTo(fs);
			original = m;
			bodyChanged = false;
			if (isNew) items.Added(this);
		}

		static string FreeName(string dir, string subject)
		{
			string name = new string((subject ?? "").Where(c => char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_').ToArray()).Trim();
			if (name.Length > 40) name = name.Substring(0, 40).Trim();
			if (name.Length == 0) name = "item";
			string f = Path.Combine(dir, name + ".eml");
			for (int n = 1; File.Exists(f); n++) f = Path.Combine(dir, name + " (" + n + ").eml");
			return f;
		}

		/// <summary>Outlook moves a deleted item to Deleted Items; one deleted there is gone.</summary>
		public void Delete()
		{
			Folder deleted = (Folder)app.session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
			if (file == null) return;
			if (folder == deleted) { folder.Items.Removed(this); File.Delete(file); file = null; }
			else Move(deleted);
		}

		public object Move(MAPIFolder DestFldr)
		{
			Folder dest = (Folder)DestFldr;
			if (file == null) Save();
			if (dest == folder) return this;
			folder.Items.Removed(this);
			Items destItems = dest.Items;
			string target = FreeName(dest.path, Path.GetFileNameWithoutExtension(file));
			File.Move(file, target);
			file = target;
			folder = dest;
			destItems.Added(this);
			return this;
		}

		public object Copy()
		{
			OutlookItem c = New(messageClass);
			c.app = app; c.folder = folder;
			c.ReadMime(ToMime());
			c.file = null;
			c.Save();
			return c;
		}

		public void Display(object Modal) { Ui.Display(this, Modal is bool && (bool)Modal); }
		/// <summary>
		/// Does nothing in this stub; Outlook's Close closes the item's open inspector and saves or
		/// discards its changes as SaveMode says.
		/// </summary>
		public void Close(object SaveMode) { }

		/// <summary>"Sends" the item: it gets a sender and lands in Sent Items.</summary>
		public void Send()
		{
			Account a = app.session.Accounts.Count > 0 ? app.session.Accounts[1] : null;
			if (a != null && string.IsNullOrEmpty(senderAddress)) SetSender(a.DisplayName, a.SmtpAddress);
			sentOn = receivedTime = DateTime.Now;
			Move(app.session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail));
		}

		/// <summary>Writes the item's own data in the format asked.</summary>
		public void SaveAs(string Path, object Type)
		{
			OlSaveAsType t = (Type is OlSaveAsType || Type is int) ? (OlSaveAsType)Convert.ToInt32(Type) : OlSaveAsType.olMSG;
			switch (t)
			{
				case OlSaveAsType.olMSG:
				case OlSaveAsType.olMSGUnicode:
				case OlSaveAsType.olTemplate: MsgWriter.Write(this, Path); break;
				case OlSaveAsType.olRTF:
				// olDoc gets the same RTF text as olRTF here, while Outlook writes a Word document
				// for it.
				case OlSaveAsType.olDoc: File.WriteAllText(Path, TextToRtf(HeaderText() + "\r\n" + body), Encoding.ASCII); break;
				case OlSaveAsType.olHTML:
					File.WriteAllText(Path, "<html><head><title>" + System.Net.WebUtility.HtmlEncode(subject) + "</title></head><body><pre>"
						+ System.Net.WebUtility.HtmlEncode(HeaderText()) + "</pre><hr>" + (html ?? "<pre>" + System.Net.WebUtility.HtmlEncode(body) + "</pre>") + "</body></html>", Encoding.UTF8);
					break;
				case OlSaveAsType.olMHTML: using (FileStream fs = File.Create(Path)) ToMime().WriteTo(fs); break;
				default: File.WriteAllText(Path, HeaderText() + "\r\n" + body, Encoding.UTF8); break;
			}
		}

		internal string HeaderText()
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(senderName)) sb.Append("From:\t" + senderName + (string.IsNullOrEmpty(senderAddress) ? "" : " <" + senderAddress + ">") + "\r\n");
			if (sentOn != DateTime.MinValue) sb.Append("Sent:\t" + sentOn.ToString("f") + "\r\n");
			if (To.Length > 0) sb.Append("To:\t" + To + "\r\n");
			if (CC.Length > 0) sb.Append("Cc:\t" + CC + "\r\n");
			sb.Append("Subject:\t" + subject + "\r\n");
			if (attachments.Count > 0) sb.Append("Attachments:\t" + string.Join("; ", attachments.list.Select(a => a.FileName)) + "\r\n");
			return sb.ToString();
		}

		public override string ToString() { return subject; }
	}

	public class MailItem : OutlookItem { }
	public class PostItem : OutlookItem { public void Post() { Save(); } }
	public class MeetingItem : OutlookItem { }
	public class ReportItem : OutlookItem { }
	public class RemoteItem : OutlookItem { }
	public class DocumentItem : OutlookItem { }
	public class NoteItem : OutlookItem { }
	public class DistListItem : OutlookItem { }
	public class TaskRequestItem : OutlookItem { }
	public class TaskRequestAcceptItem : OutlookItem { }
	public class TaskRequestDeclineItem : OutlookItem { }
	public class TaskRequestUpdateItem : OutlookItem { }

	public class AppointmentItem : OutlookItem
	{
		public DateTime Start { get { return Date("Start"); } set { Set("Start", value); } }
		public DateTime End { get { return Date("End"); } set { Set("End", value); } }
		public string Location { get { return Str("Location"); } set { Set("Location", value); } }
	}

	public class TaskItem : OutlookItem
	{
		public DateTime StartDate { get { return Date("StartDate"); } set { Set("StartDate", value); } }
		public DateTime DueDate { get { return Date("DueDate"); } set { Set("DueDate", value); } }
	}

	public class JournalItem : OutlookItem
	{
		public DateTime Start { get { return Date("Start"); } set { Set("Start", value); } }
		public DateTime End { get { return Date("End"); } set { Set("End", value); } }
	}

	public class ContactItem : OutlookItem
	{
		public string Title { get { return Str("Title"); } set { Set("Title", value); } }
		public string FirstName { get { return Str("FirstName"); } set { Set("FirstName", value); Name(); } }
		public string MiddleName { get { return Str("MiddleName"); } set { Set("MiddleName", value); Name(); } }
		public string LastName { get { return Str("LastName"); } set { Set("LastName", value); Name(); } }
		public string FullName { get { return string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(s => s.Length > 0)); } }
		public string LastNameAndFirstName { get { return LastName + (FirstName.Length > 0 ? ", " + FirstName : ""); } }
		public string CompanyName { get { return Str("CompanyName"); } set { Set("CompanyName", value); } }
		public string BusinessAddressStreet { get { return Str("BusinessAddressStreet"); } set { Set("BusinessAddressStreet", value); } }
		public string BusinessAddressCity { get { return Str("BusinessAddressCity"); } set { Set("BusinessAddressCity", value); } }
		public string BusinessAddressPostalCode { get { return Str("BusinessAddressPostalCode"); } set { Set("BusinessAddressPostalCode", value); } }
		public string BusinessAddressState { get { return Str("BusinessAddressState"); } set { Set("BusinessAddressState", value); } }
		public string BusinessAddressCountry { get { return Str("BusinessAddressCountry"); } set { Set("BusinessAddressCountry", value); } }
		public string BusinessTelephoneNumber { get { return Str("BusinessTelephoneNumber"); } set { Set("BusinessTelephoneNumber", value); } }
		public string BusinessFaxNumber { get { return Str("BusinessFaxNumber"); } set { Set("BusinessFaxNumber", value); } }
		public string MobileTelephoneNumber { get { return Str("MobileTelephoneNumber"); } set { Set("MobileTelephoneNumber", value); } }
		public string Email1Address { get { return Str("Email1Address"); } set { Set("Email1Address", value); } }
		public string Email1DisplayName { get { return Str("Email1DisplayName"); } set { Set("Email1DisplayName", value); } }
		public string Email2Address { get { return Str("Email2Address"); } set { Set("Email2Address", value); } }
		public string Email2DisplayName { get { return Str("Email2DisplayName"); } set { Set("Email2DisplayName", value); } }
		public string WebPage { get { return Str("WebPage"); } set { Set("WebPage", value); } }
		// Outlook files a contact under its name: the subject follows it.
		void Name() { Subject = FullName; }
	}

	public class Recipient
	{
		internal readonly Recipients owner;
		internal Recipient(Recipients owner, string name, string address, int type)
		{
			this.owner = owner;
			Name = string.IsNullOrEmpty(name) ? address : name;
			Address = address ?? "";
			Type = type;
		}
		public string Name { get; set; }
		public string Address { get; set; }
		public int Type { get; set; }
		public bool Resolved { get { return Address.Contains("@"); } }
		public bool Resolve()
		{
			MailboxAddress mb;
			if (!Resolved && MailboxAddress.TryParse(Name, out mb) && mb.Address.Contains("@")) { Address = mb.Address; if (!string.IsNullOrEmpty(mb.Name)) Name = mb.Name; }
			return Resolved;
		}
		public void Delete() { owner.list.Remove(this); }
	}

	public class Recipients : IEnumerable
	{
		internal readonly OutlookItem item;
		internal readonly List<Recipient> list = new List<Recipient>();
		internal Recipients(OutlookItem item) { this.item = item; }
		public int Count { get { return list.Count; } }
		public Recipient this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		public Recipient Add(string Name)
		{
			Recipient r = new Recipient(this, Name, "", 1);
			// Resolves right away in this stub, where Outlook leaves a recipient added this way
			// unresolved until Resolve or ResolveAll is called.
			r.Resolve();
			list.Add(r);
			return r;
		}
		public void Remove(int Index) { list.RemoveAt(Index - 1); }
		public bool ResolveAll() { return list.All(r => r.Resolve()); }
		public IEnumerator GetEnumerator() { return new List<Recipient>(list).GetEnumerator(); }
	}

	public class Attachment
	{
		internal readonly Attachments owner;
		internal Attachment(Attachments owner, string fileName, byte[] data) { this.owner = owner; FileName = fileName; DisplayName = fileName; Data = data; }
		public string FileName { get; internal set; }
		public string DisplayName { get; set; }
		/// <summary>Stand-in only: the attachment's bytes.</summary>
		public byte[] Data { get; internal set; }
		public int Size { get { return Data.Length; } }
		/// <summary>
		/// Always by value in this stub, even for an embedded item, whereas Outlook reports the
		/// attachment's actual kind.
		/// </summary>
		public OlAttachmentType Type { get { return OlAttachmentType.olByValue; } }
		public int Index { get { return owner.list.IndexOf(this) + 1; } }
		/// <summary>
		/// Always 0 here; in Outlook it is the attachment's position within the item's body.
		/// </summary>
		public int Position { get { return 0; } }
		public object Parent { get { return owner.item; } }
		public void SaveAsFile(string Path) { File.WriteAllBytes(Path, Data); }
		public void Delete() { owner.list.Remove(this); owner.item.bodyChanged = true; }
	}

	public class Attachments : IEnumerable
	{
		internal readonly OutlookItem item;
		internal readonly List<Attachment> list = new List<Attachment>();
		internal Attachments(OutlookItem item) { this.item = item; }
		public int Count { get { return list.Count; } }
		public Attachment this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		/// <summary>Adds a file (path) or an item (embedded as .eml) by value.</summary>
		public Attachment Add(object Source, object Type, object Position, object DisplayName)
		{
			// Type and Position are ignored here, and DisplayName is used only when it is a
			// string; Outlook uses Type for the kind of attachment and Position for its place in
			// the body.
			Attachment a;
			if (Source is OutlookItem)
			{
				MemoryStream ms = new MemoryStream();
				((OutlookItem)Source).ToMime().WriteTo(ms);
				a = new Attachment(this, ((OutlookItem)Source).Subject + ".eml", ms.ToArray());
			}
			else
			{
				string path = Convert.ToString(Source);
				a = new Attachment(this, System.IO.Path.GetFileName(path.Replace('\\', '/')), File.ReadAllBytes(path));
			}
			if (DisplayName is string) a.DisplayName = (string)DisplayName;
			list.Add(a);
			item.bodyChanged = true;
			return a;
		}
		public void Remove(int Index) { list.RemoveAt(Index - 1); item.bodyChanged = true; }
		public IEnumerator GetEnumerator() { return new List<Attachment>(list).GetEnumerator(); }
	}

	/// <summary>The selected items of an explorer.</summary>
	public class Selection : IEnumerable
	{
		internal readonly List<object> list;
		internal Selection(IEnumerable<object> items) { list = new List<object>(items); }
		public int Count { get { return list.Count; } }
		public object this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Writes .msg files with MsgKit; the transport headers go in as the 8-bit property 0x007D001E, as Outlook keeps them.</summary>
	public static class MsgWriter
	{
		public static void Write(OutlookItem item, string path, string transportHeaders = null, string rtf = null)
		{
			string address = string.IsNullOrEmpty(item.SenderEmailAddress) ? "unknown@localhost" : item.SenderEmailAddress;
			using (MsgKit.Email e = new MsgKit.Email(new MsgKit.Sender(address, item.SenderName ?? ""), item.Subject ?? "", false, false, false))
			{
				foreach (Recipient r in item.recipients.list)
				{
					string a = string.IsNullOrEmpty(r.Address) ? r.Name : r.Address;
					if (r.Type == 2) e.Recipients.AddCc(a, r.Name); else if (r.Type == 3) e.Recipients.AddBcc(a, r.Name); else e.Recipients.AddTo(a, r.Name);
				}
				e.BodyText = item.Body ?? "";
				if (item.HasHtml) e.BodyHtml = item.HtmlOrNull;
				if (rtf != null) e.BodyRtf = rtf;
				e.SentOn = item.SentOn.ToUniversalTime();
				e.ReceivedOn = item.ReceivedTime.ToUniversalTime();
				e.Importance = (MsgKit.Enums.MessageImportance)(int)item.Importance;
				foreach (Attachment a in item.attachments.list)
					e.Attachments.Add(new MemoryStream(a.Data), a.FileName, -1, false, "");
				string headers = transportHeaders ?? item.TransportHeaders;
				if (!string.IsNullOrEmpty(headers))
				{
					// MsgKit's public property writes the Unicode variant; the 8-bit one needs its internal PropertyTag.
					Type tagType = typeof(MsgKit.Email).Assembly.GetType("MsgKit.PropertyTags+PropertyTag");
					object tag = Activator.CreateInstance(tagType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null,
						new object[] { (ushort)0x007D, MsgKit.Enums.PropertyType.PT_STRING8 }, null);
					typeof(MsgKit.Email).GetMethod("AddProperty", new[] { tagType, typeof(object), typeof(MsgKit.Enums.PropertyFlags) })
						.Invoke(e, new object[] { tag, headers, MsgKit.Enums.PropertyFlags.PROPATTR_READABLE | MsgKit.Enums.PropertyFlags.PROPATTR_WRITABLE });
				}
				e.Save(path);
			}
		}
	}
}
