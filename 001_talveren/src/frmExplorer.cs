/*
 * Provides a file-explorer window for picking a target folder and archiving Outlook items into it.
 * A folder tree and a file list show the current path held in ddArchivingPath, which every
 * navigation handler writes and loadFiles reads. Choosing an archiving template sets that path,
 * optionally with a <@VARIABLE@> part chosen in ddVariable, and loadPath rebuilds the drive tree
 * down to it; selecting the deepest node runs loadFolders and then loadFiles. loadFiles lists the
 * folder and restarts a FileSystemWatcher so outside changes reload the list. Archiving uses the
 * current Outlook explorer selection with a clone of the chosen template, adjusted by the format
 * and content toggle buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using talveren;
using System.Data.OleDb;
using System.Data;
using System.Management;

namespace talveren
{
	/// <summary>
	/// Zusammenfassung für frmExplorer.
	/// </summary>
	public class frmExplorer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lblArchivingFolder;
		private System.Windows.Forms.TreeView tvFolder;
		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ComboBox ddArchivingPath;
		private System.Windows.Forms.ColumnHeader chFileName;
		private System.Windows.Forms.ColumnHeader chFileSize;
		private System.Windows.Forms.ColumnHeader chFileDate;
		private System.Windows.Forms.ImageList ilDocumentIcons;
		private System.Windows.Forms.ComboBox ddCategory;
		private System.Windows.Forms.Label lblVariable;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.ComboBox ddVariable;
		private System.Windows.Forms.Panel panHeader;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Offset between the mouse and the form's top-left corner, captured on MouseDown in the
		/// header so MouseMove can keep that offset while dragging the window.
		/// </summary>
		private Point distanceFormMouse;
		private System.Windows.Forms.Button btnFormat;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button btnStartArchiving;
		private System.Windows.Forms.Button btnContent;

		/// <summary>
		/// Index of the quick-select output format; values 0 to 7 override the template's FileType,
		/// and 8 leaves the template's own format untouched.
		/// </summary>
		int archivingFormat = 8;
		ArchivingTemplate archivingTemplate = new ArchivingTemplate();
		/// <summary>
		/// Content toggle: 0 keeps the template's email/attachment settings, 1 archives attachments
		/// only, 2 the email only, 3 both.
		/// </summary>
		private int archivingContent = 0;
		/// <summary>
		/// Replaced by a new instance on every loadFiles call; it stays null until the first
		/// successful listing.
		/// </summary>
		private System.IO.FileSystemWatcher watcher;

		public frmExplorer()
		{
			//
			// Windows Form-Designer-Unterstützung
			//
			InitializeComponent();
			// Runs right after InitializeComponent so the English captions replace the German
			// designer texts before the form is shown.
			localizePage();

			// Starts at the user's documents folder; loadCategories may replace it, because
			// selecting the first template fires ddCategory_Change, which can set its own path.
			this.ddArchivingPath.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd('\\');
			this.loadCategories();
			// Builds the drive tree for whatever path is current after the template selection
			// above.
			this.loadPath(this.ddArchivingPath.Text);
			// Passing false only paints the buttons for the initial state (format 8, content 0)
			// without advancing either toggle.
			this.changeArchivingFormat(false);		
			this.changeArchivingContent(false);			
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExplorer));
			this.panHeader = new System.Windows.Forms.Panel();
			this.btnContent = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnStartArchiving = new System.Windows.Forms.Button();
			this.btnFormat = new System.Windows.Forms.Button();
			this.ddVariable = new System.Windows.Forms.ComboBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblVariable = new System.Windows.Forms.Label();
			this.ddCategory = new System.Windows.Forms.ComboBox();
			this.lblArchivingFolder = new System.Windows.Forms.Label();
			this.ddArchivingPath = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.chFileName = new System.Windows.Forms.ColumnHeader();
			this.chFileSize = new System.Windows.Forms.ColumnHeader();
			this.chFileDate = new System.Windows.Forms.ColumnHeader();
			this.ilDocumentIcons = new System.Windows.Forms.ImageList(this.components);
			this.tvFolder = new System.Windows.Forms.TreeView();
			this.panHeader.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panHeader
			// 
			this.panHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panHeader.BackgroundImage")));
			this.panHeader.Controls.Add(this.btnContent);
			this.panHeader.Controls.Add(this.btnStartArchiving);
			this.panHeader.Controls.Add(this.btnFormat);
			this.panHeader.Controls.Add(this.ddVariable);
			this.panHeader.Controls.Add(this.lblCategory);
			this.panHeader.Controls.Add(this.lblVariable);
			this.panHeader.Controls.Add(this.ddCategory);
			this.panHeader.Controls.Add(this.lblArchivingFolder);
			this.panHeader.Controls.Add(this.ddArchivingPath);
			this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panHeader.Location = new System.Drawing.Point(0, 0);
			this.panHeader.Name = "panHeader";
			this.panHeader.Size = new System.Drawing.Size(700, 80);
			this.panHeader.TabIndex = 4;
			this.panHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panHeader_MouseMove);
			this.panHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panHeader_MouseDown);
			// 
			// btnContent
			// 
			this.btnContent.ImageIndex = 0;
			this.btnContent.ImageList = this.imageList1;
			this.btnContent.Location = new System.Drawing.Point(649, 6);
			this.btnContent.Name = "btnContent";
			this.btnContent.Size = new System.Drawing.Size(45, 23);
			this.btnContent.TabIndex = 48;
			this.btnContent.UseVisualStyleBackColor = true;
			this.btnContent.Click += new System.EventHandler(this.btnContent_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "vorlage.ico");
			this.imageList1.Images.SetKeyName(1, "format_MSG.ico");
			this.imageList1.Images.SetKeyName(2, "format_TXT.ico");
			this.imageList1.Images.SetKeyName(3, "format_HTML.ico");
			this.imageList1.Images.SetKeyName(4, "format_RTF.ico");
			this.imageList1.Images.SetKeyName(5, "format_DOC.ico");
			this.imageList1.Images.SetKeyName(6, "format_PDF.ico");
			this.imageList1.Images.SetKeyName(7, "format_XML.ico");
			this.imageList1.Images.SetKeyName(8, "format_XMLPLUS.ico");
			this.imageList1.Images.SetKeyName(9, "message.ico");
			this.imageList1.Images.SetKeyName(10, "attachment.ico");
			this.imageList1.Images.SetKeyName(11, "all.ico");
			// 
			// btnStartArchiving
			// 
			this.btnStartArchiving.Location = new System.Drawing.Point(295, 6);
			this.btnStartArchiving.Name = "btnStartArchiving";
			this.btnStartArchiving.Size = new System.Drawing.Size(92, 45);
			this.btnStartArchiving.TabIndex = 47;
			this.btnStartArchiving.Text = "Archivierung starten";
			this.btnStartArchiving.UseVisualStyleBackColor = true;
			this.btnStartArchiving.Click += new System.EventHandler(this.btnStartArchiving_Click);
			// 
			// btnFormat
			// 
			this.btnFormat.ImageIndex = 0;
			this.btnFormat.ImageList = this.imageList1;
			this.btnFormat.Location = new System.Drawing.Point(598, 6);
			this.btnFormat.Name = "btnFormat";
			this.btnFormat.Size = new System.Drawing.Size(45, 23);
			this.btnFormat.TabIndex = 46;
			this.btnFormat.UseVisualStyleBackColor = true;
			this.btnFormat.Click += new System.EventHandler(this.btnFormat_Click);
			// 
			// ddVariable
			// 
			this.ddVariable.BackColor = System.Drawing.SystemColors.Window;
			this.ddVariable.Enabled = false;
			this.ddVariable.Location = new System.Drawing.Point(72, 30);
			this.ddVariable.Name = "ddVariable";
			this.ddVariable.Size = new System.Drawing.Size(216, 21);
			this.ddVariable.TabIndex = 11;
			this.ddVariable.SelectedIndexChanged += new System.EventHandler(this.ddVariable_SelectedIndexChanged);
			this.ddVariable.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ddVariable_KeyPress);
			// 
			// lblCategory
			// 
			this.lblCategory.BackColor = System.Drawing.Color.Transparent;
			this.lblCategory.ForeColor = System.Drawing.Color.White;
			this.lblCategory.Location = new System.Drawing.Point(4, 6);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(64, 21);
			this.lblCategory.TabIndex = 10;
			this.lblCategory.Text = "Vorlage:";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblVariable
			// 
			this.lblVariable.BackColor = System.Drawing.Color.Transparent;
			this.lblVariable.ForeColor = System.Drawing.Color.White;
			this.lblVariable.Location = new System.Drawing.Point(4, 30);
			this.lblVariable.Name = "lblVariable";
			this.lblVariable.Size = new System.Drawing.Size(64, 21);
			this.lblVariable.TabIndex = 8;
			this.lblVariable.Text = "Variable:";
			this.lblVariable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ddCategory
			// 
			this.ddCategory.BackColor = System.Drawing.SystemColors.Window;
			this.ddCategory.Location = new System.Drawing.Point(72, 6);
			this.ddCategory.Name = "ddCategory";
			this.ddCategory.Size = new System.Drawing.Size(216, 21);
			this.ddCategory.TabIndex = 7;
			this.ddCategory.SelectedIndexChanged += new System.EventHandler(this.ddCategory_Change);
			// 
			// lblArchivingFolder
			// 
			this.lblArchivingFolder.BackColor = System.Drawing.Color.Transparent;
			this.lblArchivingFolder.ForeColor = System.Drawing.Color.White;
			this.lblArchivingFolder.Location = new System.Drawing.Point(4, 54);
			this.lblArchivingFolder.Name = "lblArchivingFolder";
			this.lblArchivingFolder.Size = new System.Drawing.Size(64, 21);
			this.lblArchivingFolder.TabIndex = 6;
			this.lblArchivingFolder.Text = "Ordner:";
			this.lblArchivingFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ddArchivingPath
			// 
			this.ddArchivingPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ddArchivingPath.BackColor = System.Drawing.SystemColors.Window;
			this.ddArchivingPath.Location = new System.Drawing.Point(72, 54);
			this.ddArchivingPath.Name = "ddArchivingPath";
			this.ddArchivingPath.Size = new System.Drawing.Size(622, 21);
			this.ddArchivingPath.TabIndex = 5;
			this.ddArchivingPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ddArchivingPath_KeyPress);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.splitter1);
			this.panel2.Controls.Add(this.lvFiles);
			this.panel2.Controls.Add(this.tvFolder);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel2.Location = new System.Drawing.Point(0, 80);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(700, 408);
			this.panel2.TabIndex = 5;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(184, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 406);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// lvFiles
			// 
			this.lvFiles.AllowDrop = true;
			this.lvFiles.BackColor = System.Drawing.SystemColors.Window;
			this.lvFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chFileName,
            this.chFileSize,
            this.chFileDate});
			this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvFiles.LabelEdit = true;
			this.lvFiles.LargeImageList = this.ilDocumentIcons;
			this.lvFiles.Location = new System.Drawing.Point(184, 0);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.ShowItemToolTips = true;
			this.lvFiles.Size = new System.Drawing.Size(514, 406);
			this.lvFiles.SmallImageList = this.ilDocumentIcons;
			this.lvFiles.TabIndex = 3;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.View = System.Windows.Forms.View.Details;
			this.lvFiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvFiles_AfterLabelEdit);
			this.lvFiles.DoubleClick += new System.EventHandler(this.lvFiles_DoubleClick);
			this.lvFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFiles_DragDrop);
			this.lvFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFiles_DragEnter);
			this.lvFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvFiles_KeyUp);
			// 
			// chFileName
			// 
			this.chFileName.Text = "Name";
			this.chFileName.Width = 301;
			// 
			// chFileSize
			// 
			this.chFileSize.Text = "Größe";
			this.chFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.chFileSize.Width = 75;
			// 
			// chFileDate
			// 
			this.chFileDate.Text = "Geändert am";
			this.chFileDate.Width = 116;
			// 
			// ilDocumentIcons
			// 
			this.ilDocumentIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDocumentIcons.ImageStream")));
			this.ilDocumentIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilDocumentIcons.Images.SetKeyName(0, "");
			this.ilDocumentIcons.Images.SetKeyName(1, "");
			this.ilDocumentIcons.Images.SetKeyName(2, "");
			this.ilDocumentIcons.Images.SetKeyName(3, "");
			this.ilDocumentIcons.Images.SetKeyName(4, "");
			this.ilDocumentIcons.Images.SetKeyName(5, "");
			this.ilDocumentIcons.Images.SetKeyName(6, "");
			this.ilDocumentIcons.Images.SetKeyName(7, "");
			this.ilDocumentIcons.Images.SetKeyName(8, "");
			this.ilDocumentIcons.Images.SetKeyName(9, "");
			this.ilDocumentIcons.Images.SetKeyName(10, "");
			this.ilDocumentIcons.Images.SetKeyName(11, "");
			this.ilDocumentIcons.Images.SetKeyName(12, "format_HTML.ico");
			this.ilDocumentIcons.Images.SetKeyName(13, "format_XML.ico");
			// 
			// tvFolder
			// 
			this.tvFolder.BackColor = System.Drawing.SystemColors.Window;
			this.tvFolder.Dock = System.Windows.Forms.DockStyle.Left;
			this.tvFolder.ImageIndex = 0;
			this.tvFolder.ImageList = this.ilDocumentIcons;
			this.tvFolder.Location = new System.Drawing.Point(0, 0);
			this.tvFolder.Name = "tvFolder";
			this.tvFolder.SelectedImageIndex = 0;
			this.tvFolder.ShowLines = false;
			this.tvFolder.Size = new System.Drawing.Size(184, 406);
			this.tvFolder.TabIndex = 1;
			this.tvFolder.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolder_AfterSelect);
			// 
			// frmExplorer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(700, 488);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panHeader);
			this.Name = "frmExplorer";
			this.ShowIcon = false;
			this.Text = "talveren - Explorer";
			this.TopMost = true;
			this.panHeader.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Overwrites the designer's German control captions with English ones; a failure is logged
		/// and the German texts stay.
		/// </summary>
		private void localizePage()
		{
			try
			{
				// Control-Text
				this.lblCategory.Text = "Template";
				this.lblVariable.Text = "Variable";
				this.lblArchivingFolder.Text = "Folder";
				this.btnStartArchiving.Text = "Start archiving";
				this.chFileName.Text = "Name";
				this.chFileSize.Text = "Size";
				this.chFileDate.Text = "Date";
			}
			catch (System.Exception e)
			{
				Log.writeError("[frmOptions].localizePage", e);
			}
		}
		#endregion

		private void lvFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// For plain files, Copy wins whenever the source allows it, because its check runs
				// second and overwrites a Move set just before.
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
						e.Effect = DragDropEffects.Move;
					if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
						e.Effect = DragDropEffects.Copy;
				}
				else if (e.Data.GetDataPresent("FileGroupDescriptor"))
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmExplorer].lvFiles_DragEnter", ex);
			}
		}

		private void lvFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Events are switched off so each copy or move in the loop does not trigger a
				// reload; loadFiles at the end starts a fresh watcher.
				this.watcher.EnableRaisingEvents = false;
								
				// AnyFileDrop: copy or move local file to archive path
				if (e.Data.GetDataPresent (DataFormats.FileDrop))
				{
					string [] pathes = null;
					pathes = (string [])e.Data.GetData (DataFormats.FileDrop);
					foreach (string path in pathes)
					{
						DialogResult result = DialogResult.Yes;
						FileInfo file = new FileInfo(path);
						// Every dropped file lands in the folder shown in ddArchivingPath under
						// its original name, e.g. C:\x\a.txt dropped on D:\Arch becomes
						// D:\Arch\a.txt.
						string fileName = this.ddArchivingPath.Text.TrimEnd('\\') + "\\" + file.Name;
						// An existing target is deleted only after the user says Yes; on No the
						// file is skipped and the loop continues with the next one.
						if (File.Exists(fileName))
						{
							result = MessageBox.Show("File: " + fileName + " already exists!" + "\r\noverwrite existing file?", "Archiving", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (result == DialogResult.Yes)
							{
								File.Delete(fileName);
							}
						}
						if (result == DialogResult.Yes)
						{
							if (e.Effect == DragDropEffects.Copy)
								File.Copy(path, fileName);
							else if (e.Effect == DragDropEffects.Move)
								File.Move(path, fileName);
						}
					}
				}
				// OutlookItemDrop: start archiving
				else if (e.Data.GetDataPresent("FileGroupDescriptor"))
				{
					int selectionCount = 0;
					// The dropped data itself is not read; the Outlook explorer's current
					// selection is archived instead, and any failure reading it counts as zero
					// items.
					try { selectionCount = Connect.ApplicationObject.ActiveExplorer().Selection.Count; }
					catch {}
					if (selectionCount > 0)
					{
						Selection selection = Connect.ApplicationObject.ActiveExplorer().Selection;;						
						// Works on the Clone() result rather than the item held by ddCategory,
						// then points both email and attachment output at the displayed folder.
						this.archivingTemplate = ((ArchivingTemplate)this.ddCategory.SelectedItem).Clone();
						this.archivingTemplate.EmailPath = this.ddArchivingPath.Text.TrimEnd('\\');
						this.archivingTemplate.AttachmentPath = this.archivingTemplate.EmailPath;
						// 8 means no format was chosen on the format button, so the template's
						// FileType is kept.
						if (this.archivingFormat < 8)
						{
							this.archivingTemplate.FileType = this.archivingFormat;
						}
						if (this.archivingContent > 0)
						{
							switch (this.archivingContent)
							{
								case 1:
									this.archivingTemplate.ArchiveEmail = false;
									this.archivingTemplate.ArchiveAttachment = true;
									break;
								case 2:
									this.archivingTemplate.ArchiveEmail = true;
									this.archivingTemplate.ArchiveAttachment = false;
									break;
								case 3: //both
									this.archivingTemplate.ArchiveEmail = true;
									this.archivingTemplate.ArchiveAttachment = true;
									break;
							}
						}
						// The Archiving object is created per run with the selection and the
						// adjusted template; startArchiving does the work synchronously before the
						// list is reloaded.
						Archiving A = new Archiving(selection, this.archivingTemplate);
						A.startArchiving();
						A = null;
					}
				}

				loadFiles();
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmExplorer].lvFiles_DragDrop", ex);
				// Only reached on an exception; the normal path re-enables watching through
				// loadFiles, which creates a new watcher.
				this.watcher.EnableRaisingEvents = true;
			}
		}

		private void ddArchivingPath_Leave(object sender, System.EventArgs e)
		{
			loadFiles();
		}

		private void ddArchivingPath_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter (character 13) rebuilds the tree for the typed path and suppresses the key so
			// the combo box does not beep or process it further.
			if (e.KeyChar == (char)13) 
			{
				loadPath(ddArchivingPath.Text.Trim());
				e.Handled = true;
			}
		}

		private void tvFolder_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Each tree node stores its full path in Tag, so selecting a node moves the shared
			// current path there before its children are loaded.
			this.ddArchivingPath.Text = e.Node.Tag.ToString();
			loadFolders(e.Node);
		}

		private void lvFiles_DoubleClick(object sender, System.EventArgs e)
		{
			// Tag holds the full path; files are opened with their associated program, while
			// folders become the new current path and are listed.
			if (File.Exists(this.lvFiles.SelectedItems[0].Tag.ToString()))
			{
				System.Diagnostics.Process.Start(this.lvFiles.SelectedItems[0].Tag.ToString());
			}
			else if (Directory.Exists(this.lvFiles.SelectedItems[0].Tag.ToString()))
			{
				this.ddArchivingPath.Text = this.lvFiles.SelectedItems[0].Tag.ToString().TrimEnd('\\');
				loadFiles();
			}
		}

		/// <summary>
		/// Renames the selected file or folder on disk to the edited label inside its own parent
		/// folder; any failure, such as a name clash, is ignored silently.
		/// </summary>
		private void lvFiles_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			try
			{
				if (File.Exists(this.lvFiles.SelectedItems[0].Tag.ToString()))
				{
					FileInfo file = new FileInfo(this.lvFiles.SelectedItems[0].Tag.ToString());
					File.Move(file.FullName, file.Directory + "\\" + e.Label);
					file = null;
				}
				else if (Directory.Exists(this.lvFiles.SelectedItems[0].Tag.ToString()))
				{
					DirectoryInfo directory = new DirectoryInfo(this.lvFiles.SelectedItems[0].Tag.ToString());
					directory.MoveTo(directory.Parent.FullName + "\\" + e.Label);
					directory = null;
				}
			}
			catch {}
		}

		private void ddCategory_Change(object sender, System.EventArgs e)
		{
			try
			{
				// Guards against the event firing while the list is empty; SelectedItem is assumed
				// non-null once items exist.
				if (this.ddCategory.Items.Count > 0)
				{
					this.archivingTemplate = ((ArchivingTemplate)this.ddCategory.SelectedItem).Clone();
					if (this.archivingTemplate.UsesVariable("<@VARIABLE@>") == true)
					{
						this.lblVariable.Text = this.archivingTemplate.VariableCaption + "&: ";
						this.ddVariable.Enabled = true;
						this.ddVariable.Focus();
						// The folder shown is the EmailPath text before the first "<@", e.g.
						// "D:\Mail\<@VARIABLE@>\In" gives "D:\Mail\".
						this.ddArchivingPath.Text = this.archivingTemplate.EmailPath.Substring(0, this.archivingTemplate.EmailPath.IndexOf("<@")).Trim();
						this.ddVariable.Items.Clear();
						if (this.archivingTemplate.ProposedValuesAddArchivingFolder == false)
						{
							if (this.archivingTemplate.ProposedValues != string.Empty)
							{
								// Proposed values may be separated by newlines, semicolons or
								// commas; each piece is trimmed of separators and spaces, so
								// "A;B\r\nC" yields A, B and C.
								foreach (string item in this.archivingTemplate.ProposedValues.Split(new char[] { '\n', ';', ',' }))
								{
									this.ddVariable.Items.Add(item.Trim(new char[]{'\r', '\n', ';', ',', ' '}));
								}
							}
						}
						else
						{
							if (this.archivingTemplate.ProposedValuesAddArchivingFolder == true)
							{
								// Alternatively the proposals are the names of the subfolders of
								// the folder shown above, if that folder exists.
								DirectoryInfo directories = new DirectoryInfo(this.ddArchivingPath.Text);
								if (directories.Exists == true)
								{
									foreach (DirectoryInfo directory in directories.GetDirectories())
									{
										this.ddVariable.Items.Add(directory.Name);
									}
								}
							}
						}
					}
					else
					{
						if (this.ddVariable.Enabled == true)
						{
							// Clears and disables the variable box only when it was active, so
							// switching between two templates without a variable changes nothing
							// there.
							this.ddVariable.Text = string.Empty;
							this.ddVariable.Enabled = false;
						}
						this.ddArchivingPath.Text = this.archivingTemplate.EmailPath.Trim();
					}
					// The tree is rebuilt only for an existing folder; for a missing one the text
					// box keeps the path while tree and list stay as they were.
					if (Directory.Exists(this.ddArchivingPath.Text) == true)
					{
						loadPath(this.ddArchivingPath.Text.Trim());
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[XExplorer].ddCategory_Changed", ex);
			}
		}

		private void ddVariable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.archivingTemplate.Variable = this.ddVariable.Text;
			this.ddArchivingPath.Text = this.archivingTemplate.EmailPath.Replace("<@VARIABLE@>", this.ddVariable.Text);
			loadPath(ddArchivingPath.Text.Trim());
			loadFiles();
		}

		/// <summary>
		/// Same substitution as the selection handler, but triggered by Enter for a value typed by
		/// hand.
		/// </summary>
		private void ddVariable_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13) 
			{
				this.archivingTemplate.Variable = this.ddVariable.Text;
				this.ddArchivingPath.Text = this.archivingTemplate.EmailPath.Replace("<@VARIABLE@>", this.ddVariable.Text);
				loadPath(this.ddArchivingPath.Text.Trim());
				loadFiles();
				e.Handled = true;
			}
		}

		private void lvFiles_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == (Keys.C | Keys.Control))
			{
				if (this.lvFiles.SelectedItems.Count > 0)
				{
					// Collects the full paths of all selected items into a file-drop list that
					// other applications and the shell can paste.
					string[] path = new string[this.lvFiles.SelectedItems.Count];
					for (int i=0; i < this.lvFiles.SelectedItems.Count; i++)
					{
						path.SetValue(this.lvFiles.SelectedItems[i].Tag.ToString(), i);
					}
					IDataObject clipObject = new DataObject(DataFormats.FileDrop, path);
					MemoryStream mem = new MemoryStream(4);
					// These four bytes are written as the "Preferred DropEffect" clipboard value,
					// which tells the paste target which action to use; the Ctrl+X branch differs
					// only in this value.
					byte[] bits = new byte[]{5,0,0,0};
					mem.Write(bits, 0, bits.Length);
					clipObject.SetData("Preferred DropEffect", mem);
					Clipboard.SetDataObject(clipObject);
				}
			}
			if (e.KeyData == (Keys.X | Keys.Control))
			{
				if (this.lvFiles.SelectedItems.Count > 0)
				{
					string[] path = new string[this.lvFiles.SelectedItems.Count];
					for (int i=0; i < this.lvFiles.SelectedItems.Count; i++)
					{
						path.SetValue(this.lvFiles.SelectedItems[i].Tag.ToString(), i);
					}
					IDataObject clipObject = new DataObject(DataFormats.FileDrop, path);
					MemoryStream mem = new MemoryStream(4);
					byte[] bits = new byte[]{2,0,0,0};
					mem.Write(bits, 0, bits.Length);
					clipObject.SetData("Preferred DropEffect", mem);
					Clipboard.SetDataObject(clipObject);
				}
			}
			// Pasted files are always copied, never moved, into the current folder, with the same
			// per-file overwrite prompt as a drop.
			if (e.KeyData == (Keys.V | Keys.Control))
			{
				IDataObject clipObject = Clipboard.GetDataObject();
				if (clipObject.GetDataPresent(DataFormats.FileDrop))
				{
					string [] pathes = null;
					pathes = (string [])clipObject.GetData(DataFormats.FileDrop);
					foreach (string path in pathes)
					{
						DialogResult result = DialogResult.Yes;
						FileInfo file = new FileInfo(path);
						string fileName = this.ddArchivingPath.Text.TrimEnd('\\') + "\\" + file.Name;
						if (File.Exists(fileName))
						{
							result = MessageBox.Show("Datei: " + fileName + " existiert bereits!" + "\r\nSoll diese Datei überschrieben werden?", "talveren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (result == DialogResult.Yes)
							{
								File.Delete(fileName);
							}
						}
						if (result == DialogResult.Yes)
						{
							File.Copy(path, fileName);
						}
					}
				}
			}
			// After one confirmation every selected entry is removed; folders are deleted
			// recursively including their contents.
			if (e.KeyData == Keys.Delete)
			{
				if (this.lvFiles.SelectedItems.Count > 0)
				{
					DialogResult result = DialogResult.Yes;
					result = MessageBox.Show("Wollen Sie die ausgewählten Dateien wirklich löschen?", "talveren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						foreach(ListViewItem item in this.lvFiles.SelectedItems)
						{
							if (Directory.Exists(item.Tag.ToString()))
								Directory.Delete(item.Tag.ToString(), true);
							else
								File.Delete(item.Tag.ToString());
						}
					}
				}
			}
		}
		
		private void panHeader_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				// Moves the form so the mouse keeps the offset recorded on MouseDown, letting the
				// header panel act as a title bar.
				Location = new Point(MousePosition.X - distanceFormMouse.X, MousePosition.Y - distanceFormMouse.Y);
			}
		}

		private void panHeader_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				// Offset of the mouse from the form's corner in screen coordinates, e.g. mouse at
				// (500,300) and form at (400,250) gives (100,50).
				distanceFormMouse = new Point(MousePosition.X - Location.X, MousePosition.Y - Location.Y);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnFormat_Click(object sender, System.EventArgs e)
		{
			changeArchivingFormat(true);
		}

		private void btnContent_Click(object sender, System.EventArgs e)
		{
			changeArchivingContent(true);
		}

		private void btnStartArchiving_Click(object sender, System.EventArgs e)
		{
			try
			{
				int selectionCount = 0;
				// Reading the Outlook selection may fail when no explorer is active, so any
				// exception just leaves the count at zero and nothing is archived.
				try { selectionCount = Connect.ApplicationObject.ActiveExplorer().Selection.Count; }
				catch {}
				if (selectionCount > 0)
				{								
					Selection selection = Connect.ApplicationObject.ActiveExplorer().Selection;;						
					// Same preparation as an Outlook drop: the cloned template is redirected to
					// the displayed folder and adjusted by the format and content toggles.
					this.archivingTemplate = ((ArchivingTemplate)this.ddCategory.SelectedItem).Clone();
					this.archivingTemplate.EmailPath = this.ddArchivingPath.Text.TrimEnd('\\');
					this.archivingTemplate.AttachmentPath = this.archivingTemplate.EmailPath;
					if (this.archivingFormat < 8)
					{
						this.archivingTemplate.FileType = this.archivingFormat;
					}
					if (this.archivingContent > 0)
					{
						switch (this.archivingContent)
						{
							case 1:
								this.archivingTemplate.ArchiveEmail = false;
								this.archivingTemplate.ArchiveAttachment = true;
								break;
							case 2:
								this.archivingTemplate.ArchiveEmail = true;
								this.archivingTemplate.ArchiveAttachment = false;
								break;
							case 3:
								this.archivingTemplate.ArchiveEmail = true;
								this.archivingTemplate.ArchiveAttachment = true;
								break;
						}
					}
					Archiving A = new Archiving(selection, this.archivingTemplate);
					A.startArchiving();
					A = null;
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmExplorer].btnStartArchiving_Click", ex);
			}
		}

		/// <summary>
		/// Fills the tree with one root node per logical disk found through a WMI query, tagging
		/// each node with the disk name followed by a colon.
		/// </summary>
		private void loadDrives()
		{
			try
			{
				this.tvFolder.Nodes.Clear();

				TreeNode node;
				SelectQuery query 
					= new SelectQuery 
					("select * from win32_logicaldisk");
				ManagementObjectSearcher driveSearcher
					= new ManagementObjectSearcher(query);
				foreach (ManagementObject drive in driveSearcher.Get())
				{
					System.Windows.Forms.MessageBox.Show("VolumeName: " + drive["VolumeName"].ToString() + "\r\n Name: " + drive["Name"].ToString());
					node = new TreeNode(drive["VolumeName"].ToString() + " (" + drive["Name"].ToString() + ":)");
					node.Tag = drive["name"].ToString() + ":";
					node.ImageIndex = 0;
					node.SelectedImageIndex = 0;
					this.tvFolder.Nodes.Add(node);
				}
			}
			catch {}
		}

		/// <summary>
		/// Replaces the node's children with its immediate subfolders, makes the node's path
		/// current and lists it; access errors end the method silently.
		/// </summary>
		private void loadFolders(TreeNode treeNode)
		{
			try
			{
				treeNode.Nodes.Clear();
				TreeNode subNode;
				// Tags of drive nodes have no trailing backslash, so one is appended so that, for
				// example, "C:" becomes the root "C:\" rather than the drive's current directory.
				DirectoryInfo directory = new DirectoryInfo(treeNode.Tag.ToString().TrimEnd('/') + "\\");
				foreach (DirectoryInfo subDirectory in directory.GetDirectories())
				{
					subNode = new TreeNode(subDirectory.Name.TrimEnd('\\'));
					subNode.Tag = subDirectory.FullName;
					subNode.ImageIndex = 1;
					subNode.SelectedImageIndex = 2;
					treeNode.Nodes.Add(subNode);				
				}	
				
				this.ddArchivingPath.Text = treeNode.Tag.ToString();
				loadFiles();
			}
			catch {}
		}

		private void loadFiles()
		{
			try
			{
				// The old watcher is silenced before the list is rebuilt; startWatcher at the end
				// creates a new one for the path now shown.
				if (this.watcher != null)
					this.watcher.EnableRaisingEvents = false;

				this.lvFiles.Items.Clear();
				DirectoryInfo curDir = new DirectoryInfo(ddArchivingPath.Text.TrimEnd('\\') + "\\");
				ListViewItem item;
				foreach (DirectoryInfo dirs in curDir.GetDirectories())
				{
					item = new ListViewItem(dirs.Name);
					// Folders are listed first with icon 1, then files with an icon chosen by
					// lowercase extension and defaulting to 3.
					item.Tag = dirs.FullName.TrimEnd('\\');
					item.ImageIndex = 1;
					this.lvFiles.Items.Add(item);
				}
				foreach (FileInfo files in curDir.GetFiles())
				{
					item = new ListViewItem(files.Name);
					item.Tag = files.FullName;
					item.ToolTipText = files.Name;
					item.SubItems.Add(transformBytes(files.Length));
					// The date column shows the last access time, not the last write time.
					item.SubItems.Add(files.LastAccessTime.ToString());
					switch (files.Extension.ToLower())
					{
						case ".txt" : item.ImageIndex = 4; break;
						case ".doc" : item.ImageIndex = 5; break;
						case ".rtf" : item.ImageIndex = 5; break;
						case ".xlm" : item.ImageIndex = 6; break;
						case ".ppt" : item.ImageIndex = 7; break;
						case ".mdb" : item.ImageIndex = 8; break;
						case ".pst" : item.ImageIndex = 9; break;
						case ".msg" : item.ImageIndex = 10; break;
						case ".pdf" : item.ImageIndex = 11; break;
						case ".htm" : item.ImageIndex = 12; break;
						case ".html" : item.ImageIndex = 12; break;
						case ".xml" : item.ImageIndex = 13; break;
						default : item.ImageIndex = 3; break;
					}
					this.lvFiles.Items.Add(item);
				}
				// Only reached when listing succeeded; if the folder cannot be read, the catch
				// leaves no active watcher on it.
				startWatcher();
			}
			catch {}
		}

		/// <summary>
		/// Rebuilds the whole tree: one node per drive, then for each path segment the subfolders
		/// of the current level, expanding the one that matches the next segment.
		/// </summary>
		private void loadPath(string path)
		{
			try
			{
				TreeNode node;
				TreeNode parentNode = new TreeNode();
				TreeNode childNode = new TreeNode();

				string[] stringArray = null;
				// E.g. "C:\Users\me\" becomes ["C:", "Users", "me"]; the first element names the
				// drive and is matched against drive node tags.
				stringArray = path.TrimEnd('\\', '/').Split(new char[] {'\\', '/'});
				string currentPath = stringArray[0];

				tvFolder.Nodes.Clear();
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					try
					{
						// VolumeLabel can throw for drives that are not ready, such as an empty
						// card reader; the fallback names the drive by its DriveType value
						// instead.
						node = new TreeNode(drive.VolumeLabel + " (" + drive.Name.TrimEnd('\\') + ")");
					}
					catch
					{
						switch (((int)drive.DriveType).ToString())
						{
							case "2": node = new TreeNode(drive.Name.TrimEnd('\\') + " Wechsel-Laufwerk"); break;
							case "3": node = new TreeNode(drive.Name.TrimEnd('\\') + " Lokales-Laufwerk"); break;
							case "4": node = new TreeNode(drive.Name.TrimEnd('\\') + " Netz-Laufwerk"); break;
							case "5": node = new TreeNode(drive.Name.TrimEnd('\\') + " CD-Laufwerk"); break;
							case "6": node = new TreeNode(drive.Name.TrimEnd('\\') + " Ram-Disk"); break;
							default: node = new TreeNode(drive.Name.TrimEnd('\\')); break;
						}
					}
					node.Tag = drive.Name.TrimEnd('\\');
					node.ImageIndex = 0;
					node.SelectedImageIndex = 0;
					tvFolder.Nodes.Add(node);

					// Remembers the drive node matching the first segment, case-insensitively, as
					// the starting point for the walk below.
					if (node.Tag.ToString().TrimEnd('/').ToLower() == currentPath.ToLower())
						parentNode = node;
				}

				if (Directory.Exists(currentPath + "\\") == true)
				{
					currentPath	+= "\\";
					for (int j = 1; j < stringArray.Length; j++)
					{	
						DirectoryInfo directory = new DirectoryInfo(currentPath);
						// currentPath is advanced before listing so it names the next level, e.g.
						// listing "C:\" while looking for "C:\Users\" among its subfolders.
						currentPath = currentPath + stringArray[j] + "\\";
						foreach (DirectoryInfo subDirectory in directory.GetDirectories())						
						{
							node = new TreeNode(subDirectory.Name.TrimEnd('\\'));
							node.Tag = subDirectory.FullName;
							node.ImageIndex = 1;
							node.SelectedImageIndex = 2;	
							parentNode.Nodes.Add(node);
							if (node.Tag.ToString().Replace('/', '\\').ToLower() == currentPath.ToLower().TrimEnd('\\'))
								childNode = node;
						}
						// If no subfolder matched, childNode still holds the previous match or the
						// initial empty node, and later levels are added there.
						parentNode = childNode;
						parentNode.Expand();
					}
					// Setting SelectedNode raises AfterSelect, which runs loadFolders on the
					// deepest node and so lists its files.
					this.tvFolder.SelectedNode = parentNode;
					this.tvFolder.SelectedNode.Expand();
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private string transformBytes(long bytes)
		{
			// Whole kilobytes come from integer division before 0.5 is added: 1500 bytes gives 1 +
			// 0.5 = 1.5, rounded to 2, shown as "2 KB"; 0 bytes gives "0 KB".
			return Math.Round(bytes / 1024 + 0.5).ToString("###,0") + " KB";
		}

		private void startWatcher()
		{
			watcher = new FileSystemWatcher();
			watcher.Path = this.ddArchivingPath.Text.TrimEnd('\\');
			// Watches only names and times in the current folder itself; subfolders are ignored.
			watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
			watcher.Filter = "*.*";
			watcher.IncludeSubdirectories = false;
			// Add event handlers.
			watcher.Created += new FileSystemEventHandler(OnChanged);
			watcher.Deleted += new FileSystemEventHandler(OnChanged);
			watcher.Renamed += new RenamedEventHandler(OnRenamed);
			// Raises events on the form's UI thread, so the handlers can rebuild the list view
			// directly.
			watcher.SynchronizingObject = this;
			watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Any created or deleted entry triggers a complete reload, which also replaces this
		/// watcher.
		/// </summary>
		private void OnChanged(object source, FileSystemEventArgs e)
		{
			// get new files
			loadFiles();
		}
	
		private void OnRenamed(object source, RenamedEventArgs e)
		{
			// get new files
			loadFiles();
		}

		private void loadCategories()
		{
			try
			{
				int iCount = 0;
				int maxLength = 0;
				this.ddCategory.Enabled = true;

				// load archiving templates
				this.ddCategory.Items.Clear();
				// Fills the template list from the options in their stored order and tracks the
				// longest name.
				for (iCount = 0; iCount < Options.archivingTemplates.Count; iCount++)
				{
					this.ddCategory.Items.Add((ArchivingTemplate)Options.archivingTemplates[iCount]);
					if (((ArchivingTemplate)Options.archivingTemplates[iCount]).Name.Length > maxLength)
					{
						maxLength = ((ArchivingTemplate)Options.archivingTemplates[iCount]).Name.Length;
					}
				}
				if (maxLength > 16)
				{
					// Widens the drop-down proportionally beyond 16 characters, e.g. a
					// 24-character name gives 24 * 100 / 16 = 150 pixels.
					this.ddCategory.DropDownWidth = (maxLength * 100) / 16;
				}

				if (this.ddCategory.Items.Count > 0)
				{
					// Selecting the first entry fires ddCategory_Change, which applies that
					// template's path.
					this.ddCategory.SelectedIndex = 0;
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[XExplorer].loadCategories", ex);
			}
		}

		private void loadVariableProposedValues()
		{
		}

		/// <summary>
		/// With true it advances to the next enabled format before updating the button; with false
		/// it only shows the current state.
		/// </summary>
		private void changeArchivingFormat(bool switchFormat)
		{
			try
			{
				if (switchFormat == true)
				{
					// Cycles 0 to 8 and back to 0, skipping formats whose quick-select flag is
					// off; e.g. from 8 it wraps to 0, and if 0 and 1 are disabled it lands on 2.
					archivingFormat++;
					if (archivingFormat > 8)
						archivingFormat = 0;

					// The loop stops at 8 at the latest, since 8 is never checked against the list
					// and always remains selectable.
					while (archivingFormat < 8 && Convert.ToBoolean(Options.quickSelectFormatList[archivingFormat]) == false)
					{
						archivingFormat++;
					}
				}
				switch (archivingFormat)
				{
					case 0 : btnFormat.Text = "MSG"; btnFormat.Image = null; btnFormat.ImageIndex = -1; break;
					case 1 : btnFormat.Text = "TXT"; btnFormat.ImageIndex = -1; break;
					case 2 : btnFormat.Text = "HTML"; btnFormat.ImageIndex = -1; break;
					case 3 : btnFormat.Text = "RTF"; btnFormat.ImageIndex = -1; break;
					case 4 : btnFormat.Text = "DOC"; btnFormat.ImageIndex = -1; break;
					case 5 : btnFormat.Text = "PDF"; btnFormat.ImageIndex = -1; break;
					case 6 : btnFormat.Text = "XML"; btnFormat.ImageIndex = -1; break;
					case 7 : btnFormat.Text = "XML+"; btnFormat.ImageIndex = -1; break;
					// Format 8 shows only the template icon, meaning the template's own format is
					// used.
					case 8 : btnFormat.Text = ""; btnFormat.ImageIndex = 0; break;
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmExplorer].changeArchivingFormat", ex);
			}
		}

		private void changeArchivingContent(bool switchContent)
		{
			try
			{
				if (switchContent == true)
				{
					// Advancing cycles through 0, 1 and 2 before wrapping back to 0.
					archivingContent++; 
					if (archivingContent > 2)
						archivingContent = 0;
				}

				// The image indexes refer to imageList1: 0 is the template icon, 10 attachment, 9
				// message and 11 all.
				switch (this.archivingContent)
				{							
					case 0 :
						this.btnContent.ImageIndex = 0;
						break;
					case 1 :
						this.btnContent.ImageIndex = 10;
						break;
					case 2 :
						this.btnContent.ImageIndex = 9;
						break;
					case 3 : //both
						this.btnContent.ImageIndex = 11;
						break;
				}
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmExplorer].changeArchivingContent", ex);
			}
		}
	}
}
