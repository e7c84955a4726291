/*
 * Wraps the Windows shell CD-burning COM object and holds per-folder auto-archiving settings read
 * from XML. CDBurner creates the COM object in its constructor, records whether a recordable drive
 * exists, its drive letter and the shell's staging burn folder, then exposes Burn to start burning
 * for a window handle and Clear to drop the COM reference. AutoArchiveFolder is a settings record:
 * LoadFromXML fills it from child element nodes, resolving rule names against a rule list passed
 * in, and Clone copies it with each rule cloned. Failures inside these methods are logged or
 * swallowed, so callers get default values rather than exceptions.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.Management;

using Outlook=Microsoft.Office.Interop.Outlook;

namespace talveren
{
	//----------------------------------------------------------------------------

	internal class CDBurner
	{
		public CDBurner()
		{
			try
			{
				// The CLSID is resolved to a COM type and instantiated; if this or any later step
				// throws, the empty catch leaves hasRecorder false and both strings empty, so
				// HasRecorder is what callers must check.
				Type CDBurnerType = Type.GetTypeFromCLSID(CLSID_CDBurn);
				this.cdBurner = (ICDBurn)Activator.CreateInstance(CDBurnerType);
				
				if (this.cdBurner.HasRecordableDrive())
				{
					this.hasRecorder = true;
					
					// The drive buffer's capacity of 10 matches the cch of 10 passed to
					// GetRecorderDriveLetter, which writes the letter into it.
					StringBuilder builderDrive = new StringBuilder(10);
					StringBuilder builderBurnFolder = new StringBuilder(1024);
					
					this.cdBurner.GetRecorderDriveLetter(builderDrive, 10);
					this.recorderDrive = builderDrive.ToString();
					
					// The returned HRESULT is ignored; the path is whatever the call wrote into
					// the 1024-character buffer.
					SHGetFolderPath(IntPtr.Zero, CSIDL_CDBURN_AREA, IntPtr.Zero, 0, builderBurnFolder);
					this.burnFolder = builderBurnFolder.ToString();
				}
			}
			catch
			{
			
			}
		}
		
		//--------------------------------

		public bool HasRecorder
		{
			get {return this.hasRecorder;}
		}
		
		//--------------------------------

		public string RecorderDrive
		{
			get {return this.recorderDrive;}
		}
		
		//--------------------------------

		public string BurnFolder
		{
			get {return this.burnFolder;}
		}

		//--------------------------------

		public void Burn(IntPtr h)
		{
			try
			{
				// If the constructor failed or Clear was called, cdBurner is null and this call
				// throws a NullReferenceException, which is logged instead of rethrown.
				this.cdBurner.Burn(h);
			}
			catch (Exception exc)
			{
				Log.writeError("[CDBurner].Burn", exc);
			}
		}
		
		//--------------------------------

		public void Clear()
		{
			try
			{
				// Only the field is cleared; HasRecorder, RecorderDrive and BurnFolder keep their
				// values, while later Burn calls just log an error.
				this.cdBurner = null;
			}
			catch
			{
			
			}
		}

		//--------------------------------

		[ComImport, Guid("3d73a659-e5d0-4d42-afc0-5121ba425c8d"),
		InterfaceType (ComInterfaceType.InterfaceIsIUnknown)]
		public interface ICDBurn
		{
			/// <summary>
			/// With an IUnknown-based ComImport interface the declared method order must match the
			/// native vtable order, so these three members cannot be reordered or have members
			/// inserted between them.
			/// </summary>
			void GetRecorderDriveLetter([MarshalAs(UnmanagedType.LPWStr)]
									StringBuilder pszDrive, uint cch);
			void Burn(IntPtr hwnd);
			bool HasRecordableDrive();
		}


		//--------------------------------

		[DllImport("shell32.dll")]
		public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder,
			IntPtr hToken, uint dwFlags, StringBuilder pszPath);

		Guid CLSID_CDBurn = new Guid("fbeb8a05-beee-4442-804e-409d6c4515e9");
		private const int CSIDL_CDBURN_AREA = 0x3b ;

		private ICDBurn cdBurner;
		private bool hasRecorder = false;
		private string recorderDrive = "";
		private string burnFolder = "";
	}

	//----------------------------------------------------------------------------

	public class AutoArchiveFolder
	{
		public AutoArchiveFolder()
		{
		
		}
		
		//--------------------------------

		public string Name
		{
			get {return name;}
			set {name = value;}
		}
		
		//--------------------------------

		public string EntryID
		{
			get {return entryID;}
			set {entryID = value;}
		}
		
		//--------------------------------

		public string StoreID
		{
			get {return storeID;}
			set {storeID = value;}
		}

		//--------------------------------

		public ArrayList Rules
		{
			get {return rules;}
			set {rules = value;}
		}
		
		//--------------------------------

		public int ArchivingTrigger
		{
			get {return archivingTrigger;}
			set {archivingTrigger = value;}
		}
		
		//--------------------------------

		public int ArchivingTriggerWeekDay
		{
			get {return archivingTriggerWeekDay;}
			set {archivingTriggerWeekDay = value;}
		}
		
		//--------------------------------

		public int ArchivingTriggerHours
		{
			get {return archivingTriggerHours;}
			set {archivingTriggerHours = value;}
		}
		
		//--------------------------------

		public int ArchivingTriggerMinutes
		{
			get {return archivingTriggerMinutes;}
			set {archivingTriggerMinutes = value;}
		}
		
		//--------------------------------

		public bool IncludeSubFolders
		{
			get {return includeSubFolders;}
			set {includeSubFolders = value;}
		}
		
		//--------------------------------

		public bool UseOutlookFolders
		{
			get {return useOutlookFolders;}
			set {useOutlookFolders = value;}
		}
		
		//--------------------------------

		public AutoArchiveFolder Clone()
		{
			// Starts from a fresh instance, so any field not reached before an exception keeps its
			// default, and the copy gets its own rules list holding clones rather than the
			// original rule objects.
			AutoArchiveFolder folder = new AutoArchiveFolder();
			
			try
			{
				folder.Name = this.name;
				folder.EntryID = this.entryID;
				folder.StoreID = this.storeID;

				foreach (ArchivingRule rule in this.rules)
				{
					folder.Rules.Add(rule.Clone());
				}
				
				folder.ArchivingTrigger = this.archivingTrigger;
				folder.ArchivingTriggerWeekDay = this.archivingTriggerWeekDay;
				folder.ArchivingTriggerHours = this.archivingTriggerHours;
				folder.ArchivingTriggerMinutes = this.archivingTriggerMinutes;
				folder.IncludeSubFolders = this.includeSubFolders;
				folder.UseOutlookFolders = this.useOutlookFolders;
			}
			catch(Exception exc)
			{
				Log.writeError("[AutoArchiveFolder].Clone", exc);
			}
			
			return folder;
		
		}
		
		//--------------------------------

		public override string ToString()
		{
			return name;
		}

		//--------------------------------

		public void LoadFromXML(XmlNodeList Nodes, ArrayList ArchivingRules)
		{
			try
			{
				// Only the listed element names are applied and others are ignored; a repeated
				// scalar element overwrites the earlier value, while ArchivingRules appends to
				// whatever Rules already holds. A conversion failure, such as "abc" in
				// ArchivingTriggerHours, ends the loop and keeps only the fields set before it.
				foreach (XmlNode N in Nodes)
				{
					switch (N.Name)
					{
						case "Name":
							this.name = N.InnerText.Trim();
							break;
						case "EntryID":
							this.entryID = N.InnerText.Trim();
							break;
						case "StoreID":
							this.storeID = N.InnerText.Trim();
							break;
						case "ArchivingTrigger":
							this.archivingTrigger = Convert.ToInt32(N.InnerText.Trim());
							break;
						case "ArchivingTriggerWeekDay":
							this.archivingTriggerWeekDay = Convert.ToInt32(N.InnerText.Trim());
							break;
						case "ArchivingTriggerHours":
							this.archivingTriggerHours = Convert.ToInt32(N.InnerText.Trim());
							break;
						case "ArchivingTriggerMinutes":
							this.archivingTriggerMinutes = Convert.ToInt32(N.InnerText.Trim());
							break;
						case "ArchivingRules":
							foreach (XmlNode N1 in N.ChildNodes)
							{
								if (N1.Name == "ArchivingRule")
								{
									// Each rule name is looked up in the supplied list; a null
									// result means no match, and that name is skipped.
									ArchivingRule rule = Options.GetArchivingRuleByName(ArchivingRules, N1.InnerText.Trim());
									if (rule != null)
									{
										this.Rules.Add(rule);
									}
								}
							}
							break;
						case "IncludeSubFolders":
							// Convert.ToBoolean accepts "true" or "false" in any letter case; any
							// other text throws and stops loading.
							this.includeSubFolders = Convert.ToBoolean(N.InnerText.Trim());
							break;
						case "UseOutlookFolders":
							this.useOutlookFolders = Convert.ToBoolean(N.InnerText.Trim());
							break;
					}
				}
			}
			catch(Exception exc)
			{
				Log.writeError("[AutoArchiveFolder].LoadFromXML", exc);
			}
		}		

		//---------------------------------
		
		private string name = "";
		private string entryID = "";
		private string storeID = "";
		/// <summary>
		/// Each instance starts with its own empty list, which lets Clone and LoadFromXML add to
		/// Rules without creating one first.
		/// </summary>
		private ArrayList rules = new ArrayList();

		private int archivingTrigger = 0;
		private int archivingTriggerWeekDay = -1;
		private int archivingTriggerHours = 0;
		private int archivingTriggerMinutes = 0;
		private bool includeSubFolders = false;
		private bool useOutlookFolders = false;
	}
}
