/*
 * Tests that mails shown in a mail client host are archived as files by the archiving templates,
 * driven both through the toolbar and by calling the archiving classes directly. The
 * ArchiveTemplates fixture swaps in a container of templates that each write under their own
 * subfolder of Root, then restores the options when the class is done. Each toolbar test builds an
 * Inbox subfolder with Folder, selects mails and picks a template with Archive, then inspects the
 * files under Root. The later tests call ArchiveMailItem, Archiving, ArchiveAttachments and
 * ArchivingTemplateContainer without the toolbar. Each test's Dispose puts back the option fields
 * it changed and returns the window to the Inbox.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace talveren.Tests
{
	/// <summary>
	/// The templates of these tests, offered in the toolbar's drop-down: a container of their own saved and loaded through
	/// Options (as the options dialog's OK does), then a new window whose toolbar loads them; closed and put back at the end.
	/// </summary>
	public class ArchiveTemplates : IDisposable
	{
		/// <summary>
		/// Every template path lies under this folder, so a test finds its output at Root plus the
		/// template's subfolder.
		/// </summary>
		public static readonly string Root = Path.Combine(Outlook.Home, "archive");
		/// <summary>
		/// The container list and the folder flag as they were before the fixture, put back by
		/// Dispose.
		/// </summary>
		readonly System.Collections.ArrayList containers = Options.archivingTemplateContainers;
		readonly bool createArchiveFolder = Options.createArchiveFolder;

		public ArchiveTemplates()
		{
			ArchivingTemplateContainer c = new ArchivingTemplateContainer("1", Path.Combine(Outlook.Home, "archive-templates.xml"));
			// Templates T0 to T8 use the file type equal to their number and write to
			// types\<number>, so a test with file type n picks "T" + n.
			for (int i = 0; i <= 8; i++) c.ArchivingTemplates.Add(T("T" + i, i, "types\\" + i));
			foreach (bool link in new[] { true, false })
				c.ArchivingTemplates.Add(T("Attach" + link, 2, "attach" + link, t => { t.ArchiveAttachment = true; t.AttachmentPath = Root + "\\attach" + link + "\\files"; t.CreateAttachmentLink = link; }));
			// The path holds the sender's name and the year, and the file name holds the subject's
			// first seven characters plus the sender. Set runs after T has set the default file
			// name, so it replaces that default.
			c.ArchivingTemplates.Add(T("Names", 1, "names\\<@FROM-NAME@>\\<@DATE[yyyy]@>", t => t.EmailFileName = "<@SUBJECT[7]@> <@SENDER@>"));
			c.ArchivingTemplates.Add(T("Plain", 1, "plain"));
			c.ArchivingTemplates.Add(T("Kinds", 3, "kinds"));
			c.ArchivingTemplates.Add(T("Flag", 1, "flag\\<@CATEGORIES@>"));
			c.ArchivingTemplates.Add(T("Delete", 1, "delete", t => t.DeleteMail = true));
			// The shell appends its first argument after the script, the archived file's name, to
			// program.txt under Root, which TheProgramStartsWithEachArchivedFile reads back.
			c.ArchivingTemplates.Add(T("Program", 1, "program", t => { t.StartProgram = true; t.ProgramPath = "/bin/sh"; t.ProgramParams = "-c 'echo \"$0\" >> " + Root + "/program.txt' <@FILENAME@>"; t.ProgramStartType = 1; }));
			c.ArchivingTemplates.Add(T("Task", 1, "task", t => t.CreateTask = true));
			c.ArchivingTemplates.Add(T("Journal", 1, "journal", t => t.CreateJournal = true));
			// Only this container is left, so the drop-down offers just these templates;
			// createArchiveFolder lets missing template folders be made.
			Options.archivingTemplateContainers = new System.Collections.ArrayList { c };
			Options.createArchiveFolder = true;
			Options.Save();
			Options.Load();
			Outlook.Host.NewWindow();
		}

		static ArchivingTemplate T(string name, int fileType, string path, Action<ArchivingTemplate> set = null)
		{
			// The file name defaults to the subject alone; set may override any field afterwards.
			ArchivingTemplate t = new ArchivingTemplate(Root + "\\" + path) { Name = name, FileType = fileType, EmailFileName = "<@SUBJECT@>" };
			if (set != null) set(t);
			return t;
		}

		public void Dispose()
		{
			// The window opened by the constructor is closed first; then the old options are saved
			// and loaded again, so the in-memory options match the restored file.
			Outlook.Host.Explorer.Close();
			Options.archivingTemplateContainers = containers;
			Options.createArchiveFolder = createArchiveFolder;
			Options.Save();
			Options.Load();
		}
	}

	/// <summary>
	/// xUnit shares one fixture across the class but makes a new ArchiveTests for each test, so
	/// these field initializers record the options before every test and Dispose restores them
	/// after it.
	/// </summary>
	public class ArchiveTests : IClassFixture<ArchiveTemplates>, IDisposable
	{
		static readonly string Root = ArchiveTemplates.Root;
		/// <summary>
		/// A multipart mail with an HTML body and one CSV attachment; its Keywords header becomes
		/// the category folder in the flag test.
		/// </summary>
		const string Offer = "From: Carol Jones <carol@example.net>\nTo: Pat User <pat@example.net>\nSubject: Offer for 2008\nKeywords: Sales\nDate: Fri, 7 Mar 2008 16:00:00 +0000\nContent-Type: multipart/mixed; boundary=\"x\"\n\n--x\nContent-Type: text/html\n\n<html><head></head><body><p>Our offer.</p></body></html>\n--x\nContent-Type: text/csv\nContent-Disposition: attachment; filename=\"prices.csv\"\n\na;1\n--x--\n";
		/// <summary>
		/// Carries a flag request and a keyword, used for the flag, delete, task and journal tests.
		/// </summary>
		const string Flagged = "From: Dan Brown <dan@example.com>\nSubject: Call me\nKeywords: Calls\nX-Outlook-FlagStatus: 2\nX-Outlook-FlagRequest: Call back\n\nPlease call.\n";
		/// <summary>
		/// Its message class is a sticky note, so the archiver has to reject it as not being a
		/// mail.
		/// </summary>
		const string Note = "From: Pat User <pat@example.net>\nSubject: Sticky\nX-Message-Class: IPM.StickyNote\n\nnote\n";
		readonly int licenseType = Options.licenseType;
		readonly bool checkIdentity = Options.checkIdentity, setFlagStatus = Options.setFlagStatus, createArchiveFolder = Options.createArchiveFolder;
		readonly string senderAddresses = Options.senderAddresses;

		public void Dispose()
		{
			Options.licenseType = licenseType;
			Options.checkIdentity = checkIdentity;
			Options.setFlagStatus = setFlagStatus;
			Options.createArchiveFolder = createArchiveFolder;
			Options.senderAddresses = senderAddresses;
			Outlook.Host.SwitchFolder("Inbox");
		}

		/// <summary>A new folder under the Inbox with these mails (a sample mail by its file name, or the text of one), shown in the window.</summary>
		static MAPIFolder Folder(string name, params string[] mails)
		{
			Outlook.Host.Folder("Inbox").Folders.Add(name, null);
			for (int i = 0; i < mails.Length; i++)
			{
				string file = Path.Combine(Outlook.Store, "Inbox", mails[i] + ".eml");
				// Text holding a line break is a raw mail: it is written to <name><index>.eml
				// under Home. Any other value names a sample file in the store's Inbox. For
				// example, Folder("Flag", Offer, Flagged) writes Flag0.eml and Flag1.eml.
				if (mails[i].Contains("\n")) File.WriteAllText(file = Path.Combine(Outlook.Home, name + i + ".eml"), mails[i]);
				Outlook.Host.Deliver(file, "Inbox/" + name);
			}
			return Outlook.Host.SwitchFolder("Inbox/" + name);
		}

		/// <summary>Selects the items whose subject holds one of the texts (all without) and picks the template in the drop-down.</summary>
		static void Archive(string template, params string[] subjects)
		{
			Outlook.Host.Select(subjects);
			// The test fails if Enter reports false for the template name.
			Assert.True(Outlook.Host.Enter("ddArchivingTemplates", template));
		}

		/// <summary>
		/// A missing folder gives an empty array, so a count assertion fails instead of throwing.
		/// </summary>
		static string[] Files(string dir, string pattern = "*") { return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern, SearchOption.AllDirectories) : new string[0]; }

		static string Text(string file)
		{
			if (file.EndsWith(".pdf"))
			{
				// pdftotext writes the page text to standard output; the raw file is appended so
				// assertions can match both visible text and dictionary entries such as /HashCode.
				Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
				string s = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return s + File.ReadAllText(file);
			}
			byte[] b = File.ReadAllBytes(file);
			// For .msg the bytes are also read as UTF-16LE, so strings stored that way can be
			// found as well.
			return File.ReadAllText(file) + (file.EndsWith(".msg") ? Encoding.Unicode.GetString(b) : "");
		}

		/// <summary>The error list of the last progress window left open (one closes itself after a run without errors); closes them.</summary>
		static string Errors()
		{
			// Null when no progress window is visible; with several, the last one's text is
			// returned and all of them are closed.
			string s = null;
			foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(x => x is frmProgress && x.Visible).ToArray())
			{
				s = f.Controls.Find("txtErrors", true)[0].Text;
				f.Close();
			}
			return s;
		}

		// ---------- the jobs, from the toolbar ----------

		[Theory]
		[InlineData(0, ".msg", "X-NAS-HashCode: {")]
		[InlineData(1, ".txt", "Subject: Project update\r\nAttachments: plan.txt\r\n")]
		[InlineData(2, ".htm", "<META HashCode=\"")]
		[InlineData(3, ".rtf", "{\\info{\\*\\HashCode ")]
		[InlineData(5, ".pdf", "/HashCode (")]
		[InlineData(6, ".xml", "<HashCode>")]
		[InlineData(7, ".xml", "<Data>MS4gU3BlY2lmaWNhdGlvbiAtIDE0LjAzLgoyLiBSZWxlYXNlIC0gMzAuMDQuCg==</Data>")]
		[InlineData(8, ".xml", "<fulltext>Hello Pat,")]
		public void EachFileTypeHoldsTheMailWithItsHashOnceAndItsDate(int fileType, string ext, string holds)
		{
			MailItem mail = (MailItem)Folder("Types" + fileType, "Project update").Items[1];
			// With the identity check on, the second run finds a file with the same hash and
			// writes no new one, so one file per type is expected.
			Options.checkIdentity = true;
			Archive("T" + fileType);
			Archive("T" + fileType);

			string[] files = Files(Root + "/types/" + fileType, "*" + ext);
			// abox files carry no hash: each run gives a new pair m<number>.msg and .xml
			Assert.Equal(fileType == 8 ? 2 : 1, files.Length);
			if (fileType == 8) Assert.True(File.Exists(Path.ChangeExtension(files[0], ".msg")));
			else Assert.Equal("Project update" + ext, Path.GetFileName(files[0]));
			// For type 8 the date is checked on the .msg of the pair, otherwise on the file
			// itself.
			string text = Text(files[0]), archived = Path.ChangeExtension(files[0], fileType == 8 ? ".msg" : ext);
			Assert.Contains(holds, text);
			Assert.Contains("Please check the dates.", text);
			// The file's write time must equal the mail's received time, shifted back one hour
			// while daylight saving time is in effect now.
			Assert.Equal(mail.ReceivedTime.AddHours(DateTime.Now.IsDaylightSavingTime() ? -1 : 0), File.GetLastWriteTime(archived));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AttachmentsAreSavedToTheirFolderAndLinkedInTheMailIfTheTemplateSaysSo(bool link)
		{
			MailItem mail = (MailItem)Folder("Attach" + link, Offer).Items[1];
			Archive("Attach" + link);

			Assert.Equal("a;1", File.ReadAllText(Path.Combine(Root, "attach" + link, "files", "prices.csv")).Trim());
			Assert.Contains("prices.csv", Text(Path.Combine(Root, "attach" + link, "Offer for 2008.htm")));
			// a linked mail keeps a link and a list instead of the file
			Assert.Equal(link, Regex.IsMatch(mail.HTMLBody, "<a href=\"file:///[^\"]*files.prices.csv\">prices.csv</a>"));
			Assert.Equal(link ? "Attachments.txt" : "prices.csv", mail.Attachments.Cast<Attachment>().Single().FileName);
		}

		[Fact]
		public void PlaceholdersAndUnwantedStringsMakePathAndName()
		{
			string unwanted = Path.Combine(Options.applicationPath, "unwantedStrings.xml");
			// Blanks become underscores and square brackets are removed. Loading happens before
			// archiving so the replacements apply, and the finally block deletes the file and
			// reloads so later tests run without them.
			File.WriteAllText(unwanted, "<Strings><UnwantedString><Old>' '</Old><New>_</New></UnwantedString><UnwantedString><Old>[</Old><New /></UnwantedString><UnwantedString><Old>]</Old><New /></UnwantedString></Strings>");
			try
			{
				Options.Load();
				Folder("Names", "Project update", "Lunch on Friday");
				Archive("Names");
			}
			finally
			{
				File.Delete(unwanted);
				Options.Load();
			}

			// The seven-character subject "Project" and the sender part lose their blanks and
			// brackets; "Lunch on Friday" cut to seven characters gives "Lunch o", then "Lunch_o".
			Assert.True(File.Exists(Path.Combine(Root, "names", "Alice Miller", "2008", "Project_From_Alice_Miller_alice@example.com.txt")));
			Assert.True(File.Exists(Path.Combine(Root, "names", "Bob Stone", "2008", "Lunch_o_From_Bob_Stone_bob@example.org.txt")));
		}

		[Fact]
		public void FlagAndCategoryMarkTheArchivedMail()
		{
			MAPIFolder f = Folder("Flag", Offer, Flagged);
			Options.setFlagStatus = true;
			Archive("Flag");

			// Outlook's Items collection counts from 1.
			MailItem offer = (MailItem)f.Items[1], flagged = (MailItem)f.Items[2];
			Assert.True(File.Exists(Path.Combine(Root, "flag", "Sales", "Offer for 2008.txt")));
			Assert.True(File.Exists(Path.Combine(Root, "flag", "Calls", "Call me.txt")));
			Assert.Equal(OlFlagStatus.olFlagComplete, offer.FlagStatus);
			Assert.Equal("Archived", offer.FlagRequest);
			// An existing flag request is kept after "Archived; ".
			Assert.Equal("Archived; Call back", flagged.FlagRequest);
		}

		[Fact]
		public void DeleteAfterArchivingMovesTheMailToDeletedItems()
		{
			MAPIFolder f = Folder("Delete", Flagged);
			// The item is held before archiving because the folder is empty afterwards; its Parent
			// shows where it went.
			object mail = f.Items[1];
			Archive("Delete");

			Assert.True(File.Exists(Path.Combine(Root, "delete", "Call me.txt")));
			Assert.Equal(0, f.Items.Count);
			Assert.Same(Outlook.Host.Folder("Deleted Items"), ((MailItem)mail).Parent);
		}

		[Fact]
		public void TheProgramStartsWithEachArchivedFile()
		{
			Folder("Program", "Project update", "Lunch on Friday");
			Archive("Program");

			string log = Path.Combine(Root, "program.txt");
			// The program runs separately, so the log is polled up to 50 times 100 ms, five
			// seconds, until it has two lines.
			for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) System.Threading.Thread.Sleep(100);
			// Only the text after the last backslash is compared, sorted, because the two runs may
			// finish in either order.
			Assert.Equal(new[] { "Lunch on Friday.txt", "Project update.txt" }, File.ReadAllLines(log).Select(l => l.Substring(l.LastIndexOf('\\') + 1)).OrderBy(s => s));
		}

		[Theory]
		[InlineData("Task", "Tasks")]
		[InlineData("Journal", "Journal")]
		public void ATaskOrJournalEntryFollowsArchiving(string template, string folder)
		{
			Folder(template, Flagged);
			Archive(template);

			// The newest item in Tasks or Journal is taken as the one archiving made; its body
			// must name the archived file's path.
			OutlookItem made = Outlook.Host.Folder(folder).Items.Cast<OutlookItem>().Last();
			Assert.Equal("Call me", made.Subject);
			Assert.Contains(template.ToLower() + "\\Call me.txt", made.Body);
		}

		[Fact]
		public void MailPostMeetingAndReportAreArchivedOnceOtherItemsGoToTheErrorList()
		{
			Folder("Kinds", "Project update", "Coffee machine", "Review meeting", "Delivered Lunch on Friday", Note);
			Options.checkIdentity = true;
			// Archiving twice with the identity check must still leave one file per item.
			Archive("Kinds");
			Archive("Kinds");

			// Sorted by path, the list starts with Coffee machine, and Review meeting comes
			// fourth, which is how the indexes below are chosen.
			string[] files = Files(Path.Combine(Root, "kinds")).OrderBy(f => f).ToArray();
			Assert.Equal(new[] { "Coffee machine.rtf", "Delivered: Lunch on Friday.rtf", "Project update.rtf", "Review meeting.rtf" }, files.Select(Path.GetFileName));
			Assert.All(files, f => Assert.Contains("{\\info{\\*\\HashCode ", Text(f)));
			Assert.Contains("Bob Stone [bob@example.org]", Text(files[0]));
			Assert.Contains("Action: delivered", Text(files[1]));
			Assert.Contains("Alice Miller [alice@example.com]", Text(files[3]));
			// The sticky note is the only item rejected, and its error line ends with its subject.
			Assert.Equal("The selected item is not an email. - Sticky", Errors());
		}

		[Fact]
		public void TheEvaluationStopsAfter25Items()
		{
			// 26 mails, one more than the limit the test expects.
			Folder("Many", Enumerable.Repeat("Lunch on Friday", 26).ToArray());
			Options.licenseType = 0;
			// Answer closes the dialog raised during the run and returns its caption.
			string caption = Outlook.Answer(() => Archive("Plain"), f => f.Close());

			Assert.Equal("talveren - Evaluation", caption);
			Assert.Equal(25, Files(Path.Combine(Root, "plain"), "Lunch on Friday*").Length);
		}

		// ---------- the rules they rest on ----------

		static MailItem Sample(string folder, string subject) { return (MailItem)Outlook.Host.Folder(folder).Items[subject]; }

		/// <summary>Archives one mail as text with ArchiveMailItem, as the drop-down does for each selected mail.</summary>
		static ArchiveMailItem Save(MailItem mail, string path, string fileName = "<@SUBJECT@>")
		{
			// File type 1 writes .txt, which is what the rule tests look for.
			ArchiveMailItem a = new ArchiveMailItem(mail, new ArchivingTemplate(path) { FileType = 1, EmailFileName = fileName });
			a.Save();
			return a;
		}

		/// <summary>
		/// SUBJECT[7] gives "Project", [6R] the last six characters "update", and [99], longer than
		/// the subject, the whole subject.
		/// </summary>
		[Theory]
		[InlineData("Inbox", "Project update", "<@SUBJECT[7]@>,<@SUBJECT[6R]@>,<@SUBJECT[99]@>", "Project,update,Project update")]
		[InlineData("Inbox", "Project update", "<@DATE@> <@DATE[yy/MM dd.MM]@>", "2008-03-03 08_03 03.03")]
		[InlineData("Inbox", "Project update", "<@FROM-EMAIL@> <@TO-NAME@> <@DOMAIN@> <@SENDER-NAME@>", "alice@example.com Pat User example.com From Alice Miller")]
		[InlineData("Sent Items", "Re: Project update", "<@SENDER@> <@DOMAIN@>", "To Alice Miller [alice@example.com] example.com")]
		public void PlaceholdersTakeTheirLengthsAndDateFormats(string folder, string subject, string fileName, string expected)
		{
			// Once this address counts as the own one, a sent mail's SENDER and DOMAIN take the
			// recipient, giving "To ..." instead of "From ...".
			Options.senderAddresses = "Pat User pat@example.net"; // the own addresses: a sent mail names its recipient
			Save(Sample(folder, subject), Root + "\\rules", fileName);
			Assert.True(File.Exists(Path.Combine(Root, "rules", expected + ".txt")));
		}

		[Fact]
		public void PathsLoseColonsAndDoubleBackslashes()
		{
			// "a:b\\c" is expected to become the folders "a b" and "c": the colon turns into a
			// blank and the doubled backslash into one.
			Save(Sample("Inbox", "Project update"), Root + "\\paths\\a:b\\\\c");
			Assert.True(File.Exists(Path.Combine(Root, "paths", "a b", "c", "Project update.txt")));
		}

		[Fact]
		public void ALongSubjectIsShortenedUntilThePathFits()
		{
			// 25 copies of a 14-character phrase plus 24 blanks give a 374-character subject.
			string subject = string.Join(" ", Enumerable.Repeat("A long subject", 25));
			Save((MailItem)Folder("Long", "From: Al <al@example.com>\nSubject: " + subject + "\n\nBody\n").Items[1], Root + "\\long");
			string name = Path.GetFileNameWithoutExtension(Files(Path.Combine(Root, "long")).Single());
			Assert.StartsWith(name, subject);
			// Only a prefix of the subject may be kept, and folder plus name must stay within 245
			// characters.
			Assert.True((Path.Combine(Root, "long") + "\\" + name).Length <= 245);
		}

		[Theory]
		[InlineData(DialogResult.Yes, 1)] // cancels
		[InlineData(DialogResult.No, 2)]  // goes on, and the file can't be written
		public void AMissingFolderAsksWhetherToCancel(DialogResult answer, int result)
		{
			// With folder creation off, the missing folder raises a question instead of being
			// created.
			Options.createArchiveFolder = false;
			ArchiveMailItem a = null;
			string caption = Outlook.Answer(() => a = Save(Sample("Inbox", "Project update"), Root + "\\missing"), f => f.DialogResult = answer);
			Assert.NotNull(caption);
			Assert.Equal(result, a.ArchivingResult);
			// Neither answer may create the folder.
			Assert.False(Directory.Exists(Path.Combine(Root, "missing")));
		}

		[Theory]
		[InlineData(".msg", "\0X-NAS-HashCode: {#}\0")]
		[InlineData(".txt", "From: Al [al@example.com]\r\nSent: %\r\nSubject: S\r\n\r\nBody")]
		[InlineData(".htm", "<HEAD><META HashCode=\"#\">")]
		[InlineData(".rtf", "{\\rtf1{\\info{\\*\\HashCode #}}}")]
		[InlineData(".pdf", "<< /HashCode (#) >>")]
		[InlineData(".xml", "<Info><HashCode>#</HashCode></Info>")]
		[InlineData(".eml", "HashCode: {#}")] // a type without a hash: never a duplicate
		public void AFileWithTheSameHashIsADuplicateOtherwiseTheNameIsNumbered(string ext, string content)
		{
			string date = new DateTime(2008, 3, 3, 8, 15, 2).ToString(), file = Path.Combine(Root, "unique") + "\\Mail" + ext;
			// For .txt the hash is computed from the same date, address, subject and body that the
			// file holds, so it matches what the archiver reads back; the other types embed a
			// fixed value directly.
			string hash = ext == ".txt" ? VersionCheck.getHash(date, "al@example.com", "S", "Body", "") : "C0FFEE";
			Directory.CreateDirectory(Path.Combine(Root, "unique"));
			// The date comes from DateTime.ToString in the current culture, the same string that
			// went into the hash.
			File.WriteAllText(file, content.Replace("#", hash).Replace("%", date));
			string name;
			bool exists;

			Archiving.CreateUniqueArchiveFileName(file, out name, hash, out exists);
			// The file's own hash marks it as a duplicate for every type except .eml.
			Assert.Equal(ext != ".eml", exists);
			Archiving.CreateUniqueArchiveFileName(file, out name, "0BAD", out exists);
			Assert.False(exists);
			// A different hash means no duplicate, and the name gets "(1)" before the extension.
			Assert.Equal(Path.Combine(Root, "unique") + "\\Mail(1)" + ext, name);
		}

		[Fact]
		public void AnAttachmentWithTheSameContentIsThereOtherwiseItIsNumbered()
		{
			string file = Path.Combine(Root, "unique", "plan.txt"), name;
			bool exists;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, "plan");

			// Attachments are compared by a hash of their bytes, so identical content counts as
			// already there.
			Archiving.CreateUniqueAttachmentFileName(file, out name, VersionCheck.getByteHash(Encoding.UTF8.GetBytes("plan")), out exists);
			Assert.True(exists);
			Archiving.CreateUniqueAttachmentFileName(file, out name, VersionCheck.getByteHash(Encoding.UTF8.GetBytes("new plan")), out exists);
			Assert.Equal(Path.Combine(Root, "unique") + "\\plan(1).txt", name);
		}

		[Fact]
		public void AttachmentNamesThatLeaveTheirFolderAreRefused()
		{
			MailItem mail = (MailItem)Folder("Evil", "From: Eve <eve@example.com>\nSubject: Evil\nContent-Type: multipart/mixed; boundary=\"x\"\n\n--x\n\nhi\n--x\nContent-Disposition: attachment; filename=\"..\\\\evil.txt\"\n\nbad\n--x\nContent-Disposition: attachment; filename=\"a/../../evil2.txt\"\n\nbad\n--x\nContent-Disposition: attachment; filename=\"ok.txt\"\n\nok\n--x--\n").Items[1];
			string dir = Path.Combine(Root, "evil", "files");
			Directory.CreateDirectory(dir);
			// The attachment folder is the template path itself, so any file that lands elsewhere
			// under Root\evil shows up in the check below.
			ArchiveAttachments a = new ArchiveAttachments(new Redemption.SafeMailItemClass { Item = mail }.Attachments, new ArchivingTemplate(dir) { AttachmentPath = dir }, mail.ReceivedTime);
			a.Save();

			// Of the three attachments, only the one whose name stays inside the folder may be
			// written anywhere under Root\evil.
			Assert.Equal(new[] { "ok.txt" }, Directory.GetFiles(Path.Combine(Root, "evil"), "*", SearchOption.AllDirectories).Select(Path.GetFileName));
		}

		[Fact]
		public void TheTemplateContainerSavesAndLoadsItsTemplates()
		{
			string file = Path.Combine(Root, "container.xml");
			Directory.CreateDirectory(Root);
			ArchivingTemplateContainer c = new ArchivingTemplateContainer("C", file);
			c.ArchivingTemplates.Add(new ArchivingTemplate("C:\\Mail\\") { Name = "A", Visible = false, FileType = 5, EmailFileName = "<@SUBJECT@>", VariableCaption = "V", ProposedValues = "x;y", ArchiveAttachment = true, CreateAttachmentLink = true, DeleteMail = true, CreateJournal = true, StartProgram = true, ProgramPath = "p", ProgramParams = "<@FILENAME@>", ProgramStartType = 3 });
			// A template with an empty path; only the first template is expected back after
			// loading.
			c.ArchivingTemplates.Add(new ArchivingTemplate("") { Name = "without a path" });
			c.Save();
			// A second Save of the existing file is expected to leave a .bak copy, checked below.
			c.Save();

			ArchivingTemplateContainer l = new ArchivingTemplateContainer("C", file);
			l.Load();
			ArchivingTemplate t = l.ArchivingTemplates.Cast<ArchivingTemplate>().Single();
			// The loaded path has lost its trailing backslash, the attachment path equals the mail
			// path although it was never set, and CreateTask comes back false.
			Assert.Equal(new object[] { "A", false, 5, "C:\\Mail", "<@SUBJECT@>", "C:\\Mail", "V", "x;y", true, true, true, false, true, true, "p", "<@FILENAME@>", 3 },
				new object[] { t.Name, t.Visible, t.FileType, t.EmailPath, t.EmailFileName, t.AttachmentPath, t.VariableCaption, t.ProposedValues, t.ArchiveAttachment, t.CreateAttachmentLink, t.DeleteMail, t.CreateTask, t.CreateJournal, t.StartProgram, t.ProgramPath, t.ProgramParams, t.ProgramStartType });
			Assert.True(File.Exists(Path.ChangeExtension(file, ".bak")));

			// a read-only file is left as it is
			File.SetAttributes(file, FileAttributes.ReadOnly);
			// Saving an empty list onto the read-only file must leave template A in it.
			l.ArchivingTemplates.Clear();
			l.Save();
			File.SetAttributes(file, FileAttributes.Normal);
			Assert.Contains("<Name>A</Name>", File.ReadAllText(file));
		}
	}
}
