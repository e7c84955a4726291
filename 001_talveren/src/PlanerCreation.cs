/*
 * Turns an Outlook mail or post item, or else the clipboard text, into a new Outlook task, journal
 * entry or appointment. Each create method resets the shared fields, wraps a mail or post item in
 * a Redemption wrapper to read its sender, recipients, body and attachments into a MessageInfo,
 * then calls getPlanerDetails. getPlanerDetails fills subject, body, startDate and endDate from
 * that text. The public flags, set before a create call, decide what goes into the body and
 * whether attachments are copied. Nothing is created when the subject comes out empty.
 */
using System;
using System.Collections;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using System.IO;

namespace talveren
{
    /// <summary>
    /// Holds the per-call state that the get* helpers fill and the create methods read. Each create
    /// call overwrites these fields before using them.
    /// </summary>
    public class PlanerCreation
    {
        /// <summary>
        /// Set by each create method, and null when the text came from the clipboard. getSubject
        /// and getBody branch on it.
        /// </summary>
        private MessageInfo messageInfo;
        /// <summary>
        /// Folder path that getBody appends as a file: link when addArchiveFolderLink is set.
        /// </summary>
        private string archivPath;
        private string subject;
        private string body;
        /// <summary>
        /// Both dates default to now and now plus one hour, and are reset to these values in each
        /// create call and again at the start of getDate.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate; 
        /// <summary>
        /// Date regexes tried in order by getDate, which treats the first one, a day range,
        /// specially.
        /// </summary>
        private string[] datePattern;
        /// <summary>
        /// Time regex used by getDate after dates are found.
        /// </summary>
        private string timePattern;

        /// <summary>
        /// True takes the message subject as the item subject, false takes the sender's name.
        /// </summary>
        public bool useEmailSubject;
        public bool useEmailSender;
        /// <summary>
        /// Free text placed at the top of the body, before any other content.
        /// </summary>
        public string bodyText;

        public bool addEmailAddress;
        public bool addArchiveFolderLink;
        public bool addBodyText;
        public bool addAttachments;
        public bool showItem;

