using System;
using System.IO;
using System.Collections;
using Redemption;

namespace talveren  
{
 internal class ArchiveAttachments
 {
   /// <summary>
   /// The wrapped collection, kept so RemoveAll can add the summary file to it.
   /// </summary>
   private Attachments sAttachments;
   /// <summary>
   /// Set only by RemoveAll, after the wrapped collection has been given the summary attachment.
   /// </summary>
   private bool      changed;
   private ArchivingTemplate archivingTemplate;

   private string    infoTXT     = "";
   private string    infoHTML    = "";
   private string    longInfoTXT = "";
   private string    longInfoHTML = "";
   private string    attachmentLinks = "";
   private string    attachmentLinksHTML = "";
   private ArrayList items       = new ArrayList();
   private DateTime  receivedTime  = System.DateTime.Now;
   private System.Collections.ArrayList programParamList = new System.Collections.ArrayList();
   
   public string     EmailPath = "";

   /// <summary>
   ///  ArchiveAttachments
   /// </summary>
   public ArchiveAttachments(Attachments Attachments, ArchivingTemplate ArchivingTemplate, DateTime Received)
   {
		items = new ArrayList();
		try
		{
			sAttachments = Attachments;
			archivingTemplate = ArchivingTemplate;
			receivedTime = Received;
			// Items follow enumeration order; if one fails, the earlier items stay in the list but
			// the info strings stay empty because UpdateAttachmentInfo is skipped.
			foreach (Redemption.Attachment attachment in Attachments)
			{
        items.Add(new ArchiveAttachmentItem(attachment, archivingTemplate.AttachmentPath));
			}
      //
      // create AttachmentInfo
      //
      UpdateAttachmentInfo();
		}
		catch(Exception  ex) 
		{
			Log.writeError("[ArchiveAttachments].ArchiveAttachments",ex );
		};
   }

   public string InfoTXT
   {
     get { return infoTXT;}
   }

   public string InfoHTML
   {
     get { return infoHTML;}
   }

   public string LongInfoTXT
   {
     get { return longInfoTXT;}
   }

    public string LongInfoHTML
    {
        get { return longInfoHTML; }
    }
   
   public string AttachmentLinks
   {
     get { return attachmentLinks;}
   }

    public string AttachmentLinksHTML
    {
     get { return attachmentLinksHTML;}
    }

   public ArrayList Items
   {
     get { return items;}
     set 
     { 
       items = value;
       // Replacing the list rebuilds every derived string at once, so the getters never show text
       // from the old list.
       UpdateAttachmentInfo();
     }
   }

   public bool Changed
   {
     get {return changed;}
   }

   public DateTime Received
   {
     get {return receivedTime;}
     set {receivedTime = value;}
   }

   public System.Collections.ArrayList ProgramParamList 
   {
     get{return programParamList;}
   }

   private void createAttachmentInfoTXT()
   {
     infoTXT = "";
     longInfoTXT = "";
		 try
		 {
       foreach(ArchiveAttachmentItem Item in items)
       {
         // Each name gets a ", " prefix that is trimmed afterwards: "a.pdf", "b.doc" gives ",
         // a.pdf, b.doc" and then "a.pdf, b.doc".
         infoTXT = infoTXT + ", " +  Item.FileName; 
         // Each item adds a blank line, then the name and formatted size, then the archive file
         // name on its own line.
         longInfoTXT = longInfoTXT + "\r\n" + Item.FileName + "   " + Archiving.FormatFileSize(Item.FileSize) + "\r\n" + Item.ArchivFileName + "\r\n";
       }
       // TrimStart also strips commas or spaces at the start of the first file name itself.
       infoTXT = infoTXT.TrimStart(new Char[] {',',' '});
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].createAttachmentInfoTXT",ex );
		 };
   }

