using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Resources;
using Extensibility;

namespace talveren
{
	/// <summary>
	///   The object for implementing an Add-in.
	/// </summary>
	[GuidAttribute("456D63A2-5512-493E-8D8D-C285B87A39F6"), ProgId("talveren.Connect")]
	public partial class Connect : Object, Extensibility.IDTExtensibility2
	{
		private Microsoft.Office.Interop.Outlook.ExplorersClass explorers;

		public static bool StartInstallation = false;
		public static AutoArchivingFolders AutoArchivingFolders = new AutoArchivingFolders();
		private ActiveExplorers activeExplorers;

		public static frmLog LogForm;
		public static Microsoft.Office.Interop.Outlook.Application ApplicationObject;
		
		/// <summary>
		///		Implements the constructor for the Add-in object.
		/// </summary>
		public Connect()
		{
		}

		/// <summary>
		///      Implements the OnConnection method of the IDTExtensibility2 interface.
		///      Receives notification that the Add-in is being loaded.
		/// </summary>
		/// <param term='application'>
		///      Root object of the host application.
		/// </param>
		/// <param term='connectMode'>
		///      Describes how the Add-in is being loaded.
		/// </param>
		/// <param term='addInInst'>
		///      Object representing this Add-in.
		/// </param>
		/// <param term='custom'>
		///      Not used.
		/// </param>
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, 
			object addInInst, ref System.Array custom)
		{
			try
			{
				// The host passes its Application object untyped; everything else in the add-in
				// reaches Outlook through this static.
				ApplicationObject = (Microsoft.Office.Interop.Outlook.Application)application;
	
				// On a normal startup the host calls OnStartupComplete itself; when loaded later,
				// such as from the COM add-ins dialog, that call never comes, so it is made here.
				if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
				{
					OnStartupComplete(ref custom);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[Connect].OnConnection", ex);
			}
		}

		/// <summary>
		///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
		///     Receives notification that the Add-in is being unloaded.
		/// </summary>
		/// <param term='disconnectMode'>
		///      Describes how the Add-in is being unloaded.
		/// </param>
		/// <param term='custom'>
		///      Not used.
		/// </param>
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
			try
			{
				// Set elsewhere to request an update; the update program is launched while the
				// host unloads the add-in.
				if (StartInstallation)
				{
					Process.Start(Options.updateFileName);
				}

				// Watchers are stopped before the references are dropped so no watch event fires
				// into a half-torn-down add-in.
				AutoArchivingFolders.StopWatching();

				AutoArchivingFolders = null;
				activeExplorers = null;
				ApplicationObject = null;
				LogForm = null;

				// COM references are released explicitly, then collected twice with finalizers in
				// between, so runtime callable wrappers freed by the first pass are finalized and
				// the host can exit.
				if ((explorers != null)) Marshal.ReleaseComObject(explorers);
				// ApplicationObject was already set to null above, so this release never runs as
				// the code stands.
				if ((ApplicationObject != null)) Marshal.ReleaseComObject(ApplicationObject);

				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			catch (Exception ex)
			{
				Log.writeError("[Connect].OnDisconnection", ex);
			}
		}

		private void explorers_NewExplorer(Microsoft.Office.Interop.Outlook.Explorer NewExplorer)
		{
			try
			{
				// Each explorer window opened after startup is registered so it gets the same
				// handling as those present at load.
				activeExplorers.Add(NewExplorer);
			}
			catch (Exception ex)
			{
				Log.writeError("[Connect].explorers_NewExplorer", ex);
			}	
		}


		/// <summary>
		///      Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		///      Receives notification that the application is being unloaded.
		/// </summary>
		/// <param term='custom'>
		///      Not used.
		/// </param>		
		public void OnBeginShutdown(ref System.Array custom)
		{
			try
			{
				// Guards against a shutdown notice arriving after OnDisconnection has already
				// cleared the watcher list.
				if (AutoArchivingFolders != null)
				{
					AutoArchivingFolders.ArchiveOnShutdown();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[Connect].OnBeginShutdown", ex);
			}
		}

		/// <summary>
		///     Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		///     Receives notification that the collection of Add-ins has changed.
		/// </summary>
		/// <param term='custom'>
		///      Not used.
		/// </param>		
		public void OnAddInsUpdate(ref System.Array custom)
		{}

	}
}