        /// <summary>
        /// addBodyText, addAttachments and useEmailSender keep their default of false unless set by
        /// the caller.
        /// </summary>
        public PlanerCreation()
        {
            archivPath = "";
            subject = "";
            body = "";

            startDate = System.DateTime.Now;
            endDate = System.DateTime.Now.AddHours(1);

            // Each pattern starts with \s, so a date at the very start of the text is not matched,
            // and matched values carry that leading whitespace. A month is either 1 to 12 or a
            // name starting with one of the English, German or French prefixes, followed by any
            // letters. The year is optional in the first two patterns. The third puts the year
            // first, and the fourth requires a year.
            datePattern = new string[]
            {
                // 01.10-29.10.2008, 17.-20.10.2005, 25.10-15.12.05
                @"\s(([0-2]?[0-9]|30|31)(\.|st|nd|rd|th)?(\s{0,3}-\s{0,3})([0-2]?[0-9]|30|31)(\.|st|nd|rd|th)?)([.|,|-|/| |\u00A0|\t]{1,3})(([0]?[1-9]|[1][0-2])|((Jan|Jän|Feb|Fév|Mar|Mär|Apr|Avr|Mai|May|Jun|Jui|Jul|Aug|Sep|Okt|Oct|Nov|Dez|Dec|Déc)\p{L}*))(([.|,|-|/| |\u00A0|\t]{1,3})((19|20)?\d{2}))?\b",

                // 28 Feb, 5 November 2004, 1. December
                @"\s([0-2]?[0-9]|30|31)(st|nd|rd|th)?([.|,|-|/| |\u00A0|\t]{1,3})(([0]?[1-9]|[1][0-2])|((Jan|Jän|Feb|Fév|Mar|Mär|Apr|Avr|Mai|May|Jun|Jui|Jul|Aug|Sep|Okt|Oct|Nov|Dez|Dec|Déc)\p{L}*))(([.|,|-|/| |\u00A0|\t]{1,3})((19|20)?\d{2}))?\b",

                @"\s((19|20)?\d{2})([.|,|-|/| |\u00A0|\t]{1,3})(([0]?[1-9]|[1][0-2])|((Jan|Jän|Feb|Fév|Mar|Mär|Apr|Avr|Mai|May|Jun|Jui|Jul|Aug|Sep|Okt|Oct|Nov|Dez|Dec|Déc)\p{L}*))([.|,|-|/| |\u00A0|\t]{1,3})([0-2]?[0-9]|30|31)(st|nd|rd|th)?\b",

                // Nov 29, 2004
                @"\s((([0]?[1-9]|[1][0-2])|((Jan|Jän|Feb|Fév|Mar|Mär|Apr|Avr|Mai|May|Jun|Jui|Jul|Aug|Sep|Okt|Oct|Nov|Dez|Dec|Déc)\p{L}*))([.|,|-|/| |\u00A0|\t]{1,3})([0-2]?[0-9]|30|31)(st|nd|rd|th)?([.|,|-|/| |\u00A0|\t]{1,3})(19|20)?\d{2})\b"
            };

            // The first alternative needs an hour of 0 to 24 plus minutes 00 to 59 after a colon
            // or dot, with optional am/pm, as in " 14.30". The second needs a bare hour followed
            // by am, pm, h or Uhr, as in " 3 pm" or " 9 Uhr".
            timePattern = @"\s((([0-1]?[0-9])|([2][0-4]))(:|\.)([0-5][0-9])(([| |\u00A0|\t]{1,3})?(pm|am))?)|(\s(([0-1]?[0-9])|([2][0-4]))([| |\u00A0|\t]{1,3})?(pm|am|h|Uhr))\b";

            useEmailSubject = true;
            bodyText = "";
            addEmailAddress = true;
            addArchiveFolderLink = true;
            showItem = true;
        }

        /// <summary>
        /// With a message, the subject comes from the mail subject or the sender name; without one,
        /// it comes from the source text. The result is then shortened: it is cut at the first
        /// newline; otherwise at the first ". ", keeping the period, so "Call back. Tomorrow" gives
        /// "Call back."; otherwise it is capped at 250 characters plus "...".
        /// </summary>
        private void getSubject(string Source)
        {
            try
            {
                if (messageInfo != null)
                {
                    if (useEmailSubject)
                        subject = messageInfo.Subject;
                    else
                        subject = messageInfo.Sender.Name;
                }
                else
                {
                    subject = Source;
                }
                
                // Only the first rule that applies is used, so text cut at a newline is not capped
                // afterwards. The > 0 test means a newline or ". " at position 0 does not cause a
                // cut.
                if (subject.IndexOf("\n") > 0)
                    subject = subject.Substring(0, subject.IndexOf("\n")).Trim();
                else if (subject.IndexOf(". ") > 0)
                    subject = subject.Substring(0, subject.IndexOf(". ") + 1).Trim();
                else if (subject.Length >= 250)
                    subject = subject.Substring(0, 250) + "...";

            }
            catch (System.Exception e)
            {
                Log.writeError("[PlanerCreation].getSubject", e);
            }
        }

