/*
 * Archives Outlook items to files. One of three constructors fixes what to archive (a single item,
 * an Outlook selection, or a folder with or without its subfolders) and the total that the
 * progress bar runs to. startArchiving opens a progress form and points the Sql log database at
 * the template's log file when that file exists. It then dispatches to the selection, folder or
 * single-item routine, and finally saves the optional index and starts the configured external
 * program. Every item passes through archivMessage, which wraps the four supported item types,
 * saves them, and feeds errors, cancellation and program parameters back into shared counters and
 * lists. Static helpers build file names that do not collide with existing files, recognise an
 * already archived copy by a hash read back from it, and parse or format header dates for English,
 * German and French.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using Application = System.Windows.Forms.Application;

namespace talveren
{
    //==================================================================================================
    internal partial class Archiving
    {
        /// <summary>
        /// ArchivingStatus values are compared with each wrapper's int ArchivingResult through an
        /// int cast. Their implicit order (OK 0, Canceled 1, Error 2) therefore decides which
        /// result counts as Error or Canceled, and reordering them changes that.
        /// </summary>
        public enum ArchivingStatus { OK, Canceled, Error }
        /// <summary>
        /// Stored as an int in archivingType. SingelFolder archives only the chosen folder's items,
        /// while EntireFolder also recurses into subfolders, both when counting and when archiving.
        /// </summary>
        public enum ArchivingTypes  { SingleMessage, Selection, SingelFolder, EntireFolder }
        /// <summary>
        /// Set once by whichever constructor ran. It selects the branch in startArchiving and tells
        /// countMailItems and archiveFolder whether to recurse.
        /// </summary>
        private int                 archivingType;
        /// <summary>
        /// Total handed to the progress form: 1 for a single item, the selection's Count, or the
        /// recursive mail-item count of the folder.
        /// </summary>
        private long                itemsTotal;
        /// <summary>
        /// Counts every item attempted, whether saved, failed or unsupported. It is both the
        /// progress position and the value checked against the evaluation limit of 25.
        /// </summary>
        private long                itemsProcessed;
        /// <summary>
        /// Raised by addError and directly in archivMessage for unsupported items or items whose
        /// processing threw.
        /// </summary>
        private long                errors;
        /// <summary>
        /// Static, so it keeps its value across Archiving instances. startArchiving sets it only
        /// for folder runs, and a failed parent cast leaves the value from an earlier run in place.
        /// </summary>
        public  static string       RootFolderPath = "";
        /// <summary>
        /// Only one of selectedItem, selectedItems and selectedFolder is filled, matching the
        /// constructor used and the archivingType it sets.
        /// </summary>
        private object              selectedItem;
        private Selection           selectedItems;
        private MAPIFolder          selectedFolder;
        /// <summary>
        /// Every constructor overwrites this with the caller's template. The template supplies the
        /// log file, index flag, program path, start type and parameter settings read during a run.
        /// </summary>
        private ArchivingTemplate   archivingTemplate = new ArchivingTemplate();
        private ArrayList           programParamList = new ArrayList();
        /// <summary>
        /// startArchiving replaces this instance with a new form before the first progress call.
        /// </summary>
        private frmProgress         frmProgress = new frmProgress();

        //==================================================================================================
        public Archiving(object SelectedItem, ArchivingTemplate ArchivingTemplate)
        {
            try
            {
                // A single item is counted as one so the progress bar has a fixed end. Its actual
                // type is only checked later, in archivMessage.
                this.archivingTemplate = ArchivingTemplate;
                this.archivingType     = (int)ArchivingTypes.SingleMessage;
                this.selectedItem      = SelectedItem;
                this.itemsTotal        = 1;
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].Archiving(1)", ex);
            }
        }

        //==================================================================================================
        public Archiving(Selection SelectedItems, ArchivingTemplate ArchivingTemplate)
        {
            try
            {
                this.archivingTemplate = ArchivingTemplate;
                this.archivingType     = (int)ArchivingTypes.Selection;
                this.selectedItems     = SelectedItems;
                // If reading Count throws, the catch logs it and itemsTotal stays 0. The template
                // and type assigned above remain set.
                this.itemsTotal        = this.selectedItems.Count;
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].Archiving(2)", ex);
            }
        }

        //==================================================================================================
        public Archiving(MAPIFolder SelectedFolder, bool ArchiveSubfolder, ArchivingTemplate ArchivingTemplate)
        {
            try
            {
                this.archivingTemplate = ArchivingTemplate;
                // archivingType must be assigned before countMailItems runs, because that method
                // reads it to decide whether to descend into subfolders.
                if (ArchiveSubfolder)
                    this.archivingType = (int)ArchivingTypes.EntireFolder;
                else
                    this.archivingType = (int)ArchivingTypes.SingelFolder;
                this.selectedFolder = SelectedFolder;
                this.itemsTotal     = countMailItems(this.selectedFolder);
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].Archiving(3)", ex);
            }
        }

        //==================================================================================================
        private static string getHashFromFile(string fileName, string startTag, string endTag)
        {
            // Reads the whole file as text and returns the trimmed value between startTag and
            // endTag. A missing or unreadable file, or an absent tag, gives "".
            string returnValue = "";
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string body = sr.ReadToEnd();
                sr.Close();
                sr = null;
                // For an .htm file containing <META HashCode="abc">, startTag "<META HashCode="
                // and endTag ">" yield "abc" after getTag strips the quotes.
                returnValue = Archiving.getTag(body, startTag, endTag).Trim();
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].getHashFromFile", ex);
            }
            return returnValue;
        }

        //==================================================================================================
        private static string getHashFromMSG(string fileName, string hash)
        {
            string returnValue = "";
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string body     = sr.ReadToEnd();
                sr.Close();
                sr = null;
                // Nothing is extracted here. The method only checks whether the exact text
                // "HashCode: {hash}" appears in the file read as text, and returns hash on a hit
                // and "" otherwise, so the caller's equality test succeeds only on a hit.
                if (body.IndexOf("HashCode: {"+hash+"}") > -1)
                    returnValue = hash;
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].getHashFromMSG", ex);
            }
            return returnValue;
        }

        //==================================================================================================
        private static string getHashFromTxtFile(string fileName)
        {
            string returnValue = "";
            try
            {
                string body = "";
                string lang = "";
                string date = "";
                string from = "";
                string subj = "";
                string atts = "";
                StreamReader sr = new StreamReader(fileName);
                body = sr.ReadToEnd();
                sr.Close();
                // The language is chosen from header labels. German is tested first and needs both
                // "Von:" and "Betreff:". French needs "De:" and "Sujet:". Anything else is read as
                // English.
                if ((body.IndexOf("Von:") > -1) && (body.IndexOf("Betreff:") > -1))
                    lang = "de";
                else
                    if ((body.IndexOf("De:") > -1) && (body.IndexOf("Sujet:") > -1))
                    lang = "fr";
                else
                    lang = "en";
                // Each branch reads that language's date, sender, subject and attachment lines up
                // to the next \r\n. The date is parsed by deformatDate and turned back into text
                // with DateTime.ToString, so the hashed date text follows the current culture.
                switch (lang)
                {
                    case "en":
                        date = Archiving.getTag(body, "Sent: ", "\r\n");
                        date = Archiving.deformatDate(date, lang).ToString();
                        from = Archiving.getTag(body, "From: ", "\r\n");
                        // When the sender line holds a bracketed part, only the text from the
                        // first "[" on is kept, without brackets. For example, "Name [id]" becomes
                        // "id".
                        if (from.IndexOf("[") > -1)
                        {
                            from = from.Substring(from.IndexOf("[")).TrimStart('[').TrimEnd(']').Trim();
                        }
                        subj = Archiving.getTag(body, "Subject: ", "\r\n");
                        atts = Archiving.getTag(body, "Attachments: ", "\r\n");
                        break;
                    case "de":
                        date = Archiving.getTag(body, "Gesendet: ", "\r\n");
                        date = Archiving.deformatDate(date, lang).ToString();
                        from = Archiving.getTag(body, "Von: ", "\r\n");
                        if (from.IndexOf("[") > -1)
                        {
                            from = from.Substring(from.IndexOf("[")).TrimStart('[').TrimEnd(']').Trim();
                        }
                        subj = Archiving.getTag(body, "Betreff: ", "\r\n");
                        atts = Archiving.getTag(body, "Anlagen: ", "\r\n");
                        break;
                    case "fr":
                        date = Archiving.getTag(body, "Sent: ", "\r\n");
                        date = Archiving.deformatDate(date, lang).ToString();
                        from = Archiving.getTag(body, "De: ", "\r\n");
                        if (from.IndexOf("[") > -1)
                        {
                            from = from.Substring(from.IndexOf("[")).TrimStart('[').TrimEnd(']').Trim();
                        }
                        subj = Archiving.getTag(body, "Sujet: ", "\r\n");
                        atts = Archiving.getTag(body, "Attachements: ", "\r\n");
                        break;
                }
                // The body is everything after the first blank line (\r\n\r\n), trimmed. A file
                // without a blank line makes IndexOf return -1, Substring throws, and the catch
                // returns "".
                body = body.Substring(body.IndexOf("\r\n\r\n")).Trim();
                // The five parts are combined by VersionCheck.getHash. The caller compares the
                // result with the HashCode of the item being archived.
                returnValue = VersionCheck.getHash(date, from, subj, body, atts);
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].getHashFromTxtFile", ex);
            }
            return returnValue;
        }

        //==================================================================================================
        private static string getTag(string body, string startTag, string endTag)
        {
            string returnValue = "";
            try
            {
                // Only the first occurrence of startTag is used. For body "Subject: Hi\r\n" with
                // startTag "Subject: " and endTag "\r\n" the result is "Hi". A missing startTag
                // gives "".
                if (body.IndexOf(startTag) > -1)
                {
                    returnValue = body.Substring(body.IndexOf(startTag) + startTag.Length);
                    // If endTag does not follow startTag, IndexOf returns -1 and Substring throws.
                    // The catch logs it and "" is returned.
                    returnValue = returnValue.Substring(0, returnValue.IndexOf(endTag));
                    // Trims whitespace, then surrounding double quotes, then whitespace again, so
                    // "abc"  with spaces and quotes becomes abc.
                    returnValue = returnValue.Trim().Trim('"').Trim();
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].getTag", ex);
            }
            return returnValue;
        }

        //==================================================================================================
        private static string formatDate(DateTime dt)
        {
            string returnValue = "";
            try
            {
                // Resource keys are the English DayOfWeek name (for example "Monday") and "month"
                // plus the month number ("month3" for March). Only German puts a period after the
                // day. Any other languageCode leaves the result "".
                switch (Options.languageCode)
                {
                    case "en":
                        returnValue = Options.resourceManager.GetString(dt.DayOfWeek.ToString()) + ", " + dt.Day.ToString() + " " + Options.resourceManager.GetString("month" + dt.Month.ToString()) + " " + dt.Year.ToString() + " " + dt.ToLongTimeString();
                        break;
                    case "de":
                        returnValue = Options.resourceManager.GetString(dt.DayOfWeek.ToString()) + ", " + dt.Day.ToString() + ". " + Options.resourceManager.GetString("month" + dt.Month.ToString()) + " " + dt.Year.ToString() + " " + dt.ToLongTimeString();
                        break;
                    case "fr":
                        returnValue = Options.resourceManager.GetString(dt.DayOfWeek.ToString()) + ", " + dt.Day.ToString() + " " + Options.resourceManager.GetString("month" + dt.Month.ToString()) + " " + dt.Year.ToString() + " " + dt.ToLongTimeString();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].formatDate", ex);
                // If a resource lookup fails, the culture's own long date and long time are
                // returned instead.
                returnValue = dt.ToLongDateString() + " " + dt.ToLongTimeString();
            }
            return returnValue;
        }

        //==================================================================================================
        private static DateTime deformatDate(string date, string languageCode)
        {
            // This value, parsed from "01.01.1900", is what callers get whenever the date text
            // cannot be parsed.
            DateTime returnValue = Convert.ToDateTime("01.01.1900");
            try
            {
                date = date.Trim();
                // Everything up to and including the first comma is dropped, which removes a
                // leading weekday. For example, "Montag, 3. März …" becomes "3. März …".
                if (date.IndexOf(",") > -1) date = date.Substring(date.IndexOf(",") + 1).Trim();
                switch (languageCode)
                {
                    case "en":
                        break;
                    // Month names are swapped for English ones so Convert.ToDateTime can read
                    // them; "3. März" becomes "3. March". String.Replace is case-sensitive, so
                    // only the exact spellings listed are mapped.
                    case "de":
                        date = date.Replace("Jänner", "January");
                        date = date.Replace("Februar", "February");
                        date = date.Replace("März", "March");
                        date = date.Replace("April", "April");
                        date = date.Replace("Mai", "May");
                        date = date.Replace("Juni", "June");
                        date = date.Replace("Juli", "July");
                        date = date.Replace("August", "August");
                        date = date.Replace("September", "September");
                        date = date.Replace("Oktober", "October");
                        date = date.Replace("November", "November");
                        date = date.Replace("Dezember", "December");
                        break;
                    case "fr":
                        date = date.Replace("janvier", "January");
                        date = date.Replace("février", "February");
                        date = date.Replace("mars", "March");
                        date = date.Replace("avril", "April");
                        date = date.Replace("mai", "May");
                        date = date.Replace("juin", "June");
                        date = date.Replace("juillet", "July");
                        date = date.Replace("août", "August");
                        date = date.Replace("septembre", "September");
                        date = date.Replace("octobre", "October");
                        date = date.Replace("novembre", "November");
                        date = date.Replace("décembre", "December");
                        break;
                }
                // Convert.ToDateTime parses with the current culture. If it throws, the catch logs
                // the error and the fallback value from the start of the method is returned.
                returnValue = Convert.ToDateTime(date);
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].deformatDate", ex);
            }
            return returnValue;
        }

        //==================================================================================================
        private static string convertToLegalFileName(string oldFileName, bool hasExtension)
        {
            string returnValue = oldFileName;
            string fileExt     = "";
            try
            {
                // The extension is split off only when hasExtension is set and a dot exists,
                // taking the last dot. So "a.b.msg" keeps "a.b" as the name and ".msg" as the
                // extension, and the extension is not filtered below.
                if ((hasExtension) && (returnValue.IndexOf(".") > -1))
                {
                    fileExt     = returnValue.Substring(returnValue.LastIndexOf("."));
                    returnValue = returnValue.Substring(0, returnValue.LastIndexOf("."));
                }
                // Every occurrence of each character in Options.invalidFileNameChars is removed
                // from the name part.
                foreach (char c in Options.invalidFileNameChars)
                    while (returnValue.IndexOf(c) > -1)
                        returnValue = returnValue.Remove(returnValue.IndexOf(c), 1);
                // Runs of spaces are collapsed, then spaces just inside parentheses and brackets
                // are removed. For example, "Report  ( draft )" becomes "Report (draft)".
                while (returnValue.IndexOf("  ") > 0)
                    returnValue = returnValue.Replace("  ", " ");
                returnValue = returnValue.Replace("( ", "(");
                returnValue = returnValue.Replace(" )", ")");
                returnValue = returnValue.Replace("[ ", "[");
                returnValue = returnValue.Replace(" ]", "]");
                // Name plus extension is capped at 240 characters. A 250-character name with
                // ".msg" is cut to 236 characters, then further back to its last ";" if one exists
                // after position 0, otherwise to its last space.
                if ((returnValue.Length + fileExt.Length) > 240)
                {
                    returnValue = returnValue.Substring(0, 240 - fileExt.Length);
                    if (returnValue.IndexOf(";") > 0)
                        returnValue = returnValue.Substring(0, returnValue.LastIndexOf(";")).Trim();
                    else 
                        if (returnValue.IndexOf(" ") > 0)
                        returnValue = returnValue.Substring(0, returnValue.LastIndexOf(" ")).Trim();
                }
                if (fileExt != string.Empty)
                    returnValue = (returnValue + fileExt).Trim();
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].convertToLegalFileName", ex);
                // On any exception the result is "", so callers must handle an empty name.
                returnValue = "";
            }
            return returnValue.Trim();
        }

        //==================================================================================================
        public static void addRTFMailHeader(RichTextBox rtb, string headerTag, string headerValue)
        {
            try
            {
                // Each call inserts its line at position 0, above earlier lines, so headers appear
                // in reverse call order. The whole line is written in regular dark blue, and the
                // tag is then reselected and made bold.
                Font font     = new Font("Arial", 10, FontStyle.Regular);
                Font fontBold = new Font("Arial", 10, FontStyle.Bold);
                headerTag     = headerTag + ":";
                rtb.SelectionStart  = 0;
                rtb.SelectionLength = 0;
                rtb.SelectionFont   = font;
                rtb.SelectionColor  = Color.DarkBlue;
                rtb.SelectedText    = headerTag + " " + headerValue + "\r\n";
                rtb.SelectionStart  = 0;
                // The length includes the colon appended above, so a tag "From" becomes a bold
                // "From:" while the value stays regular.
                rtb.SelectionLength = headerTag.Length;
                rtb.SelectionFont   = fontBold;
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].addRTFMailHeader", ex);
            }
        }

        //==================================================================================================
        private long countMailItems(MAPIFolder folder)
        {
            long returnValue = 0;
            try
            {
                // Only folders whose DefaultItemType is mail are counted. A non-mail folder
                // returns 0, and its subfolders are not visited even if they hold mail. The
                // Folders collection is indexed from 1.
                if (folder.DefaultItemType == OlItemType.olMailItem)
                {
                    returnValue = folder.Items.Count;
                    if (this.archivingType == (int)Archiving.ArchivingTypes.EntireFolder)
                        for (int i = 1; i <= folder.Folders.Count; i++)
                            returnValue += this.countMailItems(folder.Folders[i]);
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].countMailItems", ex); ;
            }
            return returnValue;
        }

        //==================================================================================================
        private void addError(string errorMessage)
        {
            try
            {
                // The error entry is keyed by the current itemsProcessed, which archivMessage
                // increments only after the item is finished.
                errors++;
                this.frmProgress.errorAdd(itemsProcessed, errorMessage);
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].addError", ex);
            }
        }

        //==================================================================================================
        private string getItemSubject(object item)
        {
            // Read late-bound, so any Outlook item type works; an item without a Subject gives "".
            try { return Convert.ToString(item.GetType().InvokeMember("Subject", System.Reflection.BindingFlags.GetProperty, null, item, null)); }
            catch { return ""; }
        }

        //==================================================================================================
        public void startArchiving()
        {
            try
            {
                // Sql.dataBase starts on the application log file. It switches to the template's
                // LogFileName only if that file exists, and is set back after the archiving
                // switch.
                Sql.dataBase = Options.appLogFileName;
                using (new EnableThemingInScope(true))
                {
                    // A fresh progress form is created for each run inside the theming scope, and
                    // CreateControl forces its controls to exist before progressReset and
                    // switchInfo use them.
                    this.frmProgress = new frmProgress();
                    this.frmProgress.CreateControl();
                    this.frmProgress.progressReset(this.itemsTotal, LocalizedValues.ProgressArchivingSuccessfullyText, true, true, "", "");
                    this.frmProgress.switchInfo(false);
                }

                // The index document is created before any item is archived, under a name made
                // unique in Options.burningPath ("Index" plus indexFileType, or "Index(1)…" if
                // that file exists). SaveDokument closes it after all items.
                if (this.archivingTemplate.CreateIndex)
                    Index.CreateDokument(Archiving.CreateUniqueFileName(Options.burningPath + "\\" + "Index" + Options.indexFileType));
                if (File.Exists(this.archivingTemplate.LogFileName))
                    Sql.dataBase = this.archivingTemplate.LogFileName;
                switch (this.archivingType)
                {
                    case (int)ArchivingTypes.SingleMessage: this.archivMessage(this.selectedItem);        break;
                    case (int)ArchivingTypes.Selection:     this.archiveSelection();                      break;
                    // RootFolderPath becomes the selected folder's parent path. If the parent is
                    // not a MAPIFolder the cast throws, the empty catch ignores it, and the
                    // previous static value stays.
                    case (int)ArchivingTypes.SingelFolder:  try { Archiving.RootFolderPath = ((MAPIFolder)this.selectedFolder.Parent).FolderPath; } catch { } ; this.archiveFolder(this.selectedFolder);  break;
                    case (int)ArchivingTypes.EntireFolder:  try { Archiving.RootFolderPath = ((MAPIFolder)this.selectedFolder.Parent).FolderPath; } catch { } ; this.archiveFolder(this.selectedFolder);  break;
                }
                Sql.dataBase = Options.appLogFileName;

                if (this.archivingTemplate.CreateIndex)
                    Index.SaveDokument();
                this.frmProgress.progressFinished();
                // Runs after the form reports completion. Exceptions from Process.Start inside it
                // land in this method's catch.
                this.startExternalProgram();
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].startArchiving", ex);
            }
        }

        //==================================================================================================
        private void archiveSelection()
        {
            try
            {
                foreach (object i in this.selectedItems)
                {
                    // The licence check comes before the cancel check. With licenseType 0, the
                    // loop stops once 25 items have been attempted, including failed ones, so the
                    // 26th item and later are not touched.
                    if ((Options.licenseType == 0) && (itemsProcessed >= 25))
                    {
                        MessageBox.Show(Options.resourceManager.GetString("msgEvaluation1"), "talveren - Evaluation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                    // The cancel flag is set either through the progress form or by archivMessage
                    // when a wrapper reports Canceled. It is checked before each item, so the
                    // current item always finishes.
                    if (this.frmProgress.cancel)
                        break;
                    this.archivMessage(i);
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].archiveSelection", ex); ;
            }
        }

        //==================================================================================================
        private void archiveFolder(MAPIFolder folder)
        {
            try
            {
                if (folder.DefaultItemType == OlItemType.olMailItem)
                {
                    // Items are visited from Count down to 1. If archiving removes an item from
                    // the folder, the indices still to be visited therefore do not shift.
                    for (int i = folder.Items.Count; i > 0; i--)
                    {
                        if ((Options.licenseType == 0) && (itemsProcessed >= 25))
                        {
                            MessageBox.Show(Options.resourceManager.GetString("msgEvaluation1"), "talveren - Evaluation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                        if (this.frmProgress.cancel)
                            break;
                        this.archivMessage(folder.Items[i]);
                    }
                    // Subfolders are visited only in EntireFolder mode, after this folder's items,
                    // and even after the loop above was left by break. Because itemsProcessed and
                    // the cancel flag are shared, the same checks then end each subfolder's loop
                    // before its first item.
                    if (this.archivingType == (int)Archiving.ArchivingTypes.EntireFolder)
                        for (int i = 1; i <= folder.Folders.Count; i++)
                            this.archiveFolder(folder.Folders[i]);
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].archiveFolder", ex); ;
            }
        }

        //==================================================================================================
        public void archivMessage(object item)
        {
            try
            {
                string itemName = "";
                try
                {
                    // Only mail, post, report and meeting items are archived. Every other type,
                    // including Unknown for a null item, is recorded as an error together with the
                    // item's subject.
                    switch (Archiving.GetOutlookItemType(item))
                    {
                        case OutlookItemTypes.MailItem:
                            // Every branch follows the same sequence: wrap the item with the
                            // template, use ToString as the progress label, Save, then inspect the
                            // result. Error adds the wrapper's message, Canceled sets the form's
                            // cancel flag so the calling loop stops before the next item, and OK
                            // collects program parameters only when ProgramParams contains
                            // <@FILENAME@>.
                            ArchiveMailItem mItem = new ArchiveMailItem(item, this.archivingTemplate);
                            itemName              = mItem.ToString();
                            this.frmProgress.progressStart(itemsProcessed, LocalizedValues.ProgressArchivingText, itemName);
                            mItem.Save();
                            if (mItem.ArchivingResult == (int)Archiving.ArchivingStatus.Error)
                                this.addError(mItem.ErrorMessage);
                            else
                                if (mItem.ArchivingResult == (int)Archiving.ArchivingStatus.Canceled)
                                this.frmProgress.cancel = true;
                            else
                                if (this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                                this.programParamList.AddRange(mItem.ProgramParamList);
                            // The wrapper is cleared and released after each item, before the next
                            // one is created.
                            mItem.Clear();
                            mItem = null;
                            break;

                        // Post, report and meeting items use the identical sequence with their own
                        // wrapper types, so a change to result handling has to be repeated in all
                        // four branches.
                        case OutlookItemTypes.PostItem:
                            ArchivePostItem pItem = new ArchivePostItem(item, this.archivingTemplate);
                            itemName = pItem.ToString();
                            this.frmProgress.progressStart(itemsProcessed, LocalizedValues.ProgressArchivingText, itemName);
                            pItem.Save();
                            if (pItem.ArchivingResult == (int)Archiving.ArchivingStatus.Error)
                                this.addError(pItem.ErrorMessage);
                            else
                                if (pItem.ArchivingResult == (int)Archiving.ArchivingStatus.Canceled)
                                this.frmProgress.cancel = true;
                            else
                                if (this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                                this.programParamList.AddRange(pItem.ProgramParamList);
                            pItem.Clear();
                            pItem = null;
                            break;

                        case OutlookItemTypes.ReportItem:
                            ArchiveReportItem rItem = new ArchiveReportItem(item, this.archivingTemplate);
                            itemName = rItem.ToString();
                            this.frmProgress.progressStart(itemsProcessed, LocalizedValues.ProgressArchivingText, itemName);
                            rItem.Save();
                            if (rItem.ArchivingResult == (int)Archiving.ArchivingStatus.Error)
                                this.addError(rItem.ErrorMessage);
                            else
                                if (rItem.ArchivingResult == (int)Archiving.ArchivingStatus.Canceled)
                                this.frmProgress.cancel = true;
                            else
                                if (this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                                this.programParamList.AddRange(rItem.ProgramParamList);
                            rItem.Clear();
                            rItem = null;
                            break;

                        case OutlookItemTypes.MeetingItem:
                            ArchiveMeetingItem mtItem = new ArchiveMeetingItem(item, this.archivingTemplate);
                            itemName = mtItem.ToString();
                            this.frmProgress.progressStart(itemsProcessed, LocalizedValues.ProgressArchivingText, itemName);
                            mtItem.Save();
                            if (mtItem.ArchivingResult == (int)Archiving.ArchivingStatus.Error)
                                this.addError(mtItem.ErrorMessage);
                            else
                                if (mtItem.ArchivingResult == (int)Archiving.ArchivingStatus.Canceled)
                                this.frmProgress.cancel = true;
                            else
                                if (this.archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1)
                                this.programParamList.AddRange(mtItem.ProgramParamList);
                            mtItem.Clear();
                            mtItem = null;
                            break;

                        default:
                            // Unsupported types bump errors directly instead of through addError,
                            // appending the subject read late-bound by getItemSubject.
                            this.errors++;
                            this.frmProgress.errorAdd(this.itemsProcessed, LocalizedValues.ErrEmailObject + " - " + this.getItemSubject(item));
                            break;
                    }
                }
                catch (Exception ex1)
                {
                    // itemName is still "" when the failure happened before ToString returned. The
                    // error is logged silently and processing moves on to the next item.
                    this.errors++;
                    this.frmProgress.errorAdd(this.itemsProcessed, Options.resourceManager.GetString("errArchiveMail1") + itemName + Options.resourceManager.GetString("errArchiveMail2"));
                    Log.writeSilentError("[Archiving].archiveMail.archiveItem", ex1);
                }
                // itemsProcessed grows after every item, failed or not, so progress and the
                // evaluation limit both advance. DoEvents lets the progress form repaint and
                // handle a cancel click between items.
                this.itemsProcessed++;
                this.frmProgress.progressEnd(this.itemsProcessed);
                Application.DoEvents();
            }
            catch (Exception ex2)
            {
                Log.writeError("[Archiving].archivMessage", ex2);
            }
        }

        //==================================================================================================
        public void startExternalProgram()
        {
            // With ProgramStartType 0, one process starts with the <@FILENAME@> placeholder
            // removed from ProgramParams. Otherwise one process starts per collected entry. Since
            // entries are collected only when the placeholder is present, a nonzero start type
            // without it starts nothing.
            if (this.archivingTemplate.StartProgram)
            {
                if (this.archivingTemplate.ProgramStartType == 0)
                    Process.Start(this.archivingTemplate.ProgramPath, this.archivingTemplate.ProgramParams.Replace("<@FILENAME@>", ""));
                else
                    foreach (string programAttrib in programParamList)
                    {
                        Application.DoEvents();
                        Process.Start(this.archivingTemplate.ProgramPath, programAttrib);
                    }
            }
        }

        //==================================================================================================
        private void moveMailToFolder(MailItem MailItem, MAPIFolder DestFolder)
        {
            try
            {
                // An unflagged mail is moved directly. A flagged one has its status and request
                // saved and the flag cleared, and is then moved. The moved copy is re-read by
                // EntryID from its new parent's store so the flag can be restored on it and saved.
                if(MailItem.FlagStatus == OlFlagStatus.olNoFlag)
                    MailItem = (MailItem)MailItem.Move(DestFolder);
                else
                {
                    Microsoft.Office.Interop.Outlook.OlFlagStatus olFlagStatus = MailItem.FlagStatus;
                    string flagRequest = MailItem.FlagRequest;
                    MailItem.FlagStatus = OlFlagStatus.olNoFlag;
                    MailItem = (MailItem)MailItem.Move(DestFolder);
                    MAPIFolder parentFolder = (MAPIFolder)MailItem.Parent;
                    MailItem = (MailItem)Connect.ApplicationObject.GetNamespace("MAPI").GetItemFromID(MailItem.EntryID, parentFolder.StoreID );
                    MailItem.FlagStatus = olFlagStatus;
                    MailItem.FlagRequest = flagRequest;
                    MailItem.Save();
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].moveMailToFolder", ex); ;
            }
        }
        
        //==================================================================================================
        public static string FormatFileSize(double fileSize)
        {
            string returnValue = "";
            // Thresholds are powers of 1024. For example, 1536 gives kb 1.5 and "1.5 KB", and
            // 5242880 gives mb 5 and "5.0 MB". Group and decimal separators follow the current
            // culture.
            double kb = fileSize / 1024;
            double mb = fileSize / 1048576;
            double gb = fileSize / 1073741824;
            if (fileSize < 1024)
                returnValue = fileSize.ToString("#,###.0") + " Byte";
            else
                if (kb < 1024)
                returnValue = kb.ToString("#,###.0") + " KB";
            else
                if (mb < 1024)
                returnValue = mb.ToString("#,###.0") + " MB";
            else
                returnValue = gb.ToString("#,###.0") + " GB";
            return returnValue;
        }

        //==================================================================================================
        public static void CreateUniqueArchiveFileName(string OldFileName, out string NewFileName, string HashCode, out bool Exists)
        {
            // The outputs default to the input name and false, so an exception caught below leaves
            // the caller with the unchanged name.
            NewFileName    = OldFileName;
            Exists         = false;
            string dir     = "";
            string name    = "";
            string ext = "";
            try
            {
                bool pathIsOk = false;
                // DirectoryInfo and FileInfo are constructed only to test the path length. Only
                // PathTooLongException is caught here; other exceptions go to the outer catch.
                try
                {
                    if (NewFileName.IndexOf("\\") > -1)
                        dir = NewFileName.Substring(0, NewFileName.LastIndexOf("\\"));
                    DirectoryInfo di = new DirectoryInfo(dir);
                    pathIsOk = true;
                }
                catch (PathTooLongException)
                {
                    // When the directory part alone is too long, pathIsOk stays false, the
                    // file-name test below is skipped, and the name goes on to the existence check
                    // unchanged.
                    Log.writeDebugInfo("[Archiving].CreateUniqueArchiveFileName", "Path to long!  " + Path.GetDirectoryName(NewFileName), false);
                }
                try
                {
                    if (pathIsOk)
                    {
                        pathIsOk = false;
                        FileInfo fi = new FileInfo(NewFileName);
                        pathIsOk = true;
                    }
                }
                catch (PathTooLongException)
                {
                    // Only the file name is shortened. It is first cut to 260 minus the directory
                    // length (for example, 60 characters for a 200-character directory). One
                    // character is then dropped per attempt until FileInfo accepts the path, or
                    // until a failed attempt leaves fewer than 5 characters.
                    if (NewFileName.IndexOf("\\") > -1)
                        name = NewFileName.Substring(NewFileName.LastIndexOf("\\")).Trim('\\').Trim();
                    if (name.IndexOf(".") > -1)
                        ext = name.Substring(name.LastIndexOf("."));
                    name = name.Substring(0, 260 - dir.Length);
                    while (pathIsOk == false)
                    {
                        try
                        {
                            if (name.Length > 3)
                                name = name.Remove(name.Length - 1).Trim();
                            NewFileName = dir + "\\" + name.Trim() + ext;
                            FileInfo fi = new FileInfo(NewFileName);
                            pathIsOk = true;
                        }
                        catch
                        {
                            if (name.Length < 5)
                                break;
                        }
                    }
                }
                // An existing file gets numbered candidates. For "mail.msg", the names tried are
                // "mail(1).msg", "mail(2).msg" and so on, until one does not exist or a hash match
                // sets Exists.
                if (File.Exists(NewFileName))
                {
                    int newFileNo      = 1;
                    FileInfo fi        = new FileInfo(NewFileName);
                    dir                = fi.DirectoryName;
                    name               = fi.Name;
                    ext                = fi.Extension;
                    if (name.EndsWith(ext) && (ext != string.Empty))
                        name = name.Substring(0, name.Length - ext.Length);
                    while (File.Exists(NewFileName) && (Exists == false))
                    {
                        if (HashCode != string.Empty)
                        {
                            string hash = "";
                            // The switch uses the extension of the first existing name. Unlisted
                            // extensions leave hash as "", which never equals the non-empty
                            // HashCode.
                            switch (fi.Extension.ToLower())
                            {
                                case ".msg":  hash = Archiving.getHashFromMSG(NewFileName, HashCode); break;
                                case ".txt":  hash = Archiving.getHashFromTxtFile(NewFileName);       break;
                                case ".htm":  hash = Archiving.getHashFromFile(NewFileName, "<META HashCode=", ">"); break;
                                case ".rtf":  hash = Archiving.getHashFromFile(NewFileName, "{\\*\\HashCode ", "}"); break;
                                case ".doc":  hash = Archiving.getHashFromFile(NewFileName, "{\\*\\HashCode ", "}"); break;
                                case ".pdf":  hash = Archiving.getHashFromFile(NewFileName, "/HashCode (", ")");    break;
                                case ".xml":  hash = Archiving.getHashFromFile(NewFileName, "<HashCode>", "<");     break;
                            }
                            if (HashCode == hash)
                                Exists = true;
                        }
                        NewFileName = dir + "\\" + name + "(" + newFileNo.ToString() + ")" + ext;
                        newFileNo++;
                    }
                    fi = null;
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].CreateUniqueArchiveFileName", ex); ;
            }
        }

        //==================================================================================================
        public static string CreateUniqueFileName(string OldFileName)
        {
            string returnValue = OldFileName;
            try
            {
                // For an existing "Index.xml", this returns the first free name among
                // "Index(1).xml", "Index(2).xml" and so on. On an exception it returns "".
                if (File.Exists(returnValue))
                {
                    int newFileNo = 1;
                    FileInfo fi   = new FileInfo(returnValue);
                    string dir    = fi.DirectoryName;
                    string name   = fi.Name;
                    string ext    = fi.Extension;
                    if (name.EndsWith(ext) && (ext != string.Empty))
                        name = name.Substring(0, name.Length - ext.Length);
                    while (File.Exists(returnValue))
                    {
                        returnValue = dir + "\\" + name + "(" + newFileNo.ToString() + ")" + ext;
                        newFileNo++;
                    }
                    fi = null;
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].CreateUniqueFileName", ex); ;
                returnValue = "";
            }
            return returnValue;
        }

        /// <summary>
        /// Removes every colon after position 1, so only a drive colon such as "C:" stays: an
        /// inner colon becomes a space, a trailing one is cut off.
        /// </summary>
        public static string RemoveColons(string path)
        {
            // The loop ends once the last colon is at index 0 or 1, or no colon is left. For
            // example, "C:\a:b:" first loses its trailing colon, giving "C:\a:b", and then becomes
            // "C:\a b".
            while (path.LastIndexOf(":") > 1)
            {
                if (path.LastIndexOf(":") < path.Length - 1)
                {
                    path = path.Substring(0, path.LastIndexOf(":")) + " " + path.Substring(path.LastIndexOf(":") + 1);
                }
                else
                {
                    path = path.Substring(0, path.LastIndexOf(":"));
                }
            }
            return path;
        }

        //==================================================================================================
        public static void CreateUniqueAttachmentFileName(string OldFileName, out string NewFileName, string HashCode, out bool Exists)
        {
            NewFileName = OldFileName;
            Exists = false;
            try
            {
                // Each existing candidate's full-file hash is compared with HashCode. On a match
                // the loop breaks before renaming, so NewFileName names the matching file and
                // Exists is true. Otherwise the first free numbered name is returned.
                if (File.Exists(NewFileName))
                {
                    int newFileNo = 1;
                    FileInfo fi = new FileInfo(NewFileName);
                    string dir = fi.DirectoryName;
                    string name = fi.Name;
                    string ext = fi.Extension;
                    if (name.EndsWith(ext) && (ext != string.Empty))
                        name = name.Substring(0, name.Length - ext.Length);
                    while (File.Exists(NewFileName) && (Exists == false))
                    {
                        if ((HashCode != string.Empty) && (HashCode == VersionCheck.getFileHash(NewFileName)))
                        {
                            Exists = true;
                            break;
                        }
                        NewFileName = dir + "\\" + name + "(" + newFileNo.ToString() + ")" + ext;
                        newFileNo++;
                    }
                    fi = null;
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[Archiving].createUniqueAttachmentFileName", ex); ;
            }
        }

        //==================================================================================================
        public static OutlookItemTypes GetOutlookItemType(object Item)
        {
            // Types are tested in the order written and the first match wins. A null Item fails
            // every "is" test and yields Unknown.
            OutlookItemTypes outlookItemType = OutlookItemTypes.Unknown;
            if (Item is Microsoft.Office.Interop.Outlook.MailItem)               outlookItemType = OutlookItemTypes.MailItem;
            else if (Item is Microsoft.Office.Interop.Outlook.PostItem)          outlookItemType = OutlookItemTypes.PostItem;
            else if (Item is Microsoft.Office.Interop.Outlook.ReportItem)        outlookItemType = OutlookItemTypes.ReportItem;
            else if (Item is Microsoft.Office.Interop.Outlook.DocumentItem)      outlookItemType = OutlookItemTypes.DocumentItem;
            else if (Item is Microsoft.Office.Interop.Outlook.AppointmentItem)   outlookItemType = OutlookItemTypes.AppointmentItem;
            else if (Item is Microsoft.Office.Interop.Outlook.ContactItem)       outlookItemType = OutlookItemTypes.ContactItem;
            else if (Item is Microsoft.Office.Interop.Outlook.DistListItem)      outlookItemType = OutlookItemTypes.DistListItem;
            else if (Item is Microsoft.Office.Interop.Outlook.JournalItem)       outlookItemType = OutlookItemTypes.JournalItem;
            else if (Item is Microsoft.Office.Interop.Outlook.MeetingItem)       outlookItemType = OutlookItemTypes.MeetingItem;
            else if (Item is Microsoft.Office.Interop.Outlook.NoteItem)          outlookItemType = OutlookItemTypes.NoteItem;
            else if (Item is Microsoft.Office.Interop.Outlook.RemoteItem)        outlookItemType = OutlookItemTypes.RemoteItem;
            else if (Item is Microsoft.Office.Interop.Outlook.TaskItem)          outlookItemType = OutlookItemTypes.TaskItem;
            else if (Item is Microsoft.Office.Interop.Outlook.TaskRequestAcceptItem)  outlookItemType = OutlookItemTypes.TaskRequestAcceptItem;
            else if (Item is Microsoft.Office.Interop.Outlook.TaskRequestDeclineItem) outlookItemType = OutlookItemTypes.TaskRequestDeclineItem;
            else if (Item is Microsoft.Office.Interop.Outlook.TaskRequestItem)   outlookItemType = OutlookItemTypes.TaskRequestItem;
            return outlookItemType;
        }

        //==================================================================================================
        public enum OutlookItemTypes
        {
            /// <summary>
            /// Values are numbered implicitly from 0 in declaration order, which differs from the
            /// order of tests in GetOutlookItemType.
            /// </summary>
            Unknown,
            MailItem,
            PostItem,
            ReportItem,
            DocumentItem,
            NoteItem,
            AppointmentItem,
            TaskItem,
            TaskRequestItem,
            TaskRequestAcceptItem,
            TaskRequestDeclineItem,
            JournalItem,
            ContactItem,
            DistListItem,
            MeetingItem,
            RemoteItem
        }
    }
}
