/*
 * Holds one archiving rule: case-insensitive substring patterns for sender, recipients, subject,
 * body, attachment names and item type, a read-state filter and a linked archiving template.
 * ItemMatches takes an Outlook item, wraps it in the matching Redemption safe item, gathers its
 * fields and passes them to checkRule. checkRule sets one flag per condition and requires all of
 * them, with an empty pattern counting as a match. LoadFromXML fills the rule from the child nodes
 * of a settings element, finding the template by name in a template list that must already be
 * loaded. Clone makes a separate copy that has its own template copy. Each public method catches
 * and logs exceptions instead of throwing, so a failure shows up as a false result or a partly
 * filled rule.
 */
using System;
using System.Collections;
using System.Xml;

namespace talveren
{        
    // Klasa pravila arhiviranja
    public class ArchivingRule
    {
        private string name = "";                                // Naziv pravila
        private string senderPattern = "";                       // Uzorak string posiljatelja
        private string recipientPattern = "";                    // Uzorak string primatelja
        private string subjectPattern = "";                      // Uzorak stringa naslova
        private string bodyPattern = "";                         // Uzorak stringa sadrzaja
        private string attachmentPattern = "";                   // Uzorak stringa privitka
        private string itemTypePattern = "";                     // Uzorak stringa tipa itema
        /// <summary>
        /// Only 1 and 2 are tested in checkRule. Any other nonzero value, such as 3, leaves the
        /// read-state flag false, so the rule then matches no item.
        /// </summary>
        private int readState = 0;                               // Stanje 0 - bilo koje, 1 - neprocitana, 2 - procitna 
        private bool executeAll = true;                          // Flag promjenjive "izvrsi sva sljedeca pravila" - da/ne                
        /// <summary>
        /// LoadFromXML looks this reference up by name, and Clone gives the copy its own clone of
        /// it.
        /// </summary>
        private ArchivingTemplate archivingTemplate;             // Referenca na ArchivingTemplate klasu sa kojom se vezuje ovo pravilo 
        

