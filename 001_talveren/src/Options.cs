/*
 * Keeps the add-in's settings in static fields and moves them between those fields and the current
 * user's registry key SOFTWARE\talveren, with a few values read from the same path under the local
 * machine key. Load fills the fields and writes defaults through Save first if the user key is
 * missing. It then rebuilds the template, rule and auto-archive-folder lists, and at its end
 * starts a background thread that collects the user's own sender addresses from Outlook and calls
 * Save again. Save deletes and recreates each subkey so the registry mirrors the in-memory lists.
 * CreateSupportInfo writes much of the same state to an XML file, and Cleanup drops the
 * references. All state is static and is read and written both by the caller of Load and by the
 * scan thread.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using Exception = System.Exception;

namespace talveren
{
	/// ---------------------------------------------------------------------------------------------
	/// <summary>
	///   Globale Objekte und Variablen, Speichern von Optionen, Sender-Emailadressen
	///   auslesen, speichern und laden
	/// </summary>
	/// ---------------------------------------------------------------------------------------------
    public class Options
    {
        /// <summary>
        /// Every member is static, so an instance carries no state of its own.
        /// </summary>
        public Options ()
        {

        } // Options


        ///--------------------------------------------------------------------------
        /// <summary>
		///   Bereinigen
		/// </summary>
        ///--------------------------------------------------------------------------
        public static void Cleanup ()
        {
            // Nulls the shared objects and lists, so only Load can be called afterwards with any
            // effect; Save and CreateSupportInfo would then throw on the null objects and only
            // log.
            try
            {
                resourceManager = null;
                productVersion = null;
                appointmentCreation = null;
                taskCreation = null;
                journalCreation = null;
                contactCreation = null;
                // Clear empties the list object itself, so any other holder of the same ArrayList
                // reference also sees it empty, not just this field.
                archivingTemplates.Clear();
                archivingTemplates = null;
                autoArchiveFolders.Clear ();
                autoArchiveFolders = null;
                customControls.Clear();
                customControls = null;
                customMenu = null;
            }
            catch (Exception exc)
            {
                // The first exception stops the sequence, so fields after the failing line keep
                // their references; the error is only logged.
                Log.writeError ("[Options].Cleanup", exc);
            }
        } // Cleanup


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   Optionen speichern
        /// </summary>
        ///--------------------------------------------------------------------------
        public static void Save ()
        {
            // Every value is written as a string through ToString, so booleans are stored as
            // "True" or "False" and integers as digits, which Load turns back with
            // Convert.ToBoolean and Convert.ToInt32.
            try
            {
                RegistryKey regHKCU;
                RegistryKey regKey1;

                // CreateSubKey opens the key writable and creates it if absent; this one handle is
                // the base for every subkey below.
                regHKCU = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren");
                regKey1 = regHKCU;

                regKey1.SetValue ("Language Code", languageCode.Trim ());
                regKey1.SetValue ("Error SilentMode", errSilentMode.ToString ());
                regKey1.SetValue ("Log", log.ToString ());
                regKey1.SetValue ("Log Body", logBody.ToString ());
                regKey1.SetValue ("Logfile", appLogFileName.Trim ());
                regKey1.SetValue ("Index", index.ToString ());
                regKey1.SetValue ("Index FileType", indexFileType.ToString ());
                regKey1.SetValue ("Default Filename", standardFileName);
                // defaultArchivingTemplate is the clone chosen by getDefaultArchivingTemplate, or
                // the initial empty ArchivingTemplate if no template name matched.
                regKey1.SetValue ("Default Archivingtemplate", defaultArchivingTemplate.Name);
                regKey1.SetValue ("Set Emaildate", setEmailDate.ToString ());
                regKey1.SetValue ("Set Flag", setFlagStatus.ToString ());
                regKey1.SetValue ("Check Identity", checkIdentity.ToString ());
                regKey1.SetValue ("Create Archivefolder", createArchiveFolder.ToString ());
                // Holds the comma-separated list built by the sender scan, so the scan's result
                // survives to the next Load.
                regKey1.SetValue ("Sender Emailaddresses", senderAddresses.ToString ());
                regKey1.SetValue ("Actions Defaultsource", actionsDefaultSource.ToString ());
                regKey1.SetValue ("Quick Select Reset", quickSelectReset.ToString ());
                regKey1.SetValue ("Quick Select Archiving Format", archivingFormat.ToString());
                regKey1.SetValue ("Quick Select Archiving Content", archivingContent.ToString());

                // Each list-like subkey is deleted and recreated so entries left from a longer
                // earlier list do not survive; the empty catch covers the case where the subkey
                // does not exist yet, which makes DeleteSubKeyTree throw.
                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("QuickSelectFormat");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("QuickSelectFormat");
                for (int i = 0; i < quickSelectFormatList.Count; i++)
                {
                    // Value names are one-based: with eight flags the values "1" to "8" are
                    // written, which are exactly the names Load reads back.
                    regKey1.SetValue ((i + 1).ToString (), quickSelectFormatList[i].ToString());
                }

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Appointment");
                }
                catch
                {
                }
                // Appointment, Task and Journal are all PlanerCreation objects and use identical
                // value names, so the three blocks differ only in subkey and source object.
                regKey1 = regKey1.CreateSubKey ("Appointment");
                regKey1.SetValue ("Use EmailSubject For Subject", appointmentCreation.useEmailSubject.ToString ());
                regKey1.SetValue ("Use EmailSender For Subject", appointmentCreation.useEmailSender.ToString ());
                regKey1.SetValue ("Body", appointmentCreation.bodyText);
                regKey1.SetValue ("Add EmailAddress To Body", appointmentCreation.addEmailAddress.ToString ());
                regKey1.SetValue ("Add ArchiveFolderLink To Body", appointmentCreation.addArchiveFolderLink.ToString ());
                regKey1.SetValue ("Add EmailBody To Body", appointmentCreation.addBodyText.ToString ());
                regKey1.SetValue ("Add Attachments", appointmentCreation.addAttachments.ToString ());
                regKey1.SetValue ("Show Item", appointmentCreation.showItem.ToString ());

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Task");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("Task");
                regKey1.SetValue ("Use EmailSubject For Subject", taskCreation.useEmailSubject.ToString ());
                regKey1.SetValue ("Use EmailSender For Subject", taskCreation.useEmailSender.ToString ());
                regKey1.SetValue ("Body", taskCreation.bodyText);
                regKey1.SetValue ("Add EmailAddress To Body", taskCreation.addEmailAddress.ToString ());
                regKey1.SetValue ("Add ArchiveFolderLink To Body", taskCreation.addArchiveFolderLink.ToString ());
                regKey1.SetValue ("Add EmailBody To Body", taskCreation.addBodyText.ToString ());
                regKey1.SetValue ("Add Attachments", taskCreation.addAttachments.ToString ());
                regKey1.SetValue ("Show Item", taskCreation.showItem.ToString ());

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Journal");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("Journal");
                regKey1.SetValue ("Use EmailSubject For Subject", journalCreation.useEmailSubject.ToString ());
                regKey1.SetValue ("Use EmailSender For Subject", journalCreation.useEmailSender.ToString ());
                regKey1.SetValue ("Body", journalCreation.bodyText);
                regKey1.SetValue ("Add EmailAddress To Body", journalCreation.addEmailAddress.ToString ());
                regKey1.SetValue ("Add ArchiveFolderLink To Body", journalCreation.addArchiveFolderLink.ToString ());
                regKey1.SetValue ("Add EmailBody To Body", journalCreation.addBodyText.ToString ());
                regKey1.SetValue ("Add Attachments", journalCreation.addAttachments.ToString ());
                regKey1.SetValue ("Show Item", journalCreation.showItem.ToString ());

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Contact");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("Contact");
                // Tag strings are stored as they are; Load reads each back with an empty string as
                // default.
                regKey1.SetValue ("Phone Tags", contactCreation.PhoneTags);
                regKey1.SetValue ("Mobile Tags", contactCreation.MobileTags);
                regKey1.SetValue ("Fax Tags", contactCreation.FaxTags);
                regKey1.SetValue ("Email Tags", contactCreation.EmailTags);
                regKey1.SetValue ("Web Tags", contactCreation.WebTags);
                regKey1.SetValue ("Show Item", contactCreation.showItem.ToString ());

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Templates Container");
                }
                catch
                {
                }

                // Numbering starts at 1 and only counts containers; the number becomes the value
                // name and, in Load, the first constructor argument of the rebuilt container.
                int no = 0;
                regKey1 = regKey1.CreateSubKey ("Templates Container");
                foreach (ArchivingTemplateContainer container in archivingTemplateContainers)
                {
                    no++;
                    // Each container writes its own file before its file name is recorded, so the
                    // registry lists only containers that have been saved in this pass.
                    container.Save ();
                    regKey1.SetValue (no.ToString (), container.FileName);
                }

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("Rules");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("Rules");
                RegistryKey regKey;
                foreach (ArchivingRule rule in archivingRules)
                {
                    // The rule name becomes the subkey name, so two rules with the same name share
                    // one subkey and the later rule's values win.
                    regKey = regKey1.CreateSubKey (rule.Name);
                    regKey.SetValue ("Execute All", rule.ExecuteAll.ToString ());
                    regKey.SetValue ("Sender Pattern", rule.SenderPattern);
                    regKey.SetValue ("Recipient Pattern", rule.RecipientPattern);
                    regKey.SetValue ("Subject Pattern", rule.SubjectPattern);
                    regKey.SetValue ("Body Pattern", rule.BodyPattern);
                    regKey.SetValue ("Attachment Pattern", rule.AttachmentPattern);
                    regKey.SetValue ("Item Types", rule.ItemTypePattern);
                    regKey.SetValue ("Read State", rule.ReadState.ToString ());
                    // A rule without template is stored with an empty name; Load resolves that
                    // name through GetArchivingTemplateByName, which yields null unless some
                    // template has an empty name.
                    if (rule.ArchivingTemplate != null)
                        regKey.SetValue ("Archiving Template", rule.ArchivingTemplate.Name);
                    else
                        regKey.SetValue ("Archiving Template", "");
                }

                regKey1 = regHKCU;
                try
                {
                    regKey1.DeleteSubKeyTree ("AutoArchive Folders");
                }
                catch
                {
                }
                regKey1 = regKey1.CreateSubKey ("AutoArchive Folders");
                {
                    foreach (AutoArchiveFolder folder in autoArchiveFolders)
                    {
                        // A folder's subkey is named after the folder and holds the Outlook store
                        // and entry IDs that Load hands to GetFolderFromID.
                        regKey = regKey1.CreateSubKey (folder.Name);
                        regKey.SetValue ("EntryID", folder.EntryID);
                        regKey.SetValue ("StoreID", folder.StoreID);
                        regKey.SetValue ("ArchivingTrigger", folder.ArchivingTrigger.ToString ());
                        regKey.SetValue ("ArchivingTriggerWeekDay", folder.ArchivingTriggerWeekDay.ToString ());
                        regKey.SetValue ("ArchivingTriggerHours", folder.ArchivingTriggerHours.ToString ());
                        regKey.SetValue ("ArchivingTriggerMinutes", folder.ArchivingTriggerMinutes.ToString ());
                        regKey.SetValue ("IncludeSubFolders", folder.IncludeSubFolders.ToString ());
                        regKey.SetValue ("UseOutlookFolders", folder.UseOutlookFolders.ToString ());
                        // Only rule names are stored, as empty subkeys; Load matches them against
                        // the rules read from the "Rules" key, so a folder rule is restored only
                        // if a rule with that name exists there.
                        regKey = regKey.CreateSubKey ("Rules");
                        foreach (ArchivingRule rule in folder.Rules)
                        {
                            regKey.CreateSubKey (rule.Name);
                        }
                    }
                }
                // Runs after every successful Save, including the saves made from the sender scan
                // thread.
                LocalizedValues.Load ();
            }
            catch (Exception exc)
            {
                Log.writeError ("[Options].Save", exc);
            }
        } // Save


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   Toolbar-Status speichern
        /// </summary>
        ///--------------------------------------------------------------------------
        public static void SaveToolbarState ()
        {
            // Writes only the four toolbar values; Save does not touch them, so toolbar state
            // reaches the registry only through this method.
            try
            {
                RegistryKey regHKCU;
                RegistryKey regKey1;

                regHKCU = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren");
                regKey1 = regHKCU;

                regKey1.SetValue ("Show Toolbar", showToolbar.ToString ());
                regKey1.SetValue ("Toolbar Position", toolbarPosition.ToString ());
                regKey1.SetValue ("Toolbar Row", toolbarRow.ToString ());
                regKey1.SetValue ("Toolbar Left", toolbarLeft.ToString ());
            }
            catch (Exception exc)
            {
                Log.writeError ("[Options].SaveToolbarState", exc);
            }
        } // SaveToolbarState


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   Optionen laden
        /// </summary>
        ///--------------------------------------------------------------------------
        public static void Load ()
        {
            // Load reads in a fixed order: language, plain options, templates, rules, then
            // auto-archive folders, because each later step looks up objects by name in lists
            // built by an earlier step.
            try
            {
                // The invalid character arrays are filled before anything else, so they are set
                // even if the rest of Load fails.
                invalidPathChars = Path.GetInvalidPathChars ();
                invalidFileNameChars = Path.GetInvalidFileNameChars ();

                RegistryKey regHKLM, regHKCU;
                RegistryKey regKey1, regKey2;

                // Ist ein CD-/DVD-Brenner vorhanden
                CDBurner oCD = new CDBurner ();
                // burningPath stays empty when no recorder is found, so it can be checked as a
                // string without consulting cdBurning.
                if (oCD.HasRecorder == true)
                {
                    cdBurning = true;
                    burningPath = oCD.BurnFolder;
                }
                else
                {
                    cdBurning = false;
                    burningPath = "";
                }
                oCD = null;

                // Sprachcode
                try
                {
                    // The machine-wide key is optional: if it is absent or any read fails, the
                    // empty catch leaves the defaults, and downloadURL can be changed only here.
                    regHKLM = Registry.LocalMachine;
                    regHKLM = regHKLM.OpenSubKey ("SOFTWARE\\talveren");
                    if (regHKLM != null)
                    {
                        // Sets culture and resources early from the machine value; the user value
                        // read further down overrides both when the user key exists.
                        languageCode = regHKLM.GetValue ("Language Code", "en").ToString ();
                        Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture (languageCode);
                        resourceManager = new ResourceManager ("talveren.Localization", System.Reflection.Assembly.GetExecutingAssembly ());

                        downloadURL = regHKLM.GetValue ("Download URL", "http://www.vendor.example/downloads/").ToString().Trim();
                    }
                }
                catch
                {
                    
                }

                regHKCU = Registry.CurrentUser.OpenSubKey ("SOFTWARE\\talveren");

                // On first run the user key does not exist, so Save writes the current field
                // defaults and creates it, and the key is then reopened for reading.
                if (regHKCU == null)
                {
                    // Standardwerte erstellen, falls Options-Key nicht vorhanden
                    Save ();
                    regHKCU = Registry.CurrentUser.OpenSubKey ("SOFTWARE\\talveren");
                }

				regKey1 = regHKCU;

                // A code such as "de" goes through CultureInfo.CreateSpecificCulture, which turns
                // a neutral name into a specific culture like de-DE for resource lookup.
                languageCode = regKey1.GetValue ("Language Code", "en").ToString ();

                Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture (languageCode);
                resourceManager = new ResourceManager ("talveren.Localization", System.Reflection.Assembly.GetExecutingAssembly ());

                // When a value is missing, GetValue returns the boxed default, which Convert
                // handles directly; a stored text that is not a valid boolean or number throws and
                // ends Load in the outer catch.
                showToolbar = Convert.ToBoolean (regKey1.GetValue ("Show Toolbar", true));
                toolbarPosition = Convert.ToInt32 (regKey1.GetValue ("Toolbar Position", 1));
                toolbarRow = Convert.ToInt32 (regKey1.GetValue ("Toolbar Row", -1));
                toolbarLeft = Convert.ToInt32 (regKey1.GetValue ("Toolbar Left", -1));
                errSilentMode = Convert.ToBoolean (regKey1.GetValue ("Error SilentMode", false));
                log = Convert.ToBoolean (regKey1.GetValue ("Log", false));
                logBody = Convert.ToBoolean (regKey1.GetValue ("Log Body", false));
                // licenseType must be set before Load runs; for type 1 logging is forced off
                // whatever the registry holds.
                if (licenseType == 1)
                    log = false;
                // The default log path is the Personal folder with trailing backslashes trimmed
                // plus the file name, e.g. "C:\Docs\" becomes "C:\Docs\talveren.log".
                appLogFileName = regKey1.GetValue ("Logfile", Environment.GetFolderPath (Environment.SpecialFolder.Personal).TrimEnd ('\\') + "\\talveren.log").ToString ();
                // Index settings are read only for license types 0 and 2; for other types index is
                // forced off and indexFileType keeps its previous value.
                if (licenseType == 0 || licenseType == 2)
                {
                    index = Convert.ToBoolean (regKey1.GetValue ("Index", false));
                    indexFileType = Convert.ToInt32 (regKey1.GetValue ("Index FileType", 0));
                }
                else
                    index = false;
                standardFileName = regKey1.GetValue ("Default Filename", "<@SUBJECT@> (<@SENDER@>)").ToString ();
                // Only the name is read here; the template object is resolved by
                // getDefaultArchivingTemplate once the containers have been loaded.
                defaultArchivingTemplateName = regKey1.GetValue ("Default Archivingtemplate", "").ToString ();
                setEmailDate = Convert.ToBoolean (regKey1.GetValue ("Set Emaildate", true));
                setFlagStatus = Convert.ToBoolean (regKey1.GetValue ("Set Flag", false));
                checkIdentity = Convert.ToBoolean (regKey1.GetValue ("Check Identity", false));
                createArchiveFolder = Convert.ToBoolean (regKey1.GetValue ("Create Archivefolder", false));
                senderAddresses = regKey1.GetValue ("Sender Emailaddresses", "").ToString ();
                // The scan runs in the background once Load is done. Its Save writes whatever
                // values the option fields hold at the moment it finishes.
                scanSenderAddressesThread = new Thread (new ThreadStart (checkSenderAddresses));
                actionsDefaultSource = Convert.ToInt32 (regKey1.GetValue ("Actions Defaultsource", 0));
                // applicationPath has to be set before Load, otherwise the file is looked up
                // relative to the root of the current drive.
                loadUnwantedStrings (applicationPath + "\\unwantedStrings.xml");
                quickSelectReset = Convert.ToInt32 (regKey1.GetValue ("Quick Select Reset", 0));
                archivingFormat = Convert.ToInt32 (regKey1.GetValue ("Quick Select Archiving Format", 8));
                archivingContent = Convert.ToInt32 (regKey1.GetValue ("Quick Select Archiving Content", 0));

                // The list is cleared first so that a repeated Load does not append a second set
                // of flags.
                quickSelectFormatList.Clear ();
                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("QuickSelectFormat");
                // A missing subkey is created through the full path on CurrentUser, which yields a
                // writable handle; every value is then absent and falls back to false.
                if (regKey1 == null)
                {
                    regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\QuickSelectFormat");
                }
                // Exactly eight flags are always read, so after Load the list holds eight booleans
                // regardless of what Save wrote.
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("1", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("2", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("3", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("4", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("5", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("6", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("7", false)));
                quickSelectFormatList.Add(Convert.ToBoolean (regKey1.GetValue ("8", false)));

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Appointment");
                if (regKey1 == null)
                    regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Appointment");
                appointmentCreation.useEmailSubject = Convert.ToBoolean (regKey1.GetValue ("Use EmailSubject For Subject", true));
                appointmentCreation.useEmailSender = Convert.ToBoolean (regKey1.GetValue ("Use EmailSender For Subject", false));
                // At least one source for the subject must be on: stored False for both becomes
                // subject true, sender false.
                if (appointmentCreation.useEmailSubject == false && appointmentCreation.useEmailSender == false)
                    appointmentCreation.useEmailSubject = true;
                appointmentCreation.bodyText = regKey1.GetValue ("Body", "").ToString ();
                appointmentCreation.addEmailAddress = Convert.ToBoolean (regKey1.GetValue ("Add EmailAddress To Body", true));
                appointmentCreation.addArchiveFolderLink = Convert.ToBoolean (regKey1.GetValue ("Add ArchiveFolderLink To Body", true));
                appointmentCreation.addBodyText = Convert.ToBoolean (regKey1.GetValue ("Add EmailBody To Body", false));
                appointmentCreation.addAttachments = Convert.ToBoolean (regKey1.GetValue ("Add Attachments", false));
                // The default for "Show Item" is true for appointments and contacts but false for
                // tasks and journals.
                appointmentCreation.showItem = Convert.ToBoolean (regKey1.GetValue ("Show Item", true));

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Task");
                if (regKey1 == null)
                    regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Task");
                taskCreation.useEmailSubject = Convert.ToBoolean (regKey1.GetValue ("Use EmailSubject For Subject", true));
                taskCreation.useEmailSender = Convert.ToBoolean (regKey1.GetValue ("Use EmailSender For Subject", false));
                if (taskCreation.useEmailSubject == false && taskCreation.useEmailSender == false)
                    taskCreation.useEmailSubject = true;
                taskCreation.bodyText = regKey1.GetValue ("Body", "").ToString ();
                taskCreation.addEmailAddress = Convert.ToBoolean (regKey1.GetValue ("Add EmailAddress To Body", true));
                taskCreation.addArchiveFolderLink = Convert.ToBoolean (regKey1.GetValue ("Add ArchiveFolderLink To Body", true));
                taskCreation.addBodyText = Convert.ToBoolean (regKey1.GetValue ("Add EmailBody To Body", false));
                taskCreation.addAttachments = Convert.ToBoolean (regKey1.GetValue ("Add Attachments", false));
                taskCreation.showItem = Convert.ToBoolean (regKey1.GetValue ("Show Item", false));

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Journal");
                if (regKey1 == null)
                    regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Journal");
                journalCreation.useEmailSubject = Convert.ToBoolean (regKey1.GetValue ("Use EmailSubject For Subject", true));
                journalCreation.useEmailSender = Convert.ToBoolean (regKey1.GetValue ("Use EmailSender For Subject", false));
                if (journalCreation.useEmailSubject == false && journalCreation.useEmailSender == false)
                    journalCreation.useEmailSubject = true;
                journalCreation.bodyText = regKey1.GetValue ("Body", "").ToString ();
                journalCreation.addEmailAddress = Convert.ToBoolean (regKey1.GetValue ("Add EmailAddress To Body", true));
                journalCreation.addArchiveFolderLink = Convert.ToBoolean (regKey1.GetValue ("Add ArchiveFolderLink To Body", true));
                journalCreation.addBodyText = Convert.ToBoolean (regKey1.GetValue ("Add EmailBody To Body", false));
                journalCreation.addAttachments = Convert.ToBoolean (regKey1.GetValue ("Add Attachments", false));
                journalCreation.showItem = Convert.ToBoolean (regKey1.GetValue ("Show Item", false));

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Contact");
                if (regKey1 == null)
                    regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Contact");
                contactCreation.PhoneTags = regKey1.GetValue ("Phone Tags", "").ToString ();
                contactCreation.MobileTags = regKey1.GetValue ("Mobile Tags", "").ToString ();
                contactCreation.FaxTags = regKey1.GetValue ("Fax Tags", "").ToString ();
                contactCreation.EmailTags = regKey1.GetValue ("Email Tags", "").ToString ();
                contactCreation.WebTags = regKey1.GetValue ("Web Tags", "").ToString ();
                contactCreation.showItem = Convert.ToBoolean (regKey1.GetValue ("Show Item", true));

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Templates Container");
                // A missing container key is created under the current user for license types 0
                // and 2 and under the local machine key otherwise; a failure there ends Load in
                // the outer catch.
                if (regKey1 == null)
                {
                    if (licenseType == 0 || licenseType == 2)
                        regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Templates Container");
                    else
                        regKey1 = Registry.LocalMachine.CreateSubKey ("SOFTWARE\\talveren\\Templates Container");
                }
                // Both lists are replaced, not cleared, so references held elsewhere to the old
                // lists keep the old contents.
                archivingTemplateContainers = new ArrayList ();
                archivingTemplates = new ArrayList ();
                foreach (string valueName in regKey1.GetValueNames ())
                {
                    string fileName = regKey1.GetValue (valueName, "").ToString ();
                    ArchivingTemplateContainer newContainer = new ArchivingTemplateContainer (valueName, fileName);
                    newContainer.Load ();
                    archivingTemplateContainers.Add (newContainer);
                    // Templates from all containers are flattened into one list in the order the
                    // registry returns the values, so with duplicate names the name lookups find
                    // the template of the earlier container.
                    archivingTemplates.AddRange (newContainer.ArchivingTemplates);
                }
                // Must run after archivingTemplates is filled, because it searches that list for
                // defaultArchivingTemplateName.
                getDefaultArchivingTemplate ();

                regKey1 = regHKCU;
                regKey1 = regKey1.OpenSubKey ("Rules");
                if (regKey1 == null)
                {
                    // The "Rules" key is created only for license types 0 and 2.
                    if (licenseType == 0 || licenseType == 2)
                        regKey1 = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\talveren\\Rules");
				}
                archivingRules = new ArrayList ();
                string[] subKeys = regKey1.GetSubKeyNames ();
                foreach (string subKey in subKeys)
                {
                    ArchivingRule newRule = new ArchivingRule ();
                    regKey1 = regHKCU;
                    // Each rule is reopened by its path from the user key because regKey1 is
                    // reused as the loop's working handle.
                    regKey1 = regKey1.OpenSubKey ("Rules\\" + subKey);
                    newRule.Name = subKey;
                    // ExecuteAll defaults to true and ReadState to 0 when the values are missing.
                    newRule.ExecuteAll = Convert.ToBoolean (regKey1.GetValue ("Execute All", true).ToString ());
                    newRule.SenderPattern = regKey1.GetValue ("Sender Pattern", "").ToString ();
                    newRule.RecipientPattern = regKey1.GetValue ("Recipient Pattern", "").ToString ();
                    newRule.SubjectPattern = regKey1.GetValue ("Subject Pattern", "").ToString ();
                    newRule.BodyPattern = regKey1.GetValue ("Body Pattern", "").ToString ();
                    newRule.AttachmentPattern = regKey1.GetValue ("Attachment Pattern", "").ToString ();
                    newRule.ItemTypePattern = regKey1.GetValue ("Item Types", "").ToString ();
                    newRule.ReadState = Convert.ToInt32 (regKey1.GetValue ("Read State", 0).ToString ());
                    // Resolves the stored template name against the templates loaded above; an
                    // unmatched name leaves ArchivingTemplate null.
                    newRule.ArchivingTemplate = GetArchivingTemplateByName (archivingTemplates, regKey1.GetValue ("Archiving Template").ToString ());
                    archivingRules.Add (newRule);
                }

				regKey1 = regHKCU;
				regKey1 = regKey1.OpenSubKey("AutoArchive Folders");
				if (regKey1 == null)
				{
					regKey1 = Registry.CurrentUser.CreateSubKey("SOFTWARE\\talveren\\AutoArchive Folders");
				}
				// A new list is built each time; folders not added here are lost from the registry
				// at the next Save, which rewrites the key from this list.
				autoArchiveFolders = new ArrayList();

				if (regKey1.SubKeyCount > 0)
				{
					Microsoft.Office.Interop.Outlook.MAPIFolder outlookFolder = null;
					subKeys = regKey1.GetSubKeyNames();
					foreach (string subKey in subKeys)
					{
						AutoArchiveFolder newFolder = new AutoArchiveFolder();
						regKey1 = regHKCU;
						regKey1 = regKey1.OpenSubKey("AutoArchive Folders\\" + subKey);
						newFolder.Name = subKey;
						newFolder.StoreID = regKey1.GetValue("StoreID").ToString();
						newFolder.EntryID = regKey1.GetValue("EntryID").ToString();
						newFolder.ArchivingTrigger = Convert.ToInt32(regKey1.GetValue("ArchivingTrigger", 0).ToString());
						newFolder.ArchivingTriggerWeekDay = Convert.ToInt32(regKey1.GetValue("ArchivingTriggerWeekDay", -1).ToString());
						newFolder.ArchivingTriggerHours = Convert.ToInt32(regKey1.GetValue("ArchivingTriggerHours", 0).ToString());
						newFolder.ArchivingTriggerMinutes = Convert.ToInt32(regKey1.GetValue("ArchivingTriggerMinutes", 0).ToString());
						newFolder.IncludeSubFolders = Convert.ToBoolean(regKey1.GetValue("IncludeSubFolders", false).ToString());
						newFolder.UseOutlookFolders = Convert.ToBoolean(regKey1.GetValue("UseOutlookFolders", false).ToString());
						// The folder's rule subkey names are matched against archivingRules, so
						// rules must be loaded before this block.
						regKey1 = regKey1.OpenSubKey("Rules");
						if (regKey1 == null)
						{
							regKey1 = Registry.CurrentUser.CreateSubKey("SOFTWARE\\talveren\\AutoArchive Folders\\" + subKey + "\\Rules");
						}
						foreach (string ruleName in regKey1.GetSubKeyNames())
						{
							ArchivingRule rule = new ArchivingRule();
							// The ArrayList from the previous line is replaced by the lookup
							// result, which is null when no rule of that name exists; such names
							// are skipped.
							rule = GetArchivingRuleByName(archivingRules, ruleName);
							if (rule != null)
								newFolder.Rules.Add(rule);
						}

						try
						{
							// Asks Outlook for the stored folder; the empty catch ignores IDs
							// Outlook cannot resolve.
							outlookFolder = Connect.ApplicationObject.GetNamespace("MAPI").GetFolderFromID(newFolder.EntryID, newFolder.StoreID);
						}
						catch
						{
						}
						// A folder is kept only when outlookFolder is non-null after the lookup
						// and at least one stored rule name matched a loaded rule.
						if (outlookFolder != null && newFolder.Rules.Count > 0)
							autoArchiveFolders.Add(newFolder);
					}
					outlookFolder = null;
				}
				// Watching starts only after autoArchiveFolders has been rebuilt, so it works on
				// the list just loaded.
				Connect.AutoArchivingFolders.StartWatching();

				// Custom Controls laden
				if (licenseType > 1)
				{
					regHKLM = Registry.LocalMachine;
					regKey1 = regHKLM.OpenSubKey ("SOFTWARE\\talveren\\Custom Controls");
					if (regKey1 != null)
					{
						customControls = new ArrayList ();
						if (regKey1.SubKeyCount > 0)
						{
							foreach (string ccName in regKey1.GetSubKeyNames ())
							{
								CustomControl cc = new CustomControl ();
								regKey2 = regKey1.OpenSubKey (ccName);
								cc.Caption = regKey2.GetValue ("Caption").ToString ();
								cc.ControlType = regKey2.GetValue ("Control Type").ToString ();
								try
								{
									// The "Icon" value is tried as a number first; Convert.ToInt32
									// throws on text such as a file path, and the catch stores
									// that text as IconPath instead, e.g. "42" gives FaceID 42 and
									// "C:\icons\a.ico" gives an IconPath.
									cc.FaceID = Convert.ToInt32 (regKey2.GetValue ("Icon").ToString ());
								}
								catch
								{
									cc.IconPath = regKey2.GetValue ("Icon").ToString ();
								}
								cc.Launch = regKey2.GetValue ("Launch").ToString ();
								// The control's "Category" value is resolved as a template name;
								// no match leaves the template null.
								cc.ArchivingTemplate = GetArchivingTemplateByName (
									archivingTemplates, regKey2.GetValue ("Category").ToString ());
								cc.Check ();
								customControls.Add (cc);
							}
						}
					}
				}

				if (licenseType > 1)
				{
					regHKLM = Registry.LocalMachine;
					regKey1 = regHKLM.OpenSubKey ("SOFTWARE\\talveren\\Custom Menu");
					if (regKey1 != null)
					{
						// The caption falls back to "Custom Menu" and is trimmed; the menu's own
						// icon follows the same number-or-path rule as the controls.
						customMenu.Caption = regKey1.GetValue ("Caption", "Custom Menu").ToString ().Trim ();
						try
						{
							customMenu.FaceID = Convert.ToInt32 (regKey1.GetValue ("Icon").ToString ());
						}
						catch
						{
							customMenu.IconPath = regKey1.GetValue ("Icon").ToString ();
						}
						customMenu.Launch = regKey1.GetValue ("Launch").ToString ();
						// Items is a fresh list on each Load, filled with controls that get
						// caption, icon and launch but no template.
						customMenu.Items = new ArrayList ();
						if (regKey1.SubKeyCount > 0)
						{
							foreach (string ccName in regKey1.GetSubKeyNames ())
							{
								CustomControl cc = new CustomControl ();
								regKey2 = regKey1.OpenSubKey (ccName);
								cc.Caption = regKey2.GetValue ("Caption").ToString ();
								try
								{
									cc.FaceID = Convert.ToInt32 (regKey2.GetValue ("Icon").ToString ());
								}
								catch
								{
									cc.IconPath = regKey2.GetValue ("Icon").ToString ();
								}
								cc.Launch = regKey2.GetValue ("Launch").ToString ();
								cc.Check ();
								customMenu.Items.Add (cc);
							}
						}
					}
				}

				// Localized values load before the scan thread starts, as the last steps of a Load
				// that did not throw.
				LocalizedValues.Load ();
				// The thread was created earlier but starts only here, so the scan reads fully
				// loaded fields; if Load fails before this line, no scan runs.
				scanSenderAddressesThread.Start ();
            }
            catch (Exception exc)
            {
                // Any failure is only logged, and all fields keep whatever values they had reached
                // at that point.
                Log.writeError ("[Options].Load", exc);
            }
        } // Load


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   Archiving-Template suchen
        /// </summary>
        ///--------------------------------------------------------------------------
        public static ArchivingTemplate GetArchivingTemplateByName (ArrayList List, string Name)
        {
            // Linear search with a case-sensitive == comparison that returns the first match, or
            // null when nothing matches.
            ArchivingTemplate archTemplate = null;
            try
            {
                // A null list or an element that is not an ArchivingTemplate throws inside the
                // loop; the catch logs it and null is returned.
                foreach (ArchivingTemplate template in List)
                {
                    if (template.Name == Name)
                    {
                        archTemplate = template;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.writeError ("[Options].GetArchivingTemplateByName", exc);
            }
            return archTemplate;
        } // GetArchivingTemplateByName


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   Archivierungsregel suchen
        /// </summary>
        ///--------------------------------------------------------------------------
        public static ArchivingRule GetArchivingRuleByName (ArrayList List, string Name)
        {
            // Same search as GetArchivingTemplateByName for rules: first exact, case-sensitive
            // name match, otherwise null.
            ArchivingRule archivingRule = null;
            try
            {
                foreach (ArchivingRule rule in List)
                {
                    if (rule.Name == Name)
                    {
                        archivingRule = rule;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                // A null list or a foreign element type is logged here and results in null.
                Log.writeError ("[Options].GetArchivingRuleByName", exc);
            }
            return archivingRule;
        } // GetArchivingRuleByName


		///--------------------------------------------------------------------------
		/// <summary>
		///   Support-Info-Datei (XML) erstellen
		/// </summary>
		///--------------------------------------------------------------------------
		public static void CreateSupportInfo (string fileName)
		{
			// Writes an indented UTF-8 XML file with root "talveren": product and license data,
			// general options, one element per planner type and contact settings, then containers
			// with their templates, rules and auto-archive folders.
			try
			{
				// XmlTextWriter creates the file, or overwrites it if it exists; it is closed at
				// the end of the successful path.
				XmlTextWriter textWriter = new XmlTextWriter (fileName, Encoding.UTF8);
				textWriter.Formatting = Formatting.Indented;
				textWriter.WriteStartDocument ();
				textWriter.WriteStartElement ("talveren");

				textWriter.WriteStartElement ("Product");
				textWriter.WriteElementString ("ProductName", productName);
				textWriter.WriteElementString ("ProductID", productID);
				// productVersion has to be set before this call, since ToString is called on it
				// directly.
				textWriter.WriteElementString ("ProductVersion", productVersion.ToString ());
				textWriter.WriteElementString ("ApplicationPath", applicationPath);
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("License");
				textWriter.WriteElementString ("LicenseType", licenseType.ToString ());
				textWriter.WriteEndElement ();

				textWriter.WriteElementString ("LanguageCode", languageCode);
				textWriter.WriteElementString ("Log", log.ToString ());
				textWriter.WriteElementString ("LogBody", logBody.ToString ());
				textWriter.WriteElementString ("Logfile", appLogFileName);
				textWriter.WriteElementString ("Index", index.ToString ());
				textWriter.WriteElementString ("IndexFileType", indexFileType.ToString ());
				textWriter.WriteElementString ("DefaultArchivingTemplateName", defaultArchivingTemplateName);
				textWriter.WriteElementString ("SetEmaildate", setEmailDate.ToString ());
				textWriter.WriteElementString ("SetFlag", setFlagStatus.ToString ());
				textWriter.WriteElementString ("CheckIdentity", checkIdentity.ToString ());
				textWriter.WriteElementString ("CreateArchiveFolder", createArchiveFolder.ToString ());
				textWriter.WriteElementString ("SenderEmailaddresses", senderAddresses);

				textWriter.WriteStartElement ("Appointment");
				textWriter.WriteElementString ("UseEmailSubjectForSubject", appointmentCreation.useEmailSubject.ToString ());
				textWriter.WriteElementString ("UseEmailSenderForSubject", appointmentCreation.useEmailSender.ToString ());
				textWriter.WriteElementString ("Body", appointmentCreation.bodyText);
				textWriter.WriteElementString ("AddEmailAddressToBody", appointmentCreation.addEmailAddress.ToString ());
				textWriter.WriteElementString ("AddArchiveFolderLinkToBody", appointmentCreation.addArchiveFolderLink.ToString ());
				textWriter.WriteElementString ("AddEmailBodyToBody", appointmentCreation.addBodyText.ToString ());
				textWriter.WriteElementString ("ShowItem", appointmentCreation.showItem.ToString ());
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("Task");
				textWriter.WriteElementString ("UseEmailSubjectForSubject", taskCreation.useEmailSubject.ToString ());
				textWriter.WriteElementString ("UseEmailSenderForSubject", taskCreation.useEmailSender.ToString ());
				textWriter.WriteElementString ("Body", taskCreation.bodyText);
				textWriter.WriteElementString ("AddEmailAddressToBody", taskCreation.addEmailAddress.ToString ());
				textWriter.WriteElementString ("AddArchiveFolderLinkToBody", taskCreation.addArchiveFolderLink.ToString ());
				textWriter.WriteElementString ("AddEmailBodyToBody", taskCreation.addBodyText.ToString ());
				textWriter.WriteElementString ("ShowItem", taskCreation.showItem.ToString ());
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("Journal");
				textWriter.WriteElementString ("UseEmailSubjectForSubject", journalCreation.useEmailSubject.ToString ());
				textWriter.WriteElementString ("UseEmailSenderForSubject", journalCreation.useEmailSender.ToString ());
				textWriter.WriteElementString ("Body", journalCreation.bodyText);
				textWriter.WriteElementString ("AddEmailAddressToBody", journalCreation.addEmailAddress.ToString ());
				textWriter.WriteElementString ("AddArchiveFolderLinkToBody", journalCreation.addArchiveFolderLink.ToString ());
				textWriter.WriteElementString ("AddEmailBodyToBody", journalCreation.addBodyText.ToString ());
				textWriter.WriteElementString ("ShowItem", journalCreation.showItem.ToString ());
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("Contact");
				textWriter.WriteElementString ("PhoneTags", contactCreation.PhoneTags);
				textWriter.WriteElementString ("MobileTags", contactCreation.MobileTags);
				textWriter.WriteElementString ("FaxTags", contactCreation.FaxTags);
				textWriter.WriteElementString ("EmailTags", contactCreation.EmailTags);
				textWriter.WriteElementString ("WebTags", contactCreation.WebTags);
				textWriter.WriteElementString ("ShowItem", contactCreation.showItem.ToString ());
				textWriter.WriteEndElement ();

				// Containers nest as Container, ArchivingTemplatesContainer, ArchivingTemplates
				// and ArchivingTemplate, with three WriteEndElement calls closing them in reverse
				// order.
				textWriter.WriteStartElement ("Container");
				foreach (ArchivingTemplateContainer container in archivingTemplateContainers)
				{
					textWriter.WriteStartElement ("ArchivingTemplatesContainer");
					textWriter.WriteElementString ("FileName", container.FileName);

					textWriter.WriteStartElement ("ArchivingTemplates");
					foreach (ArchivingTemplate template in container.ArchivingTemplates)
					{
						textWriter.WriteStartElement ("ArchivingTemplate");
						textWriter.WriteElementString ("Name", template.Name);
						textWriter.WriteElementString ("ArchiveFiletype", template.FileType.ToString ());
						// Trailing backslashes are trimmed from paths, e.g. "D:\Archive\" is
						// written as "D:\Archive".
						textWriter.WriteElementString ("Path", template.EmailPath.TrimEnd ('\\'));
						textWriter.WriteElementString ("Filename", template.EmailFileName.Trim ());
						textWriter.WriteElementString ("VariableCaption", template.VariableCaption.Trim ());
						textWriter.WriteElementString ("ArchiveEmail", template.ArchiveEmail.ToString ());
						textWriter.WriteElementString ("ArchiveAttachment", template.ArchiveAttachment.ToString ());
						textWriter.WriteElementString ("AttachmentPath", template.AttachmentPath.Trim ());
						textWriter.WriteElementString ("CreateAttachmentLink", template.CreateAttachmentLink.ToString ());
						textWriter.WriteElementString ("ProposedValues", template.ProposedValues.TrimEnd ('\\'));
						textWriter.WriteElementString ("AddArchivingFoldersToProposedValues",
							template.ProposedValuesAddArchivingFolder.ToString ());
						textWriter.WriteElementString ("DeleteMail", template.DeleteMail.ToString ());
						textWriter.WriteElementString ("CreateTask", template.CreateTask.ToString ());
						textWriter.WriteElementString ("CreateJournal", template.CreateJournal.ToString ());
						textWriter.WriteElementString ("StartProgram", template.StartProgram.ToString ());
						textWriter.WriteElementString ("ProgramPath", template.ProgramPath.Trim ());
						textWriter.WriteElementString ("ProgramParams", template.ProgramParams.Trim ());
						textWriter.WriteElementString ("ProgramStartType", template.ProgramStartType.ToString ());
						textWriter.WriteEndElement ();
					}
					textWriter.WriteEndElement ();

					textWriter.WriteEndElement ();
				}
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("ArchivingRules");
				// Each rule element lists its name, ExecuteAll, the five text patterns and the
				// template name, with an empty string when no template is set.
				foreach (ArchivingRule rule in archivingRules)
				{
					textWriter.WriteStartElement ("ArchivingRule");

					textWriter.WriteElementString ("Name", rule.Name);
					textWriter.WriteElementString ("ExecuteAll", rule.ExecuteAll.ToString ());
					textWriter.WriteElementString ("SenderPattern", rule.SenderPattern);
					textWriter.WriteElementString ("RecipientPattern", rule.RecipientPattern);
					textWriter.WriteElementString ("SubjectPattern", rule.SubjectPattern);
					textWriter.WriteElementString ("BodyPattern", rule.BodyPattern);
					textWriter.WriteElementString ("AttachmentPattern", rule.AttachmentPattern);
					if (rule.ArchivingTemplate != null)
						textWriter.WriteElementString ("ArchivingTemplate", rule.ArchivingTemplate.Name);
					else
						textWriter.WriteElementString ("ArchivingTemplate", "");

					textWriter.WriteEndElement ();
				}
				textWriter.WriteEndElement ();

				textWriter.WriteStartElement ("AutoArchiveFolders");
				{
					foreach (AutoArchiveFolder folder in autoArchiveFolders)
					{
						textWriter.WriteStartElement ("AutoArchiveFolder");
						textWriter.WriteElementString ("Name", folder.Name);
						textWriter.WriteElementString ("EntryID", folder.EntryID);
						textWriter.WriteElementString ("StoreID", folder.StoreID);

						textWriter.WriteStartElement ("ArchivingRules");
						foreach (ArchivingRule rule in folder.Rules)
						{
							// Folder rules are written as plain name elements, matching how Save
							// stores them as names only.
							textWriter.WriteElementString ("ArchivingRule", rule.Name);
						}
						textWriter.WriteEndElement ();

						textWriter.WriteEndElement ();
					}

					// These two calls close "AutoArchiveFolders" and then the root "talveren"
					// element. Both must stay before Close, or the XML is incomplete.
					textWriter.WriteEndElement ();

					textWriter.WriteEndElement ();
					textWriter.Close ();
				}
			}
			catch (Exception exc)
			{
				Log.writeError ("[Options].CreateSupportInfo", exc);
			}
		} // CreateSupportInfo


		/// <summary>
		/// Searches archivingTemplates for defaultArchivingTemplateName and stores the result of
		/// Clone, not the list entry itself.
		/// </summary>
		private static void getDefaultArchivingTemplate ()
        {
            try
            {
                // The loop does not stop at a match, so with duplicate names the last matching
                // template is cloned; with no match the previous default stays.
                foreach (ArchivingTemplate template in archivingTemplates)
                {
                    if (template.Name == defaultArchivingTemplateName)
                        defaultArchivingTemplate = template.Clone ();
                }
            }
            catch (Exception Exception)
            {
                Log.writeError ("[Options].getDefaultArchivingTemplate", Exception);
            }
        } // getDefaultArchivingTemplate


        ///--------------------------------------------------------------------------
        /// <summary>
        ///   checkSenderAddresses - normale Emailaddressen im Hintergrund
        ///   auslesen und in Liste speichern
        /// </summary>
        ///--------------------------------------------------------------------------
        private static void checkSenderAddresses ()
        {
            // Runs on the background thread started by Load and writes to senderAddresses, which
            // other code may read meanwhile.
            try
            {
                // The sent folder is scanned only while the stored list is empty; after one scan
                // has been saved, later Loads only add account addresses.
                if (senderAddresses == string.Empty)
                {
                    checkSenderAddresses_ByAccount ();
                    checkSenderAddresses_BySentFolder ();
                }
                else
                {
                    checkSenderAddresses_ByAccount ();
                }
            }
            catch (Exception Exception)
            {
                Log.writeError ("[Options].checkSenderAddresses", Exception);
            }
        } // checkSenderAddresses


		/// <summary>
		/// Each branch appends entries as ", " plus text and strips the leading separator at the
		/// end, so the result is a comma-separated list.
		/// </summary>
		private static void checkSenderAddresses_ByAccount ()
        {
            try
            {
                // With an Outlook major version of 12 or more the Accounts collection of the
                // object model is used; below that, or with the default outlookVersion 1.0, the
                // RDO session path is taken.
                if (outlookVersion.Major >= 12)
                {
                    NameSpace nameSpace = Connect.ApplicationObject.GetNamespace ("MAPI");
                    nameSpace.Logon ("", "", false, false);
                    foreach (Microsoft.Office.Interop.Outlook.Account olAccount in nameSpace.Accounts)
                    {
                        // IndexOf is a case-sensitive substring test, so a text already contained
                        // in a longer entry counts as present and is not added again.
                        if (olAccount.DisplayName != null && senderAddresses.IndexOf (olAccount.DisplayName) == -1)
                        {
                            senderAddresses = senderAddresses + ", " + olAccount.DisplayName;
                        }
                        if (olAccount.SmtpAddress != null && senderAddresses.IndexOf (olAccount.SmtpAddress) == -1)
                        {
                            senderAddresses = senderAddresses + ", " + olAccount.DisplayName + " " + olAccount.SmtpAddress;
                        }
                    }
                    if (senderAddresses.StartsWith (", "))
                        senderAddresses = senderAddresses.Substring (2);
                    nameSpace.Logoff ();
                    nameSpace = null;
                }
                else
                {
                    // In the RDO path only POP3, HTTP and IMAP accounts contribute, and only with
                    // their SMTP address; other account types are skipped.
                    RDOSession objSession = new RDOSessionClass ();
                    objSession.Logon ("", "", false, false, null, false);
                    RDOAccounts olAccounts = objSession.Accounts;
                    foreach (RDOAccount olAccount in olAccounts)
                    {
                        if (olAccount != null)
                        {
                            switch (olAccount.AccountType)
                            {
                                case rdoAccountType.atPOP3:
                                    RDOPOP3Account pop3Account = (RDOPOP3Account)olAccount;
                                    if (pop3Account.SMTPAddress != null && senderAddresses.IndexOf (pop3Account.SMTPAddress) == -1)
                                    {
                                        senderAddresses = senderAddresses + ", " + pop3Account.SMTPAddress;
                                    }
                                    pop3Account = null;
                                    break;
                                case rdoAccountType.atHTTP:
                                    RDOHTTPAccount httpAccount = (RDOHTTPAccount)olAccount;
                                    if (httpAccount.SMTPAddress != null && senderAddresses.IndexOf (httpAccount.SMTPAddress) == -1)
                                    {
                                        senderAddresses = senderAddresses + ", " + httpAccount.SMTPAddress;
                                    }
                                    httpAccount = null;
                                    break;
                                case rdoAccountType.atIMAP:
                                    RDOIMAPAccount imapAccount = (RDOIMAPAccount)olAccount;
                                    if (imapAccount.SMTPAddress != null && senderAddresses.IndexOf (imapAccount.SMTPAddress) == -1)
                                    {
                                        senderAddresses = senderAddresses + ", " + imapAccount.SMTPAddress;
                                    }
                                    imapAccount = null;
                                    break;
                            }
                        }
                    }
                    olAccounts = null;
                    objSession = null;
                }

                // Saves every option from this thread, then the empty catch hides any failure from
                // the scan or the save.
                Save ();
            }
            catch
            {
            }
        } // checkSenderAddresses_ByAccount


		/// <summary>
		/// Reads every item in the default Sent Items folder and adds each distinct sender address,
		/// or the sender name for Exchange senders.
		/// </summary>
		private static void checkSenderAddresses_BySentFolder ()
        {
            try
            {
                NameSpace nameSpace;
                Microsoft.Office.Interop.Outlook.MAPIFolder sentFolder;
                MailItem mailItem = null;
                SafeMailItem safeMailItem = null;

                nameSpace = Connect.ApplicationObject.GetNamespace ("MAPI");
                nameSpace.Logon ("", "", false, false);
                sentFolder = nameSpace.GetDefaultFolder (OlDefaultFolders.olFolderSentMail);
                foreach (object item in sentFolder.Items)
                {
                    try
                    {
                        // Items that are not MailItem, such as meeting responses, fail the cast
                        // and are skipped through the null check.
                        mailItem = (MailItem)item;
                    }
                    catch
                    {
                        mailItem = null;
                    }
                    if (mailItem != null)
                    {
                        try
                        {
                            if (mailItem.SenderEmailAddress != null)
                            {
                                // For the type "EX" the address is not an SMTP address, so the
                                // sender's display name is stored instead.
                                if (mailItem.SenderEmailType == "EX")
                                {
                                    if (senderAddresses.IndexOf (mailItem.SenderName) == -1)
                                    {
                                        senderAddresses = senderAddresses + ", " + mailItem.SenderName;
                                    }
                                }
                                else
                                {
                                    if (senderAddresses.IndexOf (mailItem.SenderEmailAddress) == -1)
                                    {
                                        senderAddresses = senderAddresses + ", " + mailItem.SenderEmailAddress;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // If reading the sender properties throws, the item is wrapped in
                            // SafeMailItem and its Sender.Address is used instead.
                            safeMailItem = new SafeMailItemClass ();
                            safeMailItem.Item = mailItem;
                            if (safeMailItem.Sender.Address != null && senderAddresses.IndexOf (safeMailItem.Sender.Address) == -1)
                            {
                                senderAddresses = senderAddresses + ", " + safeMailItem.Sender.Address;
                            }
                        }
                    }
                }
                if (senderAddresses.StartsWith (", "))
                    senderAddresses = senderAddresses.Substring (2);

                mailItem = null;
                safeMailItem = null;
                sentFolder = null;
                nameSpace.Logoff ();
                nameSpace = null;

                // Saves the collected list; like the account scan, failures end silently in the
                // empty catch.
                Save ();
            }
            catch
            {
            }
        } // checkSenderAddresses_BySentFolder


		///--------------------------------------------------------------------------
		/// <summary>
		///   loadUnwantedStrings - Zeichenketten, die aus der Datei gelöscht werden sollen
		/// </summary>
		///--------------------------------------------------------------------------
		private static void loadUnwantedStrings (string fileName)
        {
            try
            {
                // The list is replaced on each call, so a missing file leaves it empty rather than
                // keeping earlier entries.
                unwantedStrings = new ArrayList ();
                if (File.Exists (fileName))
                {
                    XmlDocument xmlDoc = new XmlDocument ();
                    xmlDoc.Load (fileName);
                    XmlElement xmlRoot = xmlDoc.DocumentElement;
                    if (xmlRoot.GetElementsByTagName ("UnwantedString").Count > 0)
                    {
                        foreach (XmlNode unwantedStringNode in xmlRoot.GetElementsByTagName ("UnwantedString"))
                        {
                            // Each UnwantedString element gives one pair: index 0 is the text to
                            // replace ("Old") and index 1 the replacement ("New").
                            string[] replacement = new string[2];
                            foreach (XmlNode itemNode in unwantedStringNode.ChildNodes)
                            {
                                switch (itemNode.Name)
                                {
                                    case "Old":
                                        // The literal text ' ' stands for a single space, e.g. Old
                                        // "' '" and New "_" give the pair {" ", "_"}.
                                        if (itemNode.InnerText == "' '")
                                            replacement[0] = " ";
                                        else
                                            replacement[0] = itemNode.InnerText;
                                        break;
                                    case "New":
                                        if (itemNode.InnerText == "' '")
                                            replacement[1] = " ";
                                        else
                                            replacement[1] = itemNode.InnerText;
                                        break;
                                }
                            }
                            // A pair with an empty "Old" text is dropped, since there would be
                            // nothing to replace.
                            if (replacement[0] != string.Empty)
                                unwantedStrings.Add (replacement);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.writeError ("[Options].loadUnwantedStrings", exc);
            }
        } // loadUnwantedStrings


        public static string productName = "talveren";
        public static string productMainName = "talveren";
        public static string productID = "1010";
        public static System.Version productVersion;
        public static string applicationPath = "";
        public static string applicationURL = "http://www.product.example/";
        public static string orderURL = "http://www.vendor.example/en/order.asp";
        public static string downloadURL = "http://www.vendor.example/downloads/";
        public static string updateFileName = "";
        public static string helpFileName = "talveren.chm";
        /// <summary>
        /// The default Major of 1 sends the account scan down the RDO path until the real Outlook
        /// version is assigned.
        /// </summary>
        public static System.Version outlookVersion = new System.Version (1, 0);
        /// <summary>
        /// Stays -1 until set elsewhere; Load compares it against 0, 1, 2 and "greater than 1" to
        /// switch logging, indexing, rule and custom-control handling.
        /// </summary>
        public static int licenseType = -1;
        public static string purchaseID = "";
        public static string licenseOwner = "";
        public static int licenseQuantity = 0;
        public static int licenseRemaining = 0;
        public static int evaluationPeriod = 0;
        public static string languageCode = "en";
        public static bool showToolbar = true;
        public static int toolbarPosition = 1;
        public static int toolbarRow = -1;
        public static int toolbarLeft = -1;
        public static int fileType = 0;
        public static bool log = false;
        public static bool logBody = false;
        public static bool index = false;
        public static int indexFileType = 0;
        public static string errLogFileName = "";
        public static bool errSilentMode = false;
        public static string appLogFileName = "";
        public static bool setEmailDate = true;
        public static bool setFlagStatus = false;
        public static bool checkIdentity = false;
        public static bool createArchiveFolder = false;
        public static string logSeperator = " ";
        public static string standardFileName = "<@SUBJECT@> (<@SENDER@>)";
        public static bool loadSharedCategories = false;
        public static string sharedCategoriesFileName = "";
        public static bool archivingStarted = false;
        public static bool cdBurning = false;
        public static string burningPath = "";
        /// <summary>
        /// Comma-separated sender entries, filled from the registry and extended by the background
        /// scan.
        /// </summary>
        public static string senderAddresses = "";
        public static ArrayList archivingTemplateContainers = new ArrayList ();
        public static string defaultArchivingTemplateName = "";
        /// <summary>
        /// Replaced in Load by a clone of the template whose name matches
        /// defaultArchivingTemplateName; Save writes its Name.
        /// </summary>
        public static ArchivingTemplate defaultArchivingTemplate = new ArchivingTemplate ();
        /// <summary>
        /// Holds string[2] pairs of old and new text read by loadUnwantedStrings.
        /// </summary>
        public static ArrayList unwantedStrings = new ArrayList ();
        public static char[] invalidFileNameChars;
        public static char[] invalidPathChars;
        public static string commonApplicationData = "";
        public static long aboxID = -1;
        public static PlanerCreation appointmentCreation = new PlanerCreation ();
        public static PlanerCreation taskCreation = new PlanerCreation ();
        public static PlanerCreation journalCreation = new PlanerCreation ();
        public static ContactCreation contactCreation = new ContactCreation ();

        public static int actionsDefaultSource = 0;
        /// <summary>
        /// Flattened templates of all containers, the list that rule, custom-control and
        /// default-template lookups search.
        /// </summary>
        public static ArrayList archivingTemplates = new ArrayList ();
        public static ArrayList archivingRules = new ArrayList ();
		/// <summary>
		/// Only folders that passed the check in Load; Save writes exactly this list back.
		/// </summary>
		public static ArrayList autoArchiveFolders = new ArrayList ();
        public static ArrayList customControls = new ArrayList ();
        public static CustomMenu customMenu = new CustomMenu ();

        public static int quickSelectReset = 0;
        public static int archivingFormat = 8;
        public static int archivingContent = 0;
        /// <summary>
        /// Holds the eight quick-select format flags as boxed booleans after Load.
        /// </summary>
        public static ArrayList quickSelectFormatList = new ArrayList ();
		/// <summary>
		/// Created in Load and started at its end; it runs checkSenderAddresses once per Load.
		/// </summary>
		private static Thread scanSenderAddressesThread;

		/// <summary>
		/// Set in Load for the namespace talveren.Localization after the UI culture has been
		/// switched.
		/// </summary>
		public static ResourceManager resourceManager;
	}
}
