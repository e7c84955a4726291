/*
 * Drives the full version's appointment, task and journal buttons through the host and checks the
 * items they create from a selected mail or from the clipboard, along with how dates and the
 * subject are read from the text. Each test runs with licence type 2, set in the constructor
 * before Refresh re-enters the Inbox so the buttons follow it. Dispose re-enters a mail folder to
 * reset the source, then restores the licence read at construction. Shown tells which items were
 * opened for display, and folder item counts tell which were saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace talveren.Tests
{
	/// <summary>Appointments, tasks and journal entries from the selected mails or the clipboard (the full version's buttons).</summary>
	public class PlanerTests : IDisposable
	{
		/// <summary>
		/// The field initializer runs before the constructor body, so this holds the licence as it
		/// was before the test set 2.
		/// </summary>
		readonly int licence = Options.licenseType;

		public PlanerTests()
		{
			Options.licenseType = 2;
			Refresh();
		}

		public void Dispose()
		{
			Refresh(); // the source goes back to the default on entering a mail folder
			Options.licenseType = licence;
		}

		/// <summary>Entering a mail folder sets the buttons by the licence and the source to its default.</summary>
		internal static void Refresh()
		{
			// Leaving for another folder first makes the Inbox an entry even when it is already
			// the current folder.
			Outlook.Host.SwitchFolder("Sent Items");
			Outlook.Host.SwitchFolder("Inbox");
		}

		/// <summary>The items Display was called for while the action ran.</summary>
		internal static List<object> Shown(System.Action action)
		{
			// Displayed only grows here; the items past the count taken now are those displayed by
			// the action.
			int n = Ui.Displayed.Count;
			action();
			return Ui.Displayed.Skip(n).ToList();
		}

		/// <summary>Selects the Inbox item with exactly this subject.</summary>
		internal static void Select(string subject)
		{
			// Single throws unless exactly one Inbox item has that subject.
			Outlook.Host.Explorer.Select(Outlook.Host.Folder("Inbox").Items.Cast<OutlookItem>().Single(i => i.Subject == subject));
		}

		/// <summary>Start and end of an appointment, a task or a journal entry.</summary>
		static DateTime[] Span(object item)
		{
			if (item is AppointmentItem) return new[] { ((AppointmentItem)item).Start, ((AppointmentItem)item).End };
			if (item is TaskItem) return new[] { ((TaskItem)item).StartDate, ((TaskItem)item).DueDate };
			// Anything that is neither an appointment nor a task is cast to JournalItem and throws
			// if it is not one.
			return new[] { ((JournalItem)item).Start, ((JournalItem)item).End };
		}

		static MAPIFolder FolderOf(string button)
		{
			// Any other button name, such as btnCreateAppointment, maps to Calendar.
			return button == "btnCreateTask" ? Outlook.Host.Folder("Tasks") : button == "btnCreateJournal" ? Outlook.Host.Folder("Journal") : Outlook.Host.Folder("Calendar");
		}

		[Theory]
		[InlineData("btnCreateAppointment")]
		[InlineData("btnCreateTask")]
		[InlineData("btnCreateJournal")]
		public void ItemFromTheSelectedMail(string button)
		{
			int saved = FolderOf(button).Items.Count;
			Select("Lunch on Friday");
			OutlookItem item = (OutlookItem)Shown(() => Outlook.Host.Click(button)).Single();

			Assert.Equal("Lunch on Friday", item.Subject);
			// The mail's addresses reach the body as mailto links.
			Assert.Contains("mailto:bob@example.org", item.Body);
			Assert.Contains("mailto:Alice Miller [alice@example.com]", item.Body);
			// tasks and journal entries are saved into their folder, an appointment is only shown
			Assert.Equal(saved + (button == "btnCreateAppointment" ? 0 : 1), FolderOf(button).Items.Count);
		}

		[Theory]
		[InlineData("btnCreateAppointment")]
		[InlineData("btnCreateTask")]
		[InlineData("btnCreateJournal")]
		public void ItemFromTheClipboard(string button)
		{
			// Switches the source from the selected mail to the clipboard; the Refresh in Dispose
			// sets it back.
			Outlook.Host.Click("btnSelectSource");
			Clipboard.SetText("Workshop 10.10.2008 9:00 - 17:00");
			OutlookItem item = (OutlookItem)Shown(() => Outlook.Host.Click(button)).Single();

			Assert.Equal("Workshop 10.10.2008 9:00 - 17:00", item.Subject);
			Assert.DoesNotContain("mailto:", item.Body);
			Assert.Equal(new[] { new DateTime(2008, 10, 10, 9, 0, 0), new DateTime(2008, 10, 10, 17, 0, 0) }, Span(item));
		}

		[Fact]
		public void EmptyClipboardCreatesNothing()
		{
			Outlook.Host.Click("btnSelectSource");
			Clipboard.Clear();
			int tasks = Outlook.Host.Folder("Tasks").Items.Count;
			// Neither the task button nor the contact button may display an item or log anything
			// when the clipboard is empty.
			string log = StartTests.logged(() => Assert.Empty(Shown(() => { Outlook.Host.Click("btnCreateTask"); Outlook.Host.Click("btnCreateContact"); })));
			Assert.Equal("", log);
			Assert.Equal(tasks, Outlook.Host.Folder("Tasks").Items.Count);
		}

		[Fact]
		public void TaskTakesTheSettingsAndIsSavedWithoutShowing()
		{
			PlanerCreation t = Options.taskCreation;
			// These four settings are saved; the finally block restores them and empties bodyText.
			bool show = t.showItem, attachments = t.addAttachments, text = t.addBodyText, useSubject = t.useEmailSubject;
			try
			{
				t.showItem = false; t.addAttachments = true; t.addBodyText = true; t.useEmailSubject = false; t.bodyText = "Call back";
				Select("Project update");
				// With showItem off, the task is saved without being displayed, so Shown stays
				// empty and the task is read back as the last item in Tasks.
				Assert.Empty(Shown(() => Outlook.Host.Click("btnCreateTask")));

				TaskItem task = Outlook.Host.Folder("Tasks").Items.Cast<TaskItem>().Last();
				Assert.Equal("Alice Miller", task.Subject);
				// bodyText goes before the mail's own text, set off by line breaks.
				Assert.StartsWith("\nCall back\n\n\nHello Pat,", task.Body);
				// Outlook's Attachments collection counts from 1.
				Assert.Equal("plan.txt", task.Attachments[1].FileName);
			}
			finally
			{
				t.showItem = show; t.addAttachments = attachments; t.addBodyText = text; t.useEmailSubject = useSubject; t.bodyText = "";
			}
		}

		[Fact]
		public void NothingSelectedIsRefused()
		{
			Outlook.Host.Explorer.Select();
			string caption = null;
			// Answer closes the message box; a caption proves one opened, and no item may be
			// displayed.
			List<object> shown = Shown(() => caption = Outlook.Answer(() => Outlook.Host.Click("btnCreateAppointment"), f => f.Close()));
			Assert.NotNull(caption);
			Assert.Empty(shown);
		}

		// Dates and times found in the text; dotted dates read as the culture reads them.
		[Theory]
		[InlineData("en-US", "Meeting on 5th August 2009 at 10:30 - 12:00 in Vienna", "2009-08-05 10:30", "2009-08-05 12:00")]
		[InlineData("en-US", "Deadline 28 Feb 2009", "2009-02-28 00:00", "2009-02-28 00:00")]
		[InlineData("en-US", "Meeting Nov 29, 2004 at 3 pm", "2004-11-29 15:00", "2004-11-29 15:00")]
		[InlineData("en-US", "Release 2008/03/14 14:30", "2008-03-14 14:30", "2008-03-14 14:30")]
		[InlineData("en-US", "Party on 1. December 2008 from 20h", "2008-12-01 20:00", "2008-12-01 20:00")]
		[InlineData("de-DE", "Messe 17.-20.10.2005 in Wien", "2005-10-17 00:00", "2005-10-20 00:00")]
		[InlineData("de-DE", "Start 3.3.2009 14 Uhr bis 4.3.2009 16 Uhr", "2009-03-03 14:00", "2009-03-04 16:00")]
		[InlineData("de-DE", "Ende 4.3.2009, Beginn 3.3.2009", "2009-03-03 00:00", "2009-03-04 00:00")]
		[InlineData("de-DE", "Termin am 5. Mai 2009 um 10.30 Uhr", "2009-05-05 10:30", "2009-05-05 10:30")]
		public void DatesAndTimesOfTheText(string culture, string text, string start, string end)
		{
			CultureInfo before = Thread.CurrentThread.CurrentCulture;
			// Dotted dates are read through the current culture, which the finally block restores.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
			try
			{
				Clipboard.SetText(text);
				// With no mail given, the text comes from the clipboard. In de-DE,
				// "17.-20.10.2005" gives 17 to 20 October 2005 at 00:00. In "Ende 4.3.2009, Beginn
				// 3.3.2009", the earlier date becomes the start although it comes second.
				DateTime[] span = Span(Shown(() => Options.appointmentCreation.createAppointment(null, "")).Single());
				Assert.Equal(new[] { start, end }, span.Select(d => d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)));
			}
			finally { Thread.CurrentThread.CurrentCulture = before; }
		}

		// The subject is the first line, else the first sentence, else at most 250 characters and "...".
		[Theory]
		[InlineData("Line one\nLine two. More", "Line one")]
		[InlineData("First. Second", "First.")]
		[InlineData(null, null)]
		public void SubjectOfTheText(string text, string subject)
		{
			// The null row uses 300 x characters, which must be cut to 250 followed by "...".
			Clipboard.SetText(text ?? new string('x', 300));
			AppointmentItem item = (AppointmentItem)Shown(() => Options.appointmentCreation.createAppointment(null, "")).Single();
			Assert.Equal(subject ?? new string('x', 250) + "...", item.Subject);
		}
	}
}