        /// <summary>
        /// Appends, in order, bodyText, the source text, the From, Cc and Bcc lines, and the
        /// archive link to the body field. The create methods reset that field to empty first.
        /// </summary>
        private void getBody(string Source)
        {
            try
            {
                if (bodyText != string.Empty)
                {
                    body = "\n" + bodyText + "\n";
                }

                if (addBodyText)
                {
                    body = body + "\n\n" + Source;
                }

                if (messageInfo != null)
                {
                    if (addEmailAddress)
                    {
                        // The Cc and Bcc lines use MessageInfo's comma-joined text, so "mailto:"
                        // appears only before the first address of each list.
                        body = body + "\n" + LocalizedValues.MailFrom + ": mailto:" + messageInfo.Sender.Address;

                        if (messageInfo.Cc != null && messageInfo.Cc.Count > 0)
                            body = body + "\n" + LocalizedValues.MailCc + ": mailto:" + messageInfo.CcRecipientsTXT;

                        if (messageInfo.Bcc != null && messageInfo.Bcc.Count > 0)
                            body = body + "\n" + LocalizedValues.MailBcc + ": mailto:" + messageInfo.BccRecipientsTXT;
                    }

                    // TrimEnd strips trailing backslashes, so the file: link ends at the folder
                    // name.
                    if (addArchiveFolderLink && archivPath.Trim() != string.Empty)
                    {
                        body = body + "\n\n" + Options.resourceManager.GetString("taskArchivingDestination") + ": file:" + archivPath.TrimEnd('\\');
                    }
                }


            }
            catch (System.Exception e)
            {
                Log.writeError("[PlanerCreation].getBody", e);
            }
        }

