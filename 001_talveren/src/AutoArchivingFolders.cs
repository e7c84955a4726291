using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace talveren
{
	/// <summary>
	/// Archives the items of the auto-archive folders of the options (Options.autoArchiveFolders)
	/// by their rules: when an item is added, on a schedule, or when Outlook ends. Created
	/// statically by Connect, so the constructor touches neither Options nor Outlook.
	/// </summary>
	public class AutoArchivingFolders
	{
		private ArrayList watchers = new ArrayList();		// one Watcher per folder hooked to ItemAdd
		private System.Windows.Forms.Timer timer;			// schedule; ticks on the UI thread like Outlook's own events
		private DateTime lastCheck;							// the schedule fires for times after this one
		private bool busy = false;							// no second run while a scheduled run still archives
		private int itemsArchived = 0;						// items of the current run, for the evaluation limit

		public AutoArchivingFolders()
		{
		}

		/// <summary>
		/// Drops the old watchers and watches the folders of Options.autoArchiveFolders anew.
		/// </summary>
		public void StartWatching()
		{
			try
			{
				StopWatching();
				foreach (AutoArchiveFolder folder in Options.autoArchiveFolders)
				{
					if (folder.ArchivingTrigger == (int)ArchivingTriggers.itemAdd)
					{
						MAPIFolder mapiFolder = getFolder(folder);
						if (mapiFolder != null)
							watch(folder, mapiFolder);
					}
					else if (folder.ArchivingTrigger == (int)ArchivingTriggers.schedule && timer == null)
					{
						lastCheck = DateTime.Now;
						timer = new System.Windows.Forms.Timer();
						timer.Interval = 15000;
						timer.Tick += new EventHandler(timer_Tick);
						timer.Start();
					}
				}
			}
			catch (Exception e)
			{
				Log.writeError("[AutoArchivingFolders].StartWatching", e);
			}
		}

		/// <summary>
		/// Stops the schedule and unhooks every watched folder.
		/// </summary>
		public void StopWatching()
		{
			try
			{
				if (timer != null)
				{
					timer.Stop();
					timer.Dispose();
					timer = null;
				}
				foreach (Watcher w in watchers)
					w.Items.ItemAdd -= new ItemsEvents_ItemAddEventHandler(w.ItemAdd);
				watchers.Clear();
			}
			catch (Exception e)
			{
				Log.writeError("[AutoArchivingFolders].StopWatching", e);
			}
		}

		/// <summary>
		/// Archives the folders whose trigger is "Outlook ends".
		/// </summary>
		public void ArchiveOnShutdown()
		{
			try
			{
				StopWatching();
				foreach (AutoArchiveFolder folder in Options.autoArchiveFolders)
					if (folder.ArchivingTrigger == (int)ArchivingTriggers.outLookEnd)
						archiveFolder(folder);
			}
			catch (Exception e)
			{
				Log.writeError("[AutoArchivingFolders].ArchiveOnShutdown", e);
			}
		}

		//--------------------------------

		private static MAPIFolder getFolder(AutoArchiveFolder folder)
		{
			try
			{
				return Connect.ApplicationObject.GetNamespace("MAPI").GetFolderFromID(folder.EntryID, folder.StoreID);
			}
			catch
			{
				// The store of the folder is not in the current profile.
				return null;
			}
		}

		private void watch(AutoArchiveFolder folder, MAPIFolder mapiFolder)
		{
			// The Items object is kept in the watcher; a dropped Items object stops raising ItemAdd.
			Watcher w = new Watcher(this, folder, mapiFolder.Items);
			w.Items.ItemAdd += new ItemsEvents_ItemAddEventHandler(w.ItemAdd);
			watchers.Add(w);
			if (folder.IncludeSubFolders)
				for (int i = 1; i <= mapiFolder.Folders.Count; i++)
					watch(folder, mapiFolder.Folders[i]);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				if (busy)
					return;
				busy = true;
				DateTime now = DateTime.Now;
				foreach (AutoArchiveFolder folder in Options.autoArchiveFolders)
				{
					if (folder.ArchivingTrigger != (int)ArchivingTriggers.schedule)
						continue;
					// Week day 1..7 is Monday..Sunday, 0 (every day) or -1 (none chosen) any day.
					for (DateTime day = lastCheck.Date; day <= now.Date; day = day.AddDays(1))
					{
						DateTime at = day.AddHours(folder.ArchivingTriggerHours).AddMinutes(folder.ArchivingTriggerMinutes);
						if (at > lastCheck && at <= now && (folder.ArchivingTriggerWeekDay <= 0 || (int)at.DayOfWeek == folder.ArchivingTriggerWeekDay % 7))
							archiveFolder(folder);
					}
				}
				lastCheck = now;
			}
			catch (Exception ex)
			{
				Log.writeError("[AutoArchivingFolders].timer_Tick", ex);
			}
			finally
			{
				busy = false;
			}
		}

		/// <summary>
		/// Archives the matching items of the folder, and of its sub-folders where set.
		/// </summary>
		private void archiveFolder(AutoArchiveFolder folder)
		{
			MAPIFolder mapiFolder = getFolder(folder);
			itemsArchived = 0;
			if (mapiFolder != null)
				archiveFolder(folder, mapiFolder);
		}

		private void archiveFolder(AutoArchiveFolder folder, MAPIFolder mapiFolder)
		{
			try
			{
				// The items are listed first, because archiving may move or delete them.
				ArrayList items = new ArrayList();
				for (int i = 1; i <= mapiFolder.Items.Count; i++)
					items.Add(mapiFolder.Items[i]);
				foreach (object item in items)
					if (!archiveItem(folder, item))
						return;
				if (folder.IncludeSubFolders)
					for (int i = 1; i <= mapiFolder.Folders.Count; i++)
						archiveFolder(folder, mapiFolder.Folders[i]);
			}
			catch (Exception e)
			{
				Log.writeError("[AutoArchivingFolders].archiveFolder", e);
			}
		}

		/// <summary>
		/// Archives the item with the template of each matching rule of the folder, in rule order;
		/// a matching rule without "execute all" ends the list. False when the licence stops it.
		/// </summary>
		internal bool archiveItem(AutoArchiveFolder folder, object item)
		{
			try
			{
				// Without a licence nothing is archived; the evaluation stops after 25 items of a run.
				if (Options.licenseType < 0)
					return false;
				if ((Options.licenseType == 0) && (itemsArchived >= 25))
				{
					MessageBox.Show(Options.resourceManager.GetString("msgEvaluation1"), "talveren - Evaluation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
				foreach (ArchivingRule rule in folder.Rules)
				{
					if (rule.ArchivingTemplate == null || !rule.ItemMatches(item))
						continue;
					ArchivingTemplate template = rule.ArchivingTemplate;
					// Keeping the Outlook folder structure appends <@FOLDERPATH@> as frmBulkSelect does.
					if (folder.UseOutlookFolders)
					{
						template = template.Clone();
						if (template.EmailPath.IndexOf("<@FOLDERPATH@>") == -1)
							template.EmailPath = template.EmailPath + "<@FOLDERPATH@>";
						if (template.AttachmentPath.IndexOf("<@FOLDERPATH@>") == -1)
							template.AttachmentPath = template.AttachmentPath + "<@FOLDERPATH@>";
					}
					new Archiving(item, template).startArchiving();
					itemsArchived++;
					if (!rule.ExecuteAll)
						break;
				}
			}
			catch (Exception e)
			{
				Log.writeError("[AutoArchivingFolders].archiveItem", e);
			}
			return true;
		}

		//--------------------------------

		/// <summary>
		/// One watched Outlook folder: holds its Items object and archives each item added to it.
		/// </summary>
		private class Watcher
		{
			private AutoArchivingFolders owner;
			private AutoArchiveFolder folder;
			public Items Items;

			public Watcher(AutoArchivingFolders Owner, AutoArchiveFolder Folder, Items Items)
			{
				this.owner = Owner;
				this.folder = Folder;
				this.Items = Items;
			}

			public void ItemAdd(object Item)
			{
				try
				{
					owner.itemsArchived = 0;
					owner.archiveItem(folder, Item);
				}
				catch (Exception e)
				{
					Log.writeError("[AutoArchivingFolders].ItemAdd", e);
				}
			}
		}
	}
}
