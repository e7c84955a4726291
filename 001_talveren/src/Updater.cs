/*
 * Checks for a newer product version by downloading an XML descriptor named after the product and
 * language from DownloadURL into the temp folder. It then reads the program name, version and
 * primary download URL from that descriptor. CheckApplication sets updateState and raises
 * FilesChecked with 1 or 0. StartUpdate runs that check and, when newer files are found, downloads
 * the installer with a progress form to the path stored in Options.updateFileName. Download
 * failures surface only through the static errorCode, which every instance shares and each
 * constructor resets to 0. DownloadURL must be set before checking.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace talveren
{
	///<summary>
	/// Check for updates and start installer
	///</summary>
	public class Updater 
	{
		#region enums
		///<summary>
		///Errorcodes
		///</summary>
		public enum UpdaterError
		{
			NoError = 0,
			Canceled,
			Unknown,
			IncompatibleVersion,
			WebException
		}

		///<summary>
		///The current status
		///</summary>
		public enum UpdaterStatus
		{
			NotStarted = 0,
			Started,
			CheckConnection,
			CheckingStatus,
			UpToDate,
			NewFiles,
			Downloading,
			DownloadComplete,
			PreparingInstallation,
			Installing,
			RollingBack,
			ClearingUp,
			Finished,
			GroupFinished,
			Canceled,
			Error,
			/// <summary>
			/// These two are numbered explicitly, apart from the sequential 0 to 15 range above.
			/// </summary>
			PreparingIndexCreation = 101,
			CreatingIndex = 102
		}
		#endregion
		#region local vars
		private string		productMainName = "";
		private string		productLanguageCode = "en";

		private frmDownloadProgress	downloadProgressForm;
		private Version		productVersion;
		private string		downloadURL = "";
		private string		updateURL = "";
		private string		updateFileName = "";
		private Version		updateVersion;

		/// <summary>
		/// Static, so it is shared by every Updater; downloadFile and StartUpdate write
		/// UpdaterError values into it.
		/// </summary>
		public static int	errorCode;
		public static int	newFiles;
		/// <summary>
		/// Holds an UpdaterStatus cast to int; CheckApplication writes it and StartUpdate reads it.
		/// </summary>
		public int			updateState;
		#endregion
		#region Events /Delegates
		private FilesCheckedEventHandler filesCheckedEvent;
		#endregion
		#region properties
		///<summary>
		///Returns the name of the product
		///</summary>
		public string ProductMainName 
		{
			get { return productMainName; } 
			set { productMainName = value;}
		}
		///<summary>
		///Returns the language code of the product
		///</summary>
		public string ProductLanguageCode
		{
			get { return productLanguageCode; } 
			set { productLanguageCode = value;}
		}
		///<summary>
		/// the version of the product
		///</summary>
		public Version ProductVersion
		{
			get {return productVersion;}
			set {productVersion = value;} 
		}
		///<summary>
		/// the Downloadurl of the product
		///</summary>
		public string DownloadURL
		{
			get {return downloadURL;}
			set {downloadURL = value;}
		}
		///<summary>
		/// the name of the downloadfile (primary link)
		///</summary>
		public string UpdateFileName
		{
			get {return updateFileName;}
			set {updateFileName = value;}
		}
		#endregion
		///<summary>
		///Initialize the updater
		///</summary>
		///<param name="ProductName">the name of the product</param>
		///<param name="ProductLanguageCode">the language code of the product</param>
		///<param name="ProductVersion">the version of the product</param>
		public Updater(string ProductName, string ProductLanguageCode, Version ProductVersion) 
		{
			productMainName = ProductName;
			productLanguageCode = ProductLanguageCode;
			productVersion = ProductVersion;
			errorCode = 0;
		}
		
		///<summary>
		///Is raised if we find some newer files
		///</summary>
		public event FilesCheckedEventHandler FilesChecked
		{
			// Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
			// cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {filesCheckedEvent += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{filesCheckedEvent -= value;}
		}

		///<summary>
		///raises the filesChecked event
		///</summary>
		private void sendFilesChecked(int newFiles)
		{
			FilesCheckedEventArgs e = new FilesCheckedEventArgs(newFiles);
			// With no subscribers the args object is built but nothing is raised.
			if (filesCheckedEvent != null) filesCheckedEvent(this, e);
		}

		///<summary>
		///Destroy all instance vars
		///</summary>
		public void Cleanup() 
		{
			try 
			{
				productVersion = null;
				updateVersion = null;
				downloadProgressForm = null;
			} 
			catch(Exception e) 
			{
				Log.writeError("[Updater].Cleanup",e);
			}
		}
		
		///<summary>
		///Checks if there is a new product available
		///</summary>
		public void CheckApplication() 
		{
			try 
			{
				string xmlFileName ="";
				string xmlfilePath;
				// For example, base "base/upd/" with product "Tool" and language "en" gives
				// "base/upd/Tool_en.xml"; TrimEnd('/') avoids a double slash.
				xmlFileName = downloadURL.TrimEnd('/') +"/"+ productMainName +"_"+ productLanguageCode +".xml";
				// The index of the last slash or backslash keeps "/Tool_en.xml", and Trim('/')
				// drops the leading slash, giving the temp folder plus "Tool_en.xml".
				xmlfilePath = System.IO.Path.GetTempPath() + xmlFileName.Substring(xmlFileName.Replace(@"\","/").LastIndexOf("/")).Trim('/');
				if (File.Exists(xmlfilePath)) File.Delete(xmlfilePath);
				if (this.downloadFile(xmlFileName,xmlfilePath,false)) 
				{
					XmlDocument currentVersionStatus = new XmlDocument();
					// A null resolver stops Load from fetching external DTDs or entities named in
					// the descriptor.
					currentVersionStatus.XmlResolver = null;
					currentVersionStatus.Load(xmlfilePath);
					// A failed delete is ignored because the document is already in memory.
					try
					{
						File.Delete(xmlfilePath);
					}
					catch
					{
					}
					// A missing node yields null; the NullReferenceException that follows lands in
					// the outer catch.
					XmlNode productInfo = currentVersionStatus.SelectSingleNode("XML_DIZ_INFO/Program_Info");
					XmlNode productVersionNode = productInfo.SelectSingleNode("Program_Version");
					updateURL = currentVersionStatus.SelectSingleNode("XML_DIZ_INFO/Web_Info/Download_URLs/Primary_Download_URL").InnerText;
					updateFileName = updateURL.Substring(updateURL.Replace(@"\","/").LastIndexOf("/")).Trim('/');
					// The installer is named like the descriptor: last URL segment, placed in the
					// temp folder.
					updateFileName = System.IO.Path.GetTempPath() + updateFileName;
					Options.updateFileName = updateFileName;
					// On a name mismatch, updateState keeps its old value and no event is raised.
					if (productInfo.SelectSingleNode("Program_Name").InnerText == productMainName) 
					{
						updateVersion = new Version(productVersionNode.InnerText.Trim());
						// Only the same major version qualifies; newer means a higher minor, or
						// the same minor with a higher build, and revision is ignored. Product
						// 2.3.5 against 2.3.7 gives NewFiles; against 3.0.0 or 2.2.9 it gives
						// UpToDate.
						if (productVersion.Major == updateVersion.Major && (productVersion.Minor<updateVersion.Minor || (productVersion.Minor==updateVersion.Minor && productVersion.Build<updateVersion.Build))) 
						{
							updateState = (int)UpdaterStatus.NewFiles;
							sendFilesChecked(1);
						}
						else 
						{
							updateState = (int)UpdaterStatus.UpToDate;
							sendFilesChecked(0);
						}
					}
					currentVersionStatus = null;
					productInfo =  null;
					productVersionNode = null;
				}
			} 
			catch(Exception)
			{
				// Any parse, lookup or version-format failure reports UpToDate without raising the
				// event or setting errorCode.
				updateState = (int)UpdaterStatus.UpToDate;
			}
		}


		///<summary>
		///Checks for an update and starts the application
		///</summary>
		public void StartUpdate() 
		{
			try 
			{
				Connect.StartInstallation = false;
				CheckApplication();
				// The installer is downloaded only when the check flagged NewFiles and read a URL.
				// The result is ignored, so failure shows only in errorCode.
				if (updateState == (int)UpdaterStatus.NewFiles && updateURL!=string.Empty) 
				{
					this.downloadFile(this.updateURL,Options.updateFileName,true);
				}
			}
			catch(Exception e) 
			{
				errorCode = (int)UpdaterError.Unknown;
				Log.writeError("[Updater].StartUpdate",e);
			}			
		}


		///<summary>
		///download some file
		///</summary>
		///<param name="souce"></param>
		///<param name="target"></param>
		///<param name="showProgress"></param>
		///<returns></returns>
		private bool downloadFile(string souce, string target, bool showProgress)
		{
			try
			{
				WebRequest	httpReq = WebRequest.Create(souce);
				WebResponse httpResp = httpReq.GetResponse();
				
				// Only Read(byte[]) is used, so the UTF8 encoding has no effect on the bytes
				// copied.
				BinaryReader webReader = new BinaryReader(httpResp.GetResponseStream(), System.Text.Encoding.UTF8);
				// FileMode.Create overwrites any existing file at the target.
				FileStream downLoad = new FileStream(target, FileMode.Create);
				BinaryWriter diskWriter = new BinaryWriter(downLoad);

				int i;
				byte[] byBuff = new byte[128];

				if (showProgress)
				{
					using (new EnableThemingInScope(true))
					{
						downloadProgressForm = new frmDownloadProgress("Update " + productMainName);
						// ContentLength is -1 when the response states no length, and that value
						// becomes the maximum.
						downloadProgressForm.ProgressMaximum = (int)httpResp.ContentLength;
						// updateVersion is set by CheckApplication before StartUpdate asks for
						// progress here.
						downloadProgressForm.Info1 = Options.resourceManager.GetString("downloadInfo1") + ": " + productMainName +" "+updateVersion.ToString() ;
						downloadProgressForm.Info2 = Options.resourceManager.GetString("downloadInfo2") +  updateFileName + Options.resourceManager.GetString("downloadInfo3");
						downloadProgressForm.Show();
						Application.DoEvents();
					}
				} 

				// Reads up to 128 bytes per pass until Read returns 0 at end of stream.
				while ((i = webReader.Read(byBuff,0,128)) > 0) 
				{
					// A short read writes only i bytes, so stale buffer bytes are not appended.
					// For example, 300 bytes arrive as 128, 128 and 44.
					if (i < 128) 
					{
						diskWriter.Write(byBuff,0,i);
					}
					else 
					{
						diskWriter.Write(byBuff);
					}
					if (showProgress) 
					{
						downloadProgressForm.Increment(i);
					}
				}
				webReader.Close();
				diskWriter.Close();
				httpResp.Close();

				if (showProgress) 
				{
					downloadProgressForm.ChangeProgressState();
				}
				return true;
			} 
			catch (System.Net.WebException) 
			{
				// Network failures are told apart from all other failures through errorCode.
				errorCode = (int)UpdaterError.WebException;
				return false;
			}
			catch (Exception) 
			{
				errorCode = (int)UpdaterError.Unknown;
				return false;
			}
		}

		///<summary>
		///Returns the full filename
		///</summary>
		///<param name="MainPath"></param>
		///<param name="SubPath"></param>
		///<param name="Filename"></param>
		///<returns></returns>
		private static string getFullFileName(string MainPath, string SubPath, string Filename) 
		{
			// For example, ("C:\App\ ", "bin", "x.dll") gives "C:\App\bin\x.dll". An empty SubPath
			// gives "C:\App\x.dll" because the trailing backslash is trimmed again.
			return (MainPath.TrimEnd(' ','\\') + @"\" + SubPath).TrimEnd(' ','\\') + @"\" + Filename;
		}
	}

	/// <summary>
	/// Carries the count passed to FilesChecked: 1 when CheckApplication finds an update, 0 when up
	/// to date.
	/// </summary>
	public class FilesCheckedEventArgs : System.EventArgs
	{
		private int newFiles;
		public FilesCheckedEventArgs(int newFiles)
		{
			this.newFiles = newFiles;
		}
		/// <summary>
		/// Returns the count as text, such as "1".
		/// </summary>
		public override string ToString()
		{
			return newFiles.ToString();
		}
		public int NewFiles
		{get {return newFiles;}}
	}
}
