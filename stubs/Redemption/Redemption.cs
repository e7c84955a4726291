// Stand-in for Redemption (Safe*Item wrappers, RDOSession accounts), working on the Outlook stand-in's items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	/// <summary>
	/// The wrapper around an Outlook item: Item binds it. MAPI properties that the Fields indexer knows:
	/// 0x007D001E transport headers (kept on the item and written into a saved .msg), 0x0E060040 delivery time (UTC DateTime),
	/// 0x00390040 submit time (UTC), 0x0037001E subject, 0x1000001E body, 0x0C1A001E sender name, 0x0C1F001E sender address,
	/// 0x001A001E message class. Any other property set is kept on this wrapper.
	/// </summary>
	public class SafeItem
	{
		Outlook.OutlookItem item;
		string rtf;
		readonly Dictionary<int, object> other = new Dictionary<int, object>();

		public object Item
		{
			get { return item; }
			set { item = (Outlook.OutlookItem)value; rtf = null; other.Clear(); }
		}

		Outlook.OutlookItem I { get { if (item == null) throw new InvalidOperationException("Item is not set."); return item; } }

		public AddressEntry Sender { get { return new AddressEntry(I.SenderName, I.SenderEmailAddress); } }
		public string SenderName { get { return I.SenderName; } }
		public string SenderEmailAddress { get { return I.SenderEmailAddress; } }
		public SafeRecipients Recipients { get { return new SafeRecipients(I); } }
		public string Body { get { return I.Body; } set { I.Body = value; } }
		public string HTMLBody { get { return I.HTMLBody; } set { I.HTMLBody = value; } }
		public string RTFBody { get { return rtf ?? Outlook.OutlookItem.TextToRtf(I.Body); } set { rtf = value; } }
		public Attachments Attachments { get { return new Attachments(I); } }

		public Fields Fields { get { return new Fields(this); } }
		public object get_Fields(int PropTag) { return GetField(PropTag); }
		public void set_Fields(int PropTag, object Value) { SetField(PropTag, Value); }

		internal object GetField(int tag)
		{
			switch ((uint)tag)
			{
				case 0x007D001E: return I.TransportHeaders ?? "";
				case 0x0E060040: return I.ReceivedTime.ToUniversalTime();
				case 0x00390040: return I.SentOn.ToUniversalTime();
				case 0x0037001E: return I.Subject;
				case 0x1000001E: return I.Body;
				case 0x0C1A001E: return I.SenderName;
				case 0x0C1F001E: return I.SenderEmailAddress;
				case 0x001A001E: return I.MessageClass;
			}
			object v;
			return other.TryGetValue(tag, out v) ? v : null;
		}

		internal void SetField(int tag, object value)
		{
			switch ((uint)tag)
			{
				case 0x007D001E: I.TransportHeaders = Convert.ToString(value); return;
				case 0x0037001E: I.Subject = Convert.ToString(value); return;
				case 0x1000001E: I.Body = Convert.ToString(value); return;
			}
			other[tag] = value;
		}

		/// <summary>Writes the item; a .msg gets the transport headers and the RTF body as set here.</summary>
		public void SaveAs(string Path, object Type)
		{
			Outlook.OlSaveAsType t = (Type is Outlook.OlSaveAsType || Type is int) ? (Outlook.OlSaveAsType)Convert.ToInt32(Type) : Outlook.OlSaveAsType.olMSG;
			if (t == Outlook.OlSaveAsType.olMSG || t == Outlook.OlSaveAsType.olMSGUnicode || t == Outlook.OlSaveAsType.olTemplate)
				Outlook.MsgWriter.Write(I, Path, I.TransportHeaders, rtf);
			else
				I.SaveAs(Path, t);
		}

		public void Save() { I.Save(); }
		public void Send() { I.Send(); }
	}

	public class SafeMailItem : SafeItem { }
	public class SafeMailItemClass : SafeMailItem { }
	public class SafePostItem : SafeItem { }
	public class SafePostItemClass : SafePostItem { }
	public class SafeMeetingItem : SafeItem { }
	public class SafeMeetingItemClass : SafeMeetingItem { }
	public class SafeReportItem : SafeItem { }
	public class SafeReportItemClass : SafeReportItem { }

	/// <summary>Fields[PropTag] of a Safe*Item.</summary>
	public class Fields
	{
		readonly SafeItem owner;
		internal Fields(SafeItem owner) { this.owner = owner; }
		public object this[int PropTag] { get { return owner.GetField(PropTag); } set { owner.SetField(PropTag, value); } }
	}

	public class AddressEntry
	{
		internal AddressEntry(string name, string address)
		{
			Name = string.IsNullOrEmpty(name) ? address ?? "" : name;
			Address = address ?? "";
		}
		public string Name { get; private set; }
		public string Address { get; private set; }
		public string Type { get { return Address.Length > 0 ? "SMTP" : ""; } }
		public string SMTPAddress { get { return Address; } }
	}

	public class SafeRecipient
	{
		readonly Outlook.Recipient r;
		internal SafeRecipient(Outlook.Recipient r) { this.r = r; }
		public string Name { get { return r.Name; } }
		public string Address { get { return r.Address; } }
		/// <summary>1 To, 2 Cc, 3 Bcc.</summary>
		public int Type { get { return r.Type; } set { r.Type = value; } }
		public AddressEntry AddressEntry { get { return new AddressEntry(r.Name, r.Address); } }
		/// <summary>
		/// ShowDialog is ignored here, while Redemption can show a dialog to choose among ambiguous
		/// names.
		/// </summary>
		public bool Resolve(object ShowDialog) { return r.Resolve(); }
		public void Delete() { r.Delete(); }
	}

	public class SafeRecipients : IEnumerable
	{
		readonly Outlook.OutlookItem item;
		internal SafeRecipients(Outlook.OutlookItem item) { this.item = item; }
		public int Count { get { return item.Recipients.Count; } }
		public SafeRecipient this[object Index] { get { return new SafeRecipient(item.Recipients[Index]); } }
		public SafeRecipient Add(object Name) { return new SafeRecipient(item.Recipients.Add(Convert.ToString(Name))); }
		public bool ResolveAll() { return item.Recipients.ResolveAll(); }
		public void Remove(int Index) { item.Recipients.Remove(Index); }
		public IEnumerator GetEnumerator()
		{
			List<SafeRecipient> l = new List<SafeRecipient>();
			foreach (Outlook.Recipient r in item.Recipients) l.Add(new SafeRecipient(r));
			return l.GetEnumerator();
		}
	}

	public class Attachment
	{
		readonly Outlook.Attachment a;
		internal Attachment(Outlook.Attachment a) { this.a = a; }
		public string FileName { get { return a.FileName; } }
		public string DisplayName { get { return a.DisplayName; } }
		public int FileSize { get { return a.Size; } }
		public int Size { get { return a.Size; } }
		/// <summary>The attachment's bytes.</summary>
		public object AsArray { get { return a.Data; } }
		public int Index { get { return a.Index; } }
		public int Type { get { return (int)a.Type; } }
		public void SaveAsFile(string FileName) { a.SaveAsFile(FileName); }
		public void Delete() { a.Delete(); }
	}

	public class Attachments : IEnumerable
	{
		readonly Outlook.OutlookItem item;
		internal Attachments(Outlook.OutlookItem item) { this.item = item; }
		public int Count { get { return item.Attachments.Count; } }
		public Attachment this[object Index] { get { return new Attachment(item.Attachments[Index]); } }
		public Attachment Add(object Source, object Type, object Position, object DisplayName) { return new Attachment(item.Attachments.Add(Source, Type, Position, DisplayName)); }
		public void Remove(int Index) { item.Attachments.Remove(Index); }
		public IEnumerator GetEnumerator()
		{
			List<Attachment> l = new List<Attachment>();
			foreach (Outlook.Attachment a in item.Attachments) l.Add(new Attachment(a));
			return l.GetEnumerator();
		}
	}

	// ---------- RDO: the profile's accounts ----------
	public enum rdoAccountType { atOther = 0, atPOP3 = 1, atIMAP = 2, atHTTP = 3, atExchange = 4 }

	public class RDOSession
	{
		Outlook.NameSpace ns;

		public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMailbox)
		{
			// The profile is the store of the running Outlook stand-in.
			if (Outlook.Application.Running == null) throw new InvalidOperationException("No Outlook profile is open.");
			// ProfileName, Password and the other arguments are ignored, unlike Redemption, which
			// logs on to the named or default profile.
			ns = Outlook.Application.Running.Session;
		}
		public void Logoff() { ns = null; }

		/// <summary>Every account of the store is a POP3 account here.</summary>
		public RDOAccounts Accounts
		{
			get
			{
				if (ns == null) throw new InvalidOperationException("Not logged on.");
				RDOAccounts l = new RDOAccounts();
				foreach (Outlook.Account a in ns.Accounts) l.list.Add(new RDOPOP3Account(a.DisplayName, a.SmtpAddress));
				return l;
			}
		}
	}
	public class RDOSessionClass : RDOSession { }

	public class RDOAccounts : IEnumerable
	{
		internal readonly List<RDOAccount> list = new List<RDOAccount>();
		public int Count { get { return list.Count; } }
		public RDOAccount this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class RDOAccount
	{
		internal RDOAccount(string name, rdoAccountType type) { Name = name; AccountType = type; }
		public string Name { get; private set; }
		public rdoAccountType AccountType { get; private set; }
	}

	public class RDOPOP3Account : RDOAccount
	{
		internal RDOPOP3Account(string name, string address) : base(name, rdoAccountType.atPOP3) { SMTPAddress = address; }
		public string SMTPAddress { get; private set; }
	}

	public class RDOIMAPAccount : RDOAccount
	{
		internal RDOIMAPAccount(string name, string address) : base(name, rdoAccountType.atIMAP) { SMTPAddress = address; }
		public string SMTPAddress { get; private set; }
	}

	public class RDOHTTPAccount : RDOAccount
	{
		internal RDOHTTPAccount(string name, string address) : base(name, rdoAccountType.atHTTP) { SMTPAddress = address; }
		public string SMTPAddress { get; private set; }
	}
}
