using System;
using System.IO;
using System.Reflection;

namespace talveren
{
	public partial class Connect
	{
		/// <summary>
		///      Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		///      Receives notification that the host application has completed loading.
		/// </summary>
		/// <param term='custom'>
		///      Not used.
		/// </param>
		public void OnStartupComplete(ref System.Array custom)
		{
			try
			{
				// Paths come first: the error log and Options.Load need them.
				Assembly addIn = Assembly.GetExecutingAssembly();
				// CodeBase, not Location: a shadow-copied add-in runs from a cache folder without its files.
				Options.applicationPath = Path.GetDirectoryName(new Uri(addIn.CodeBase).LocalPath);
				Options.commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd('\\') + @"\" + Options.productMainName;
				Directory.CreateDirectory(Options.commonApplicationData);
				Options.errLogFileName = Options.commonApplicationData + @"\" + "error.log";
				Options.productVersion = addIn.GetName().Version;
				Options.outlookVersion = new Version(ApplicationObject.Version);

				// The licence type decides what Options.Load reads, so it is checked first.
				VersionCheck.checkLicense();
				Options.Load();

				LogForm = new frmLog();

				// Every explorer window, open now or opened later, gets its toolbar.
				explorers = (Microsoft.Office.Interop.Outlook.ExplorersClass)ApplicationObject.Explorers;
				explorers.NewExplorer += new Microsoft.Office.Interop.Outlook.ExplorersEvents_NewExplorerEventHandler(explorers_NewExplorer);
				activeExplorers = new ActiveExplorers();
				for (int i = 1; i <= explorers.Count; i++)
				{
					activeExplorers.Add(explorers[i]);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[Connect].OnStartupComplete", ex);
			}
		}
	}
}
