/*
 * Archives one Outlook mail item to the file system as configured by an ArchivingTemplate. The
 * constructor wraps the item in a Redemption SafeMailItem and takes a MessageInfo snapshot and an
 * ArchiveAttachments list. Save first builds the target folder and file name by expanding <@...@>
 * placeholders, which may open folder, file or category dialogs. It then saves the attachments and
 * can write links to them into the HTML body. Next it hands off to one format writer, which picks
 * a unique name through Archiving.CreateUniqueArchiveFileName and writes the file, and then runs
 * the post-steps on that file. Every step shares archivingResult: any step may set Canceled or
 * Error, and later steps check it before they run.
 */
using System;
using System.Collections;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Redemption;
using Siberix.PDF;

namespace talveren
{
	/// <summary>
	/// Zusammenfassung für ArchiveMailItem.
	/// </summary>
	internal class ArchiveMailItem
	{
		// Outlook-Interop
		Microsoft.Office.Interop.Outlook.MailItem oItem;
		
		// Redemption-Interop
		SafeMailItem sItem;
		/// <summary>
		/// Snapshot of subject, sender, recipients, received time, Outlook folder name and path,
		/// and categories. Every placeholder and every header that the format writers produce is
		/// read from here.
		/// </summary>
		MessageInfo details;
		/// <summary>
		/// Save gives this object the email path before it gives it the attachment path, so the
		/// attachment links can refer to where the mail is archived.
		/// </summary>
		ArchiveAttachments archiveAttachments;

		// Ergebnis der Bearbeitung:
		//		0 = erfolgreich
		//		1 = Abbruch durch Benutzer
		//		2 = Fehler, Item wird bei Abschluss nicht gelˆscht
		int archivingResult = (int)Archiving.ArchivingStatus.OK;
		/// <summary>
		/// Set only by the format writers' catch blocks, together with archivingResult = Error.
		/// </summary>
		string errorMessage = "";

		// Vorlagenelemente
		ArchivingTemplate archivingTemplate;
		/// <summary>
		/// Set by createPath and createFilename inside Save. createFilename receives emailPath by
		/// ref, so a directory picked in its SaveFileDialog replaces the one createPath built.
		/// </summary>
		string emailPath = "";
		string emailFileName = "";
		string attachmentPath = "";
		/// <summary>
		/// Full path of the written archive file, chosen by a format writer. Save runs its
		/// post-steps only when a file exists at this path, so while it stays empty nothing after
		/// the format switch happens.
		/// </summary>
		string archivFileName = "";

		// Automatisch Starten
		ArrayList programParamList = new ArrayList();

		#region KONSTRUKTOREN

		/// <summary>
		/// If the cast or any later step throws, the exception is logged and the fields not yet
		/// assigned stay null. Methods called later then hit the null inside their own try blocks
		/// and log the exception there.
		/// </summary>
		public ArchiveMailItem(object Item, ArchivingTemplate ArchivingTemplate)
		{
			try
			{	
				archivingTemplate = ArchivingTemplate;

				oItem = (Microsoft.Office.Interop.Outlook.MailItem)Item;
				sItem = new SafeMailItemClass();
				// Binding the Redemption wrapper to the Outlook item gives access to sender,
				// recipients, bodies, attachments and raw properties through sItem.
				sItem.Item = oItem;
				
				// The folder path comes from GetOutlookFolderPath, which rebuilds the path from
				// the Parent chain when FolderPath cannot be read.
				details = new MessageInfo(oItem.Subject, sItem.Sender, sItem.Recipients, oItem.ReceivedTime, ((Microsoft.Office.Interop.Outlook.Folder)oItem.Parent).Name, GetOutlookFolderPath(oItem));
				// Appending string.Empty turns a null Categories into "", so the later Trim and
				// comparisons on details.Categories never get null.
				details.Categories = oItem.Categories + string.Empty;
				archiveAttachments = new ArchiveAttachments(sItem.Attachments, archivingTemplate, oItem.ReceivedTime);
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].ArchiveMailItem", ex);
			}
		}

		#endregion

		#region EIGENSCHAFTEN

		/// <summary>
		/// Liefert das Ergebnis der Bearbeitung des Mail-Items zurŸck
		/// </summary>
		public int ArchivingResult
		{
			// A caller can set Canceled before Save. Save then skips saving the attachments,
			// writing the links and writing the mail, although the path and file-name steps still
			// run.
			get {return archivingResult;}
			set {archivingResult = value;}
		}

		public string ErrorMessage
		{
			// Holds the localized unknown-error text followed by " - " and the subject. It stays
			// "" unless a format writer failed.
			get {return errorMessage;}
			set {errorMessage = value;}
		}

		/// <summary>
		/// Liste der Parameter fŸr das automatische Starten eines Programms
		/// </summary>
		public ArrayList ProgramParamList
		{
			// Filled only during Save, so it is empty before Save runs. Attachment parameters are
			// added for start types 2 and 3, and the parameter for the archived mail file for
			// types 1 and 3.
			get {return programParamList;}
		}

		#endregion

		#region METHODEN
		
		#region public

