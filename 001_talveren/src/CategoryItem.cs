namespace talveren
{
    /// <summary>
    /// Holds one category's settings; every field starts non-null, so an item can be saved or shown
    /// without null checks.
    /// </summary>
    public class CategoryItem
    {
        public string category = "";                        //z.B. Korrespondenz, Rechnungen, Eingang-Netze
        public string variable = "";                        //z.B. %Rechnungsnummer% 
        public string variableCaption = "";                 //z.B. Rechnungsnummer
        public string emailPath = "";                       //z.B. C:\Dokumente und Einstellungen\Benutzer\Eigene Dateien
        public string emailFileName = "";                   //Leer im Optionsformular setzt Standardwert %BetreffSimple% % VonSimple% % GesendetAmTTsMMsJJJJHHmm%
        public string attachmentPath = "";                  //z.B. %Gesendet_Auto-Monat%
        public bool archiveAttachment = false;              //z.B. true, false
        public bool deleteMail = false;                     //z.B. true, false
        public bool external = false;                       //z.B. true, false
        public int fileType = 0;                            //z.B. 0-13 - En-/Deaktivieren des Dateityps im Optionsformular setzt Standardwert 7
        public string proposedValues = "";                  //z.B. 56,40,5;156,40,5&AATTACHNAME% - nur wenn variable befüllt ist (ansonsten "")
        public bool proposedValuesAddArchivingFolder = false;      //gespeicherter Archivpfad (alleiniger Vorschlagswert ohne zus. Vorschlagswert des externen Programmaufrufs) - aufmerksam darauf machen, dass nur das Laufwerk und der Ordnerpfad benötigt wird
        public bool createTask = false;                     //z.B. true
        public bool createJournal = false;                  //z.B. true
        public bool startProgram = false;                   //z.B. true, false
        public string programPath = "";                     //z.B. C:\Programme\Microsoft Office\OFFICE11\WINWORD.EXE
        public string programParams = "";
        public int programStartType = 0;                    //z.B. 0 (offen, programParams beinhaltet das gespeicherte Dokument), 1 (in)
        public bool createIndex = false;                    //z.B. false
        public string IndexFileName = "";                   //z.B. Eintrag
        /// <summary>
        /// New items take the file name pattern and file type from the current Options defaults,
        /// not fixed values.
        /// </summary>
        public CategoryItem()
        {
            emailFileName = Options.standardFileName;       //Standardwert aus Optionen
            fileType = Options.fileType;                    //Standardwert aus Optionen
        }
        /// <summary>
        /// Starts e-mail and attachment paths at the same folder, so attachments land beside the
        /// mail until changed.
        /// </summary>
        public CategoryItem(string EmailPath)
        {
            emailPath = EmailPath;
            attachmentPath = EmailPath;
            emailFileName = Options.standardFileName;       //Standardwert aus Optionen
            fileType = Options.fileType;                    //Standardwert aus Optionen
        }
        /// <summary>
        /// The category name is what the combo box shows, since items are added as objects.
        /// </summary>
        public override string ToString()
        {
            return category;
        }
    }
}
