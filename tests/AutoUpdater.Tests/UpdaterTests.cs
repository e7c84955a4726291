using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

// The updater keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoUpdater.Tests
{
	// Runs the updater's own code on lists and files served from file:// URLs made here.
	// Under Mono it needs MONO_IOMAP=all (the updater builds its paths with backslashes).
	public class UpdaterTests : IDisposable
	{
		/// <summary>
		/// Set in the static constructor so the variable is in place before any test touches
		/// Registry.LocalMachine.
		/// </summary>
		static UpdaterTests()
		{
			// HKLM goes to a folder of this run, never to the machine's registry.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
		}

		/// <summary>
		/// The updater's own localized strings, so tests compare StatusChanged messages with the
		/// looked-up text instead of literal wording.
		/// </summary>
		static readonly ResourceManager Texts = new ResourceManager("AutoUpdater.Localization", typeof(Updater).Assembly);
		/// <summary>
		/// xUnit makes one instance per test, so each test gets its own unique folder, which
		/// Dispose deletes.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "au-test-" + Guid.NewGuid().ToString("N"));
		readonly string src, target;
		/// <summary>
		/// Every StatusChanged argument from updaters built by NewUpdater, in the order raised;
		/// Last reads the final one and throws if none was raised.
		/// </summary>
		readonly List<StatusChangedEventArgs> events = new List<StatusChangedEventArgs>();

		public UpdaterTests()
		{
			// src holds the served files and list.xml; target is the application folder being
			// updated.
			src = Directory.CreateDirectory(Path.Combine(dir, "src")).FullName;
			target = Directory.CreateDirectory(Path.Combine(dir, "target")).FullName;
		}

		public void Dispose()
		{
			// Cleanup errors are swallowed so a file still held open cannot fail a finished test.
			try { Directory.Delete(dir, true); } catch { }
		}

		/// <summary>
		/// Joins each SHA1 byte as its decimal value, so bytes {1, 255} would give "1-255";
		/// CreatesTheUpdateListOfAFolder asserts that the updater writes hashes in this same form.
		/// </summary>
		static string Hash(string text) { return string.Join("-", new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(text))); }
		static string Url(string file) { return new Uri(file).AbsoluteUri; }
		int Last { get { return events.Last().State; } }
		/// <summary>
		/// Parent folders are created first, so nested paths like "sub/B.txt" work; root defaults
		/// to target.
		/// </summary>
		void Put(string rel, string text, string root = null) { string f = Path.Combine(root ?? target, rel); Directory.CreateDirectory(Path.GetDirectoryName(f)); File.WriteAllText(f, text); }
		string Read(string rel, string root = null) { return File.ReadAllText(Path.Combine(root ?? target, rel)); }

		// Serves "path/Name=content" entries and returns the list's URL; a leading '!' gives the entry a wrong hash.
		string Serve(params string[] files)
		{
			var xml = new StringBuilder("<AutoUpdateInfo>");
			foreach (string entry in files) {
				bool bad = entry[0] == '!';
				// Splits at the first '=', so content may contain '=' but a name may not; for
				// "!sub/A.txt=x", bad is true, rel is "sub/A.txt" and text is "x".
				string rel = entry.Substring(bad ? 1 : 0, entry.IndexOf('=') - (bad ? 1 : 0)), text = entry.Substring(entry.IndexOf('=') + 1);
				// Each entry is served under a random name, so the URL never carries the entry's
				// name and equal names cannot collide.
				string served = Path.Combine(src, Guid.NewGuid().ToString("N"));
				File.WriteAllText(served, text);
				// "sub/New.Cfg" gives Name "New.Cfg" and Path "sub", while a top-level file gets
				// an empty Path; a bad entry's hash is taken over "?" plus the text, so it differs
				// from the served content.
				xml.AppendFormat("<File><Name>{0}</Name><Path>{1}</Path><URL>{2}</URL><Hash>{3}</Hash></File>",
					Path.GetFileName(rel), Path.GetDirectoryName(rel).Replace('/', '\\'), Url(served), Hash(bad ? "?" + text : text));
			}
			File.WriteAllText(Path.Combine(src, "list.xml"), xml + "</AutoUpdateInfo>");
			return Url(Path.Combine(src, "list.xml"));
		}

		/// <summary>
		/// "none" is an application name no running process is expected to have, so installation is
		/// not held back.
		/// </summary>
		Updater NewUpdater(string listUrl = null, string application = "none")
		{
			var u = new Updater();
			u.LanguageCode = "en";
			// Subscribed before any call, so events list every status from the first one.
			u.StatusChanged += (s, e) => events.Add(e);
			u.XmlURL = listUrl; u.TargetPath = target; u.MainApplication = application;
			return u;
		}

		void CommandLineApp(string url)
		{
			// Replaces the static list with the single entry that a /u or /i command line
			// produces.
			Updater.updateApplications.Clear();
			Updater.updateApplications.Add(new UpdateApplication { url = url, path = target, application = "none", update = true });
		}

		void AssertNoLeftovers()
		{
			// Whether the run finished or rolled back, neither the _update staging folder nor any
			// *.u$$ file may remain.
			Assert.False(Directory.Exists(Path.Combine(target, "_update")));
			Assert.Empty(Directory.GetFiles(target, "*.u$$", SearchOption.AllDirectories));
		}

		[Fact]
		public void RegisteredApplicationsAreUpdated()
		{
			string url = Serve("App.txt=new"), off = Path.Combine(dir, "off");
			Put("App.txt", "old"); Put("App.txt", "old", off);
			RegistryKey apps = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AutoUpdater\Applications");
			// Earlier runs' subkeys are removed, because the count of loaded applications is
			// asserted as 2.
			foreach (string name in apps.GetSubKeyNames()) apps.DeleteSubKeyTree(name);
			foreach (var app in new[] { new { n = "Main", p = target, u = "True" }, new { n = "Off", p = off, u = "False" } }) {
				RegistryKey k = apps.CreateSubKey(app.n);
				k.SetValue("Path", app.p); k.SetValue("AutoUpdate URL", url); k.SetValue("Application", "none"); k.SetValue("Update", app.u);
			}

			// Both subkeys are loaded, including "Off" with Update False; Automatic skips it, so
			// its copy stays "old".
			Updater.LoadRegistry();				// /au
			Assert.Equal(2, Updater.updateApplications.Count);
			// With no XmlURL, Automatic works through updateApplications; with several entries the
			// last status is GroupFinished.
			NewUpdater().Automatic();
			Assert.Equal("new", Read("App.txt"));
			Assert.Equal("old", Read("App.txt", off));
			Assert.Equal((int)Updater.UpdaterStatus.GroupFinished, Last);
			AssertNoLeftovers();

			// Loading one named application replaces the list with just that entry.
			Updater.LoadRegistryApp("Off");		// /ur Off, /urd Off
			var only = (UpdateApplication)Assert.Single(Updater.updateApplications);
			Assert.Equal(off, only.path);
		}

		[Fact]
		public void AFailedApplicationDoesNotStopTheNextOne()
		{
			string url = Serve("App.txt=new");
			Put("App.txt", "old");
			// Its list file is never written, so fetching it fails with WebException, yet Main
			// after it is still updated.
			var broken = new UpdateApplication { name = "Broken", url = Url(Path.Combine(src, "none.xml")), path = Path.Combine(dir, "broken"), application = "none", update = true };
			var main = new UpdateApplication { name = "Main", url = url, path = target, application = "none", update = true };
			Updater.updateApplications.Clear();
			Updater.updateApplications.AddRange(new[] { broken, main });

			NewUpdater().Automatic();
			Assert.Equal((int)Updater.UpdaterError.WebException, broken.error);
			Assert.Equal((int)Updater.UpdaterError.NoError, main.error);
			Assert.Equal("new", Read("App.txt"));
		}

		[Fact]
		public void UpdateGivenOnTheCommandLine()
		{
			// Mixed-case extensions and a file in a new sub folder are covered in one list.
			string url = Serve("Same.txt=same", "Changed.TXT=v2", "sub/New.Cfg=new");
			Put("Same.txt", "same"); Put("Changed.TXT", "v1");
			DateTime stamp = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(Path.Combine(target, "Same.txt"), stamp);
			CommandLineApp(url);				// /u url path culture process

			NewUpdater().Automatic();
			Assert.Equal("v2", Read("Changed.TXT"));
			Assert.Equal("new", Read("sub/New.Cfg"));
			Assert.Equal(stamp, File.GetLastWriteTimeUtc(Path.Combine(target, "Same.txt")));
			// A single command-line application ends with Finished, not GroupFinished.
			Assert.Equal((int)Updater.UpdaterStatus.Finished, Last);
			Assert.Equal((int)Updater.UpdaterError.NoError, ((UpdateApplication)Updater.updateApplications[0]).error);
			AssertNoLeftovers();
		}

		[Fact]
		public void DownloadWhileTheAppRunsIsInstalledLater()
		{
			string url = Serve("App.txt=v2", "bin/Lib.dll=lib");
			Put("App.txt", "v1");
			// The application (this process) runs: the files stay in _update.
			NewUpdater(url, Process.GetCurrentProcess().ProcessName).Update();
			// Download succeeded but installation stopped, so the target still has v1 and the new
			// file waits in _update.
			Assert.Equal((int)Updater.UpdaterStatus.InstallationStopped, Last);
			Assert.Equal("v1", Read("App.txt"));
			Assert.Equal("v2", Read("_update/App.txt"));

			// A new process starts with an empty file list; clearing ufl reproduces that here.
			Updater.ufl.Clear();				// /i runs in a new process
			CommandLineApp(url);				// /i url path culture process
			NewUpdater().Automatic();
			Assert.Equal("v2", Read("App.txt"));
			Assert.Equal("lib", Read("bin/Lib.dll"));
			Assert.Equal((int)Updater.UpdaterStatus.Finished, Last);
			AssertNoLeftovers();
		}

		[Fact]
		public void CreatesTheUpdateListOfAFolder()
		{
			string folder = Path.Combine(dir, "release"), list = Path.Combine(dir, "Update.xml");
			Put("a.txt", "a", folder); Put("sub/B.txt", "b", folder);
			var u = NewUpdater();
			// For CreateUpdateInfo, XmlURL is the output file, and each file's URL is DownloadURL
			// plus its relative path with forward slashes.
			u.SourcePath = folder; u.XmlURL = list; u.DownloadURL = "http://127.0.0.1/app";
			u.CreateUpdateInfo();				// /c
			Assert.Equal((int)Updater.UpdaterStatus.Finished, Last);
			var b = XDocument.Load(list).Root.Elements("File").Single(f => (string)f.Element("Name") == "B.txt");
			Assert.Equal(2, XDocument.Load(list).Root.Elements("File").Count());
			Assert.Equal("sub", (string)b.Element("Path"));
			Assert.Equal("http://127.0.0.1/app/sub/B.txt", (string)b.Element("URL"));
			Assert.Equal(Hash("b"), (string)b.Element("Hash"));

			// A copy of the folder is up to date against its list.
			Put("a.txt", "a"); Put("sub/B.txt", "b");
			// The list just written is read back through a file URL, and the identical copy in
			// target must come out UpToDate.
			var check = NewUpdater(Url(list));
			check.CheckFiles();
			Assert.Equal((int)Updater.UpdaterStatus.UpToDate, check.updateState);
		}

		[Fact]
		public void CheckFiles_GivesEachFileItsStatusByHash()
		{
			string url = Serve("Same.txt=s", "Old.txt=new", "Missing.txt=m");
			Put("Same.txt", "s"); Put("Old.txt", "old");
			var u = NewUpdater(url);
			int reported = -1;
			u.FilesChecked += (s, e) => reported = e.NewFiles;
			u.CheckFiles();
			// Status per list entry in order: 0 for the matching file, 1 for a different hash, 2
			// for a missing file; NewFiles counts the last two.
			Assert.Equal(new[] { 0, 1, 2 }, Updater.ufl.Cast<UpdateFileItem>().Select(f => f.status));
			Assert.Equal(2, reported);
			Assert.Equal((int)Updater.UpdaterStatus.NewFiles, u.updateState);
		}

		[Fact]
		public void Download_WithWrongHashTriesThreeTimesThenFails()
		{
			string url = Serve("Good.txt=g", "!Bad.txt=b");
			Put("Good.txt", "old");
			// Good.txt stays "old" because one failed download stops installation of every file.
			NewUpdater(url).Update();
			Assert.Equal(3, events.Count(e => e.Message == Texts.GetString("Message_RetryingDownload")));
			Assert.Contains(events, e => e.Message == Texts.GetString("Message_DownloadFailed"));
			Assert.Equal("old", Read("Good.txt"));
			Assert.False(File.Exists(Path.Combine(target, "Bad.txt")));
			Assert.Equal((int)Updater.UpdaterStatus.Error, Last);
			AssertNoLeftovers();
		}

		[Fact]
		public void Download_ARetryThatSucceedsInstallsTheFile()
		{
			string url = Serve("App.txt=new");
			// The local path of the first entry's served file, taken from the list's URL element.
			string served = new Uri(XDocument.Load(new Uri(url).LocalPath).Root.Element("File").Element("URL").Value).LocalPath;
			File.Move(served, served + ".later");		// the first try finds nothing
			Put("App.txt", "old");
			Updater u = NewUpdater(url);
			// Added after NewUpdater's handler, so it runs once the retry message is recorded; it
			// restores the file so that retry finds it.
			u.StatusChanged += (s, e) => { if (e.Message == Texts.GetString("Message_RetryingDownload")) File.Move(served + ".later", served); };
			u.Update();
			Assert.Equal("new", Read("App.txt"));
			Assert.Equal((int)Updater.UpdaterStatus.Finished, Last);
			AssertNoLeftovers();
		}

		[Fact]
		public void Install_FailureRollsBackFromTheBackups()
		{
			string url = Serve("A.txt=new", "sub/B.txt=b");
			Put("A.txt", "old");
			// A plain file named "sub" blocks creating the folder, so installing B.txt fails after
			// A.txt may already have been replaced.
			Put("sub", "a file where the folder should be");	// sub/B.txt can't be written
			NewUpdater(url).Update();
			Assert.Equal("old", Read("A.txt"));
			Assert.Equal((int)Updater.UpdaterStatus.Error, Last);
			AssertNoLeftovers();
		}

		[Fact]
		public void CheckFiles_RefusesAPathLeavingTheTarget()
		{
			// "../Evil.txt" gives the Path "..", which points outside target; nothing is written
			// there and errorCode becomes Unknown.
			string url = Serve("../Evil.txt=x", "Ok.txt=ok");
			NewUpdater(url).Update();
			Assert.False(File.Exists(Path.Combine(dir, "Evil.txt")));
			Assert.Equal((int)Updater.UpdaterError.Unknown, Updater.errorCode);
			Assert.Equal((int)Updater.UpdaterStatus.Error, Last);
		}

		[Fact]
		public void CheckFiles_MissingListChangesNothing()
		{
			Put("App.txt", "v1");
			// The list URL names a file that does not exist, so no file list is obtained.
			NewUpdater(Url(Path.Combine(src, "none.xml"))).Update();
			Assert.Equal((int)Updater.UpdaterError.WebException, Updater.errorCode);
			Assert.Contains(events, e => e.Message == Texts.GetString("Message_NoConnection"));
			Assert.Equal((int)Updater.UpdaterStatus.Error, Last);
			Assert.Equal("v1", Read("App.txt"));
		}
	}
}
