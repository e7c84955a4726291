/*
 * Archives one Outlook report item according to an ArchivingTemplate. The constructor collects the
 * message data through a SafeReportItem wrapper. Save then builds the target folder and file name
 * from the template's placeholders, saves the attachments, and writes the message in one of nine
 * formats chosen by FileType. After that it runs the follow-up steps: file date, log, index,
 * program lines, task, journal and deletion. Path and name creation can open dialogs and set
 * archivingResult to Canceled, the writers set it to Error, and Save checks it before later steps.
 * emailPath and emailFileName must be set before the attachment path is built, because that path
 * can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Outlook = Microsoft.Office.Interop.Outlook;
using Extensibility;
using Redemption;
using System.Text.RegularExpressions;

using Siberix.PDF;
using Siberix.PDF.Layout;
using Siberix.PDF.Layout.Text;

namespace talveren
{
    /// <summary>
    /// Beinhaltet die Methoden der ArchiveReportItems
    /// </summary>
    class ArchiveReportItem
    {
        /// <summary>
        /// Property tags used as keys for sItem.Fields. The first is read as a DateTime and becomes
        /// the received time. The second is read as the transport header text, which saveAsMSG
        /// extends with a hash line.
        /// </summary>
        private const int PR_MESSAGE_DELIVERY_TIME = 0x0E060040;
        private const int PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001E;

        /// <summary>
        /// oItem and sItem refer to the same report item. oItem serves Subject, Parent, Body, Save,
        /// Delete and EntryID. sItem serves tagged fields, sender, recipients, bodies, attachments
        /// and SaveAs.
        /// </summary>
        private Outlook.ReportItem oItem = null;
        private SafeReportItem sItem = null;
        /// <summary>
        /// Message data gathered once in the constructor. It feeds the header lines, the
        /// placeholders, the hash, the index and the log.
        /// </summary>
        private MessageInfo details = null;
        /// <summary>
        /// Folder and base file name (without extension) of the archived message. Both are set in
        /// Save by createPath and createFilename, and createAttachmentPath can reuse them.
        /// </summary>
        private String emailPath = "";
        private String emailFileName = "";
        private String attachmentPath = "";
        /// <summary>
        /// Full path of the file the selected writer produced. Save tests it with File.Exists to
        /// decide whether the follow-up steps run, so it stays empty when FileType has none of the
        /// values 0 to 8.
        /// </summary>
        private String archivFileName = "";
        /// <summary>
        /// Wraps the item's attachments. Save points it at the message and attachment folders and
        /// reads its summaries, links and program lines.
        /// </summary>
        private ArchiveAttachments archiveAttachments;
        /// <summary>
        /// Holds an Archiving.ArchivingStatus value as an int and starts at OK.
        /// </summary>
        private Int32 archivingResult = (int)Archiving.ArchivingStatus.OK;
        private String errorMessage = "";
        private ArrayList programParamList = new ArrayList();
        /// <summary>
        /// Shared with the caller and written to here. The browse dialogs, a stored default
        /// category and the ARCHIVEFOLDER replacement all change this template object, so later
        /// items using it see those changes.
        /// </summary>
        private ArchivingTemplate archivingTemplate;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="Item">Outlook-Item</param>
        /// <param name="ArchivingTemplate">Archivierungsvorlage</param>
        public ArchiveReportItem(Object Item, ArchivingTemplate ArchivingTemplate)
        {
            // If any step throws, the error is only logged, and the fields assigned after that
            // step stay null. Later calls then fail inside their own try blocks.
            try
            {
                this.archivingTemplate = ArchivingTemplate;
                this.oItem = (Outlook.ReportItem)Item;
                this.sItem = new SafeReportItem();
                this.sItem.Item = oItem;

                // The delivery time is shifted by the local UTC offset valid at that moment, which
                // turns it into local time. For example, with an offset of +2 hours, 08:00 becomes
                // 10:00.
                DateTime time = (DateTime)this.sItem.Fields[PR_MESSAGE_DELIVERY_TIME];
                time = time.Add(TimeZone.CurrentTimeZone.GetUtcOffset((DateTime)this.sItem.Fields[PR_MESSAGE_DELIVERY_TIME]));

                // The parent is cast to Outlook.Folder for its name. GetOutlookFolderPath supplies
                // the full folder path used by the FOLDERPATH and SUBFOLDERPATH placeholders.
                this.details = new MessageInfo(oItem.Subject,
                                            this.sItem.Sender,
                                            this.sItem.Recipients,
                                            time,
                                            ((Outlook.Folder)oItem.Parent).Name,
                                            GetOutlookFolderPath(oItem));

                // The attachment wrapper receives the same local time value that the message
                // details got.
                this.archiveAttachments = new ArchiveAttachments(this.sItem.Attachments, archivingTemplate, time);
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].ArchiveReportItem", e);
            }
        }

        /// <summary>
        /// Archivierungsresultat
        /// </summary>
        public Int32 ArchivingResult
        {
            get
            {
                return this.archivingResult;
            }
            // A value set here is seen by Save. Any status other than OK skips the cleanup in the
            // path methods. Canceled skips the attachment save and the message writers. Error
            // blocks deleting the mail.
            set
            {
                this.archivingResult = value;
            }
        }

        /// <summary>
        /// Fehlermeldung
        /// </summary>
        public String ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            // The writers set this to ErrUnknown joined with the subject when they fail.
            set
            {
                this.errorMessage = value;
            }
        }

        /// <summary>
        /// Returns the list object itself, not a copy, so callers also see entries that later Save
        /// calls add.
        /// </summary>
        public ArrayList ProgramParamList
        {
            get
            {
                return this.programParamList;
            }
        }

        /// <summary>
        /// Schreibt die Item abhängig vom Zieltyp
        /// </summary>
        public void Save()
        {
            try
            {
                // The message folder and name are built first because createAttachmentPath can
                // take emailPath and emailFileName from them. The attachment wrapper is also told
                // the message folder.
                if (this.archivingTemplate.ArchiveEmail)
                {
                    // createFilename can replace emailPath through its ref parameter when the user
                    // picks a file in its save dialog.
                    emailPath = createPath(this.archivingTemplate);
                    emailFileName = createFilename(this.archivingTemplate.EmailFileName, ref this.emailPath);
                    this.archiveAttachments.EmailPath = emailPath;
                }

                // Attachments are handled only when the template asks for them and at least one
                // exists. The path is still built after an earlier cancel, but the files are saved
                // only while the status is not Canceled.
                if (this.archivingTemplate.ArchiveAttachment && this.archiveAttachments.Items.Count > 0)
                {
                    attachmentPath = createAttachmentPath(this.archivingTemplate);
                    this.archiveAttachments.ChangeArchivePath(attachmentPath);
                    if (this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                    {
                        this.archiveAttachments.Save();
                    }

                    //Programm starten (alle Attachments einzeln)
                    if (this.archivingTemplate.StartProgram && this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                    {
                        // ProgramStartType 2 or 3 adds one command line per attachment, taken from
                        // the wrapper. Type 1 or 3 adds one line for the message file further
                        // below, so type 3 yields both.
                        if (this.archivingTemplate.ProgramStartType == 2 || this.archivingTemplate.ProgramStartType == 3)
                        {
                            this.programParamList.AddRange(this.archiveAttachments.ProgramParamList);
                        }
                    }

                    if (this.archivingTemplate.ArchiveAttachment && this.archivingTemplate.CreateAttachmentLink && this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                    {
                        // The attachments are removed from the item. The localized caption, two
                        // line breaks, the link list and two more line breaks are then put in
                        // front of the body. The item is saved only when the wrapper reports a
                        // change.
                        this.archiveAttachments.RemoveAll();
                        oItem.Body = Options.resourceManager.GetString("archivedAttachments") + "\r\n\r\n" + this.archiveAttachments.AttachmentLinks + "\r\n\r\n" + this.oItem.Body;
                        if (this.archiveAttachments.Changed)
                        {
                            oItem.Save();
                        }
                    }
                }
                if (this.archivingTemplate.ArchiveEmail && this.archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                {
                    // The hash stays empty unless Options.checkIdentity is set. It is built from
                    // the received time, sender address, subject, body and attachment summary, and
                    // is passed to every writer except saveAsABOX.
                    String hashCode = "";

                    if (Options.checkIdentity)
                    {
                        hashCode = VersionCheck.getHash(details.Received.ToString(), details.Sender.Address, details.Subject, this.sItem.Body, archiveAttachments.InfoTXT);
                    }

                    // FileType selects the writer. 0 is MSG and 1 is text. 2 is HTML. 3 and 4 are
                    // the same RTF content with .rtf or .doc. 5 is PDF. 6 is XML without and 7 XML
                    // with embedded attachments. 8 is saveAsABOX. Any other value writes nothing.
                    switch (this.archivingTemplate.FileType)
                    {
                        case 0:
                            saveAsMSG(hashCode);
                            break;
                        case 1:
                            saveAsTXT(hashCode);
                            break;
                        case 2:
                            saveAsHTML(hashCode);
                            break;
                        case 3:
                            saveAsRTF(hashCode, ".rtf");
                            break;
                        case 4:
                            saveAsRTF(hashCode, ".doc");
                            break;
                        case 5:
                            saveAsPDF(hashCode);
                            break;
                        case 6:
                            saveAsXML(hashCode, false);
                            break;
                        case 7:
                            saveAsXML(hashCode, true);
                            break;
                        case 8:
                            saveAsABOX();
                            break;
                    }

                    // Every follow-up step below needs a file at archivFileName. A writer that
                    // failed before creating the file, or no writer at all, skips them all.
                    if (File.Exists(archivFileName))
                    {
                        FileInfo fileInfo = new FileInfo(archivFileName);

                        // With Options.setEmailDate, the file's last-write time becomes the
                        // received time. It is set one hour earlier when the current moment is in
                        // daylight saving time. Failures in setting it are ignored.
                        if (Options.setEmailDate)
                        {
                            if (DateTime.Now.IsDaylightSavingTime())
                            {
                                try
                                {
                                    File.SetLastWriteTime(archivFileName, details.Received.AddHours(-1));
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    File.SetLastWriteTime(archivFileName, details.Received);
                                }
                                catch { }
                            }
                        }

                        // Options.logBody selects the log variant that also records the item body.
                        if (Options.log)
                        {
                            if (Options.logBody)
                                Log.writeMessageInfo2(fileInfo, details, this.oItem.Body, this.archiveAttachments, this.archivingTemplate.Name, this.archivingTemplate.VariableCaption, this.archivingTemplate.Variable, this.oItem.EntryID);
                            else
                                Log.writeMessageInfo(fileInfo, details, this.archiveAttachments, this.archivingTemplate.Name, this.archivingTemplate.VariableCaption, this.archivingTemplate.Variable, this.oItem.EntryID);
                        }

                        if (this.archivingTemplate.CreateIndex)
                        {
                            this.writeIndex(fileInfo);
                        }

                        //Programm starten
                        if (this.archivingTemplate.StartProgram && this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                        {
                            // For types 1 or 3 the message file is added in quotes. For example, a
                            // ProgramParams of /p <@FILENAME@> becomes /p followed by the quoted
                            // archive path.
                            if (this.archivingTemplate.ProgramStartType == 1 || this.archivingTemplate.ProgramStartType == 3)
                            {
                                programParamList.Add(this.archivingTemplate.ProgramParams.Replace("<@FILENAME@>", '"' + this.archivFileName + '"'));
                            }
                        }

                        // With start type 0, <@ARCHIVEFOLDER@> is replaced in the template itself.
                        // The quoted folder then stays in ProgramParams for every later use of
                        // that template object.
                        if (this.archivingTemplate.StartProgram && this.archivingTemplate.ProgramParams.IndexOf("<@ARCHIVEFOLDER@>") > -1 && this.archivingTemplate.ProgramStartType == 0)
                        {
                            this.archivingTemplate.ProgramParams = this.archivingTemplate.ProgramParams.Replace("<@ARCHIVEFOLDER@>", '"' + this.emailPath + '"');
                        }

                        // The task and journal helpers receive the Outlook item together with the
                        // archive file path.
                        if (this.archivingTemplate.CreateTask)
                        {
                            Options.taskCreation.createTask(this.oItem, this.archivFileName);
                        }

                        if (this.archivingTemplate.CreateJournal)
                        {
                            Options.taskCreation.createJournal(this.oItem, this.archivFileName);
                        }

                        // The mail is deleted only when no writer reported Error. Because this
                        // check sits inside the File.Exists block, the archive file must also
                        // exist.
                        if (this.archivingTemplate.DeleteMail && this.archivingResult != (int)Archiving.ArchivingStatus.Error)
                        {
                            this.delete();
                        }

                        fileInfo = null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].Save", e);
            }
        }

        /// <summary>
        /// Löscht unnötige Referenzen
        /// </summary>
        public void Clear()
        {
            // Clears the details and the attachment wrapper, then drops every reference.
            // Afterwards, calls that read details or the items throw inside their try blocks and
            // are logged, and ToString returns an empty string.
            try
            {
                archiveAttachments.Clear();
                details.Clear();

                this.archiveAttachments = null;
                this.details = null;

                this.sItem = null;
                this.oItem = null;
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].Clear", e);
            }
        }

        /// <summary>
        /// gibt einen Text für die DropDown-Liste im Archivassistenten zurück
        /// </summary>
        /// <returns>Anzeigetext für die DropDown-Liste im Archivassistenten</returns>
        public override string ToString()
        {
            // Shows the subject, or the localized noSubject text when the subject is empty. A
            // missing details object leaves the empty string, because the exception is swallowed.
            string toString = "";
            try
            {
                if (this.details.Subject != string.Empty)
                {
                    toString = this.details.Subject;
                }
                else
                {
                    toString = Options.resourceManager.GetString("noSubject");
                }
            }
            catch { }

            return toString;
        }

        /// <summary>
        /// Speichert die Mail im .MSG-Format
        /// </summary>
        private void saveAsMSG(String hashCode)
        {
            try
            {
                Boolean alreadyArchived = false;

                // If a file with the same hash already exists, alreadyArchived comes back true and
                // nothing is written. The same rule applies in every saveAs method.
                Archiving.CreateUniqueArchiveFileName(this.emailPath + "\\" + this.emailFileName + ".msg", out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    // The header text is read in its own try block. A failing read keeps the empty
                    // default, and the hash line then becomes the whole header text.
                    int prSourceProperty = PR_TRANSPORT_MESSAGE_HEADERS;
                    Object prSourceValue = "";

                    try
                    {
                        prSourceValue = this.sItem.Fields[prSourceProperty];
                    }
                    catch { }

                    // Non-empty header text has trailing white space trimmed and one
                    // X-NAS-HashCode line appended, followed by a blank line. The Outlook item is
                    // saved so the changed header is also stored in the mailbox item before the
                    // MSG copy is written. A null or empty header is replaced by the hash line
                    // alone.
                    if (prSourceValue != null && ((String)prSourceValue) != string.Empty)
                    {
                        this.sItem.Fields[prSourceProperty] = ((String)prSourceValue).TrimEnd(new Char[] { }) + "\r\n" +
                                                              "X-NAS-HashCode: {" + hashCode + "}" + "\r\n\r\n"; ;
                        oItem.Save();
                    }
                    else
                    {
                        this.sItem.Fields[prSourceProperty] = "X-NAS-HashCode: {" + hashCode + "}" + "\r\n\r\n";
                        oItem.Save();
                    }

                    this.sItem.SaveAs(archivFileName, Outlook.OlSaveAsType.olMSG);
                }
            }
            catch (Exception e)
            {
                // Any failure in a writer sets Error, stores a message with the subject and logs
                // silently. Save then skips deleting the mail.
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsMSG", e);
            }
        }

        /// <summary>
        /// Speichert die Mail im TXT-Format
        /// </summary>
        private void saveAsTXT(String hashCode)
        {
            try
            {
                Boolean alreadyArchived = false;

                // Here the hash only feeds the name check; the text file itself holds no copy of
                // it.
                Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".txt", out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    string body = "";
                    string header = "";

                    body = this.sItem.Body;

                    // Header lines follow a fixed order: from, sent, to, then cc and bcc only when
                    // not empty, then subject. The attachments line appears only when a summary
                    // exists. A blank line separates the header from the body.
                    header = header + LocalizedValues.MailFrom + ": " + details.Sender.DisplayAddress + "\r\n";
                    header = header + LocalizedValues.MailSent + ": " + details.Received.ToString() + "\r\n";
                    header = header + LocalizedValues.MailTo + ": " + details.ToRecipientsTXT + "\r\n";
                    if (details.CcRecipientsTXT != String.Empty)
                    {
                        header = header + LocalizedValues.MailCc + ": " + details.CcRecipientsTXT + "\r\n";
                    }
                    if (details.BccRecipientsTXT != String.Empty)
                    {
                        header = header + LocalizedValues.MailBcc + ": " + details.BccRecipientsTXT + "\r\n";
                    }
                    header = header + LocalizedValues.MailSubject + ": " + details.Subject + "\r\n";

                    if (this.archiveAttachments.InfoTXT != String.Empty)
                    {
                        header = header + LocalizedValues.MailAttachments + ": " + this.archiveAttachments.InfoTXT + "\r\n";
                    }

                    body = header + "\r\n" + body;

                    // Encoding.Default writes with the system's ANSI code page, unlike the UTF-16
                    // output of the HTML writer.
                    StreamWriter sw = new StreamWriter(archivFileName, false, Encoding.Default);
                    sw.Write(body);
                    sw.Close();
                    sw = null;
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsTXT", e);
            }
        }

        /// <summary>
        /// Speichert die Mail als HTML
        /// </summary>
        private void saveAsHTML(String hashCode)
        {
            try
            {
                Boolean alreadyArchived = false;

                Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".htm", out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    string body = "";
                    string header = "";

                    int pos = 0;

                    // The visible header is a paragraph of class mailheader. Sender and subject
                    // are HTML-encoded here. The recipient and attachment strings are inserted
                    // exactly as MessageInfo and the wrapper supply them.
                    header = header + "\r\n<P CLASS=" + '"' + "mailheader" + '"' + ">";
                    header = header + "\r\n" + "\t<B>" + LocalizedValues.MailFrom + ": " + "</B> " + System.Net.WebUtility.HtmlEncode(details.Sender.DisplayAddress) + "<BR>";
                    header = header + "\r\n" + "\t<B>" + LocalizedValues.MailSent + ": " + "</B> " + details.Received.ToString() + "<BR>";
                    header = header + "\r\n" + "\t<B>" + LocalizedValues.MailTo + ": " + "</B> " + details.ToRecipientsHTML + "<BR>";
                    if (details.CcRecipientsHTML != String.Empty)
                    {
                        header = header + "\r\n" + "\t<B>" + LocalizedValues.MailCc + ": " + "</B> " + details.CcRecipientsHTML + "<BR>";
                    }
                    if (details.BccRecipientsHTML != String.Empty)
                    {
                        header = header + "\r\n" + "\t<B>" + LocalizedValues.MailBcc + ": " + "</B> " + details.BccRecipientsHTML + "<BR>";
                    }
                    header = header + "\r\n" + "\t<B>" + LocalizedValues.MailSubject + ": " + "</B> " + System.Net.WebUtility.HtmlEncode(details.Subject) + "<BR>";

                    if (this.archiveAttachments.InfoHTML != String.Empty)
                    {
                        header = header + "\r\n" + "\t<B>" + LocalizedValues.MailAttachments + ": " + "</B> " + this.archiveAttachments.InfoHTML + "<BR>";
                    }

                    header = header + "\r\n</P>";

                    body = this.sItem.Body;
                    // The plain-text body is HTML-encoded, and each line break gets a <BR>.
                    // Encoding turns every < into an entity, so the body holds no tags, and the
                    // three checks below always add the BODY, HEAD and HTML wrappers.
                    body = System.Net.WebUtility.HtmlEncode(this.sItem.Body).Replace("\r\n", "<BR>\r\n");

                    if (body.ToLower().IndexOf("<body") == -1)
                    {
                        body = "<BODY>\r\n" + body + "</BODY>\r\n";
                    }

                    if (body.ToLower().IndexOf("<head") == -1)
                    {
                        // The generated HEAD holds a Content-Type meta entry, a Generator entry
                        // with the product version, and the encoded subject as title.
                        body = "<HEAD>\r\n" +
                               "<META HTTP-EQUIV=" + '"' + "Content-Type" + '"' + " CONTENT=" + '"' + "text/html; charset=iso-8859-1" + '"' + ">\r\n" +
                               "<META NAME=" + '"' + "Generator" + '"' + " CONTENT=" + '"' + "talveren version " + Options.productVersion.ToString() + '"' + ">\r\n" +
                               "<TITLE>" + System.Net.WebUtility.HtmlEncode(this.details.Subject) + "</TITLE>\r\n" +
                               "</HEAD>\r\n" +
                                body;
                    }

                    if (body.ToLower().IndexOf("<html") == -1)
                    {
                        body = "<HTML>" + body + "</HTML>";
                    }

                    // The HashCode meta tag goes directly after the opening HEAD tag. The search
                    // always finds that tag, because it was added above and the encoded body
                    // contains no <.
                    pos = body.ToLower().IndexOf("<head");
                    if (pos > -1)
                        pos = body.IndexOf(">", pos) + 1;
                    body = (body.Substring(0, pos) + "\r\n" + "<META HashCode=" + '"' + hashCode + '"' + ">" + body.Substring(pos));

                    // The style rule for the mailheader class is inserted just in front of
                    // </HEAD>.
                    pos = body.ToLower().IndexOf("</head");
                    if (pos > -1)
                    {
                        body = body.Substring(0, pos) + "\r\n" +
                               "<STYLE TYPE=" + '"' + "text/css" + '"' + ">\r\n" +
                               ".mailheader\r\n" +
                               "{\r\n" +
                               "\tcolor: #00008B;" + "\tfont-family: Arial, Verdana, Geneva, Helvetica, sans-serif;\r\n" +
                               "\tfont-size: 10pt;\r\n" +
                               "\tline-height: 12pt;\r\n" +
                               "}\r\n" +
                               "</STYLE>\r\n" +
                               body.Substring(pos);
                    }

                    // The header paragraph is inserted right after the opening BODY tag, ahead of
                    // the encoded text.
                    pos = body.ToLower().IndexOf("<body");
                    if (pos > -1)
                        pos = body.IndexOf(">", pos) + 1;
                    body = body.Substring(0, pos) + header + body.Substring(pos);

                    // Written as UTF-16 through Encoding.Unicode.
                    StreamWriter sw = new StreamWriter(archivFileName, false, Encoding.Unicode);
                    sw.Write(body);
                    sw.Close();
                    sw = null;
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsHTML", e);
            }
        }

        /// <summary>
        /// Speichert die Mail als RTF
        /// </summary>
        private void saveAsRTF(String hashCode, String fileExtension)
        {
            try
            {
                Boolean alreadyArchived = false;

                Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + fileExtension, out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    // A RichTextBox converts the body to RTF and takes the header lines. The RTF
                    // body is loaded when the wrapper has one, otherwise the plain body in Arial
                    // 10. With neither, the box stays empty.
                    System.Windows.Forms.RichTextBox rtfTextBox = new System.Windows.Forms.RichTextBox();
                    System.Drawing.Font standardFont = new System.Drawing.Font("Arial", 10);
                    string body = "";
                    int pos = 0;


                    if (this.sItem.RTFBody != null)
                        rtfTextBox.Rtf = this.sItem.RTFBody;
                    else if (this.sItem.Body != null)
                    {
                        rtfTextBox.Font = standardFont;
                        rtfTextBox.Text = this.sItem.Body;
                    }

                    // The caret is set at position 0 with nothing selected, so each SelectedText
                    // assignment inserts at the start. A line break goes in first to separate the
                    // header from the body.
                    rtfTextBox.SelectionStart = 0;
                    rtfTextBox.SelectionLength = 0;

                    rtfTextBox.SelectedText = "\r\n";
                    // The header helper is called from the last line (attachments, only when
                    // present) to the first (sender). This is the reverse of the order the other
                    // writers use. Cc and bcc are added only when not empty.
                    if (this.archiveAttachments.InfoTXT != String.Empty)
                        Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailAttachments, this.archiveAttachments.InfoTXT);

                    Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailSubject, details.Subject);

                    if (details.BccRecipientsTXT != String.Empty)
                    {
                        Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailBcc, details.BccRecipientsTXT);
                    }
                    if (details.CcRecipientsTXT != String.Empty)
                    {
                        Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailCc, details.CcRecipientsTXT);
                    }

                    Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailTo, details.ToRecipientsTXT);
                    Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailSent, details.Received.ToString());
                    Archiving.addRTFMailHeader(rtfTextBox, LocalizedValues.MailFrom, details.Sender.DisplayAddress);

                    body = rtfTextBox.Rtf;
                    rtfTextBox = null;


                    if (body.ToLower().IndexOf("\\viewkind") > -1)
                    {
                        pos = body.ToLower().IndexOf("\\viewkind");
                    }
                    else
                    {
                        pos = body.ToLower().IndexOf("\\uc") > -1 ? body.ToLower().IndexOf("\\uc") : body.ToLower().IndexOf("\\pard");
                    }

                    if (pos > 0)
                    {
                        body = body.Substring(0, pos) + "{\\info{\\*\\HashCode " + hashCode + "}}" + body.Substring(pos);
                    }

                    // Both the .rtf and the .doc variant receive the same RTF text, in the ANSI
                    // code page.
                    StreamWriter sw = new StreamWriter(archivFileName, false, System.Text.Encoding.Default);
                    sw.Write(body);
                    sw.Close();
                    sw = null;
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsRTF", e);
            }
        }

        /// <summary>
        /// Speichert die Mail als PDF
        /// </summary>
        private void saveAsPDF(String hashCode)
        {
            try
            {
                Boolean alreadyArchived = false;

                Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".pdf", out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    // The PDF uses the plain-text body. The document info gets the subject as
                    // title and subject, the sender as author, the template variable as keywords,
                    // and the hash as a custom HashCode property.
                    String body = this.sItem.Body;

                    Document doc = new Document();

                    doc.Options |= DocumentOption.Cropbar;
                    doc.Options |= DocumentOption.Width64k;
                    doc.Info.Title = this.details.Subject;
                    doc.Info.Subject = this.details.Subject;
                    doc.Info.Author = this.details.Sender.DisplayAddress;
                    doc.Info.Keywords = this.archivingTemplate.Variable;
                    doc.Info.Creator = "talveren Version " + Options.productVersion.ToString();
                    doc.Info.AddProperty("HashCode", hashCode);

                    // Only the first page gets an explicit size of 595 by 842. Later pages come
                    // from AddPage without arguments.
                    Page page = doc.Pages.AddPage(595.0F, 842.0F);

                    Siberix.PDF.Layout.Style styleHeader = new Siberix.PDF.Layout.Style();
                    styleHeader.Font = new System.Drawing.Font("Verdana", 12);
                    styleHeader.Brush = new System.Drawing.SolidBrush(Color.Navy);

                    Siberix.PDF.Layout.Style styleHeaderBold = new Siberix.PDF.Layout.Style();
                    styleHeaderBold.Font = new System.Drawing.Font("Verdana", 12, System.Drawing.FontStyle.Bold);
                    styleHeaderBold.Brush = new System.Drawing.SolidBrush(Color.Navy);

                    Siberix.PDF.Layout.Style styleBody = new Siberix.PDF.Layout.Style();
                    styleBody.Font = new System.Drawing.Font("Verdana", 12);
                    styleBody.Brush = new System.Drawing.SolidBrush(Color.Black);

                    Siberix.PDF.Layout.Style styleHyperlink = new Siberix.PDF.Layout.Style();
                    styleHyperlink.Font = new System.Drawing.Font("Verdana", 12, System.Drawing.FontStyle.Underline);
                    styleHyperlink.Brush = new System.Drawing.SolidBrush(Color.Blue);

                    // A single text flow carries everything. The header is built as bold labels
                    // followed by values in the header style. Style and Alignment are then
                    // switched to the body style and justified before the body is added.
                    Siberix.PDF.Layout.Text.Flow flowHeader = new Siberix.PDF.Layout.Text.Flow();
                    flowHeader.Style = styleHeader;
                    flowHeader.Alignment = TextAlignment.Left;

                    flowHeader.AddContent(LocalizedValues.MailFrom + ": ", styleHeaderBold);
                    flowHeader.AddContent(details.Sender.DisplayAddress + "\n");

                    flowHeader.AddContent(LocalizedValues.MailSent + ": ", styleHeaderBold);
                    flowHeader.AddContent(details.Received.ToString() + "\n");

                    flowHeader.AddContent(LocalizedValues.MailTo + ": ", styleHeaderBold);
                    flowHeader.AddContent(details.ToRecipientsTXT + "\n");

                    if (details.CcRecipientsTXT != String.Empty)
                    {
                        flowHeader.AddContent(LocalizedValues.MailCc + ": ", styleHeaderBold);
                        flowHeader.AddContent(details.CcRecipientsTXT + "\n");
                    }
                    if (details.BccRecipientsTXT != String.Empty)
                    {
                        flowHeader.AddContent(LocalizedValues.MailBcc + ": ", styleHeaderBold);
                        flowHeader.AddContent(details.BccRecipientsTXT + "\n");
                    }

                    flowHeader.AddContent(LocalizedValues.MailSubject + ": ", styleHeaderBold);
                    flowHeader.AddContent(details.Subject + "\n");

                    if (this.archiveAttachments.InfoTXT != String.Empty)
                    {
                        flowHeader.AddContent(LocalizedValues.MailAttachments + ": ", styleHeaderBold);

                        foreach (ArchiveAttachmentItem item in this.archiveAttachments.Items)
                        {
                            Hyperlink link = new Hyperlink("file://" + item.ArchivFileName.Replace("\\", "/"));
                            flowHeader.AddContent(item.FileName + "\n", styleHyperlink, link);
                        }
                    }

                    flowHeader.AddContent("\n");

                    flowHeader.Style = styleBody;
                    flowHeader.Alignment = TextAlignment.Justify;

                    flowHeader.AddContent(body);

                    int pageCounter = 1;
                    Boolean flowIncomplete = true;

                    // Each pass lays the rest of the flow into a fixed area. Left 43 plus width
                    // 510 ends at 553, and top 43 plus height 757 ends at 800. This leaves a band
                    // below for the page number, which is drawn at page height minus 25. Measure
                    // returns false while text remains, which adds a page and repeats the loop.
                    while (flowIncomplete)
                    {
                        Siberix.PDF.Layout.Text.Area area = new Siberix.PDF.Layout.Text.Area();

                        area.Top = 43f;
                        area.Left = 43;
                        area.Width = 510f;
                        area.Height = 757f;

                        flowIncomplete = !flowHeader.Measure(area, page.Graphics);
                        area.Draw(page.Graphics);


                        page.Graphics.Font = new System.Drawing.Font("Verdana", 10);
                        page.Graphics.Brush = new System.Drawing.SolidBrush(Color.Black);
                        // The page number is centred: x is half of the page width minus the text
                        // width. On page 3 the drawn text is -3-.
                        page.Graphics.DrawSolidString((page.Width - page.Graphics.StringWidth("-" + pageCounter.ToString() + "-")) / 2, page.Height - 25f,
                                                      "-" + pageCounter.ToString() + "-");

                        pageCounter++;

                        page.Graphics.Flush();

                        if (flowIncomplete)
                        {
                            page = doc.Pages.AddPage();
                        }
                    }

                    // FileMode.Create replaces any existing file of that name.
                    FileStream stream = new FileStream(archivFileName, FileMode.Create, FileAccess.Write);
                    doc.Generate(stream);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsPDF", e);
            }
        }
                
        /// <summary>
        /// Speichert die Mail als XML
        /// </summary>
        private void saveAsXML(String hashCode, Boolean includeAttachments)
        {
            try
            {
                Boolean alreadyArchived = false;

                Archiving.CreateUniqueArchiveFileName(emailPath + "\\" + emailFileName + ".xml", out archivFileName, hashCode, out alreadyArchived);

                if (!alreadyArchived)
                {
                    // The resulting layout is Message with Info (creator, date, hash), Header
                    // (from, sent, to, optional cc and bcc, subject), and Body/TextBody. For
                    // FileType 7 an Attachments element is added when attachments exist.
                    XmlTextWriter textWriter = new XmlTextWriter(archivFileName, System.Text.Encoding.UTF8);

                    textWriter.Formatting = Formatting.Indented;

                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement("Message");

                    //Info
                    textWriter.WriteStartElement("Info", null);
                    textWriter.WriteElementString("Creator", "talveren " + Options.productVersion.ToString());
                    textWriter.WriteElementString("Date", DateTime.Now.ToString());
                    textWriter.WriteElementString("HashCode", hashCode);
                    textWriter.WriteEndElement();

                    //Header
                    textWriter.WriteStartElement("Header", null);
                    textWriter.WriteElementString("From", details.Sender.DisplayAddress);
                    textWriter.WriteElementString("Sent", details.Received.ToString());
                    textWriter.WriteElementString("To", details.ToRecipientsTXT);
                    if (details.CcRecipientsTXT != String.Empty)
                    {
                        textWriter.WriteElementString("Cc", details.CcRecipientsTXT);
                    }
                    if (details.BccRecipientsTXT != String.Empty)
                    {
                        textWriter.WriteElementString("Bcc", details.BccRecipientsTXT);
                    }
                    textWriter.WriteElementString("Subject", details.Subject);
                    textWriter.WriteEndElement();

                    //Body
                    textWriter.WriteStartElement("Body", null);
                    textWriter.WriteElementString("TextBody", this.sItem.Body);
                    textWriter.WriteEndElement();

                    // Each attachment becomes an element named Attachment-1, Attachment-2 and so
                    // on. It holds the file name, the size (for example 2048 Bytes) and, when Data
                    // is not null, the raw bytes in Base64.
                    if (includeAttachments && this.archiveAttachments.Items.Count > 0)
                    {
                        int attNr = 0;

                        textWriter.WriteStartElement("Attachments", null);

                        foreach (ArchiveAttachmentItem item in archiveAttachments.Items)
                        {
                            attNr++;
                            textWriter.WriteStartElement("Attachment-" + attNr.ToString(), null);
                            textWriter.WriteElementString("FileName", item.FileName);
                            textWriter.WriteElementString("Size", item.FileSize.ToString() + " Bytes");

                            if (item.Data != null)
                            {
                                textWriter.WriteStartElement("Data");
                                textWriter.WriteBase64(item.Data, 0, item.Data.Length);
                                textWriter.WriteEndElement();
                            }

                            textWriter.WriteEndElement();
                        }


                        textWriter.WriteEndElement();
                    }

                    //EOF
                    textWriter.WriteEndElement();

                    textWriter.Flush();
                    textWriter.Close();
                    textWriter = null;
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsXML", e);
            }
        }

        /// <summary>
        /// Speichert die Mail im .MSG-Format
        /// </summary>
        private void saveAsABOX()
        {
            try
            {
                // This writer receives no hash and skips CreateUniqueArchiveFileName, so archiving
                // the same mail twice yields two file pairs.
                Boolean nameTaken = true;
                String archivXMLFilename = "";

                // Options.aboxID is a shared counter, seeded once from the current ticks while it
                // is negative. Each attempt increments it before use, so ids keep growing across
                // items and calls.
                if (Options.aboxID < 0)
                {
                    Options.aboxID = DateTime.Now.Ticks;
                }

                // Ids are tried until neither m<id>.msg nor m<id>.xml exists in emailPath. The
                // loop ends only with nameTaken false, so the block below always runs.
                while (nameTaken)
                {
                    Options.aboxID++;
                    archivFileName = this.emailPath + "\\m" + Options.aboxID.ToString() + ".msg";
                    archivXMLFilename = this.emailPath + "\\m" + Options.aboxID.ToString() + ".xml";
                    if (!File.Exists(archivFileName) && !File.Exists(archivXMLFilename))
                    {
                        nameTaken = false;
                    }
                }

                if (!nameTaken)
                {
                    this.sItem.SaveAs(archivFileName, Outlook.OlSaveAsType.olMSG);

                    //XML erstellen
                    XmlTextWriter xml = new XmlTextWriter(archivXMLFilename, System.Text.Encoding.UTF8);
                    xml.Formatting = Formatting.Indented;
                    xml.WriteStartDocument();

                    // The sidecar XML root carries a url attribute naming the .msg file relative
                    // to its folder, plus action import. Fixed and empty elements follow, with the
                    // body as fulltext, and then From, To, Cc and Bcc meta elements that are
                    // written even when empty.
                    xml.WriteStartElement("aboxXdoc");
                    xml.WriteAttributeString("url", "m" + Options.aboxID.ToString() + ".msg");
                    xml.WriteAttributeString("action", "import");

                    xml.WriteElementString("creator", "talveren " + Options.productVersion.ToString());
                    xml.WriteElementString("title", details.Subject);
                    xml.WriteElementString("subject", details.Subject);
                    xml.WriteElementString("comment", "");
                    xml.WriteElementString("description", "");
                    xml.WriteElementString("archiveid", "m" + Options.aboxID.ToString());
                    xml.WriteElementString("archivedate", DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));
                    xml.WriteElementString("expirationdate", "9999-99-99T24:60:60Z");
                    xml.WriteElementString("access", "");
                    xml.WriteElementString("origurl", "");
                    xml.WriteElementString("category", "");
                    xml.WriteElementString("filetype", "email");
                    xml.WriteElementString("crawldoc", "");
                    xml.WriteElementString("author", "");
                    xml.WriteElementString("version", "0");
                    xml.WriteElementString("fulltext", this.sItem.Body);
                    xml.WriteElementString("inbound", "");
                    xml.WriteElementString("creationdate", DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));

                    //Meta-Angaben
                    xml.WriteStartElement("meta");
                    xml.WriteAttributeString("name", "From");
                    xml.WriteAttributeString("content", details.Sender.DisplayAddress);
                    xml.WriteEndElement();

                    xml.WriteStartElement("meta");
                    xml.WriteAttributeString("name", "To");
                    xml.WriteAttributeString("content", details.ToRecipientsTXT);
                    xml.WriteEndElement();

                    xml.WriteStartElement("meta");
                    xml.WriteAttributeString("name", "Cc");
                    xml.WriteAttributeString("content", details.CcRecipientsTXT);
                    xml.WriteEndElement();

                    xml.WriteStartElement("meta");
                    xml.WriteAttributeString("name", "Bcc");
                    xml.WriteAttributeString("content", details.BccRecipientsTXT);
                    xml.WriteEndElement();

                    xml.WriteEndElement();

                    //xml speichern
                    xml.Flush();
                    xml.Close();
                    xml = null;
                }
            }
            catch (Exception e)
            {
                this.archivingResult = (int)Archiving.ArchivingStatus.Error;
                this.errorMessage = LocalizedValues.ErrUnknown + " - " + this.details.Subject;
                Log.writeSilentError("[ArchiveReportItem].saveAsABOX", e);
            }
        }

        /// <summary>
        /// Erzeugt auf Basis eines Archivierungstemplate das Archiv-Verzeichnis
        /// </summary>
        /// <param name="Template">Ausgewähltes Archivierungstemplate</param>
        /// <returns>Pfad zum Archivverzeichnis</returns>
        private string createPath(ArchivingTemplate Template)
        {
            string archivPath = "";

            try
            {
                // Placeholders are replaced with MaxLength 0, which leaves the subject uncut.
                archivPath = replaceVariables(Template.EmailPath, 0);

                // A folder dialog opens when the path contains <@BROWSE@> or the raw template path
                // is blank. It starts at the text before the marker, or at the Desktop root when
                // that text is empty.
                if (archivPath.IndexOf("<@BROWSE@>") > -1 || Template.EmailPath.Trim() == string.Empty)
                {
                    FolderBrowserDialog folderDialog = new FolderBrowserDialog();

                    int browsePos = archivPath.IndexOf("<@BROWSE@>");
                    folderDialog.SelectedPath = browsePos > -1 ? archivPath.Substring(0, browsePos).Trim() : archivPath.Trim();
                    if (folderDialog.SelectedPath == String.Empty)
                    {
                        folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
                    }
                    folderDialog.ShowNewFolderButton = true;
                    folderDialog.Description = LocalizedValues.selectFolderEmailDescription;

                    if (folderDialog.ShowDialog() == DialogResult.OK)
                    {
                        // On OK, the chosen folder replaces everything up to the end of the
                        // 10-character marker, in both the template and the result. For example,
                        // X<@BROWSE@>\Sub with D:\Mail chosen gives D:\Mail\Sub. Later items using
                        // this template object therefore see no dialog.
                        if (archivPath.IndexOf("<@BROWSE@>") > -1)
                        {
                            Template.EmailPath = folderDialog.SelectedPath + Template.EmailPath.Substring(Template.EmailPath.IndexOf("<@BROWSE@>") + 10).Trim();

                            archivPath = folderDialog.SelectedPath + archivPath.Substring(archivPath.IndexOf("<@BROWSE@>") + 10).Trim();
                        }
                        else
                        {
                            Template.EmailPath = folderDialog.SelectedPath;

                            archivPath = folderDialog.SelectedPath;
                        }
                    }
                    else
                    {
                        // Cancelling sets Canceled. That skips the cleanup and folder check below
                        // and, in Save, the message writers.
                        this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                    }
                    folderDialog = null;
                }

                // Every character in Options.invalidPathChars is removed before the path goes to
                // Archiving.RemoveColons.
                if (this.archivingResult == (int)Archiving.ArchivingStatus.OK)
                {
                    foreach (char invalidChar in Options.invalidPathChars)
                    {
                        while (archivPath.IndexOf(invalidChar) > -1)
                        {
                            archivPath = archivPath.Remove(archivPath.IndexOf(invalidChar), 1);
                        }
                    }

                    archivPath = Archiving.RemoveColons(archivPath);

                    // A missing folder is created when Options.createArchiveFolder is set. If it
                    // still does not exist, the user only gets a message and the path is returned
                    // anyway. On success the full path from DirectoryInfo is used. Without that
                    // option the user is asked, and a Yes answer sets Canceled.
                    if (!Directory.Exists(archivPath))
                    {
                        if (Options.createArchiveFolder)
                        {
                            DirectoryInfo dirInfo = Directory.CreateDirectory(archivPath);

                            if (!Directory.Exists(archivPath))
                            {
                                MessageBox.Show(LocalizedValues.ErrCreateFolder1 + archivPath + LocalizedValues.ErrCreateFolder2);
                            }
                            else
                            {
                                archivPath = dirInfo.FullName;
                            }
                            dirInfo = null;
                        }
                        else
                        {
                            if (MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + archivPath + LocalizedValues.ErrFolderNotFound2, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].createPath", e);
            }
            return archivPath;
        }

        /// <summary>
        /// Erzeugt auf Basis eines Archivierungstemplate das Archiv-Verzeichnis für die Attachments
        /// </summary>
        /// <param name="Template">Ausgewähltes Archivierungstemplate</param>
        /// <returns>Pfad zum Archivverzeichnis</returns>
        private string createAttachmentPath(ArchivingTemplate Template)
        {
            string archivPath = "";

            try
            {
                // The attachment folder has three sources. A template path containing
                // <@EMAIL_PATH@ reuses emailPath. One with <@EMAIL_NAME@> gets only that
                // placeholder replaced by the message file name. Any other path goes through
                // replaceVariables and the browse dialog. The first two need emailPath, and the
                // second also emailFileName, from an email archived in the same Save.
                if (archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_PATH@") > -1 && this.emailPath != String.Empty)
                {
                    archivPath = emailPath;
                }
                else if (archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_NAME@>") > -1 && this.emailPath != String.Empty && this.emailFileName != String.Empty)
                {
                    archivPath = this.replaceVariable("EMAIL_NAME", archivingTemplate.AttachmentPath, this.emailFileName);
                }
                else
                {
                    archivPath = replaceVariables(Template.AttachmentPath, 0);

                    // Unlike createPath, the blank test here applies to the replaced path, not to
                    // the raw template path.
                    if (archivPath.IndexOf("<@BROWSE@>") > -1 || archivPath.Trim() == String.Empty)
                    {
                        FolderBrowserDialog folderDialog = new FolderBrowserDialog();

                        int browsePos = archivPath.IndexOf("<@BROWSE@>");
                        folderDialog.SelectedPath = browsePos > -1 ? archivPath.Substring(0, browsePos).Trim() : archivPath.Trim();
                        if (folderDialog.SelectedPath == String.Empty)
                        {
                            folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
                        }
                        folderDialog.ShowNewFolderButton = true;
                        folderDialog.Description = LocalizedValues.selectFolderAttachmentDescription;

                        if (folderDialog.ShowDialog() == DialogResult.OK)
                        {
                            if (archivPath.IndexOf("<@BROWSE@>") > -1)
                            {
                                // On OK the template's AttachmentPath is rewritten the same way
                                // EmailPath is in createPath, so later items using this template
                                // object skip the dialog.
                                Template.AttachmentPath = folderDialog.SelectedPath + Template.AttachmentPath.Substring(Template.AttachmentPath.IndexOf("<@BROWSE@>") + 10).Trim();

                                archivPath = folderDialog.SelectedPath + archivPath.Substring(archivPath.IndexOf("<@BROWSE@>") + 10).Trim();
                            }
                            else
                            {
                                Template.AttachmentPath = folderDialog.SelectedPath;

                                archivPath = folderDialog.SelectedPath;
                            }
                        }
                        else
                        {
                            this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                        }
                        folderDialog = null;
                    }
                }

                // As in createPath, colons after the drive are cleaned and the characters in
                // Options.invalidPathChars are removed.
                if (this.archivingResult == (int)Archiving.ArchivingStatus.OK)
                {
                    archivPath = Archiving.RemoveColons(archivPath);

                    foreach (char invalidChar in Options.invalidPathChars)
                    {
                        while (archivPath.IndexOf(invalidChar) > -1)
                        {
                            archivPath = archivPath.Remove(archivPath.IndexOf(invalidChar), 1);
                        }
                    }


                    // A missing folder is handled as in createPath. It is created when
                    // Options.createArchiveFolder is set; otherwise a Yes answer to the question
                    // sets Canceled.
                    if (!Directory.Exists(archivPath))
                    {
                        if (Options.createArchiveFolder)
                        {
                            DirectoryInfo dirInfo = Directory.CreateDirectory(archivPath);

                            if (!Directory.Exists(archivPath))
                            {
                                MessageBox.Show(LocalizedValues.ErrCreateFolder1 + archivPath + LocalizedValues.ErrCreateFolder2);
                            }
                            else
                            {
                                archivPath = dirInfo.FullName;
                            }
                            dirInfo = null;
                        }
                        else
                        {
                            if (MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + archivPath + LocalizedValues.ErrFolderNotFound2, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveMailItem].createAttachmentPath", e);
            }
            return archivPath;
        }

        /// <summary>
        /// Erzeugt Archivdatei
        /// </summary>
        /// <param name="Source">Vorlage für den Dateinamen</param>
        /// <param name="ArchivPath">Archivverzeichnis</param>
        /// <returns>Name der Archivdatei</returns>
        private string createFilename(String Source, ref String ArchivPath)
        {
            string archivName = "";
            // Starts with the full subject length. Each pass below shortens the subject
            // placeholder by 5 characters until the full path fits in 245 characters or the length
            // reaches zero.
            int maxSubjectLenght = details.Subject.Length;

            // Worked example: the full subject gives a path of 260 characters. Passes with 95, 90
            // and 85 subject characters give 255, 250 and 245, and the loop stops at 245. If the
            // name has no SUBJECT placeholder, every pass yields the same name, and only the
            // counter ends the loop. An empty subject means one pass.
            try
            {
                //Dateinamen ermitteln
                do
                {
                    // A blank template name falls back to Options.standardFileName. A template of
                    // only <@BROWSE@> uses the standard name with the marker appended, so the save
                    // dialog still opens.
                    if (Source.Trim() == string.Empty)
                    {
                        archivName = this.replaceVariables(Options.standardFileName, maxSubjectLenght);
                    }
                    else if ((Source.Trim() == "<@BROWSE@>"))
                    {
                        archivName = this.replaceVariables(Options.standardFileName + "<@BROWSE@>", maxSubjectLenght);
                    }
                    else
                    {
                        archivName = this.replaceVariables(Source, maxSubjectLenght);
                    }

                    // This length is passed as MaxLength to replaceVariables, which cuts the
                    // subject to it before the SUBJECT placeholder is replaced.
                    maxSubjectLenght = maxSubjectLenght - 5;
                } while (maxSubjectLenght > 0 && (ArchivPath + "\\" + archivName).Length > 245);

                // A <@BROWSE@> left in the name opens a save dialog. It starts in ArchivPath, or
                // the Desktop when that is empty. It proposes the name without the marker, after
                // unwanted-string replacement and removal of invalid file name characters.
                if (archivName.IndexOf("<@BROWSE@>") > -1)
                {
                    System.Windows.Forms.SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.Title = LocalizedValues.SelectFileDescription;
                    saveDialog.CheckFileExists = false;
                    if (ArchivPath != string.Empty)
                    {
                        saveDialog.InitialDirectory = ArchivPath;
                    }
                    else
                    {
                        saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    saveDialog.FileName = archivName.Replace("<@BROWSE@>", "").Trim();
                    saveDialog.FileName = replaceStrings(saveDialog.FileName);


                    foreach (char invalidChar in Options.invalidFileNameChars)
                    {
                        while (saveDialog.FileName.IndexOf(invalidChar) > -1)
                        {
                            saveDialog.FileName = saveDialog.FileName.Remove(saveDialog.FileName.IndexOf(invalidChar), 1);
                        }
                    }

                    saveDialog.Filter = LocalizedValues.FiletypeMSG + "|*.msg|" +
                                        LocalizedValues.FiletypeTXT + "|*.txt|" +
                                        LocalizedValues.FiletypeHTML + "|*.htm|" +
                                        LocalizedValues.FiletypeRTF + "|*.rtf|" +
                                        LocalizedValues.FiletypeDOC + "|*.doc|" +
                                        LocalizedValues.FiletypePDF + "|*.pdf|" +
                                        LocalizedValues.FiletypeXML + "|*.xml|" +
                                        LocalizedValues.FiletypeAllFiles + "|*.*";
                    // FilterIndex is 1-based, so FileType 5 selects the sixth entry, the PDF
                    // filter.
                    saveDialog.FilterIndex = archivingTemplate.FileType + 1;

                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The name is taken without its extension because each writer adds its
                        // own. ArchivPath, passed by ref, becomes the folder chosen in the dialog.
                        // Cancelling sets Canceled.
                        archivName = Path.GetFileNameWithoutExtension(saveDialog.FileName);
                        ArchivPath = Path.GetDirectoryName(saveDialog.FileName);
                    }
                    else
                    {
                        this.archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                    }
                    saveDialog = null;
                }
                else
                {
                    // Without the dialog, the name goes through the same unwanted-string
                    // replacement and removal of invalid file name characters.
                    archivName = replaceStrings(archivName);
                    foreach (char invalidChar in Options.invalidFileNameChars)
                    {
                        while (archivName.IndexOf(invalidChar) > -1)
                        {
                            archivName = archivName.Remove(archivName.IndexOf(invalidChar), 1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].createFilename", e);
            }
            return archivName;
        }

        /// <summary>
        /// Ersetzt die Platzhalter mit den entsprechenden Maildaten
        /// </summary>
        /// <param name="Source">Zu Ersetzender String</param>
        /// <returns>String mit ersetztem Platzhalter</returns>
        private string replaceVariables(string Source, int MaxLength)
        {
            string returnString = Source;
            try
            {
                // Each replaceVariable call matches only its exact placeholder, with an optional
                // length suffix. For example, the TO pattern does not match <@TO-EMAIL@>, so these
                // calls do not interfere with each other.
                returnString = this.replaceVariable("VARIABLE", returnString, this.archivingTemplate.Variable);
                returnString = this.replaceVariable("TO", returnString, details.FirstRecipient.DisplayAddress);
                returnString = this.replaceVariable("TO-EMAIL", returnString, details.FirstRecipient.Address);

                returnString = this.replaceVariable("FROM", returnString, details.Sender.DisplayAddress);
                returnString = this.replaceVariable("FROM-EMAIL", returnString, details.Sender.Address);

                // The SENDER variants depend on whether the sender address is listed in
                // Options.senderAddresses. If it is, the first recipient is used with the
                // localized To label; otherwise the sender is used with the From label. The outer
                // check on <@SENDER covers all three variants.
                if (returnString.IndexOf("<@SENDER") > -1)
                {
                    if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
                    {
                        returnString = this.replaceVariable("SENDER", returnString, LocalizedValues.MailTo + " " + details.FirstRecipient.DisplayAddress);
                    }
                    else
                    {
                        returnString = this.replaceVariable("SENDER", returnString, LocalizedValues.MailFrom + " " + details.Sender.DisplayAddress);
                    }

                    if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
                    {
                        returnString = this.replaceVariable("SENDER-EMAIL", returnString, LocalizedValues.MailTo + " " + details.FirstRecipient.Address);
                    }
                    else
                    {
                        returnString = this.replaceVariable("SENDER-EMAIL", returnString, LocalizedValues.MailFrom + " " + details.Sender.Address);
                    }

                    if (Options.senderAddresses.IndexOf(details.Sender.Address) > -1)
                    {
                        returnString = this.replaceVariable("SENDER-NAME", returnString, LocalizedValues.MailTo + " " + details.FirstRecipient.Name);
                    }
                    else
                    {
                        returnString = this.replaceVariable("SENDER-NAME", returnString, LocalizedValues.MailFrom + " " + details.Sender.Name);
                    }
                }

                // DOMAIN makes the same sender-or-recipient choice and keeps the text after the
                // first @. An address without @ gives an empty domain.
                if (returnString.IndexOf("<@DOMAIN") > -1)
                {
                    String domain = "";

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

                    returnString = this.replaceVariable("DOMAIN", returnString, domain);
                }

                returnString = this.replaceDate("DATE", returnString, details.Received);
                returnString = this.replaceVariable("FOLDERNAME", returnString, details.FolderName);
                returnString = this.replaceVariable("FOLDERPATH", returnString, details.FolderPath);

                // SUBFOLDERPATH removes Archiving.RootFolderPath from the folder path wherever it
                // occurs. The FOLDERPATH replacement above cannot touch <@SUBFOLDERPATH@>, because
                // its pattern starts with <@FOLDERPATH.
                if (returnString.IndexOf("SUBFOLDERPATH") > -1)
                {
                    if (Archiving.RootFolderPath != string.Empty)
                    {
                        returnString = this.replaceVariable("SUBFOLDERPATH", returnString, details.FolderPath.Replace(Archiving.RootFolderPath, ""));
                    }
                    else
                    {
                        returnString = this.replaceVariable("SUBFOLDERPATH", returnString, details.FolderPath);
                    }
                }

                // When the mail has no categories, CATEGORIES uses the template default or else
                // asks the user, and the answer can be stored as the template default. Cancelling
                // sets Canceled, and the placeholder is then replaced with the still empty
                // categories.
                if (returnString.IndexOf("<@CATEGORIES") > -1)
                {
                    if (details.Categories.Trim() == string.Empty)
                    {
                        if (archivingTemplate.DefaultCategory != string.Empty)
                        {
                            details.Categories = archivingTemplate.DefaultCategory;
                        }
                        else
                        {
                            frmVariables frmVar = new frmVariables();
                            frmVar.CreateControl();
                            if (frmVar.ShowDialog() == DialogResult.OK)
                            {
                                details.Categories = frmVar.Variable;
                                if (frmVar.UseAsDefault)
                                {
                                    archivingTemplate.DefaultCategory = frmVar.Variable;
                                }
                            }
                            else
                            {
                                archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        }
                    }
                    returnString = this.replaceVariable("CATEGORIES", returnString, details.Categories);
                }

                // SUBJECT is replaced last, so placeholder-like text inside a subject is not
                // expanded. A MaxLength from 1 up to one less than the subject length cuts the
                // subject; 0 keeps it whole.
                returnString = this.replaceVariable("SUBJECT", returnString, (MaxLength > 0 && MaxLength < details.Subject.Length) ? details.Subject.Substring(0, MaxLength) : details.Subject);

                // Doubled backslashes collapse to one. A path starting with two backslashes first
                // gets a third one in front, so after the pair replacement it still starts with
                // two.
                if (returnString.StartsWith("\\\\"))
                {
                    returnString = "\\" + returnString.Replace("\\\\", "\\");
                }
                else
                {
                    returnString = returnString.Replace("\\\\", "\\");
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].replaceVariables", e);
            }
            return returnString;
        }

        /// <summary>
        /// Ersetzt den übergebenen Platzhalter
        /// </summary>
        /// <param name="Variable">Ersatzvariable</param>
        /// <param name="Source">Ausgangsstring</param>
        /// <param name="Value">Ersatzwert</param>
        /// <returns>Ersetzter String</returns>
        private string replaceVariable(string Variable, string Source, string Value)
        {
            string returnString = Source;

            Regex regEx;
            Match match;
            MatchCollection matchColl;
            int varLength = 0;

            try
            {

                Boolean replaceFromBack = false;

                // Matches <@NAME@>, optionally with a bracketed length such as [8], [8L] or [8R]
                // right before @>.
                regEx = new Regex("<@" + Variable + @"(\[\d+(R|L)?\])?@>");
                matchColl = regEx.Matches(returnString);

                foreach (Match findVar in matchColl)
                {
                    if (findVar.Value != string.Empty)
                    {
                        // The digits give the length, and an R keeps the end of the value; L or no
                        // letter keeps the start.
                        regEx = new Regex(@"\[?\d+(R|L)?\]");
                        match = regEx.Match(findVar.Value);
                        if (match.Value != string.Empty)
                        {
                            if (match.Value.IndexOf("R") > -1)
                            {
                                replaceFromBack = true;
                            }

                            regEx = new Regex(@"\d+");
                            match = regEx.Match(match.Value);
                            try
                            {
                                // A number too large for Int16 throws, and the exception is
                                // ignored, so the length keeps its previous value.
                                varLength = Convert.ToInt16(match.Value);
                            }
                            catch { }

                        }

                        // Example: the value Quarterly report with [9] gives Quarterly, and with
                        // [6R] gives report. A length of 0, or one not below the value length,
                        // inserts the whole value. Replace swaps every identical occurrence at
                        // once.
                        if (varLength > 0 && varLength < Value.Length)
                        {
                            if (replaceFromBack)
                            {
                                returnString = returnString.Replace(findVar.Value, Value.Substring(Value.Length - varLength));
                            }
                            else
                            {
                                returnString = returnString.Replace(findVar.Value, Value.Substring(0, varLength));
                            }
                        }
                        else
                        {
                            returnString = returnString.Replace(findVar.Value, Value);
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].replaceVariable", e);
            }
            return returnString;
        }

        /// <summary>
        /// Ersetzt den Datumsplatzhalter und übergibt das Datum im benutzerdefiniertem oder voreingestelltem Format
        /// </summary>
        /// <param name="Variable">Ersatzvariable</param>
        /// <param name="Source">Zu Ersetzender String</param>
        /// <param name="Value">DatumString</param>
        /// <returns>String mit ersetztem Platzhalter</returns>
        private string replaceDate(string Variable, string Source, DateTime Value)
        {
            string returnString = Source;

            Regex regEx;
            Match match;
            MatchCollection matchColl;
            // Without a bracketed format, the localized shortDateFormat from the resources is
            // used.
            String dateformat = Options.resourceManager.GetString("shortDateFormat");

            try
            {

                regEx = new Regex("<@" + Variable + @"(\[[^@>]+\])?@>");
                matchColl = regEx.Matches(returnString);

                foreach (Match findVar in matchColl)
                {
                    if (findVar.Value != string.Empty)
                    {
                        // A bracketed format such as <@DATE[HH:mm]@> becomes the format string
                        // after slashes, backslashes and colons are turned into underscores. So
                        // 14:05 yields 14_05, and the result can go into a path.
                        regEx = new Regex(@"\[.+\]");
                        match = regEx.Match(findVar.Value);
                        if (match.Value != string.Empty)
                        {
                            dateformat = match.Value;
                            dateformat = dateformat.Replace("[", "");
                            dateformat = dateformat.Replace("]", "").Trim();
                            dateformat = dateformat.Replace("/", "_");
                            dateformat = dateformat.Replace("\\", "_");
                            dateformat = dateformat.Replace(":", "_");
                        }
                        returnString = returnString.Replace(findVar.Value, Value.ToString(dateformat));

                    }
                }

            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].replaceDate", e);
            }
            return returnString;
        }

        /// <summary>
        /// Ersetzt alle unerwünschten Zeichenfolgen
        /// </summary>
        /// <param name="Source">Ausgangsstring</param>
        /// <returns>Ersetzter String</returns>
        private string replaceStrings(string Source)
        {
            string returnString = Source;
            try
            {
                // Each entry is a pair in which element 0 is replaced by element 1. The pairs run
                // in list order, so a later pair sees the output of the earlier ones.
                foreach (String[] unwantedString in Options.unwantedStrings)
                {
                    returnString = returnString.Replace(unwantedString[0], unwantedString[1]);
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].replaceStrings", e);
            }

            return returnString;
        }

        private void writeIndex(FileInfo mailFile)
        {
            try
            {
                // Writes one index line in the format given by Options.indexFileType. A value
                // matching none of the four types writes nothing.
                switch (Options.indexFileType)
                {
                    case (int)Index.DocumentType.TXT:
                        //txt
                        Index.WriteLine_TXT(details, this.archiveAttachments, mailFile);
                        break;
                    case (int)Index.DocumentType.CSV:
                        //csv
                        Index.WriteLine_CSV(details, this.archiveAttachments, mailFile);
                        break;
                    case (int)Index.DocumentType.HTML:
                        //html
                        Index.WriteLine_HTML(details, this.archiveAttachments, mailFile);
                        break;
                    case (int)Index.DocumentType.XML:
                        //xml
                        Index.WriteLine_XML(details, this.archiveAttachments, mailFile);
                        break;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].writeLine", e);
            }
        }

        private void delete()
        {
            try
            {
                // Deletes the Outlook item itself; a failure is only logged.
                oItem.Delete();
            }
            catch (System.Exception e)
            {
                Log.writeError("[ArchiveReportItem].delete", e);
            }
        }

        public void WriteDebugInfo()
        {
            try
            {
                // Only this first call passes true; the other fields follow with false.
                Log.writeDebugInfo("Subject", details.Subject, true);
                Log.writeDebugInfo("SenderName", details.Sender.Name, false);
                Log.writeDebugInfo("SenderEmail", details.Sender.Address, false);
                Log.writeDebugInfo("FirstRecipientName", details.FirstRecipient.Name, false);
                Log.writeDebugInfo("FirstRecipientEmail", details.FirstRecipient.Address, false);
                Log.writeDebugInfo("ReceivedTime", details.Received.ToString(), false);
                Log.writeDebugInfo("FolderName", details.FolderName, false);
                Log.writeDebugInfo("FolderPath", details.FolderPath, false);
            }
            catch (Exception e)
            {
                Log.writeError("[ArchiveReportItem].WriteDebugInfo", e);
            }
        }

        /// <summary>
        /// Holt den Outlook-Ordnerpfad des MAPIItems
        /// </summary>
        /// <param name="Item">MAPIItem</param>
        /// <returns>Outlook-Ordnerpfad des MAPIItems</returns>
        public static string GetOutlookFolderPath(Outlook.ReportItem Item)
        {
            string folderPath = "";

            try
            {
                // Uses Folder.FolderPath when it can be read. If reading it throws, the path is
                // rebuilt by walking the parent folders.
                folderPath = ((Outlook.Folder)Item.Parent).FolderPath;
            }
            catch
            {
                //Outlook 2007
                Outlook.Folder folder = null;

                try
                {
                    folder = (Outlook.Folder)Item.Parent;
                }
                catch
                {
                    folder = null;
                }

                // Each step puts the folder name in front and trims backslashes from both ends.
                // The walk stops when Parent cannot be read or cast to a Folder. Example: Inbox
                // under a store named Mailbox gives Mailbox\Inbox, and the two leading backslashes
                // then make it \\Mailbox\Inbox.
                while (folder != null)
                {
                    folderPath = @folder.Name + @"\" + folderPath;
                    folderPath = folderPath.Trim(@"\".ToCharArray());

                    try
                    {
                        folder = (Outlook.Folder)folder.Parent;
                    }
                    catch
                    {
                        folder = null;
                    }
                }

                if (folderPath != string.Empty && !folderPath.StartsWith("\\\\"))
                {
                    folderPath = "\\\\" + folderPath;
                }
            }

            return folderPath;
        }
    }
}
