/*
 * Works with the add-in already loaded in the host and checks its toolbar in each window, the
 * registry defaults of the first start, and which controls a folder change or a missing licence
 * enables. It also checks what the menu entries do: registration, info, homepage, help, the
 * support mail, and the custom buttons and menu. Program launches are seen through recorder
 * scripts that leave a marker file, and errors through logged, which returns only what the log
 * gained during an action. Tests that change the folder, the licence or the registry undo this in
 * finally blocks, since the add-in keeps its state in statics shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace talveren.Tests
{
	/// <summary>The add-in's start in the Outlook stand-in, its menu and the custom controls.</summary>
	public class StartTests
	{
		/// <summary>
		/// Taking Outlook.Host runs the host's startup before any test here.
		/// </summary>
		static readonly OutlookHost.Host Host = Outlook.Host;

		/// <summary>
		/// Searches the host's current explorer; after NewWindow the tests expect it to find the
		/// new window's controls.
		/// </summary>
		static CommandBarControl control(string name) { return Host.Explorer.CommandBars.FindControl(name); }

		/// <summary>
		/// Searches nested controls too; indexing [0] throws if no control has that name.
		/// </summary>
		static T find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

		/// <summary>A script that notes its start in a file, for Process.Start to run in place of a browser or a program.</summary>
		static string recorder(string name)
		{
			string script = Path.Combine(Outlook.Home, name + ".sh");
			// The script's only effect is to touch a file named after itself plus .ran.
			File.WriteAllText(script, "#!/bin/sh\ntouch \"" + script + ".ran\"\n");
			// A marker left by an earlier run is removed so that ran reports only this start.
			File.Delete(script + ".ran");
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			return script;
		}

		static bool ran(string script)
		{
			// Polls for the marker up to 50 times at 100 ms, about five seconds, since the process
			// runs on its own.
			for (int i = 0; i < 50 && !File.Exists(script + ".ran"); i++) Thread.Sleep(100);
			return File.Exists(script + ".ran");
		}

		/// <summary>What the error log gains while the action runs.</summary>
		internal static string logged(System.Action action)
		{
			// A missing log counts as length 0, so everything written during the action is
			// returned.
			long length = File.Exists(Options.errLogFileName) ? new FileInfo(Options.errLogFileName).Length : 0;
			action();
			// FileShare.ReadWrite lets the log be read while it may still be open for writing, and
			// OpenOrCreate avoids failing when nothing was written.
			using (FileStream log = new FileStream(Options.errLogFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
			{
				log.Position = length;
				return new StreamReader(log).ReadToEnd();
			}
		}

		[Fact]
		public void EachExplorerGetsTheToolbarWithCaptionsFromTheResources()
		{
			Assert.NotNull(Host.Explorer.CommandBars["talveren Outlook-PlugIn"]);
			Assert.Equal("Options", control("miOptions").Caption);
			string firstTag = control("miOptions").Tag;
			ExplorerClass second = Host.NewWindow();
			try
			{
				Assert.NotNull(second.CommandBars["talveren Outlook-PlugIn"]);
				// A different Tag shows that the second window received its own copy of the
				// toolbar controls.
				Assert.NotEqual(firstTag, control("miOptions").Tag);
				Assert.Equal("Support message", control("miSupportMessage").Caption);
				Assert.Equal("talveren Explorer", control("btnOpenExplorer").Caption);
			}
			finally { second.Close(); }
		}

		[Fact]
		public void FirstStartWritesTheDefaults()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\talveren");
			Assert.Equal("en", key.GetValue("Language Code"));
			Assert.Equal("<@SUBJECT@> (<@SENDER@>)", key.GetValue("Default Filename"));
			Assert.NotNull(key.OpenSubKey("Appointment").GetValue("Show Item"));
		}

		[Fact]
		public void FolderSwitchEnablesTheArchivingControlsOnlyInMailFolders()
		{
			try
			{
				Host.SwitchFolder("Calendar");
				Assert.False(control("btnSelectFolder").Enabled);
				Assert.False(control("btnBulkSelection").Enabled);
				Host.SwitchFolder("Inbox");
				Assert.True(control("btnSelectFolder").Enabled);
			}
			finally { Host.SwitchFolder("Inbox"); }
		}

		[Fact]
		public void WithoutLicenceANewWindowHasItsControlsDisabled()
		{
			ExplorerClass second = null;
			try
			{
				// The licence is set before NewWindow because the new window is the one whose
				// controls are checked; only registration stays usable.
				Options.licenseType = -1;
				second = Host.NewWindow();
				Assert.False(control("btnTalveRen").Enabled);
				Assert.False(control("miOptions").Enabled);
				Assert.False(control("btnSelectFolder").Enabled);
				Assert.True(control("miRegistration").Enabled);
			}
			finally
			{
				Options.licenseType = 0;
				if (second != null) second.Close();
			}
		}

		[Fact]
		public void RegistrationWizardRefusesAKeyFileWithTheWarning()
		{
			string keyFile = Path.Combine(Outlook.Home, "any.gf");
			File.WriteAllText(keyFile, "<License><ProductID>1</ProductID></License>");
			bool warning = false;
			ExplorerClass window = Host.NewWindow();
			try
			{
				window.Display();
				// The outer Answer handles the wizard and the inner one the file dialog that
				// Register opens, typing the key file's path into it. The warning's visibility is
				// read before Cancel closes the wizard.
				Outlook.Answer(() => Host.Click("miRegistration"), f =>
				{
					find<CheckBox>(f, "cbAgree").Checked = true;
					find<Button>(f, "btnNext").PerformClick();
					Outlook.Answer(() => find<Button>(f, "btnRegister").PerformClick(), d => Outlook.Type(d, keyFile));
					warning = find<Label>(f, "lblWarning").Visible;
					find<Button>(f, "btnCancel").PerformClick();
				});
				Assert.True(warning);
				// The refused file leaves the licence at evaluation.
				Assert.Equal(0, Options.licenseType);
				// the wizard's end leaves the window usable (a hidden modal form left it disabled under Mono)
				Assert.All(Application.OpenForms.Cast<Form>(), f => Assert.True(f.Enabled));
			}
			finally { window.Close(); }
		}

		[Fact]
		public void InfoShowsTheEvaluationDaysLeft()
		{
			string days = null;
			Outlook.Answer(() => Host.Click("miInfo"), f =>
			{
				days = find<Label>(f, "lblEvaluationPeriod").Text;
				find<Button>(f, "btnOK").PerformClick();
			});
			// Surrounding spaces make the day count match only as a whole number, such as " 29 "
			// but not the 29 inside 129.
			Assert.Contains(" " + Options.evaluationPeriod + " ", days);
		}

		[Fact]
		public void HomepageOpensTheProductUrlAndHelpEndsQuietly()
		{
			string url = Options.applicationURL;
			string browser = recorder("browser");
			try
			{
				Assert.StartsWith("http", url);
				// Pointing the product URL at the recorder script makes the homepage entry run it
				// in place of a browser.
				Options.applicationURL = browser;
				Host.Click("miHomepage");
				Assert.True(ran(browser));
				// Help must end without logging an error from its click handler.
				Assert.DoesNotContain("Help_Click", logged(() => { Host.Click("miHelp"); Host.Click("btnHelp"); }));
			}
			finally { Options.applicationURL = url; }
		}

		[Fact]
		public void SupportMessageIsSavedInDraftsWithSettingsAndErrorLog()
		{
			// Writes an entry so that the error log exists and can be attached.
			Log.writeSilentError("[StartTests].SupportMessage", new System.Exception("for the support mail"));
			Host.Click("miSupportMessage");
			MailItem mail = Host.Folder("Drafts").Items.Cast<MailItem>().Last(m => m.Subject == "talveren Support");
			// The attachments must come in this order: the settings file first, then the error
			// log.
			Assert.Equal(new[] { "support.xml", "error.log" }, mail.Attachments.Cast<Attachment>().Select(a => a.FileName));
			Assert.Contains(mail, Microsoft.Office.Interop.Outlook.Ui.Displayed);
		}

		[Fact]
		public void CustomButtonsAndMenuLaunchTheirProgramAndArchiveWithTheirTemplate()
		{
			string archive = Path.Combine(Outlook.Home, "custom-archive");
			string templates = Path.Combine(Outlook.Home, "custom-templates.xml");
			// The template is not visible; it is reached only through the custom control whose
			// Category names it.
			File.WriteAllText(templates, "<talveren><ArchivingTemplates><ArchivingTemplate><Name>Custom</Name><Visible>False</Visible>"
				+ "<ArchiveFiletype>1</ArchiveFiletype><Path>" + archive + "</Path><Filename>&lt;@SUBJECT@&gt;</Filename>"
				+ "</ArchivingTemplate></ArchivingTemplates></talveren>");
			Directory.CreateDirectory(archive);
			string program = recorder("program"), logo = recorder("logo");
			RegistryKey containers = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\talveren\Templates Container");
			// Waits for the stored options' pending scan before the new templates container is
			// registered.
			StoredOptions.WaitForScan();
			containers.SetValue("custom", templates);
			RegistryKey machine = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\talveren");
			// The first custom control, clicked below as button.custom0.
			customControl(machine.CreateSubKey(@"Custom Controls\Archive"), "Archive", "Custom", "");
			RegistryKey menu = machine.CreateSubKey("Custom Menu");
			// The menu's own Launch program runs from its logo, clicked as logo.custom.
			menu.SetValue("Caption", "Tools"); menu.SetValue("Icon", "59"); menu.SetValue("Launch", logo);
			customControl(menu.CreateSubKey("Program"), "Run program", "", program);
			// A path with no program behind it, so that the failed start is logged.
			customControl(menu.CreateSubKey("Missing"), "Missing program", "", Path.Combine(Outlook.Home, "no-such-program"));
			ExplorerClass second = null;
			try
			{
				Options.licenseType = 2;
				// Loading with licence 2 takes up the new templates and controls for the window
				// created next.
				StoredOptions.Load();
				second = Host.NewWindow();
				// with the message log on, the archived mail gets its row in the log database
				string db = Path.Combine(Outlook.Home, "custom-log.mdx");
				// The log database is a copy of the shipped talveren.mdx, so rows are written
				// outside the application folder.
				File.Copy(Path.Combine(Options.applicationPath, "talveren.mdx"), db, true);
				Options.log = true;
				Options.appLogFileName = db;
				Host.Select("Project update");
				Host.Click("button.custom0");
				Assert.True(File.Exists(Path.Combine(archive, "Project update.txt")), "archived");
				// Points Sql at the copy to read the row written for the archived mail.
				Sql.dataBase = db;
				Assert.Equal("Project update", Sql.Query("SELECT subject FROM email").Tables[0].Rows[0][0]);
				Host.Click("Run program");
				Assert.True(ran(program), "program started");
				Host.Click("logo.custom");
				Assert.True(ran(logo), "logo's program started");
				// a program that can't be started goes to the error log
				Assert.Contains("([XExplorer].btnCustomMenu_Click)", logged(() => Host.Click("Missing program")));
			}
			finally
			{
				// Removes the registry entries and the in-memory custom controls and menu, then
				// reloads, so later windows lack them.
				machine.DeleteSubKeyTree("Custom Controls");
				machine.DeleteSubKeyTree("Custom Menu");
				StoredOptions.WaitForScan();
				containers.DeleteValue("custom");
				Options.licenseType = 0;
				Options.customControls.Clear();
				Options.customMenu.Items.Clear();
				StoredOptions.Load();
				if (second != null) second.Close();
				Host.SwitchFolder("Inbox");
			}
		}

		/// <summary>
		/// Writes one custom control's values; Category names the archiving template and Launch the
		/// program, and an empty string leaves either unused.
		/// </summary>
		static void customControl(RegistryKey key, string caption, string template, string launch)
		{
			key.SetValue("Caption", caption);
			key.SetValue("Control Type", "Caption");
			key.SetValue("Icon", "59");
			key.SetValue("Launch", launch);
			key.SetValue("Category", template);
		}
	}
}