        /// <summary>
        /// Tries the date patterns in order and stops after the first pattern that yields a
        /// parsable date. Within that pattern, the first parsable match sets startDate and the
        /// second sets endDate. Times are then searched in the text with the date matches removed.
        /// Parsing goes through Convert.ToDateTime with the current culture, so day and month order
        /// follows the system settings. Any failure inside is logged, and the dates keep whatever
        /// values they had reached.
        /// </summary>
        private void getDate(string Source)
        {
            try
            {
                int cDate = 0;
                int cTime = 0;
                // Both positions default to the full length. When no date is found they stay
                // equal, and the first time found is then not applied.
                int indexDate = Source.Length;
                int indexEndDate = Source.Length;

                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now.AddHours(1);

                Regex r;
                MatchCollection mc;

                string dateText;

                int index = 0;
                foreach (string aDatePattern in datePattern)
                {
                    // index is 1-based, so index == 1 marks the range pattern.
                    index++;

                    r = new Regex(aDatePattern, RegexOptions.IgnoreCase);
                    mc = r.Matches(Source);

                    foreach (Match m in mc)
                    {
                        // Removes ordinal suffixes so the date converter can parse "5th November
                        // 2004" as "5 November 2004". Only a suffix right after a digit goes, so
                        // "August" stays whole.
                        dateText = Regex.Replace(m.Value, @"(\d)(st|nd|rd|th)", "$1", RegexOptions.IgnoreCase);

                        // Example for the range pattern with " 17.-20.10.2005": endDate parses
                        // "20.10.2005", and the start part "17." loses its dot and gets the end's
                        // month and year, giving "17.10.2005". The start day therefore always lies
                        // in the end date's month and year.
                        if (cDate == 0)
                        {
                            try
                            {
                                if (index == 1)
                                {
                                    endDate = Convert.ToDateTime(dateText.Substring(dateText.IndexOf("-") + 1).Trim());

                                    startDate = Convert.ToDateTime(dateText.Substring(0, dateText.IndexOf("-")).Replace(".", "").Trim() + "." + endDate.Month + "." + endDate.Year);
                                    // Together with the increment below, a range counts as two
                                    // dates, so the search ends after this match.
                                    cDate += 1;
                                }
                                else
                                {
                                    startDate = Convert.ToDateTime(dateText);
                                }
                                cDate += 1;
                                // Position in the current Source, which may already be shorter
                                // because earlier matches were removed.
                                indexDate = Source.IndexOf(m.Value);
                            }
                            catch
                            { }
                        }
                        else if (cDate == 1)
                        {
                            try
                            {
                                // A second parsable match of the same pattern becomes the end
                                // date. A parse failure is swallowed and the match is skipped.
                                endDate = Convert.ToDateTime(dateText);
                                cDate += 1;
                                // indexEndDate holds the position of the second date. With a single
                                // date it stays Source.Length.
                                indexEndDate = Source.IndexOf(m.Value);
                            }
                            catch
                            { }
                        }
                        
                       
                        // Matches before the stopping point are removed from the local Source,
                        // including unparsable ones, so the time search does not find digits
                        // inside a date. The caller's string is not changed.
                        if (cDate >= 2)
                            break;
                        else
                            Source = Source.Replace(m.Value, "");
                    }
                    // The first pattern that produced any date ends the search. With only one date
                    // the item covers that single day.
                    if (cDate > 0)
                    {
                        if (cDate >= 2)
                        {
                            break;
                        }
                        else
                        {
                            endDate = startDate;
                            break;
                        }
                    }
                }

                r = new Regex(timePattern, RegexOptions.IgnoreCase);
                mc = r.Matches(Source);

                foreach (Match m in mc)
                {
                    // Normalises the match: " 14.30" becomes " 14:30", and " 9 Uhr" becomes " 9 ",
                    // which then gets ":00" appended. Matches with am or pm keep their suffix.
                    dateText = m.Value.ToUpper().Replace(".", ":").Replace("UHR", "").Replace("H", "");
                    if (dateText.IndexOf(":") == -1 && dateText.ToLower().IndexOf("am") == -1 && dateText.ToLower().IndexOf("pm") == -1)
                        dateText = dateText.Trim() + ":00";

                    if (cTime == 0)
                    {
                        try
                        {
                            // The first time is put on the start date's day, but only when a date
                            // was found.
                            if (indexDate < indexEndDate)
                                startDate = Convert.ToDateTime(startDate.ToShortDateString() + " " + dateText);
                        }
                        catch
                        {
                        }
                    }
                    else if (cTime == 1)
                    {
                        try
                        {
                            // A second time found before the recorded position of the second date
                            // belongs to the start day; otherwise it goes on the end date's day.
                            if (Source.IndexOf(m.Value) < indexEndDate)
                                endDate = Convert.ToDateTime(startDate.ToShortDateString() + " " + dateText);
                            else
                                endDate = Convert.ToDateTime(endDate.ToShortDateString() + " " + dateText);
                        }
                        catch
                        { }
                    }
                    
                    // Replace removes every occurrence of the matched text. cTime counts matches
                    // even when parsing failed.
                    Source = Source.Replace(m.Value, "");
                    cTime++;

                    if (cTime >= 2)
                        break;
                }

                // With fewer than two times, the end gets the start's time of day on its own date.
                // For example, one date "17.10.2005" with " 14:30" gives start and end both
                // 17.10.2005 14:30.
                if (cTime < 2)
                {
                    try
                    {
                    endDate = Convert.ToDateTime(endDate.ToShortDateString() + " " + startDate.ToShortTimeString());
                    }
                    catch
                    { }
                }
                // The swap keeps startDate at or before endDate, whatever order the text gave them
                // in.
                if (startDate > endDate)
                {
                    DateTime dtTemp = startDate;
                    startDate = endDate;
                    endDate = dtTemp;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[PlanerCreation].getDate", e);
            }
  
        }

        /// <summary>
        /// All three read the same text. getDate's removals affect only its own parameter, so the
        /// subject and body see the full text.
        /// </summary>
        private void getPlanerDetails(string Source)
        {
            getSubject(Source);
            getBody(Source);
            getDate(Source);
        }

        /// <summary>
        /// Path.GetFileName keeps only the last name part, so "..\x\report.pdf" becomes
        /// "report.pdf" in the temp folder. The result must lie strictly inside the temp folder,
        /// otherwise ArgumentException is thrown. The create methods catch and log it, and the item
        /// is then not saved.
        /// </summary>
        private static string getTempAttachmentPath(string FileName)
        {
            string tempFolder = Path.GetFullPath(Path.GetTempPath());
            string fullPath = Path.GetFullPath(Path.Combine(tempFolder, Path.GetFileName(FileName)));
            if (fullPath.Length <= tempFolder.Length || !fullPath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid attachment file name: " + FileName);
            return fullPath;
        }

        /// <summary>
        /// Builds and saves a task from the item or the clipboard, using the shared fields filled
        /// by getPlanerDetails.
        /// </summary>
        public void createTask(object Item, string ArchivPath)
        {
            ArrayList myAttachments;
            Redemption.SafeMailItem rItem;
            Redemption.SafePostItem rPostItem;
            TaskItem oTask;

            try
            {
                subject = "";
                body = "";

                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now.AddHours(1);

                archivPath = ArchivPath;

                myAttachments = new ArrayList();

                // Mail and post items are read through Redemption wrappers whose Item is set to
                // the Outlook object. Folder name and path are passed empty.
                switch (Archiving.GetOutlookItemType(Item))
                {
                    case Archiving.OutlookItemTypes.MailItem:
                        rItem = new Redemption.SafeMailItem();
                        rItem.Item = Item;
                        messageInfo = new MessageInfo(((MailItem)Item).Subject, rItem.Sender, rItem.Recipients, ((MailItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rItem.Body);

                        foreach (Redemption.Attachment attachment in rItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rItem = null;

                        break;
                    case Archiving.OutlookItemTypes.PostItem:
                        rPostItem = new Redemption.SafePostItem();
                        rPostItem.Item = Item;
                        messageInfo = new MessageInfo(((PostItem)Item).Subject, rPostItem.Sender, rPostItem.Recipients, ((PostItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rPostItem.Body);

                        foreach (Redemption.Attachment attachment in rPostItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rPostItem = null;

                        break;
                    // Any other item type takes the clipboard text when it holds text. With
                    // messageInfo null, the body gets no address or archive lines.
                    default:
                        messageInfo = null;

                        if (Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
                            getPlanerDetails(Clipboard.GetDataObject().GetData(DataFormats.Text).ToString());

                        break;
                }

                // An empty subject, for example when the clipboard holds no text, means no task is
                // created.
                if (subject != string.Empty)
                {
                    oTask = (TaskItem)Connect.ApplicationObject.CreateItem(OlItemType.olTaskItem);

                    oTask.Subject = subject;
                    oTask.Body = body;
                    oTask.StartDate = startDate;
                    oTask.DueDate = endDate;

                    // The body gets a trailing CRLF so each attachment can be placed after its
                    // end. Each attachment is written to the temp folder under its own file name,
                    // replacing any file of that name, then added by value from that file.
                    if (addAttachments && myAttachments.Count > 0)
                    {
                        string TempAttachmentPath = System.IO.Path.GetTempPath() + "TempAttachment";
                        oTask.Body = oTask.Body + "\r\n";
                        foreach (Redemption.Attachment myAttachment in myAttachments)
                        {
                            TempAttachmentPath = getTempAttachmentPath(myAttachment.FileName);
                            System.IO.File.Delete(TempAttachmentPath);
                            myAttachment.SaveAsFile(TempAttachmentPath);
                            oTask.Attachments.Add(TempAttachmentPath, OlAttachmentType.olByValue, oTask.Body.Length + 1, myAttachment.FileName);
                        }
                        System.IO.File.Delete(TempAttachmentPath);
                    }

                    // The task is saved before it is shown or announced.
                    oTask.Save();
                 
                    // Whether the saved task is opened or only announced in a popup is read from
                    // Options.taskCreation.showItem.
                    if (Options.taskCreation.showItem)
                        oTask.Display(null);
                    else
                        new frmPopUp("", oTask.Subject, Options.resourceManager.GetString("messageTaskCreated"), "Task");                    
                    
                    oTask = null;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[Archiving].createTask", e);
            }
        }

        /// <summary>
        /// Follows the same steps as createTask but builds a JournalItem, whose Start and End take
        /// the parsed dates.
        /// </summary>
        public void createJournal(object Item, string ArchivPath)
        {
            ArrayList myAttachments;
            Redemption.SafeMailItem rItem;
            Redemption.SafePostItem rPostItem;
            JournalItem oJournal;

            try
            {
                subject = "";
                body = "";

                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now.AddHours(1);

                archivPath = ArchivPath;

                myAttachments = new ArrayList();

                switch (Archiving.GetOutlookItemType(Item))
                {
                    case Archiving.OutlookItemTypes.MailItem:
                        rItem = new Redemption.SafeMailItem();
                        rItem.Item = Item;
                        messageInfo = new MessageInfo(((MailItem)Item).Subject, rItem.Sender, rItem.Recipients, ((MailItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rItem.Body);

                        foreach (Redemption.Attachment attachment in rItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rItem = null;

                        break;
                    case Archiving.OutlookItemTypes.PostItem:
                        rPostItem = new Redemption.SafePostItem();
                        rPostItem.Item = Item;
                        messageInfo = new MessageInfo(((PostItem)Item).Subject, rPostItem.Sender, rPostItem.Recipients, ((PostItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rPostItem.Body);

                        foreach (Redemption.Attachment attachment in rPostItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rPostItem = null;

                        break;
                    default:
                        messageInfo = null;

                        if (Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
                            getPlanerDetails(Clipboard.GetDataObject().GetData(DataFormats.Text).ToString());

                        break;
                }

                if (subject != string.Empty)
                {
                    oJournal = (JournalItem)Connect.ApplicationObject.CreateItem(OlItemType.olJournalItem);

                    oJournal.Subject = subject;
                    oJournal.Body = body;
                    oJournal.Start = startDate;
                    oJournal.End = endDate;

                    if (addAttachments && myAttachments.Count > 0)
                    {
                        string TempAttachmentPath = System.IO.Path.GetTempPath() + "TempAttachment";
                        oJournal.Body = oJournal.Body + "\r\n";
                        foreach (Redemption.Attachment myAttachment in myAttachments)
                        {
                            TempAttachmentPath = getTempAttachmentPath(myAttachment.FileName);
                            System.IO.File.Delete(TempAttachmentPath);
                            myAttachment.SaveAsFile(TempAttachmentPath);
                            oJournal.Attachments.Add(TempAttachmentPath, OlAttachmentType.olByValue, oJournal.Body.Length + 1, myAttachment.FileName);
                        }
                        System.IO.File.Delete(TempAttachmentPath);
                    }

                    oJournal.Save();

                    // The display choice comes from Options.journalCreation.showItem.
                    if (Options.journalCreation.showItem)
                        oJournal.Display(null);
                    else
                        new frmPopUp("", oJournal.Subject, Options.resourceManager.GetString("messageJournalCreated"), "Journal");                    

                    oJournal = null;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[Archiving].createJournal", e);
            }
        }

        /// <summary>
        /// Follows the same steps as createTask but builds an AppointmentItem with Start and End
        /// set from the parsed dates.
        /// </summary>
        public void createAppointment(object Item, string ArchivPath)
        {
            ArrayList myAttachments;
            Redemption.SafeMailItem rItem;
            Redemption.SafePostItem rPostItem;
            AppointmentItem oAppointment;

            try
            {
                subject = "";
                body = "";

                startDate = System.DateTime.Now;
                endDate = System.DateTime.Now.AddHours(1);

                archivPath = ArchivPath;

                myAttachments = new ArrayList();

                switch (Archiving.GetOutlookItemType(Item))
                {
                    case Archiving.OutlookItemTypes.MailItem:
                        rItem = new Redemption.SafeMailItem();
                        rItem.Item = Item;
                        messageInfo = new MessageInfo(((MailItem)Item).Subject, rItem.Sender, rItem.Recipients, ((MailItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rItem.Body);

                        foreach (Redemption.Attachment attachment in rItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rItem = null;

                        break;
                    case Archiving.OutlookItemTypes.PostItem:
                        rPostItem = new Redemption.SafePostItem();
                        rPostItem.Item = Item;
                        messageInfo = new MessageInfo(((PostItem)Item).Subject, rPostItem.Sender, rPostItem.Recipients, ((PostItem)Item).ReceivedTime, "", "");
                        getPlanerDetails(rPostItem.Body);

                        foreach (Redemption.Attachment attachment in rPostItem.Attachments)
                        {
                            myAttachments.Add(attachment);
                        }
                        rPostItem = null;

                        break;
                    default:
                        messageInfo = null;

                        if (Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
                            getPlanerDetails(Clipboard.GetDataObject().GetData(DataFormats.Text).ToString());

                        break;
                }

                if (subject != string.Empty)
                {
                    oAppointment = (AppointmentItem)Connect.ApplicationObject.CreateItem(OlItemType.olAppointmentItem);

                    oAppointment.Subject = subject;
                    oAppointment.Body = body;
                    oAppointment.Start = startDate;
                    oAppointment.End = endDate;

                    if (addAttachments && myAttachments.Count > 0)
                    {
                        string TempAttachmentPath = System.IO.Path.GetTempPath() + "TempAttachment";
                        oAppointment.Body = oAppointment.Body + "\r\n";
                        foreach (Redemption.Attachment myAttachment in myAttachments)
                        {
                            TempAttachmentPath = getTempAttachmentPath(myAttachment.FileName);
                            System.IO.File.Delete(TempAttachmentPath);
                            myAttachment.SaveAsFile(TempAttachmentPath);
                            oAppointment.Attachments.Add(TempAttachmentPath, OlAttachmentType.olByValue, oAppointment.Body.Length + 1, myAttachment.FileName);
                        }
                        System.IO.File.Delete(TempAttachmentPath);
                    }

                    // The appointment is not saved here; it is only opened with Display.
                    oAppointment.Display(null);

                    oAppointment = null;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError("[Archiving].createAppointment", e);
             }
        }
    }

    /// <summary>
    /// Holds a message's subject, sender, received time and recipients. The recipients are kept
    /// both as lists of AddressItem and as comma-joined text and HTML strings, all built once by
    /// the constructor.
    /// </summary>
    class MessageInfo
    {
        private string subject = "";
        private DateTime receivedTime = DateTime.Now;
        private AddressItem sender = new AddressItem();
        private AddressItem firstRecipient = new AddressItem();
        private ArrayList to = new ArrayList();
        private ArrayList cc = new ArrayList();
        private ArrayList bcc = new ArrayList();

        private string toRecipientsTXT = "";
        private string ccRecipientsTXT = "";
        private string bccRecipientsTXT = "";
        private string toRecipientsHTML = "";
        private string ccRecipientsHTML = "";
        private string bccRecipientsHTML = "";

        private string folderName = "";
        private string folderPath = "";

        private string categories = "";

        /// <summary>
        /// A null Subject becomes empty, and a null Sender leaves an empty AddressItem. An
        /// exception is logged, and the remaining fields keep their defaults.
        /// </summary>
        public MessageInfo(string Subject, Redemption.AddressEntry Sender, Redemption.SafeRecipients Recipients, DateTime ReceivedTime, string FolderName, string FolderPath) 
        {
            try
            {
                if (Subject == null)
                    subject = string.Empty;
                else
                    subject = Subject;

                if (Sender != null)
                {
                    sender.Name = Sender.Name;
                    sender.Address = Sender.Address;
                }

                
                if (Recipients != null)
                {
                    AddressItem recipientAddress;

                    foreach (Redemption.SafeRecipient Recipient in Recipients)
                    {
                        recipientAddress = new AddressItem(Recipient.Name, Recipient.Address);

                        // Recipient type 2 goes to Cc, 3 goes to Bcc, and any other value goes to
                        // To.
                        switch (Recipient.Type)
                        {
                            case 2: //olCC
                                    this.cc.Add(recipientAddress);
                                    ccRecipientsTXT = ccRecipientsTXT + ", " + recipientAddress.DisplayAddress;
                                    ccRecipientsHTML = ccRecipientsHTML + ", " + recipientAddress.DisplayAddressHTML;
                                    break;
                            case 3: //olBCC
                                    this.bcc.Add(recipientAddress);
                                    bccRecipientsTXT = bccRecipientsTXT + ", " + recipientAddress.DisplayAddress;
                                    bccRecipientsHTML = bccRecipientsHTML + ", " + recipientAddress.DisplayAddressHTML;
                                    break;
                            default: //olTo
                                this.to.Add(recipientAddress);
                                toRecipientsTXT = toRecipientsTXT + ", " + recipientAddress.DisplayAddress;
                                toRecipientsHTML = toRecipientsHTML + ", " + recipientAddress.DisplayAddressHTML;
                                break;
                        }
                    }
                }

                // Each list was built by prefixing ", ", so two Cc entries give ", a, b", which
                // trims to "a, b". The trim also removes commas or spaces at the very ends of the
                // addresses themselves.
                toRecipientsTXT = toRecipientsTXT.Trim(new char[] { ',', ' ' });
                ccRecipientsTXT = ccRecipientsTXT.Trim(new char[] { ',', ' ' });
                bccRecipientsTXT = bccRecipientsTXT.Trim(new char[] { ',', ' ' });

                toRecipientsHTML = toRecipientsHTML.Trim(new char[] { ',', ' ' });
                ccRecipientsHTML = ccRecipientsHTML.Trim(new char[] { ',', ' ' });
                bccRecipientsHTML = bccRecipientsHTML.Trim(new char[] { ',', ' ' });

                // The first recipient is the first To entry, else the first Cc, else the first
                // Bcc. It stays an empty AddressItem when there are none.
                if (to.Count > 0)
                    firstRecipient = (AddressItem)to[0];
                else if (cc.Count > 0)
                    firstRecipient = (AddressItem)cc[0];
                else if (bcc.Count > 0)
                    firstRecipient = (AddressItem)bcc[0];

                receivedTime = ReceivedTime;

                folderName = FolderName;
                folderPath = FolderPath;
            }
            catch (System.Exception e)
            {
                Log.writeError("[MessageInfo].MessageInfo", e);
            }
        }


        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public DateTime Received
        {
            get { return receivedTime; }
            set { receivedTime = value; }
        }

        public AddressItem Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        public ArrayList To
        {
            get { return to; }
        }

        public ArrayList Cc
        {
            get { return cc; }
        }

        public ArrayList Bcc
        {
            get { return bcc; }
        }

        public AddressItem FirstRecipient
        {
            get { return firstRecipient; }
        }

        public string ToRecipientsTXT
        {
            get { return toRecipientsTXT; }
        }

        public string CcRecipientsTXT
        {
            get { return ccRecipientsTXT; }
        }

        public string BccRecipientsTXT
        {
            get { return bccRecipientsTXT; }
        }

        public string ToRecipientsHTML
        {
            get { return toRecipientsHTML; }
        }

        public string CcRecipientsHTML
        {
            get { return ccRecipientsHTML; }
        }

        public string BccRecipientsHTML
        {
            get { return bccRecipientsHTML; }
        }

        public string FolderName 
        {
            get { return folderName; }
            set { folderName = value; }
        }

        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        public string Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        /// <summary>
        /// After Clear, Sender, FirstRecipient, To, Cc and Bcc return null.
        /// </summary>
        public void  Clear()
        {
            try
            {
                sender = null;
                firstRecipient = null;
                to.Clear();
                cc.Clear();
                bcc.Clear();
                to = null;
                cc = null;
                bcc = null;
            }
            catch (System.Exception e)
            {
                Log.writeError("[MessageInfo].Clear", e);
            }
        }
    }
}