   private void createAttachmentInfoHTML()
   {
     infoHTML = "";
     longInfoHTML = "";
		 try
		 {
        foreach(ArchiveAttachmentItem Item in items)
        {
          if (Item.ArchivFileName != string.Empty)
          {
            infoHTML = infoHTML + ", " + Item.FileName; 
            // When burningPath is set, it is removed from the archive path shown in the long HTML
            // text; items with no archive name get the same line without this step.
            if (Options.burningPath != string.Empty)
              longInfoHTML = longInfoHTML + "<br>" + Item.FileName + "   " + Archiving.FormatFileSize(Item.FileSize) + "<br>" + Item.ArchivFileName.Replace(Options.burningPath,"") + "<br>";
            else
              longInfoHTML = longInfoHTML + "<br>" + Item.FileName + "   " + Archiving.FormatFileSize(Item.FileSize) + "<br>" + Item.ArchivFileName + "<br>";
          }
          else
          {
            infoHTML = infoHTML + ", " + Item.FileName;
            longInfoHTML = longInfoHTML + "<br>" + Item.FileName + "   " + Archiving.FormatFileSize(Item.FileSize) + "<br>" + Item.ArchivFileName + "<br>";
          }
        }
        infoHTML = infoHTML.TrimStart(new Char[] {',',' '});
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].createAttachmentInfoHTML",ex );
		 };
   }

   private void createAttachmentLinks()
   {
     attachmentLinks = "";
     attachmentLinksHTML = "";
		 try
		 {
       foreach(ArchiveAttachmentItem Item in items)
       {
        // Items with no archive file name get no link in either form.
        if (Item.ArchivFileName != string.Empty)
        {
          // Only spaces are encoded as %20; other characters are written as they are.
          attachmentLinks = attachmentLinks + "\r\n" + Item.FileName + "   " + "file:///" + Item.ArchivFileName.Replace(" ","%20"); 
          attachmentLinksHTML = attachmentLinksHTML + ", <a href=" + '"' + "file:///" + Item.ArchivFileName.Replace(" ","%20") + '"' + ">" + Item.FileName + "</a>"; 
        }
       }
       attachmentLinks = attachmentLinks.TrimStart(new Char[] {'\r','\n',' '});
       attachmentLinksHTML = attachmentLinksHTML.TrimStart(new Char[] {',',' '});
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].createAttachmentLinks",ex );
		 };
   }

   private string createAttachmentURL(string AttachmentFilename)
   {
     // Default result when no shorter relative form is found or an error occurs.
     string AttachmentURL = "file:" + AttachmentFilename.Replace(" ","%20");
		 try
		 {
        if (EmailPath != string.Empty)
        {
          // If the file lies under EmailPath, that prefix and surrounding backslashes are removed,
          // giving a path relative to the email.
          if (AttachmentFilename.IndexOf(EmailPath) > -1)
          {
            AttachmentURL = "file:" + AttachmentFilename.Replace(EmailPath,"").Trim(new Char[] {'\\'});
            AttachmentURL = AttachmentURL.Replace(" ","%20"); 
            return AttachmentURL;
          }
        }
       
        string Path2Email = "";
        DirectoryInfo dirAttachment = new FileInfo(AttachmentFilename).Directory;
        // Walks up the parent folders, adding "..\" per level, until a parent's path occurs in the
        // filename: "C:\A\B\f.txt" gives parent "C:\A" and then "file:..\B\f.txt".
        while (dirAttachment.Parent != null)
        {
          dirAttachment = dirAttachment.Parent;
          Path2Email = Path2Email + "..\\";
          if (AttachmentFilename.IndexOf(dirAttachment.FullName) > -1)
          {
            AttachmentURL = "file:" + Path2Email + AttachmentFilename.Replace(dirAttachment.FullName,"").Trim(new Char[] {'\\'});
            break;
          }
        }
        dirAttachment = null;
        AttachmentURL = AttachmentURL.Replace(" ","%20"); 
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].createAttachmentURL",ex );
		 };
     return AttachmentURL;
   }

  private void createProgramParamList()
  {
    programParamList.Clear();
		try
		{
      foreach (ArchiveAttachmentItem item in items)
      {
        // && binds tighter than ||, so an entry is added when the program is enabled, the
        // parameters contain the placeholder and the start type is 2, or when the start type is 3
        // and the item has an archive name.
        if (archivingTemplate.StartProgram && archivingTemplate.ProgramParams.IndexOf("<@FILENAME@>") > -1 && archivingTemplate.ProgramStartType == 2 
          || archivingTemplate.ProgramStartType == 3 && item.ArchivFileName != string.Empty) 
        {
          // One entry per qualifying item, with the placeholder replaced by the quoted archive
          // path.
          programParamList.Add(archivingTemplate.ProgramParams.Replace("<@FILENAME@>",'"' + item.ArchivFileName + '"'));
        }
      }
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].createProgramParamList",ex );
		 };
  }

  public void UpdateAttachmentInfo()
  {
		try
		{
       createAttachmentInfoTXT();
       createAttachmentInfoHTML();
       createAttachmentLinks();
       createProgramParamList();
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].UpdateAttachmentInfo",ex );
		 };
  }

   public void Save()
   {
		try
		{
      foreach(ArchiveAttachmentItem Item in items)
      {
        Item.Save();
        // Stamps each saved file with the received time; one hour is subtracted when the current
        // time, not the received time, is in daylight saving, and failures are ignored per file.
        if (Options.setEmailDate && File.Exists(Item.ArchivFileName))
        {
          if (System.DateTime.Now.IsDaylightSavingTime())
          {
            try 
            {
              File.SetLastWriteTime(Item.ArchivFileName, receivedTime.AddHours(-1));
            }
            catch{}
          }
          else
          {
            try 
            {
              File.SetLastWriteTime(Item.ArchivFileName, receivedTime);
            }
            catch{}
          }
        }
      }
      UpdateAttachmentInfo();
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].Save",ex );
		 };
   }

   public void RemoveAll()
   {
		try
		{
      foreach(ArchiveAttachmentItem Item in items)
      {
        // Only items whose archive file exists are removed.
        if (File.Exists(Item.ArchivFileName))
          Item.Remove();
      }

      // Any old temp file is deleted, the long text list is written to it, and it is added to the
      // collection as "Attachments.txt" before being deleted again.
      string tempFile = System.IO.Path.GetTempPath() + "\\" +  "Attachments.txt";
      File.Delete(tempFile);
      StreamWriter writer = File.CreateText(tempFile);
      writer.WriteLine(longInfoTXT);
      writer.Close();
      writer = null;
      sAttachments.Add(tempFile, 1, 0, "Attachments.txt");
      File.Delete(tempFile);
      changed = true;
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].RemoveAll",ex );
		 };
   }

   public void Clear()
   {
		 try
		 {
       infoTXT = "";
       infoHTML = "";
       longInfoTXT = "";
       longInfoHTML = "";

       items.Clear();
       // After this, methods that loop over items throw inside their try blocks and only log an
       // error.
       items = null;
			 sAttachments = null;
       programParamList.Clear();
       programParamList = null;
       archivingTemplate = null;
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].Clear",ex );
		 };
   }

   public void ChangeArchivePath(string NewPath)
   {
		 try
		 {
       foreach (ArchiveAttachmentItem Item in items)
       {
         // The derived strings are not rebuilt here and keep the old paths until
         // UpdateAttachmentInfo or Save runs.
         Item.ArchivePath = NewPath;
       }
     }
		 catch(Exception  ex) 
		 {
			 Log.writeError("[ArchiveAttachments].ChangeArchivePath",ex );
		 };
   }
 }
}