        // Flagovi uvjeta koji odreduju da li se pravilo izvrsava
        private bool[] matches = new bool[6];               
        #region Public properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The name is trimmed on assignment, and ToString returns it. Assigning null
                // throws, because Trim is called on the value.
                name = value.Trim();
            }
        }

        public string SenderPattern
        {
            get 
            {
                return senderPattern;
            }
            set 
            {
                // All pattern setters trim the value, so a pattern made only of spaces becomes
                // empty and then matches every item.
                senderPattern = value.Trim();
            }
        }

        public string RecipientPattern
        {
            get 
            {
                return recipientPattern;
            }
            set 
            {                
                recipientPattern = value.Trim();
            }
        }

        public string SubjectPattern
        {
            get 
            {
                return subjectPattern;
            }
            set 
            {
                subjectPattern = value.Trim(); 
            }
        }

        public string BodyPattern
        {
            get 
            {
                return bodyPattern;
            }
            set 
            {
                bodyPattern = value.Trim(); 
            }
        }

        public string AttachmentPattern
        {
            get
            {
                return attachmentPattern;
            }
            set
            {
                attachmentPattern = value.Trim();
            }
        }
        
        public string ItemTypePattern
        {
            get
            {
                return itemTypePattern;
            }
            set
            {
                // Unlike the other patterns, this one is the text that gets searched, so it can
                // list several type names at once.
                itemTypePattern = value.Trim();
            }
        }

        public int ReadState
        {
            get 
            {
                return readState;
            }
            set
            {
                // The value is stored without a range check. See the readState field for the
                // effect of values other than 0, 1 and 2.
                readState = value;
            }
        }

        public bool ExecuteAll
        {
            get 
            {
                return executeAll;
            }
            set
            {
                // This class only stores, copies and loads the flag. checkRule does not read it.
                executeAll = value;
            }
        }

        public ArchivingTemplate ArchivingTemplate
        {
            get
            {
                return archivingTemplate;
            }
            set
            {
                archivingTemplate = value;
            }
        }
	    #endregion

        // Ispitivanje da li zadani parametri odgovaraju pravilu
        private bool checkRule(Redemption.AddressEntry sender, // AddressEntry pošiljatelja poruke
                               Redemption.SafeRecipients recipients, // Recipients primatelja poruke
                               string subject, // Naslov
                               string body, // Sadržaj
                               string attachments, // Privci
                               string itemType, // Tip item-a
                               bool unRread)
        {
            // Starts false, so if an exception is caught the rule reports no match.
            bool retVal = false;
            // A new array is allocated on every call. Indexes 0 to 5 hold the six pattern
            // conditions and index 6 holds the read state. All slots start false and each check
            // can only set its slot to true.
            matches = new bool[7];

            try
            {
                // Uzorak stringa posiljatelja
                if (senderPattern == String.Empty)
                {
                    matches[0] = true;
                }
                else
                {
                    // Matches if the pattern occurs in the sender's address or in the display
                    // name. For example, the pattern "sales" matches the name "Sales Team".
                    if ((sender.Address.IndexOf(senderPattern, StringComparison.InvariantCultureIgnoreCase) > -1) || (sender.Name.IndexOf(senderPattern, StringComparison.InvariantCultureIgnoreCase) > -1))
                    {
                        matches[0] = true;
                    }
                }

                // Uzorak stringa primatelja
                if (recipientPattern == String.Empty)
                {
                    matches[1] = true;
                }
                else
                {
                    matches[1] = false;
                    // One matching recipient is enough, and the loop stops at the first hit. An
                    // empty recipient list leaves the flag false.
                    foreach (Redemption.SafeRecipient recipient in recipients)
                    {
                        if ((recipient.Address.IndexOf(recipientPattern, StringComparison.InvariantCultureIgnoreCase) > -1) || (recipient.Name.IndexOf(recipientPattern, StringComparison.InvariantCultureIgnoreCase) > -1))
                        {
                            matches[1] = true;
                            break;
                        }
                    }
                }

                // Uzorak stringa naslova
                if (subjectPattern == String.Empty)
                {
                    matches[2] = true;
                }
                else
                {
                    // The subject, body and attachment checks all search the item's text for the
                    // pattern, ignoring case.
                    if (subject.ToLower().IndexOf(subjectPattern, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        matches[2] = true;
                    }
                }

                // Uzorak stringa sadrzaja            
                if (bodyPattern == String.Empty)
                {
                    matches[3] = true;
                }
                else
                {
                    if (body.ToLower().IndexOf(bodyPattern, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        matches[3] = true;
                    }
                }

                // Uzorak stringa privitka
                if (attachmentPattern == String.Empty)
                {
                    matches[4] = true;
                }
                else
                {
                    // The attachment text is the space-joined file name list built in ItemMatches,
                    // so a pattern such as ".pdf" matches if any attachment name contains it.
                    if (attachments.ToLower().IndexOf(attachmentPattern, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        matches[4] = true;
                    }
                }

                // Uzorak stringa tipa itema
                if (itemTypePattern == String.Empty)
                {
                    matches[5] = true;
                }
                else
                {
                    // The search runs in reverse here: the item type name is looked for inside the
                    // pattern. For example, the pattern "MailItem PostItem" matches both
                    // "MailItem" and "PostItem".
                    if (itemTypePattern.ToLower().IndexOf(itemType, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        matches[5] = true;
                    }
                }

                // Stanje poruke (procitana / neprocitana)
                if (readState == 0)
                {
                    matches[6] = true;
                }
                else
                {
                    // readState 1 accepts only unread items and 2 accepts only read items.
                    if ((readState == 1) && (unRread == true))
                    {
                        matches[6] = true;
                    }
                    if ((readState == 2) && (unRread == false))
                    {
                        matches[6] = true;
                    }
                }

                // Konacna vrijednost return retVal
                retVal = matches[0] && matches[1] && matches[2] && matches[3] && matches[4] && matches[5] && matches[6];
            }
            catch (Exception ex)
            {
                // Any failure ends here, for example a null sender while the sender pattern is not
                // empty. The error is logged and the method returns false.
                Log.writeError("[ArchivingRule].checkRule", ex);
            }

            return retVal;
        }
        
        // Kopija pravila
        public ArchivingRule Clone()
        {
            // The new object is created before the try block, so if copying fails a partly filled
            // copy is still returned.
            ArchivingRule retVal = new ArchivingRule();

            try
            {
                // Copying goes through the setters. The values were already trimmed, so they
                // arrive unchanged.
                retVal.Name = this.name;
                retVal.ExecuteAll = this.executeAll;
                retVal.SenderPattern = this.senderPattern;
                retVal.RecipientPattern = this.recipientPattern;
                retVal.SubjectPattern = this.subjectPattern;
                retVal.BodyPattern = this.bodyPattern;
                retVal.AttachmentPattern = this.attachmentPattern;
                retVal.ItemTypePattern = this.itemTypePattern;
                retVal.ReadState = this.readState;
                // Klonritanje ArchivingTemplate klase unutar
                if (this.archivingTemplate != null)
                {
                    // The template is copied in depth, so changing the copy's template leaves this
                    // rule's template untouched. A null template stays null in the copy.
                    retVal.ArchivingTemplate = this.archivingTemplate.Clone();
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[ArchivingRule].Clone", ex);
            }
            
            return retVal;
        }

        // Metoda za ispitivanje da li je item koji se nalazi u item argumentu uvjetima koje ima ovaj ArchivingRule object
        public bool ItemMatches(object Item)
        {
            bool retVal = false;
            // Collects the attachment file names, each one preceded by a space.
            String attachments = "";           //Lista privitka


            // The item kind comes from Archiving.GetOutlookItemType. Only Mail, Post, Report and
            // Meeting items are handled. Any other item is never checked and the method returns
            // false.
            try
            {
                // Ispitujem da li je Item
                // MailItem
                if (Archiving.GetOutlookItemType(Item) == Archiving.OutlookItemTypes.MailItem)
                {
                    // Cast objekta Item u MailItem     
                    Microsoft.Office.Interop.Outlook.MailItem origItem = (Microsoft.Office.Interop.Outlook.MailItem)Item;
                    // Redemption objekt sa pristupom safejnim properties
                    Redemption.SafeMailItem item = new Redemption.SafeMailItemClass();
                    // The Redemption wrapper supplies the sender, recipients, body and
                    // attachments, while the subject and unread flag are read from the Outlook
                    // item itself.
                    item.Item = origItem;

                    // Lista privitaka razdvojena space-ovima
                    foreach (Redemption.Attachment attachment in item.Attachments)
                    {
                        // For example, attachments "a.pdf" and "b.doc" give " a.pdf b.doc".
                        attachments = attachments + " " + attachment.FileName;
                    }

                    // Appending "" turns a null subject or body into an empty string, so the
                    // ToLower calls in checkRule do not throw. The item type is passed as the enum
                    // name, here "MailItem".
                    retVal = checkRule(item.Sender, item.Recipients, origItem.Subject + "", item.Body + "", attachments, Archiving.OutlookItemTypes.MailItem.ToString(), origItem.UnRead);
                }
                // PostItem
                else if (Archiving.GetOutlookItemType(Item) == Archiving.OutlookItemTypes.PostItem)
                {                    
                    // Cast objekta Item u PostItem   
                    Microsoft.Office.Interop.Outlook.PostItem origItem = (Microsoft.Office.Interop.Outlook.PostItem)Item;
                    // Redemption objekt sa pristupom safejnim properties
                    Redemption.SafePostItem item = new Redemption.SafePostItemClass();                  
                    // Postavi da item bude Item
                    item.Item = origItem;

                    // Lista privitaka razdvojena space-ovima
                    foreach (Redemption.Attachment attachment in item.Attachments)
                    {
                        attachments = attachments + " " + attachment.FileName;
                    }

                    // Same steps as for mail items, with "PostItem" as the type name.
                    retVal = checkRule(item.Sender, item.Recipients, origItem.Subject + "", item.Body + "", attachments, Archiving.OutlookItemTypes.PostItem.ToString(), origItem.UnRead);
                }
                // ReportItem
                else if (Archiving.GetOutlookItemType(Item) == Archiving.OutlookItemTypes.ReportItem)
                {
                    // Cast objekta Item u ReportItem
                    Microsoft.Office.Interop.Outlook.ReportItem origItem = (Microsoft.Office.Interop.Outlook.ReportItem)Item;
                    // Redemption objekt sa pristupom safejnim properties
                    Redemption.SafeReportItem item = new Redemption.SafeReportItemClass();
                    // Postavi da item bude Item
                    item.Item = origItem;

                    // Lista privitaka razdvojena space-ovima
                    foreach (Redemption.Attachment attachment in item.Attachments)
                    {
                        attachments = attachments + " " + attachment.FileName;
                    }

                    // Same steps, with "ReportItem" as the type name.
                    retVal = checkRule(item.Sender, item.Recipients, origItem.Subject + "", item.Body + "", attachments, Archiving.OutlookItemTypes.ReportItem.ToString(), origItem.UnRead);                    
                }
                // MeetingItem
                else if (Archiving.GetOutlookItemType(Item) == Archiving.OutlookItemTypes.MeetingItem)
                {
                    // Same steps, with "MeetingItem" as the type name.
                    Microsoft.Office.Interop.Outlook.MeetingItem origItem = (Microsoft.Office.Interop.Outlook.MeetingItem)Item;
                    // Redemption objekt sa pristupom safejnim properties
                    Redemption.SafeMeetingItem item = new Redemption.SafeMeetingItemClass();
                    // Postavi da item bude Item
                    item.Item = origItem;

                    // Lista privitaka razdvojena space-ovima
                    foreach (Redemption.Attachment attachment in item.Attachments)
                    {
                        attachments = attachments + " " + attachment.FileName;
                    }

                    retVal = checkRule(item.Sender, item.Recipients, origItem.Subject + "", item.Body + "", attachments, Archiving.OutlookItemTypes.MeetingItem.ToString(), origItem.UnRead);
                }                
            }
            // Kraj if  ispitivanja Item je
            catch (Exception ex)
            {
                // Errors from item access or from the Redemption wrapper are logged, and the
                // method returns false.
                Log.writeError("[ArchivingRule].ItemMatches", ex);
            }

            return retVal;
        }


        // Ucitavanje podešenja iz liste xml čvorova
        public void LoadFromXML(XmlNodeList Nodes, ArrayList ArchivingTemplates)
        {
            try
            {
                // Each child node is matched by its element name, and order does not matter.
                // Unknown names are ignored and absent names keep their current values. If a name
                // appears twice, the last value wins.
                foreach (XmlNode node in Nodes)
                {
                    switch (node.Name)
                    {
                        case "Name":
                            // Fields are set directly rather than through the setters, so the
                            // values are trimmed here as well.
                            this.name = node.InnerText.Trim();
                            break;
                        case "ExecuteAll":
                            // Convert.ToBoolean accepts only "true" or "false" text, in any case.
                            // Other text throws, the remaining nodes are skipped, and fields
                            // already set are kept.
                            this.executeAll = Convert.ToBoolean(node.InnerText.Trim());
                            break;
                        case "SenderPattern":
                            this.senderPattern = node.InnerText.Trim();
                            break;
                        case "RecipientPattern":
                            this.recipientPattern = node.InnerText.Trim();
                            break;
                        case "SubjectPattern":
                            this.subjectPattern = node.InnerText.Trim();
                            break;
                        case "BodyPattern":
                            this.bodyPattern = node.InnerText.Trim();
                            break;
                        case "AttachmentPattern":
                            this.attachmentPattern = node.InnerText.Trim();
                            break;
                        case "ItemTypePattern":
                            this.itemTypePattern = node.InnerText.Trim();
                            break;
                        case "ReadState":
                            // Text that is not an integer throws in the same way. A number outside
                            // 0 to 2 is stored as given.
                            this.readState = Convert.ToInt32(node.InnerText.Trim());
                            break;
                        case "ArchivingTemplate":
                            // The template list must be filled before the rules are loaded,
                            // because the template is found by its trimmed name.
                            this.archivingTemplate = Options.GetArchivingTemplateByName(ArchivingTemplates, node.InnerText.Trim());
                            break;                        
                    }
                }                
            }
            catch (Exception ex)
            {
                Log.writeError("[ArchivingRule].LoadFromXML", ex);
            }
        }

        /// <summary>
        /// Gives the rule's name as its text form.
        /// </summary>
        public override string  ToString()
        {
            return name;
     	}
    }   
}
