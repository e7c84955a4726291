/*
 * Drives CD burning end to end. WithCdOptions stores the template "autocd" as default with an
 * index of a chosen type, sets licence type 2 and points the burn area and disc at two folders,
 * then runs a job and restores the settings. One test burns a selection through the ribbon button
 * and parses the index with Rows, whose parsing depends on the index type. The other burns a
 * folder tree through the bulk selection form. Both judge the result only by what ends up in the
 * disc folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace talveren.Tests
{
	public class CdTests
	{
		/// <summary>
		/// CDBURN_AREA and CDBURN_DISC are set to these two folders; after a burn the tests expect
		/// Area empty and Disc holding the mails and the index.
		/// </summary>
		static readonly string Area = Path.Combine(Outlook.Home, "cd-area"), Disc = Path.Combine(Outlook.Home, "cd-disc");
		/// <summary>
		/// First row of the text, CSV and HTML index, in the column order Rows returns; the XML
		/// index has no header and is read into the same nine positions.
		/// </summary>
		static readonly string[] Header = { "Date", "From", "To", "Cc", "Bcc", "Subject", "Attachments", "File name", "Size" };

		/// <summary>The full version with the template "autocd" as default and an index of the type; then runs the job, puts everything back.</summary>
		static void WithCdOptions(int indexType, Action job)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\talveren");
			string[] names = { "Default Archivingtemplate", "Index", "Index FileType" };
			// A missing value is saved as an empty string, so the finally block writes an absent
			// value back as "".
			object[] saved = names.Select(n => key.GetValue(n, "")).ToArray();
			int licence = Options.licenseType;
			// Removes a previous run's burned files so that the file counts and listings see only
			// this burn.
			if (Directory.Exists(Disc)) Directory.Delete(Disc, true);
			// the same folders as test.runsettings', absolute as on Windows (Mono's File.Exists misses relative paths with backslashes)
			Environment.SetEnvironmentVariable("CDBURN_AREA", Area);
			Environment.SetEnvironmentVariable("CDBURN_DISC", Disc);
			// These options hold the template only, with no rule or watched folder; their Dispose
			// runs after the finally block below, so its reload sees the restored values.
			using (new StoredOptions())
			{
				try
				{
					// The constructor's Load may still be scanning; waiting keeps that scan's save
					// from overwriting the three values written next.
					StoredOptions.WaitForScan();
					key.SetValue(names[0], "autocd");
					key.SetValue(names[1], "True");
					key.SetValue(names[2], indexType.ToString());
					Options.licenseType = 2;
					// Reloads so that the new default template, index switch and index type take
					// effect before the job.
					StoredOptions.Load();
					job();
				}
				finally
				{
					StoredOptions.WaitForScan();
					for (int i = 0; i < names.Length; i++) key.SetValue(names[i], saved[i]);
					Options.licenseType = licence;
					// Returns the explorer to Inbox even when the job failed after switching
					// folders.
					Outlook.Host.SwitchFolder("Inbox");
				}
			}
		}

		[Theory]
		[InlineData(0, "txt")]
		[InlineData(1, "csv")]
		[InlineData(2, "htm")]
		[InlineData(3, "xml")]
		public void CdButtonArchivesTheSelectionWithAnIndexIntoTheBurnAreaAndBurnsIt(int indexType, string ext)
		{
			WithCdOptions(indexType, () =>
			{
				Outlook.Host.SwitchFolder("Sent Items");
				Outlook.Host.SwitchFolder("Inbox");     // the full version enables the CD button
				Outlook.Host.Select("Lunch on Friday", "Project update");
				Assert.True(Outlook.Host.Click("btnCdBurning"));

				Assert.Empty(Directory.GetFileSystemEntries(Area));
				// For example, index type 2 gives Disc\Index2.htm.
				string index = Path.Combine(Disc, "Index" + indexType + "." + ext);
				string[] mails = Directory.GetFiles(Disc).Where(f => f != index).ToArray();
				Assert.Equal(3, mails.Length);     // the mail, its delivery report, the other mail
				string[][] rows = Rows(index, indexType);
				// Each file on the disc apart from the index has one row, so the delivery report
				// gets a row of its own.
				Assert.Equal(mails.Length, rows.Length);
				Assert.All(rows, r => Assert.Equal(Header.Length, r.Length));
				// Column 5 is Subject; Single fails if no row or more than one row has it.
				string[] row = rows.Single(r => r[5] == "Project update");
				Assert.Contains("alice@example.com", row[1]);
				Assert.Contains("plan.txt", row[6]);
				Assert.Equal("Project update.txt", row[7]);
				// The size column is the archived file's byte count followed by " Bytes".
				Assert.Equal(new FileInfo(Path.Combine(Disc, "Project update.txt")).Length + " Bytes", row[8]);
			});
		}

		/// <summary>The index's rows below its header (which is checked), each split into its columns.</summary>
		static string[][] Rows(string index, int indexType)
		{
			string text = File.ReadAllText(index);
			string[][] rows;
			switch (indexType)
			{
				// Each Email element's nine children are read in Header order, with a missing
				// child becoming "", and the method returns before the header check.
				case 3:
					XElement root = XDocument.Parse(text).Root;
					Assert.Equal("talveren", root.Name.LocalName);
					return root.Elements("Email").Select(e => new[] { "Received", "SenderEmailAddress", "To", "Cc", "Bcc", "Subject", "Attachment-1", "Filename", "Size" }
						.Select(n => (string)e.Element(n) ?? "").ToArray()).ToArray();
				case 2:
					Assert.StartsWith("<!DOCTYPE HTML", text);
					Assert.EndsWith("</TABLE></BODY></HTML>", text);
					// Each TR becomes one row of its TD contents, with inner tags and "&nbsp"
					// removed and the result trimmed.
					rows = Regex.Matches(text, "<TR>(.*?)</TR>").Cast<Match>().Select(tr => Regex.Matches(tr.Groups[1].Value, "<TD>(.*?)</TD>").Cast<Match>()
						.Select(td => Regex.Replace(td.Groups[1].Value, "<[^>]*>|&nbsp", "").Trim()).ToArray()).ToArray();
					break;
				default:
					// Lines split on CRLF and fields on a tab for type 0 or a semicolon for type
					// 1; a trailing line break would give a one-field last row that the test's
					// count and length checks reject.
					rows = text.Split(new[] { "\r\n" }, StringSplitOptions.None).Select(l => l.Split(indexType == 0 ? '\t' : ';')).ToArray();
					break;
			}
			Assert.Equal(Header, rows[0]);
			return rows.Skip(1).ToArray();
		}

		[Fact]
		public void BulkSelectionToCdArchivesTheWholeFolderWithItsSubFolders()
		{
			WithCdOptions(0, () =>
			{
				var top = Outlook.Host.Folder("").Folders.Add("CD " + Guid.NewGuid().ToString("N").Substring(0, 6), null);
				try
				{
					string inbox = Outlook.Host.Folder("Inbox").DirectoryPath;
					File.Copy(Path.Combine(inbox, "Lunch on Friday.eml"), Path.Combine(top.DirectoryPath, "Lunch on Friday.eml"));
					// The second mail sits in a subfolder, so it reaches the disc only when
					// subfolders are included.
					File.Copy(Path.Combine(inbox, "Project update.eml"), Path.Combine(top.Folders.Add("Sub", null).DirectoryPath, "Project update.eml"));
					Outlook.Host.SwitchFolder(top.Name);
					// The second delegate gets the form the click opens, sets subfolders and the
					// CD target, and confirms with OK.
					Outlook.Answer(() => Outlook.Host.Click("btnBulkSelection"), form =>
					{
						frmBulkSelect f = (frmBulkSelect)form;
						f.cbIncludeSubFolders.Checked = true;
						f.rbCDBurning.Checked = true;
						((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
					});
					// Index type 0 names the index Index0.txt, and each mail appears once as a
					// .txt file.
					Assert.Equal(new[] { "Index0.txt", "Lunch on Friday.txt", "Project update.txt" }, Directory.GetFiles(Disc).Select(Path.GetFileName).OrderBy(n => n).ToArray());
				}
				finally
				{
					Outlook.Host.SwitchFolder("Inbox");
					Directory.Delete(top.DirectoryPath, true);
				}
			});
		}
	}
}
