using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace talveren.Tests
{
	/// <summary>
	/// Options as frmOptions stores them: a template container file with the template "autocd" (text files into
	/// Dir), optionally a rule "lunch" (subject "Lunch") and a watched folder; Options.Load reads them.
	/// Dispose removes them and loads again.
	/// </summary>
	sealed class StoredOptions : IDisposable
	{
		public readonly string Dir = Path.Combine(Outlook.Home, "autocd-" + Guid.NewGuid().ToString("N").Substring(0, 6));
		readonly string folderPath, xml;
		static RegistryKey Key { get { return Registry.CurrentUser.CreateSubKey(@"SOFTWARE\talveren"); } }

		public StoredOptions(ArchivingTriggers? trigger = null, string folderPath = null, int hours = 0, int minutes = 0, int weekDay = -1, bool subFolders = false)
		{
			this.folderPath = folderPath;
			Directory.CreateDirectory(Dir);
			xml = Dir + ".xml";
			File.WriteAllText(xml, "<talveren><ArchivingTemplates><ArchivingTemplate><Name>autocd</Name><Path>" + Dir +
				"</Path><Filename>&lt;@SUBJECT@&gt;</Filename><ArchiveFiletype>1</ArchiveFiletype></ArchivingTemplate></ArchivingTemplates></talveren>");
			WaitForScan();
			Key.CreateSubKey("Templates Container").SetValue("autocd", xml);
			if (trigger != null)
			{
				RegistryKey rule = Key.CreateSubKey(@"Rules\lunch");
				rule.SetValue("Subject Pattern", "Lunch");
				rule.SetValue("Archiving Template", "autocd");
				var folder = Outlook.Host.Folder(folderPath);
				RegistryKey f = Key.CreateSubKey(@"AutoArchive Folders\autocd");
				f.SetValue("EntryID", folder.EntryID);
				f.SetValue("StoreID", folder.StoreID);
				f.SetValue("ArchivingTrigger", ((int)trigger).ToString());
				f.SetValue("ArchivingTriggerWeekDay", weekDay.ToString());
				f.SetValue("ArchivingTriggerHours", hours.ToString());
				f.SetValue("ArchivingTriggerMinutes", minutes.ToString());
				f.SetValue("IncludeSubFolders", subFolders.ToString());
				f.CreateSubKey(@"Rules\lunch");
			}
			Load();
		}

		public string[] Files(string dir = null)
		{
			return Directory.GetFiles(dir ?? Dir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}

		/// <summary>Options.Load, as after frmOptions' OK; the registry says errors are not silent, tests keep them silent.</summary>
		public static void Load()
		{
			Options.Load();
			Options.errSilentMode = true;
		}

		/// <summary>Load's sender scan saves all options when it ends: registry writes wait for it.</summary>
		public static void WaitForScan()
		{
			Thread scan = (Thread)typeof(Options).GetField("scanSenderAddressesThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			if (scan != null) scan.Join();
		}

		public void Dispose()
		{
			WaitForScan();
			RegistryKey containers = Key.CreateSubKey("Templates Container");     // Save numbers the containers anew
			foreach (string n in containers.GetValueNames()) if ((string)containers.GetValue(n) == xml) containers.DeleteValue(n);
			Key.DeleteSubKeyTree(@"Rules\lunch", false);
			Key.DeleteSubKeyTree(@"AutoArchive Folders\autocd", false);
			Load();
			if (folderPath != null && folderPath != "Inbox") Directory.Delete(Outlook.Host.Folder(folderPath).DirectoryPath, true);
		}
	}

	public class AutoArchiveTests
	{
		/// <summary>A folder of its own at the top of the store, with the given mails in it.</summary>
		static string Folder(params string[] subjects)
		{
			string name = "Auto " + Guid.NewGuid().ToString("N").Substring(0, 6);
			var folder = Outlook.Host.Folder("").Folders.Add(name, null);
			foreach (string s in subjects) File.Copy(Mail(s), Path.Combine(folder.DirectoryPath, s + ".eml"));
			return name;
		}

		static string Mail(string subject)
		{
			string file = Path.Combine(Outlook.Home, subject + ".eml");
			File.WriteAllText(file, "From: Bob Stone <bob@example.org>\r\nTo: Pat User <pat@example.net>\r\nSubject: " + subject +
				"\r\nDate: Mon, 7 Dec 2026 09:00:00 +0000\r\nContent-Type: text/plain\r\n\r\nSee you.\r\n");
			return file;
		}

		[Fact]
		public void ItemAddedToAWatchedFolderIsArchivedWhenItsRuleMatches()
		{
			string folder = Folder();
			using (var o = new StoredOptions(ArchivingTriggers.itemAdd, folder))
			{
				Assert.Single(Options.autoArchiveFolders);
				Outlook.Host.Deliver(Mail("Lunch next week"), folder);
				Outlook.Host.Deliver(Mail("Budget figures"), folder);
				Assert.Equal(new[] { "Lunch next week.txt" }, o.Files());
			}
		}

		[Theory]
		[InlineData(0, null, true)]     // every day
		[InlineData(null, 0, true)]     // today's week day (1..7 Monday..Sunday)
		[InlineData(null, 1, false)]    // tomorrow's
		public void ScheduledFolderIsArchivedAtItsDayAndTime(int? weekDay, int? daysAhead, bool archived)
		{
			DateTime at = DateTime.Now.AddMinutes(-1);
			weekDay = weekDay ?? ((int)at.AddDays(daysAhead.Value).DayOfWeek + 6) % 7 + 1;
			string folder = Folder("Lunch on Monday", "Budget figures");
			using (var o = new StoredOptions(ArchivingTriggers.schedule, folder, at.Hour, at.Minute, weekDay.Value))
			{
				// the schedule's timer ticks every 15 s: one tick, as if the time had come since the last one
				AutoArchivingFolders a = Connect.AutoArchivingFolders;
				typeof(AutoArchivingFolders).GetField("lastCheck", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(a, at.AddMinutes(-1));
				typeof(AutoArchivingFolders).GetMethod("timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, new object[] { null, EventArgs.Empty });
				Assert.Equal(archived ? new[] { "Lunch on Monday.txt" } : new string[0], o.Files());
			}
		}

		[Fact]
		public void FolderWithTriggerOutlookEndsIsArchivedWithItsSubFoldersAtShutdown()
		{
			string folder = Folder("Lunch on Monday", "Budget figures");
			File.Copy(Mail("Lunch on Tuesday"), Path.Combine(Outlook.Host.Folder(folder).Folders.Add("Sub", null).DirectoryPath, "Lunch on Tuesday.eml"));
			using (var o = new StoredOptions(ArchivingTriggers.outLookEnd, folder, subFolders: true))
			{
				Array custom = new object[0];
				Outlook.Host.AddIn.OnBeginShutdown(ref custom);
				Assert.Equal(new[] { "Lunch on Monday.txt", "Lunch on Tuesday.txt" }, o.Files());
			}
		}
	}
}