		/// <summary>
		/// Speichert das Item im Dateisystem
		/// </summary>
		public void Save()
		{
			try
			{
				// Dateiname und Pfad bilden
				if (archivingTemplate.ArchiveEmail) 
				{
					// createPath may show a folder dialog and set Canceled. createFilename may
					// then move emailPath to a directory the user picks. The result is handed to
					// archiveAttachments before any attachment is saved.
					emailPath = createPath(archivingTemplate);
					emailFileName = createFilename(archivingTemplate.EmailFileName, ref emailPath);
					archiveAttachments.EmailPath = emailPath;
				}
			
				// Attachments separat archivieren (erst hier, damit das emailPath verlinkt werden kann)
				if (archivingTemplate.ArchiveAttachment && archiveAttachments.Items.Count > 0)
				{
					// Runs after the email path is set so that <@EMAIL_PATH@> and <@EMAIL_NAME@>
					// can reuse it. When ArchiveEmail is off, emailPath is "" and the template's
					// own attachment path is used instead.
					attachmentPath = createAttachmentPath(archivingTemplate);
					archiveAttachments.ChangeArchivePath(attachmentPath);
					// A cancel from any earlier dialog skips writing the attachments, but
					// ChangeArchivePath has already been applied above.
					if (this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
					{
						archiveAttachments.Save();
					}

					// <@FILENAME@> with start type 2 or 3 takes the per-attachment parameter
					// strings that archiveAttachments built while saving.
					if (archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1 )
					{
						if (archivingTemplate.ProgramStartType == 2 || archivingTemplate.ProgramStartType == 3)
						{
							programParamList.AddRange(archiveAttachments.ProgramParamList);
						}
					}

					// Link zu den archivierten Attachments in die Mail schreiben
					if (archivingTemplate.ArchiveAttachment && archivingTemplate.CreateAttachmentLink && this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
					{
						// Attachments aus altem Item entfernen (beim ƒndern und Speichern des Body-Inhalts werden alle Attachments
						// im Body, also AttachmentLinksHTML, neu angelegt, deshalb erst entfernen)
						archiveAttachments.RemoveAll();
						// Zeilenumbruch nach Body-Tag erzeugen
						int bodyPosition = oItem.HTMLBody.ToUpper().IndexOf("<BODY");
						if (bodyPosition > -1)
						{
							// If no '>' follows the tag, IndexOf returns -1, which becomes 0 after
							// +1, so the block goes to the very start of the body.
							bodyPosition = oItem.HTMLBody.IndexOf(">",bodyPosition) + 1;
							oItem.HTMLBody = oItem.HTMLBody.Substring(0, bodyPosition) 
								+ "\r\n" 
								+ "<font size=2 color='orange' face='Arial'><u>" 
								+ Options.resourceManager.GetString("archivedAttachments")
								+ "</u><br><br>" 
								+ "\r\n" 
								+ archiveAttachments.AttachmentLinksHTML 
								+ "\r\n" 
								+ "</font>" 
								+ "\r\n" 
								+ "<hr>" 
								+ oItem.HTMLBody.Substring(bodyPosition);
						}
						else
						{
							// When there is no <BODY tag at all, the link block and the rule line
							// are put in front of the whole HTMLBody.
							oItem.HTMLBody = "<font size=2 color='orange' face='Arial'><u>" 
								+ Options.resourceManager.GetString("archivedAttachments")
								+ "</u><br><br>" 
								+ "\r\n" 
								+ archiveAttachments.AttachmentLinksHTML 
								+ "\r\n" 
								+ "</font>" 
								+ "\r\n" 
								+ "<hr>" 
								+ oItem.HTMLBody;
						}
						// modifiziertes Item speichern
						if (archiveAttachments.Changed)
						{
							// The Outlook item is saved only when archiveAttachments reports a
							// change. Otherwise the new HTMLBody stays on the in-memory item
							// object without being persisted here.
							oItem.Save();
						}
					}
				}

				// und jetzt das Mail-Item speichern
				if (archivingTemplate.ArchiveEmail && this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
				{
					// Hash-Code bilden
					string hashCode = "";
					// The hash is built from received time, sender address, subject, plain body
					// and the attachment info text. Each format writer gets it both for the
					// duplicate check and to embed it in the output.
					if (Options.checkIdentity) 
					{
						hashCode = VersionCheck.getHash(details.Received.ToString(), details.Sender.Address, details.Subject, sItem.Body, archiveAttachments.InfoTXT);
					}

					// Formatspezifisches Speichern
					switch (archivingTemplate.FileType)
					{
						// Only FileType values 0 to 8 have a case. Any other value writes nothing,
						// archivFileName stays unset, and the File.Exists check below skips every
						// post-step.
						case 0: // ".msg" / "Outlook Item"
							saveAsMSG(hashCode); 
							break;
						case 1: // ".txt" / "Text File (Plain)"
							saveAsTXT(hashCode); 
							break;
						case 2: // ".htm" / "HTML File"
							saveAsHTML(hashCode); 
							break;
						case 3: // ".rtf" / "RTF File"
							saveAsRTF(hashCode,".rtf"); 
							break;
						case 4: // ".doc" / "Word Document"
							saveAsRTF(hashCode,".doc"); 
							break;
						case 5: // ".pdf" / "Adobe PDF-Doc:"
							saveAsPDF(hashCode);
							break;
						case 6: // ".xml" / "XML File (without attachments)"
							saveAsXML(hashCode, false); 
							break;
						case 7: // ".xml" / "XML File (with base64 encoded attachments)"
							saveAsXML(hashCode, true); 
							break;
						
						// This case takes no hash: saveAsABOX always writes a new, numbered
						// .msg/.xml pair and does no duplicate check.
						case 8: // ".msg" / "abox:file (abox-autoimport)"
							saveAsABOX(); 
							break;
					}

					// nun die hoffentlich noch vorhandenen Kategorien wieder einsetzen
					setCategories();

					// zum Schluss die FileInfo erstellen
					if (File.Exists(archivFileName) && this.archivingResult != (int)Archiving.ArchivingStatus.Error) 
					{
						// This point is reached only when a file exists at archivFileName and no
						// writer reported Error. f is then passed to logging and to the index
						// writer.
						FileInfo f = new FileInfo(archivFileName);

						// Erstelldatum ggf. auf das Datum der Mail setzen
						if (Options.setEmailDate)
						{
							// While the local clock is in daylight saving time, the file's write
							// time is set one hour before the received time. Otherwise it is set
							// to the received time. Failures to set the time are ignored.
							if (DateTime.Now.IsDaylightSavingTime()) // ggf.Sommerzeit beachten
							{
								try
								{
									File.SetLastWriteTime(archivFileName, details.Received.AddHours(-1));
								}
								catch
								{}
							}
							else
							{
								try
								{
									File.SetLastWriteTime(archivFileName, details.Received);
								}
								catch
								{}
							}
						}

						// was noch zu protokollieren ist, halt schon gleich hier...
						if (Options.log) 
						{
							// logBody chooses the log call that also receives the plain-text body.
							if (Options.logBody)
							{
								Log.writeMessageInfo2(f, details, sItem.Body, archiveAttachments, archivingTemplate.Name, archivingTemplate.VariableCaption, archivingTemplate.Variable, oItem.EntryID);
							}
							else 
							{
								Log.writeMessageInfo(f, details, archiveAttachments, archivingTemplate.Name, archivingTemplate.VariableCaption, archivingTemplate.Variable, oItem.EntryID);
							}
						}

						// Index-Eintr‰ge protokollieren
						if (archivingTemplate.CreateIndex) writeIndex(f);

						// Archivierten Eintrag markieren, wenn das gew¸nscht ist
						if (Options.setFlagStatus) setFlag();

						// ggf. ausfuehrbare Datei mit Parametern starten
						if (archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1 )
						{
							// Start types 1 and 3 add a parameter string in which <@FILENAME@> is
							// replaced by the quoted archive path. For example, "/p <@FILENAME@>"
							// with C:\A\x.msg becomes /p "C:\A\x.msg".
							if (archivingTemplate.ProgramStartType == 1 || archivingTemplate.ProgramStartType == 3)
							{
								programParamList.Add(archivingTemplate.ProgramParams.Replace("<@FILENAME@>",'"' + archivFileName + '"'));
							}
						}
						
						// Items sammeln, wenn aktuelle Startart = "Einmal zum Schluss aus dem Pfad"
						if (archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@ARCHIVEFOLDER@>") > -1 )
						{
							if (archivingTemplate.ProgramStartType == 0)
							{
								// This rewrites the template's ProgramParams itself. Once
								// <@ARCHIVEFOLDER@> has been replaced by the quoted emailPath,
								// later items that share the template no longer match this branch.
								archivingTemplate.ProgramParams = archivingTemplate.ProgramParams.Replace("<@ARCHIVEFOLDER@>", '"' + emailPath + '"');
							}
						}

						// Daraus eine Aufgabe generieren, wenn das gew¸nscht ist
						if (archivingTemplate.CreateTask) 
						{
							Options.taskCreation.createTask(oItem, archivFileName);
						}
						
						// Daraus eine Journaleintrag generieren, wenn das gew¸nscht ist
						if (archivingTemplate.CreateJournal)
						{
							Options.taskCreation.createJournal(oItem, archivFileName);
						}

						// Wenn noetig, wird die archivierte Mail hier geloescht
						if (archivingTemplate.DeleteMail)
						{
							// Deletion comes last, after task and journal creation, which still
							// read oItem.
							this.delete();
						}
						f = null;
					}
				}

			}
			catch(Exception ex)
			{
				// Exceptions from any step above end up here. archivingResult is not touched, so
				// it keeps whatever earlier steps set.
				Log.writeError("[ArchiveMailItem].Save", ex);
			}
		}

		/// <summary>
		/// Setzt alle Elemente auf null
		/// </summary>
		public void Clear()
		{
			// Clears the two helper objects and then drops all references. Methods called
			// afterwards hit null inside their own try blocks and only log, and ToString then
			// returns "".
			try
			{
				archiveAttachments.Clear();
				details.Clear();
				archiveAttachments = null;
				details = null;
				sItem = null;
				oItem = null;
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].Clear", ex);
			}
		}

		/// <summary>
		/// Ueberschreibt die ToString-Methode und liefert anstelle der vollstaendigen Klassenbezeichnung den Betreff zurueck
		/// </summary>
		public override string ToString()
		{
			string ret = "";
			try
			{
				// Returns the subject, or the localized no-subject text when the subject is empty.
				// Any exception, for example after Clear, leaves "".
				if (this.details.Subject != String.Empty) 
				{
					ret = this.details.Subject;
				}
				else
				{
					ret = Options.resourceManager.GetString("noSubject");
				}
			}
			catch
			{}
			return ret;
		}

		#endregion

		#region private
		
		#region Items speichern

		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format MSG
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		private void saveAsMSG(string hashCode)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".msg", out archivFileName, hashCode, out isDuplicated);
				// CreateUniqueArchiveFileName sets archivFileName and reports isDuplicated. When
				// it reports true, this writer writes nothing.
				if (!isDuplicated) 
				{
					// The same raw property tag is read and then written through Redemption's
					// Fields. If the read throws, hd stays "".
					int propertyTag = 0x007D001E;
					
					// Eigenschaft "Internet Header" lesen
					string hd = "";
					try 
					{
						hd = (string)sItem.get_Fields(propertyTag);
					}
					catch{}

					// HashCode speichern
					if (hd != null && hd != String.Empty) 
					{
						// An existing value has trailing whitespace trimmed (TrimEnd(null)), then
						// gets a CRLF, an X-NAS-HashCode line and a blank line. oItem.Save
						// persists this change on the Outlook item before SaveAs writes the .msg
						// file.
						sItem.set_Fields(propertyTag, hd.TrimEnd(null) + "\r\n" + "X-NAS-HashCode: {" + hashCode + "}\r\n\r\n");
						oItem.Save();
					} 
					else 
					{
						sItem.set_Fields(propertyTag, "X-NAS-HashCode: {" + hashCode + "}\r\n\r\n");
						oItem.Save();
					}
					
					// E-Mail mit geŠndertem HashCode im HEADER sichern
					sItem.SaveAs(archivFileName, OlSaveAsType.olMSG);
				}
			}
			catch(Exception ex)
			{
				// Setting Error makes Save skip all post-steps for this item. The exception is
				// logged through the silent variant.
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsMSG", ex);
			}
		}

		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format TXT
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		private void saveAsTXT(string hashCode)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".txt", out archivFileName, hashCode, out isDuplicated);
				if (!isDuplicated) 
				{
					string content = "";
					string header = "";

					// No hash is embedded in the text format. The hash only takes part in the
					// unique-name check above.
					content = sItem.Body;

					// The header lines are From, Sent and To, then Cc and Bcc only when non-empty,
					// then Subject, then Attachments only when non-empty. Each is "Label: value"
					// plus CRLF, and one blank line separates the header from the body.
					header += LocalizedValues.MailFrom + ": " + details.Sender.DisplayAddress + "\r\n";
					header += LocalizedValues.MailSent + ": " + details.Received.ToString() + "\r\n";
					header += LocalizedValues.MailTo + ": " + details.ToRecipientsTXT + "\r\n";
					if (details.CcRecipientsTXT != String.Empty) header += LocalizedValues.MailCc + ": " + details.CcRecipientsTXT + "\r\n";
					if (details.BccRecipientsTXT != String.Empty) header += LocalizedValues.MailBcc + ": " + details.BccRecipientsTXT + "\r\n";
					header += LocalizedValues.MailSubject + ": " + details.Subject + "\r\n";
					if (archiveAttachments.InfoTXT != String.Empty) header += LocalizedValues.MailAttachments + ": " + archiveAttachments.InfoTXT + "\r\n";
					
					content = header + "\r\n" + content;

					// File erzeugen
					StreamWriter f = new StreamWriter(archivFileName, false,	System.Text.Encoding.Default);
					// The file is written with Encoding.Default, the system ANSI code page, and
					// replaces any existing file of that name.
					f.Write(content);
					f.Close();
					f = null;
				}
			}
			catch(Exception ex)
			{
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsTXT", ex);
			}
		}

		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format HTML
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		private void saveAsHTML(string hashCode)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".htm", out archivFileName, hashCode, out isDuplicated);
				if (!isDuplicated) 
				{
					string content = "";
					string header = "";
					int bodyPosition = 0;

					// Das Mail-Item wird wie vordefinierter Text verwendet:
					// Zuerst wird das SUBJECT, RECIPIENTS, FROM und SENTON in .HTML-Notation 
					// erzeugt, dann wird der BODY in diese Form gebracht.
					// Falls bereits HTML-Notaion vorliegt, dann kommt der Header vor in das 
					// <BODY>...</BODY> eingebetet, ansonsten wird ein <HTML>,<HEAD>,<BODY> Block
					// erzeugt.

					#region Header erzeugen
					header = "\r\n<P CLASS=" + '"' + "mailheader" + '"' + ">";
					// The header paragraph has class mailheader, which the STYLE block inserted
					// into the HEAD further down formats.
					header += "\r\n\t<B>" + LocalizedValues.MailFrom + ": " + "</B> " + details.Sender.DisplayAddress + "<BR>";
					header += "\r\n\t<B>" + LocalizedValues.MailSent + ": " + "</B> " + details.Received.ToString() + "<BR>";
					header += "\r\n\t<B>" + LocalizedValues.MailTo + ": "  + "</B> " + details.ToRecipientsHTML + "<BR>";
					if (details.CcRecipientsHTML != String.Empty) header += "\r\n\t<B>" + LocalizedValues.MailCc + ": "  + "</B> " + details.CcRecipientsHTML + "<BR>";
					if (details.BccRecipientsHTML != String.Empty) header += "\r\n\t<B>" + LocalizedValues.MailBcc + ": "  + "</B> " + details.BccRecipientsHTML + "<BR>";
					header += "\r\n\t<B>" + LocalizedValues.MailSubject + ": " + "</B> " + details.Subject + "<BR>";
					if (archiveAttachments.InfoHTML != String.Empty) header += "\r\n\t<B>" + LocalizedValues.MailAttachments + ": " + "</B> " + archiveAttachments.InfoHTML + "<BR>";
					header += "\r\n</P>";
					#endregion

					#region Mail-BODY speichern (in Text/Html-Notation)
					// HTMLBody is preferred. Without it, the plain body is used with each CRLF
					// followed by <BR>. When both are null, content stays "".
					if (sItem.HTMLBody != null) 
					{
						content = sItem.HTMLBody;
					}
					else if (sItem.Body != null)
					{
						content = sItem.Body;
						content = sItem.Body.Replace("\r\n","<BR>\r\n");
					}
					// Each missing part is added separately, and the checks look for
					// case-insensitive substrings. For example, a plain body "Hi" becomes
					// <HTML><HEAD>...</HEAD> then <BODY> Hi </BODY> then </HTML>. A document that
					// has <html but no <head gets its HEAD put in front of the <html tag.
					if (content.ToLower().IndexOf("<body") == -1) content = "<BODY>\r\n" + content + "</BODY>\r\n";
					if (content.ToLower().IndexOf("<head") == -1)
					{
						content = "<HEAD>" + "\r\n" 
							+ "<META HTTP-EQUIV=" + '"' + "Content-Type" + '"' + " CONTENT=" + '"' + "text/html; charset=iso-8859-1" + '"' + ">\r\n"
							+ "<META NAME=" + '"' + "Generator" + '"' + " CONTENT=" + '"' + "talveren version " + Options.productVersion.ToString() + '"' + ">\r\n"
							+ "<TITLE>" + details.Subject +"</TITLE>\r\n"
							+ "</HEAD>\r\n" 
							+ content;
					}
					if (content.ToLower().IndexOf("<html") == -1) content = "<HTML>" + content + "</HTML>";
					#endregion

					#region Header in HTML-Code einbetten
					// After the wrapping above, a <head substring is always present, so the hash
					// META goes straight after the first '>' that follows it. If there is no such
					// '>', the insert position is 0.
					bodyPosition = content.ToLower().IndexOf("<head");
					if (bodyPosition > -1) bodyPosition  = content.IndexOf(">",bodyPosition) + 1;
					content = content.Substring(0, bodyPosition) + "\r\n<META HashCode=" + '"' + hashCode + '"' + ">" + content.Substring(bodyPosition);
					#endregion

					#region Stylesheet einbetten
					// The stylesheet goes just before </head. If the source HTML has no </head, no
					// style block is added and the header paragraph keeps default formatting.
					bodyPosition = content.ToLower().IndexOf("</head");
					if (bodyPosition > -1) 
					{
						content = content.Substring(0, bodyPosition) 
							+ "\r\n"
							+ "<STYLE TYPE=" + '"' + "text/css" + '"' + ">\r\n"
							+ ".mailheader\r\n"
							+ "{\r\n"
							+ "\tcolor: #00008B;"
							+ "\tfont-family: Arial, Verdana, Geneva, Helvetica, sans-serif;\r\n"
							+ "\tfont-size: 10pt;\r\n"
							+ "\tline-height: 12pt;\r\n"
							+ "}\r\n"
							+ "</STYLE>\r\n"
							+ content.Substring(bodyPosition);
					}
					#endregion

					#region Header an korrekter Position einbetten
					// The mail header paragraph is placed right after the opening body tag, so it
					// appears above the original body text.
					bodyPosition = content.ToLower().IndexOf("<body");
					if (bodyPosition > -1) bodyPosition  = content.IndexOf(">",bodyPosition) + 1;
					content = content.Substring(0, bodyPosition) + header + content.Substring(bodyPosition);
					#endregion

					// File erzeugen
					StreamWriter f = new StreamWriter(archivFileName, false, System.Text.Encoding.Unicode);
					f.Write(content);
					f.Close();
					f = null;
				}
			}
			catch(Exception ex)
			{
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsHTML", ex);
			}
		}

		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format RTF oder DOC
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		/// <param name="fileExtension">RTF- oder DOC-Datei</param>
		private void saveAsRTF(string hashCode, string fileExtension)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + fileExtension, out archivFileName, hashCode, out isDuplicated);
				if (!isDuplicated) 
				{
					string content = "";
					int metaTagPos=0;

					// Mail-Item in TEXTBOX load-en
					RichTextBox rtb = new RichTextBox();
					Font f = new Font("Arial", 10);
					if (sItem.RTFBody != null)
					{
						rtb.Rtf = sItem.RTFBody;
					}
					else if(sItem.Body != null)
					{
						rtb.Font = f;
						rtb.Text = sItem.Body;
					}
	
					// Inserts a line break at the start of the text before the header fields are
					// added.
					rtb.SelectionStart = 0;
					rtb.SelectionLength = 0;
					rtb.SelectedText = "\r\n";
					
					// Header einf¸gen
					if (archiveAttachments.InfoTXT != String.Empty) Archiving.addRTFMailHeader(rtb, LocalizedValues.MailAttachments, archiveAttachments.InfoTXT);
					Archiving.addRTFMailHeader(rtb, LocalizedValues.MailSubject, details.Subject);
					if (details.BccRecipientsTXT != String.Empty) Archiving.addRTFMailHeader(rtb, LocalizedValues.MailBcc, details.BccRecipientsTXT);
					if (details.CcRecipientsTXT != String.Empty) Archiving.addRTFMailHeader(rtb, LocalizedValues.MailCc, details.CcRecipientsTXT);
					Archiving.addRTFMailHeader(rtb, LocalizedValues.MailTo, details.ToRecipientsTXT);
					Archiving.addRTFMailHeader(rtb, LocalizedValues.MailSent, details.Received.ToString());
					Archiving.addRTFMailHeader(rtb, LocalizedValues.MailFrom, details.Sender.DisplayAddress);

					content = rtb.Rtf;
					rtb = null;

					// HashKey in den Meta-Tag des MetaInfo-Tags einfuegen
					if (content.ToLower().IndexOf("\\viewkind") > -1)
					{
						metaTagPos =	content.ToLower().IndexOf("\\viewkind");
					}
					else
					{
						metaTagPos =	content.ToLower().IndexOf("\\uc") > -1 ? content.ToLower().IndexOf("\\uc") : content.ToLower().IndexOf("\\pard");
					}
					//{\info{\*\HashCode FB7F65A09E00CAA43CE48D8D056C2B}}
					if (metaTagPos > 0) 
					{
						// A position of -1 (no marker found) or 0 skips the hash group, and the
						// RTF is written without it.
						content = content.Substring(0, metaTagPos) 
							+	"{\\info{\\*\\HashCode " + hashCode + "}}" 
							+ content.Substring(metaTagPos);
					}

					// File erzeugen
					StreamWriter f1 = new StreamWriter(archivFileName, false, System.Text.Encoding.Default);
					// The .doc case writes the same RTF text as .rtf, only under a different
					// extension, using Encoding.Default.
					f1.Write(content);
					f1.Close();
					f1 = null;
				}
			}
			catch(Exception ex)
			{
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsRTF", ex);
			}
		}


		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format PDF
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		private void saveAsPDF(string hashCode)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".pdf", out archivFileName, hashCode, out isDuplicated);
				if (!isDuplicated) 
				{
					// The PDF holds only the plain-text body. HTML and RTF formatting is not
					// carried over.
					string content = sItem.Body;
					
					#region PDF-Document setzen

					Siberix.PDF.Document pdfDoc;
					pdfDoc = new Siberix.PDF.Document();
					// Font embedding and compression are OR-ed into the document options.
					pdfDoc.Options |= Siberix.PDF.DocumentOption.EmbedFonts;
					pdfDoc.Options |= Siberix.PDF.DocumentOption.UseCompression;
					
					// Meta-Daten setzen
					pdfDoc.Info.Title			= details.Subject;
					pdfDoc.Info.Subject			= details.Subject;
					pdfDoc.Info.Author			= details.Sender.DisplayAddress;
					pdfDoc.Info.Keywords		= archivingTemplate.Variable;
					pdfDoc.Info.Creator			= "talveren Version " + Options.productVersion.ToString();
					pdfDoc.Info.AddProperty("HashCode", hashCode);

					// zugehoerige "Seite" erzeugen
					Siberix.PDF.Page pdfPage;
					// The first page is explicitly 595 by 842 units. Pages added later in the loop
					// use AddPage() without sizes.
					pdfPage = pdfDoc.Pages.AddPage(595f, 842f);

					#endregion

					#region PDF-Text schreiben

					// zuerst Styles setzen
					Siberix.PDF.Layout.Style styleHeader = new Siberix.PDF.Layout.Style();
					// There are four styles: Verdana 12 navy for header values, bold navy for
					// labels, black for the body, and underlined blue for attachment links.
					styleHeader.Font = new Font("Verdana", 12f);
					styleHeader.Brush = new SolidBrush(System.Drawing.Color.Navy);

					Siberix.PDF.Layout.Style styleHeader2 = new Siberix.PDF.Layout.Style();
					styleHeader2.Font = new Font("Verdana", 12f, FontStyle.Bold);
					styleHeader2.Brush = new SolidBrush(System.Drawing.Color.Navy);

					Siberix.PDF.Layout.Style styleBody = new Siberix.PDF.Layout.Style();
					styleBody.Font = new Font("Verdana", 12f);
					styleBody.Brush = new SolidBrush(System.Drawing.Color.Black);
					
					Siberix.PDF.Layout.Style styleAttachment = new Siberix.PDF.Layout.Style();
					styleAttachment.Font = new Font("Verdana", 12f, FontStyle.Underline);
					styleAttachment.Brush = new SolidBrush(System.Drawing.Color.Blue);

					// Header-Section setzen
					Siberix.PDF.Layout.Text.Flow flowHeader = new Siberix.PDF.Layout.Text.Flow();
					flowHeader.Style = styleHeader;
					flowHeader.Alignment = Siberix.PDF.Layout.TextAlignment.Left;
					// Each label is added with the bold style, and its value follows in the flow's
					// current style.
					flowHeader.AddContent(LocalizedValues.MailFrom  + ": ", styleHeader2);
					flowHeader.AddContent(details.Sender.DisplayAddress + "\n");
					flowHeader.AddContent(LocalizedValues.MailSent + ": ", styleHeader2);
					flowHeader.AddContent(details.Received.ToString() + "\n");
					flowHeader.AddContent(LocalizedValues.MailTo + ": ", styleHeader2);
					flowHeader.AddContent(details.ToRecipientsTXT + "\n");
					if (details.CcRecipientsTXT != String.Empty)
					{
						flowHeader.AddContent(LocalizedValues.MailCc + ": ", styleHeader2);
						flowHeader.AddContent(details.CcRecipientsTXT + "\n");
					}
					if (details.BccRecipientsTXT != String.Empty) 
					{
						flowHeader.AddContent(LocalizedValues.MailBcc + ": ", styleHeader2);
						flowHeader.AddContent(details.BccRecipientsTXT + "\n");
					}
					flowHeader.AddContent(LocalizedValues.MailSubject + ": ", styleHeader2);
					flowHeader.AddContent(details.Subject + "\n");
					if (archiveAttachments.InfoTXT != String.Empty)
					{
						flowHeader.AddContent(LocalizedValues.MailAttachments + ": ", styleHeader2);
						Siberix.PDF.Layout.Text.Hyperlink hyperlink;
						foreach (ArchiveAttachmentItem archiveAttachment in archiveAttachments.Items)
						{
							hyperlink = new Siberix.PDF.Layout.Text.Hyperlink("file://" + archiveAttachment.ArchivFileName.Replace("\\","/"));
							flowHeader.AddContent(archiveAttachment.FileName  + "\n", styleAttachment, hyperlink);
						}
						hyperlink = null;
					}
					flowHeader.AddContent("\n");
					
					// Mail-Text
					flowHeader.Style = styleBody;
					flowHeader.Alignment = Siberix.PDF.Layout.TextAlignment.Justify;
					flowHeader.AddContent(content);
				
					// Pagination loop. Each pass lays out a text area 43 units from the top and
					// left, (595−43)−42 = 510 wide and (842−59)−26 = 757 high, and draws whatever
					// part of the flow it holds.
					int pageNumber = 1;
					while(true)
					{
						// Textbereich fuer Ausgabe setzen
						Siberix.PDF.Layout.Text.Area textArea;
						textArea = new Siberix.PDF.Layout.Text.Area();
						textArea.Top = 43;
						textArea.Left = 43;
						textArea.Width = (595 - 43) - 42;
						textArea.Height = (842 - 59) - 26;
				
						// Ausgabetext pruefen, wie viel in textArea reinpasst...
						bool isMore = false;
						// A false result from Measure is read as meaning text remains, which makes
						// the loop add another page.
						isMore = !flowHeader.Measure(textArea, pdfPage.Graphics);
						
						// Text zeichnen
						textArea.Draw(pdfPage.Graphics);

						// Seitennummer drunterklatschen
						pdfPage.Graphics.Font = new Font("Verdana", 10f);
						pdfPage.Graphics.Brush = new SolidBrush(System.Drawing.Color.Black);
						// The page number "-n-" is centred as (page width − string width)/2, 25
						// units above the bottom edge. With width 595 and a string width of 15, x
						// = 290.
						pdfPage.Graphics.DrawSolidString((pdfPage.Width - pdfPage.Graphics.StringWidth("-" + pageNumber.ToString() + "-"))/2, pdfPage.Height - 25, "-" + pageNumber.ToString() + "-");
						pageNumber ++;
					
						pdfPage.Graphics.Flush();
					
						if (isMore)
						{
							// A further page is added only while text remains. Otherwise the loop
							// ends after the current page has been flushed.
							pdfPage = pdfDoc.Pages.AddPage();
						}
						else
						{
							break;
						}
					}
					#endregion

					#region PDF speichern

					// Datei speichern
					System.IO.FileStream fs;
					// FileMode.Create replaces any existing file before Generate writes the
					// document.
					fs = new System.IO.FileStream(archivFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
					pdfDoc.Generate(fs);
					fs.Close();
					#endregion
				}
			}
			catch(Exception ex)
			{
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsPDF", ex);
			}
		}

		/// <summary>
		/// speichert Mail-Item im Dateisystem im Format XML
		/// Quelle:	
		/// - The KB Saves C# XML to the file by using the XmlTextWriter class. (How To Write a Template by Using Visual C#)
		/// erhÑltlich unter: http://support.microsoft.com/?scid=kb;en-us;308598
		/// </summary>
		/// <param name="hashCode">Hash-Wert zur Prfung, ob Datei schon archiviert wurde</param>
		/// <param name="includeAttachments">Wahr, wenn auch Anhaenge mit xml-codiert werden sollen</param>
		private void saveAsXML(string hashCode, bool includeAttachments)
		{
			try
			{
				bool isDuplicated=false;

				// in Datei speichern
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".xml", out archivFileName, hashCode, out isDuplicated);
				if (!isDuplicated) 
				{
					#region XML speichern

					// UTF-8, indented. The root Message holds Info, Header, Body and, on request,
					// Attachments.
					XmlTextWriter writer = new XmlTextWriter(archivFileName, System.Text.Encoding.UTF8);
					writer.Formatting=Formatting.Indented;
					
					writer.WriteStartDocument();
	
					#region Message
					writer.WriteStartElement("Message");

						#region Info
						writer.WriteStartElement("Info", null);
						writer.WriteElementString("Creator", "talveren " + Options.productVersion.ToString());
						// Date holds the time of archiving (DateTime.Now), not the time the mail
						// was received.
						writer.WriteElementString("Date", DateTime.Now.ToString());
						writer.WriteElementString("HashCode", hashCode);
						writer.WriteEndElement();
						#endregion

						#region Header

						// Mail-Header
						writer.WriteStartElement("Header", null);
						writer.WriteElementString("From", details.Sender.DisplayAddress);
						writer.WriteElementString("Sent", details.Received.ToString());
						writer.WriteElementString("To", details.ToRecipientsTXT);
						// Cc and Bcc elements are written only when they are non-empty, as in the
						// other formats.
						if (details.CcRecipientsTXT != String.Empty) writer.WriteElementString("Cc", details.CcRecipientsTXT);
						if (details.BccRecipientsTXT != String.Empty) writer.WriteElementString("Bcc", details.BccRecipientsTXT);
						writer.WriteElementString("Subject", details.Subject);
						writer.WriteEndElement();

						// Body
						writer.WriteStartElement("Body", null);
						writer.WriteElementString("TextBody", sItem.Body);
						writer.WriteElementString("HtmlBody", sItem.HTMLBody);
						writer.WriteEndElement();

						#endregion

						// Attachments
						if (includeAttachments && archiveAttachments.Items.Count > 0)
						{
							// Attachment elements are numbered Attachment-1, Attachment-2 and so
							// on. Size is written as "<n> Bytes". The base64 Data element is
							// written only when Data is not null.
							int attachmentCounter = 0;
							writer.WriteStartElement("Attachments", null);
							foreach (ArchiveAttachmentItem archiveAttachment in archiveAttachments.Items)
							{
								attachmentCounter ++;
								writer.WriteStartElement("Attachment-" + attachmentCounter.ToString(), null);
								// Metadaten
								writer.WriteElementString("FileName", archiveAttachment.FileName);
								writer.WriteElementString("Size", archiveAttachment.FileSize.ToString() + " Bytes");
								// Binaerdaten
								if (archiveAttachment.Data != null) 
								{
									writer.WriteStartElement("Data");
									writer.WriteBase64(archiveAttachment.Data,0,archiveAttachment.Data.Length);
									writer.WriteEndElement();
								}
								writer.WriteEndElement();
							}
							writer.WriteEndElement();
						}
					// Closes Message. Flush and Close then complete the document on disk.
					writer.WriteEndElement();
					#endregion

					writer.Flush();
					writer.Close();
					writer = null;
					#endregion
				}
			}
			catch(Exception ex)
			{
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsXML", ex);
			}
		}

		/// <summary>
		/// speichert Mail-Item im Dateisystem im MSG- und XML-Format, wie es der abox-autoimport-cdapplet einliest
		/// </summary>
		private void saveAsABOX()
		{
			try
			{
				// neuen zuordbaren Dateinamen suchen
				bool nameTaken=true;
				string fileNameXml = "";

				// zunaechst einmal ein abox-File 
				if(Options.aboxID < 0)
				{
					// Options.aboxID is shared by all items. It starts from the current tick count
					// the first time, while it is still negative, and each use moves it forward.
					Options.aboxID = DateTime.Now.Ticks;
				}
				do
				{
					// Counts up until neither m<id>.msg nor m<id>.xml exists in emailPath. For
					// example, with id 100 it tries 101, and if m101.msg exists it tries 102.
					Options.aboxID++;
					archivFileName = emailPath + "\\m" + Options.aboxID.ToString() + ".msg";
					fileNameXml = emailPath + "\\m" + Options.aboxID.ToString() + ".xml";
					if (!File.Exists(archivFileName) && !File.Exists(fileNameXml)) nameTaken = false;
				}
				while (nameTaken);

				// MSG-Dokument speichern
				if (!nameTaken) 
				{
					// Outlook-File erzeugen
					sItem.SaveAs(archivFileName, OlSaveAsType.olMSG);

					// XML-Register erzeugen 
					XmlTextWriter writer = new XmlTextWriter(fileNameXml, System.Text.Encoding.UTF8);
					// The XML companion file has the same m<id> stem as the .msg file written just
					// before it.
					writer.Formatting=Formatting.Indented;
					writer.WriteStartDocument();
					writer.WriteStartElement("aboxXdoc");
					
					// Benoetigte Attribute
					writer.WriteAttributeString("url", "m" + Options.aboxID.ToString() + ".msg");
					writer.WriteAttributeString("action", "import");

					// Benoetigte Elements
					writer.WriteElementString("creator", "talveren " + Options.productVersion.ToString());
					writer.WriteElementString("title", details.Subject);
					writer.WriteElementString("subject", details.Subject);
					writer.WriteElementString("comment", "");
					writer.WriteElementString("description", "");
					writer.WriteElementString("archiveid", "m" + Options.aboxID.ToString());
					// archivedate and creationdate both come from DateTime.Now, formatted with the
					// same pattern containing a literal T and Z.
					writer.WriteElementString("archivedate", DateTime.Now.ToString(@"yyyy-MM-dd'T'hh:mm:ss'Z'"));
					writer.WriteElementString("expirationdate", "9999-99-99T24:60:60Z");
					writer.WriteElementString("access", "");
					writer.WriteElementString("origurl", "");
					writer.WriteElementString("category", "");
					writer.WriteElementString("filetype", "email");
					writer.WriteElementString("crawldoc", "");
					writer.WriteElementString("author", "");
					writer.WriteElementString("version", "0");
					writer.WriteElementString("fulltext", sItem.Body);
					writer.WriteElementString("inbound", "");
					writer.WriteElementString("creationdate", DateTime.Now.ToString(@"yyyy-MM-dd'T'hh:mm:ss'Z'"));

					// Metafelder im XML-Dokument erzeugen
					writer.WriteStartElement("meta");
					writer.WriteAttributeString("name", "From");
					writer.WriteAttributeString("content", details.Sender.DisplayAddress);
					writer.WriteEndElement();

					writer.WriteStartElement("meta");
					writer.WriteAttributeString("name", "To");
					writer.WriteAttributeString("content", details.ToRecipientsTXT);
					writer.WriteEndElement();

					writer.WriteStartElement("meta");
					writer.WriteAttributeString("name", "Cc");
					writer.WriteAttributeString("content", details.CcRecipientsTXT);
					writer.WriteEndElement();

					writer.WriteStartElement("meta");
					writer.WriteAttributeString("name", "Bcc");
					writer.WriteAttributeString("content", details.BccRecipientsTXT);
					writer.WriteEndElement();

					writer.WriteEndElement();
					writer.Flush();
					writer.Close();
					writer = null;
				}
			}
			catch(Exception ex)
			{
				// As in the other writers, Error stops Save's post-steps for this item.
				this.archivingResult = (int)Archiving.ArchivingStatus.Error;
				this.errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMailItem].saveAsMSG", ex);
			}
		}
		
		#endregion

		#region Erzeuge Dateinamen

		/// <summary>
		/// erzeugt den Pfad (ohne Dateinamen)
		/// </summary>
		private string createPath(ArchivingTemplate Template)
		{
			string ret="";
			try
			{
				// The path is expanded with no subject length limit (0). The dialog opens when the
				// result contains <@BROWSE@> or the unexpanded template path is blank.
				ret = replaceVariables(Template.EmailPath, 0);

				if (ret.IndexOf("<@BROWSE@>") > -1 || Template.EmailPath.Trim() == String.Empty)
				{
					FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
					// The dialog starts in the text before the placeholder. When that is empty, it
					// starts at the Desktop root.
					folderBrowserDialog.SelectedPath = ret.IndexOf("<@BROWSE@>") > -1 ? ret.Substring(0, ret.IndexOf("<@BROWSE@>")).Trim() : ret.Trim();
					if (folderBrowserDialog.SelectedPath == String.Empty) 
					{
						folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
					}
					folderBrowserDialog.ShowNewFolderButton = true;
					folderBrowserDialog.Description = LocalizedValues.selectFolderEmailDescription;
					if (folderBrowserDialog.ShowDialog() == DialogResult.OK) 
					{
						if (ret.IndexOf("<@BROWSE@>") > -1)
						{
							// Both the template and the result get the chosen folder followed by
							// the rest after the placeholder. For example,
							// "D:\Arch\<@BROWSE@>\Mail" with E:\X picked gives E:\X\Mail. Because
							// Template.EmailPath is rewritten, later items using the template skip
							// the dialog.
							Template.EmailPath = folderBrowserDialog.SelectedPath + Template.EmailPath.Substring(Template.EmailPath.IndexOf("<@BROWSE@>") + "<@BROWSE@>".Length).Trim();
							ret = folderBrowserDialog.SelectedPath + ret.Substring(ret.IndexOf("<@BROWSE@>") + "<@BROWSE@>".Length).Trim();
						}
						else 
						{
							Template.EmailPath = folderBrowserDialog.SelectedPath;
							ret = folderBrowserDialog.SelectedPath;
						}
					}
					else
					{
						// Cancelling the dialog sets Canceled. This skips the character cleanup
						// below and the mail save in Save.
						this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
					}
					folderBrowserDialog = null;
				}

				// ungueltige Pfadzeichen ersetzen
				if (this.archivingResult == (int)Archiving.ArchivingStatus.OK) 
				{
					// Every invalid path character is removed. Colons are then handled separately
					// by Archiving.RemoveColons.
					foreach (char Zeichen in Options.invalidPathChars) 
					{
						while (ret.IndexOf(Zeichen) > -1) 
						{
							ret = ret.Remove(ret.IndexOf(Zeichen),1);
						}
					}

					// gesonderte Behandlung fˆr Doppelpunkt
					ret = Archiving.RemoveColons(ret);
				
					// A missing folder is created when createArchiveFolder is set. Otherwise the
					// user is asked: Yes cancels, and No keeps OK and returns the path that does
					// not exist.
					if (!Directory.Exists(ret)) 
					{
						if (Options.createArchiveFolder) 
						{
							DirectoryInfo directoryInfo = Directory.CreateDirectory(ret);
							if (!Directory.Exists(ret)) 
							{
								MessageBox.Show(LocalizedValues.ErrCreateFolder1 + ret + LocalizedValues.ErrCreateFolder2);
							} 
							else 
							{
								// On success the result is replaced with the DirectoryInfo's full
								// path.
								ret = directoryInfo.FullName;
							}
							directoryInfo = null;
						} 
						else if (MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + ret + LocalizedValues.ErrFolderNotFound2,"",System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes) 
						{
							this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;	
						}
					}
				}
			}
			catch(Exception ex)
			{
                Log.writeError("[ArchiveMailItem].createPath", ex);
			}
			return ret;
		}

		/// <summary>
		/// erzeugt den Pfad fŸr die Attachments (ohne Dateinamen)
		/// </summary>
		private string createAttachmentPath(ArchivingTemplate Template)
		{
			string ret="";
			try
			{
				// Falls nur verlinkt werden muss, wird der eigentliche Pfad verwendet
				if (archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_PATH@>") > -1 && emailPath != String.Empty)
				{
					// <@EMAIL_PATH@> makes attachments share the mail's folder, but only when a
					// mail path was built in this Save.
					ret = emailPath;
				}
				else if (archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_NAME@>") > -1 && emailPath != String.Empty && emailFileName != String.Empty)
				{
					if (archivingTemplate.AttachmentPath == "<@EMAIL_NAME@>")
					{
						// When <@EMAIL_NAME@> is the whole template, a subfolder named after the
						// mail file is used. For example, D:\Arch\ with "Offer" gives
						// D:\Arch\Offer.
						ret = emailPath.TrimEnd('\\') + "\\" + emailFileName;
					}
					else 
					{
						// Only EMAIL_NAME is replaced here. Any other placeholders in the
						// attachment path are left as they are.
						ret = replaceVariable("EMAIL_NAME", archivingTemplate.AttachmentPath, emailFileName);
					}
				}
				else  
				{
					ret = replaceVariables(Template.AttachmentPath, 0);

					// Unlike createPath, the blank check here looks at the expanded result, not at
					// the raw template.
					if (ret.IndexOf("<@BROWSE@>") > -1 || ret.Trim() == String.Empty) 
					{
						FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
						folderBrowserDialog.SelectedPath = ret.IndexOf("<@BROWSE@>") > -1 ? ret.Substring(0, ret.IndexOf("<@BROWSE@>")).Trim() : ret.Trim();
						if (folderBrowserDialog.SelectedPath == String.Empty)
						{
							folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
						}
						folderBrowserDialog.ShowNewFolderButton = true;
						folderBrowserDialog.Description = LocalizedValues.selectFolderAttachmentDescription;
						if (folderBrowserDialog.ShowDialog() == DialogResult.OK) 
						{
							// Wenn der Pfad mit <@BROWSE@> beginnt, 
							// kann der Benutzer das komplette Ziel ausgeben
							if (ret.IndexOf("<@BROWSE@>") > -1)
							{
								// The chosen folder replaces the part up to the placeholder in
								// both the template and the result, so later items reuse it.
								Template.AttachmentPath = folderBrowserDialog.SelectedPath + Template.AttachmentPath.Substring(Template.AttachmentPath.IndexOf("<@BROWSE@>") + "<@BROWSE@>".Length).Trim();
								ret = folderBrowserDialog.SelectedPath + ret.Substring(ret.IndexOf("<@BROWSE@>") + "<@BROWSE@>".Length).Trim();
							}
							else 
							{
								Template.AttachmentPath = folderBrowserDialog.SelectedPath;
								ret = folderBrowserDialog.SelectedPath;
							}
						}
						else
						{
							this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
						}
						folderBrowserDialog = null;
					}
				}

				// ungueltige Pfadzeichen ersetzen
				if (this.archivingResult == (int)Archiving.ArchivingStatus.OK) 
				{
					// Same cleanup and missing-folder handling as in createPath, now applied to
					// the attachment folder.
					foreach (char Zeichen in Options.invalidPathChars) 
					{
						while (ret.IndexOf(Zeichen) > -1) 
						{
							ret = ret.Remove(ret.IndexOf(Zeichen),1);
						}
					}

					// gesonderte Behandlung für Doppelpunkt
					ret = Archiving.RemoveColons(ret);

					if (!Directory.Exists(ret)) 
					{
						if (Options.createArchiveFolder) 
						{
							DirectoryInfo directoryInfo = Directory.CreateDirectory(ret);
							if (!Directory.Exists(ret)) 
							{
								MessageBox.Show(LocalizedValues.ErrCreateFolder1 + ret + LocalizedValues.ErrCreateFolder2);
							} 
							else 
							{
								ret = directoryInfo.FullName;
							}
							directoryInfo = null;
						} 
						else if (MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + ret + LocalizedValues.ErrFolderNotFound2,"",System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes) 
						{
							this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;	
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].createAttachmentPath", ex);
			}
			return ret;
		}

		/// <summary>
		/// erzeugt den Dateinamen
		/// </summary>
		private string createFilename(string Source, ref string ArchivPath)
		{
			string ret="";

			// MaximalgroeſŸe des ersetzten Betreffs an den MaximalpfadlŠnge
			// bzw. Options.standardArchivPath anpassen.
			int subjectLength = details.Subject.Length;

			try
			{
				do
				{
					// A blank source falls back to Options.standardFileName. A source that is just
					// <@BROWSE@> uses the standard name with the placeholder added back, so the
					// dialog opens afterwards.
					if (Source.Trim() == String.Empty)
					{
						ret = replaceVariables(Options.standardFileName, subjectLength);
					}
					else if (Source.Trim() == "<@BROWSE@>")
					{
						ret = replaceVariables(Options.standardFileName + "<@BROWSE@>", subjectLength);
					}
					else
					{
						ret = replaceVariables(Source, subjectLength);
					}
					// The subject limit shrinks by 5 after each pass until folder + "\" + name is
					// at most 245 characters or the limit is used up. For example, a 40-character
					// subject with a 210-character folder gives 251, then 246, then 241 at 30
					// characters.
					subjectLength -= 5;
				}
				while (subjectLength > 0 && ((ArchivPath + "\\" + ret).Length > 245));

				// falls der Benutzer einen Dateinamen ausw‰hlen soll
				if (ret.IndexOf("<@BROWSE@>") > -1)
				{
					// A file dialog opens when the expanded name still contains <@BROWSE@>. It
					// proposes the name with the placeholder removed, unwanted strings replaced
					// and invalid characters stripped.
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					
					saveFileDialog.Title = LocalizedValues.SelectFileDescription;
					saveFileDialog.CheckFileExists = false;
					if (ArchivPath != String.Empty) 
					{
						saveFileDialog.InitialDirectory = ArchivPath;
					} 
					else 
					{
						saveFileDialog.InitialDirectory = Environment.SpecialFolder.Desktop.ToString();;
					}
					saveFileDialog.FileName = ret.Replace("<@BROWSE@>","").Trim();
					saveFileDialog.FileName = replaceStrings(saveFileDialog.FileName);
					foreach (char Zeichen in Options.invalidFileNameChars) 
					{
						while (saveFileDialog.FileName.IndexOf(Zeichen) > -1) 
						{
							saveFileDialog.FileName = saveFileDialog.FileName.Remove(saveFileDialog.FileName.IndexOf(Zeichen),1);
						}
					}
					saveFileDialog.Filter = 
						LocalizedValues.FiletypeMSG + "|*.msg|" +
						LocalizedValues.FiletypeTXT + "|*.txt|" +
						LocalizedValues.FiletypeHTML + "|*.htm|" +
						LocalizedValues.FiletypeRTF + "|*.rtf|" +
						LocalizedValues.FiletypeDOC + "|*.doc|" +
						LocalizedValues.FiletypePDF + "|*.pdf|" +
						LocalizedValues.FiletypeXML + "|*.xml|" +
						LocalizedValues.FiletypeAllFiles + "|*.*";
					// FilterIndex is 1-based, so FileType 0 selects the first entry (*.msg).
					saveFileDialog.FilterIndex = archivingTemplate.FileType + 1;
					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						// Only the name without its extension is kept, and the chosen directory
						// replaces ArchivPath. The format writer adds the extension again from
						// FileType, so an extension typed in the dialog has no effect.
						ret = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
						ArchivPath = Path.GetDirectoryName(saveFileDialog.FileName);
					}
					else
					{
						this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
					}
					saveFileDialog = null;
				}
				else // eigenes Speichern durch das Programm
				{
					// Without a dialog, unwanted strings are replaced first and invalid file-name
					// characters are removed afterwards.
					ret = replaceStrings(ret);
					foreach (char Zeichen in Options.invalidFileNameChars) 
					{
						while (ret.IndexOf(Zeichen) > -1) 
						{
							ret = ret.Remove(ret.IndexOf(Zeichen),1);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].createFilename", ex);
			}
			return ret;
		}

		/// <summary>
		/// ersetzt die Variablen im String
		/// </summary>
		private string replaceVariables(string Source, int MaxLength)
		{
			// Placeholders are replaced in a fixed order: VARIABLE, recipient, sender, SENDER,
			// DOMAIN, DATE, folders, CATEGORIES, SUBJECT. Because the pattern only allows "[..]"
			// or "@>" after a name, <@TO@> never matches inside <@TO-EMAIL@>.
			string ret = Source;
			try
			{
				// Variable ersetzen
				ret = replaceVariable("VARIABLE",ret, archivingTemplate.Variable); 
				
				// Address-Variablen ersetzen
				ret = replaceVariable("TO",ret, removePathSeparators(details.FirstRecipient.DisplayAddress));
				ret = replaceVariable("TO-EMAIL",ret, removePathSeparators(details.FirstRecipient.Address));
				ret = replaceVariable("TO-NAME",ret, removePathSeparators(details.FirstRecipient.Name));

				ret = replaceVariable("FROM",ret, removePathSeparators(details.Sender.DisplayAddress));
				ret = replaceVariable("FROM-EMAIL",ret, removePathSeparators(details.Sender.Address));
				ret = replaceVariable("FROM-NAME",ret, removePathSeparators(details.Sender.Name));

				// When the sender's address is found in Options.senderAddresses, the SENDER forms
				// show the localized "To" label with the first recipient. Otherwise they show the
				// "From" label with the sender.
				if (ret.IndexOf("<@SENDER") > -1)
				{
					if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						ret = replaceVariable("SENDER", ret, LocalizedValues.MailTo + " " + removePathSeparators(details.FirstRecipient.DisplayAddress)); 
					}
					else 
					{
						ret = replaceVariable("SENDER", ret, LocalizedValues.MailFrom + " " + removePathSeparators(details.Sender.DisplayAddress)); 
					}

					if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						ret = replaceVariable("SENDER-EMAIL", ret, LocalizedValues.MailTo + " " + removePathSeparators(details.FirstRecipient.Address)); 
					}
					else 
					{
						ret = replaceVariable("SENDER-EMAIL", ret, LocalizedValues.MailFrom + " " + removePathSeparators(details.Sender.Address)); 
					}

					if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						ret = replaceVariable("SENDER-NAME", ret, LocalizedValues.MailTo + " " + removePathSeparators(details.FirstRecipient.Name)); 
					}
					else 
					{
						ret = replaceVariable("SENDER-NAME", ret, LocalizedValues.MailFrom + " " + removePathSeparators(details.Sender.Name)); 
					}
				}

				if (ret.IndexOf("<@DOMAIN") > -1)
				{
					string domain = "";
					// DOMAIN follows the same choice of address and takes the text after its first
					// '@'. For example, "x@y" gives "y", and an address without '@' gives "".
					if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						domain = details.FirstRecipient.Address;
					}
					else 
					{
						domain = details.Sender.Address;
					}

					if (domain.IndexOf("@") > -1)
					{
						domain = domain.Substring(domain.IndexOf("@") + 1);
					}
					else 
					{
						domain = "";
					}
					ret = replaceVariable("DOMAIN", ret, removePathSeparators(domain));
				}

				// Date-Variablen ersetzen
				ret = replaceDate("DATE",ret,details.Received); 

				// Outlook-Folder-Variablen ersetzen
				ret = replaceVariable("FOLDERNAME", ret, details.FolderName); 
				ret = replaceVariable("FOLDERPATH", ret, details.FolderPath); 
				// SUBFOLDERPATH is the folder path with every occurrence of
				// Archiving.RootFolderPath removed. For example, \\Box\Inbox\Projects with root
				// \\Box\Inbox gives \Projects. An empty root leaves the full path.
				if (ret.IndexOf("SUBFOLDERPATH") > -1)
				{
                    if (Archiving.RootFolderPath != String.Empty)
					{
						ret = replaceVariable("SUBFOLDERPATH", ret, details.FolderPath.Replace(Archiving.RootFolderPath,"")); 
					}
					else 
					{
						ret = replaceVariable("SUBFOLDERPATH", ret, details.FolderPath); 
					}
				}

				// Kategorien-Variablen ersetzen
				if (ret.IndexOf("<@CATEGORIES") > -1)
				{
					// Empty categories are filled from the template's DefaultCategory or else from
					// the frmVariables dialog. Cancelling sets Canceled, but the placeholder is
					// still replaced with the empty categories. Whatever is filled in here is
					// later written back to the item by setCategories.
					if (details.Categories.Trim() == String.Empty) 
					{
						if (archivingTemplate.DefaultCategory != String.Empty) 
						{
							details.Categories = archivingTemplate.DefaultCategory;
						} 
						else 
						{
							frmVariables frm = new frmVariables();
							frm.CreateControl();
							if (frm.ShowDialog() == DialogResult.OK) 
							{
								details.Categories = frm.Variable;
								if (frm.UseAsDefault) 
								{
									// UseAsDefault stores the entered value in the template, so
									// later items with no categories take it without showing the
									// dialog.
									archivingTemplate.DefaultCategory = frm.Variable;
								}
							} 
							else 
							{
								archivingResult = (int)Archiving.ArchivingStatus.Canceled;
							}
						}
					}
					ret = replaceVariable("CATEGORIES", ret, details.Categories); 
				}

				// Header-Variablen ersetzen
				string subject = removePathSeparators(details.Subject);
				// A MaxLength of 0 means no limit. Otherwise the subject is cut to its first
				// MaxLength characters, which is how createFilename shortens long names.
				if (MaxLength > 0 && subject != null && subject.Length > MaxLength) subject = subject.Substring(0, MaxLength);
				ret = replaceVariable("SUBJECT",ret, subject);
				
				// darauf achten, dass der Backslash am Anfang beibehalten wird
				if (ret.StartsWith(@"\\"))
				{
					// Every "\\" pair collapses to "\", but a leading UNC prefix is kept. For
					// example, "\\srv\\a" becomes "\srv\a" and then gets "\" put back in front:
					// "\\srv\a".
					ret = @"\" + ret.Replace(@"\\",@"\");
				}
				else
				{
					ret = ret.Replace(@"\\",@"\");
				}
			}
			catch(Exception ex)
			{
                Log.writeError("[ArchiveMailItem].replaceVariables", ex);
			}
			return ret;
		}

		/// <summary>
		/// entfernt Verzeichnistrenner aus einem Wert der Mail, damit er nur einen einzelnen Namensteil bildet
		/// </summary>
		private static string removePathSeparators(string Value)
		{
			// A null value passes through unchanged. Slashes and backslashes are removed, and a
			// result made only of dots, such as ".." from "../", becomes "", so a mail value can
			// never form a relative directory segment.
			if (Value == null) return Value;
			string ret = Value.Replace("\\", "").Replace("/", "");
			return ret.Trim('.').Length == 0 ? String.Empty : ret;
		}

		/// <summary>
		/// ersetzt die Variable im String
		/// </summary>
		private string replaceVariable(string Variable, string Source, string Value)
		{
			// Accepts <@NAME@>, <@NAME[n]@>, <@NAME[nL]@> and <@NAME[nR]@>. The regex is
			// case-sensitive, and the variable name is inserted into it without escaping.
			string ret = Source;
			try
			{
				Regex rx;
				Match m;
				bool fromRight=false;
				int stringLength=0;

				// MatchCollection wegen korrekter Groﬂ/Kleinschreibung bilden
				rx = new Regex("<@" + Variable + @"(\[\d+(R|L)?\])?@>");
				// Alle Uebereinstimmungen suchen
				MatchCollection matchCollection = rx.Matches(ret);
				foreach(Match matchItem in matchCollection) 
				{				
					if (matchItem.Value != String.Empty) 
					{
						// Prüfen, ob ein Ausschnitt übergeben wurde.
						rx = new Regex(@"\[?\d+(R|L)?\]");
						m = rx.Match(matchItem.Value);
						if (m.Value != String.Empty) 
						{
							if(m.Value.IndexOf("R") > -1)
							{
								fromRight=true;
							}
							// LŠnge des Ausschnitts bestimmen
							rx = new Regex(@"\d+");
							m = rx.Match(m.Value);
							try
							{
								// The length is parsed as Int16. A number above 32767 throws, the
								// exception is swallowed, the length keeps its prior value, and
								// the full value is used when that value is 0.
								stringLength = Convert.ToInt16(m.Value);
							}
							catch
							{}
						}

						// Teilstring auslesen oder kompletten Wert
						if (stringLength > 0 && stringLength < Value.Length)
						{
							if (fromRight)
							{
								ret = ret.Replace(matchItem.Value, Value.Substring(Value.Length-stringLength)); 
							}
							else
							{
								ret = ret.Replace(matchItem.Value, Value.Substring(0,stringLength)); 
							}
						}
						else
						{
							// String.Replace swaps every identical occurrence at once. With a null
							// Value and no length given, the placeholder is simply removed.
							ret = ret.Replace(matchItem.Value, Value); 
						}
					}
				}
			}
			catch(Exception ex)
			{
                Log.writeError("[ArchiveMailItem].replaceVariable", ex);
			}
			return ret;
		}

		/// <summary>
		/// ersetzt die Datumsvariable im String
		/// </summary>
		private string replaceDate(string Variable, string Source, DateTime Value)
		{
			string ret = Source;
			// Without a bracketed format, the localized "shortDateFormat" resource is used. A
			// bracketed format replaces it for this match and for all later matches in the same
			// call.
			string fmt = Options.resourceManager.GetString("shortDateFormat");
			try
			{
				Regex rx;
				Match m;

				// MatchCollection wegen korrekter Groﬂ/Kleinschreibung bilden
				rx = new Regex("<@" + Variable + @"(\[[^@>]+\])?@>");
				// Alle Uebereinstimmungen suchen
				MatchCollection matchCollection = rx.Matches(ret);
				foreach(Match matchItem in matchCollection) 
				{				
					if (matchItem.Value != String.Empty) 
					{
						// Prüfen, ob ein Format übergeben wurde.
						rx = new Regex(@"\[.+\]");
						m = rx.Match(matchItem.Value);
						if (m.Value != String.Empty) 
						{
							fmt = m.Value;
							fmt = fmt.Replace("[","");
							fmt = fmt.Replace("]","").Trim();
							// Slash, backslash and colon in the format become underscores, so
							// "yyyy/MM/dd" renders with underscores and the date cannot split the
							// path.
							fmt = fmt.Replace("/","_");
							fmt = fmt.Replace("\\","_");
							fmt = fmt.Replace(":","_");
						}

						ret = ret.Replace(matchItem.Value, Value.ToString(fmt)); 
					}
				}
			}
			catch(Exception ex)
			{
                Log.writeError("[ArchiveMailItem].replaceDate", ex);
			}
			return ret;
		}

		/// <summary>
		/// ersetzt unschöne Strings im Dateinamen
		/// </summary>
		private string replaceStrings(string Source)
		{
			string ret = Source;
			try
			{
				// Each (from, to) pair in Options.unwantedStrings is applied in list order, so a
				// later pair also sees the results of earlier ones.
				foreach (string[] s in Options.unwantedStrings) 
				{
                    ret = ret.Replace(s[0],s[1]);
				}
			}
			catch(Exception ex)
			{
                Log.writeError("[ArchiveMailItem].replaceStrings", ex);
			}
			return ret;
		}
	
		#endregion
		
		#region Dateisystem: Index-Datei schreiben, Flaggen setzen, Kategorien 
		
		/// <summary>
		/// Anhaenge in der Index-Datei vermerken
		/// </summary>
		private void writeIndex(FileInfo mailFile)
		{
            try
			{
				// Dispatches on Options.indexFileType. Values with no case write no index line.
				switch(Options.indexFileType)
				{
					case (int)Index.DocumentType.TXT: // Plaintext
						Index.WriteLine_TXT(details,archiveAttachments, mailFile);
						break;
					case (int)Index.DocumentType.CSV: // CSV
						Index.WriteLine_CSV(details,archiveAttachments, mailFile);
						break;
					case (int)Index.DocumentType.HTML: // HTML
						Index.WriteLine_HTML(details,archiveAttachments, mailFile);
						break;
					case (int)Index.DocumentType.XML: // XML
						Index.WriteLine_XML(details,archiveAttachments, mailFile);
						break;
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].writeLine", ex);
			}
		}
		
		/// <summary>
		/// Markiert die archivierte Mail in Outlook mit einer anpassbaren Flagge
		/// </summary>
		private void setFlag()
		{
			try
			{
				string flagRequest="";
				string txtFlagRequest = Options.resourceManager.GetString("flagRequest");
				// An unflagged item is marked complete and gets the localized request text. An
				// item that already has a flag keeps its status, and only its request text is
				// rebuilt.
				if (oItem.FlagStatus == OlFlagStatus.olNoFlag)
				{
					oItem.FlagStatus = OlFlagStatus.olFlagComplete;
					oItem.FlagRequest = txtFlagRequest;
				}
				else 
				{
					// The archive text is removed from the existing request and then put in front
					// with "; ". For example, "Call back" becomes "Archived; Call back". Leading
					// and trailing semicolons are then stripped.
					flagRequest = oItem.FlagRequest;
					flagRequest = flagRequest.Replace(txtFlagRequest, string.Empty);
					flagRequest = txtFlagRequest + "; " + flagRequest;
					flagRequest = flagRequest.Replace("; ; ", "; ");
					while (flagRequest.StartsWith(";"))
					{
						flagRequest = flagRequest.TrimStart(new char[] {';'}).Trim();
					}
					while (flagRequest.EndsWith(";"))
					{
						flagRequest = flagRequest.TrimEnd(new char[] {';'}).Trim();
					}
					// A request longer than 100 characters is cut to 100, then back to its last
					// ';' when one exists, so no entry is left partly cut.
					if (flagRequest.Length > 100)
					{
						flagRequest = flagRequest.Substring(0,100);
						if (flagRequest.IndexOf(";") != -1) 
						{
							flagRequest = flagRequest.Substring(0,flagRequest.LastIndexOf(";"));
						}
					}
					oItem.FlagRequest = flagRequest;
				}
				// The item is saved in both branches, so the flag change is persisted right away.
				oItem.Save();
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].setFlag", ex);
			}
		}
		
		/// <summary>
		/// Setzt die Kategorien fŸr das Mail-Item nach dem Archivieren wieder, sofern sie
		/// zuvor ermittelt wurden.
		/// </summary>
		private void setCategories()
		{
			try
			{
				// Categories are written back only when the item now has none and details holds
				// some, for example from DefaultCategory or the dialog. Existing item categories
				// are never overwritten.
				if (this.oItem.Categories == null || this.oItem.Categories == String.Empty)
				{
					if (details.Categories != String.Empty)
					{ 
						this.oItem.Categories = details.Categories;
						this.oItem.Save();
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].setCategories", ex);
			}
		}
		
		/// <summary>
		/// lˆscht das Item
		/// </summary>
		private void delete()
		{
			try
			{
				// Called only at the end of Save's post-steps, after the task, journal, log and
				// index have used the item.
				this.oItem.Delete();
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].delete",ex);
			}
		}

		#endregion
		
		#region Diverses 

		/// <summary>
		/// schreibt die Kenndaten des Items ins Logfile
		/// </summary>
		public void WriteDebugInfo()
		{
			try
			{
				// Logs the details fields. After Clear the resulting exception is caught and
				// logged.
				Log.writeDebugInfo("Subject", details.Subject, true);
				Log.writeDebugInfo("SenderName", details.Sender.Name, false);
				Log.writeDebugInfo("SenderEmail", details.Sender.Address, false);
				Log.writeDebugInfo("FirstRecipientName", details.FirstRecipient.Name, false);
				Log.writeDebugInfo("FirstRecipientEmail", details.FirstRecipient.Address, false);
				Log.writeDebugInfo("ReceivedTime", details.Received.ToString(), false);
				Log.writeDebugInfo("FolderName", details.FolderName, false);
				Log.writeDebugInfo("FolderPath", details.FolderPath, false);
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].WriteDebugInfo", ex);
			}
		}

		/// <summary>
		/// liefert den Pfad des ‹berg. ‰ltesten Parents innerhalb Outlook zurŸck
		/// </summary>
		/// <param name="Item">zu untersuchendes mailItem</param>
		public static string GetOutlookFolderPath(MailItem Item)
		{
			string ret = "";
			try
			{
				// The normal path is the parent folder's FolderPath. The catch block rebuilds the
				// path when the parent or its FolderPath cannot be read.
				ret = ((Microsoft.Office.Interop.Outlook.Folder)Item.Parent).FolderPath;
			}
			catch
			{
				Microsoft.Office.Interop.Outlook.Folder folder = null;
				try
				{
					folder = (Microsoft.Office.Interop.Outlook.Folder)Item.Parent;
				}
				catch 
				{
					folder = null;
				}

				while (folder != null)
				{
					// Each parent's name is put in front, and the outer backslashes are trimmed at
					// every step. For example, Inbox under Box gives "Inbox", then "Box\Inbox".
					ret = (folder.Name + "\\" + ret).Trim(new char[] {'\\'});
					try
					{
						// The walk stops when the parent cannot be cast to Folder, which ends the
						// loop at the top of the folder tree.
						folder = (Microsoft.Office.Interop.Outlook.Folder)folder.Parent;
					}
					catch 
					{
						folder = null;
					}
				}
				if (ret != String.Empty && !ret.StartsWith(@"\\")) 
				{
					// A non-empty rebuilt path gets a leading "\\", so "Box\Inbox" becomes
					// \\Box\Inbox. A path that cannot be read at all stays "".
					ret = @"\\" + ret;
				}
			}

			return ret;
		}

		#endregion 

		#endregion
		
		#endregion
	}
}
