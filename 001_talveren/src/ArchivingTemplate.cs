/*
 * Holds one archiving rule: where and under which file name mails and their attachments are saved,
 * and flags for deleting the mail, creating a task, journal entry or index, and starting a program
 * afterwards. LoadFromXML fills the fields from the child elements of a settings node. Clone
 * builds a fresh instance through the property setters, and CompareTo sorts templates by Name. The
 * Variable and Variable2 setters write their trimmed value into the <@VARIABLE@> and <@VARIABLE2@>
 * placeholders of the email and attachment paths, so the paths must be set before the variables
 * for the substitution to happen. UsesVariable tells whether an enabled target still contains a
 * given placeholder.
 */
using System;
using System.Xml;

namespace talveren
{
	public class ArchivingTemplate : IComparable
	{
		/// <summary>
		/// Fallback file name pattern, used at construction and whenever EmailFileName is set to an
		/// empty or whitespace-only value.
		/// </summary>
		private const string defaultFileName = "<@SUBJECT@> (<@SENDER@>)";

		private string name = "";
		private bool visible = true;
		private string variable = "";
		private string variable2 = "";
		private string variableCaption = "";
		private string emailPath = "";
		private string emailFileName = defaultFileName;
		private string attachmentPath = "";
		private bool archiveEmail = true;
		private bool archiveAttachment;
		private bool deleteMail;
		private bool external;
		private int fileType;
		private string proposedValues = "";
		private bool proposedValuesAddArchivingFolder;
		private bool createTask;
		private bool createJournal;
		private bool startProgram;
		private string programPath = "";
		private string programParams = "";
		private int programStartType;
		private bool createIndex;
		private string indexFileName = "";
		private bool createAttachmentLink;
		/// <summary>
		/// Public field behind LogFileName; writing either the field or the property changes the
		/// same value.
		/// </summary>
		public string logFileName = "";
		private string defaultCategory = "";

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public ArchivingTemplate()
		{
		}

		/// <summary>
		/// Starts a template with the given email path and the default file name; all other
		/// settings keep their field initializers.
		/// </summary>
		public ArchivingTemplate(string EmailPath)
		{
			emailPath = EmailPath;
			emailFileName = defaultFileName;
		}


		/// <summary>
		/// Bezeichnung des ArchivingTemplateeintrags
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		/// <summary>
		/// Soll die Vorlage angezeigt werden?
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		///    EmailVariable
		/// </summary>
		public string Variable
		{
			get { return variable; }
			// Trims the value, so a null value throws, and substitutes it into the placeholder of
			// both paths at once. The replacement is permanent and case-sensitive: with emailPath
			// "C:\Archiv\<@VARIABLE@>" and value " 4711 ", the path becomes "C:\Archiv\4711", and
			// a later set finds no placeholder left to change.
			set { variable = value.Trim();
			emailPath = emailPath.Replace("<@VARIABLE@>", variable);
			attachmentPath = attachmentPath.Replace("<@VARIABLE@>", variable);
			}
		}

		public string Variable2
		{
			get
			{
				return variable2;
			}
			set
			{			
				// Works like Variable but for the <@VARIABLE2@> placeholder; each setter only
				// touches its own token.
				variable2 = value.Trim();
				emailPath = emailPath.Replace("<@VARIABLE2@>", variable2);
				attachmentPath = attachmentPath.Replace("<@VARIABLE2@>", variable2);
			}
		}

		/// <summary>
		///    Email Variable Label
		/// </summary>
		public string VariableCaption
		{
			get { return variableCaption; }
			set { variableCaption = value; }
		}

		/// <summary>
		/// Pfad, in den Emails gespeichert werden
		/// </summary>
		public string EmailPath
		{
			get { return emailPath; }
			set { emailPath = value; }
		}

		/// <summary>
		/// Dateiname für Emails
		/// </summary>
		public string EmailFileName
		{
			get { return emailFileName; }
			// A null value throws on Trim; an empty or whitespace-only value falls back to the
			// default pattern, so through this setter the name is never left blank.
			set { if (value.Trim() != String.Empty) emailFileName = value; else emailFileName = defaultFileName; }
		}

		/// <summary>
		/// Pfad, in den das Attachment gespeichert wird
		/// </summary>
		public string AttachmentPath
		{
			get { return attachmentPath; }
			set { attachmentPath = value; }
		}

		/// <summary>
		/// Emails ins angegebene Archiv laden.
		/// </summary>
		public bool ArchiveEmail
		{
			get { return archiveEmail; }
			set { archiveEmail = value; }
		}

		/// <summary>
		/// Attachments in Filesystem speichern.
		/// </summary>
		public bool ArchiveAttachment
		{
			get { return archiveAttachment; }
			set { archiveAttachment = value; }
		}

		/// <summary>
		/// Löschen?
		/// </summary>
		public bool DeleteMail
		{
			get { return deleteMail; }
			set { deleteMail = value; }
		}

		public bool External
		{
			get { return external; }
			set { external = value; }
		}

		public int FileType
		{
			get { return fileType; }
			set { fileType = value; }
		}

		public string ProposedValues
		{
			get { return proposedValues; }
			set { proposedValues = value; }
		}
		public bool ProposedValuesAddArchivingFolder
		{
			get { return proposedValuesAddArchivingFolder; }
			set { proposedValuesAddArchivingFolder = value; }
		}

		public bool CreateTask
		{
			get { return createTask; }
			set { createTask = value; }
		}

