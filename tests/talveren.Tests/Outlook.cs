using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using OutlookHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace talveren.Tests
{
	/// <summary>
	/// One Outlook stand-in with the add-in loaded, shared by the whole run as in Outlook itself
	/// (the add-in keeps its state in statics): a fresh copy of the sample store and a fresh registry
	/// in the run's folder (test.runsettings), then Host.Start as OutlookHost.exe does.
	/// </summary>
	public static class Outlook
	{
		public static readonly Host Host;
		public static readonly string Store;
		public static readonly string Home = Path.GetFullPath("test-home");

		static Outlook()
		{
			if (Directory.Exists(Home)) Directory.Delete(Home, true);
			Directory.CreateDirectory(Home);
			Store = Path.Combine(Home, "store");
			copy(Path.GetFullPath("sample-store"), Store);
			// the update check reads its file from this machine
			Directory.CreateDirectory(Path.Combine(Home, "downloads"));
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\talveren").SetValue("Download URL", new Uri(Path.Combine(Home, "downloads") + "/").AbsoluteUri);
			Microsoft.Office.Interop.Outlook.Ui.ShowWindows = false;
			Host = Host.Start(Store);
			Options.errSilentMode = true;
		}

		static void copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from)) copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		/// <summary>Answers each modal window (a dialog or a message box) that opens while action runs, and returns the first one's caption.</summary>
		public static string Answer(Action action, Action<Form> answer)
		{
			var seen = Application.OpenForms.Cast<Form>().ToList();
			string caption = null;
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !seen.Contains(x));
				if (f == null) return;
				t.Stop();
				seen.Add(f);
				caption = caption ?? f.Text;
				answer(f);
				t.Start();
			};
			t.Start();
			try { action(); }
			finally { t.Stop(); t.Dispose(); }
			return caption;
		}

		/// <summary>Answers Mono's file dialog with a path.</summary>
		public static void Type(Form dialog, string path)
		{
			All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
			Press(dialog, "Save", "Open");
		}

		/// <summary>Presses the first button with one of these captions.</summary>
		public static void Press(Form dialog, params string[] captions)
		{
			All(dialog).OfType<Button>().First(b => captions.Contains(b.Text.Replace("&", ""))).PerformClick();
		}

		static IEnumerable<Control> All(Control c)
		{
			foreach (Control x in c.Controls) { yield return x; foreach (Control y in All(x)) yield return y; }
		}
	}
}
