/*
 * Keeps a named list of ArchivingTemplate objects tied to one XML file and moves that list between
 * memory and disk. Load parses the file and replaces the list with templates read from
 * "ArchivingTemplate" elements or, when there are none, from "Category" elements; LoadFromXML
 * reads an already parsed node list and appends to the current list. Both keep a template only if
 * it has a name, an email path and an email file name, and both fill an empty attachment path with
 * the email path. Save re-reads the read-only attribute, renames the existing file to a .bak and
 * writes the list again. Errors during load and save are logged through Log.writeError, not
 * rethrown.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;

namespace talveren
{
    internal class ArchivingTemplateContainer
    {
        /// <summary>
        /// Mirrors the file's ReadOnly attribute; the constructor, Save and Load recompute it, and
        /// a failed Load sets it to true.
        /// </summary>
        private bool readOnly;
        private string name = "";
        private string fileName = "";
        /// <summary>
        /// Untyped list; Save casts every element to ArchivingTemplate, so any other object here
        /// makes Save throw, which its catch logs.
        /// </summary>
        private ArrayList archivingTemplates = new ArrayList();

        #region "Constructors"
        public ArchivingTemplateContainer()
        { }

        /// <summary>
        /// An exception while reading attributes is swallowed and leaves readOnly false; a file
        /// that does not exist yet also counts as writable.
        /// </summary>
        public ArchivingTemplateContainer(string Name, string FileName)
        {
            try
            {
                this.name = Name;
                this.fileName = FileName;
                // check for readonly
                if (File.Exists(this.fileName))
                {
                    FileAttributes fa = File.GetAttributes(this.fileName);
                    this.readOnly = (fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                }
                else
                {
                    this.readOnly = false;
                }
                }
            catch
            { }
            }

        #endregion

        #region "Properties"
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public ArrayList ArchivingTemplates
        {
            get { return archivingTemplates; }
            // Replacing the reference detaches callers that still hold the old list, and Load does
            // the same by assigning a new ArrayList.
            set { archivingTemplates = value; }
        }

        public bool ReadOnly
        {
            // No setter, because the value is derived from the file attribute or from a failed
            // Load.
            get { return readOnly; }
        }
        #endregion

        #region "methods"

        // clone the complete ArchivingTemplateContainer
        public ArchivingTemplateContainer Clone()
        {
            // Shallow copy: AddRange copies references, so both containers share the same template
            // objects, and the copy gets its read-only flag from its own constructor check.
            ArchivingTemplateContainer act = new ArchivingTemplateContainer(this.name, this.fileName);
            act.ArchivingTemplates.AddRange(this.archivingTemplates);

            return act;
        }

        public override string ToString()
        {
            return fileName;
        }

        /// <summary>
        /// Load archiving categories
        /// </summary>
        public void LoadFromXML(XmlNodeList Nodes)
        {
            try
            {
                // Nothing is cleared first, so calling this twice appends the templates twice;
                // node names other than the three cases are ignored.
                foreach (XmlNode node in Nodes)
                {
                    switch (node.Name)
                    {
                        case "Name":
                            name = node.InnerText.Trim();
                            break;
                        case "FileName":
                            fileName = node.InnerText.Trim();
                            break;
                        case "ArchivingTemplates":
                            foreach (XmlNode catNode in node.ChildNodes)
                            {
                                ArchivingTemplate act = new ArchivingTemplate();
                                act.LoadFromXML(catNode.ChildNodes);
                                // Incomplete templates are dropped silently instead of being
                                // stored half filled.
                                if (act.Name != string.Empty && act.EmailPath != string.Empty && act.EmailFileName != string.Empty)
                                {
                                    // Without an attachment path, attachments default to the
                                    // folder used for the email.
                                    if (act.AttachmentPath == string.Empty)
                                    {
                                        act.AttachmentPath = act.EmailPath;
                                    }

                                    archivingTemplates.Add(act);
                                }
                            }
                            break;
                    }
                }
                }
            catch (Exception ex)
            {
                Log.writeError("[ArchivingTemplateContainer].LoadFromXML", ex);
            }
        }

        /// <summary>
        /// Save this archiving category-container to xml
        /// </summary>
        public void Save()
        {
            try
            {
                // check for readonly
                if (File.Exists(this.fileName))
                {
                    FileAttributes fa = File.GetAttributes(this.fileName);
                    this.readOnly = (fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                }
                else
                {
                    this.readOnly = false;
                }

                // save only if not readonly
                if (!this.readOnly)
                {
                    FileInfo fi = new FileInfo(fileName);
                    // Drops the last four characters of the name, expecting a four-character
                    // extension: C:\cfg\templates.xml gives C:\cfg\templates.bak; a name shorter
                    // than four characters throws and is logged.
                    string bakFileName = fi.DirectoryName + "\\" + fi.Name.Remove(fi.Name.Length - 4) + ".bak";

                    // delete *.bak
                    File.Delete(bakFileName);

                    // move *.xml to *.bak
                    if (File.Exists(fileName))
                    {
                        File.Move(fileName, bakFileName);
                    }

                    // create *.xml with archiving categories
                    XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    // Templates are nested under talveren and ArchivingTemplates, while Load looks
                    // them up by tag name at any depth.
                    writer.WriteStartElement("talveren");

                    writer.WriteStartElement("ArchivingTemplates");
                    foreach (ArchivingTemplate actemp in archivingTemplates)
                    {
                        // Only the email path is tested here, so a template with an empty path is
                        // left out of the written file.
                        if (actemp.EmailPath != string.Empty)
                        {
                            writer.WriteStartElement("ArchivingTemplate");
                            writer.WriteElementString("Name", actemp.Name);
                            writer.WriteElementString("Visible", actemp.Visible.ToString());
                            // These element names are the file format; renaming one here changes
                            // what is written to disk.
                            writer.WriteElementString("ArchiveFiletype", actemp.FileType.ToString());
                            // Trailing backslashes are removed, so C:\Mail\ is stored as C:\Mail.
                            writer.WriteElementString("Path", actemp.EmailPath.TrimEnd('\\'));
                            writer.WriteElementString("Filename", actemp.EmailFileName.Trim());
                            writer.WriteElementString("VariableCaption", actemp.VariableCaption.Trim());
                            writer.WriteElementString("ArchiveEmail", actemp.ArchiveEmail.ToString());
                            writer.WriteElementString("ArchiveAttachment", actemp.ArchiveAttachment.ToString());
                            writer.WriteElementString("AttachmentPath", actemp.AttachmentPath.Trim());
                            writer.WriteElementString("LogFileName", actemp.LogFileName.Trim());
                            writer.WriteElementString("CreateAttachmentLink", actemp.CreateAttachmentLink.ToString());
                            writer.WriteElementString("ProposedValues", actemp.ProposedValues.TrimEnd('\\'));
                            writer.WriteElementString("AddArchivingFoldersToProposedValues", actemp.ProposedValuesAddArchivingFolder.ToString());
                            writer.WriteElementString("DeleteMail", actemp.DeleteMail.ToString());
                            writer.WriteElementString("CreateTask", actemp.CreateTask.ToString());
                            writer.WriteElementString("CreateJournal", actemp.CreateJournal.ToString());
                            writer.WriteElementString("StartProgram", actemp.StartProgram.ToString());
                            writer.WriteElementString("ProgramPath", actemp.ProgramPath.Trim());
                            writer.WriteElementString("ProgramParams", actemp.ProgramParams.Trim());
                            writer.WriteElementString("ProgramStartType", actemp.ProgramStartType.ToString());
                            writer.WriteEndElement();
                        }
                    }
                    // The two end calls close ArchivingTemplates and then the talveren root.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // Close flushes the buffered XML and releases the file handle.
                    writer.Close();

                    fi = null;
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[ArchivingTemplateContainer].Save", ex);
            }
        }

        /// <summary>
        /// Load this archiving category-container from xml
        /// </summary>
        public void Load()
        {
            try
            {
                // When the file is missing nothing changes: the list and the read-only flag keep
                // their previous values.
                if (File.Exists(fileName))
                {
                    // check for readonly
                    FileAttributes fa = File.GetAttributes(this.fileName);
                    this.readOnly = (fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                    // prepare
                    XmlDocument doc = new XmlDocument();
                    // A null resolver stops the parser from fetching external DTDs or entities
                    // named in the file.
                    doc.XmlResolver = null;

                    // try to load the file
                    doc.Load(fileName);

                    // create categories
                    archivingTemplates = new ArrayList();

                    XmlElement root = doc.DocumentElement;
                    // A file without ArchivingTemplate elements is read through the alternative
                    // Category element name with the same filtering.
                    if (root.GetElementsByTagName("ArchivingTemplate").Count > 0)
                    {
                        foreach (XmlNode catNode in root.GetElementsByTagName("ArchivingTemplate"))
                        {
                            ArchivingTemplate act = new ArchivingTemplate();
                            act.LoadFromXML(catNode.ChildNodes);
                            if (act.Name != string.Empty && act.EmailPath != string.Empty && act.EmailFileName != string.Empty)
                            {
                                if (act.AttachmentPath == string.Empty)
                                {
                                    act.AttachmentPath = act.EmailPath;
                                }

                                archivingTemplates.Add(act);
                            }
                        }
                    }
                    else
                    {
                        // Same validation and attachment default as above, applied to Category
                        // elements.
                        foreach (XmlNode catNode in root.GetElementsByTagName("Category"))
                        {
                            ArchivingTemplate act = new ArchivingTemplate();
                            act.LoadFromXML(catNode.ChildNodes);
                            if (act.Name != string.Empty && act.EmailPath != string.Empty && act.EmailFileName != string.Empty)
                            {
                                if (act.AttachmentPath == string.Empty)
                                {
                                    act.AttachmentPath = act.EmailPath;
                                }

                                archivingTemplates.Add(act);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load error marks the container read-only before logging.
                readOnly = true;
                Log.writeError("[ArchivingTemplateContainer].Load", ex);
            }
            }
        #endregion
    }
}
