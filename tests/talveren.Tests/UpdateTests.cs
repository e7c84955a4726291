using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace talveren.Tests
{
	public class UpdateTests
	{
		// a folder of its own: the run's "Download URL" folder stays empty for the check at start (see below)
		static readonly string Downloads = Directory.CreateDirectory(Path.Combine(Outlook.Home, "update")).FullName;
		static readonly string Url = new Uri(Downloads + "/").AbsoluteUri;

		// the check at start, on a thread of its own, deletes the update file in the temp folder that a test downloads
		// and then reads; it ends failing on that empty folder (errorCode): the tests start after it
		static UpdateTests()
		{
			SpinWait.SpinUntil(() => Updater.errorCode != 0, 60000);
		}

		// writes the product's update file (talveren_en.xml) and its installer (capitals: saved and started under that name)
		static void serve(string name, string version)
		{
			string installer = Path.Combine(Downloads, "Talveren-Test-Setup.exe");
			File.WriteAllBytes(installer, new byte[40000]);
			File.WriteAllText(Path.Combine(Downloads, "talveren_en.xml"), "<XML_DIZ_INFO><Program_Info><Program_Name>" + name
				+ "</Program_Name><Program_Version>" + version + "</Program_Version></Program_Info><Web_Info><Download_URLs><Primary_Download_URL>"
				+ new Uri(installer).AbsoluteUri + "</Primary_Download_URL></Download_URLs></Web_Info></XML_DIZ_INFO>");
		}

		[Fact]
		public void UpdateMenuDownloadsANewerVersionAndMarksItsInstallation()
		{
			Version v = Options.productVersion;
			string url = Options.downloadURL;
			Options.downloadURL = Url;
			serve("talveren", v.Major + "." + (v.Minor + 1) + ".0");
			try
			{
				Assert.True(Outlook.Host.Click("miUpdate"));
				Assert.Equal("talveren Update (1)", Outlook.Host.Explorer.CommandBars.FindControl("miUpdate").Caption);
				Assert.Equal(40000, new FileInfo(Options.updateFileName).Length);
				// the progress window's install button: the installer starts when the add-in unloads
				frmDownloadProgress progress = Application.OpenForms.OfType<frmDownloadProgress>().Single();
				((Button)progress.Controls["btnStartInstallation"]).PerformClick();
				Assert.True(Connect.StartInstallation);

				// the same version: "up to date"
				serve("talveren", v.ToString());
				Assert.NotNull(Outlook.Answer(() => Outlook.Host.Click("miUpdate"), f => f.Close()));
				Assert.Equal("talveren Update", Outlook.Host.Explorer.CommandBars.FindControl("miUpdate").Caption);
			}
			finally
			{
				Connect.StartInstallation = false;
				Options.downloadURL = url;
				File.Delete(Options.updateFileName);
			}
		}

		// newer: same major and a higher minor, or the same minor and a higher build; a foreign name answers nothing (-1)
		[Theory]
		[InlineData("talveren", "2.4.0", 1)]
		[InlineData("talveren", "2.3.5", 1)]
		[InlineData("talveren", "2.3.4", 0)]
		[InlineData("talveren", "2.2.9", 0)]
		[InlineData("talveren", "3.0.0", 0)]
		[InlineData("other", "2.4.0", -1)]
		public void CheckComparesTheVersionOfTheProductsUpdateFile(string name, string version, int newFiles)
		{
			serve(name, version);
			Updater updater = new Updater("talveren", "en", new Version(2, 3, 4));
			updater.DownloadURL = Url;
			int answer = -1;
			updater.FilesChecked += (s, e) => answer = e.NewFiles;
			updater.CheckApplication();
			Assert.Equal(newFiles, answer);
		}
	}
}
