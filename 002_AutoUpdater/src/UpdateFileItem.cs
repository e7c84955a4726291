namespace AutoUpdater{
    /// <summary>
    /// One File entry from update.xml, or one file found in the temporary folder. Items found by
    /// scanning the folder have no url or hash.
    /// </summary>
    public class UpdateFileItem{
        public string name ="";
        public string url = "";
        public string path = "";
        public string hash = "";
        public int status = -1;
        public bool update = false;
        /*
         * Status
         *   -1: Generic error
         *    0: No changes
         *    1: Already exists, it must be updated
         *    2: Doesn't exist, it must be downloaded
         *   10: Downloaded
         *   11: Installed
         *   12: Rolled back
         */
        public UpdateFileItem(){}
    }
}
