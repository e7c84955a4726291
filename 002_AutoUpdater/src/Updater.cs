/*
 * Keeps installed applications in step with a published file index, and can also build that index.
 * Applications are read from the registry key HKLM SOFTWARE\AutoUpdater into the static
 * updateApplications list, and Automatic runs each one through a cycle. In that cycle, CheckFiles
 * downloads the index, compares SHA-1 hashes with the local files and fills the static ufl list.
 * Next, download fetches changed files into an _update staging folder under the target, and
 * moveFiles copies them over, keeping each replaced original as a .u$$ backup that rollBack
 * restores and clearingUp deletes. Status and progress go out through three events; errorCode is
 * static and shared by every instance and the static download helper, and later steps check it
 * before running. LanguageCode must be assigned first, because it creates the resource manager
 * every status message reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AutoUpdater{
    /// <summary>
    /// Methods hand results to each other through updateState (the last status sent) and the static
    /// errorCode rather than through return values.
    /// </summary>
    public class Updater{
        /// <summary>
        /// Values of updateState and of status events; 101 and 102 are used only while building an
        /// index.
        /// </summary>
        public enum UpdaterStatus{
            NotStarted = 0,
            Started = 1,
            CheckConnection = 2,
            CheckingStatus = 3,
            UpToDate = 4,
            NewFiles = 5,
            Downloading = 6,
            DownloadComplete = 7,
            PreparingInstallation = 8,
            Installing = 9,
            RollingBack = 10,
            ClearingUp = 11,
            Finished = 12,
            GroupFinished = 13,
            InstallationStopped = 14,
            Canceled = 15,
            Error = 16,
            PreparingIndexCreation = 101,
            CreatingIndex = 102
        }
        private string application = "";
        private string sourcePath = "";
        private string downloadURL = "";
        private string xmlURL = "";
        private string targetPath = "";
        /// <summary>
        /// Staging folder for downloads and backups; it is assigned only by the TargetPath setter,
        /// as targetPath plus \_update.
        /// </summary>
        private string tempPath = "";
        /// <summary>
        /// Local path of the downloaded index, set by CheckFiles and deleted right after loading.
        /// </summary>
        private string xmlFileName = "";
        /// <summary>
        /// Files ready to install: raised by download for each verified file and by scanDirectory
        /// for each staged file found; moveFiles does nothing while it is zero.
        /// </summary>
        private int downloaded = 0;
        /// <summary>
        /// Files copied by moveFiles; rollBack uses it as its progress maximum and does nothing
        /// while it is zero.
        /// </summary>
        private int installed = 0;
        /// <summary>
        /// Last status sent through StatusChanged, or set directly by CheckFiles; Update, Install
        /// and the file loops branch on it.
        /// </summary>
        public int updateState = (int) UpdaterStatus.NotStarted;
        /// <summary>
        /// Progress of CreateUpdateInfo: files written so far, against the total that countFiles
        /// finds.
        /// </summary>
        private int processed = 0;
        private int processMaximun = 0;
        // Loc
        private static string languageCode = "";
        // Arrays
        public static ArrayList updateApplications = new ArrayList();
        /// <summary>
        /// Files of the current application, filled by CheckFiles from the index or by
        /// scanDirectory from the staging folder. Status codes: 0 unchanged, 1 changed, 2 missing,
        /// 10 ready to install, 11 original backed up, 12 original restored, -1 download failed.
        /// </summary>
        public static ArrayList ufl = new ArrayList();
        // Error codes
        public enum UpdaterError{
            NoError = 0,
            Canceled = 1,
            Unknown = 2,
            IncompatibleVersion = 3,
            WebException = 4
        }
        // Names the status window uses for the UpdaterStatus values
        public enum UpdateStates{
            none = UpdaterStatus.NotStarted,
            download_update_file = UpdaterStatus.Started,
            app_uptodate = UpdaterStatus.UpToDate,
            start_setup_file = UpdaterStatus.PreparingInstallation,
            success = UpdaterStatus.Finished,
            success_autoupdater = UpdaterStatus.GroupFinished,
            failed_appactive = UpdaterStatus.InstallationStopped,
            failed_user_cancelled = UpdaterStatus.Canceled,
            failed_download = UpdaterStatus.Error,
            /// <summary>
            /// Shares the value 15 with failed_user_cancelled, so the number alone cannot tell
            /// these two names apart.
            /// </summary>
            failed_offline = UpdaterStatus.Canceled
        }
        public enum ErrorCodes{
            success = UpdaterError.NoError,
            user_cancelled = UpdaterError.Canceled
        }
        // Statuses of the index creation
        public class Status{
            public const int Idle = (int) UpdaterStatus.NotStarted;
            public const int Start = (int) UpdaterStatus.PreparingIndexCreation;
            /// <summary>
            /// Index creation ends and aborts with the same values as an update run, Finished (12)
            /// and Canceled (15).
            /// </summary>
            public const int Finish = (int) UpdaterStatus.Finished;
            public const int Abort = (int) UpdaterStatus.Canceled;
        }
        /// <summary>
        /// Static, so Cancel, ClearError, every failure in any instance and the static downloadFile
        /// all write one shared value.
        /// </summary>
        public static int errorCode = (int) UpdaterError.NoError;
        // New files to download
        public static int newFiles = 0;
        // Wait to disable app
        public static bool wait = false;
        // Localization manager
        private static System.Resources.ResourceManager LocRM; 

        /// <summary>
        /// Resetting the shared errorCode also clears an error left by any other instance.
        /// </summary>
        public Updater(){
            errorCode = (int) UpdaterError.NoError;
        }

        #region Events y Delegates
        public event ChangedEventHandler StatusChanged; 
        public event ProgressEventHandler ProgressChanged;
        public event FilesCheckedEventHandler FilesChecked;

        /// <summary>
        /// updateState changes only when a StatusChanged handler is attached; without one, the
        /// checks on updateState in Update, Install and the file loops keep seeing the older value.
        /// </summary>
        private void sendStatusInformation(string group,string message, int status){
            StatusChangedEventArgs statusChanged = new StatusChangedEventArgs(group,message, status);
            if (StatusChanged!=null){
                StatusChanged(this, statusChanged);
                updateState = status;
            }
        }

        private void sendProgressInformation(int currentValue, int maximum){
            ProgressChangedEventArgs progressChanged = new ProgressChangedEventArgs(currentValue,maximum);
            if (ProgressChanged!=null) ProgressChanged(this,progressChanged);
        }

        /// <summary>
        /// Raised once at the end of CheckFiles with the count of changed or missing files, even
        /// when the index could not be downloaded.
        /// </summary>
        private void sendFilesChecked(int newFiles){
            FilesCheckedEventArgs filesChecked = new FilesCheckedEventArgs(newFiles);
            if (FilesChecked!=null) FilesChecked(this,filesChecked);
        }
        #endregion

        #region Properties

        /// <summary>
        /// LocRM is created only in this setter, so it must run before any method that reads
        /// localized strings; otherwise GetString throws and the surrounding catch records
        /// UpdaterError.Unknown.
        /// </summary>
        public string LanguageCode{
            get{return languageCode;}
            set{
                // An empty value falls back to en, the same default the registry loaders store and
                // read.
                if (value != String.Empty){
                    languageCode = value;
                }else{
                    languageCode = "en";
                }
                // Sets the UI culture of the calling thread only, so resource lookups return this
                // language only when made on this thread.
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(languageCode);
                LocRM = new System.Resources.ResourceManager("AutoUpdater.Localization",this.GetType().Assembly);
            }
        }

        public string SourcePath{
            get{return sourcePath;}
            set{sourcePath = value;}
        }

        public string TargetPath{
            get{return targetPath;}
            set{
                targetPath = value;
                // Example: C:\App\ gives tempPath C:\App\_update, and an empty target clears
                // tempPath. Automatic builds the same path to detect a staging folder left by an
                // earlier run.
                if (targetPath!= String.Empty) tempPath = targetPath.TrimEnd(new char[2]{'\\','/'}) + "\\_update"; else tempPath = "";
            }
        }

        public string DownloadURL{
            get{return downloadURL;}
            set{downloadURL = value;}
        }

        public string XmlURL{
            get{return xmlURL;}
            set{xmlURL = value;}
        }

        public string MainApplication{
            get{return application;}
            set{application = value;}
        }
        #endregion 

        public void ClearError(){
            errorCode = (int) UpdaterError.NoError;
        }

        /// <summary>
        /// The Canceled status also sets updateState when a handler is attached, which the loops in
        /// CheckFiles, download, scanDirectory and addFiles test; Automatic stops on the errorCode.
        /// </summary>
        public void Cancel(){
            errorCode = (int) UpdaterError.Canceled;
            sendStatusInformation("","",(int)UpdaterStatus.Canceled);
        }

        #region Static methods
        /// <summary>
        /// Rebuilds updateApplications from one subkey per application under
        /// SOFTWARE\AutoUpdater\Applications, creating the keys when absent. The language code goes
        /// into the static field only, so LanguageCode still has to be assigned to load resources.
        /// Any exception ends loading silently, keeping the entries read so far.
        /// </summary>
        public static void LoadRegistry(){
            try{
                RegistryKey reg = Microsoft.Win32.Registry.LocalMachine;
                try{
                    // OpenSubKey opens read-only; only a newly created key gets the default
                    // language value.
                    reg = reg.OpenSubKey(@"SOFTWARE\AutoUpdater");
                    if (reg==null){
                        reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AutoUpdater");
                        reg.SetValue("Language Code","en");
                    }
                }catch{}
                
                languageCode = reg.GetValue("Language Code","en").ToString();

                RegistryKey appsKey = reg.OpenSubKey(@"Applications");
                if (appsKey==null){
                    appsKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AutoUpdater\Applications");
                }
                // Cleared before reading, so repeated calls do not duplicate entries.
                updateApplications.Clear();
                if (appsKey.SubKeyCount>0){
                    string[] appsName = appsKey.GetSubKeyNames();    
                    foreach (string kName in appsName){
                        UpdateApplication ua = new UpdateApplication();
                        reg = appsKey.OpenSubKey(kName);
                        ua.name = kName;
                        // GetValue returns null for an absent value, so an entry without Path,
                        // AutoUpdate URL or Application throws here and stops the loading.
                        ua.path = reg.GetValue("Path").ToString();
                        ua.url = reg.GetValue("AutoUpdate URL").ToString();
                        ua.application = reg.GetValue("Application").ToString();
                        // Convert.ToBoolean takes True/False text or a number, where non-zero is
                        // true; an absent Update value gives false.
                        ua.update = Convert.ToBoolean(reg.GetValue("Update"));
                        updateApplications.Add(ua);
                    }
                }
                reg = null;
                appsKey = null;
            }catch(Exception){}
        }

        /// <summary>
        /// Same as LoadRegistry but reads only the subkey named applicationName. updateApplications
        /// then holds one entry, or none when that subkey is absent; CheckApplication works only
        /// with exactly one.
        /// </summary>
        public static void LoadRegistryApp(string applicationName){
            try{
                RegistryKey reg = Microsoft.Win32.Registry.LocalMachine;
                try{
                    reg = reg.OpenSubKey(@"SOFTWARE\AutoUpdater");
                    if (reg==null){
                        reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AutoUpdater");
                        reg.SetValue("Language Code","en");
                    }
                }catch{}
                
                languageCode = reg.GetValue("Language Code","en").ToString();

                RegistryKey appsKey = reg.OpenSubKey(@"Applications");
                if (appsKey==null){
                    appsKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AutoUpdater\Applications");
                }
                updateApplications.Clear();
                reg = appsKey.OpenSubKey(applicationName);
                if(reg != null){
                        UpdateApplication ua = new UpdateApplication();
                        reg = appsKey.OpenSubKey(applicationName);
                        ua.name = applicationName;
                        ua.path = reg.GetValue("Path").ToString();
                        ua.url = reg.GetValue("AutoUpdate URL").ToString();
                        ua.application = reg.GetValue("Application").ToString();
                        ua.update = Convert.ToBoolean(reg.GetValue("Update"));
                        updateApplications.Add(ua);
                }
                reg = null;
                appsKey = null;
            }catch(Exception){}
        }


        #endregion

        #region Automatic Update Method
        /// <summary>
        /// Runs every registered application through one cycle, with the autoupdater entry moved to
        /// the front. Each entry whose update flag is set gets a cleared errorCode and its own
        /// paths. A cancel ends the whole run; other errors are only stored in that entry's error
        /// field.
        /// </summary>
        public void Automatic(){
            try{
                // ** AutoUpdater First
                for (int i=0; i<updateApplications.Count; i++){
                    // Swaps any entry named autoupdater, in any letter case, into index 0.
                    // Example: [A, B, autoupdater] becomes [autoupdater, B, A] at i = 2.
                    if(((UpdateApplication)updateApplications[i]).name.ToLower()=="autoupdater" && i >0){
                        object o = updateApplications[0];
                        updateApplications[0] = updateApplications[i];
                        updateApplications[i] = o;
                    }
                }
                foreach(UpdateApplication ua in updateApplications){
                    // Sent for every entry, including ones whose update flag is off.
                    sendStatusInformation("",LocRM.GetString("lblTitle_Updating")+ " " + ua.name,(int)UpdaterStatus.Started);
                    if (ua.update){
                        // each application starts without the error of the one before
                        ClearError();
                        // setting basic properties
                        MainApplication = ua.application;
                        XmlURL = ua.url;
                        TargetPath = ua.path;
                        // Special management for AutoUpdater app
                        if (Application.ExecutablePath.ToLower().EndsWith("autoupdater.exe") && ua.name.ToLower() == "autoupdater"){
                            updateAutoUpdater();
                        }else if (Application.ExecutablePath.ToLower().EndsWith("autoupdater$.exe") && ua.name.ToLower() == "autoupdater"){
                            installAutoUpdater();
                        }else{
                            // checking if there is an aborted upgrade
                            if (Directory.Exists(ua.path.TrimEnd(new char[2] { '\\', '/' }) + "\\_update")){
                                // First reinstall aborted files
                                Install();
                            }else{
                                // new update otherwise
                                Update();
                            }
                        }
                        // Saved before the next entry clears errorCode.
                        ua.error = errorCode;
                    }
                    // check for cancellation or final error
                    if(errorCode==(int) UpdaterError.Canceled)break;
                }
                // finish notification
                if (updateApplications.Count>1)sendStatusInformation("","",(int)UpdaterStatus.GroupFinished);
            }catch(Exception){
                // Any exception here, such as a localized lookup before LanguageCode was set, ends
                // the run with Unknown.
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        #endregion

        #region Update
        /// <summary>
        /// Runs inside autoupdater.exe: checks and downloads its own files into the staging folder,
        /// then starts AutoUpdater$.exe with /au to install them, so the install runs from a
        /// different executable.
        /// </summary>
        private void updateAutoUpdater(){
            try{
                CheckFiles();
                if (errorCode == (int) UpdaterError.NoError){
                    // Without new files nothing is downloaded and the checks below report
                    // UpToDate.
                    if (updateState == (int) UpdaterStatus.NewFiles){
                        download();
                        
                        // Check temp autoupdater instance
                        Process[] ps_tempAU = Process.GetProcessesByName("autoupdater$");
                        // Ends any copy still running from an earlier run before its executable is
                        // deleted and replaced.
                        foreach (Process p in ps_tempAU) p.Kill();
                        File.Delete(targetPath + "\\AutoUpdater$.exe");
                        // Copies the currently installed autoupdater.exe, not the download; the
                        // downloaded files stay staged for the copy to install.
                        File.Copy(targetPath + "\\autoupdater.exe", targetPath + "\\AutoUpdater$.exe");
                        if (File.Exists(targetPath + "\\AutoUpdater$.exe")){
                            Process.Start(Path.GetFullPath(targetPath + "\\AutoUpdater$.exe"), "/au");
                        }
                        // Clearing every update flag makes Automatic skip all remaining
                        // applications in this process.
                        foreach(UpdateApplication up in updateApplications){
                            up.update = false;
                        }
                    }
                }
                // Picks UpToDate, Finished, Canceled or Error from errorCode and updateState,
                // tested in that order.
                if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.UpToDate) sendStatusInformation("","",(int) UpdaterStatus.UpToDate);
                else if (errorCode==(int) UpdaterError.NoError) sendStatusInformation("","",(int) UpdaterStatus.Finished);
                    else if (errorCode==(int) UpdaterError.Canceled) sendStatusInformation("","",(int) UpdaterStatus.Canceled);
                        else sendStatusInformation("","",(int) UpdaterStatus.Error);
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        
        /// <summary>
        /// Runs inside AutoUpdater$.exe: ends the main autoupdater process, installs what the
        /// staging folder holds, cleans up, restarts AutoUpdater.exe with /au and clears every
        /// update flag so this copy does nothing more.
        /// </summary>
        private void installAutoUpdater(){
            try{
                // Case when autoupdater.exe has already been downloaded
                sendStatusInformation(LocRM.GetString("Status_PreparingInstallation"),LocRM.GetString("Status_PreparingInstallation"),(int) UpdaterStatus.PreparingInstallation);
                Process[] ps_mainAU = Process.GetProcessesByName("autoupdater");
                foreach (Process p in ps_mainAU) p.Kill();
                // Backs up the current AutoUpdater.exe into the staging folder; when
                // AutoUpdater.exe is staged, moveFiles deletes and recreates this same .u$$ name,
                // and scanDirectory ignores it.
                File.Delete(tempPath + "\\AutoUpdater.exe.u$$");
                File.Copy(targetPath + "\\AutoUpdater.exe", tempPath + "\\AutoUpdater.exe.u$$");
                // scanning downloaded files
                scanDirectory(tempPath,tempPath);
                if (errorCode == (int) UpdaterError.NoError && downloaded >0){
                    // moving files
                    moveFiles();
                    // rollback if error
                    if (errorCode!=(int) UpdaterError.NoError) rollBack();
                    // clearing...
                    sendStatusInformation(LocRM.GetString("Status_Finishing"),LocRM.GetString("Message_RemovingFiles"),(int) UpdaterStatus.ClearingUp);
                    clearingUp();
                    // The main updater is restarted only after a run that found staged files.
                    if (File.Exists(targetPath + "\\AutoUpdater.exe")){
                        Process.Start(Path.GetFullPath(targetPath + "\\AutoUpdater.exe"), "/au");
                    }
                    foreach(UpdateApplication up in updateApplications){
                        up.update = false;
                    }
                }
                    
                if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.UpToDate) sendStatusInformation("","",(int) UpdaterStatus.UpToDate);
                else if (errorCode==(int) UpdaterError.NoError) sendStatusInformation("","",(int) UpdaterStatus.Finished);
                else if (errorCode==(int) UpdaterError.Canceled) sendStatusInformation("","",(int) UpdaterStatus.Canceled);
                else sendStatusInformation("","",(int) UpdaterStatus.Error);
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        
        /// <summary>
        /// Full cycle for one application: CheckFiles, download into the staging folder, moveFiles
        /// when the application is not running, and rollBack after any error.
        /// </summary>
        public void Update(){
            try{
                // Checking files
                CheckFiles();
                // checking for errors
                if (errorCode == (int) UpdaterError.NoError){
                    // if there are new files... Downloading
                    if (updateState == (int) UpdaterStatus.NewFiles){
                        download();
                        // if there is any new file..., checking if the aplication is active ...
                        if (errorCode==(int) UpdaterError.NoError && downloaded >0 && applicationActive() == false ){
                            // ... otherwise install the files
                            sendStatusInformation(LocRM.GetString("Status_PreparingInstallation"),LocRM.GetString("Status_PreparingInstallation"),(int) UpdaterStatus.PreparingInstallation);
                            // Skipped while the application runs: updateState then stays at
                            // DownloadComplete, the staged files are kept and the result is
                            // InstallationStopped, and the next Automatic run finds the staging
                            // folder and calls Install.
                            moveFiles();
                        }
                        // rollback if error was found
                        if (errorCode!=(int) UpdaterError.NoError) rollBack();
                        // clearing...
                        if (updateState != (int) UpdaterStatus.DownloadComplete || errorCode!=(int) UpdaterError.NoError ){
                            // Cleanup runs once moveFiles has changed updateState to Installing,
                            // or after any error, deleting the .u$$ backups and the staging
                            // folder.
                            sendStatusInformation(LocRM.GetString("Status_Finishing"),LocRM.GetString("Message_RemovingFiles"),(int) UpdaterStatus.ClearingUp);
                            clearingUp();
                        }
                    }
                }
                // Picks UpToDate, InstallationStopped for files left staged, Finished, Canceled or
                // Error, tested in that order.
                if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.UpToDate) sendStatusInformation("","",(int) UpdaterStatus.UpToDate);
                else if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.DownloadComplete) sendStatusInformation("","",(int) UpdaterStatus.InstallationStopped);
                else if (errorCode==(int) UpdaterError.NoError) sendStatusInformation("","",(int) UpdaterStatus.Finished);
                    else if (errorCode==(int) UpdaterError.Canceled) sendStatusInformation("","",(int) UpdaterStatus.Canceled);
                        else sendStatusInformation("","",(int) UpdaterStatus.Error);
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        #endregion

        #region Install
        /// <summary>
        /// Installs files already in the staging folder, such as those left when Update found the
        /// application running; every file found there is taken as ready to install.
        /// </summary>
        public void Install(){
            try{
                // Case when tempfolder already contains files
                sendStatusInformation(LocRM.GetString("Status_PreparingInstallation"),LocRM.GetString("Status_PreparingInstallation"),(int) UpdaterStatus.PreparingInstallation);
                // Adds each staged file to ufl with status 10 and counts it in downloaded.
                scanDirectory(tempPath,tempPath);
                // With no staged files or a running application nothing moves, updateState stays
                // PreparingInstallation, and the checks below report InstallationStopped.
                if (errorCode == (int) UpdaterError.NoError && downloaded >0 && applicationActive() == false){
                    moveFiles();
                    if (errorCode!=(int) UpdaterError.NoError) rollBack();
                    // clearing...
                    if (updateState != (int) UpdaterStatus.DownloadComplete || errorCode!=(int) UpdaterError.NoError ){
                        sendStatusInformation(LocRM.GetString("Status_Finishing"),LocRM.GetString("Message_RemovingFiles"),(int) UpdaterStatus.ClearingUp);
                        clearingUp();
                    }
                }
                if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.UpToDate) sendStatusInformation("","",(int) UpdaterStatus.UpToDate);
                else if (errorCode==(int) UpdaterError.NoError && updateState == (int) UpdaterStatus.PreparingInstallation) sendStatusInformation("","",(int) UpdaterStatus.InstallationStopped);
                else if (errorCode==(int) UpdaterError.NoError) sendStatusInformation("","",(int) UpdaterStatus.Finished);
                else if (errorCode==(int) UpdaterError.Canceled) sendStatusInformation("","",(int) UpdaterStatus.Canceled);
                else sendStatusInformation("","",(int) UpdaterStatus.Error);
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        #endregion


        #region CheckFiles
        /// <summary>
        /// Only checks for new files, for the single application that LoadRegistryApp left in
        /// updateApplications; with any other count it does nothing.
        /// </summary>
        public void CheckApplication(){
            try{
                if(updateApplications.Count == 1){
                    UpdateApplication ua = (UpdateApplication)updateApplications[0];
                    // setting basic properties
                    MainApplication = ua.application;
                    XmlURL = ua.url;
                    TargetPath = ua.path;
                    CheckFiles();
                    ua = null;
                }
                
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        /// <summary>
        /// Downloads the index to update.xml in the target folder and reads each File element's
        /// Name, Path, URL and Hash. It sorts every file into ufl by comparing that hash with the
        /// local copy. It ends by setting updateState to UpToDate or NewFiles, with the count of
        /// changed or missing files in the static newFiles.
        /// </summary>
        public void CheckFiles(){
            try{
                sendStatusInformation(LocRM.GetString("Status_PreparingInstallation"),LocRM.GetString("Status_PreparingInstallation"),(int) UpdaterStatus.CheckingStatus);
                // Example: target C:\App gives C:\App, a backslash, the empty subpath, another
                // backslash, then update.xml.
                xmlFileName = getFullFileName(targetPath,"","update.xml");
                if (File.Exists(xmlFileName)) File.Delete(xmlFileName);

                // Downloading validation xml_file
                if (downloadFile(xmlURL,xmlFileName)==true){
                    XmlDocument xml_doc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities referenced
                    // by the downloaded document.
                    xml_doc.XmlResolver = null;
                    newFiles = 0;
                    xml_doc.Load(xmlFileName);
                    try{
                        // The index is already in memory, so the local file is deleted at once; a
                        // failed delete is ignored.
                        File.Delete(xmlFileName); 
                    }catch{}

                    XmlElement xRoot = xml_doc.DocumentElement;
                    // GetElementsByTagName matches File elements at any depth below the root.
                    XmlNodeList xnl = xRoot.GetElementsByTagName("File");
                    ufl.Clear();
                    foreach (XmlNode xn in xnl){
                        try{
                            // Stops after Cancel; files not yet checked are left out of ufl.
                            if (updateState == (int) UpdaterStatus.Canceled) break;
                            UpdateFileItem ufi = new UpdateFileItem();
                            ufi.name = xn.SelectSingleNode("Name").InnerText;
                            ufi.path = xn.SelectSingleNode("Path").InnerText;
                            ufi.url = xn.SelectSingleNode("URL").InnerText;
                            ufi.hash = xn.SelectSingleNode("Hash").InnerText;
                            string fullFile = getFullFileName(targetPath,ufi.path,ufi.name);
                            // The final and the staging location must each lie strictly inside
                            // their base folder. A Path or Name such as ..\x that resolves outside
                            // is skipped and sets errorCode to Unknown, which later keeps Update
                            // from downloading.
                            if (!isInsideFolder(targetPath, fullFile) || !isInsideFolder(tempPath, getFullFileName(tempPath,ufi.path,ufi.name))){
                                errorCode = (int) UpdaterError.Unknown;
                                continue;
                            }
                            if (File.Exists(fullFile)){
                                // getFileHash produces the same dash-joined SHA-1 text the index
                                // builder writes, so a match counts as unchanged.
                                if (ufi.hash == getFileHash(fullFile)){
                                    ufi.status = 0; // it exists and is updated
                                }else{
                                    ufi.status = 1; // it exists but needs updating
                                    newFiles++;
                                }
                            }else{
                                ufi.status = 2; // it doesn't exist, has to be downloaded
                                newFiles++;
                            }
                            ufl.Add(ufi);
                            sendStatusInformation(LocRM.GetString("Status_FileChecking"),ufi.name,(int) UpdaterStatus.CheckingStatus);
                            // The maximum is the number of File elements, counted again on each
                            // pass.
                            sendProgressInformation(ufl.Count,xRoot.GetElementsByTagName("File").Count);
                            
                            if (errorCode == (int) UpdaterError.Canceled)break;

                        }catch{
                            // A File element lacking a child makes SelectSingleNode return null
                            // and throws above; that entry is skipped and the error recorded, but
                            // checking goes on.
                            errorCode = (int) UpdaterError.Unknown;
                        }
                    }
                    // Set directly, so this holds even without a StatusChanged handler; skipped
                    // entries are not counted, and errorCode carries their failure.
                    if (newFiles == 0) updateState = (int) UpdaterStatus.UpToDate; else updateState = (int) UpdaterStatus.NewFiles;
                }else{
                    // downloadFile has already set errorCode to WebException or Unknown.
                    sendStatusInformation(LocRM.GetString("Message_NoConnection"),LocRM.GetString("Message_NoConnection"),(int) UpdaterStatus.Error);
                }
                sendFilesChecked(newFiles);
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        #endregion

        #region Other Methods
        /// <summary>
        /// Builds the index file from SourcePath: countFiles sets the progress maximum, then
        /// addFiles writes one File element per file. XmlURL serves as the local output file and
        /// DownloadURL as the base of each file's URL. Exceptions reaching this method go to a
        /// message box rather than errorCode.
        /// </summary>
        public void CreateUpdateInfo(){
            try{
                processMaximun = 0;
                processed = 0;
                sendStatusInformation(LocRM.GetString("Status_PreparingIndexCreation")," ",(int) UpdaterStatus.PreparingIndexCreation);
                countFiles(sourcePath,ref processMaximun);
                sendStatusInformation(LocRM.GetString("Status_IndexCreation")," ",(int) UpdaterStatus.CreatingIndex);
                XmlTextWriter xw;
                // Given a file name, XmlTextWriter creates or overwrites that file, in UTF-8.
                xw = new XmlTextWriter (xmlURL, System.Text.Encoding.UTF8);
                xw.Formatting = Formatting.Indented;
                xw.WriteStartDocument();
                xw.WriteStartElement("AutoUpdateInfo");
                
                // Passing sourcePath as both root and starting folder makes every Path relative to
                // it.
                addFiles(xw, sourcePath, sourcePath, downloadURL);

                xw.WriteEndElement();
                xw.Flush();
                xw.Close();
                sendStatusInformation(processed.ToString() + " "+ LocRM.GetString("Status_Processed1") + " " + processMaximun.ToString() + " " + LocRM.GetString("Status_Processed2")," ",(int) UpdaterStatus.Finished);
                
            }catch(Exception ex){
                MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// Returns true while a process named MainApplication is running; GetProcessesByName
        /// matches names without the .exe extension.
        /// </summary>
        private Boolean applicationActive(){
            Boolean result = false;
            Process[] ps = Process.GetProcessesByName(application);
            // With wait set, polls once a second up to 60 times, about a minute, for the
            // application to exit before answering.
            if (wait){
                int counter = 0;
                while (ps.Length > 0 && counter < 60){
                System.Threading.Thread.Sleep(1000);
                    counter++;
                    ps = Process.GetProcessesByName(application);
                }
            }

            if (ps.Length > 0){
                result = true;
                ps = Process.GetProcessesByName(application);
            }
            return result;
        }

        /// <summary>
        /// Writes a File element for each file in targetDirectory, then recurses into subfolders
        /// with the same root and rootURL, so each Path stays relative to root.
        /// </summary>
        private void addFiles (XmlTextWriter xw,string root, string targetDirectory,string rootURL){
            try{
                char[] trimChar = {'\\', '/', ' '};
                string path = ""; string url = "";
                root = root.TrimEnd(trimChar);
                DirectoryInfo di = new DirectoryInfo(targetDirectory);

                FileInfo[] subFiles = di.GetFiles();
                foreach (FileInfo fi in subFiles){
                    if (updateState == (int) UpdaterStatus.Canceled) break;
                    if (File.Exists(fi.FullName)){
                        // Example: root C:\Src and file C:\Src\bin\a.dll give Path bin; a file
                        // directly in root gives an empty Path.
                        path = fi.DirectoryName.Replace(root,"").Trim(trimChar);
                        if (path != String.Empty){
                            // A base containing http is joined with / and its backslashes become
                            // /; any other base is joined with backslashes as a file path.
                            // Example: base R, Path bin and a.dll give R/bin/a.dll.
                            if (rootURL.ToLower().IndexOf("http")>-1)
                                url = (rootURL.Trim(trimChar) + "/" + path + "/" + fi.Name).Replace('\\','/');
                            else
                                url = (rootURL.Trim(trimChar) + "\\" + path + "\\" + fi.Name).Replace('/','\\');
                        }else{
                               if (rootURL.ToLower().IndexOf("http")>-1)
                                url = rootURL.Trim(trimChar) + "/" + fi.Name;
                                else
                                url = rootURL.Trim(trimChar) + "\\" + fi.Name;
                        }
                        xw.WriteStartElement("File");
                        xw.WriteElementString("Name",fi.Name);
                        xw.WriteElementString("Path",path);
                        xw.WriteElementString("URL",url);
                        // The same hash format that CheckFiles and download compare against.
                        xw.WriteElementString("Hash",getFileHash(fi.FullName));
                        xw.WriteEndElement();
                        sendProgressInformation(++processed,processMaximun);
                    }

                }
                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo di2 in subDirs){
                    addFiles(xw,root,di2.FullName,rootURL);
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        #endregion 
            

        #region Underthehood methods
        /// <summary>
        /// Lists the files already in the staging folder tree into ufl with status 10 and counts
        /// them in downloaded, recursing with the same root so each path stays relative to it.
        /// </summary>
        private void scanDirectory (string root, string targetDirectory){
            try{
                char[] trimChar = {'\\', '/', ' '};
                // Full path form, so it matches the full DirectoryName values below.
                root = Path.GetFullPath(root).TrimEnd(trimChar);
                DirectoryInfo di = new DirectoryInfo(targetDirectory);

                FileInfo[] subFiles = di.GetFiles();
                foreach (FileInfo fi in subFiles){
                    if (updateState == (int) UpdaterStatus.Canceled) break;
                    // .u$$ files are backups of replaced originals, not files to install.
                    if (File.Exists(fi.FullName) && !(fi.Name.EndsWith(".u$$"))){
                        // found!
                        UpdateFileItem ufi = new UpdateFileItem();
                        ufi.name = fi.Name;
                        ufi.path = fi.DirectoryName.Replace(root,"").Trim(trimChar);
                        ufi.status =10;
                        ufl.Add(ufi);
                        downloaded++;
                    }
                }                
                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo di2 in subDirs){
                    scanDirectory (root, di2.FullName);
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }
        
        /// <summary>
        /// Downloads each file marked 1 or 2 to the same relative place under the staging folder,
        /// trying up to three times until its hash matches the index. It stops at the first file
        /// that fails or on cancel. DownloadComplete is sent only while errorCode is still NoError.
        /// </summary>
        private void download(){
            try{
                string targetFile = "";
                sendStatusInformation(LocRM.GetString("Status_Downloading"),LocRM.GetString("Status_PreparingDownload"),(int) UpdaterStatus.Downloading);
                // Removes whatever an earlier run left in the staging folder; a failed delete is
                // ignored.
                if (Directory.Exists(tempPath)){
                    try{
                        Directory.Delete(tempPath,true);
                    }catch{}
                }
                sendProgressInformation(0,ufl.Count);
                int counter = 0;
                foreach(UpdateFileItem ufi in ufl){
                    counter++;
                    if (ufi.status == 1 || ufi.status == 2){
                        try{
                            targetFile = getFullFileName(tempPath,ufi.path,ufi.name);
                            // Creates the file's subfolder inside the staging folder.
                            checkPath(targetFile);
                            sendStatusInformation(LocRM.GetString("Status_Downloading"),ufi.name + " " + LocRM.GetString("Status_Downloading"),(int) UpdaterStatus.Downloading);
                            int tries = 1;
                            
                            // Ends on a verified file, after the third try, or once updateState
                            // becomes Canceled.
                            while (ufi.status < 10 && (tries<=3 && updateState != (int) UpdaterStatus.Canceled)){
                                downloadFile(ufi.url,targetFile);
                                if (ufi.hash == getFileHash(targetFile)){
                                    ufi.status = 10;
                                    downloaded++;
                                    // a failed try before this one no longer counts
                                    if (errorCode != (int) UpdaterError.Canceled) errorCode = (int) UpdaterError.NoError;
                                }else{
                                    sendStatusInformation(LocRM.GetString("Status_Downloading"),LocRM.GetString("Message_RetryingDownload"),(int) UpdaterStatus.Downloading);
                                }
                                tries++;
                            }
                            // After three failed tries the file is marked -1 and errorCode set to
                            // Unknown, which breaks the loop below.
                            if(ufi.status<10){
                                ufi.status = -1;
                                errorCode = (int) UpdaterError.Unknown;
                                sendStatusInformation(LocRM.GetString("Status_Downloading"),LocRM.GetString("Message_DownloadFailed"),(int) UpdaterStatus.Downloading);
                                
                            }
                        }catch{
                            ufi.status = -1;
                        }
                    }
                    // Progress advances for every ufl entry, including unchanged ones that need no
                    // download.
                    sendProgressInformation(counter,ufl.Count);
                    if (errorCode!=(int) UpdaterError.NoError  || updateState == (int) UpdaterStatus.Canceled) break;
                }
                
                
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
            if (errorCode == (int) UpdaterError.NoError ) sendStatusInformation(LocRM.GetString("Status_Downloading"),LocRM.GetString("Message_DownloadComplete"),(int) UpdaterStatus.DownloadComplete);
            
        }

        /// <summary>
        /// Copies the response body of souce to target in 128-byte blocks, creating or overwriting
        /// target. On failure it returns false and sets the shared errorCode: WebException for
        /// network failures, Unknown for anything else. WebRequest.Create picks the handler from
        /// the URI scheme, so web and file locations both work.
        /// </summary>
        private static Boolean downloadFile(string souce, string target){
            try{
                WebRequest myWebRequest = WebRequest.Create(souce);
                WebResponse myWebResponse = myWebRequest.GetResponse();
                BinaryReader reader = new BinaryReader(myWebResponse.GetResponseStream(), Encoding.UTF8);
                FileStream outputStream = new FileStream(target, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(outputStream);
                byte[] buff = new byte[128];
                int bytesRead = 0;
                // Read may return fewer bytes than asked, so a short block writes only bytesRead
                // bytes.
                while((bytesRead = reader.Read(buff,0,128))>0){
                    if (bytesRead < 128){
                        writer.Write(buff,0, bytesRead);
                    }else{
                        writer.Write(buff);
                    }
                }
                reader.Close();
                writer.Close();
                myWebResponse.Close();
                return true;
            }catch(System.Net.WebException){
                errorCode = (int) UpdaterError.WebException;
                return false;
            }catch(Exception){
                errorCode = (int) UpdaterError.Unknown;
                return false;
            }
        }

        /// <summary>
        /// Installs each status-10 file from the staging folder into the target. An existing target
        /// file is first moved to name.u$$ beside the staged copy and marked 11, which is what
        /// rollBack restores. An exception stops the loop with errorCode Unknown, and the files
        /// done so far stay for the caller's rollBack.
        /// </summary>
        private void moveFiles(){
            try{
                if (downloaded > 0){
                    sendStatusInformation(LocRM.GetString("Status_Installation"),LocRM.GetString("Status_Installation"),(int) UpdaterStatus.Installing);
                    string downloadedFile;string finalPath;string tempFile;

                    foreach(UpdateFileItem ufi in ufl){
                        if (ufi.status == 10){
                            sendStatusInformation(LocRM.GetString("Status_Installation"),ufi.name + " " + LocRM.GetString("Status_Installation"),(int) UpdaterStatus.Installing);
                            downloadedFile = getFullFileName(tempPath,ufi.path,ufi.name);
                            finalPath = getFullFileName(targetPath,ufi.path,ufi.name);
                            tempFile = getFullFileName(tempPath,ufi.path,ufi.name + ".u$$");
                            if (File.Exists(downloadedFile)){
                                if (File.Exists(finalPath)){
                                    // Removes a backup from an earlier try, because File.Move
                                    // fails when the destination exists.
                                    File.Delete(tempFile);
                                    File.Move(finalPath,tempFile);
                                    ufi.status = 11;
                                }
                                checkPath(finalPath);
                                // Copied rather than moved, so the staged file stays until
                                // clearingUp.
                                File.Copy(downloadedFile,finalPath);
                                
                                installed++;
                            }
                            // Counts installed files against the number staged.
                            sendProgressInformation(installed,downloaded);
                        }
                    }
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        /// <summary>
        /// Puts back every original that moveFiles backed up (status 11), counting progress down
        /// from installed. Files that had no original are never marked 11 and stay in the target.
        /// </summary>
        private void rollBack(){
            try{
                int counter = installed;
                if (installed > 0){
                    sendStatusInformation(LocRM.GetString("Status_RollingBack"),LocRM.GetString("Status_RollingBack"),(int) UpdaterStatus.RollingBack);
                    sendProgressInformation(counter, installed);
                    string finalPath;string tempFile;
                    foreach(UpdateFileItem ufi in ufl){
                        if (ufi.status == 11){
                            finalPath = getFullFileName(targetPath,ufi.path,ufi.name);
                            tempFile = getFullFileName(tempPath,ufi.path,ufi.name + ".u$$");
                            
                            if (File.Exists(tempFile)){
                                // The new file is deleted first, because File.Move cannot
                                // overwrite.
                                File.Delete(finalPath);
                                File.Move(tempFile,finalPath);
                                ufi.status = 12;
                            }
                            sendProgressInformation(--counter, installed);
                        }
                    }
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        /// <summary>
        /// Deletes every .u$$ backup under the target folder, including those in the staging folder
        /// beneath it, then the staging folder itself; a failed folder delete is ignored.
        /// </summary>
        private void clearingUp(){
            try{
                clearDirectory(targetPath,targetPath);
                if (Directory.Exists(tempPath)){
                    try{
                        Directory.Delete(tempPath,true);
                    }catch{}
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        /// <summary>
        /// Recursively deletes *.u$$ files below targetDirectory; an error sets Unknown, and
        /// deletions already done stand.
        /// </summary>
        private void clearDirectory (string root, string targetDirectory){
            try{
                root = root.TrimEnd(new char[]{'\\'});
                string[] files = Directory.GetFiles(targetDirectory,"*.u$$");
                foreach (string file in files){
                    File.Delete(file);
                }
                string[] directories = Directory.GetDirectories(targetDirectory);
                foreach (string directory in directories){
                    clearDirectory(root, directory);
                }

            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }

        }

        /// <summary>
        /// Makes sure the folder of a file path exists. Example: C:\App\_update\bin\a.dll creates
        /// C:\App\_update\bin. Only backslashes count as separators, and errors give false.
        /// </summary>
        private static Boolean checkPath(string path){
            Boolean result = false;
            try{
                int last  = path.LastIndexOf("\\");
                if (last > -1) path = path.Substring(0, last);
                if (Directory.Exists(path)){
                    result = true;
                }else{
                    Directory.CreateDirectory(path);
                    if (Directory.Exists(path)) result = true;
                }
            }catch{}
            return result;
        }

        /// <summary>
        /// Joins with backslashes after trimming trailing spaces and backslashes. Example:
        /// (C:\App\, bin, a.dll) gives C:\App\bin\a.dll, and an empty SubPath leaves two
        /// backslashes before the name.
        /// </summary>
        private static string getFullFileName(string MainPath, string SubPath, string Filename){
            return MainPath.TrimEnd(new char[2]{' ','\\'}) +  "\\" + SubPath.TrimEnd(new char[2]{' ','\\'}) + "\\" + Filename;
        }

        /// <summary>
        /// True only when fullFile, once .. and relative parts are resolved, lies strictly below
        /// baseFolder, compared without letter case. The added backslash keeps a sibling such as
        /// C:\AppX from passing for C:\App, and the length test rejects the folder itself.
        /// </summary>
        private static bool isInsideFolder(string baseFolder, string fullFile){
            string basePath = Path.GetFullPath(baseFolder.TrimEnd(new char[2]{' ','\\'}) + "\\");
            string filePath = Path.GetFullPath(fullFile);
            return filePath.Length > basePath.Length && filePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds the number of files in root and all its subfolders to fileCount, giving
        /// CreateUpdateInfo its progress maximum.
        /// </summary>
        private void countFiles (string root, ref int fileCount){
            try{
                
                root = root.TrimEnd(new char[3]{'\\','/',' '});
                DirectoryInfo di = new DirectoryInfo(root);
                fileCount += di.GetFiles().Length;
                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo di2 in subDirs){
                    countFiles(di2.FullName,ref fileCount);
                }
            }catch{
                errorCode = (int) UpdaterError.Unknown;
            }
        }

        /// <summary>
        /// Reads the whole file into one buffer of its length and returns its SHA-1 as dash-joined
        /// decimal bytes; gives an empty string when the file is absent or cannot be read.
        /// </summary>
        private static string getFileHash(string filePath){
            string result = "";
            try{
                FileInfo fi = new FileInfo(filePath);
                if (File.Exists(filePath)==true){
                    FileStream fs = fi.OpenRead();
                    byte[] buffer = new byte[fi.Length];
                    fs.Read(buffer,0, (int) fi.Length);
                    fs.Close();
                    SHA1Managed sha1Hasher = new SHA1Managed();
                    result = getHashToString(sha1Hasher.ComputeHash(buffer));
                }
                fi = null;
            }catch{}
            return result;
        }

        /// <summary>
        /// Example: bytes 10, 255 and 3 give -10-255-3, trimmed to 10-255-3. Bytes are unpadded
        /// decimal, so the text length varies.
        /// </summary>
        private static string getHashToString(byte[] data){
            string result = "";
            try{
                for (int i=0; i<data.Length;i++ ){
                    result += "-" + data[i].ToString();
                }
                result = result.Trim(new char[1]{'-'});
            }catch(Exception){}
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Handler types for the three events that Updater raises.
    /// </summary>
    public delegate void ChangedEventHandler(object sender, StatusChangedEventArgs e);
    public delegate void FilesCheckedEventHandler(object sender, FilesCheckedEventArgs e);
    public delegate void ProgressEventHandler(object sender, ProgressChangedEventArgs e);
}
