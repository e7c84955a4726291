/*
 * Archives one Outlook post item according to an ArchivingTemplate. The constructor wraps the item
 * in a Redemption SafePostItem and collects MessageInfo details and the attachment list. Save then
 * resolves the target folder and file name from template placeholders, stores the attachments, can
 * put a block of attachment links into the item's HTML body, and writes the message in the format
 * chosen by the template's FileType. Once the archive file exists, Save runs follow-up steps: file
 * date, log, index, program parameters, task, journal and deletion. The steps share
 * archivingResult, which turns Canceled or Error to skip later work, and folder dialogs can
 * rewrite the template's paths for later items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Redemption;

using Siberix;
using Siberix.PDF;
using Siberix.PDF.Fonts;
using Siberix.PDF.Graphics;
using Siberix.PDF.Layout;
using Siberix.PDF.Layout.Text;

using Exception = System.Exception;

namespace talveren
{
    /// <summary>
    /// Klasse zur Archivierung von Outlook Nachrichtenobjekten
    /// </summary>
    class ArchivePostItem
    {
        #region -- Deklaration --

            #region -- private Properties --

                /// <summary>
                /// Outlook PostItem Objekt des zu archivierenden Element
                /// </summary>
                private PostItem                oItem;

                /// <summary>
                /// Redemption SafePostItem Objekt des zu archivierenden Element
                /// </summary>
                private SafePostItem            sItem;

                /// <summary>
                /// Details des zu archivierenden Element
                /// </summary>
                private MessageInfo             details;

                /// <summary>
                /// Holds the item's attachments. Save points it at the attachment folder and saves
                /// it, and the message writers read its InfoTXT, InfoHTML, Items, link HTML and
                /// program parameters for the file header, the hash and the index.
                /// </summary>
                private ArchiveAttachments      archiveAttachments;

                /// <summary>
                /// Status shared by the whole run. createPath, createAttachmentPath, createFilename
                /// and replaceVariables set it to Canceled when a dialog is dismissed, and the
                /// saveAs methods set it to Error when writing throws. Save checks it before
                /// storing attachments, writing the message and deleting. It starts at the int
                /// default and callers can also set it through ArchivingResult.
                /// </summary>
                private int                     archivingResult;

                /// <summary>
                /// Archivierungsvorgabe, mit der gearbeitet wird, wenn das zu archivierende
                /// Element geprüft wird.
                /// </summary>
                private ArchivingTemplate       archivingTemplate;

                /// <summary>
                /// Target folder of the message file. createPath builds it, and the folder picked
                /// in createFilename's save dialog can replace it. It stays empty when the template
                /// does not archive the message, which makes createAttachmentPath skip its
                /// EMAIL_PATH and EMAIL_NAME shortcuts.
                /// </summary>
                private string                  emailPath               = "";

                /// <summary>
                /// File name without extension, from createFilename. Each saveAs method appends its
                /// own extension, so an extension typed in the save dialog is dropped.
                /// </summary>
                private string                  emailFileName           = "";

                /// <summary>
                /// Folder for the attachments, built by createAttachmentPath only when attachments
                /// are archived and the item has at least one.
                /// </summary>
                private string                  attachmentPath          = "";

                /// <summary>
                /// Full path of the message file, set through the out parameter of
                /// Archiving.CreateUniqueArchiveFileName or by saveAsABOX. Save calls File.Exists
                /// on it to decide whether the follow-up steps run.
                /// </summary>
                private string                  archivFileName          = "";

                /// <summary>
                /// Localized error text followed by the subject, set together with the Error result
                /// when a saveAs method throws.
                /// </summary>
                private string                  errorMessage            = "";

                /// <summary>
                /// Collects parameter strings for the start program: attachment entries for start
                /// types 2 and 3, and one entry with the quoted message file name for types 1 and
                /// 3.
                /// </summary>
                private ArrayList               programParamList        = new ArrayList();

            #endregion

        #endregion

        #region -- Klasse --

            #region - Konstruktor -

            /// <summary>
            /// Konstruktor der Klasse ArchivePostItem
            /// </summary>
            /// <param name="Item">Das zu archivierende Element</param>
            /// <param name="ArchivingTemplate">Vorgabe mit der das Element geprüft wird und archiviert wird, wenn dies gewünscht ist.</param>
            public ArchivePostItem(Object Item, ArchivingTemplate ArchivingTemplate)
            {
                // Werte setzen.
                try
                {
                    // The template is stored first, so it is set even if the cast or the
                    // Redemption calls below throw. In that case the error is only logged, and
                    // oItem, sItem, details or archiveAttachments can stay null; later calls then
                    // fail into their own catch blocks.
                    archivingTemplate   = ArchivingTemplate;

                    // The cast throws for any object that is not a PostItem, and the catch below
                    // logs it.
                    oItem               = (PostItem)Item;
                    // Sender, recipients, bodies, attachments and header fields are read through
                    // the Redemption wrapper. The Outlook object is kept for subject, times,
                    // parent folder, HTMLBody edits, Save, Delete and EntryID.
                    sItem               = new SafePostItemClass();
                    sItem.Item          = oItem;

                    // The folder path comes from GetOutlookFolderPath, which walks the parent
                    // chain when FolderPath cannot be read. replaceVariables later uses name and
                    // path for the FOLDERNAME, FOLDERPATH and SUBFOLDERPATH placeholders.
                    details             = new MessageInfo(oItem.Subject, sItem.Sender, sItem.Recipients, oItem.ReceivedTime, ((Folder)oItem.Parent).Name, GetOutlookFolderPath(oItem));

                    // Created before any archive path is known; Save later sets its EmailPath and
                    // its archive folder before saving it.
                    archiveAttachments  = new ArchiveAttachments(sItem.Attachments, archivingTemplate, oItem.ReceivedTime);
                }
                catch (Exception e)
                {
                    Log.writeError("[ArchivePostItem].ArchivePostItem", e);
                }
            }

            #endregion
            #region - Public Methods -

                #region -- Properties --

                    /// <summary>
                    /// Ergebnis der Archivierung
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
                    /// Filled by the saveAs methods when writing fails; otherwise it stays empty.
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
                    /// ArrayList mit den Parametern, die an ein Startprogramm übergeben werden sollen. 
                    /// Definiert sich durch die Vorgabe "StartProgramParamList" und ein Element pro 
                    /// verarbeiteter EMail Datei im Format "Aktuelle Parameterliste........ProgrammParameter". 
                    /// Wird im Anschluß an die gesamte Archivierung in EmailProcessing  verarbeitet, 
                    /// wenn ein Startprogramm für die Archivierungsvorgabe definiert ist und alle 
                    /// Archivierungsergebnisse sollen an dieses übergeben werden.
                    /// </summary>
                    public ArrayList ProgramParamList
                    {
                        get
                        {
                            return programParamList;
                        }
                    }

                #endregion

            /// <summary>
            /// Startet die Archivierung
            /// </summary>
            public void Save()
            {
                // All steps below share one try block. An exception in any of them, such as a null
                // field left by a failed constructor, skips every later step and is only logged.
                try
                {
                    // EMail speichern ???
                    if(archivingTemplate.ArchiveEmail == true)
                    {
                        // createPath can show a folder dialog and set Canceled, but createFilename
                        // still runs. Through its ref parameter, createFilename can replace
                        // emailPath with the folder chosen in its save dialog. That is why the
                        // attachments receive emailPath only after both calls.
                        emailPath           = createPath(archivingTemplate);
                        emailFileName       = createFilename(archivingTemplate.EmailFileName, ref emailPath);
                        archiveAttachments.EmailPath = emailPath;
                    }

                    // Anlagen speichern ???
                    if((archivingTemplate.ArchiveAttachment == true) && (archiveAttachments.Items.Count > 0) )
                    {
                        // Runs after the message folder and name are known, because the attachment
                        // folder can be derived from them through the EMAIL_PATH or EMAIL_NAME
                        // shortcut.
                        attachmentPath      = createAttachmentPath(archivingTemplate);
                        archiveAttachments.ChangeArchivePath(attachmentPath);
                        // The folder is applied to the attachments even after a cancel, but then
                        // nothing is written.
                        if(archivingResult != (int)Archiving.ArchivingStatus.Canceled) archiveAttachments.Save();
                        // Attachment parameters are collected only for start types 2 and 3. Type 1
                        // uses only the message file entry added further down, and type 3 gets
                        // both. This check does not look at archivingResult, so it also runs after
                        // a cancel.
                        if(archivingTemplate.StartProgram == true && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                        {
                            if((archivingTemplate.ProgramStartType == 2) || (archivingTemplate.ProgramStartType == 3))
                            {
                                programParamList.AddRange(archiveAttachments.ProgramParamList);
                            }
                        }
                        
                        // Anlagenliste in Nachricht einfügen? 
                        if(archivingTemplate.ArchiveAttachment == true && archivingTemplate.CreateAttachmentLink == true && archivingResult != (int)Archiving.ArchivingStatus.Canceled)
                        {
                            // RemoveAll is called on the attachment list before the HTML body is
                            // rewritten with the link block. The Outlook item is saved only when
                            // the list reports Changed.
                            archiveAttachments.RemoveAll();
                            // The block goes right after the closing '>' of the first BODY tag,
                            // found without regard to case through ToUpper. ToUpper keeps the
                            // string length, so the index fits the original body. Example: in
                            // "<html><body bgcolor=white>Hi" the search finds 6 and the '>' sits
                            // at 25, so pos 26 puts the block just before "Hi".
                            int                     pos                 = oItem.HTMLBody.ToUpper().IndexOf("<BODY");
                            if(pos > -1)
                            {
                                pos             = oItem.HTMLBody.IndexOf(">",pos)+1;
                                oItem.HTMLBody  = oItem.HTMLBody.Substring(0,pos) + "\r\n" + 
                                                    "<font size=2 color='orange' face='Arial'><u>" + Options.resourceManager.GetString("archivedAttachments") + "</u><br><br>" +
                                                    "\r\n" + 
                                                    archiveAttachments.AttachmentLinksHTML + 
                                                    "\r\n" + 
                                                    "</font>" +
                                                    "\r\n" +
                                                    "<hr>" +
                                                    oItem.HTMLBody.Substring(pos);
                            }
                            else
                            {
                                // Without any BODY tag, the block is placed in front of the whole
                                // body text.
                                oItem.HTMLBody  = "<font size=2 color='orange' face='Arial'><u>" + Options.resourceManager.GetString("archivedAttachments") + "</u><br><br>" +
                                            "\r\n" + 
                                            archiveAttachments.AttachmentLinksHTML + 
                                            "\r\n" + 
                                            "</font>" +
                                            "\r\n" +
                                            "<hr>" +
                                            oItem.HTMLBody;
                            }
                            // The edited Outlook item is written back only in this case; otherwise
                            // this method does not save the HTMLBody change.
                            if(archiveAttachments.Changed == true)
                            {
                                oItem.Save();
                            }
                        }
                    }
                    
                    // EMail archivieren ???
                    if((archivingTemplate.ArchiveEmail == true) && (archivingResult != (int)Archiving.ArchivingStatus.Canceled))
                    {
                        // The hash stays empty when identity checking is off. Each saveAs method
                        // then writes an empty marker, and CreateUniqueArchiveFileName receives an
                        // empty hash.
                        string              hashCode            = "";
                        if(Options.checkIdentity == true)
                        {
                            // The hash covers received time, sender address, subject, plain body
                            // and the attachment summary text, so the same message archived twice
                            // gives the same value. The saveAs methods embed it in the file and
                            // pass it to CreateUniqueArchiveFileName.
                            hashCode    = VersionCheck.getHash(details.Received.ToString(), details.Sender.Address, details.Subject, sItem.Body, archiveAttachments.InfoTXT);
                        }

                        // FileType selects the writer. 0 is MSG, 1 text, 2 HTML, 3 RTF with .rtf
                        // and 4 the same RTF with .doc. 5 is PDF, 6 XML without and 7 XML with
                        // embedded attachments, and 8 an MSG with an XML description beside it.
                        // Other values write nothing, and archivFileName then keeps its earlier
                        // value, empty on the first run.
                        switch(archivingTemplate.FileType)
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
                            default:                break;
                        }
                        
                        // Follow-up steps run whenever a file exists at archivFileName. This
                        // includes one that already existed when a duplicate was detected, or one
                        // left behind after a failed write (result 2); only the delete
                        // is skipped then.
                        if(File.Exists(archivFileName) == true)
                        {
                            // DateInfo übernehmen, wenn gewünscht
                            FileInfo archiveFile = new FileInfo(archivFileName);

                            // The received time becomes the file's last-write time. If the current
                            // local time is in daylight saving time, it is first moved back one
                            // hour; for example, a 14:00 message archived in summer gets 13:00.
                            // Failures are ignored.
                            if(Options.setEmailDate == true)
                            {
                                if(DateTime.Now.IsDaylightSavingTime() == true)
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
                            
                            // With logBody, the Outlook plain body is logged along with the file,
                            // details, template values and EntryID; otherwise the same entry is
                            // written without the body.
                            if(Options.log == true)
                            {
                                if(Options.logBody)
                                {
                                    Log.writeMessageInfo2(archiveFile, details, oItem.Body, archiveAttachments, archivingTemplate.Name, archivingTemplate.VariableCaption, archivingTemplate.Variable, oItem.EntryID);
                                }
                                else
                                {
                                    Log.writeMessageInfo(archiveFile, details, archiveAttachments, archivingTemplate.Name, archivingTemplate.VariableCaption, archivingTemplate.Variable, oItem.EntryID);
                                }
                            }

                            // The index format comes from the global options, not from the
                            // template.
                            if(archivingTemplate.CreateIndex == true)
                            {
                                writeIndex(archiveFile);
                            }

                            // For start types 1 and 3, one parameter string per message is queued,
                            // with the placeholder replaced by the quoted file path. Example:
                            // "/open <@FILENAME@>" and file D:\Arch\Mail.msg give /open
                            // "D:\Arch\Mail.msg".
                            if(archivingTemplate.StartProgram == true && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                            {
                                if((archivingTemplate.ProgramStartType == 1) || (archivingTemplate.ProgramStartType == 3))
                                {
                                    programParamList.Add(archivingTemplate.ProgramParams.Replace("<@FILENAME@>", '"' + archivFileName + '"'));
                                }
                            }
                            // Start type 0 edits the template itself, putting the quoted message
                            // folder in place of <@ARCHIVEFOLDER@>. After the first replacement
                            // the placeholder is gone, so later items using the same template keep
                            // the first item's folder in the parameters.
                            if(archivingTemplate.StartProgram == true && archivingTemplate.ProgramParams.IndexOf("<@ARCHIVEFOLDER@>") > -1 && archivingTemplate.ProgramStartType == 0)
                            {
                                archivingTemplate.ProgramParams = archivingTemplate.ProgramParams.Replace("<@ARCHIVEFOLDER@>", '"' + emailPath + '"');
                            }
                        
                            // Task and journal entries receive the archived file path, so they are
                            // only created once that file exists.
                            if(archivingTemplate.CreateTask == true)
                            {
                                Options.taskCreation.createTask(oItem, archivFileName);
                            }
                        
                            if(archivingTemplate.CreateJournal == true)
                            {
                                Options.taskCreation.createJournal(oItem, archivFileName);
                            }
                                
                            // Deletion is skipped after Error but not after Canceled. A cancel
                            // before writing never reaches this point, because the write block
                            // requires a result that is not Canceled.
                            if(archivingTemplate.DeleteMail == true && archivingResult != (int)Archiving.ArchivingStatus.Error)
                            {
                                delete();
                            }
                            
                            archiveFile     = null;
                        }
                    }

                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].Save", e);
                }
            
            }

            /// <summary>
            /// Objekt vollständig bereinigen
            /// </summary>
            public void Clear()
            {
                // The helper objects are cleared before their references are dropped. Afterwards
                // every method that reads details, sItem or oItem throws into its own catch, and
                // ToString returns an empty string.
                try
                {
                    archiveAttachments.Clear();
                    details.Clear();

                    archiveAttachments      = null;
                    details                 = null;
                    sItem                   = null;
                    oItem                   = null;
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].Clear", e);
                }
            }
        
            /// <summary>
            /// Methodenüberschreibung für ToString
            /// </summary>
            public override string ToString()
            {
                string  tempString      = "";

                try
                {
                    // An empty subject shows the localized no-subject text. Any exception, for
                    // example after Clear, is swallowed and leaves the result empty.
                    if(details.Subject != string.Empty)
                    {
                        tempString      = details.Subject;
                    }
                    else
                    {
                        tempString      = Options.resourceManager.GetString("noSubject");
                    }
                }
                catch
                {}
                return tempString;
            }

            #endregion
            #region - Private Methods -

                #region -- Dateien Speichern --

            /// <summary>
            /// E-Mail als .MSG Datei archivieren
            /// </summary>
            private void saveAsMSG(string hashCode)
            {
                try
                {
                    bool        containsHashCode        = false;

                    // The candidate path is folder plus name plus .msg.
                    // CreateUniqueArchiveFileName returns the final path in archivFileName and
                    // sets containsHashCode when a file with this hash is already there. In that
                    // case nothing is written, and Save works with the existing file.
                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + ".msg", out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        // The hash is stored as an X-NAS-HashCode line in the item's header text,
                        // so the MSG copy carries it.
                        int           propertyTag   = 0x007D001E;//PR_TRANSPORT_MESSAGE_HEADERS
                        string        propertyData  = "";

                            try
                            {
                                // The empty catch turns a failed read into the case without
                                // headers below.
                                propertyData    = (string)sItem.get_Fields(propertyTag);
                            }
                            catch{}
                            // Existing header text gets the marker appended after its trailing
                            // whitespace is trimmed; otherwise the marker becomes the only header
                            // text. Both branches end with a blank line and save the Outlook item,
                            // so the marker also remains on the item in the mailbox.
                            if(propertyData != null && propertyData != string.Empty)
                            {
                                sItem.set_Fields(propertyTag, propertyData.TrimEnd() + "\r\n" + "X-NAS-HashCode: {" + hashCode + "}\r\n\r\n");
                                oItem.Save();
                            }
                            else
                            {
                                sItem.set_Fields(propertyTag, "X-NAS-HashCode: {" + hashCode + "}\r\n\r\n");
                                oItem.Save();
                            }
                        // The MSG copy is written only after the header change has been saved on
                        // the item.
                        sItem.SaveAs(archivFileName, OlSaveAsType.olMSG);

                    }
                }
                catch(Exception e)
                {
                    // Every saveAs method handles a failure the same way: result Error, a message
                    // naming the subject, and a silent log entry. Save then still runs the
                    // follow-up steps if a file exists at archivFileName.
                    archivingResult     = (int)Archiving.ArchivingStatus.Error;
                    errorMessage        = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsMSG", e);
                }
            }
        
            /// <summary>
            /// E-Mail als Textdatei archivieren
            /// </summary>
            private void saveAsTXT(string hashCode)
            {
                try
                {
                    bool        containsHashCode        = false;

                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + ".txt", out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        string              archiveInfoString   = "";
                        string              emailString         = "";

                        // Read from the Redemption wrapper; a null body counts as empty in the
                        // concatenation below.
                        emailString             = sItem.Body;
                    
                        // Sender, sent time, To recipients and subject are always written. Cc, Bcc
                        // and attachments appear only when their text is not empty. Example: a
                        // message with no Cc, Bcc or attachments starts with four header lines,
                        // then a blank line, then the body.
                        archiveInfoString       += LocalizedValues.MailFrom + ": " + details.Sender.DisplayAddress + "\r\n";
                        archiveInfoString       += LocalizedValues.MailSent + ": " + details.Received.ToString() + "\r\n";
                        archiveInfoString       += LocalizedValues.MailTo + ": " + details.ToRecipientsTXT + "\r\n";
                    
                        if(details.CcRecipientsTXT != string.Empty)
                            archiveInfoString   += LocalizedValues.MailCc + ": " + details.CcRecipientsTXT + "\r\n";
                    
                        if(details.BccRecipientsTXT != string.Empty)
                            archiveInfoString   += LocalizedValues.MailBcc + ": " + details.BccRecipientsTXT + "\r\n";
                    
                        archiveInfoString       += LocalizedValues.MailSubject + ": " + details.Subject + "\r\n"; 
                    
                        if(archiveAttachments.InfoTXT != string.Empty)
                            archiveInfoString   += LocalizedValues.MailAttachments + ": " + archiveAttachments.InfoTXT + "\r\n"; 

                        emailString             = archiveInfoString + "\r\n" + emailString;

                        // Encoding.Default is the system ANSI code page, so characters it cannot
                        // represent are replaced when written. An existing file at the path is
                        // overwritten.
                        StreamWriter        sw  = new StreamWriter(archivFileName, false, Encoding.Default);
                        sw.Write(emailString);
                        sw.Close();
                        sw                      = null;
                    }
                }
                catch(Exception e)
                {

                    archivingResult     = (int)Archiving.ArchivingStatus.Error;
                    errorMessage        = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsTXT", e);
                }
            }
        
            /// <summary>
            /// E-Mail als HTML-Datei archivieren
            /// </summary>
            private void saveAsHTML(string hashCode)
            { 
                try
                {
                    bool        containsHashCode        = false;

                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + ".htm", out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        string          emailString         = "";
                        string          archiveInfoString   = "";
                        int             pos                 = 0;

                        // The header is built as a paragraph of class mailheader, styled by the
                        // STYLE block inserted into HEAD below. Recipients use the HTML forms from
                        // MessageInfo, and attachments use InfoHTML.
                        archiveInfoString       =     "\r\n"
                                                    + "<P CLASS=" + '"' + "mailheader" + '"' + ">"
                                                    + "\r\n" + "\t" + "<B>" +  LocalizedValues.MailFrom + ": " + "</B> " + details.Sender.DisplayAddress + "<BR>"
                                                    + "\r\n" + "\t" + "<B>" +  LocalizedValues.MailSent + ": " + "</B> " + details.Received.ToString()+ "<BR>"
                                                    + "\r\n" + "\t" + "<B>" +  LocalizedValues.MailTo + ": " + "</B> " + details.ToRecipientsHTML + "<BR>";

                        if(details.CcRecipientsHTML != string.Empty)
                            archiveInfoString   +=
                                                    "\r\n" + "\t" + "<B>" + LocalizedValues.MailCc + ": " + "</B> " + details.CcRecipientsHTML + "<BR>";

                        if(details.BccRecipientsHTML != string.Empty)
                            archiveInfoString   +=
                                                    "\r\n" + "\t" + "<B>" + LocalizedValues.MailBcc + ": " + "</B> " + details.BccRecipientsHTML + "<BR>";

                        archiveInfoString       +=
                                                    "\r\n" + "\t" + "<B>" + LocalizedValues.MailSubject + ": " + "</B> " + details.Subject + "<BR>";

                        if(archiveAttachments.InfoHTML != string.Empty)
                            archiveInfoString   +=
                                                     "\r\n" + "\t" + "<B>" + LocalizedValues.MailAttachments + ": " + "</B> " + archiveAttachments.InfoHTML + "<BR>"; 

                        archiveInfoString       +=
                                                     "\r\n" + "</P>";


                        
                        // The HTML body is preferred. A plain body gets <BR> before each CRLF so
                        // its line breaks show. If both are null the string stays empty, and the
                        // steps below produce a page holding only the header.
                        if(sItem.HTMLBody != null)
                        {
                            emailString         = sItem.HTMLBody;
                        }
                        else if (sItem.Body != null)
                        {
                            emailString         = sItem.Body;
                            emailString         = sItem.Body.Replace("\r\n", "<BR>\r\n");
                        }

                        #region -- <BODY> testen --

                        // The three checks add missing BODY, HEAD and HTML tags in that order, so
                        // a bare fragment becomes
                        // <HTML><HEAD>...</HEAD><BODY>fragment</BODY></HTML>. Each check is a
                        // substring search without regard to case, so a tag with attributes counts
                        // as present.
                        if(emailString.ToLower().IndexOf("<body") == -1)
                        {
                            emailString     = "<BODY>\r\n" + emailString + "</BODY>\r\n";
                        }
                        #endregion

                        #region -- <HEAD> testen --
                        if(emailString.ToLower().IndexOf("<head") == -1)
                        {
                            // The added HEAD declares an ISO-8859-1 content type, names the
                            // program version as generator and uses the subject as title.
                            emailString     = "<HEAD>\r\n" + 
                                                "<META HTTP-EQUIV=" + '"' + "Content-Type" + '"' + " CONTENT=" + '"' + "text/html; charset=iso-8859-1" + '"' + ">\r\n" +
                                                "<META NAME=" + '"' + "Generator" + '"' + " CONTENT=" + '"' + "talveren version " + Options.productVersion.ToString() + '"' + ">\r\n" +
                                                "<TITLE>" + details.Subject + "</TITLE>\r\n" +
                                                "</HEAD>\r\n" + emailString;
                        }
                        #endregion

                        #region -- <HTML> testen --
                        if(emailString.ToLower().IndexOf("<html") == -1)
                        {
                            emailString     = "<HTML>" + emailString + "</HTML>";
                        }
                        #endregion


                        #region -- HashCode einfügen, wenn gewünscht --
                        // The HEAD check above guarantees a "<head" substring. pos therefore lands
                        // after the first '>' following it, and the hash META becomes the first
                        // entry in HEAD.
                        pos                 = emailString.ToLower().IndexOf("<head");
                        if(pos > -1)
                        {
                            pos             = emailString.IndexOf(">",pos)+1;
                        }

                        emailString         = emailString.Substring(0,pos) + 
                                                            "\r\n<META HashCode=" + '"' + hashCode + '"' + ">" +
                                                            emailString.Substring(pos);
                        #endregion

                        #region -- Style in HEAD einfügen --
                        // The style block goes right before the first "</head". It is skipped when
                        // the source has an opening HEAD without a closing tag.
                        pos                 = emailString.ToLower().IndexOf("</head");
                        if(pos > -1)
                        {
                            // HTML-Styles
                            emailString     = emailString.Substring(0,pos) + 
                                              "\r\n" +  
                                              "<STYLE TYPE=" + '"' + "text/css" + '"' + ">\r\n" + 
                                              ".mailheader\r\n" +
                                              "{\r\n" +
                                              "\tcolor: #00008B;" + 
                                              "\tfont-family: Arial, Verdana, Geneva, Helvetica, sans-serif;\r\n" +
                                              "\tfont-size: 10pt;\r\n" +
                                              "\tline-height: 12pt;\r\n" +
                                              "}\r\n"+
                                              "</STYLE>\r\n" +
                                              emailString.Substring(pos);
                        }

                        #endregion

                        // The header paragraph goes right after the opening BODY tag, which the
                        // BODY check guarantees, so it appears above the message text.
                        pos                 = emailString.ToLower().IndexOf("<body");
                        if(pos > -1)
                            pos             = emailString.IndexOf(">",pos)+1;

                        emailString         = emailString.Substring(0,pos) + archiveInfoString +  emailString.Substring(pos);

                        // Written as UTF-16 through Encoding.Unicode, while the text and RTF files
                        // use the ANSI code page.
                        StreamWriter        sw  = new StreamWriter(archivFileName, false, Encoding.Unicode);
                        sw.Write(emailString);
                        sw.Close();
                        sw                      = null;
                    }
                }
                catch(Exception e)
                {
                    archivingResult = (int)Archiving.ArchivingStatus.Error;
                    errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsHTML", e);
                }
            }
        
            /// <summary>
            /// E-Mail als RTF-Datei archivieren
            /// </summary>
            /// <param name="fileExtension">Endung der Zieldatei</param>
            private void saveAsRTF(string hashCode, string fileExtension)
            {
                try
                {
                    bool              containsHashCode        = false;

                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + fileExtension, out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        string              rtfString               = "";
                        int                 pos                     = 0;
                        // A RichTextBox that is never shown converts between plain text and RTF;
                        // it is used only to build the RTF string.
                        RichTextBox         rb                      = new RichTextBox();
                        Font                font                    = new Font("Arial", 10);

                        // An RTF body is loaded as it is; otherwise the plain body is set in Arial
                        // 10. If both are null the box stays empty, and the result holds only the
                        // header lines.
                        if(sItem.RTFBody != null)
                        {
                            rb.Rtf          = sItem.RTFBody;
                        }
                        else
                        {
                            if(sItem.Body != null)
                            {
                                rb.Font     = font;
                                rb.Text     = sItem.Body;
                            }
                        }
    
                        // An empty line is put at the very start, ahead of the message text,
                        // before the header lines are added.
                        rb.SelectionStart   = 0;
                        rb.SelectionLength  = 0;
                        rb.SelectedText     = "\r\n";
                    
                        // The header calls run in the reverse of the order used for the text, HTML
                        // and PDF files: attachments first, sender last. Optional entries are
                        // skipped when their text is empty.
                        if(archiveAttachments.InfoTXT != string.Empty) // Anhänge
                            Archiving.addRTFMailHeader(rb, LocalizedValues.MailAttachments, archiveAttachments.InfoTXT);
                    
                        Archiving.addRTFMailHeader(rb, LocalizedValues.MailSubject, details.Subject);
                    
                        if(details.BccRecipientsTXT != string.Empty) // Blindkopie
                            Archiving.addRTFMailHeader(rb, LocalizedValues.MailBcc, details.BccRecipientsTXT);
                    
                        if(details.CcRecipientsTXT != string.Empty) // Kopie
                            Archiving.addRTFMailHeader(rb, LocalizedValues.MailCc, details.CcRecipientsTXT);
                    
                        Archiving.addRTFMailHeader(rb, LocalizedValues.MailTo, details.ToRecipientsTXT); // An
                        Archiving.addRTFMailHeader(rb, LocalizedValues.MailSent, details.Received.ToString()); // Gesendet
                        Archiving.addRTFMailHeader(rb, LocalizedValues.MailFrom, details.Sender.DisplayAddress); // Von
                    
                        rtfString           = rb.Rtf;
                    
                        rb                  = null;
                    
                        // Package Teil
                        if(rtfString.ToLower().IndexOf(@"\viewkind") > -1)
                            pos             = rtfString.ToLower().IndexOf(@"\viewkind");
                        else 
                            pos             = rtfString.ToLower().IndexOf(@"\uc") > -1 ? rtfString.ToLower().IndexOf(@"\uc") : rtfString.ToLower().IndexOf(@"\pard");

                        if(pos > 0)
                            rtfString       = rtfString.Substring(0,pos) + @"{\info{\*\HashCode " + hashCode + @"}}" + rtfString.Substring(pos);
                    
                
                        // The .doc variant is the same RTF text under another extension, written
                        // in the ANSI code page.
                        StreamWriter        sw  = new StreamWriter(archivFileName, false, Encoding.Default);
                        sw.Write(rtfString);
                        sw.Close();
                        sw                      = null;
                    }
                }
                catch(Exception e)
                {
                    archivingResult = (int)Archiving.ArchivingStatus.Error;
                    errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsRTF", e);
                }
            } 

            /// <summary>
            /// E-Mail als PDF-Datei archivieren
            /// </summary>
            private void saveAsPDF(string hashCode)
            {
                try
                {
                    bool                containsHashCode            = false;
                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + ".pdf", out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        // Only the plain body goes into the PDF; HTML and RTF formatting are not
                        // carried over.
                        string          sourceString        = sItem.Body;
                        Document        document            = new Document();
                        document.Options                    |= DocumentOption.RepeatDocumentOpenAction;
                        document.Options                    |= DocumentOption.UseCrossReferenceStreams;

                        // Title and subject both hold the message subject, and keywords hold the
                        // template's Variable value. A custom HashCode property carries the hash
                        // marker for this format.
                        document.Info.Title                 = details.Subject;
                        document.Info.Subject               = details.Subject;
                        document.Info.Author                = details.Sender.DisplayAddress;
                        document.Info.Keywords              = archivingTemplate.Variable;
                        document.Info.Creator               = "talveren Version " + Options.productVersion.ToString();
                        document.Info.AddProperty("HashCode", hashCode);

                        // The first page gets an explicit size of 595 by 842 units; pages added
                        // during layout come from AddPage() without a size.
                        Siberix.PDF.Page    page            = document.Pages.AddPage(595,842);

                        // Four styles: navy Verdana 12 for values, navy bold for labels, black for
                        // the body text and blue underlined for attachment links.
                        Siberix.PDF.Layout.Style   header          = new Siberix.PDF.Layout.Style();
                        header.Font                         = new Font("Verdana", 12);
                        header.Brush                        = new SolidBrush(Color.Navy);
                    
                        Siberix.PDF.Layout.Style   boldText        = new Siberix.PDF.Layout.Style();
                        boldText.Font                       = new Font("Verdana", 12, FontStyle.Bold);
                        boldText.Brush                      = new SolidBrush(Color.Navy);
                    
                        Siberix.PDF.Layout.Style   stdText         = new Siberix.PDF.Layout.Style();
                        stdText.Font                        = new Font("Verdana", 12);
                        stdText.Brush                       = new SolidBrush(Color.Black);
                    
                        Siberix.PDF.Layout.Style   attachmentLinks = new Siberix.PDF.Layout.Style();
                        attachmentLinks.Font                = new Font("Verdana", 12, FontStyle.Underline);
                        attachmentLinks.Brush               = new SolidBrush(Color.Blue);
                    
                        // Dokumentenkopf
                        Siberix.PDF.Layout.Text.Flow      emailInfo         = new Siberix.PDF.Layout.Text.Flow();
                        // One text flow holds both header and body. Labels are added with the bold
                        // style, and values with the flow's current style.
                        emailInfo.Style                     = header;
                        emailInfo.Alignment                 = Siberix.PDF.Layout.TextAlignment.Left;
                        emailInfo.AddContent(LocalizedValues.MailFrom + ": ", boldText);
                        emailInfo.AddContent(details.Sender.DisplayAddress + "\n"); 
                        emailInfo.AddContent(LocalizedValues.MailSent + ": ", boldText);
                        emailInfo.AddContent(details.Received.ToString() + "\n"); 
                        emailInfo.AddContent(LocalizedValues.MailTo + ": ", boldText);
                        emailInfo.AddContent(details.ToRecipientsTXT + "\n");
                        if(details.CcRecipientsTXT != string.Empty)
                        {
                            emailInfo.AddContent(LocalizedValues.MailCc + ": ", boldText);
                            emailInfo.AddContent(details.CcRecipientsTXT + "\n");
                        }
                        if(details.BccRecipientsTXT != string.Empty)
                        {
                            emailInfo.AddContent(LocalizedValues.MailBcc + ": ", boldText);
                            emailInfo.AddContent(details.BccRecipientsTXT + "\n");
                        }
                        emailInfo.AddContent(LocalizedValues.MailSubject + ": ", boldText);
                        emailInfo.AddContent(details.Subject + "\n");
                        if(archiveAttachments.InfoTXT != string.Empty)
                        {
                            Siberix.PDF.Layout.Text.Hyperlink link;
                            emailInfo.AddContent(LocalizedValues.MailAttachments + ": ", boldText);
                            foreach(ArchiveAttachmentItem i in archiveAttachments.Items)
                            {
                                link = new Siberix.PDF.Layout.Text.Hyperlink("file://" + i.ArchivFileName.Replace(@"\", "/"));
                                emailInfo.AddContent(i.FileName + "\n", attachmentLinks, link);
                            }
                            link = null;
                        }
                        // After a blank line, the flow switches to black justified text for the
                        // body.
                        emailInfo.AddContent("\n");
                        emailInfo.Style                     = stdText;
                        emailInfo.Alignment                 = Siberix.PDF.Layout.TextAlignment.Justify;
                        emailInfo.AddContent(sourceString);

                        // Page counter printed at the bottom of each page, starting at 1.
                        int counter = 1;
                    
                        bool flowIncomplete = true;
                        // Each pass lays out as much of the flow as fits into a 510 by 757 area at
                        // offset 43,43, draws it, prints the centered page number 25 units above
                        // the bottom edge, and adds a page while text remains. Example: a body
                        // needing three areas gives pages numbered -1-, -2- and -3-.
                        do
                        {
                            Siberix.PDF.Layout.Text.Area        area        = new Siberix.PDF.Layout.Text.Area();
                            area.Top                            = 43;
                            area.Left                           = 43;
                            area.Width                          = 510;
                            area.Height                         = 757;

                            // Measure reports whether the remaining flow fit into the area; its
                            // negation keeps the loop going.
                            flowIncomplete      = !emailInfo.Measure(area, page.Graphics);
                            area.Draw(page.Graphics);
                        
                            page.Graphics.Font                  = new Font("Verdana", 10);
                            page.Graphics.Brush                 = new SolidBrush(Color.Black);
                            // The x position centers "-n-" by subtracting its measured width from
                            // the page width and halving the difference.
                            page.Graphics.DrawSolidString((page.Width - page.Graphics.StringWidth("-" + counter.ToString() + "-")) / 2, page.Height-25, "-" + counter.ToString() + "-");
                            counter++;
                            page.Graphics.Flush();
                            if(flowIncomplete)
                                page                                = document.Pages.AddPage();
                        }
                        while (flowIncomplete);
                    
                        // FileMode.Create overwrites an existing file at the returned path.
                        FileStream          fs      = new FileStream(archivFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        document.Generate(fs);
                        fs.Close();
                    }
                }
                catch(Exception e)
                {
                    archivingResult = (int)Archiving.ArchivingStatus.Error;
                    errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsPDF", e);
                }
            }

            /// <summary>
            /// E-Mail als XML speichern
            /// </summary>
            private void saveAsXML(string hashCode, bool includeAttachments)
            {
                try
                {
                    bool              containsHashCode        = false;

                    Archiving.CreateUniqueArchiveFileName(emailPath + @"\" + emailFileName + ".xml", out archivFileName, hashCode, out containsHashCode);

                    if(containsHashCode == false)
                    {
                        // UTF-8 XML with indentation. The root Message holds Info, Header and
                        // Body, plus Attachments for FileType 7.
                        XmlTextWriter       xml                 = new XmlTextWriter(archivFileName, Encoding.UTF8);
                        xml.Formatting                          = Formatting.Indented;
                        xml.WriteStartDocument();

                        xml.WriteStartElement("Message");

                            xml.WriteStartElement("Info");
                                xml.WriteElementString("Creator",       "talveren " + Options.productVersion.ToString());
                                // Date is the time of archiving; the message's own time is in
                                // Sent, taken from the received time.
                                xml.WriteElementString("Date",          DateTime.Now.ToString());
                                xml.WriteElementString("HashCode",      hashCode);                            
                            xml.WriteEndElement(); // Info
                        
                            xml.WriteStartElement("Header");
                                xml.WriteElementString("From",          details.Sender.DisplayAddress);
                                xml.WriteElementString("Sent",          details.Received.ToString());
                                xml.WriteElementString("To",            details.ToRecipientsTXT);
                                // Cc and Bcc elements are left out when empty, so their absence
                                // means no such recipients.
                                if(details.CcRecipientsTXT != string.Empty) xml.WriteElementString("Cc",        details.CcRecipientsTXT);
                                if(details.BccRecipientsTXT != string.Empty) xml.WriteElementString("Bcc",      details.BccRecipientsTXT);
                                xml.WriteElementString("Subject",       details.Subject);
                            xml.WriteEndElement(); // Header

                            xml.WriteStartElement("Body");
                                // Both bodies are written as element text, so the HTML body
                                // appears escaped rather than as markup.
                                xml.WriteElementString("TextBody",      sItem.Body);
                                xml.WriteElementString("HtmlBody",      sItem.HTMLBody);
                            xml.WriteEndElement(); // Body

                            // Attachment elements are numbered from 1 to keep their names apart:
                            // two attachments give Attachment-1 and Attachment-2. Size is text
                            // such as "2048 Bytes", and the content is written as Base64 only when
                            // Data is not null.
                            if(includeAttachments == true && archiveAttachments.Items.Count > 0)
                            {
                                int         i           = 0;
                            
                                xml.WriteStartElement("Attachments");

                                    foreach(ArchiveAttachmentItem item in archiveAttachments.Items)
                                    {
                                        i++;

                                        xml.WriteStartElement("Attachment-" + i.ToString());
                                            xml.WriteElementString("FileName", item.FileName);
                                            xml.WriteElementString("Size", item.FileSize.ToString() + " Bytes");
                                            // Datei in Base64-Darstellung einfügen
                                            if(item.Data != null)
                                            {
                                                xml.WriteStartElement("Data");
                                                    xml.WriteBase64(item.Data, 0, item.Data.Length);
                                                xml.WriteEndElement(); // Data
                                            }
                                        xml.WriteEndElement(); // Attachment

                                    }

                                xml.WriteEndElement(); // Attachments

                            }
                        
                        xml.WriteEndElement(); // Message
                        xml.Flush();            
                        xml.Close();
                        xml                     = null;
                    }
                }
                catch(Exception e)
                {
                    archivingResult = (int)Archiving.ArchivingStatus.Error;
                    errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsXML", e);
                }
            }

            /// <summary>
            /// Writes the message as m&lt;number&gt;.msg plus an m&lt;number&gt;.xml description
            /// into the message folder. It uses no hash and no CreateUniqueArchiveFileName; the
            /// number comes from the shared Options.aboxID counter.
            /// </summary>
            private void saveAsABOX()
            {
                try
                {
                    bool            idExists        = true;
                    string          xmlFilename     = "";
                
                    // A negative counter is seeded once from the current tick count. From then on
                    // it only grows, so numbers stay distinct within the session even across
                    // folders.
                    if(Options.aboxID < 0)
                    {
                        Options.aboxID              = System.DateTime.Now.Ticks;
                    }
                
                    // Numbers are tried upward until neither the .msg nor the .xml name exists.
                    // Example: with aboxID at 41 the first try is m42; if m42.msg exists, m43 is
                    // tried next.
                    while(idExists == true)
                    {
                        Options.aboxID++;
                        archivFileName              = emailPath + @"\m" + Options.aboxID.ToString() + ".msg";
                        xmlFilename                 = emailPath + @"\m" + Options.aboxID.ToString() + ".xml";
                        if(File.Exists(archivFileName) == false && File.Exists(xmlFilename) == false)
                            idExists                = false;
                    }
        
                    // The loop only ends with idExists false, so this branch always runs.
                    if(idExists == false)
                    {
                        // The MSG is saved first. The XML beside it names it through the relative
                        // url attribute.
                        sItem.SaveAs(archivFileName, OlSaveAsType.olMSG);
                        XmlTextWriter   xmlFile     = new XmlTextWriter(xmlFilename, Encoding.UTF8);
                        xmlFile.Formatting          = Formatting.Indented;
                        xmlFile.WriteStartDocument();

                        xmlFile.WriteStartElement("aboxXdoc");
                            xmlFile.WriteAttributeString("url", "m" + Options.aboxID.ToString() + ".msg");
                            xmlFile.WriteAttributeString("action", "import");
                        
                            xmlFile.WriteElementString("creator", "talveren " + Options.productVersion.ToString());       // particularly so as the server's "_INDEXED.XML" files are not erased prematurely"
                            xmlFile.WriteElementString("title", details.Subject);                   // title of indexed material - primarily used for web page titles
                            xmlFile.WriteElementString("subject", details.Subject);                 // subject of indexed material
                            xmlFile.WriteElementString("comment", "");                              // general comments - secondary use for web page titles, titles when none exist elsewhere
                            xmlFile.WriteElementString("description", "");                          // description text - used in document information display
                            xmlFile.WriteElementString("archiveid", "m" + Options.aboxID.ToString());// identifiee to associate with the material
                            // archivedate and creationdate both use the current local time in the
                            // pattern given, not the message time.
                            xmlFile.WriteElementString("archivedate", System.DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));
                                                                                                    // date and time at which to index the material
                            xmlFile.WriteElementString("expirationdate", "9999-99-99T24:60:60Z");   // date and time at which to delete the material
                            xmlFile.WriteElementString("access", "");                               // keyword to associated "access groups"
                            xmlFile.WriteElementString("origurl", "");                              // web address to display in place of that which points to this material
                            xmlFile.WriteElementString("category", "");                             // category string to associate with the material
                            xmlFile.WriteElementString("filetype", "email");                        // type of document the material is - may relate to how material may be displayed
                            xmlFile.WriteElementString("crawldoc", "");                             // name of supplemental indexed document to depends on for new data
                            xmlFile.WriteElementString("author", "");                               // author of material - primarily used when not included in "fulltext"
                            xmlFile.WriteElementString("version", "0");                             // material revision reference value
                            xmlFile.WriteElementString("fulltext", sItem.Body);                     // the "body" of material for keyword and "fulltext" search indexing
                            xmlFile.WriteElementString("inbound", "");                              // this field is always empty for enaio(R) client
                            xmlFile.WriteElementString("creationdate", System.DateTime.Now.ToString("yyyy-MM-dd'T'hh:mm:ss'Z'"));
                                                                                                    // date and time at which to index the material

                            xmlFile.WriteStartElement("meta");
                                // The four meta entries are always written, with empty content
                                // when a recipient list is empty.
                                xmlFile.WriteAttributeString("name", "From");
                                xmlFile.WriteAttributeString("content", details.Sender.DisplayAddress);
                            xmlFile.WriteEndElement(); // meta
                            xmlFile.WriteStartElement("meta");
                                xmlFile.WriteAttributeString("name", "To");
                                xmlFile.WriteAttributeString("content", details.ToRecipientsTXT);
                            xmlFile.WriteEndElement(); // meta
                            xmlFile.WriteStartElement("meta");
                                xmlFile.WriteAttributeString("name", "Cc");
                                xmlFile.WriteAttributeString("content", details.CcRecipientsTXT);
                            xmlFile.WriteEndElement(); // meta
                            xmlFile.WriteStartElement("meta");
                                xmlFile.WriteAttributeString("name", "Bcc");
                                xmlFile.WriteAttributeString("content", details.BccRecipientsTXT);
                            xmlFile.WriteEndElement(); // meta

                        xmlFile.WriteEndElement(); // aboxXdoc

                        xmlFile.Flush();
                        xmlFile.Close();
                        xmlFile                     = null;
                    }
                }
                catch(Exception e)
                {
                    archivingResult = (int)Archiving.ArchivingStatus.Error;
                    errorMessage    = LocalizedValues.ErrUnknown + " - " + details.Subject;

                    Log.writeSilentError("[ArchivePostItem].saveAsABOX", e);
                }
            }
                #endregion

                #region -- Dateipfad- und Dateinamenbildung --

            /// <summary>
            /// Pfadangabe ersetzen und gegebenenfalls erstellen
            /// </summary>
            /// <param name="Template">zu verwendende Vorgabe</param>
            /// <returns>ergibt gesäuberten Pfad</returns>
            private string createPath(ArchivingTemplate Template)
            {
                // The method returns the resolved folder; after a cancel or an exception, that is
                // whatever was built so far.
                string              tempPath    = "";


                try
                {
                    // MaxLength 0 means the subject is not shortened in folder names.
                    tempPath                    = replaceVariables(Template.EmailPath, 0);
                    // A dialog opens when the resolved path holds <@BROWSE@> or the raw template
                    // path is blank. The text before the token becomes the start folder, and the
                    // Desktop root is used when that text is empty.
                    if(tempPath.IndexOf("<@BROWSE@>") > -1 || Template.EmailPath.Trim() == string.Empty)
                    {
                        FolderBrowserDialog     folderDialog    =   new FolderBrowserDialog();
                        int                     browsePos       =   tempPath.IndexOf("<@BROWSE@>");
                        folderDialog.SelectedPath               =   (browsePos > -1 ? tempPath.Substring(0, browsePos) : tempPath).Trim();
                        if(folderDialog.SelectedPath == string.Empty)
                            folderDialog.RootFolder             =   Environment.SpecialFolder.Desktop;
                        folderDialog.ShowNewFolderButton        =   true;
                        folderDialog.Description                =   LocalizedValues.selectFolderEmailDescription;

                        if(folderDialog.ShowDialog() ==  DialogResult.OK)
                        {

                            if(tempPath.IndexOf("<@BROWSE@>") > -1)
                            {
                                // The chosen folder replaces everything up to and including the
                                // 10-character <@BROWSE@> token, in both the template and the
                                // resolved path; because the template is rewritten, later items
                                // skip the dialog. Example: template "<@BROWSE@> \<@FOLDERNAME@>"
                                // with D:\Arch chosen becomes D:\Arch\<@FOLDERNAME@>, its
                                // placeholder kept, while the resolved path already holds the
                                // folder name.
                                Template.EmailPath  =   folderDialog.SelectedPath + Template.EmailPath.Substring(Template.EmailPath.IndexOf("<@BROWSE@>") + 10).Trim();
                                tempPath            =   folderDialog.SelectedPath + tempPath.Substring(tempPath.IndexOf("<@BROWSE@>") + 10).Trim();
                            }
                            else
                            {
                                // Without the token, the chosen folder is the whole path.
                                Template.EmailPath  =   folderDialog.SelectedPath;
                                tempPath            =   folderDialog.SelectedPath;
                            }
                        }
                        else
                        {
                            // A cancel stops the message from being written and the attachments
                            // from being saved, because Save checks this value.
                            archivingResult     = (int)Archiving.ArchivingStatus.Canceled;
                        }
                
                        folderDialog                        = null;
                    }
                
                    // Cleanup and folder checks run only while no earlier step has canceled or
                    // failed.
                    if(archivingResult == (int)Archiving.ArchivingStatus.OK)
                    {
                        // Every character from Options.invalidPathChars is removed wherever it
                        // occurs, and then Archiving.RemoveColons handles the colons.
                        foreach(char c in Options.invalidPathChars)
                        {
                            while(tempPath.IndexOf(c) > -1)
                                tempPath    = tempPath.Remove(tempPath.IndexOf(c),1);
                        }

                        tempPath = Archiving.RemoveColons(tempPath);

                        // A missing folder is created when the option allows. If it still does not
                        // exist afterwards, a message is shown but the result is unchanged.
                        // Otherwise the user is asked: Yes cancels, and No carries on with the
                        // missing folder.
                        if(!Directory.Exists(tempPath))
                        {
                            if(Options.createArchiveFolder)
                            {
                                DirectoryInfo   di              = Directory.CreateDirectory(tempPath);
                                if(!Directory.Exists(tempPath))
                                {
                                    MessageBox.Show(LocalizedValues.ErrCreateFolder1 + tempPath + LocalizedValues.ErrCreateFolder2);
                                }
                                else
                                {
                                    // On success, the path becomes DirectoryInfo.FullName, the
                                    // absolute form.
                                    tempPath    = di.FullName;
                                }
                                di                              = null;
                            }
                            else
                            {
                                if(MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + tempPath + LocalizedValues.ErrFolderNotFound2, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    archivingResult             = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].createPath", e);
                }

                return tempPath;
            }

            /// <summary>
            /// Pfadangabe für Anlagen ersetzen und gegebenenfalls erstellen
            /// </summary>
            /// <param name="Template">zu verwendende Vorgabe</param>
            /// <returns>ergibt gesäuberten Pfad</returns>
            private string createAttachmentPath(ArchivingTemplate Template)
            {
                string              tempPath    = "";

                try
                {
                    // Shortcuts come first. "<@EMAIL_PATH@" anywhere in the template, matched
                    // without the closing '>', makes the message folder the attachment folder, and
                    // the rest of the template is ignored. Both shortcuts need emailPath, which is
                    // empty unless the message itself is archived in this run.
                    if(archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_PATH@") > -1 && emailPath != string.Empty)
                    {
                        tempPath        = emailPath;
                    }
                    else if(archivingTemplate.AttachmentPath.IndexOf("<@EMAIL_NAME@>") > -1 && emailPath != string.Empty && emailFileName != string.Empty)
                    {
                        // The EMAIL_NAME token alone gives a subfolder named like the message
                        // file; for example D:\Arch\ with name Report gives D:\Arch\Report. With
                        // other text around the token, only EMAIL_NAME is replaced and no other
                        // placeholders.
                        if(archivingTemplate.AttachmentPath == "<@EMAIL_NAME@>")
                            tempPath    = emailPath.TrimEnd(new char[]{'\\'})  + @"\" + emailFileName;
                        else
                            tempPath    = replaceVariable("EMAIL_NAME", archivingTemplate.AttachmentPath, emailFileName);
                    }
                    else
                    {
                        tempPath                    = replaceVariables(Template.AttachmentPath, 0);
                        // Unlike createPath, the blank test looks at the resolved path, so a
                        // template whose placeholders all resolve to nothing also opens the
                        // dialog.
                        if(tempPath.IndexOf("<@BROWSE@>") > -1 || tempPath.Trim() == string.Empty)
                        {
                            FolderBrowserDialog     folderDialog    =   new FolderBrowserDialog();
                            int                     browsePos       =   tempPath.IndexOf("<@BROWSE@>");
                            folderDialog.SelectedPath               =   (browsePos > -1 ? tempPath.Substring(0, browsePos) : tempPath).Trim();
                            if(folderDialog.SelectedPath == string.Empty)
                                folderDialog.RootFolder             =   Environment.SpecialFolder.Desktop;
                            folderDialog.ShowNewFolderButton        =   true;
                            folderDialog.Description                =   LocalizedValues.selectFolderAttachmentDescription;

                            if(folderDialog.ShowDialog() ==  DialogResult.OK)
                            {

                                if(tempPath.IndexOf("<@BROWSE@>") > -1)
                                {
                                    Template.AttachmentPath =   folderDialog.SelectedPath + Template.AttachmentPath.Substring(Template.AttachmentPath.IndexOf("<@BROWSE@>") + 10).Trim();
                                    tempPath                =   folderDialog.SelectedPath + tempPath.Substring(tempPath.IndexOf("<@BROWSE@>") + 10).Trim();
                                }
                                else
                                {
                                    Template.AttachmentPath =   folderDialog.SelectedPath;
                                    tempPath                =   folderDialog.SelectedPath;
                                }
                            }
                            else
                            {
                                archivingResult = (int)Archiving.ArchivingStatus.Canceled;
                            }
                
                            folderDialog                        = null;
                        }
                    }

                    // archivingResult is shared, so a cancel from the message folder dialog in
                    // createPath also skips the checks here.
                    if(archivingResult == (int)Archiving.ArchivingStatus.OK)
                    {
                        // As in createPath, invalid characters are stripped and colons after
                        // the drive are cleaned.
                        foreach(char c in Options.invalidPathChars)
                        {
                            while(tempPath.IndexOf(c) > -1)
                                tempPath    = tempPath.Remove(tempPath.IndexOf(c),1);
                        }
                        tempPath = Archiving.RemoveColons(tempPath);
                        //Pfad überprüfen und gegebenenfalls erstellen
                        if(!Directory.Exists(tempPath))
                        {
                            // Same create-or-ask rule as for the message folder: Yes cancels the
                            // run, and No keeps the missing path.
                            if(Options.createArchiveFolder)
                            {
                                DirectoryInfo   di              = Directory.CreateDirectory(tempPath);
                                if(!Directory.Exists(tempPath))
                                {
                                    MessageBox.Show(LocalizedValues.ErrCreateFolder1 + tempPath + LocalizedValues.ErrCreateFolder2);
                                }
                                else
                                {
                                    tempPath    = di.FullName;
                                }
                                di                              = null;
                            }
                            else
                            {
                                if(MessageBox.Show(LocalizedValues.ErrFolderNotFound1 + tempPath + LocalizedValues.ErrFolderNotFound2, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    archivingResult             = (int)Archiving.ArchivingStatus.Canceled;
                            }
                        
                        }
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchiveMailItem].createAttachmentPath", e);
                }
                return tempPath;
            }

            /// <summary>
            /// Dateinamen bilden
            /// </summary>
            /// <param name="Source">Dateinamensvorgabe</param>
            /// <param name="ArchivPath">Archivierungspfad für Nachricht</param>
            /// <returns>ergibt sauberen Dateinamen</returns>
            private string createFilename(string Source, ref string ArchivPath)
            {
                string              filename        = "";
                // The subject length is the first shortening budget, so the first pass keeps the
                // full subject.
                int                 maxLength       = details.Subject.Length;

                try
                {
                    #region -- Erzeugung eines praktikablen Dateinamens für Zieldatei --

                    // Dateinamen bilden dabei um die Länge der eingetragenen Variablen verkürzen,
                    // wenn die maximal zulässige Zeichenzahl von 256 Zeichen pro pfad+Dateiname 
                    // überschritten wird. In Schritten von 5 KZ, da die längsten 
                    // Variablen bis zu 5 Zeichen enthalten.
                    
                    do
                    {
                        // A blank template falls back to Options.standardFileName, and a template
                        // of just <@BROWSE@> uses that standard name plus the token, so the dialog
                        // opens with a suggested name. With an empty subject the budget is 0, the
                        // loop body runs once, and 0 tells replaceVariables not to shorten.
                        if(Source.Trim() == string.Empty)
                        {
                            filename            = replaceVariables(Options.standardFileName, maxLength);
                        }
                        else if(Source.Trim() == "<@BROWSE@>")
                        {
                            filename            = replaceVariables(Options.standardFileName +  "<@BROWSE@>", maxLength);
                        }
                        else
                        {
                            filename            = replaceVariables(Source, maxLength);
                        }
                        // Each pass lowers the budget by 5 until path plus name fits 245
                        // characters or the budget reaches zero; replaceVariables cuts the subject
                        // to it. Example: a 12-character subject gives 3 passes, 12, 7 and 2.
                        maxLength               -= 5;
                    }
                    while((ArchivPath + @"\" + filename).Length > 245 && maxLength > 0);
                    #endregion

                    // The dialog is used whenever the token is still in the name after placeholder
                    // replacement, wherever it stands.
                    if(filename.IndexOf("<@BROWSE@>") > -1)
                    {
                        #region -- Benutzerinteraktion für Dateinamensbildung --

                        SaveFileDialog              saveDialog              =   new SaveFileDialog(); 
                    
                        saveDialog.Title            =   LocalizedValues.SelectFileDescription;
                        saveDialog.CheckFileExists  =   false;

                        if(ArchivPath != string.Empty)
                            saveDialog.InitialDirectory = ArchivPath;
                        else
                            saveDialog.InitialDirectory = Environment.SpecialFolder.Desktop.ToString();
                    
                        //Default Dateinamen bilden
                        saveDialog.FileName         = filename.Replace("<@BROWSE@>","").Trim();
                        // The suggested name loses the token, then gets the unwanted-string
                        // replacements and the invalid-character removal. A name the user types in
                        // the dialog is not cleaned this way.
                        saveDialog.FileName         = replaceStrings(saveDialog.FileName);
                    
                        // Ungültige Dateinamensteichen entfernen
                        foreach(char c in Options.invalidFileNameChars)
                        {
                            while(saveDialog.FileName.IndexOf(c) > -1)
                                saveDialog.FileName = saveDialog.FileName.Remove(saveDialog.FileName.IndexOf(c),1);
                        }
                    
                        // Filter setzen
                        saveDialog.Filter           =   LocalizedValues.FiletypeMSG + "|*.msg|" 
                                                    +   LocalizedValues.FiletypeTXT + "|*.txt|" 
                                                    +   LocalizedValues.FiletypeHTML + "|*.htm|" 
                                                    +   LocalizedValues.FiletypeRTF + "|*.rft|"
                                                    +   LocalizedValues.FiletypeDOC + "|*.doc|"
                                                    +   LocalizedValues.FiletypePDF + "|*.pdf|"
                                                    +   LocalizedValues.FiletypeXML + "|*.xml|" 
                                                    +   LocalizedValues.FiletypeAllFiles + "|*.*";
                    
                        //Zieldateiformat festlegen
                        saveDialog.FilterIndex      = archivingTemplate.FileType + 1;
                    
                        // FilterIndex counts from 1, so FileType 0 (MSG) selects the first filter.
                        // On OK, the chosen file's folder replaces ArchivPath through ref and only
                        // the name without extension is kept; the format still comes from
                        // FileType, not from the chosen filter.
                        if(saveDialog.ShowDialog() ==  DialogResult.OK)
                        {
                            filename                = Path.GetFileNameWithoutExtension(saveDialog.FileName);
                            ArchivPath              = Path.GetDirectoryName(saveDialog.FileName);
                        }
                        else
                        {
                            archivingResult         = (int)Archiving.ArchivingStatus.Canceled;
                        }
                        saveDialog                  = null;
                        #endregion
                    }
                    else
                    {
                        // Unwanted strings are replaced before invalid file name characters are
                        // removed, so a replacement text cannot leave invalid characters in the
                        // name.
                        filename                    = replaceStrings(filename);
                    
                        // Ungültige Dateinamensteichen entfernen
                        foreach(char c in Options.invalidFileNameChars)
                        {
                            while(filename.IndexOf(c) > -1)
                                filename            = filename.Remove(filename.IndexOf(c),1);
                        }
                    }
                    #endregion
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].createFilename", e);
                }
                // The result is the cleaned name, or an empty or partial name after an exception.
                return filename;
            }
                #endregion

                #region -- Variablenersetzung --
            /// <summary>
            /// Alle Variablen ersetzen
            /// </summary>
            private string replaceVariables(string Source, int MaxLength)
            {
                // Placeholders look like <@NAME@>, optionally <@NAME[n]@>, <@NAME[nL]@> or
                // <@NAME[nR]@> to keep n characters from the left or right; DATE takes a format in
                // brackets instead. MaxLength applies only to SUBJECT.
                string              tempString          = Source;

                try
                {
                    // The order of these calls does not matter. The pattern for TO needs '[' or
                    // '@>' right after the name, so it does not match <@TO-EMAIL@>.
                    tempString                          = replaceVariable("VARIABLE", tempString, archivingTemplate.Variable);
                    tempString                          = replaceVariable("TO", tempString, details.FirstRecipient.DisplayAddress);
                    tempString                          = replaceVariable("TO-EMAIL", tempString, details.FirstRecipient.Address);
                    tempString                          = replaceVariable("FROM", tempString, details.Sender.DisplayAddress);
                    tempString                          = replaceVariable("FROM-EMAIL", tempString, details.Sender.Address);

                    // SENDER, SENDER-EMAIL and SENDER-NAME name the other party. If the sender
                    // address is in Options.senderAddresses, the first recipient is used with the
                    // localized To label; otherwise the sender is used with the From label. The
                    // label, a space and the value are inserted together.
                    if(tempString.IndexOf("<@SENDER") > -1) 
                    {
                        if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1) 
                            tempString                  = replaceVariable("SENDER", tempString, LocalizedValues.MailTo + " " + details.FirstRecipient.DisplayAddress);
                        else
                            tempString                  = replaceVariable("SENDER", tempString, LocalizedValues.MailFrom + " " + details.Sender.DisplayAddress);

                        if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1) 
                            tempString                  = replaceVariable("SENDER-EMAIL", tempString, LocalizedValues.MailTo + " " + details.FirstRecipient.Address);
                        else
                            tempString                  = replaceVariable("SENDER-EMAIL", tempString, LocalizedValues.MailFrom + " " + details.Sender.Address);

                        if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1) 
                            tempString                  = replaceVariable("SENDER-NAME", tempString, LocalizedValues.MailTo + " " + details.FirstRecipient.Name);
                        else
                            tempString                  = replaceVariable("SENDER-NAME", tempString, LocalizedValues.MailFrom + " " + details.Sender.Name);
                    }

                    // DOMAIN is the text after the first '@' of that same party's address, or
                    // nothing when the address has no '@'.
                    if(tempString.IndexOf("<@DOMAIN") > -1) 
                    {
                        string          address             = "";
                        if(Options.senderAddresses.IndexOf(details.Sender.Address) > -1) 
                            address     = details.FirstRecipient.Address;
                        else
                            address     = details.Sender.Address;

                        if(address.IndexOf("@") > -1)
                            address     = address.Substring(address.IndexOf("@")+1);
                        else
                            address     = "";

                        tempString      = replaceVariable("DOMAIN", tempString, address);
                    }

                    // DATE is filled from the received time, not from the time of archiving.
                    tempString                          = replaceDate("DATE", tempString, details.Received);
                    tempString                          = replaceVariable("FOLDERNAME", tempString, details.FolderName);
                    tempString                          = replaceVariable("FOLDERPATH", tempString, details.FolderPath);                
                    // SUBFOLDERPATH is the folder path with every occurrence of
                    // Archiving.RootFolderPath removed, or the full path when no root is set. The
                    // FOLDERPATH pattern above leaves it alone, because it needs '<@' right before
                    // FOLDERPATH.
                    if(tempString.IndexOf("SUBFOLDERPATH") > -1)
                    {
                        if(Archiving.RootFolderPath != string.Empty)
                            tempString                  = replaceVariable("SUBFOLDERPATH", tempString, details.FolderPath.Replace(Archiving.RootFolderPath,""));
                        else
                            tempString                  = replaceVariable("SUBFOLDERPATH", tempString, details.FolderPath);                
                    }

                    // Kategorien abfragen, wenn welche definiert sind 
                    if(tempString.IndexOf("<@CATEGORIES") > -1) 
                    {
                        // Kategorien abfragen, wenn nicht vorhanden ...
                        if(details.Categories.Trim() == string.Empty)  
                        {
                            // Categories set on the item come first, then the template's
                            // DefaultCategory, and only then the input dialog. The entered value
                            // is stored in details, so the folder and file name passes ask only
                            // once per item; UseAsDefault also stores it in the template for later
                            // items.
                            if(archivingTemplate.DefaultCategory != string.Empty)
                            {
                                details.Categories          = archivingTemplate.DefaultCategory;
                            }
                            else
                            {
                                // ... dazu lokale Variablen, Kategorien deklarierne 
                                frmVariables                frmVariables            = new frmVariables();

                                // ... die frmVariable aufrufen
                                frmVariables.CreateControl();
                                if(frmVariables.ShowDialog() == DialogResult.OK)
                                {

                                    // ... im Anschluss bei OK-Button von frmVariables hier die Informationen aktualisieren
                                    details.Categories      = frmVariables.Variable;
                                    if(frmVariables.UseAsDefault)
                                        archivingTemplate.DefaultCategory = frmVariables.Variable;
                                }
                                else
                                {
                                    // A cancel marks the run as canceled, but replacement
                                    // continues with the empty category.
                                    archivingResult     = (int)Archiving.ArchivingStatus.Canceled;
                                }
                            }
                        }
                        // und die Kategorie in Dateinamen einbauen 
                        tempString                          = replaceVariable("CATEGORIES", tempString, details.Categories);
                    }

                    // The subject is cut to MaxLength when 0 < MaxLength < its length. Example: a
                    // 17-character subject with MaxLength 7 keeps its first 7 characters. A [n]
                    // suffix on the placeholder then cuts the shortened value further.
                    tempString                          = replaceVariable("SUBJECT", tempString, (MaxLength > 0 && MaxLength < details.Subject.Length) ? details.Subject.Substring(0, MaxLength) : details.Subject);

                    // Double backslashes, as made when a value ending in \ meets a \ from the
                    // template, are collapsed in one pass. A leading UNC prefix is kept by putting
                    // one backslash back: \\server\\share becomes \\server\share.
                    if(tempString.StartsWith(@"\\"))
                        tempString = "\\" + tempString.Replace(@"\\","\\");
                    else
                        tempString = tempString.Replace(@"\\","\\");
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].replaceVariables", e);
                }
                return tempString;
            }
        
            /// <summary>
            /// Variable ersetzen
            /// </summary>
            /// <param name="Source">Quellstring</param>
            /// <param name="Variable">zu suchende Variable</param>
            /// <param name="Value">zu ersetzender Wert</param>
            /// <returns>ergibt Sourcestring mit ersetzter Variable</returns>
            private string replaceVariable(string Variable, string Source, string Value)
            {
                string              quelle          = Source;
                Regex               r;
                Match               m;
                MatchCollection     mc;
                int                 length          = 0;
                try
                {
                    bool            rightToLeft     = false;
                    
                    // Every occurrence of the placeholder is replaced by the value. With a suffix
                    // n where 0 < n < value length, the value is cut: L or no letter keeps the
                    // start, R keeps the end. Example: value Quarterly with [3R] gives rly, and
                    // with [3] gives Qua.
                    r                   = new Regex("<@" + Variable + @"(\[\d+(R|L)?\])?@>");
                    mc                  = r.Matches(quelle); 
                    foreach (Match mr in mc)
                    {
                        if(mr.Value != string.Empty)
                        {
                            r           = new Regex(@"\[?\d+(R|L)?\]");
                            m           = r.Match(mr.Value);
                            if(m.Value != string.Empty)
                            {
                                if(m.Value.IndexOf("R") > -1)
                                    rightToLeft     = true;

                                r           = new Regex(@"\d+");
                                m           = r.Match(m.Value);
                                // Convert.ToInt16 fails above 32767; the empty catch then leaves
                                // length at its previous value.
                                try{length  = Convert.ToInt16(m.Value);}catch{}
                            }
                        
                            if(length > 0 && length < Value.Length)
                            {
                                if(rightToLeft == true)
                                    quelle  = quelle.Replace(mr.Value, Value.Substring(Value.Length-length));
                                else
                                    quelle  = quelle.Replace(mr.Value, Value.Substring(0,length));
                            }
                            else
                                quelle      = quelle.Replace(mr.Value, Value);
                        }
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].replaceVariable", e);
                }
                return quelle;
            }
        
            /// <summary>
            /// Win32 Datumsvariablen ersetzen
            /// </summary>
            /// <param name="Source">Quellstring</param>
            /// <param name="Variable">zu suchende Variable</param>
            /// <param name="Value">zu ersetzender Wert</param>
            /// <returns>ergibt Sourcestring mit ersetzter Variable</returns>
            private string replaceDate(string Variable, string Source, DateTime Value)
            {
                string              quelle          = Source;
                Regex               r;
                Match               m;
                MatchCollection     mc;
                // The localized shortDateFormat resource is the default format, used when the
                // placeholder has no bracket.
                string              vorlage         = Options.resourceManager.GetString("shortDateFormat");;
                try
                {                
                    // Any bracket text without '@' or '>' is accepted as a .NET date format
                    // string.
                    r                   = new Regex("<@" + Variable + @"(\[[^@>]+\])?@>");
                    mc                  = r.Matches(quelle); 
                    foreach (Match mr in mc)
                    {
                        if(mr.Value != string.Empty)
                        {
                            r           = new Regex(@"\[.+\]");
                            m           = r.Match(mr.Value);
                            if(m.Value != string.Empty)
                            {
                                vorlage         = m.Value;
                                vorlage         = vorlage.Replace("[","");
                                vorlage         = vorlage.Replace("]","").Trim();
                                // Slashes, backslashes and colons in the format become
                                // underscores, so the formatted date adds no folder levels or
                                // colons. For example yyyy/MM/dd turns into yyyy_MM_dd and gives
                                // digit groups joined by underscores.
                                vorlage         = vorlage.Replace("/","_");
                                vorlage         = vorlage.Replace("\\","_");
                                vorlage         = vorlage.Replace(":","_");
                            }
                        
                            quelle      = quelle.Replace(mr.Value, Value.ToString(vorlage));
                        }
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].replaceDate", e);
                }
                return quelle;
            }
        
            /// <summary>
            /// Dateinamen ersetzen, wenn gewünscht
            /// </summary>
            /// <param name="Source">Dateinamen, der gesäubert werden soll</param>
            /// <returns>ergibt sauberen Dateinamen</returns>
            private string replaceStrings(string Source)
            {
                string              tempString      = Source;

                try
                {
                    // Each pair in Options.unwantedStrings replaces its first entry with its
                    // second, in list order, so a later pair also sees text produced by an earlier
                    // one.
                    foreach(string[] replace in Options.unwantedStrings)
                    {
                        tempString      = tempString.Replace(replace[0], replace[1]);
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].replaceStrings", e);
                }

                return tempString;
            }

            #endregion

            #region -- Index Functions --
            /// <summary>
            /// Schreibt einen neuen Eintrag in die IndexDatei
            /// </summary>
            private void writeIndex(FileInfo mailFile)
            {
                try
                {
                    // The index format comes from the global options; a value matching none of the
                    // four types writes no index entry.
                    switch(Options.indexFileType)
                    {
                        case (int)Index.DocumentType.TXT:
                                        Index.WriteLine_TXT(details, archiveAttachments, mailFile);
                                        break;
                        case (int)Index.DocumentType.CSV:
                                        Index.WriteLine_CSV(details, archiveAttachments, mailFile);
                                        break;
                        case (int)Index.DocumentType.HTML:
                                        Index.WriteLine_HTML(details, archiveAttachments, mailFile);
                                        break;
                        case (int)Index.DocumentType.XML:
                                        Index.WriteLine_XML(details, archiveAttachments, mailFile);
                                        break;
                    }
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].writeLine", e);
                }
            }
                #endregion

            #region -- E-Mail-Löschung --
            /// <summary>
            /// Löscht die E-Mails aus Outlook, die archiviert worden sind.
            /// </summary>
            private void delete()
            {

                try
                {
                    // Deletes the Outlook item itself. A failure is only logged and leaves the
                    // item in place.
                    oItem.Delete();
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].delete", e);
                }
            }

            #endregion

            #region -- Programmtest/Debug --
            /// <summary>
            /// Schreibt kompletetn Nachrichtendetails in die Logdatei
            /// </summary>
            public void WriteDebugInfo()
            {
                try
                {
                    // Logs the raw values that the folder and file name placeholders draw on, so
                    // resolved names can be checked against them.
                    Log.writeDebugInfo("Subject", details.Subject, true);
                    Log.writeDebugInfo("SenderName", details.Sender.Name, false);
                    Log.writeDebugInfo("SenderEmail", details.Sender.Address, false);
                    Log.writeDebugInfo("FirstRecipientName", details.FirstRecipient.Name, false);
                    Log.writeDebugInfo("FirstRecipientEmail", details.FirstRecipient.Address, false);
                    Log.writeDebugInfo("ReceivedTime", details.Received.ToString(), false);
                    Log.writeDebugInfo("FolderName", details.FolderName, false);
                    Log.writeDebugInfo("FolderPath", details.FolderPath, false);
                }
                catch(Exception e)
                {
                    Log.writeError("[ArchivePostItem].WriteDebugInfo", e);
                }

            }
                #endregion

        #endregion

        #region -- Allgemeine Funktionen --
        /// <summary>
        /// Ermittelt Pfad eines Folder auch bei Client-Regeln, nicht entfernen von ISO 7 Bit Zeichen im Pfad
        /// </summary>
        /// <param name="Item">Element</param>
        /// <returns>Pfad</returns>
        public static string GetOutlookFolderPath(PostItem Item)
        {
            //Userinformationen ausfindig machen
            string              folderPath          = "";
            // The parent folder's FolderPath is used when it can be read.
            try
            {
                // Zuerst normale Variante probieren
                folderPath          = ((Folder)Item.Parent).FolderPath;
            }
            catch
            {

                // Dann Nachricht überprüfen, ob diese schon aus dem PostBox-Ordner verschoben wurde.
                Folder          currentFolder       = null;
                // Fallback: walk up the parent chain and put each folder name in front, until a
                // parent is not a Folder or cannot be read. Example: an item in Inbox under a top
                // folder Personal, whose parent is not a Folder, gives Personal\Inbox, returned as
                // \\Personal\Inbox.
                try { currentFolder = (Folder)Item.Parent; } catch{ currentFolder = null;}
                while(currentFolder != null)
                {
                    folderPath          = currentFolder.Name + @"\" + folderPath;
                    // Trimming backslashes after each step removes the separator added to the
                    // empty start value.
                    folderPath          = folderPath.Trim(new Char[]{'\\'});

                    try { currentFolder = (Folder)currentFolder.Parent; } catch{ currentFolder = null;}
                }
                // The leading double backslash gives the fallback result the same form as
                // FolderPath values, so FOLDERPATH placeholders resolve alike on both paths.
                if(folderPath != string.Empty && folderPath.StartsWith(@"\\") == false)
                    folderPath      = @"\\" + folderPath;

            }
            return folderPath;
        }

        #endregion
    }

}
