/*
 * A borderless popup lists the folders under the part of a template's email path that comes before
 * the quick-select marker, and lets the user pick or create a folder using only the keyboard. The
 * constructor builds the tree by calling the recursive loadFolder, which counts nodes and tracks
 * the longest name so the window can be sized to fit. Key handlers on the tree and the text box
 * switch between browsing and entering a new folder name. They resize the form from nodesCount,
 * write the chosen path into the template and set DialogResult.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace talveren
{
    public partial class frmQuickSelect : Form
    {
        ArchivingTemplate template;
        /// <summary>
        /// Counts every node in the tree, root included; each node is one 16-pixel row in the
        /// height formula.
        /// </summary>
        int nodesCount;
        /// <summary>
        /// Holds the length of the longest folder name in characters, used as 8 pixels per
        /// character for the width.
        /// </summary>
        int nodesTextLength;

        public frmQuickSelect(ArchivingTemplate Template)
        {
            InitializeComponent();

            template = Template;
            tvFolder.Nodes.Clear();

            string startFolder = Template.EmailPath;
            // The path must contain the marker; for "D:\Mail\<@QUICKSELECT@>" the start folder
            // becomes "D:\Mail\".
            startFolder = startFolder.Substring(0, startFolder.IndexOf("<@QUICKSELECT@>"));
            startFolder = startFolder.Replace("<@QUICKSELECT@>", Template.Variable).Trim();

            // If the folder cannot be created, the error is ignored and the Exists check below
            // leaves the tree empty.
            if (!Directory.Exists(startFolder))
            {
                try
                {
                    Directory.CreateDirectory(startFolder);
                }
                catch
                {
                }
            }

            DirectoryInfo info = new DirectoryInfo(startFolder);

            if (info.Exists)
            {
                nodesCount = 1;
                nodesTextLength = info.Name.Length;

                TreeNode rootNode = new TreeNode(info.Name);
                rootNode.Tag = info;

                loadFolder(rootNode, info.FullName);
                tvFolder.Nodes.Add(rootNode);
                // For example, a root with 3 subfolders gives nodesCount 4 and height 4*16+4 = 68,
                // and a longest name of 12 characters gives width 12*8+10 = 106.
                Height = nodesCount * 16 + 4;
                Width = nodesTextLength * 8 + 10;
                tvFolder.ExpandAll();
            }
        }

        /// <summary>
        /// Adds one child node per subdirectory, tagged with its DirectoryInfo, and updates both
        /// counters. An exception, such as denied access, is logged and ends only that level's
        /// loop, keeping nodes already added.
        /// </summary>
        private void loadFolder(TreeNode node, string rootPath)
        {
            try
            {
                DirectoryInfo rootInfo = new DirectoryInfo(rootPath);

                if (rootInfo.Exists && rootInfo.GetDirectories().Length > 0)
                {
                    TreeNode tempNode;

                    foreach (DirectoryInfo info in rootInfo.GetDirectories())
                    {
                        nodesCount++;
                        if (nodesTextLength < info.Name.Length)
                        {
                            nodesTextLength = info.Name.Length;
                        }

                        tempNode = new TreeNode(info.Name);
                        tempNode.Tag = info;

                        if (info.GetDirectories().Length > 0)
                        {
                            loadFolder(tempNode, info.FullName);
                        }

                        node.Nodes.Add(tempNode);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.writeError("[frmQuickSelect].loadFolder", ex);
            }
        }

        /// <summary>
        /// Enter accepts the selected folder, Ctrl+N opens new-folder entry, minus collapses, plus
        /// expands all, 1 shows only the root's direct children, and Escape cancels.
        /// </summary>
        private void tvFolder_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && tvFolder.SelectedNode != null)
            {
                DialogResult = DialogResult.OK;
                // Replaces the whole template path, marker included, with the chosen folder's full
                // path.
                template.EmailPath = ((DirectoryInfo)tvFolder.SelectedNode.Tag).FullName;
            }
            else if (e.Control && e.KeyCode == Keys.N)
            {
                tvFolder.Visible = false;
                txtNewFolder.Focus();
                // Hiding the tree and shrinking to one row leaves only the label and text box
                // visible.
                this.Height = 23;
                this.Width = 377;
            }
            else if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
            {
                tvFolder.CollapseAll();
                // 20 pixels fits the single root row.
                Height = 20;
            }
            else if (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add)
            {
                tvFolder.ExpandAll();
                Height = nodesCount * 16 + 4;
            }
            else if (e.KeyCode == Keys.D1 || e.KeyCode == Keys.NumPad1)
            {
                tvFolder.CollapseAll();

                if (tvFolder.Nodes.Count > 0)
                {
                    tvFolder.Nodes[0].Expand();

                    if (tvFolder.Nodes[0].Nodes.Count > 0)
                    {
                        // A root with 5 children gives (5+1)*16+4 = 100.
                        Height = (tvFolder.Nodes[0].Nodes.Count + 1) * 16 + 4;
                    }
                    else
                    {
                        Height = 20;
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Enter creates the named folder under the selected node, or reuses it if it already
        /// exists, then makes it the template path and the tree's selection. Escape returns to the
        /// tree without creating anything.
        /// </summary>
        private void txtNewFolder_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (tvFolder.SelectedNode == null)
                {
                    // Without a selected node there is no parent folder, so Enter does nothing.
                    return;
                }
                string newFolder = ((DirectoryInfo)tvFolder.SelectedNode.Tag).FullName + "\\" + 
                    txtNewFolder.Text.Trim();

                // If creating the folder throws, the error is ignored and entry mode stays open.
                try
                {
                    if (!Directory.Exists(newFolder))
                    {
                        Directory.CreateDirectory(newFolder);
                    }

                    template.EmailPath = newFolder;

                    DirectoryInfo info = new DirectoryInfo(newFolder);

                    TreeNode tempNode = new TreeNode(info.Name);
                    tempNode.Tag = info;

                    tvFolder.SelectedNode.Nodes.Add(tempNode);
                    tvFolder.SelectedNode = tempNode;

                    tvFolder.Visible = true;

                    nodesCount++;
                    Height = nodesCount * 16 + 4;
                    tvFolder.Focus();
                    txtNewFolder.Text = "";
                }
                catch
                {
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                tvFolder.Visible = true;
                Height = nodesCount * 16 + 4;
            }
        }

        private void tvFolder_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing every typed character stops the tree's own handling of it, so keys like
            // 1, + and - act only as commands.
            e.Handled = true;
        }

        private void txtNewFolder_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Marking Enter's character as handled stops the single-line text box from
                // processing it.
                e.Handled = true;
            }
        }
    }
}
