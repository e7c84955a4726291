/*
 * Drives the add-in's options dialog, its sub-dialogs and the archive explorer window through the
 * running Outlook host, then checks what reaches the registry, the XML files and the toolbar.
 * Private event handlers and designer fields are reached by reflection through Call and Get, and
 * each modal window is answered inside Outlook.Answer while the call that opened it blocks.
 * Options runs one open-edit-close round of the dialog, and the finally blocks run a second round
 * that undoes the first. All tests share the add-in's static state, so each test restores what it
 * changed for the tests that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace talveren.Tests
{
	/// <summary>The options dialog and its sub-dialogs, opened from the toolbar, and the archiving explorer window.</summary>
	public class OptionsTests
	{
		/// <summary>
		/// Reading Outlook.Home runs Outlook's static constructor first, which wipes and recreates
		/// the home folder, so this subfolder is made afterwards and starts empty.
		/// </summary>
		static readonly string Dir = Directory.CreateDirectory(Path.Combine(Outlook.Home, "options")).FullName;

		/// <summary>
		/// Looks the method up by name, public or not. With no extra arguments and a method that
		/// takes parameters, it passes two nulls for an event handler's (sender, e), so Call(f,
		/// "btnOK_Click") runs btnOK_Click(null, null). A misspelt name leaves m null and throws
		/// NullReferenceException.
		/// </summary>
		static object Call(object form, string handler, params object[] args)
		{
			MethodInfo m = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m.Invoke(form, args.Length > 0 || m.GetParameters().Length == 0 ? args : new object[] { null, null });
		}

		static T Get<T>(object form, string field)
		{
			// Reads an instance field by name, public or not, and casts it to T. The fields are
			// mostly the forms' designer controls, but any object works, as with a container's
			// archivingTemplates list.
			return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>Opens the options from the toolbar button (full version) and lets edit work in the dialog.</summary>
		static void Options(Action<frmOptions> edit)
		{
			// The licence type is swapped only for the click and put back in finally, even when an
			// assertion inside edit fails; silent error mode is set again afterwards as well.
			int license = talveren.Options.licenseType;
			talveren.Options.licenseType = 2;
			// The edit callback runs while the dialog is modal. The first modal window's caption
			// must be "Options", so a message box that opens ahead of the dialog fails the test.
			try { Assert.Equal("Options", Outlook.Answer(() => Outlook.Host.Click("btnTalveRen"), f => edit((frmOptions)f))); }
			finally { talveren.Options.licenseType = license; talveren.Options.errSilentMode = true; }
			// Options.Load's sender scan saves the options again: wait for it before reading the registry.
			StoredOptions.WaitForScan();
		}

		/// <summary>A new template in frmCategoryOptions archiving into folder.</summary>
		static Action<Form> Template(string name, string folder)
		{
			// Fills frmCategoryOptions with a name and a predefined mail folder, then confirms it.
			// It is meant as the answer callback for a button that opens that dialog.
			return f =>
			{
				Get<TextBox>(f, "txtCategory").Text = name;
				Get<RadioButton>(f, "rbEmailFolderPredefined").Checked = true;
				Get<TextBox>(f, "txtEmailPath").Text = folder;
				Call(f, "btnOK_Click");
			};
		}

		static RegistryKey Key(string sub = "")
		{
			// Opened read-only. A missing subkey gives null, so asserting on it fails with
			// NullReferenceException rather than an assertion message.
			return Registry.CurrentUser.OpenSubKey(@"SOFTWARE\talveren" + sub);
		}

		static string Combo()
		{
			var box = (Microsoft.Office.Core.CommandBarComboBox)Outlook.Host.Explorer.CommandBars.FindControl("ddArchivingTemplates");
			// Office command bar lists are 1-based, hence Range(1, ListCount); an empty list joins
			// to "".
			return string.Join("|", Enumerable.Range(1, box.ListCount).Select(i => box.get_List(i)));
		}

		[Fact]
		public void OkSavesRegistryAndContainerFileAndTheToolbarReloads()
		{
			string xml = Path.Combine(Dir, "containers.xml");
			int indexFileType = talveren.Options.indexFileType, source = talveren.Options.actionsDefaultSource;
			// The template list evolves as follows: [Projects], then a copy, then index 0 moved
			// down, then index 0 renamed to Invoices, then Removed added at index 2 and taken out
			// again. The file and toolbar assertions below expect Invoices|Projects.
			Options(f =>
			{
				Outlook.Answer(() => Call(f, "btnNewArchivingTemplatesContainer_Click"), d => Outlook.Type(d, xml));
				Outlook.Answer(() => Call(f, "btnNewArchivingTemplate_Click"), Template("Projects", Dir));
				var templates = Get<ListBox>(f, "lstArchivingTemplates");
				templates.SelectedIndex = 0;
				Outlook.Answer(() => Call(f, "btnCopyArchivingTemplate_Click"), c => Call(c, "btnOK_Click"));
				templates.SelectedIndex = 0;
				Call(f, "btnMoveDownArchivingTemplate_Click");
				templates.SelectedIndex = 0;
				Outlook.Answer(() => Call(f, "btnEditArchivingTemplate_Click"), c => { Get<TextBox>(c, "txtCategory").Text = "Invoices"; Call(c, "btnOK_Click"); });
				Outlook.Answer(() => Call(f, "btnNewArchivingTemplate_Click"), Template("Removed", Dir));
				templates.SelectedIndex = 2;
				Call(f, "btnRemoveArchivingTemplate_Click");
				Get<ComboBox>(f, "ddDefaultArchivingTemplate").SelectedIndex = 1;
				// Setting SelectedIndex in code does not raise WinForms' SelectionChangeCommitted,
				// so its handler is called by hand.
				Call(f, "ddDefaultArchivingTemplate_SelectionChangeCommitted");
				Get<CheckBox>(f, "cbSetEmailDate").Checked = false;
				Get<ComboBox>(f, "ddLanguage").SelectedIndex = 2;
				Call(f, "btnOk_Click");
			});
			try
			{
				// The new container's path is stored under the value name "1".
				Assert.Equal(xml, Key(@"\Templates Container").GetValue("1"));
				Assert.Equal("False", Key().GetValue("Set Emaildate"));
				Assert.Equal("Projects", Key().GetValue("Default Archivingtemplate"));
				Assert.Equal("fr", Key().GetValue("Language Code"));
				// the language's combos are filled anew, their choices stay
				Assert.Equal(new[] { indexFileType, source }, new[] { talveren.Options.indexFileType, talveren.Options.actionsDefaultSource });
				Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
				var doc = new XmlDocument();
				doc.Load(xml);
				Assert.Equal("Invoices|Projects", string.Join("|", doc.SelectNodes("//ArchivingTemplate/Name").Cast<XmlNode>().Select(n => n.InnerText)));
				Assert.Equal("Invoices|Projects", Combo());
			}
			finally
			{
				// Removes the container and puts the date option and the language back through a
				// second OK, so the registry value and the toolbar combo are empty again.
				Options(f =>
				{
					Call(f, "btnRemoveArchivingTemplatesContainer_Click");
					Get<CheckBox>(f, "cbSetEmailDate").Checked = true;
					Get<ComboBox>(f, "ddLanguage").SelectedIndex = 0;
					Call(f, "btnOk_Click");
				});
			}
			Assert.Equal(0, Key(@"\Templates Container").ValueCount);
			Assert.Equal("", Combo());
		}

		[Fact]
		public void CancelKeepsTheOldValues()
		{
			string body = talveren.Options.appointmentCreation.bodyText, phone = talveren.Options.contactCreation.PhoneTags;
			// Changes are made in the main dialog and confirmed with OK in two sub-dialogs, and
			// then the main dialog is cancelled. All of them, the sub-dialog OKs included, must be
			// dropped.
			Options(f =>
			{
				Get<CheckBox>(f, "cbSetEmailDate").Checked = false;
				Get<ComboBox>(f, "ddLanguage").SelectedIndex = 1;
				Outlook.Answer(() => Call(f, "btnOpenAppointmentOptions_Click"), p => { Get<TextBox>(p, "txtBody").Text = "changed"; Call(p, "btnOK_Click"); });
				Outlook.Answer(() => Call(f, "btnOpenContactOptions_Click"), p => { Get<TextBox>(p, "txtKeywordsPhone").Text = "Ruf"; Call(p, "btnOK_Click"); });
				Get<Button>(f, "btnCancel").PerformClick();
			});
			Assert.True(talveren.Options.setEmailDate);
			Assert.Equal("en", talveren.Options.languageCode);
			Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
			Assert.Equal(body, talveren.Options.appointmentCreation.bodyText);
			Assert.Equal(phone, talveren.Options.contactCreation.PhoneTags);
		}

		[Fact]
		public void SubDialogsWriteTheirSettingsOnOkOnly()
		{
			Options(f =>
			{
				// Task is confirmed with OK, Journal is cancelled, and Contact has its web
				// keywords cleared, then refilled by Reset, before a new fax keyword is confirmed.
				Outlook.Answer(() => Call(f, "btnOpenTaskOptions_Click"), p => { Get<CheckBox>(p, "cbShowItem").Checked = true; Get<TextBox>(p, "txtBody").Text = "task body"; Call(p, "btnOK_Click"); });
				Outlook.Answer(() => Call(f, "btnOpenJournalOptions_Click"), p => { Get<TextBox>(p, "txtBody").Text = "not kept"; Call(p, "btnCancel_Click"); });
				Outlook.Answer(() => Call(f, "btnOpenContactOptions_Click"), p =>
				{
					Get<TextBox>(p, "txtKeywordsWeb").Text = "";
					Call(p, "btnReset_Click");
					Assert.NotEqual("", Get<TextBox>(p, "txtKeywordsWeb").Text);
					Get<TextBox>(p, "txtKeywordsFax").Text = "Telefax";
					Call(p, "btnOK_Click");
				});
				Call(f, "btnOk_Click");
			});
			try
			{
				Assert.Equal("task body", Key(@"\Task").GetValue("Body"));
				Assert.Equal("True", Key(@"\Task").GetValue("Show Item"));
				// The cancelled Journal dialog leaves its body as it was, an empty string.
				Assert.Equal("", Key(@"\Journal").GetValue("Body"));
				Assert.Equal("Telefax", Key(@"\Contact").GetValue("Fax Tags"));
			}
			finally
			{
				Options(f =>
				{
					// Empties the task settings and resets the contact keywords, so the changed
					// values do not carry over into later tests.
					Outlook.Answer(() => Call(f, "btnOpenTaskOptions_Click"), p => { Get<CheckBox>(p, "cbShowItem").Checked = false; Get<TextBox>(p, "txtBody").Text = ""; Call(p, "btnOK_Click"); });
					Outlook.Answer(() => Call(f, "btnOpenContactOptions_Click"), p => { Call(p, "btnReset_Click"); Call(p, "btnOK_Click"); });
					Call(f, "btnOk_Click");
				});
			}
		}
			[Fact]
		public void RulesAndAutoArchiveFoldersAreSaved()
		{
			// The folder picker is replaced by a callback, so every new auto-archive folder is the
			// Inbox until it is switched to Drafts further down.
			Microsoft.Office.Interop.Outlook.Ui.PickFolderAnswer = () => Outlook.Host.Folder("Inbox");
			try
			{
				Options(f =>
				{
					Outlook.Answer(() => Call(f, "btnNewArchivingTemplatesContainer_Click"), d => Outlook.Type(d, Path.Combine(Dir, "rules.xml")));
					Outlook.Answer(() => Call(f, "btnNewArchivingTemplate_Click"), Template("Mail", Dir));
					// A rule archives filtered items whose sender matches "Bob" with the first
					// template, the only one, "Mail".
					Outlook.Answer(() => Call(f, "btnNewRule_Click"), r =>
					{
						Get<TextBox>(r, "txtRuleName").Text = "From Bob";
						Get<ComboBox>(r, "ddArchivingTemplates").SelectedIndex = 0;
						Get<RadioButton>(r, "rbArchiveFiltered").Checked = true;
						Get<TextBox>(r, "txtSenderPattern").Text = "Bob";
						Call(r, "btnOK_Click");
					});
					Call(f, "btnNewAutoArchiveFolder_Click");
					var rules = Get<CheckedListBox>(f, "clstArchivingRules");
					// the row is selected first: checking its box changes no selection
					rules.SelectedIndex = 0;
					rules.SetItemChecked(0, true);
					Get<RadioButton>(f, "rbArchivingTrigger_Schedule").Checked = true;
					Get<NumericUpDown>(f, "nddArchivingTriggerHours").Value = 17;
					// a second folder with the rule; going back to the first keeps the first's rule
					Microsoft.Office.Interop.Outlook.Ui.PickFolderAnswer = () => Outlook.Host.Folder("Drafts");
					Call(f, "btnNewAutoArchiveFolder_Click");
					rules.SelectedIndex = 0;
					rules.SetItemChecked(0, true);
					// Selecting the first folder again before OK checks that switching rows does
					// not carry the second folder's rule state over, or lose it.
					Get<ListBox>(f, "lstAutoArchiveFolders").SelectedIndex = 0;
					Call(f, "btnOk_Click");
				});
				Assert.Equal("Bob", Key(@"\Rules\From Bob").GetValue("Sender Pattern"));
				Assert.Equal("Mail", Key(@"\Rules\From Bob").GetValue("Archiving Template"));
				Assert.Equal("2", Key(@"\AutoArchive Folders\Inbox").GetValue("ArchivingTrigger"));
				Assert.Equal("17", Key(@"\AutoArchive Folders\Inbox").GetValue("ArchivingTriggerHours"));
				// Mono's registry keeps key names in lower case
				Assert.Equal(new[] { "From Bob" }, Key(@"\AutoArchive Folders\Inbox\Rules").GetSubKeyNames(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal(new[] { "From Bob" }, Key(@"\AutoArchive Folders\Drafts\Rules").GetSubKeyNames(), StringComparer.OrdinalIgnoreCase);
			}
			finally
			{
				Microsoft.Office.Interop.Outlook.Ui.PickFolderAnswer = null;
				Options(f =>
				{
					// Clearing the lists and pressing OK deletes their registry subkeys, which the
					// last assertion checks for rules.
					foreach (string list in new[] { "lstAutoArchiveFolders", "lstRules", "lstArchivingTemplatesContainers" })
						Get<ListBox>(f, list).Items.Clear();
					Call(f, "btnOk_Click");
				});
			}
			Assert.Empty(Key(@"\Rules").GetSubKeyNames());
		}
			[Fact]
		public void ExportAndImportOfOptionsAndTemplates()
		{
			// There are three export files: the whole options, only the selected templates, and
			// all templates.
			string options = Path.Combine(Dir, "export-options.xml"), selected = Path.Combine(Dir, "export-selected.xml"), all = Path.Combine(Dir, "export-all.xml");
			int imported = 0, added = 0;
			bool identity = true;
			Options(f =>
			{
				var containers = Get<ListBox>(f, "lstArchivingTemplatesContainers");
				Outlook.Answer(() => Call(f, "btnNewArchivingTemplatesContainer_Click"), d => Outlook.Type(d, Path.Combine(Dir, "backup.xml")));
				Outlook.Answer(() => Call(f, "btnNewArchivingTemplate_Click"), Template("Backup", Dir));
				Get<CheckBox>(f, "cbCheckIdentity").Checked = true;
				Outlook.Answer(() => Call(f, "llExportOptions_LinkClicked"), d => Outlook.Type(d, options));
				Outlook.Answer(() => Call(f, "llExportSelectedArchivingTemplates_LinkClicked"), d => Outlook.Type(d, selected));
				Outlook.Answer(() => Call(f, "llExportAllArchivingTemplates_LinkClicked"), d => Outlook.Type(d, all));
				// Identity checking is switched off and the containers are dropped after the
				// export, so the import has to bring both back.
				Get<CheckBox>(f, "cbCheckIdentity").Checked = false;
				containers.Items.Clear();
				Outlook.Answer(() => Call(f, "llImportOptions_LinkClicked"), d => Outlook.Type(d, options));
				identity = Get<CheckBox>(f, "cbCheckIdentity").Checked;
				imported = Get<System.Collections.ArrayList>(containers.Items[0], "archivingTemplates").Count;
				// The selected-templates export is added again as a container; its one template
				// fills the template list.
				Outlook.Answer(() => Call(f, "btnAddArchivingTemplatesContainer_Click"), d => Outlook.Type(d, selected));
				added = Get<ListBox>(f, "lstArchivingTemplates").Items.Count;
				// The dialog is cancelled, so the imported identity setting never reaches Options,
				// as the last assertion expects.
				Get<Button>(f, "btnCancel").PerformClick();
			});
			Assert.True(identity);
			Assert.Equal(1, imported);
			Assert.Equal(1, added);
			// The full export writes an empty LogFileName element that the selected export lacks.
			// It is stripped for either line ending before the two files are compared.
			Assert.Equal(File.ReadAllText(selected), File.ReadAllText(all).Replace("      <LogFileName />\r\n", "").Replace("      <LogFileName />\n", ""));
			Assert.False(talveren.Options.checkIdentity);
		}

		[Fact]
		public void ChoosingALogFileCreatesTheDatabase()
		{
			string log = null;
			Options(f =>
			{
				Get<CheckBox>(f, "cbLog").Checked = true;
				// The name is typed without an extension. The dialog appends .mdb and writes a
				// byte-for-byte copy of talveren.mdx from the base directory, even though the
				// dialog is then cancelled.
				Outlook.Answer(() => Call(f, "llCreateLogFile_LinkClicked"), d => Outlook.Type(d, Path.Combine(Dir, "archive-log")));
				log = Get<TextBox>(f, "txtLogFileName").Text;
				Get<Button>(f, "btnCancel").PerformClick();
			});
			Assert.Equal(Path.Combine(Dir, "archive-log.mdb"), log);
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "talveren.mdx")), File.ReadAllBytes(log));
		}

		[Theory]
		[InlineData("", true, "/tmp", "", false)]
		[InlineData("T", false, "/tmp", "", false)]
		[InlineData("T", true, "/tmp/<@VARIABLE@>", "", false)]
		[InlineData("T", true, "/tmp/<@VARIABLE@>", "Project", true)]
		[InlineData("T", true, "<@SUBJECT@>/<@DATE[yyyy]@>", "", true)]
		[InlineData("T", true, "/dev/null/<@SUBJECT@>", "", false)]
		public void CategoryOptionsCheckBeforeOk(string name, bool email, string path, string caption, bool ok)
		{
			var template = new ArchivingTemplate();
			var c = new frmCategoryOptions(template);
			Get<TextBox>(c, "txtCategory").Text = name;
			Get<CheckBox>(c, "cbArchiveEmail").Checked = email;
			Get<RadioButton>(c, "rbEmailFolderPredefined").Checked = true;
			// with the attachments in the mail's folder (a placeholder) no path is checked
			Get<RadioButton>(c, "rbAttachmentFolderPredefined").Checked = true;
			Get<TextBox>(c, "txtAttachmentPath").Text = "";
			// Paths starting with a placeholder are rooted in the test folder;
			// "<@SUBJECT@>/<@DATE[yyyy]@>" becomes Dir/<@SUBJECT@>/<@DATE[yyyy]@>.
			Get<TextBox>(c, "txtEmailPath").Text = path.StartsWith("<") ? Path.Combine(Dir, path) : path;
			Get<TextBox>(c, "txtVariableCaption").Text = caption;
			// Any warning box is closed with OK and its caption returned; null means the dialog
			// accepted its input.
			string warning = Outlook.Answer(() => Call(c, "btnOK_Click"), m => Outlook.Press(m, "OK"));
			Assert.Equal(ok, warning == null);
			// The template's name is written only when OK succeeds, so rejected rows leave it
			// empty.
			Assert.Equal(ok ? name : "", template.Name);
			c.Dispose();
		}
			[Fact]
		public void ExplorerWindowBrowsesArchivesAndManagesFiles()
		{
			string folder = Directory.CreateDirectory(Path.Combine(Dir, "explorer")).FullName, sub = Directory.CreateDirectory(Path.Combine(folder, "sub")).FullName;
			File.WriteAllText(Path.Combine(folder, "note.txt"), "note");
			// The template is added straight to the shared options list; finally removes it again.
			var template = new ArchivingTemplate(folder) { Name = "Explorer" };
			talveren.Options.archivingTemplates.Add(template);
			Outlook.Host.Click("btnOpenExplorer");
			// The explorer is not modal, so it is taken from the open forms: the newest
			// frmExplorer.
			frmExplorer x = Application.OpenForms.OfType<frmExplorer>().Last();
			var files = Get<ListView>(x, "lvFiles");
			// the window's folder watcher reloads the list while the test reads it: switch it off,
			// again after each loadFiles, which builds a new one
			Get<FileSystemWatcher>(x, "watcher").EnableRaisingEvents = false;
			Func<string, ListViewItem> select = name =>
			{
				// Reloads from disk first so renamed, pasted or deleted entries show. First throws
				// if the name is not listed.
				Call(x, "loadFiles");
				Get<FileSystemWatcher>(x, "watcher").EnableRaisingEvents = false;
				ListViewItem item = files.Items.Cast<ListViewItem>().First(i => i.Text == name);
				item.Selected = true;
				return item;
			};
			try
			{
				Assert.Equal(folder, Get<ComboBox>(x, "ddArchivingPath").Text);
				Assert.Contains(Get<TreeView>(x, "tvFolder").Nodes.Cast<TreeNode>(), n => (string)n.Tag == "/");
				// Folders are listed before files.
				Assert.Equal(new[] { "sub", "note.txt" }, files.Items.Cast<ListViewItem>().Select(i => i.Text));

				Outlook.Host.Select("Lunch on Friday");
				Call(x, "btnStartArchiving_Click");
				// Archiving the selected host item writes a .msg named from its subject and sender
				// into the template's folder.
				Assert.Single(Directory.GetFiles(folder, "Lunch on Friday (*Bob Stone*).msg"));

				// The rename goes through the label-edit handler with the item's index and its new
				// label.
				Call(x, "lvFiles_AfterLabelEdit", null, new LabelEditEventArgs(select("note.txt").Index, "renamed.txt"));
				Assert.True(File.Exists(Path.Combine(folder, "renamed.txt")));

				select("renamed.txt");
				Call(x, "lvFiles_KeyUp", null, new KeyEventArgs(Keys.C | Keys.Control));
				// Changing the path combo's text makes sub the paste target for Ctrl+V.
				Get<ComboBox>(x, "ddArchivingPath").Text = sub;
				Call(x, "lvFiles_KeyUp", null, new KeyEventArgs(Keys.V | Keys.Control));
				Assert.Equal("note", File.ReadAllText(Path.Combine(sub, "renamed.txt")));

				select("renamed.txt");
				// Delete asks for confirmation, which is answered Yes.
				Outlook.Answer(() => Call(x, "lvFiles_KeyUp", null, new KeyEventArgs(Keys.Delete)), m => Outlook.Press(m, "Yes"));
				Assert.False(File.Exists(Path.Combine(sub, "renamed.txt")));

				Get<ComboBox>(x, "ddArchivingPath").Text = folder;
				select("sub");
				Outlook.Answer(() => Call(x, "lvFiles_KeyUp", null, new KeyEventArgs(Keys.Delete)), m => Outlook.Press(m, "Yes"));
				Assert.False(Directory.Exists(sub));
			}
			finally
			{
				// Closes the window, drops the template and returns the host to the Inbox, so
				// later tests find the state they expect.
				x.Close();
				talveren.Options.archivingTemplates.Remove(template);
				Outlook.Host.SwitchFolder("Inbox");
			}
		}
	}
}
