/*
 * A dialog that edits an AutoArchiveFolder. The user picks an Outlook mail folder from a tree and
 * one archiving rule from a drop-down. The constructor builds the controls, localizes them and
 * wires help. It then fills the tree recursively from the MAPI namespace, preselecting the node
 * whose EntryID and StoreID match the passed object, and finally fills the drop-down. On OK the
 * selected node's tag is split back into EntryID and StoreID and written, with the node text and a
 * single-rule list, into the same object the caller passed in. Cancel only hides the form and
 * leaves that object unchanged. Every method logs and swallows its exceptions.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace talveren
{
    public class frmAutoArchivFolderOptions : System.Windows.Forms.Form
    {
        /// <summary>
        /// The object being edited: addTreeNode reads its EntryID and StoreID to preselect a node,
        /// and btnOK_Click overwrites its fields in place.
        /// </summary>
        private AutoArchiveFolder selectedAutoArchiveFolder;

        private System.Windows.Forms.Label lblEmailFolder;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.TreeView tvMailFolders;
        private System.Windows.Forms.ComboBox ddCategory;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel lineGray;
        private System.Windows.Forms.Panel lineWhite;

        private System.Windows.Forms.ImageList ilIcons;

        private System.Windows.Forms.HelpProvider helpProvider = new HelpProvider();
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The texts set here are replaced by localizePage. In ilIcons, index 0 is used for every
        /// mail folder node and index 1 for top-level nodes (see loadFolder).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAutoArchivFolderOptions));
            this.lineGray = new System.Windows.Forms.Panel();
            this.lineWhite = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ddCategory = new System.Windows.Forms.ComboBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblEmailFolder = new System.Windows.Forms.Label();
            this.tvMailFolders = new System.Windows.Forms.TreeView();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lineGray
            // 
            this.lineGray.BackColor = System.Drawing.Color.DarkGray;
            this.lineGray.Location = new System.Drawing.Point(8, 287);
            this.lineGray.Name = "lineGray";
            this.lineGray.Size = new System.Drawing.Size(394, 1);
            this.lineGray.TabIndex = 50;
            // 
            // lineWhite
            // 
            this.lineWhite.BackColor = System.Drawing.Color.White;
            this.lineWhite.Location = new System.Drawing.Point(8, 288);
            this.lineWhite.Name = "lineWhite";
            this.lineWhite.Size = new System.Drawing.Size(394, 1);
            this.lineWhite.TabIndex = 49;
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(249, 295);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(330, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ddCategory
            // 
            this.ddCategory.Location = new System.Drawing.Point(8, 256);
            this.ddCategory.Name = "ddCategory";
            this.ddCategory.Size = new System.Drawing.Size(316, 21);
            this.ddCategory.TabIndex = 51;
            // 
            // lblCategory
            // 
            this.lblCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCategory.Location = new System.Drawing.Point(8, 236);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(394, 20);
            this.lblCategory.TabIndex = 52;
            this.lblCategory.Text = "Kategorie:";
            this.lblCategory.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblEmailFolder
            // 
            this.lblEmailFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblEmailFolder.Location = new System.Drawing.Point(8, 8);
            this.lblEmailFolder.Name = "lblEmailFolder";
            this.lblEmailFolder.Size = new System.Drawing.Size(394, 20);
            this.lblEmailFolder.TabIndex = 57;
            this.lblEmailFolder.Text = "Email Ordner:";
            this.lblEmailFolder.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tvMailFolders
            // 
            this.tvMailFolders.HideSelection = false;
            this.tvMailFolders.ImageList = this.ilIcons;
            this.tvMailFolders.Location = new System.Drawing.Point(8, 28);
            this.tvMailFolders.Name = "tvMailFolders";
            this.tvMailFolders.ShowLines = false;
            this.tvMailFolders.ShowRootLines = false;
            this.tvMailFolders.Size = new System.Drawing.Size(394, 200);
            this.tvMailFolders.TabIndex = 56;
            // 
            // ilIcons
            // 
            this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // frmAutoArchivFolderOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 324);
            this.Controls.Add(this.lblEmailFolder);
            this.Controls.Add(this.tvMailFolders);
            this.Controls.Add(this.ddCategory);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.lineGray);
            this.Controls.Add(this.lineWhite);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoArchivFolderOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Autoarchiv Ordner-Optionen";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Order matters here: controls must exist before localizePage sets their texts,
        /// selectedAutoArchiveFolder must be set before loadFolder because addTreeNode compares
        /// against it, and categories must be loaded before SelectedItem is assigned.
        /// </summary>
        public frmAutoArchivFolderOptions(AutoArchiveFolder aaf, ArrayList categoryList)
        {
            try
            {
                InitializeComponent();
                localizePage();
                setHelp();

                selectedAutoArchiveFolder = aaf;
                loadFolder();
                loadCategories(categoryList);
                // The folder's first rule; selects by reference, so only a rule that is also in
                // categoryList gets preselected; otherwise nothing is selected.
                ddCategory.SelectedItem = aaf.Rules.Count > 0 ? aaf.Rules[0] : null;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a partly built dialog can still be shown.
                Log.writeError("[frmAutoArchivFolderOptions].frmAutoArchivFolderOptions", ex);
            }
        }
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Überprüfung, ob Ordner ausgewählt wurde
                if (tvMailFolders.SelectedNode == null)
                {
                    MessageBox.Show(Options.resourceManager.GetString("errMailFoldersNotSelected"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                //Überprüfung, ob eine Kategorie gewählt wurde
                else if (ddCategory.SelectedIndex == -1)
                {
                    MessageBox.Show(Options.resourceManager.GetString("errCategoryNotSelected"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
                else
                {
                    //EntryID und StoreID des gewählten Ordners auslesen
                    string folderEntryID = "", folderStoreID = "";
                    // The tag was built in addTreeNode as EntryID + "-" + StoreID and is split at
                    // the first hyphen, e.g. "E1-S1" gives "E1" and "S1". Substring(pos) keeps the
                    // hyphen, which TrimStart then strips. Without a hyphen both IDs stay empty.
                    string nodeTag = tvMailFolders.SelectedNode.Tag.ToString();
                    int pos = nodeTag.IndexOf("-");
                    if (pos>-1)
                    {
                        folderEntryID = nodeTag.Substring(0, pos);
                        folderStoreID = nodeTag.Substring(pos).TrimStart('-');
                    }

                    if (ddCategory.SelectedIndex != -1)
                    {
                        selectedAutoArchiveFolder.Name = tvMailFolders.SelectedNode.Text;
                        selectedAutoArchiveFolder.EntryID = folderEntryID;
                        selectedAutoArchiveFolder.StoreID = folderStoreID;
                        // Replaces any existing rules with a list holding only the chosen one. The
                        // cast succeeds because loadCategories adds only ArchivingRule items.
                        selectedAutoArchiveFolder.Rules = new ArrayList(new object[] { (ArchivingRule)ddCategory.SelectedItem });
                    }

                    this.DialogResult = DialogResult.OK;
                    // Hide keeps the form instance alive, so the caller can still read
                    // DialogResult after the dialog closes.
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[frmAutoArchivFolderOptions].btnOK_Click", ex);
            }
        }
        /// <summary>
        /// selectedAutoArchiveFolder is not touched here, so cancelling keeps the folder's previous
        /// values.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Hide();
            }
            catch (Exception ex)
            {
                Log.writeError("[frmAutoArchivFolderOptions].btnCancel_Click", ex);
            }
        }

        private void localizePage()
        {
            try
            {
                // Switches the thread UI culture to the language chosen in frmOptions and then
                // recreates the shared Options.resourceManager, so that every following GetString
                // call returns strings in that language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(frmOptions.languageCode);
                Options.resourceManager = new System.Resources.ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

                this.Text = Options.resourceManager.GetString("frmAutoArchivFolderOptions");
                lblEmailFolder.Text = Options.resourceManager.GetString("lblEmailFolder");
                lblCategory.Text = Options.resourceManager.GetString("lblCategory");
                btnOK.Text = Options.resourceManager.GetString("btnOK");
                btnCancel.Text = Options.resourceManager.GetString("btnCancel");
            }
            catch (Exception ex)
            {
                Log.writeError("[frmAutoArchivFolderOptions].localizePage", ex);
            }
        }
        /// <summary>
        /// F1 opens a separate help topic for the form, the folder tree and the category drop-down.
        /// </summary>
        public void setHelp()
        {
            try
            {
                helpProvider.HelpNamespace = Options.helpFileName;
                helpProvider.SetShowHelp(this, true);
                helpProvider.SetHelpKeyword(this, "optionsAutoarchivingFolder_index.htm");
                helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                helpProvider.SetShowHelp(this.tvMailFolders, true);
                helpProvider.SetHelpKeyword(this.tvMailFolders, "optionsAutoarchiving2.htm");
                helpProvider.SetHelpNavigator(this.tvMailFolders, HelpNavigator.TopicId);
                helpProvider.SetShowHelp(this.ddCategory, true);
                helpProvider.SetHelpKeyword(this.ddCategory, "optionsAutoarchiving3.htm");
                helpProvider.SetHelpNavigator(this.ddCategory, HelpNavigator.TopicId);
            }
            catch (Exception ex)
            {
                Log.writeError("[frmAutoArchivFolderOptions].setHelp", ex);
            }
        }
        private void loadFolder()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // BeginUpdate suppresses redrawing while the recursive fill adds many nodes.
                this.tvMailFolders.BeginUpdate();
                this.tvMailFolders.Nodes.Clear();
                addTreeNode(this.tvMailFolders.Nodes, Connect.ApplicationObject.GetNamespace("MAPI").Folders);

                //Ordnertypsymbole setzen
                foreach (TreeNode tn in this.tvMailFolders.Nodes)
                {
                    tn.ImageIndex = 1;
                    tn.SelectedImageIndex = 1;
                }
                Cursor.Current = Cursors.Default;
                this.tvMailFolders.EndUpdate();
            }
            catch (Exception ex)
            {
                Log.writeError("[frmBulkSelect].loadFolder", ex);
            }
        }
        /// <summary>
        /// Clears the list first, so calling it again replaces the entries rather than appending. A
        /// non-ArchivingRule element throws in the foreach cast; the error is logged and the items
        /// added so far remain.
        /// </summary>
        public void loadCategories(ArrayList categoryList)
        {
            try
            {
                ddCategory.Items.Clear();
                foreach (ArchivingRule category in categoryList)
                {
                    ddCategory.Items.Add(category);
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[frmAutoArchivFolderOptions].loadCategories", ex);
            }
        }
        private void addTreeNode(TreeNodeCollection treeNode, Outlook.Folders folders)
        {
            try
            {
                // Outlook collections are 1-based, hence the loop runs from 1 to Count.
                for (int i = 1; i <= folders.Count; i++)
                {
                    // A folder whose default item type is not mail is skipped together with all of
                    // its subfolders.
                    if (folders[i].DefaultItemType == Outlook.OlItemType.olMailItem)
                    {
                        TreeNode newNode = new TreeNode(folders[i].Name);
                        newNode.Tag = folders[i].EntryID.ToString() + "-" + folders[i].StoreID.ToString();
                        newNode.ImageIndex = 0;
                        newNode.SelectedImageIndex = 0;
                        treeNode.Add(newNode);
                        // For the matching folder, the node is selected and every ancestor is
                        // expanded so it is visible. This walk reassigns newNode to point at an
                        // ancestor.
                        if(folders[i].EntryID == selectedAutoArchiveFolder.EntryID && folders[i].StoreID == selectedAutoArchiveFolder.StoreID)
                        {        
                            tvMailFolders.SelectedNode = newNode;
                            while (newNode.Parent != null)
                            {
                                newNode.Parent.Expand();
                                newNode = newNode.Parent;
                            }
                        }
                        // The index of the node just added is taken from the collection rather
                        // than from newNode, because newNode may have been moved to an ancestor
                        // above.
                        int index = (treeNode.Count - 1);
                        if (folders[i].Folders.Count > 0)
                        {
                            addTreeNode(treeNode[index].Nodes, folders[i].Folders);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the rest of the current level only; earlier siblings and
                // outer levels are kept.
                Log.writeError("[frmBulkSelect].addTreeNode", ex);
            }
        }

    }
}
