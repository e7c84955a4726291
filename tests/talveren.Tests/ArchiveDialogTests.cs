/*
 * Drives the archiving add-in's dialogs through a simulated Outlook host. A shared fixture saves
 * four templates to a container file, loads them back and adds them to the static Options. It also
 * turns logging on with a fresh log database and opens an explorer on a "Dialogs" mail folder
 * copied from the sample store. Tests select items, enter values in toolbar controls and answer
 * modal forms through Outlook.Answer, reaching private handlers and fields by reflection. They
 * check the files archived under Root and the rows of the log database, restoring any Options they
 * change in finally blocks, as the fixture's Dispose does for its own.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using OutlookHost;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace talveren.Tests
{
	/// <summary>
	/// The templates of the archive dialogs in a container file of their own (written and read by
	/// ArchivingTemplateContainer), a mail folder "Dialogs" with a sub-folder, the log on, and a new
	/// explorer window whose toolbar loads the templates.
	/// </summary>
	public class ArchiveDialogSetup : IDisposable
	{
		/// <summary>
		/// Every template path is built under this folder, so Archived can find results relative to
		/// it.
		/// </summary>
		public readonly string Root = Path.Combine(Outlook.Home, "dialogs");
		public readonly ArrayList Templates;
		public readonly ExplorerClass Window;
		/// <summary>
		/// The loaded container is kept so Dispose can remove exactly this object from Options.
		/// </summary>
		readonly object container;
		/// <summary>
		/// Snapshots of the Options values changed below, restored by Dispose.
		/// </summary>
		readonly bool log = Options.log, createFolder = Options.createArchiveFolder;
		readonly string logFile = Options.appLogFileName;

		public ArchiveDialogSetup()
		{
			// var/Gamma exists beforehand, so the Var template, which adds existing archive
			// sub-folders, proposes "Gamma".
			Directory.CreateDirectory(Path.Combine(Root, "var", "Gamma"));
			string mails = Path.Combine(Outlook.Store, "Dialogs");
			Directory.CreateDirectory(Path.Combine(mails, "Sub"));
			foreach (string f in Directory.GetFiles(Path.GetFullPath("sample-store/Inbox")))
				File.Copy(f, Path.Combine(mails, Path.GetFileName(f)));
			// One mail is also put in Sub, which is why the bulk test expects one more file when
			// sub-folders are included.
			File.Copy(Path.Combine(mails, "Project update.eml"), Path.Combine(mails, "Sub", "Project update.eml"));

			// The container type is reached only by name and reflection.
			Type type = typeof(Options).Assembly.GetType("talveren.ArchivingTemplateContainer");
			string xml = Path.Combine(Root, "templates.xml");
			// One instance saves the templates and a second loads them from the same file, so the
			// templates used are read-back copies.
			object written = Activator.CreateInstance(type, "dialogs", xml);
			((ArrayList)type.GetProperty("ArchivingTemplates").GetValue(written, null)).AddRange(new[] {
				new ArchivingTemplate { Name = "Var", EmailPath = Root + "/var/<@VARIABLE@>", VariableCaption = "Project", ProposedValues = "Alpha;Beta", ProposedValuesAddArchivingFolder = true, FileType = 1 },
				new ArchivingTemplate { Name = "Quick", EmailPath = Root + "/quick/<@QUICKSELECT@>", FileType = 1 },
				new ArchivingTemplate { Name = "Cat", EmailPath = Root + "/cat/<@CATEGORIES@>", FileType = 1 },
				new ArchivingTemplate { Name = "Bulk", EmailPath = Root + "/bulk", FileType = 1 } });
			type.GetMethod("Save").Invoke(written, null);
			container = Activator.CreateInstance(type, "dialogs", xml);
			type.GetMethod("Load").Invoke(container, null);
			Templates = (ArrayList)type.GetProperty("ArchivingTemplates").GetValue(container, null);
			Options.archivingTemplateContainers.Add(container);
			Options.archivingTemplates.AddRange(Templates);

			Options.log = true;
			// createLogDatabase returns the database file name, which Options then logs to.
			Options.appLogFileName = frmOptions.createLogDatabase(Path.Combine(Root, "log"));
			Options.createArchiveFolder = true;
			Window = Outlook.Host.NewWindow();
			Outlook.Host.SwitchFolder("Dialogs");
		}

		public void Dispose()
		{
			Window.Close();
			Options.archivingTemplateContainers.Remove(container);
			// Templates are removed by reference, so only the ones this fixture added leave the
			// list.
			foreach (object t in Templates) Options.archivingTemplates.Remove(t);
			Options.log = log;
			Options.appLogFileName = logFile;
			Options.createArchiveFolder = createFolder;
		}

		/// <summary>
		/// First throws if no template has that name.
		/// </summary>
		public ArchivingTemplate Template(string name) { return Templates.Cast<ArchivingTemplate>().First(t => t.Name == name); }
	}

	public class ArchiveDialogTests : IClassFixture<ArchiveDialogSetup>
	{
		readonly ArchiveDialogSetup s;
		public ArchiveDialogTests(ArchiveDialogSetup setup) { s = setup; }

		static Host Host { get { return Outlook.Host; } }

		/// <summary>
		/// Find searches child controls recursively; indexing [0] throws when no control has the
		/// name.
		/// </summary>
		static T Control<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

		static void Invoke(object o, string method, params object[] args)
		{
			// Only non-public instance methods are looked up, i.e. the forms' private event
			// handlers.
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>Outlook.Answer, and the types of the windows answered.</summary>
		static string[] AnswerAll(System.Action action, System.Action<Form> answer)
		{
			var seen = new System.Collections.Generic.List<string>();
			// Records the type name of each answered form, in order, before the answer runs.
			Outlook.Answer(action, f => { seen.Add(f.GetType().Name); answer(f); });
			return seen.ToArray();
		}

		string[] Archived(string folder, string subject)
		{
			string dir = Path.Combine(s.Root, folder);
			// A missing folder gives an empty array; files are matched by subject prefix because
			// archived names start with the subject.
			return Directory.Exists(dir) ? Directory.GetFiles(dir, subject + "*") : new string[0];
		}

		static string[] List(string control)
		{
			var box = (CommandBarComboBox)Host.Explorer.CommandBars.FindControl(control);
			// The combo box list is 1-based, so Range(1, ListCount) reads indexes 1 through
			// ListCount.
			return Enumerable.Range(1, box.ListCount).Select(box.get_List).ToArray();
		}

		[Fact]
		public void VariableBoxOffersItsValuesThenArchivesWithTheOneEntered()
		{
			Host.Select("Lunch on Friday");
			Assert.True(Host.Enter("ddArchivingTemplates", "Var"));
			Assert.Contains("Gamma", List("txtVariable"));

			Assert.True(Host.Enter("txtVariable", "Gamma"));

			// Entering the value in the variable box archives immediately into var/<value>.
			Assert.Single(Archived("var/Gamma", "Lunch on Friday"));
		}

		[Theory]
		[InlineData("Alpha; Beta,Gamma\r\nDelta", false, "Alpha|Beta|Gamma|Delta")]
		[InlineData("", true, "Gamma")]
		[InlineData("Alpha", true, "Alpha|Gamma")]
		public void ProposedValuesAreSplitAndTheArchiveSubFoldersAdded(string values, bool addFolders, string expected)
		{
			ArchivingTemplate t = s.Template("Var");
			string oldValues = t.ProposedValues;
			try
			{
				t.ProposedValues = values;
				t.ProposedValuesAddArchivingFolder = addFolders;
				Host.Select("Lunch on Friday");
				Host.Enter("ddArchivingTemplates", "Var");
				Assert.Equal(expected, string.Join("|", List("txtVariable")));
			}
			finally { t.ProposedValues = oldValues; t.ProposedValuesAddArchivingFolder = true; }
		}

		[Theory]
		[InlineData(null, "quick/Clients")]
		[InlineData("Acme", "quick/Clients/Acme")]
		public void QuickSelectPicksOrMakesTheTargetFolder(string newFolder, string target)
		{
			// quick holds the single folder Clients, so Nodes[0].Nodes[0] selects it under the
			// root node.
			Directory.CreateDirectory(Path.Combine(s.Root, "quick", "Clients"));
			Host.Select("Project update");

			string[] answered = AnswerAll(() => Host.Enter("ddArchivingTemplates", "Quick"), f =>
			{
				TreeView tree = Control<TreeView>(f, "tvFolder");
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				if (newFolder != null)
				{
					// Ctrl+N opens the new-folder box and Return there creates the folder under
					// the selected node; Return on the tree then confirms the target.
					Invoke(f, "tvFolder_KeyDown", tree, new KeyEventArgs(Keys.Control | Keys.N));
					Control<TextBox>(f, "txtNewFolder").Text = newFolder;
					Invoke(f, "txtNewFolder_KeyDown", null, new KeyEventArgs(Keys.Return));
				}
				Invoke(f, "tvFolder_KeyDown", tree, new KeyEventArgs(Keys.Return));
			});

			Assert.Equal(new[] { "frmQuickSelect" }, answered);
			Assert.Single(Archived(target, "Project update"));
		}

		[Theory]
		[InlineData("", false, 2)]
		[InlineData("", true, 1)]
		[InlineData("Work", false, 0)]
		public void CategoriesAsksForTheCategoryOfEachItemWithoutOneUnlessMadeTheDefault(string existing, bool useAsDefault, int asked)
		{
			// Gives "PrivateTrue" or "PrivateFalse", so the two empty-category cases archive into
			// different folders.
			string category = existing != "" ? existing : "Private" + useAsDefault;
			object[] items = Host.Explorer.CurrentFolder.Items.Cast<OutlookItem>().Where(i => i.Subject == "Lunch on Friday" || i.Subject == "Project update").ToArray();
			foreach (OutlookItem i in items) i.Categories = existing;
			Host.Explorer.Select(items);

			string[] answered = AnswerAll(() => Host.Enter("ddArchivingTemplates", "Cat"), f =>
			{
				Control<TextBox>(f, "txtVariable").Text = category;
				Control<CheckBox>(f, "cbUseAsDefault").Checked = useAsDefault;
				((Button)f.AcceptButton).PerformClick();
			});

			// With no categories, the dialog asks twice; made the default, the first answer is
			// reused and it asks once; with an existing category it never asks.
			Assert.Equal(Enumerable.Repeat("frmVariables", asked), answered);
			Assert.Single(Archived("cat/" + category, "Lunch on Friday"));
			Assert.Single(Archived("cat/" + category, "Project update"));
		}

		[Fact]
		public void BrowseButtonArchivesTheSelectionToTheFolderPicked()
		{
			string target = Directory.CreateDirectory(Path.Combine(s.Root, "browsed")).FullName;
			Host.Select("Project update");

			string[] answered = AnswerAll(() => Host.Click("btnSelectFolder"), f =>
			{
				// The hosting form keeps the FolderBrowserDialog in its private field "owner",
				// whose SelectedPath is set before closing with OK.
				var dialog = (FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				dialog.SelectedPath = target;
				f.DialogResult = DialogResult.OK;
			});

			Assert.Single(answered);
			Assert.Single(Archived("browsed", "Project update"));
		}

		[Theory]
		[InlineData(false, 5)]
		[InlineData(true, 6)]
		public void BulkSelectionArchivesTheWholeFolder(bool subFolders, int files)
		{
			int licence = Options.licenseType;
			string target = Path.Combine(s.Root, "bulk");
			// Earlier runs' files are removed because the exact file count is asserted.
			if (Directory.Exists(target)) Directory.Delete(target, true);
			Directory.CreateDirectory(target);
			try
			{
				Options.licenseType = 2;
				Host.SwitchFolder("Inbox");
				Host.SwitchFolder("Dialogs");

				string[] answered = AnswerAll(() => Host.Click("btnBulkSelection"), f =>
				{
					frmBulkSelect bulk = (frmBulkSelect)f;
					bulk.cbIncludeSubFolders.Checked = subFolders;
					ComboBox templates = Control<ComboBox>(f, "ddArchivingTemplates");
					// Selects the index of the "Bulk" template among the combo box's items.
					templates.SelectedIndex = templates.Items.Cast<ArchivingTemplate>().ToList().FindIndex(t => t.Name == "Bulk");
					Control<Button>(f, "btnOK").PerformClick();
				});

				Assert.Equal(new[] { "frmBulkSelect" }, answered);
				// Five mails are copied into Dialogs; including sub-folders adds the copy in Sub,
				// giving six.
				Assert.Equal(files, Directory.GetFiles(target).Length);
			}
			finally { Options.licenseType = licence; }
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ArchivedMailIsARowOfTheLogDatabaseThatTheLogViewerShows(bool logBody)
		{
			bool oldLogBody = Options.logBody;
			Options.logBody = logBody;
			// The selection is 1-based, so [1] is the selected mail.
			MailItem mail = (MailItem)Host.Select("Project update")[1];
			try
			{
				Host.Enter("ddArchivingTemplates", "Var");
				Host.Enter("txtVariable", "Gamma");
			}
			finally { Options.logBody = oldLogBody; }

			// Points Sql at the log database the fixture created.
			Sql.dataBase = Options.appLogFileName;
			// The newest row belongs to the mail just archived.
			DataRow row = Sql.Query("SELECT * FROM email").Tables[0].Rows.Cast<DataRow>().Last();
			Assert.Equal("Project update", row["subject"]);
			Assert.Contains("alice@example.com", (string)row["from"]);
			Assert.Contains("pat@example.net", (string)row["to"]);
			Assert.Contains("plan.txt", (string)row["attachments"]);
			// category holds the template name, custom1 the variable caption and custom2 the value
			// entered.
			Assert.Equal("Var|Project|Gamma", row["category"] + "|" + row["custom1"] + "|" + row["custom2"]);
			Assert.Equal(Path.Combine(s.Root, "var", "Gamma"), row["archivPath"]);
			Assert.StartsWith("Project update", (string)row["archivFileName"]);
			Assert.Equal(mail.EntryID, row["entryID"]);
			// The body is stored only when logBody is on.
			Assert.Equal(logBody, Convert.ToString(row["body"]).Contains("the project plan is attached"));

			Assert.True(Host.Click("miLogfile"));
			// The most recently opened visible log viewer is the one the menu click showed.
			frmLog viewer = Application.OpenForms.OfType<frmLog>().Last(f => f.Visible);
			try
			{
				ListView list = Control<ListView>(viewer, "lvLog");
				Assert.Equal(Sql.Query("SELECT * FROM email").Tables[0].Rows.Count, list.Items.Count);
				ListViewItem shown = list.Items[list.Items.Count - 1];
				// SubItems[1] is the subject column of the newest entry.
				Assert.Equal("Project update", shown.SubItems[1].Text);
				shown.Selected = true;
				Assert.Equal(logBody, Control<TextBox>(viewer, "txtBody").Text.Contains("the project plan is attached"));
			}
			finally { viewer.Close(); }
		}

		[Fact]
		public void TheLogViewerLeavesADatabaseWithoutTheLogTableClosed()
		{
			string other = Path.Combine(s.Root, "other.mdb");
			File.WriteAllBytes(other, new byte[0]);		// an empty SQLite database
			Assert.True(Host.Click("miLogfile"));
			frmLog viewer = Application.OpenForms.OfType<frmLog>().Last(f => f.Visible);
			try
			{
				// The open-file dialog is answered by typing the path of the empty database.
				Outlook.Answer(() => Invoke(viewer, "miOpenFile_Click", null, null), d => Outlook.Type(d, other));
				Assert.EndsWith(other, viewer.Text);
				Assert.Empty(Control<ListView>(viewer, "lvLog").Items);
				// No handle of this process may still point at the file once the viewer has found
				// no log table.
				Assert.Equal(0, OpenHandles(other));
			}
			finally { viewer.Close(); }
		}

		[DllImport("libc")] static extern int readlink(string path, byte[] buffer, int size);

		/// <summary>How many of this process's open files (Linux: /proc/self/fd) are file.</summary>
		static int OpenHandles(string file)
		{
			// readlink returns the byte count without a terminator, or -1 on failure, which n > 0
			// excludes; each link target is compared with the full path.
			return Directory.GetFiles("/proc/self/fd").Count(fd => { var b = new byte[4096]; int n = readlink(fd, b, b.Length); return n > 0 && System.Text.Encoding.UTF8.GetString(b, 0, n) == file; });
		}

		[Theory]
		[InlineData("SenderPattern=alice", "Project update", true)]
		[InlineData("SenderPattern=bob@example.org", "Project update", false)]
		[InlineData("SenderPattern=bob@example.org", "Coffee machine", true)]
		[InlineData("RecipientPattern=Alice", "Lunch on Friday", true)]
		[InlineData("RecipientPattern=Alice", "Project update", false)]
		[InlineData("SubjectPattern=LUNCH", "Lunch on Friday", true)]
		[InlineData("BodyPattern=project plan", "Project update", true)]
		[InlineData("BodyPattern=project plan", "Lunch on Friday", false)]
		[InlineData("AttachmentPattern=plan.txt", "Project update", true)]
		[InlineData("AttachmentPattern=plan.txt", "Lunch on Friday", false)]
		[InlineData("ItemTypePattern=PostItem;MeetingItem", "Coffee machine", true)]
		[InlineData("ItemTypePattern=PostItem;MeetingItem", "Review meeting", true)]
		[InlineData("ItemTypePattern=ReportItem", "Delivered", true)]
		[InlineData("ItemTypePattern=PostItem;MeetingItem", "Lunch on Friday", false)]
		[InlineData("ReadState=1", "Lunch on Friday", false)]
		[InlineData("ReadState=2", "Lunch on Friday", true)]
		[InlineData("SenderPattern=alice|SubjectPattern=meeting", "Review meeting", true)]
		[InlineData("SenderPattern=alice|SubjectPattern=meeting", "Project update", false)]
		public void RuleMatchesAnItemWhenAllItsPatternsDo(string patterns, string subject, bool matches)
		{
			ArchivingRule rule = new ArchivingRule();
			// Each "Property=value" pair, separated by '|', is set by reflection, with ChangeType
			// turning e.g. "1" into ReadState's type; every pattern set must match.
			foreach (string p in patterns.Split('|'))
			{
				PropertyInfo property = typeof(ArchivingRule).GetProperty(p.Split('=')[0]);
				property.SetValue(rule, Convert.ChangeType(p.Split('=')[1], property.PropertyType), null);
			}
			// First throws unless some item's subject starts with the given text.
			object item = Host.Folder("Dialogs").Items.Cast<OutlookItem>().First(i => i.Subject.StartsWith(subject));

			Assert.Equal(matches, rule.ItemMatches(item));
		}
	}
}
