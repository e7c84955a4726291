/*
 * Holds the user-visible strings for mail header labels, file-type filter texts, error messages,
 * progress texts and folder-dialog prompts as static fields. Most start with English defaults,
 * while all error texts but ErrUnknown start empty. Load switches the thread's UI culture to
 * Options.languageCode, creates the shared resource manager in Options, and overwrites every
 * field, plus the help file path and the application and order URLs in Options, with the resources
 * for that culture. Code reading these fields before Load sees the defaults.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;

namespace talveren
{
	class LocalizedValues
	{
		public static string MailFrom = "From";
		public static string MailTo = "To";
		public static string MailCc = "Cc";
		public static string MailBcc = "Bcc";
		public static string MailSent = "Sent";
		public static string MailSubject = "Subject";
		public static string MailAttachments = "Attachments";
		
		public static string FiletypeMSG = "Message Format (*.msg)";
		public static string FiletypeTXT = "Plain Text (*.txt)";
		public static string FiletypeHTML = "Hypertext Format (*.htm, *.html)";
		public static string FiletypeRTF = "Rich Text Format (*.rtf)";
		public static string FiletypeDOC = "Word 97-2003 Format (*.doc)";
		public static string FiletypePDF = "Portable Document Format (*.pdf)";
		public static string FiletypeXML = "XML Format (*.xml)";
		public static string FiletypeAllFiles = "All files (*.*)";

		public static string ErrUnknown = "Unknown Error";
		/// <summary>
		/// These error texts start empty, so a message built from them before Load carries no text.
		/// </summary>
		public static string ErrMissingPath = @"";
		public static string ErrMissingVariable = @"";
		public static string ErrEmailObject = @"";
		public static string ErrNoMailsSelected = @"";
		public static string ErrArchiveMail1 = @"";
		public static string ErrArchiveMail2 = @"";
		public static string ErrCreateFolder1 = @"";
		public static string ErrCreateFolder2 = @"";
		public static string ErrFolderNotFound1 = @"";
		public static string ErrFolderNotFound2 = @"";
		public static string ProgressArchivingSuccessfullyText = "Emails have been archived successfully";
		public static string ProgressArchivingText = "Archiving Emails...";

		public static string SelectFileDescription = "Enter the file name for archiving...";
		public static string SelectFolderDescription = "Enter the folder name for archiving...";

		public static string selectFolderEmailDescription = "Select the folder for archiving the emails...";
		public static string selectFolderAttachmentDescription = "Select the folder for archiving the attachments...";


		/// <summary>
		/// Exceptions are caught and logged, so a failure leaves the fields read so far with their
		/// new values and the rest at their previous ones; a language code that
		/// CreateSpecificCulture rejects fails in the first step and changes nothing.
		/// </summary>
		public static void Load()
		{
			try
			{
				// The culture is set first because GetString without a culture argument looks up
				// the current thread's CurrentUICulture; the lookups below therefore return the
				// strings for Options.languageCode, falling back to the neutral resources where
				// that language has none.
				Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(Options.languageCode);

				// Resources are read from the talveren.Localization set embedded in this assembly
				// and its satellite assemblies, and the manager is stored in Options.
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());
				// Builds the help path by joining the application folder and the localized file
				// name with a backslash; an application path of C:\Tools and a resource value of
				// help.chm give C:\Tools\help.chm.
				Options.helpFileName = Options.applicationPath + @"\" + Options.resourceManager.GetString("helpFileName");
				Options.applicationURL = Options.resourceManager.GetString("applicationURL");
				Options.orderURL = Options.resourceManager.GetString("orderURL");
				
				// GetString returns null for a key absent from every resource set, so a missing
				// key replaces the English default with null rather than keeping it.
				MailFrom = Options.resourceManager.GetString("mailFrom");
				MailTo = Options.resourceManager.GetString("mailTo");
				MailCc = Options.resourceManager.GetString("mailCc");
				MailBcc = Options.resourceManager.GetString("mailBcc");
				MailSent = Options.resourceManager.GetString("mailSent");
				MailSubject = Options.resourceManager.GetString("mailSubject");
				MailAttachments = Options.resourceManager.GetString("mailAttachments");

				FiletypeMSG = Options.resourceManager.GetString("FiletypeMSG");
				FiletypeTXT = Options.resourceManager.GetString("FiletypeTXT");
				FiletypeHTML = Options.resourceManager.GetString("FiletypeHTML");
				FiletypeRTF = Options.resourceManager.GetString("FiletypeRTF");
				FiletypeDOC = Options.resourceManager.GetString("FiletypeDOC");
				FiletypePDF = Options.resourceManager.GetString("FiletypePDF");
				FiletypeXML = Options.resourceManager.GetString("FiletypeXML");
				FiletypeAllFiles = Options.resourceManager.GetString("FiletypeAllFiles");

				ErrUnknown = Options.resourceManager.GetString("errUnknown");
				ErrMissingPath = Options.resourceManager.GetString("errMissingPath");
				ErrMissingVariable = Options.resourceManager.GetString("errMissingVariable");
				ErrEmailObject = Options.resourceManager.GetString("errEmailObject");
				ErrNoMailsSelected = Options.resourceManager.GetString("errNoMailsSelected");
				ErrArchiveMail1 = Options.resourceManager.GetString("errArchiveMail1");
				ErrArchiveMail2 = Options.resourceManager.GetString("errArchiveMail2");
				ErrCreateFolder1 = Options.resourceManager.GetString("errCreateFolder1");
				ErrCreateFolder2 = Options.resourceManager.GetString("errCreateFolder2");
				ErrFolderNotFound1 = Options.resourceManager.GetString("FolderNotFound1");
				ErrFolderNotFound2 = Options.resourceManager.GetString("FolderNotFound2");
				ProgressArchivingSuccessfullyText = Options.resourceManager.GetString("progressArchivingSuccessfully");
				ProgressArchivingText = Options.resourceManager.GetString("progressArchiving");

				SelectFileDescription = Options.resourceManager.GetString("selectFileDescription");
				SelectFolderDescription = Options.resourceManager.GetString("selectFolderDescription");

				selectFolderEmailDescription = Options.resourceManager.GetString("selectFolderEmailDescription");
				selectFolderAttachmentDescription = Options.resourceManager.GetString("selectFolderAttachmentDescription");
			}
			catch (Exception ex)
			{
				Log.writeError("[LocalizedValues].Load", ex);
			}
		}
	}
}
