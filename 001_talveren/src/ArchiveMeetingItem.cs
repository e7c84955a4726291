/*
 * Archives one Outlook meeting item to disk according to an ArchivingTemplate. The folder and file
 * name are built from template tokens, attachments are saved, and the item is written in one of
 * several formats, after which follow-up steps run. The constructor wraps the item in a Redemption
 * safe item and gathers sender, recipients, received time and folder into a MessageInfo and an
 * ArchiveAttachments set, which every later method reads. Save drives the sequence: createPath,
 * createAttachmentPath and createFilename expand tokens through replaceVariables and may open
 * dialogs, and they can set archivingResult to Canceled, which Save checks before writing. Each
 * save method sets archivFileName, and the follow-ups (file time, log, index, flag, program
 * parameters, task, journal, delete) run only when no error was recorded and that file exists.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Xml;
using System.Drawing;
using Siberix.PDF;
using Mails = Microsoft.Office.Interop.Outlook.Items;
using Exception = System.Exception;
using Microsoft.Office.Interop.Outlook;

namespace talveren
{
	/// <summary>
	/// Archives an Outlook meeting item.
	/// </summary>
	internal class ArchiveMeetingItem
	{
		/// <summary>
		/// The Outlook item being archived. It is not read-only here: the body may receive
		/// attachment links, MAPI headers and flags are written back with Save, and the item may be
		/// deleted at the end of Save.
		/// </summary>
		private MeetingItem                         oItem                       = null;   
		/// <summary>
		/// Redemption wrapper around oItem. Sender, recipients, plain, HTML and RTF bodies,
		/// attachments and raw MAPI field access are read through it rather than through oItem.
		/// </summary>
		private Redemption.SafeMeetingItem          sItem                       = null;
		/// <summary>
		/// Snapshot of subject, sender, recipients, received time and folder taken in the
		/// constructor. Token expansion, every written header, the log and the index all read from
		/// it.
		/// </summary>
		private MessageInfo                         details                     = null;
		private ArchiveAttachments                  archiveAttachments          = null;
        /// <summary>
        /// Starts at OK. The path and name builders and replaceVariables can set Canceled, each
        /// save method sets Error in its catch, and Save reads the value to decide which of its
        /// later steps still run.
        /// </summary>
        private int                                 archivingResult             = (int)Archiving.ArchivingStatus.OK;
        private ArchivingTemplate                   archivingTemplate           = null;
		/// <summary>
		/// Stays empty unless the template archives the email. createAttachmentPath only derives
		/// the attachment folder from emailPath and emailFileName when they are non-empty.
		/// </summary>
		private string                              emailPath                   = "";
		private string		                        emailFileName               = "";
		private string                              attachmentPath              = "";
		/// <summary>
		/// Set by the save method to the full path it chose. If FileType matches no case in Save it
		/// stays empty, File.Exists then returns false, and no follow-up step runs.
		/// </summary>
		private string		                        archivFileName              = "";
		private string                              errorMessage                = "";
		private System.Collections.ArrayList        programParamList            = new ArrayList();

		/// <summary>
		/// The item is cast to MeetingItem, so any other item type throws here. Every exception is
		/// only logged, which leaves the fields null; later calls then fail inside their own try
		/// blocks and are logged too.
		/// </summary>
		public ArchiveMeetingItem(object Item,ArchivingTemplate ArchivingTemplate)
		{
			try
			{
           		archivingTemplate               = ArchivingTemplate;
				oItem                           = (MeetingItem)Item;
				// The safe wrapper must have its Item assigned before any of its properties, such
				// as Sender, are read on the next lines.
				sItem                           = new Redemption.SafeMeetingItemClass();
				sItem.Item                      = oItem;
				
				// The folder name comes straight from the parent folder, while the path goes
				// through GetOutlookFolderPath, which has a fallback when FolderPath cannot be
				// read.
				details                         = new MessageInfo(oItem.Subject,
																  sItem.Sender,
																  sItem.Recipients,
																  oItem.ReceivedTime,
				                                                  ((Folder)oItem.Parent).Name,
				                                                  ArchiveMeetingItem.GetOutlookFolderPath(oItem));
				archiveAttachments              = new ArchiveAttachments(sItem.Attachments, archivingTemplate, oItem.ReceivedTime);
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].ArchiveMeetingItem",ex);
			}
        }

		#region Properties
		/// <summary>
		/// A caller may set this before Save. A value of Canceled keeps Save from writing
		/// attachments and the email, although the path and name builders still run and may show
		/// dialogs.
		/// </summary>
		public int ArchivingResult
		{
			get
			{
				return archivingResult;
			}
			set
			{
				archivingResult = value;
			}
		}

		/// <summary>
		/// Filled only by the save methods on failure, as the localized unknown-error text followed
		/// by the subject.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so entries the caller adds or removes
		/// change this object's list.
		/// </summary>
		public System.Collections.ArrayList ProgramParamList
		{
			get
			{
				return programParamList;
			}
		}
		#endregion

		/// <summary>
		/// Archive mail in defined directory.
		/// </summary>
        public void Save()
		{
			// The whole sequence sits in one try block. An exception ends every remaining step and
			// is only logged, and archivingResult is not changed by this catch.
			try
			{
				//Create output directories
				if(archivingTemplate.ArchiveEmail)
				{
					// The email folder and name are resolved before the attachment folder, because
					// createAttachmentPath can build on emailPath and emailFileName.
					emailPath                   = createPath(archivingTemplate);
					// emailPath is passed by ref because picking a file in the save dialog
					// replaces the folder as well as the name.
					emailFileName               = createFilename(archivingTemplate.EmailFileName, ref emailPath);
					archiveAttachments.EmailPath= emailPath;
				}

				//Save Attachments
				if(archivingTemplate.ArchiveAttachment && archiveAttachments.Items.Count > 0)
				{
					// May open a folder dialog; cancelling it sets archivingResult to Canceled,
					// which the next check reads.
					attachmentPath              = createAttachmentPath(archivingTemplate);
                    archiveAttachments.ChangeArchivePath(attachmentPath);

                    // A cancel keeps the attachment files from being written. The
                    // program-parameter step below still runs, while the link step checks for a
                    // cancel again.
                    if(archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                    {
					    archiveAttachments.Save();
                    }

                    // Program start types 2 and 3 take the parameter strings ArchiveAttachments
                    // built for the attachment files. Types 1 and 3 add the email file further
                    // down, so type 3 passes both, and type 0 is only used for the archive-folder
                    // token.
                    if(archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                    {
                        if(archivingTemplate.ProgramStartType == 2 || archivingTemplate.ProgramStartType == 3)
                        {
                            programParamList.AddRange(archiveAttachments.ProgramParamList);
                        }
                    }
                    if(archivingTemplate.ArchiveAttachment && archivingTemplate.CreateAttachmentLink && archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                    {
                        // RemoveAll is called on the attachment set before the links are written
                        // into the body. Whether anything changed is read from
                        // archiveAttachments.Changed afterwards, which decides whether the item is
                        // saved.
                        archiveAttachments.RemoveAll();

                        // When the marker text is in the body, the heading and links are inserted
                        // after it; otherwise they go at the very top of the body.
                        int begin       = oItem.Body.IndexOf("*~*~*~*~*~*~*~*~*~*");
                        if(begin > -1)
                        {
                            // The marker is 19 characters long, so adding 21 puts the insertion
                            // point two characters past its end.
                            begin       += 21;
                            oItem.Body  = oItem.Body.Substring(0,begin) + "\r\n" + Options.resourceManager.GetString("archivedAttachments") + "\r\n\r\n" + archiveAttachments.AttachmentLinks + "\r\n\r\n" + oItem.Body.Substring(begin);
                        }
                        else
                        {
                            oItem.Body  = Options.resourceManager.GetString("archivedAttachments") + "\r\n\r\n" + archiveAttachments.AttachmentLinks + "\r\n\r\n" + oItem.Body;
                        }
                        // The edited body is only stored on the Outlook item when the attachment
                        // set reports a change; otherwise this step does not save the item.
                        if(archiveAttachments.Changed)
                        {
                            oItem.Save();
                        }
                    }
				}

				//Save Email
				if(archivingTemplate.ArchiveEmail && archivingResult != (int)Archiving.ArchivingStatus.Canceled)
				{
					// The hash stays empty unless identity checks are on. The save methods embed
					// whatever they are given, so an empty hash is written as an empty value.
					string          hashCode    = "";

					// The hash covers the received time, sender address, subject, plain body and
					// attachment summary.
					if(Options.checkIdentity)
						hashCode = VersionCheck.getHash(details.Received.ToString(), details.Sender.Address, details.Subject, sItem.Body, archiveAttachments.InfoTXT);

					// Each FileType number selects one writer; RTF and DOC share a writer and
					// differ only in extension. A value outside 0 to 8 writes nothing and leaves
					// archivFileName empty.
					switch(archivingTemplate.FileType)
					{
						case 0: //MSG
							saveAsMSG(hashCode);
							break;
						case 1: //TXT
							saveAsTXT(hashCode);
							break;
						case 2: //HTML
							saveAsHTML(hashCode);
							break;
						case 3: //RTF
							saveAsRTF(hashCode,".rtf");
							break;
						case 4: //DOC
							saveAsRTF(hashCode,".doc");
							break;
						case 5: //PDF
							saveAsPDF(hashCode);
							break;
						case 6: //XML (without attachments)
							saveAsXML(hashCode,false);
							break;
						case 7: //XML (with attachments)
							saveAsXML(hashCode,true);
							break;
						case 8: //ABOX
							// The ABOX writer takes no hash and picks its own numbered file names
							// instead of emailFileName.
							saveAsABOX();
							break;
					}

					// All follow-up steps (file date, log, index, flag, program, task, journal,
					// delete) run only if the save did not fail and the file exists, so a failed
					// or skipped save never deletes the item.
					if(archivingResult != (int)Archiving.ArchivingStatus.Error && File.Exists(archivFileName))
					{
						// One FileInfo for the written file is shared by the log and the index
						// steps.
						System.IO.FileInfo fileinfo = new FileInfo(archivFileName);
					
						//Set email time to file
						if(Options.setEmailDate)
						{
							// The daylight-saving test reads the current clock, not the received
							// time. While it is true, the file time is set one hour earlier than
							// the received time. Any failure to set the time is swallowed so the
							// later steps still run.
							if(System.DateTime.Now.IsDaylightSavingTime())
							{
								try
								{
									File.SetLastWriteTime(archivFileName, details.Received.AddHours(-1));
								}
								catch
								{
								}
							}
							else
							{
								try
								{
									File.SetLastWriteTime(archivFileName, details.Received);
								}
								catch
								{
								}
							}
						}

						//Write log
						if(Options.log)
						{
							if(Options.logBody)
							{
								// The logBody variant also passes the item body; both variants get
								// the template name, its variable caption and value, and the
								// EntryID.
								Log.writeMessageInfo2(fileinfo, details,oItem.Body,archiveAttachments,archivingTemplate.Name,archivingTemplate.VariableCaption,archivingTemplate.Variable,oItem.EntryID);
							}
							else
							{
								Log.writeMessageInfo(fileinfo, details,archiveAttachments,archivingTemplate.Name,archivingTemplate.VariableCaption,archivingTemplate.Variable,oItem.EntryID);
							}
						}

						//Write index line
						if(archivingTemplate.CreateIndex)
						{
							writeIndex(fileinfo);
						}
						
						//Set FlagStatus
						if(Options.setFlagStatus)
						{
							// setFlag changes the item's flag and saves it, which happens before
							// any delete below.
							setFlag();
						}
						
                        //Look for program parameters
                        if(archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                        {
                            if(archivingTemplate.ProgramStartType == 1 || archivingTemplate.ProgramStartType == 3)
                            {
                                // Start types 1 and 3 add one parameter string for the email file,
                                // quoted so paths with spaces stay one argument. Example: "/open
                                // <@FILENAME@>" becomes /open followed by the quoted archive path.
                                programParamList.Add(archivingTemplate.ProgramParams.Replace("<@FILENAME@>", '"' + archivFileName + '"'));
                            }
                        }
                        if(archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@ARCHIVEFOLDER@>") > -1 && archivingTemplate.ProgramStartType == 0)
                        {
                            // For start type 0 the token is replaced inside the template's own
                            // ProgramParams, so the template keeps the substituted folder and the
                            // token is gone for any later item archived with it.
                            archivingTemplate.ProgramParams = archivingTemplate.ProgramParams.Replace("<@ARCHIVEFOLDER@>", '"' + emailPath + '"');
                        }

						//Create Outlook Task
						if(archivingTemplate.CreateTask)
						{
							// Task and journal creation both receive the Outlook item and the
							// archive file path.
							Options.taskCreation.createTask(oItem,archivFileName);
						}

						//Create Outlook Journal
						if(archivingTemplate.CreateJournal)
						{
							Options.taskCreation.createJournal(oItem,archivFileName);
						}

						//Delete Email
						if(archivingTemplate.DeleteMail)
						{
							// Deletion comes last because flag, task and journal creation above
							// still use the item.
							delete();
						}

						fileinfo = null;
                    }
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].Save",ex);
			}
        }

		/// <summary>
		/// Release item references.
		/// </summary>
		public void Clear()
		{
			// Clears the attachment set and the details, then drops every item reference.
			// Afterwards Save and the writers fail into their catch blocks, and ToString returns
			// an empty string.
			try
			{
				archiveAttachments.Clear();
				details.Clear();
				archiveAttachments          = null;
				details                     = null;
				sItem                       = null;
				oItem                       = null;
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].Clear",ex);
			}
		}

		/// <summary>
		/// Returns the subject, or the localized no-subject text when it is empty; if details is
		/// unavailable the exception is swallowed and "" is returned.
		/// </summary>
		public override string ToString()
		{
			string          text                = "";

			try
			{
				if(details.Subject != string.Empty)
				{
					text                        = details.Subject;
				}
				else
				{
					text                        = Options.resourceManager.GetString("noSubject");
				}
			}
			catch
			{
			}
			return text;
		}


		/// <summary>
		/// Save email as *.msg file
		/// </summary>
		private void saveAsMSG(string hashCode)
		{
			try
			{
				bool alreadyExists = false;
				// The candidate path is emailPath, a backslash, emailFileName and the extension.
				// CreateUniqueArchiveFileName returns the final path in archivFileName and reports
				// through alreadyExists; when it reports true nothing is written here, though Save
				// still runs its follow-ups if that path exists.
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".msg",out archivFileName,hashCode,out alreadyExists);

				if(!alreadyExists)
				{
                    // MAPI property tag for the transport message headers: property id 0x007D with
                    // the 8-bit string type 0x001E.
                    int pidTagTransportMessageHeaders   = 0x007D001E;
                    string value                        = "";
                    try
                    {
                        // A missing property or a failed read leaves value empty, because the
                        // exception, including one from calling ToString on a null result, is
                        // swallowed.
                        value = sItem.get_Fields(pidTagTransportMessageHeaders).ToString();
                    }
                    catch
                    {
                    }
                    // Existing headers have their trailing whitespace trimmed before the hash line
                    // and a blank line are appended; without existing headers the block consists
                    // only of the hash line. A hash "ab12" gives the line X-NAS-HashCode: {ab12}.
                    if(value != null && value != string.Empty)
                    {
                        sItem.set_Fields(pidTagTransportMessageHeaders, value.TrimEnd() + "\r\n" + "X-NAS-HashCode: {" + hashCode + "}" + "\r\n\r\n");
                        // The Outlook item is saved before the .msg export, so the header change
                        // is stored on the mailbox item as well as in the exported file.
                        oItem.Save();
                    }
                    else
                    {
                        sItem.set_Fields(pidTagTransportMessageHeaders, "X-NAS-HashCode: {" + hashCode + "}" + "\r\n\r\n");
				        oItem.Save();
                    }
					sItem.SaveAs(archivFileName,OlSaveAsType.olMSG);
				}
			}
			catch(Exception ex)
			{
				// Error makes Save skip every follow-up step, including deletion. The exception is
				// logged silently and the message carries the subject.
				archivingResult              = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage                 = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsMSG",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.txt file
		/// </summary>
		private void saveAsTXT(string hashCode)
		{
			try
			{
				bool alreadyExists = false;
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".txt",out archivFileName,hashCode,out alreadyExists);

				if(!alreadyExists)
				{
					string          emailText               = "";
					// The header is a block of "Label: value" lines joined with CRLF. Cc, Bcc and
					// Attachments lines appear only when their text is non-empty, and a blank line
					// separates the header from the body.
					string          header                  = "";

					//Get mailbody
					emailText                               = sItem.Body;

					//Create mail header
					header                                  +=	LocalizedValues.MailFrom    + ": " + details.Sender.DisplayAddress  + "\r\n";
					header                                  +=	LocalizedValues.MailSent    + ": " + details.Received                + "\r\n";
					header                                  +=	LocalizedValues.MailTo      + ": " + details.ToRecipientsTXT         + "\r\n";
					if(details.CcRecipientsTXT != string.Empty)
					{
						header                              +=	LocalizedValues.MailCc      + ": " + details.CcRecipientsTXT         + "\r\n";
					}
					if(details.BccRecipientsTXT != string.Empty)
					{
						header                              +=	LocalizedValues.MailBcc     + ": " + details.BccRecipientsTXT        + "\r\n";
					}
					header                                  +=	LocalizedValues.MailSubject + ": " + details.Subject                 + "\r\n";
					if(archiveAttachments.InfoTXT != string.Empty)
					{
						header                              +=	LocalizedValues.MailAttachments + ": " + archiveAttachments.InfoTXT + "\r\n";
					}
				
					//Add mailbody
					emailText                               = header + "\r\n" + emailText;

					//Write Text 
					StreamWriter fileText                   = new StreamWriter(archivFileName,false,System.Text.Encoding.Default);
					// The writer was opened with append false, so an existing file is overwritten,
					// and with Encoding.Default, which is the system ANSI code page on .NET
					// Framework.
					fileText.Write(emailText);
					fileText.Close();
					fileText                                = null;
				}
			}
			catch(Exception ex)
			{
				archivingResult                 = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage                    = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsTXT",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.html file
		/// </summary>
		private void saveAsHTML(string hashCode)
		{
			try
			{
				bool alreadyExists = false;
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".htm",out archivFileName,hashCode,out alreadyExists);

				if(!alreadyExists)
				{
					string          emailHTML           = "";
					string          header              = "";
					// The header paragraph carries class "mailheader" so the style block added
					// below applies to it. Sender and subject are HTML-encoded here, while the
					// recipient and attachment strings are used in the HTML form MessageInfo and
					// ArchiveAttachments already supply.
					int             pos                 = 0;

					//Create HTML header
					header                              +=	"\r\n<P CLASS=" + '"' + "mailheader" + '"' + ">";
					header                              +=	"\r\n\t<B>" + LocalizedValues.MailFrom + ": " + "</B> " + System.Net.WebUtility.HtmlEncode(details.Sender.DisplayAddress)  + "<BR>";
					header                              +=	"\r\n\t<B>" + LocalizedValues.MailSent + ": " + "</B> " + details.Received                + "<BR>";
					header                              +=	"\r\n\t<B>" + LocalizedValues.MailTo   + ": " + "</B> " + details.ToRecipientsHTML        + "<BR>";
					if(details.CcRecipientsHTML != string.Empty)
					{
						header                          +=	"\r\n\t<B>" + LocalizedValues.MailCc   + ": " + "</B> " + details.CcRecipientsHTML        + "<BR>";
					}
					if(details.BccRecipientsHTML != string.Empty)
					{
						header                          +=	"\r\n\t<B>" + LocalizedValues.MailBcc  + ": " + "</B> " + details.BccRecipientsHTML       + "<BR>";
					}
					header                              +=	"\r\n\t<B>" + LocalizedValues.MailSubject + ": " + "</B> " + System.Net.WebUtility.HtmlEncode(details.Subject)              + "<BR>";
					if(archiveAttachments.InfoHTML != string.Empty)
					{
						header                          +=	"\r\n\t<B>" + LocalizedValues.MailAttachments + ": " + "</B> " + archiveAttachments.InfoHTML + "<BR>";
					}
					header                              +=  "\r\n</P>";
				
					//Get HTML email
					if(sItem.HTMLBody != null)
					{
						emailHTML                       = sItem.HTMLBody;
					}
					else if(sItem.Body != null)
					{
						emailHTML                       = sItem.Body;
						// Without an HTML body, the plain text is HTML-encoded and each CRLF gets
						// a <BR>, so line breaks survive in the browser.
						emailHTML                       = System.Net.WebUtility.HtmlEncode(sItem.Body).Replace("\r\n", "<BR>\r\n");
					}

					//Create html body, if none exists
					if(emailHTML.ToLower().IndexOf("<body") == -1)
					{
						// The tag searches use a lowercased copy, so tags in any case count.
						// Wrapping body, then head, then html turns plain text "Hi" into
						// <HTML><HEAD>...</HEAD> followed by <BODY>Hi</BODY> and </HTML>.
						emailHTML                       = "<BODY>\r\n" + emailHTML + "</BODY>\r\n"; 
					}
					
					//Create html head, if none exists
					if(emailHTML.ToLower().IndexOf("<head") == -1)
					{
						// The added head declares the iso-8859-1 charset, names the generator with
						// the product version, and uses the encoded subject as title.
						emailHTML                       = "<HEAD>\r\n" +
															"<META HTTP-EQUIV=" + '"' + "Content-Type" + '"' + " CONTENT=" + '"' + "text/html; charset=iso-8859-1" + '"' + ">\r\n" +
															"<META NAME=" + '"' + "Generator" + '"' + " CONTENT=" + '"' + "talveren version " + Options.productVersion.ToString() + '"' + ">\r\n" +
															"<TITLE>" + System.Net.WebUtility.HtmlEncode(details.Subject) + "</TITLE>\r\n" +
															"</HEAD>\r\n"+
															emailHTML;
					}
					
					//Create http, if none exists
					if(emailHTML.ToLower().IndexOf("<html") == -1)
					{
						emailHTML                       = "<HTML>" + emailHTML + "</HTML>";
					}

					//Add hashCode
					pos                                 = emailHTML.ToLower().IndexOf("<head");
					// After the wrapping above a head tag is present, so pos moves to just past
					// the '>' of the opening head tag and the hash meta tag lands first inside the
					// head. The lowercased copy only supplies positions, which are applied to the
					// original string.
					if(pos > -1)
					{
						pos                             = emailHTML.IndexOf(">",pos) + 1;
					}
					emailHTML                           = emailHTML.Substring(0,pos) + "\r\n" + "<META HashCode=" + '"' + hashCode + '"' + ">" + emailHTML.Substring(pos);

					//Add new styles
					pos                                 = emailHTML.ToLower().IndexOf("</head");
					// The style block for class mailheader (dark blue Arial 10pt) is inserted just
					// before the closing head tag.
					if(pos > -1)
					{
						emailHTML                       = emailHTML.Substring(0,pos) + "\r\n" +
															"<STYLE TYPE=" + '"' + "text/css" + '"' + ">\r\n" +
															".mailheader\r\n" +
															"{\r\n" +
															"\tcolor: #00008B;" + 
															"\tfont-family: Arial, Verdana, Geneva, Helvetica, sans-serif;\r\n" +
															"\tfont-size: 10pt;\r\n" +
															"\tline-height: 12pt;\r\n" +
															"}\r\n" +
															"</STYLE>\r\n" +
															emailHTML.Substring(pos);
					}

					//Add mail header
					pos                                 = emailHTML.ToLower().IndexOf("<body");
					// The header goes right after the '>' of the opening body tag, so it appears
					// above the mail text.
					if(pos > -1)
					{
						pos                             = emailHTML.IndexOf(">",pos) + 1;
					}
					emailHTML                           = emailHTML.Substring(0,pos) + header + emailHTML.Substring(pos);
					
					//Write HTML 
					StreamWriter fileHTML               = new StreamWriter(archivFileName,false,System.Text.Encoding.Unicode);
					// The document is written as UTF-16 through Encoding.Unicode, replacing any
					// existing file.
					fileHTML.Write(emailHTML);
					fileHTML.Close();
					fileHTML                            = null;
				}
			}
			catch(Exception ex)
			{
				archivingResult = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsHTML",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.rtf or *.doc file
		/// </summary>
		private void saveAsRTF(string hashCode, string fileExtension)
		{
			try
			{
				bool alreadyExists = false;
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + fileExtension,out archivFileName,hashCode,out alreadyExists);

				if(!alreadyExists)
				{
					string			email					= "";
					int				pos						= 0;

					// A RichTextBox that is never shown serves as the RTF editor: text loaded into
					// it and read back through Rtf comes out as RTF.
					System.Windows.Forms.RichTextBox		emailRichTextBox	= new System.Windows.Forms.RichTextBox();
					System.Drawing.Font						TextFont			= new System.Drawing.Font("Arial", 10F);

					//Get RTF email
					if(sItem.RTFBody != null)
					{
						// The RTF body is preferred; without one, the plain body is loaded in
						// Arial 10 so the file gets a defined font.
						emailRichTextBox.Rtf            = sItem.RTFBody;
					}
					else if(sItem.Body != null)
					{
						emailRichTextBox.Font           = TextFont;
						emailRichTextBox.Text           = sItem.Body;
					}
					
					//Add mail header
					emailRichTextBox.SelectionStart     = 0;
					emailRichTextBox.SelectionLength    = 0;
					emailRichTextBox.SelectedText       = "\r\n";

					// The header calls run in the reverse of the order the text and HTML outputs
					// use, starting with attachments and ending with the sender; the resulting
					// order depends on where Archiving.addRTFMailHeader inserts.
					if(archiveAttachments.InfoTXT != string.Empty)
					{
						Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailAttachments,archiveAttachments.InfoTXT);
					}
					Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailSubject,details.Subject);
					if(details.BccRecipientsTXT != string.Empty)
					{
						Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailBcc,details.BccRecipientsTXT);
					}
					if(details.CcRecipientsTXT != string.Empty)
					{
						Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailCc,details.CcRecipientsTXT);
					}
					Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailTo,details.ToRecipientsTXT);
					Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailSent,details.Received.ToString());
					Archiving.addRTFMailHeader(emailRichTextBox,LocalizedValues.MailFrom,details.Sender.DisplayAddress);

					email                               = emailRichTextBox.Rtf;
					emailRichTextBox                    = null;

					//Add hashCode
					if(email.ToLower().IndexOf("\\viewkind") > -1)
					{
						pos                             = email.ToLower().IndexOf("\\viewkind");
					}
					else
					{
						pos                             = email.ToLower().IndexOf("\\uc") > -1 ? email.ToLower().IndexOf("\\uc") : email.ToLower().IndexOf("\\pard");
					}
					// A position of 0 or -1, meaning none of the control words was found after the
					// start, writes the file without a hash.
					if(pos > 0)
					{
						// The \* prefix marks the HashCode destination as ignorable, so RTF
						// readers that do not know it skip the group instead of showing its text.
						email                           = email.Substring(0,pos) + "{\\info{\\*\\HashCode " + hashCode + "}}" + email.Substring(pos);
					}

					// Written with the default code page; the .doc variant is this same RTF text
					// under a different extension.
					StreamWriter fileRTF                = new StreamWriter(archivFileName,false,System.Text.Encoding.Default);
					fileRTF.Write(email);
					fileRTF.Close();
					fileRTF                             = null;
				}
			}
			catch(Exception ex)
			{
				archivingResult                         = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage                            = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsRTF",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.pdf file
		/// </summary>
		private void saveAsPDF(string hashCode)
		{
			try
			{
				bool alreadyExists = false;
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".pdf",out archivFileName,hashCode,out alreadyExists);
				
				if(!alreadyExists)
				{
					// Only the plain-text body goes into the PDF; HTML or RTF formatting of the
					// item is not used.
					string          emailText                       = sItem.Body;

					//Create new PDF-Document
					Siberix.PDF.Document document                   = new Document();

					document.Options                                |= DocumentOption.Compress;
					document.Options                                |= DocumentOption.Repair;
		
					//Properties
					document.Info.Title                             = details.Subject;
					document.Info.Subject                           = details.Subject;
					document.Info.Author                            = details.Sender.DisplayAddress;
					document.Info.Keywords                          = archivingTemplate.Variable;
					document.Info.Creator                           = "talveren Version " + Options.productVersion.ToString();
					// The hash is stored as a custom document property beside title, subject,
					// author, keywords and creator.
					document.Info.AddProperty("HashCode",hashCode);
			
					//Add first page
					Siberix.PDF.Page page                           = document.Pages.AddPage(595,842);

					//Text styles
					Siberix.PDF.Layout.Style style                  = new Siberix.PDF.Layout.Style();
					// Four styles are set up: navy for header values, navy bold for labels, black
					// for the body text, and blue underlined for attachment links.
					style.Font                                      = new Font("Verdana",12);
					style.Brush                                     = new SolidBrush(Color.Navy);

					Siberix.PDF.Layout.Style styleBold              = new Siberix.PDF.Layout.Style();
					styleBold.Font                                  = new Font("Verdana",12,FontStyle.Bold);
					styleBold.Brush                                 = new SolidBrush(Color.Navy);

					Siberix.PDF.Layout.Style styleText              = new Siberix.PDF.Layout.Style();
					styleText.Font                                  = new Font("Verdana",12);
					styleText.Brush                                 = new SolidBrush(Color.Black);

					Siberix.PDF.Layout.Style styleAttachment        = new Siberix.PDF.Layout.Style();
					styleAttachment.Font                            = new Font("Verdana",12,FontStyle.Underline);
					styleAttachment.Brush                           = new SolidBrush(Color.Blue);

					// One flow holds both header and body. Its default style and alignment are
					// switched to black and justified only after the header lines, before the body
					// text is added.
					Siberix.PDF.Layout.Text.Flow mailHeader         = new Siberix.PDF.Layout.Text.Flow();
					mailHeader.Style                                = style;
					mailHeader.Alignment                            = Siberix.PDF.Layout.TextAlignment.Left;

					mailHeader.AddContent(LocalizedValues.MailFrom + ": "                           ,styleBold);
					mailHeader.AddContent(details.Sender.DisplayAddress                             + "\n");
					mailHeader.AddContent(LocalizedValues.MailSent + ": "                           ,styleBold);
					mailHeader.AddContent(details.Received.ToString()                               + "\n");
					mailHeader.AddContent(LocalizedValues.MailTo + ": "                             ,styleBold);
					mailHeader.AddContent(details.ToRecipientsTXT                                   + "\n");
					if(details.CcRecipientsTXT != string.Empty)
					{
						mailHeader.AddContent(LocalizedValues.MailCc + ": "                         ,styleBold);
						mailHeader.AddContent(details.CcRecipientsTXT                               + "\n");
					}
					if(details.BccRecipientsTXT != string.Empty)
					{
						mailHeader.AddContent(LocalizedValues.MailBcc + ": "                        ,styleBold);
						mailHeader.AddContent(details.BccRecipientsTXT                              + "\n");
					}
					mailHeader.AddContent(LocalizedValues.MailSubject + ": "                        ,styleBold);
					mailHeader.AddContent(details.Subject                                           + "\n");
					if(archiveAttachments.InfoTXT != string.Empty)
					{
						Siberix.PDF.Layout.Text.Hyperlink hyperLink;
						mailHeader.AddContent(LocalizedValues.MailAttachments + ": "                ,styleBold);
						foreach(ArchiveAttachmentItem attachment in archiveAttachments.Items)
						{
							hyperLink                                   = new Siberix.PDF.Layout.Text.Hyperlink("file://" + attachment.ArchivFileName.Replace("\\","/"));
							mailHeader.AddContent(attachment.FileName   + "\n",styleAttachment,hyperLink);
						}
						hyperLink                                       = null;
					}
					mailHeader.AddContent("\n");
					
					mailHeader.Style                                = styleText;
					mailHeader.Alignment                            = Siberix.PDF.Layout.TextAlignment.Justify;
					mailHeader.AddContent(emailText);

					//Add mail to PDF-Document
					for(int i=1, fill = 1; fill == 1; i++)
					{
						// Each pass lays out as much of the flow as fits on the current page and
						// numbers that page with i, starting at 1.
						Siberix.PDF.Layout.Text.Area area           = new Siberix.PDF.Layout.Text.Area();

						// The text area leaves 43 points at left and top and, on A4, 42 at right
						// and bottom: 43 + 510 = 553 of 595, and 43 + 757 = 800 of 842.
						area.Top                                    = 43;
						area.Left                                   = 43;
						area.Width                                  = 510;
						area.Height                                 = 757;

						// When Measure returns true, fill becomes 0 and this is the last page;
						// otherwise fill stays 1 and a new page is added after this one is drawn.
						fill                                        = mailHeader.Measure(area,page.Graphics)?0:1;
						area.Draw(page.Graphics);

						page.Graphics.Font                          = new Font("Verdana",10);
						page.Graphics.Brush                         = new SolidBrush(Color.Black);
						// The page number is drawn as "-i-", centred with x = (page width - text
						// width) / 2 and y = height - 25, inside the bottom margin below 800.
						page.Graphics.DrawSolidString(((page.Width - page.Graphics.StringWidth("-" + i.ToString() + "-"))/2),page.Height-25,"-" + i.ToString() + "-");

						page.Graphics.Flush();
						if(fill == 1)
						{
							// Later pages come from AddPage without a size argument.
							page                                    = document.Pages.AddPage();
						}
					}
					// FileMode.Create overwrites an existing file at the chosen path.
					FileStream streamPDF                            = new FileStream(archivFileName,FileMode.Create,FileAccess.Write);
					document.Generate(streamPDF);
					streamPDF.Close();
				}
			}
			catch(Exception ex)
			{
				archivingResult                 = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage                    = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsPDF",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.xml file
		/// </summary>
		private void saveAsXML(string hashCode, bool includeAttachments)
		{
			try
			{
				bool alreadyExists = false;
				Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".xml",out archivFileName,hashCode,out alreadyExists);
				
				if(!alreadyExists)
				{
					//Open XML file for writing
					XmlTextWriter xmlWriter = new XmlTextWriter(archivFileName, System.Text.Encoding.UTF8);
					// The document has one Message root holding Info (creator, archiving time,
					// hash), Header (From, Sent, To, optional Cc and Bcc, Subject), Body (text and
					// HTML), and Attachments when requested.
					xmlWriter.Formatting    = System.Xml.Formatting.Indented;
					
					//Write XML
					xmlWriter.WriteStartDocument();
					
					//Write Message
					xmlWriter.WriteStartElement("Message");
					
					//Write Info
					xmlWriter.WriteStartElement("Info",null);
					xmlWriter.WriteElementString("Creator",      "talveren " + Options.productVersion.ToString());
					// Date is the time of archiving in the current culture's format, not the
					// received time, which goes into Sent.
					xmlWriter.WriteElementString("Date" ,        System.DateTime.Now.ToString());
					xmlWriter.WriteElementString("HashCode",     hashCode);
					xmlWriter.WriteEndElement();
					
					//Write Header
					xmlWriter.WriteStartElement("Header",null);
					xmlWriter.WriteElementString("From",         details.Sender.DisplayAddress);
					xmlWriter.WriteElementString("Sent",         details.Received.ToString());
					xmlWriter.WriteElementString("To",           details.ToRecipientsTXT);
					if(details.CcRecipientsTXT != string.Empty)
					{
						xmlWriter.WriteElementString("Cc",       details.CcRecipientsTXT);
					}
					if(details.BccRecipientsTXT != string.Empty)
					{
						xmlWriter.WriteElementString("Bcc",      details.BccRecipientsTXT);
					}
					xmlWriter.WriteElementString("Subject",      details.Subject);
					xmlWriter.WriteEndElement();
					
					//Write Body
					xmlWriter.WriteStartElement("Body",null);
					xmlWriter.WriteElementString("TextBody",     sItem.Body);
					xmlWriter.WriteElementString("HtmlBody",     sItem.HTMLBody);
					xmlWriter.WriteEndElement();
					
					//Write Attachments
					if(includeAttachments && archiveAttachments.Items.Count > 0)
					{
						// Elements are named Attachment-1, Attachment-2 and so on, because the
						// counter is raised before each use. Size is FileSize followed by "
						// Bytes", and a Data element with base64 content is written only when the
						// attachment's bytes are available.
						int             attachmentCounter       = 0;

						xmlWriter.WriteStartElement("Attachments",null);
						foreach(ArchiveAttachmentItem attachment in archiveAttachments.Items)
						{
							attachmentCounter++;
							xmlWriter.WriteStartElement("Attachment-" + attachmentCounter.ToString(),null);
							xmlWriter.WriteElementString("FileName",     attachment.FileName);
							xmlWriter.WriteElementString("Size",         attachment.FileSize.ToString() + " Bytes");

							//save Attachment
							if(attachment.Data != null)
							{
								xmlWriter.WriteStartElement("Data");
								xmlWriter.WriteBase64(attachment.Data,0,attachment.Data.Length);
								xmlWriter.WriteEndElement();
							}
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}

					xmlWriter.WriteEndElement();
				
					//Terminate
					xmlWriter.Flush();
					// Flushing and closing the writer completes the file; nothing is written to
					// disk as XML until these calls.
					xmlWriter.Close();
					xmlWriter               = null;
				}
			}
			catch(Exception ex)
			{
				archivingResult         = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsXML",ex);
			}
		}
		
		/// <summary>
		/// Save email as *.abox files
		/// </summary>
		private void saveAsABOX()
		{
			try
			{
				// Starting as true makes the search loop below run at least once.
				bool alreadyExists = true;
				string						xmlFile = "";

                // Options.aboxID is shared by all items. A negative value is seeded from the
                // current ticks, and the value is raised before each candidate, so successive
                // items get increasing numbers.
                if(Options.aboxID < 0)
                {
                    Options.aboxID = System.DateTime.Now.Ticks;
                }

				while(alreadyExists)
				{
					Options.aboxID++;

					archivFileName              = emailPath + "\\m" + Options.aboxID.ToString() + ".msg";
					xmlFile                     = emailPath + "\\m" + Options.aboxID.ToString() + ".xml";

					// A number is accepted only when neither the .msg nor the .xml file with it
					// exists. Example: with aboxID at 1000, m1001 is tried first and m1002 next if
					// either m1001 file is present.
					if(!File.Exists(archivFileName) && !File.Exists(xmlFile))
					{
						alreadyExists           = false;
					}
				}

				if(!alreadyExists)
				{
					//Save Email
					sItem.SaveAs(archivFileName,OlSaveAsType.olMSG);

					//Write XML
					XmlTextWriter xmlWriter = new XmlTextWriter(xmlFile, System.Text.Encoding.UTF8);
					// The XML sidecar points at the .msg through a relative url attribute with
					// action "import", and archiveid repeats the shared base name "m" plus the
					// number.
					xmlWriter.Formatting    = System.Xml.Formatting.Indented;
					
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("aboxXdoc");
					xmlWriter.WriteAttributeString("url",        "m" + Options.aboxID.ToString() + ".msg");
					xmlWriter.WriteAttributeString("action",     "import");
						
					xmlWriter.WriteElementString("creator",      "talveren " + Options.productVersion.ToString());
					xmlWriter.WriteElementString("title",        details.Subject);
					xmlWriter.WriteElementString("subject",      details.Subject);
					xmlWriter.WriteElementString("comment",      "");
					xmlWriter.WriteElementString("description",  "");
					xmlWriter.WriteElementString("archiveid",    "m" + Options.aboxID.ToString());
					// archivedate and creationdate both use the current time with literal T and Z
					// characters in the format.
					xmlWriter.WriteElementString("archivedate",  System.DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));
					xmlWriter.WriteElementString("expirationdate","9999-99-99T24:60:60Z");
					xmlWriter.WriteElementString("access",       "");
					xmlWriter.WriteElementString("origurl",      "");
					xmlWriter.WriteElementString("category",     "");
					xmlWriter.WriteElementString("filetype",     "email");
					xmlWriter.WriteElementString("crawldoc",     "");
					xmlWriter.WriteElementString("author",       "");
					xmlWriter.WriteElementString("version",      "0");
					// fulltext carries the plain body for indexing; the HTML body is not written
					// in this format.
					xmlWriter.WriteElementString("fulltext",     sItem.Body);
					xmlWriter.WriteElementString("inbound",      "");
					xmlWriter.WriteElementString("creationdate", System.DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));
					
					// The four meta elements are always written, with empty content when there is
					// no Cc or Bcc, unlike the other formats, which omit those lines.
					xmlWriter.WriteStartElement("meta");
					xmlWriter.WriteAttributeString("name",       "From");
					xmlWriter.WriteAttributeString("content",    details.Sender.DisplayAddress);
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("meta");
					xmlWriter.WriteAttributeString("name",       "To");
					xmlWriter.WriteAttributeString("content",    details.ToRecipientsTXT);
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("meta");
					xmlWriter.WriteAttributeString("name",       "Cc");
					xmlWriter.WriteAttributeString("content",    details.CcRecipientsTXT);
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("meta");
					xmlWriter.WriteAttributeString("name",       "Bcc");
					xmlWriter.WriteAttributeString("content",    details.BccRecipientsTXT);
					xmlWriter.WriteEndElement();

					xmlWriter.WriteEndElement();

					xmlWriter.Flush();
					xmlWriter.Close();
					xmlWriter               = null;
				}
			}
			catch(Exception ex)
			{
				archivingResult                 = (int)Archiving.ArchivingStatus.Error;								//Archivation error
				errorMessage                    = LocalizedValues.ErrUnknown + " - " + details.Subject;
				Log.writeSilentError("[ArchiveMeetingItem].saveAsABOX",ex);
			}
		}
		#region Filesystem Routines
		/// <summary>
		/// Create folder to save Item
		/// </summary>
		/// <returns>Path of created folder</returns>
		private string createPath(ArchivingTemplate Template)
		{
			// This local string named Path hides System.IO.Path inside this method.
			string          Path                = "";

			try
			{
					// MaxLength 0 makes replaceVariables insert the full subject.
					Path                    = replaceVariables(Template.EmailPath,0);
					//Select folder
					if(Path.IndexOf("<@BROWSE@>") > -1 || Template.EmailPath.Trim() == string.Empty)
					{
						// The dialog opens when the expanded path contains the browse token or the
						// template path is blank. The text before the token, or the whole path,
						// becomes the initial selection.
						FolderBrowserDialog     browseFolder    = new FolderBrowserDialog();
						int                     browsePos       = Path.IndexOf("<@BROWSE@>");
						browseFolder.SelectedPath               = browsePos > -1 ? Path.Substring(0,browsePos).Trim() : Path.Trim();
						// With no usable initial selection the dialog starts at the desktop.
						if(browseFolder.SelectedPath == string.Empty)
						{
							browseFolder.RootFolder         = Environment.SpecialFolder.Desktop;
						}

						browseFolder.ShowNewFolderButton        = true;
						browseFolder.Description                = LocalizedValues.selectFolderEmailDescription;

						if(browseFolder.ShowDialog() == DialogResult.OK)		//If a folder was selected: Use this folder
						{
							if(Path.IndexOf("<@BROWSE@>") > -1)
							{
								// 10 is the length of "<@BROWSE@>", so the text after the token is
								// appended to the chosen folder: "D:\Arch<@BROWSE@>\Meetings" with
								// E:\X chosen gives E:\X\Meetings. The template is rewritten the
								// same way, so it no longer contains the token.
								Template.EmailPath      = browseFolder.SelectedPath + Template.EmailPath.Substring(Template.EmailPath.IndexOf("<@BROWSE@>") + 10).Trim();			//Save selected folder as mail path 
								Path                    = browseFolder.SelectedPath + Path.Substring(Path.IndexOf("<@BROWSE@>") + 10).Trim();
							}
                            else
                            {
								Template.EmailPath      = browseFolder.SelectedPath;			//Save selected folder as mail path 
								Path                    = browseFolder.SelectedPath;
                            }
						}
						else													//Interrupt saving, if no folder was selected
						{
							// Canceled skips the cleanup and folder creation below, and Save then
							// writes neither attachments nor email.
							archivingResult             = (int)Archiving.ArchivingStatus.Canceled;
						}
						browseFolder                = null;
					}

				//Make valid path
				if(archivingResult == (int)Archiving.ArchivingStatus.OK)
				{
					// Every occurrence of each invalid path character is removed before
					// Archiving.RemoveColons processes the path.
					foreach(char unwantedChar in Options.invalidPathChars)
					{
						while(Path.IndexOf(unwantedChar) > -1)
						{
							Path = Path.Remove(Path.IndexOf(unwantedChar),1);
						}
					}
					Path = Archiving.RemoveColons(Path);

					//Create folder, if path is not found
					if(!Directory.Exists(Path))
					{
						if(Options.createArchiveFolder)
						{
							// If the folder still does not exist after creation, a message is
							// shown but archivingResult stays OK; otherwise the path is replaced
							// by its full form.
							DirectoryInfo       dirInfo     = Directory.CreateDirectory(Path);
							if(!Directory.Exists(Path))
							{
								MessageBox.Show(LocalizedValues.ErrCreateFolder1 + Path + LocalizedValues.ErrCreateFolder2);
							}
							else
							{
								Path            = dirInfo.FullName;
							}
							dirInfo             = null;
						}
						else
						{
							// With folder creation turned off the user is asked; answering Yes
							// cancels archiving, and No continues with the missing folder.
							if(MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + Path + LocalizedValues.ErrFolderNotFound2,"",MessageBoxButtons.YesNo) == DialogResult.Yes)
							{
								archivingResult = (int)Archiving.ArchivingStatus.Canceled;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].createPath",ex);
			}

			// The path is returned even after a cancel or a logged exception, so callers must
			// check archivingResult rather than the returned text.
			return Path;
        }
        

		/// <summary>
		/// createAttachmentPath: provides the archiving path for all attachments
		/// </summary>
		/// <returns>Path for attachements</returns>
		private string createAttachmentPath(ArchivingTemplate Template)
		{
			string          Path                    = "";

			try
			{
                // These branches read the archivingTemplate field; Save passes that same object as
                // Template. The "<@EMAIL_PATH" prefix puts attachments into the email folder,
                // which only works when the email is archived too, since emailPath is empty
                // otherwise.
                if(archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_PATH@") > -1 && emailPath != string.Empty)
                {
                    Path                    = emailPath;
                }
                else if((archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_NAME@>") > -1) && (emailPath != string.Empty && emailFileName  != string.Empty))
                {
                    // The bare token makes a subfolder named like the email file: "D:\Arch\" and
                    // "Minutes" give D:\Arch\Minutes, as TrimEnd keeps the backslash from
                    // doubling.
                    if(archivingTemplate.AttachmentPath == "<@EMAIL_NAME@>")
                    {
                        Path                    = emailPath.TrimEnd('\\') + '\\' + emailFileName;
                    }
                    else
                    {
                        // In this branch only EMAIL_NAME is substituted; other tokens in the
                        // attachment path are not expanded.
                        Path                    = replaceVariable("EMAIL_NAME", archivingTemplate.AttachmentPath, emailFileName);
                    }
                }
                else
                {
					// Same as in createPath, except that the dialog also opens when the expanded
					// path, rather than the template text, is blank.
					Path                    = replaceVariables(Template.AttachmentPath,0);

					//Select folder
					if(Path.IndexOf("<@BROWSE@>") > -1 || Path.Trim() == string.Empty)
					{
						FolderBrowserDialog     browseFolder    = new FolderBrowserDialog();
						int                     browsePos       = Path.IndexOf("<@BROWSE@>");
						browseFolder.SelectedPath               = browsePos > -1 ? Path.Substring(0,browsePos).Trim() : Path.Trim();
						if(browseFolder.SelectedPath == string.Empty)
						{
							browseFolder.RootFolder         = Environment.SpecialFolder.Desktop;
						}

						browseFolder.ShowNewFolderButton        = true;
						browseFolder.Description                = LocalizedValues.selectFolderAttachmentDescription;

						if(browseFolder.ShowDialog() == DialogResult.OK)		//If a folder was selected: Use this folder
						{
							if(Path.IndexOf("<@BROWSE@>") > -1)
							{
								// Again 10 skips the "<@BROWSE@>" token, and the template's
								// AttachmentPath is rewritten without it.
								Template.AttachmentPath = browseFolder.SelectedPath + Template.AttachmentPath.Substring(Template.AttachmentPath.IndexOf("<@BROWSE@>") + 10).Trim();		//Save selected folder as mail path 
								Path                    = browseFolder.SelectedPath + Path.Substring(Path.IndexOf("<@BROWSE@>") + 10).Trim();
							}
                            else
                            {
								Template.AttachmentPath = browseFolder.SelectedPath;		//Save selected folder as mail path 
								Path                    = browseFolder.SelectedPath;
                            }
						}
						else													//Interrupt saving, if no folder was selected
						{
							archivingResult             = (int)Archiving.ArchivingStatus.Canceled;
						}
						browseFolder                = null;
					}
				}

				//Make valid path
				if(archivingResult == (int)Archiving.ArchivingStatus.OK)
				{
					// The cleanup, folder creation and missing-folder prompt follow the same rules
					// as in createPath.
					foreach(char unwantedChar in Options.invalidPathChars)
					{
						while(Path.IndexOf(unwantedChar) > -1)
						{
							Path = Path.Remove(Path.IndexOf(unwantedChar),1);
						}
					}

					Path = Archiving.RemoveColons(Path);

					//Create folder
					if(!Directory.Exists(Path))
					{
						if(Options.createArchiveFolder)
						{
							DirectoryInfo       dirInfo     = Directory.CreateDirectory(Path);
							if(!Directory.Exists(Path))
							{
								MessageBox.Show(LocalizedValues.ErrCreateFolder1 + Path + LocalizedValues.ErrCreateFolder2);
							}
							else
							{
								Path                    = dirInfo.FullName;
							}
							dirInfo                 = null;
						}
						else
						{
							if(MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + Path + LocalizedValues.ErrFolderNotFound2,"",MessageBoxButtons.YesNo) == DialogResult.Yes)
							{
								archivingResult = (int)Archiving.ArchivingStatus.Canceled;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMailItem].createAttachmentPath",ex);
			}

			return Path;
        }
        

		/// <summary>
		/// Create name of file to save Item
		/// </summary>
		/// <returns>Filename</returns>
		private string createFilename(string Source, ref string ArchivPath)
		{
			string          fileName            = "";
            // The subject length is the starting cap for the subject, and each pass lowers it
            // by 5 until the full path fits in 245 characters or the cap reaches zero.
            int             maxLength           = details.Subject.Length;

            try
            {
                //Create file name
                do
                {
                        // A blank template uses Options.standardFileName, and a template that is
                        // only the browse token uses the standard name plus the token, so the
                        // dialog opens pre-filled with a generated name.
                        if(Source.Trim()== string.Empty)                //If not defined use standard template
                        {
                            fileName            = replaceVariables(Options.standardFileName,maxLength);
                        }
                        else if(Source.Trim()== "<@BROWSE@>")             //If not defined use standard template
                        {
                            fileName            = replaceVariables(Options.standardFileName + "<@BROWSE@>",maxLength);
                        }
                        else
                        {
                            fileName            = replaceVariables(Source,maxLength);
                        }
                        // Example: with a 60-character subject the caps tried are 60, 55, 50 and
                        // so on; the loop stops at the first name whose path is 245 characters or
                        // less, or gives up after the last cap above 0 when the name is still too long.
                        maxLength               -= 5;
                }
                while(maxLength > 0 && (ArchivPath + "\\" + fileName).Length > 245);

                //Select filename
                if(fileName.IndexOf("<@BROWSE@>") > -1)
                {
                    //Initial directory and file name
                    SaveFileDialog      browseFile      = new SaveFileDialog();
                    // CheckFileExists is false so the user can type a new name.
                    browseFile.Title                    = LocalizedValues.SelectFileDescription;
                    browseFile.CheckFileExists          = false;

                    if(ArchivPath != string.Empty)
                    {
                        browseFile.InitialDirectory     = ArchivPath;
                    }
                    else
                    {
                        browseFile.InitialDirectory     = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    // The suggested name gets the same cleanup as the non-dialog branch: the token
                    // is removed, unwanted strings are replaced and invalid file-name characters
                    // are stripped.
                    browseFile.FileName = fileName.Replace("<@BROWSE@>","").Trim();
                    browseFile.FileName = replaceStrings(browseFile.FileName);

                    //remove invalid chars
                    foreach(char unwantedChar in Options.invalidFileNameChars)
                    {
                        while(browseFile.FileName.IndexOf(unwantedChar) > -1)
                        {
                            browseFile.FileName = browseFile.FileName.Remove(browseFile.FileName.IndexOf(unwantedChar),1);
                        }
                    }

                    browseFile.Filter       = LocalizedValues.FiletypeMSG   + "|*.msg|"
                                            + LocalizedValues.FiletypeTXT   + "|*.txt|"
                                            + LocalizedValues.FiletypeHTML  + "|*.htm|"
                                            + LocalizedValues.FiletypeRTF   + "|*.rtf|"
                                            + LocalizedValues.FiletypeDOC   + "|*.doc|"
                                            + LocalizedValues.FiletypePDF   + "|*.pdf|"
                                            + LocalizedValues.FiletypeXML   + "|*.xml|"
                                            + LocalizedValues.FiletypeAllFiles  + "|*.*";

                    // FilterIndex is one-based, so FileType 0 (MSG) selects the first filter entry
                    // and 6 (XML) the seventh.
                    browseFile.FilterIndex  = archivingTemplate.FileType + 1;
                    if(browseFile.ShowDialog() == DialogResult.OK)		            //If a file was selected: Use this file
                    {
                        // Only the base name is kept, because the save method adds the extension
                        // that matches FileType. The chosen directory replaces ArchivPath and,
                        // through ref, emailPath in Save.
                        fileName            = Path.GetFileNameWithoutExtension(browseFile.FileName);
                        ArchivPath          = Path.GetDirectoryName(browseFile.FileName);
                    }
                    else													//Interrupt saving, if no file was selected
                    {
                        archivingResult     = (int)Archiving.ArchivingStatus.Canceled;
                    }
                    browseFile              = null;
                }
                else //generate valid Filename
                {
                    // Unwanted strings are replaced before invalid characters are removed, so a
                    // replacement that introduces an invalid character is still cleaned.
                    fileName                = replaceStrings(fileName);

                    foreach(char unwantedChar in Options.invalidFileNameChars)
                    {
                        while(fileName.IndexOf(unwantedChar) > -1)
                        {
                            fileName        = fileName.Remove(fileName.IndexOf(unwantedChar),1);
                        }
                    }
                }
            }
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].createFilename",ex);
			}
			return fileName;
		}
		#endregion

		#region Variables Routines
		/// <summary>
		/// Replace variables in Source string.
		/// </summary>
		/// <returns>String with replaced variables</returns>
		private string replaceVariables(string Source, int MaxLength)
		{
			// If an exception stops the expansion partway, the partly replaced string is returned
			// after logging.
			string          resultString        = Source;

            try
			{
				//User defined Variable from command-line
				resultString                                    = replaceVariable("VARIABLE",resultString,archivingTemplate.Variable);

				//Recipient
				resultString                                    = replaceVariable("TO",resultString,details.FirstRecipient.DisplayAddress);
				// TO and TO-EMAIL do not collide, because each pattern needs "@>" or "[" right
				// after the name.
				resultString                                    = replaceVariable("TO-EMAIL",resultString,details.FirstRecipient.Address);
				resultString                                    = replaceVariable("FROM",resultString,details.Sender.DisplayAddress);
				resultString                                    = replaceVariable("FROM-EMAIL",resultString,details.Sender.Address);
				// When the sender's address is found in Options.senderAddresses, the SENDER tokens
				// describe the first recipient under the To caption; otherwise they describe the
				// sender under the From caption.
				if(resultString.IndexOf("<@SENDER") > -1)
				{
					if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						resultString                            = replaceVariable("SENDER",resultString,LocalizedValues.MailTo + " " + details.FirstRecipient.DisplayAddress);
					}
					else
					{
						resultString                            = replaceVariable("SENDER",resultString,LocalizedValues.MailFrom + " " + details.Sender.DisplayAddress);
					}
					if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						resultString                            = replaceVariable("SENDER-EMAIL",resultString,LocalizedValues.MailTo + " " + details.FirstRecipient.Address);
					}
					else
					{
						resultString                            = replaceVariable("SENDER-EMAIL",resultString,LocalizedValues.MailFrom + " " + details.Sender.Address);
					}
					if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						resultString                            = replaceVariable("SENDER-NAME",resultString,LocalizedValues.MailTo + " " + details.FirstRecipient.Name);
					}
					else
					{
						resultString                            = replaceVariable("SENDER-NAME",resultString,LocalizedValues.MailFrom + " " + details.Sender.Name);
					}
				}
				if(resultString.IndexOf("<@DOMAIN") > -1)
				{
					string              domain                  = "";
					
					if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
					{
						domain                          = details.FirstRecipient.Address;
					}
					else
					{
						domain                          = details.Sender.Address;
					}
					if(domain.IndexOf("@") > -1)
					{
						domain                          = domain.Substring(domain.IndexOf("@") + 1);
					}
					else
					{
						domain                          = "";
					}
					resultString                            = replaceVariable("DOMAIN",resultString,domain);
				}

				//Date
				resultString                                    = replaceDate("DATE",resultString,details.Received);
				
				//Outlook folder
				resultString                                    = replaceVariable("FOLDERNAME",resultString,details.FolderName);
				resultString                                    = replaceVariable("FOLDERPATH",resultString,details.FolderPath);
				// SUBFOLDERPATH is FolderPath with the text of Archiving.RootFolderPath removed.
				// The FOLDERPATH replacement above leaves these tokens alone, because its pattern
				// needs "<@" directly before the name.
				if(resultString.IndexOf("SUBFOLDERPATH") > -1)
				{
                    if(Archiving.RootFolderPath != string.Empty)
                    {
                        resultString                            = replaceVariable("SUBFOLDERPATH",resultString,details.FolderPath.Replace(Archiving.RootFolderPath,""));
                    }
                    else
                    {
                        resultString                            = replaceVariable("SUBFOLDERPATH",resultString,details.FolderPath);
                    }
				}

				if(resultString.IndexOf("<@CATEGORIES") > -1)
				{
					// Empty categories fall back first to the template default and then to a
					// dialog.
					if(details.Categories.Trim() == string.Empty)
					{
                        if(archivingTemplate.DefaultCategory != string.Empty)
                        {
                            // Filling details.Categories means repeated calls, such as
                            // createFilename's shortening loop, reuse the value instead of
                            // prompting again.
                            details.Categories  = archivingTemplate.DefaultCategory;
                        }
                        else
                        {
                            frmVariables            frmVariable     = new frmVariables();
                            frmVariable.CreateControl();
                            if(frmVariable.ShowDialog() == DialogResult.OK)						//If a category was entered: Use this category
                            {
                                details.Categories  = frmVariable.Variable;
                                if(frmVariable.UseAsDefault)
                                {
                                    // UseAsDefault stores the entry on the template, so later
                                    // items archived with it skip the dialog.
                                    archivingTemplate.DefaultCategory = frmVariable.Variable;
                                }
                            }
                            else
                            {
                                // A cancel only sets the status; expansion continues with the
                                // empty categories.
                                archivingResult             = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        }
                    }
					resultString                            = replaceVariable("CATEGORIES",resultString,details.Categories);
				}

				//Email-Subject
                resultString                                    = replaceVariable("SUBJECT",resultString,(MaxLength > 0 && MaxLength < details.Subject.Length) ? details.Subject.Substring(0,MaxLength) : details.Subject);

                // Doubled backslashes are collapsed, but a leading network prefix is kept:
                // "\\host\share\\x" becomes "\\host\share\x".
                if(resultString.StartsWith(@"\\"))
                {
                    resultString    = @"\" + resultString.Replace(@"\\",@"\");
                }
                else
                {
                    resultString    = resultString.Replace(@"\\",@"\");
                }
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].replaceVariables",ex);
			}

			return resultString;
		}

		/// <summary>
		/// Replace defined variable in Source string
		/// </summary>
		/// <returns>String with replaced variable</returns>
		private string replaceVariable(string Variable, string Source, string Value)
		{
			string              retString       = Source;

			Regex               varRegEx;
			Match               varMatch;
			MatchCollection     varMatches;

			int                 length          = 0;

			try
			{
				bool                direction       = false;

				// Matches "<@NAME@>" and "<@NAME[n]@>", where n may carry a trailing R or L.
				varRegEx                = new Regex("<@" + Variable + @"(\[\d+(R|L)?\])?@>");
				varMatches              = varRegEx.Matches(retString);
				foreach(Match mMatch in varMatches)
				{
					if(mMatch.Value != string.Empty)
					{
						// Extracts the bracket part, such as "[3R]", from the matched token.
						varRegEx        = new Regex(@"\[?\d+(R|L)?\]");
						varMatch        = varRegEx.Match(mMatch.Value);

						if(varMatch.Value != string.Empty)
						{
							// R takes the last n characters; L or no letter takes the first n.
							if(varMatch.Value.IndexOf("R") > -1)
							{
								direction   = true;
							}

							varRegEx    = new Regex(@"\d+");
							varMatch    = varRegEx.Match(varMatch.Value);
							try
							{
								// Convert.ToInt16 throws for numbers above 32767; that failure is
								// swallowed and length is not updated.
								length  = Convert.ToInt16(varMatch.Value);
							}
							catch
							{
							}
						}
						// An n of 0, or one at least as long as the value, inserts the whole
						// value. For "ABCDEFGHIJ", [3] gives "ABC", [3R] gives "HIJ" and [20] the
						// whole text.
						if(length > 0 && length < Value.Length)
						{
							if(direction)
							{
								// Replace changes every occurrence of this exact token text at
								// once, so identical tokens repeated in the source are all handled
								// in one pass.
								retString   = retString.Replace(mMatch.Value,Value.Substring(Value.Length-length));
							}
							else
							{
								retString   = retString.Replace(mMatch.Value,Value.Substring(0,length));
							}
						}
						else
						{
							retString       = retString.Replace(mMatch.Value,Value);
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].replaceVariable",ex);
			}

			return retString;
		}

		/// <summary>
		/// Replace defined date/time variable in Source string
		/// </summary>
		/// <returns>String with replaced variable</returns>
		string replaceDate(string Variable, string Source, System.DateTime Value)
		{
			string              retString       = Source;

			Regex               dateTimeRegEx;
			Match				dateTimeMatch;
			MatchCollection     dateTimeMatches;
			
			// The resource's short date format is used for a plain "<@DATE@>" without brackets.
			string              strFormat       = Options.resourceManager.GetString("shortDateFormat");

			try
			{
				// The bracket may hold any characters except '@' and '>', which allows free custom
				// date formats.
				dateTimeRegEx                   = new Regex("<@" + Variable + @"(\[[^@>]+\])?@>");
				dateTimeMatches                 = dateTimeRegEx.Matches(retString);
				foreach(Match mMatch in dateTimeMatches)
				{
					if(mMatch.Value != string.Empty)
					{
						dateTimeRegEx           = new Regex("\\[.+\\]");
						dateTimeMatch           = dateTimeRegEx.Match(mMatch.Value);

						if(dateTimeMatch.Value != string.Empty)
						{
							strFormat           = dateTimeMatch.Value;
							strFormat           = strFormat.Replace("[","");
							strFormat           = strFormat.Replace("]","").Trim();

							// '/', '\' and ':' become '_' so the date is usable in paths:
							// "[HH:mm]" turns into the format "HH_mm".
							strFormat           = strFormat.Replace("/","_");
							strFormat           = strFormat.Replace(@"\","_");
							strFormat           = strFormat.Replace(":","_");
						}
						// An invalid format makes ToString throw, which is logged, and the string
						// as replaced so far is returned.
						retString               = retString.Replace(mMatch.Value,Value.ToString(strFormat));
					}
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].replaceDate",ex);
			}

			return retString;
		}

		/// <summary>
		/// Replace defined strings and remove unwanted chars and strings defined in options from given string
		/// </summary>
		/// <returns>String without unwanted chars</returns>
		private string replaceStrings(string Source)
		{
            string          returnString        = Source;

            try
            {
                // Each pair replaces its first element with its second, in list order, so later
                // pairs see the output of earlier ones.
                foreach(string[] aField in Options.unwantedStrings)
                {
                    returnString = returnString.Replace(aField[0], aField[1]);
                }
            
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].replaceStrings",ex);
			}

			return returnString;
		}
		#endregion

		#region Index Routines
		/// <summary>
		/// Write line to Index.txt.
		/// </summary>
		private void writeIndex(System.IO.FileInfo mailFile)
		{
			try
			{
				// The index format comes from Options.indexFileType; a value matching no case
				// writes no index line.
				switch(Options.indexFileType)
				{
					case (int)Index.DocumentType.TXT:		//Text-File
                        Index.WriteLine_TXT(details, archiveAttachments, mailFile);
						break;
					case (int)Index.DocumentType.CSV:		//CSV-File
                        Index.WriteLine_CSV(details, archiveAttachments, mailFile);
                        break;
                    case (int)Index.DocumentType.HTML:		//HTML-File
                        Index.WriteLine_HTML(details, archiveAttachments, mailFile);
                        break;
                    case (int)Index.DocumentType.XML:		//XML-File (Excel)
                        Index.WriteLine_XML(details, archiveAttachments, mailFile);
						break;
				}
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].writeLine",ex);
			}
		}
		#endregion

		#region Misc Routines
		/// <summary>
		/// Set FlagStatus or add foder-name to FlagRequest of Email
		/// </summary>
		private void setFlag()
		{
			try
			{
				string          flagString      = "";
				string          flagRequest     = Options.resourceManager.GetString("flagRequest");

				// An unflagged item is marked complete and gets the localized request text.
				if(oItem.FlagStatus == OlFlagStatus.olNoFlag)
				{
					oItem.FlagStatus        = OlFlagStatus.olFlagComplete;
					oItem.FlagRequest       = flagRequest;
				}
				else
				{
					// A flagged item keeps its request text with the localized text moved to the
					// front exactly once: "Call back" becomes "<text>; Call back", and stray
					// leading or trailing semicolons are trimmed.
					flagString              = oItem.FlagRequest;
					flagString              = flagString.Replace(flagRequest,string.Empty);

					flagString              = flagRequest + "; " + flagString;
					flagString              = flagString.Replace("; ; ","; ");
					while(flagString.StartsWith(";"))
					{
						flagString          = flagString.TrimStart(';').Trim();
					}
					while(flagString.EndsWith(";"))
					{
						flagString          = flagString.TrimEnd(';').Trim();
					}

					// The request is capped at 100 characters and then cut back to the last ';',
					// so no partial entry is left at the end; text without a ';' stays at 100
					// characters.
					if(flagString.Length > 100)
					{
						flagString          = flagString.Substring(0,100);
						if(flagString.IndexOf(";") != -1)
						{
							flagString      = flagString.Substring(0,flagString.LastIndexOf(";"));
						}
					}
					oItem.FlagRequest       = flagString;
				}
				// The item is saved in both cases so the flag change persists.
				oItem.Save();
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].setFlag",ex);
			}
		}

		/// <summary>
		/// Delete email.
		/// </summary>
		private void delete()
		{
			try
			{
				oItem.Delete();
			}
			catch(Exception ex)
			{
				Log.writeError("[ArchiveMeetingItem].delete",ex);
			}
		}
		#endregion

		#region Debug Routines
		/// <summary>
		/// Write mail-details to debug.dbg
		/// </summary>
		public void WriteDebugInfo()
		{
			try
			{
				// Writes the same fields the file-name tokens draw on, which lets a template's
				// output be checked against them.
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
				Log.writeError("[ArchiveMeetingItem].WriteDebugInfo",ex);
			}
		}
		#endregion

        #region Static Routines

        /// <summary>
        /// Static so the constructor can call it while building MessageInfo. FolderPath is read
        /// directly; when that throws, the path is rebuilt by walking up the parent folders.
        /// </summary>
        public static string GetOutlookFolderPath(MeetingItem Item)
        {
            string FolderPath = "";
            try
            {
                FolderPath  = ((Folder)Item.Parent).FolderPath;
            }
            catch
            {
                Folder CFolder = null;
                try
                {
                        CFolder = (Folder)Item.Parent;
                }
                catch
                {
                    CFolder = null;
                }

                // Names are prepended from the item's folder upward, and the walk ends when a
                // parent cannot be cast to Folder.
                while(CFolder != null)
                {
                    FolderPath = ((MAPIFolder)CFolder).Name + @"\" + FolderPath;
                    // Trimming drops the separator left on the first step: "Inbox\" becomes
                    // "Inbox", and the next level gives "Mailbox\Inbox".
                    FolderPath = FolderPath.Trim(@"\".ToCharArray());
                    try
                    {
                            CFolder = (Folder)((MAPIFolder)CFolder).Parent;
                    }
                    catch
                    {
                        CFolder = null;
                    }
                }
                // The "\\" prefix gives the rebuilt path the same leading form as Outlook's own
                // FolderPath, such as "\\Mailbox\Inbox".
                if(FolderPath != string.Empty && !FolderPath.StartsWith(@"\\"))
                {
                    FolderPath  = @"\\" + FolderPath;
                }
            }
            return FolderPath;
        }
        #endregion
    }
}
