using System;
using System.Data.SqlClient;
using System.IO;
using System.Management;
using Microsoft.Win32;
using System.Drawing.Imaging;

using System.Windows.Forms;

using Redemption;

namespace talveren
{
    class ArchiveAttachmentItem
    {
        private Attachment attachment;
        private string archivFileName = "";
        private string archivePath = "";
        public ArchiveAttachmentItem(Attachment Attachment, string ArchivPath)
        { 
            attachment = Attachment; 
            archivePath = ArchivPath; 
        }
        public ArchiveAttachmentItem(Attachment Attachment) 
        { 
            attachment = Attachment; 
        }

        /// <summary>
        /// Returns the FileName of the Attachment.
        /// </summary>
        public string FileName
        {
            get
            {
                return attachment.FileName;
            }
        }
        /// <summary>
        /// Returns the FileSize of the Attachment.
        /// </summary>
        public int FileSize
        {
            get
            {
                return attachment.FileSize;
            }
        }
        /// <summary>
        /// Returns the binary Data of the Attachment in 
        /// a byte array.
        /// </summary>
        public byte[]  Data 
        {
            get 
            {
                try
                {
                    //Versuche als ByteArray zu holen
                    byte[] bytes = (byte[])attachment.AsArray;
                    //Hat nicht geklappt, also ueber temporaere Datei als bytes holen
                    if (bytes == null)
                    {
                        // Every call shares one fixed temp name, so a stale file from an earlier
                        // failed run is deleted first, and concurrent calls would collide.
                        string fileName = Path.GetTempPath() + "attachment.$$$";
                        File.Delete(fileName);
                        attachment.SaveAsFile(fileName);    //Tempfile aus Outlook (Redemption) erstellen
                        //und danach die Temp-Datei als Bytes einlesen
                        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        BinaryReader r = new BinaryReader(fs);
                        // Reads the whole file into one array; the int cast limits this to files
                        // under 2 GB.
                        bytes = r.ReadBytes((int)r.BaseStream.Length);
                        r.Close();
                        fs.Close();
                        File.Delete(fileName);
                        r = null;
                        fs = null;
                    }

                    return bytes;
                }
                catch (Exception E)
                {
                    // Any failure yields null rather than an exception, so callers must check for
                    // null.
                    Log.writeError("[ArchiveAttachmentItem].Data", E);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the filename and path of the archived object.
        /// </summary>
        public string ArchivFileName
        {
            get
            {
                return archivFileName;
            }
            set 
            {
                archivFileName = value;
            }
        }
    
        /// <summary>
        /// The path under which the attachments shall be saved
        /// </summary>
        public string ArchivePath
        {
            get
            {
                return archivePath;
            }
            set
            {
                // Stripping trailing backslashes lets Save always add exactly one separator;
                // assigning null throws here.
                archivePath = value.TrimEnd('\\');
            }
        }
        /// <summary>
        /// Saves the attachment to the realted path.
        /// </summary>
        public void Save()
        {
            try
            {
                bool exists = false;
                string obj_hash = "";
                //Path des Anhangs + Platten-Invariabler Dateiname
                archivFileName = archivePath + "\\" + replaceStrings(attachment.FileName);
                // The name comes from the mail sender, so after cleaning it may still hold ".." or
                // a rooted path; the check runs on the fully resolved path, before any file is
                // written.
                if (!isInsideFolder(archivFileName, archivePath))
                {
                    archivFileName = "";
                    throw new IOException("Attachment file name points outside the archive folder: " + attachment.FileName);
                }
                //Anhang ist auch nach Vorhandensein im Verzeichnis auf Integrität zu Prüfen
                if (Options.checkIdentity)
                {
                    // The hash is only taken when identity checking is on; otherwise an empty hash
                    // is passed on.
                    obj_hash = VersionCheck.getByteHash((byte[])attachment.AsArray);  // HashSicherung
                }
                //Versionskonflikt wird bei vorhandener Identität in der Funktion aufgelöst.
                Archiving.CreateUniqueAttachmentFileName(archivFileName, out archivFileName, obj_hash ,out exists);
                if (!exists)
                {
                    attachment.SaveAsFile(archivFileName);
                }
            }
            catch (Exception E)
            {
                Log.writeError("[ArchiveAttachmentItem].Save", E);
            }
        }
        /// <summary>
        /// Removes the attachment from the outlook-mail message
        /// </summary>
        public void Remove()
        {
            try
            {
                attachment.Delete();
            }
            catch (Exception E)
            {
                Log.writeError("[ArchiveAttachmentItem].Remove", E);
            }
        }
        /// <summary>
        /// Clears any saved references to reset the Object/Class
        /// </summary>
        public void Clear()
        {
            try
            {
                archivePath = "";
                archivFileName = "";
                // After Clear, FileName, Data, Save and Remove have no attachment to work on.
                attachment = null;
            }
            catch (Exception E)
            {
                Log.writeError("[ArchiveAttachmentItem].Clear", E);
            }
        }
        /// <summary>
        /// Checks whether the given file path lies within the given folder.
        /// </summary>
        private static bool isInsideFolder(string filePath, string folder)
        {
            // The trailing backslash keeps a sibling such as "C:\Archive2" from matching the
            // prefix "C:\Archive"; GetFullPath collapses ".." segments before the comparison.
            string baseFull = Path.GetFullPath(folder + "\\");
            string fileFull = Path.GetFullPath(filePath);
            // The length check rejects a path equal to the folder itself, so an attachment name
            // that cleans down to "", "." or a trailing separator is refused instead of resolving
            // to the folder.
            return fileFull.Length > baseFull.Length
                && fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Replaces a String with a given String/Pattern
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private String replaceStrings(string Source)
        {
            string retVal = Source;
            try
            {
                // Pairs are applied in order, so a later replacement also sees the output of
                // earlier ones; on an error the partly replaced name is still returned.
                foreach (string[] str in Options.unwantedStrings)
                {
                    retVal = retVal.Replace(str[0], str[1]);
                }
            }
            catch (Exception E)
            {
                Log.writeError("[ArchiveAttachmentItem].replaceStrings", E);
            }
            return retVal;
        }
    }
}
