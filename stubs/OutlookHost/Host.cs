// Stand-in for Outlook.exe: opens a mail store folder, loads the add-in talveren.Connect and shows the explorer window.
using System;
using System.IO;
using Extensibility;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
	/// <summary>One running "Outlook" with the add-in loaded; tests drive it through these members without a message loop.</summary>
	public class Host
	{
		public Application Application { get; private set; }
		public talveren.Connect AddIn { get; private set; }
		bool stopped;

		/// <summary>"OutlookHost.exe &lt;storeFolder&gt;": runs until the last explorer window is closed.</summary>
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: OutlookHost.exe <storeFolder>");
				return 2;
			}
			System.Windows.Forms.Application.EnableVisualStyles();
			Host host = Start(args[0]);
			((ExplorersClass)host.Application.Explorers).LastClosed += (s, e) =>
			{
				host.Stop();
				System.Windows.Forms.Application.ExitThread();
			};
			host.Explorer.Display();
			System.Windows.Forms.Application.Run();
			return 0;
		}

		/// <summary>Opens the store with one explorer on the Inbox (not shown) and loads the add-in as Outlook does at start.</summary>
		public static Host Start(string storeFolder)
		{
			Host h = new Host();
			h.Application = new Application(storeFolder);
			h.Application.Explorers.Add(h.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox), OlFolderDisplayMode.olFolderDisplayNormal);
			h.AddIn = new talveren.Connect();
			Array custom = new object[0];
			h.AddIn.OnConnection(h.Application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			h.AddIn.OnStartupComplete(ref custom);
			return h;
		}

		/// <summary>Outlook's end: OnBeginShutdown, then OnDisconnection (once).</summary>
		public void Stop()
		{
			if (stopped) return;
			stopped = true;
			Array custom = new object[0];
			AddIn.OnBeginShutdown(ref custom);
			AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		}

		/// <summary>The active explorer.</summary>
		public ExplorerClass Explorer { get { return (ExplorerClass)Application.ActiveExplorer(); } }

		/// <summary>Opens another explorer (raising Explorers.NewExplorer), as the window's "New window" does; it becomes the active one.</summary>
		public ExplorerClass NewWindow()
		{
			ExplorerClass e = (ExplorerClass)Application.Explorers.Add(Explorer.CurrentFolder, OlFolderDisplayMode.olFolderDisplayNormal);
			e.Activate();
			return e;
		}

		/// <summary>The folder at a path of the store, e.g. "Inbox" or "Inbox/Projects".</summary>
		public MAPIFolder Folder(string path)
		{
			MAPIFolder f = Application.Session.Folders[1];
			foreach (string name in path.Split('/', '\\'))
				if (name.Length > 0) f = f.Folders[name];
			return f;
		}

		/// <summary>Switches the active explorer to the folder (raising FolderSwitch).</summary>
		public MAPIFolder SwitchFolder(string path)
		{
			MAPIFolder f = Folder(path);
			Explorer.CurrentFolder = f;
			return f;
		}

		/// <summary>Selects the items of the active explorer's folder whose subject contains one of the texts (all items when none given).</summary>
		public Selection Select(params string[] subjects)
		{
			System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();
			foreach (object o in Explorer.CurrentFolder.Items)
			{
				string s = ((OutlookItem)o).Subject;
				if (subjects.Length == 0 || Array.Exists(subjects, t => s.Contains(t))) items.Add(o);
			}
			Explorer.Select(items.ToArray());
			return Explorer.Selection;
		}

		/// <summary>Clicks the active explorer's toolbar or menu control with this Tag or Caption; false if there is none.</summary>
		public bool Click(string tagOrCaption) { return Explorer.Click(tagOrCaption); }

		/// <summary>Enters text in the active explorer's combo or edit box with this Tag or Caption and presses Enter.</summary>
		public bool Enter(string tagOrCaption, string text) { return Explorer.Enter(tagOrCaption, text); }

		/// <summary>Delivers an .eml file into a folder of the store, raising that folder's ItemAdd.</summary>
		public object Deliver(string emlFile, string folderPath) { return Folder(folderPath).Deliver(emlFile); }
	}
}
