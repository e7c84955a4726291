// Stand-in for Outlook's Application, NameSpace, folders and accounts: a mail store kept as a folder on disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
	public enum OlDefaultFolders { olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16 }
	public enum OlFolderDisplayMode { olFolderDisplayNormal = 0, olFolderDisplayFolderOnly = 1, olFolderDisplayNoNavigation = 2 }

	public delegate void ItemsEvents_ItemAddEventHandler(object Item);
	public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
	public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
	public delegate void ExplorerEvents_10_CloseEventHandler();

	public interface _Application
	{
		NameSpace GetNamespace(string Type);
	}

	/// <summary>The running "Outlook": one store folder on disk, its explorer windows and their command bars.</summary>
	public class Application : _Application
	{
		internal readonly NameSpace session;
		internal readonly ExplorersClass explorers;
		internal ExplorerClass activeExplorer;

		/// <summary>Opens the store folder (made if missing) with its default folders.</summary>
		public Application(string storeFolder)
		{
			session = new NameSpace(this, storeFolder);
			explorers = new ExplorersClass(this);
			Running = this;
		}

		/// <summary>Stand-in only: the last Application opened (Redemption's RDOSession logs on to its store).</summary>
		public static Application Running;

		/// <summary>
		/// A fixed version string, unlike Outlook, which reports the version that is installed.
		/// </summary>
		public string Version { get { return "12.0.0.0"; } }
		public string Name { get { return "Outlook"; } }
		public NameSpace Session { get { return session; } }
		/// <summary>
		/// Type is ignored and the one session is always returned, while Outlook accepts only
		/// "MAPI" here.
		/// </summary>
		public NameSpace GetNamespace(string Type) { return session; }
		public Explorers Explorers { get { return explorers; } }
		public Explorer ActiveExplorer() { return activeExplorer; }

		/// <summary>The command bars of the active explorer window, so that each window gets its own toolbar.</summary>
		public CommandBars CommandBars
		{
			get
			{
				if (activeExplorer == null) throw new InvalidOperationException("No explorer window is open.");
				return activeExplorer.CommandBars;
			}
		}

		public object CreateItem(OlItemType ItemType)
		{
			return OutlookItem.Create(this, ItemType, null);
		}
	}

	public interface _NameSpace
	{
		MAPIFolder PickFolder();
	}

	public class NameSpace : _NameSpace
	{
		static readonly string[][] defaults =
		{
			new[] { "3", "Deleted Items" }, new[] { "4", "Outbox" }, new[] { "5", "Sent Items" }, new[] { "6", "Inbox" },
			new[] { "9", "Calendar" }, new[] { "10", "Contacts" }, new[] { "11", "Journal" }, new[] { "12", "Notes" },
			new[] { "13", "Tasks" }, new[] { "16", "Drafts" }
		};

		internal readonly Application app;
		internal readonly string root;
		internal readonly Folder rootFolder;
		readonly Dictionary<string, Folder> folders = new Dictionary<string, Folder>(StringComparer.Ordinal);
		readonly Folders stores;

		internal NameSpace(Application app, string storeFolder)
		{
			this.app = app;
			root = Path.GetFullPath(storeFolder).TrimEnd(Path.DirectorySeparatorChar);
			foreach (string[] d in defaults)
				Directory.CreateDirectory(Path.Combine(root, d[1]));
			rootFolder = new Folder(this, null, root);
			rootFolder.name = "Personal Folders";
			folders[root] = rootFolder;
			stores = new Folders(this, null);
			stores.list.Add(rootFolder);
		}

		public Application Application { get { return app; } }
		public Application Parent { get { return app; } }
		public Folders Folders { get { return stores; } }
		public string StoreID { get { return Hex(root); } }

		/// <summary>
		/// Both methods do nothing in this stub, unlike Outlook, where Logon logs on to a mail
		/// profile and Logoff ends that session.
		/// </summary>
		public void Logon(object Profile, object Password, object ShowDialog, object NewSession) { }
		public void Logoff() { }

		public Recipient CurrentUser
		{
			get
			{
				Account a = Accounts.Count > 0 ? Accounts[1] : null;
				return new Recipient(null, a == null ? Environment.UserName : a.DisplayName, a == null ? "" : a.SmtpAddress, 1);
			}
		}

		/// <summary>
		/// The profile's accounts: each line "Display Name &lt;address&gt;" (or a bare address) of accounts.txt in the store
		/// folder; without that file, the senders of the mails in Sent Items.
		/// </summary>
		public Accounts Accounts
		{
			get
			{
				Accounts list = new Accounts();
				string file = Path.Combine(root, "accounts.txt");
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						if (line.Trim().Length == 0) continue;
						MimeKit.MailboxAddress mb;
						if (MimeKit.MailboxAddress.TryParse(line.Trim(), out mb))
							list.Add(new Account(string.IsNullOrEmpty(mb.Name) ? mb.Address : mb.Name, mb.Address));
					}
				}
				else
				{
					foreach (object o in GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items)
					{
						OutlookItem i = (OutlookItem)o;
						if (!string.IsNullOrEmpty(i.SenderEmailAddress) && !list.Has(i.SenderEmailAddress))
							list.Add(new Account(string.IsNullOrEmpty(i.SenderName) ? i.SenderEmailAddress : i.SenderName, i.SenderEmailAddress));
					}
				}
				return list;
			}
		}

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			foreach (string[] d in defaults)
				if (d[0] == ((int)FolderType).ToString())
					return GetFolder(Path.Combine(root, d[1]));
			throw new ArgumentException("Unknown default folder " + FolderType);
		}

		public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
		{
			string path = Path.Combine(root, Unhex(EntryIDFolder));
			if (!Directory.Exists(path)) throw new ArgumentException("The folder does not exist: " + EntryIDFolder);
			return GetFolder(path);
		}

		public object GetItemFromID(string EntryIDItem, object EntryIDStore)
		{
			string file = Path.Combine(root, Unhex(EntryIDItem));
			Folder f = GetFolder(Path.GetDirectoryName(file));
			foreach (OutlookItem i in f.Items.list)
				if (string.Equals(i.file, file, StringComparison.Ordinal)) return i;
			throw new ArgumentException("The item does not exist: " + EntryIDItem);
		}

		/// <summary>Shows the folder picker; the chosen folder, or null on cancel.</summary>
		public MAPIFolder PickFolder()
		{
			return Ui.PickFolder(this);
		}

		/// <summary>The one folder object of a directory of the store.</summary>
		internal Folder GetFolder(string path)
		{
			path = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
			Folder f;
			if (folders.TryGetValue(path, out f)) return f;
			if (!path.StartsWith(root + Path.DirectorySeparatorChar)) throw new ArgumentException("Not in the store: " + path);
			f = new Folder(this, GetFolder(Path.GetDirectoryName(path)), path);
			folders[path] = f;
			return f;
		}

		internal string Relative(string path) { return path.Length <= root.Length ? "" : path.Substring(root.Length + 1); }
		internal static string Hex(string s) { return BitConverter.ToString(Encoding.UTF8.GetBytes(s)).Replace("-", ""); }
		internal static string Unhex(string s)
		{
			byte[] b = new byte[s.Length / 2];
			for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
			return Encoding.UTF8.GetString(b);
		}

		/// <summary>Default item type of a folder by the default folder it lies in.</summary>
		internal OlItemType TypeOf(string path)
		{
			string top = Relative(path).Split(Path.DirectorySeparatorChar)[0];
			switch (top)
			{
				case "Calendar": return OlItemType.olAppointmentItem;
				case "Contacts": return OlItemType.olContactItem;
				case "Tasks": return OlItemType.olTaskItem;
				case "Journal": return OlItemType.olJournalItem;
				case "Notes": return OlItemType.olNoteItem;
				default: return OlItemType.olMailItem;
			}
		}

		internal Folder DefaultFolderFor(OlItemType type)
		{
			switch (type)
			{
				case OlItemType.olAppointmentItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
				case OlItemType.olContactItem:
				case OlItemType.olDistributionListItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderContacts);
				case OlItemType.olTaskItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderTasks);
				case OlItemType.olJournalItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderJournal);
				case OlItemType.olNoteItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderNotes);
				case OlItemType.olPostItem: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderInbox);
				default: return (Folder)GetDefaultFolder(OlDefaultFolders.olFolderDrafts);
			}
		}
	}

	public class Account
	{
		internal Account(string name, string address) { DisplayName = name; SmtpAddress = address; }
		public string DisplayName { get; private set; }
		public string SmtpAddress { get; private set; }
	}

	public class Accounts : IEnumerable
	{
		readonly List<Account> list = new List<Account>();
		internal void Add(Account a) { list.Add(a); }
		internal bool Has(string address) { return list.Exists(a => string.Equals(a.SmtpAddress, address, StringComparison.OrdinalIgnoreCase)); }
		public int Count { get { return list.Count; } }
		public Account this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>A mail folder: a directory of the store; its items are the .eml files in it.</summary>
	public class MAPIFolder
	{
		internal readonly NameSpace ns;
		internal readonly Folder parent;
		internal string path;
		internal string name;
		Items items;
		Folders subFolders;

		internal MAPIFolder(NameSpace ns, Folder parent, string path)
		{
			this.ns = ns; this.parent = parent; this.path = path;
			name = Path.GetFileName(path);
		}

		/// <summary>
		/// Setting the name always throws here, while Outlook renames the folder.
		/// </summary>
		public string Name { get { return name; } set { throw new NotSupportedException("Renaming folders is not supported."); } }
		public string EntryID { get { return NameSpace.Hex(ns.Relative(path)); } }
		public string StoreID { get { return ns.StoreID; } }
		public string FolderPath { get { return parent == null ? "\\\\" + name : parent.FolderPath + "\\" + name; } }
		public OlItemType DefaultItemType { get { return ns.TypeOf(path); } }
		public object Parent { get { return (object)parent ?? ns; } }
		public NameSpace Session { get { return ns; } }
		public Application Application { get { return ns.app; } }
		/// <summary>
		/// Always empty and read-only here, unlike Outlook, which keeps a description for each
		/// folder that can be set.
		/// </summary>
		public string Description { get { return ""; } }

		public Items Items
		{
			get
			{
				if (items == null) items = new Items((Folder)this);
				return items;
			}
		}

		public Folders Folders
		{
			get
			{
				if (subFolders == null) subFolders = new Folders(ns, (Folder)this);
				subFolders.Refresh();
				return subFolders;
			}
		}

		/// <summary>Stand-in only: the directory that holds the folder.</summary>
		public string DirectoryPath { get { return path; } }

		/// <summary>Stand-in only: a message arrives: the .eml file is copied into the folder and raises ItemAdd.</summary>
		public object Deliver(string emlFile)
		{
			Items items = Items; // read the folder before the new file is there
			string name = Path.GetFileNameWithoutExtension(emlFile), target = Path.Combine(path, name + ".eml");
			for (int n = 1; File.Exists(target); n++) target = Path.Combine(path, name + " (" + n + ").eml");
			File.Copy(emlFile, target);
			OutlookItem item = OutlookItem.Load((Folder)this, target);
			items.Added(item);
			return item;
		}

		public void Display() { ns.app.explorers.Add(this, OlFolderDisplayMode.olFolderDisplayNormal).Display(); }
		public override string ToString() { return FolderPath; }
	}

	public class Folder : MAPIFolder
	{
		internal Folder(NameSpace ns, Folder parent, string path) : base(ns, parent, path) { }
	}

	public class Folders : IEnumerable
	{
		readonly NameSpace ns;
		readonly Folder owner;
		internal readonly List<MAPIFolder> list = new List<MAPIFolder>();

		internal Folders(NameSpace ns, Folder owner) { this.ns = ns; this.owner = owner; }

		internal void Refresh()
		{
			if (owner == null) return;
			list.Clear();
			string[] dirs = Directory.GetDirectories(owner.path);
			Array.Sort(dirs, StringComparer.OrdinalIgnoreCase);
			foreach (string d in dirs)
				if (!Path.GetFileName(d).StartsWith(".")) list.Add(ns.GetFolder(d));
		}

		public int Count { get { return list.Count; } }
		public MAPIFolder this[object Index]
		{
			get
			{
				if (Index is int) return list[(int)Index - 1];
				foreach (MAPIFolder f in list) if (f.Name == Convert.ToString(Index)) return f;
				throw new ArgumentException("No folder named " + Index);
			}
		}
		/// <summary>
		/// Type is ignored, so the new folder's item type comes only from the default folder it
		/// lies under (see TypeOf); Outlook instead creates a folder of the type asked for.
		/// </summary>
		public MAPIFolder Add(string Name, object Type)
		{
			if (owner == null) throw new NotSupportedException("Stores cannot be added.");
			string p = Path.Combine(owner.path, Name);
			if (Directory.Exists(p)) throw new ArgumentException("The folder exists already: " + Name);
			Directory.CreateDirectory(p);
			Refresh();
			return ns.GetFolder(p);
		}
		public MAPIFolder Parent { get { return owner; } }
		public IEnumerator GetEnumerator() { return new List<MAPIFolder>(list).GetEnumerator(); }
	}

	/// <summary>The items of a folder, read from its .eml files on first use and kept up to date by Save, Move and Delete.</summary>
	public class Items : IEnumerable
	{
		internal readonly Folder folder;
		internal readonly List<OutlookItem> list = new List<OutlookItem>();
		internal int version;

		public event ItemsEvents_ItemAddEventHandler ItemAdd;

		internal Items(Folder folder)
		{
			this.folder = folder;
			string[] files = Directory.GetFiles(folder.path, "*.eml");
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach (string f in files)
			{
				try { list.Add(OutlookItem.Load(folder, f)); }
				catch (Exception e) { Console.Error.WriteLine("Outlook stand-in: cannot read " + f + ": " + e.Message); }
			}
		}

		public int Count { get { return list.Count; } }
		public object this[object Index]
		{
			get
			{
				if (Index is int) return list[(int)Index - 1];
				foreach (OutlookItem i in list) if (i.Subject == Convert.ToString(Index)) return i;
				throw new ArgumentException("No item " + Index);
			}
		}
		public object Add(object Type)
		{
			OlItemType t = (Type is OlItemType || Type is int) ? (OlItemType)Convert.ToInt32(Type) : folder.DefaultItemType;
			return OutlookItem.Create(folder.ns.app, t, folder);
		}
		public object Parent { get { return folder; } }
		public IEnumerator GetEnumerator() { return new List<OutlookItem>(list).GetEnumerator(); }

		internal void Added(OutlookItem item)
		{
			list.Add(item);
			version++;
			if (ItemAdd != null) ItemAdd(item);
		}
		internal void Removed(OutlookItem item)
		{
			if (!list.Remove(item)) return;
			version++;
		}
	}
}