		public bool CreateJournal
		{
			get { return createJournal; }
			set { createJournal = value; }
		}

		public bool StartProgram
		{
			get { return startProgram; }
			set { startProgram = value; }
		}

		public string ProgramPath
		{
			get { return programPath; }
			set { programPath = value; }
		}

		public string ProgramParams
		{
			get { return programParams; }
			set { programParams = value; }
		}

		public int ProgramStartType
		{
			get { return programStartType; }
			set { programStartType = value; }
		}

		public bool CreateIndex
		{
			get { return createIndex; }
			set { createIndex = value; }
		}

		public string IndexFileName
		{
			get { return indexFileName; }
			set { indexFileName = value; }
		}

		public bool CreateAttachmentLink
		{
			get { return createAttachmentLink; }
			set { createAttachmentLink = value; }
		}

		public string LogFileName
		{
			get { return logFileName; }
			set { logFileName = value; }
		}

		public string DefaultCategory
		{
			get { return defaultCategory; }
			set { defaultCategory = value; }
		}

		/// <summary>
		/// Copies the settings through the property setters, so the blank check of EmailFileName
		/// and the trimming and substitution of Variable and Variable2 run again on the copy.
		/// Because the variables are set while the copy's paths are still empty, nothing is
		/// substituted and the paths are taken over as they stand.
		/// </summary>
		public ArchivingTemplate Clone()
		{
			ArchivingTemplate a = new ArchivingTemplate();

			a.Name = name;
			a.Visible = visible;
			a.Variable = variable;
			a.Variable2 = variable2;
			a.VariableCaption = variableCaption;
			a.EmailPath = emailPath;
			a.EmailFileName = emailFileName;
			a.AttachmentPath = attachmentPath;
			a.ArchiveEmail = archiveEmail;
			a.ArchiveAttachment = archiveAttachment;
			a.DeleteMail = deleteMail;
			a.External = external;
			a.FileType = fileType;
			a.ProposedValues = proposedValues;
			a.ProposedValuesAddArchivingFolder = proposedValuesAddArchivingFolder;
			a.CreateTask = createTask;
			a.CreateJournal = createJournal;
			a.StartProgram = startProgram;
			a.ProgramPath = programPath;
			a.ProgramParams = programParams;
			a.ProgramStartType = programStartType;
			a.CreateIndex = createIndex;
			a.IndexFileName = indexFileName;
			a.LogFileName = logFileName;
			a.CreateAttachmentLink = createAttachmentLink;

			return a;
		}

		#region IComparable Members

		/// <summary>
		/// Orders templates by Name with the culture-sensitive string comparison; obj must be an
		/// ArchivingTemplate, otherwise the cast throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			ArchivingTemplate a = (ArchivingTemplate)obj;

			return this.Name.CompareTo(a.Name);
		}

		#endregion

		public bool UsesVariable(string Variable)
		{
			Boolean result = false;

			if ((archiveEmail) && (emailPath.ToUpper().IndexOf(Variable) > -1)) result = true;
			if ((archiveEmail) && (emailFileName.ToUpper().IndexOf(Variable) > -1)) result = true;
			if ((archiveAttachment) && (attachmentPath.ToUpper().IndexOf(Variable) > -1)) result = true;
			return result;
		}

		/// <summary>
		/// Returns Name so that anything displaying the object by its string form shows the
		/// template name.
		/// </summary>
		public override string ToString()
		{
			return name;
		}


		/// <summary>
		/// Load values from XML-Node into class
		/// </summary>
		public void LoadFromXML(XmlNodeList Nodes)
		{
			// Each child element whose name matches a case sets one field from its trimmed text;
			// unknown elements are skipped and fields without an element keep their current
			// values. Filename is assigned directly, bypassing the default fallback of
			// EmailFileName. If a conversion fails, for example Visible holding "yes" instead of
			// "true", the loop stops at that element: the error is logged, earlier fields stay set
			// and later elements are not read.
			try
			{
				foreach (XmlNode node in Nodes)
				{
					switch (node.Name)
					{
						case "Name": name = node.InnerText.Trim(); break;
						case "Visible": visible = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "Path": emailPath = node.InnerText.Trim(); break;
						case "Filename": emailFileName = node.InnerText.Trim(); break;
						case "VariableCaption": variableCaption = node.InnerText.Trim(); break;
						case "ArchiveEmail": archiveEmail = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "ArchiveAttachment": archiveAttachment = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "AttachmentPath": attachmentPath = node.InnerText.Trim(); break;
						case "CreateAttachmentLink": createAttachmentLink = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "LogFileName": logFileName = node.InnerText.Trim(); break;
						case "ArchiveFiletype": fileType = Convert.ToInt32(node.InnerText.Trim()); break;
						case "ProposedValues": proposedValues = node.InnerText.Trim(); break;
						case "AddArchivingFoldersToProposedValues": proposedValuesAddArchivingFolder = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "DeleteMail": deleteMail = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "CreateTask": createTask = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "CreateJournal": createJournal = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "StartProgram": startProgram = Convert.ToBoolean(node.InnerText.Trim()); break;
						case "ProgramPath": programPath = node.InnerText.Trim(); break;
						case "ProgramParams": programParams = node.InnerText.Trim(); break;
						case "ProgramStartType": programStartType = Convert.ToInt32(node.InnerText.Trim()); break;
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[ArchivingTemplate].LoadFromXML", ex);
			}
		}
	}
}
