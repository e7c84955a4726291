/*
 * Lets the user choose where a bulk archiving run writes the emails of the current Outlook folder,
 * and hands the caller a configured ArchivingTemplate plus the public check boxes. The constructor
 * localizes the controls, sets up help and fills the template list. Each radio button, combo box
 * and text change then reruns checkArchivPathSelection and checkValidation, which switch the
 * panels, pick the working template and enable OK. In template mode, the placeholders <@VARIABLE@>
 * and <@VARIABLE2@> are filled from two combo boxes seeded with proposed values, existing archive
 * subfolders and the cleaned folder name. OK builds the final template, appends <@FOLDERPATH@>
 * when requested and hides the form.
 */
namespace talveren
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.Globalization;
	using System.Resources;
	using System.Reflection;
	using System.Threading;
	using System.IO;
	using System.Data;

	public class frmBulkSelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblArchivPath;
		private System.Windows.Forms.TextBox txtArchivPath;
		private System.Windows.Forms.RadioButton rbCategory;
		private System.Windows.Forms.RadioButton rbSelectFolder;
		public System.Windows.Forms.RadioButton rbCDBurning;
		private System.Windows.Forms.GroupBox gbArchivingType;
		private System.Windows.Forms.GroupBox gbSelectFolder;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picSelectFolder;
		private System.Windows.Forms.PictureBox picHeader;
		private System.Windows.Forms.Panel panSelectArchivPath;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.ImageList ilIcons;
		private System.Windows.Forms.Label lblSelectetElements;
		private System.Windows.Forms.GroupBox gbEmailFolder;
		public System.Windows.Forms.CheckBox cbUseOutlookFolders;
		public System.Windows.Forms.CheckBox cbIncludeSubFolders;
		private System.Windows.Forms.TextBox txtEmailFolder;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbCategory;
		private System.Windows.Forms.Label lblVariable;
		private System.Windows.Forms.Label lbCategory;
		private System.Windows.Forms.ComboBox ddArchivingTemplates;
		private System.Windows.Forms.ComboBox ddVariable;
		private System.Windows.Forms.ComboBox ddVariable2;
		
		/// <summary>
		/// Result the caller reads after the dialog: the selected combo box item in template mode,
		/// or Options.defaultArchivingTemplate or a clone of it in the other modes. It stays null
		/// while template mode has no selection.
		/// </summary>
		public ArchivingTemplate archivingTemplate;
		
		private HelpProvider helpProvider = new HelpProvider();
		/// <summary>
		/// Unreplaced EmailPath, EmailFileName and AttachmentPath, captured when a template is
		/// selected. OK substitutes the variables into these saved strings. The empty start values
		/// keep the placeholder checks in ddVariable_TextChanged from failing before any selection.
		/// </summary>
		private string emailPath = "";
		private string emailFileName = "";
		private string attachmentPath = "";
		
		public frmBulkSelect()
		{
			try
			{
				
				// Order matters. localizePage needs the controls and stores
				// Options.resourceManager, which the folder browser reads later. loadCategories
				// runs last, so the first checkArchivPathSelection call sees no selection and
				// leaves archivingTemplate null.
				InitializeComponent();
				localizePage();
				setHelp();
				loadCategories();
			}
			catch(Exception e)
			{
				Log.writeError("[frmBulkSelect].frmBulkSelect", e);
			}
		}	

		// Benutzte Ressourcen bereinigen.
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources  = new System.ComponentModel.ComponentResourceManager(typeof(frmBulkSelect));
			this.lineGray = new System.Windows.Forms.Panel();
			this.lineWhite = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.ilIcons = new System.Windows.Forms.ImageList(this.components);
			this.picHeader = new System.Windows.Forms.PictureBox();
			this.panSelectArchivPath = new System.Windows.Forms.Panel();
			this.gbEmailFolder = new System.Windows.Forms.GroupBox();
			this.txtEmailFolder = new System.Windows.Forms.TextBox();
			this.cbUseOutlookFolders = new System.Windows.Forms.CheckBox();
			this.cbIncludeSubFolders = new System.Windows.Forms.CheckBox();
			this.gbArchivingType = new System.Windows.Forms.GroupBox();
			this.rbCDBurning = new System.Windows.Forms.RadioButton();
			this.rbSelectFolder = new System.Windows.Forms.RadioButton();
			this.rbCategory = new System.Windows.Forms.RadioButton();
			this.gbCategory = new System.Windows.Forms.GroupBox();
			this.ddVariable2 = new System.Windows.Forms.ComboBox();
			this.ddVariable = new System.Windows.Forms.ComboBox();
			this.lblVariable = new System.Windows.Forms.Label();
			this.lbCategory = new System.Windows.Forms.Label();
			this.ddArchivingTemplates = new System.Windows.Forms.ComboBox();
			this.gbSelectFolder = new System.Windows.Forms.GroupBox();
			this.lblArchivPath = new System.Windows.Forms.Label();
			this.txtArchivPath = new System.Windows.Forms.TextBox();
            this.picSelectFolder = new System.Windows.Forms.PictureBox();
			this.lblSelectetElements = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.panSelectArchivPath.SuspendLayout();
            this.gbEmailFolder.SuspendLayout();
            this.gbArchivingType.SuspendLayout();
            this.gbCategory.SuspendLayout();
            this.gbSelectFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolder)).BeginInit();
            this.SuspendLayout();
			// 
			// lineGray
			// 
			this.lineGray.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray.Location = new System.Drawing.Point(8, 326);
			this.lineGray.Name = "lineGray";
			this.lineGray.Size = new System.Drawing.Size(476, 1);
			this.lineGray.TabIndex = 40;
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = System.Drawing.Color.White;
			this.lineWhite.Location = new System.Drawing.Point(8, 327);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(476, 1);
			this.lineWhite.TabIndex = 39;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(328, 334);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 38;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(409, 334);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 37;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ilIcons
			// 
			this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
			this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilIcons.Images.SetKeyName(0, "");
			this.ilIcons.Images.SetKeyName(1, "");
			// 
			// picHeader
			// 
			this.picHeader.BackColor = System.Drawing.SystemColors.Control;
			this.picHeader.Image = ((System.Drawing.Image)(resources.GetObject("picHeader.Image")));
			this.picHeader.Location = new System.Drawing.Point(8, 8);
			this.picHeader.Name = "picHeader";
			this.picHeader.Size = new System.Drawing.Size(100, 310);
			this.picHeader.TabIndex = 68;
			this.picHeader.TabStop = false;
			// 
			// panSelectArchivPath
			// 
			this.panSelectArchivPath.Controls.Add(this.gbEmailFolder);
			this.panSelectArchivPath.Controls.Add(this.gbArchivingType);
			this.panSelectArchivPath.Controls.Add(this.gbCategory);
			this.panSelectArchivPath.Controls.Add(this.gbSelectFolder);
			this.panSelectArchivPath.Location = new System.Drawing.Point(112, 0);
			this.panSelectArchivPath.Name = "panSelectArchivPath";
			this.panSelectArchivPath.Size = new System.Drawing.Size(376, 324);
			this.panSelectArchivPath.TabIndex = 69;
			// 
			// gbEmailFolder
			// 
			this.gbEmailFolder.Controls.Add(this.txtEmailFolder);
			this.gbEmailFolder.Controls.Add(this.cbUseOutlookFolders);
			this.gbEmailFolder.Controls.Add(this.cbIncludeSubFolders);
			this.gbEmailFolder.Location = new System.Drawing.Point(8, 8);
			this.gbEmailFolder.Name = "gbEmailFolder";
			this.gbEmailFolder.Size = new System.Drawing.Size(360, 81);
			this.gbEmailFolder.TabIndex = 73;
			this.gbEmailFolder.TabStop = false;
			this.gbEmailFolder.Text = "Email Ordner";
			// 
			// txtEmailFolder
			// 
			this.txtEmailFolder.Enabled = false;
			this.txtEmailFolder.Location = new System.Drawing.Point(6, 16);
			this.txtEmailFolder.Name = "txtEmailFolder";
			this.txtEmailFolder.Size = new System.Drawing.Size(346, 20);
			this.txtEmailFolder.TabIndex = 76;
			// 
			// cbUseOutlookFolders
			// 
			this.cbUseOutlookFolders.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbUseOutlookFolders.Location = new System.Drawing.Point(6, 55);
			this.cbUseOutlookFolders.Name = "cbUseOutlookFolders";
			this.cbUseOutlookFolders.Size = new System.Drawing.Size(338, 20);
			this.cbUseOutlookFolders.TabIndex = 74;
			this.cbUseOutlookFolders.Text = "Outlook Ordnerstruktur für Archivierung beibehalten";
			// 
			// cbIncludeSubFolders
			// 
			this.cbIncludeSubFolders.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbIncludeSubFolders.Location = new System.Drawing.Point(6, 35);
			this.cbIncludeSubFolders.Name = "cbIncludeSubFolders";
			this.cbIncludeSubFolders.Size = new System.Drawing.Size(338, 20);
			this.cbIncludeSubFolders.TabIndex = 73;
			this.cbIncludeSubFolders.Text = "Unterordner einbeziehen";
			// 
			// gbArchivingType
			// 
			this.gbArchivingType.Controls.Add(this.rbCDBurning);
			this.gbArchivingType.Controls.Add(this.rbSelectFolder);
			this.gbArchivingType.Controls.Add(this.rbCategory);
			this.gbArchivingType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbArchivingType.Location = new System.Drawing.Point(7, 98);
			this.gbArchivingType.Name = "gbArchivingType";
			this.gbArchivingType.Size = new System.Drawing.Size(204, 83);
			this.gbArchivingType.TabIndex = 67;
			this.gbArchivingType.TabStop = false;
			this.gbArchivingType.Text = "Archivierung";
			// 
			// rbCDBurning
			// 
			this.rbCDBurning.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCDBurning.Location = new System.Drawing.Point(8, 57);
			this.rbCDBurning.Name = "rbCDBurning";
			this.rbCDBurning.Size = new System.Drawing.Size(192, 20);
			this.rbCDBurning.TabIndex = 66;
			this.rbCDBurning.Text = "auf CD";
			this.rbCDBurning.CheckedChanged += new System.EventHandler(this.rbCDBurning_CheckedChanged);
			// 
			// rbSelectFolder
			// 
			this.rbSelectFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbSelectFolder.Location = new System.Drawing.Point(8, 38);
			this.rbSelectFolder.Name = "rbSelectFolder";
			this.rbSelectFolder.Size = new System.Drawing.Size(192, 20);
			this.rbSelectFolder.TabIndex = 65;
			this.rbSelectFolder.Text = "in ausgewählten Ordner";
			this.rbSelectFolder.CheckedChanged += new System.EventHandler(this.rbSelectFolder_CheckedChanged);
			// 
			// rbCategory
			// 
			this.rbCategory.Checked = true;
			this.rbCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCategory.Location = new System.Drawing.Point(8, 19);
			this.rbCategory.Name = "rbCategory";
			this.rbCategory.Size = new System.Drawing.Size(192, 20);
			this.rbCategory.TabIndex = 64;
			this.rbCategory.TabStop = true;
			this.rbCategory.Text = "über Kategorie";
			this.rbCategory.CheckedChanged += new System.EventHandler(this.rbCategory_CheckedChanged);
			// 
			// gbCategory
			// 
			this.gbCategory.Controls.Add(this.ddVariable2);
			this.gbCategory.Controls.Add(this.ddVariable);
			this.gbCategory.Controls.Add(this.lblVariable);
			this.gbCategory.Controls.Add(this.lbCategory);
			this.gbCategory.Controls.Add(this.ddArchivingTemplates);
			this.gbCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbCategory.Location = new System.Drawing.Point(8, 186);
			this.gbCategory.Name = "gbCategory";
			this.gbCategory.Size = new System.Drawing.Size(360, 103);
			this.gbCategory.TabIndex = 74;
			this.gbCategory.TabStop = false;
			// 
			// ddVariable2
			// 
			this.ddVariable2.Location = new System.Drawing.Point(121, 73);
			this.ddVariable2.Name = "ddVariable2";
			this.ddVariable2.Size = new System.Drawing.Size(231, 21);
			this.ddVariable2.TabIndex = 63;
			this.ddVariable2.Visible = false;
			this.ddVariable2.TextChanged += new System.EventHandler(this.ddVariable2_TextChanged);
			// 
			// ddVariable
			// 
			this.ddVariable.Location = new System.Drawing.Point(121, 46);
			this.ddVariable.Name = "ddVariable";
			this.ddVariable.Size = new System.Drawing.Size(231, 21);
			this.ddVariable.TabIndex = 62;
			this.ddVariable.Visible = false;
			this.ddVariable.TextChanged += new System.EventHandler(this.ddVariable_TextChanged);
			// 
			// lblVariable
			// 
			this.lblVariable.AutoSize = true;
			this.lblVariable.Location = new System.Drawing.Point(8, 46);
			this.lblVariable.Name = "lblVariable";
			this.lblVariable.Size = new System.Drawing.Size(0, 13);
			this.lblVariable.TabIndex = 61;
			this.lblVariable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbCategory
			// 
			this.lbCategory.AutoSize = true;
			this.lbCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbCategory.Location = new System.Drawing.Point(8, 18);
			this.lbCategory.Name = "lbCategory";
			this.lbCategory.Size = new System.Drawing.Size(109, 13);
			this.lbCategory.TabIndex = 60;
			this.lbCategory.Text = "Archivierungsvorlage:";
			this.lbCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ddArchivingTemplates
			// 
			this.ddArchivingTemplates.Location = new System.Drawing.Point(121, 18);
			this.ddArchivingTemplates.Name = "ddArchivingTemplates";
			this.ddArchivingTemplates.Size = new System.Drawing.Size(231, 21);
			this.ddArchivingTemplates.TabIndex = 59;
			this.ddArchivingTemplates.SelectedIndexChanged += new System.EventHandler(this.ddCategory_SelectedIndexChanged);
			// 
			// gbSelectFolder
			// 
			this.gbSelectFolder.Controls.Add(this.lblArchivPath);
			this.gbSelectFolder.Controls.Add(this.txtArchivPath);
			this.gbSelectFolder.Controls.Add(this.picSelectFolder);
			this.gbSelectFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbSelectFolder.Location = new System.Drawing.Point(8, 186);
			this.gbSelectFolder.Name = "gbSelectFolder";
			this.gbSelectFolder.Size = new System.Drawing.Size(360, 60);
			this.gbSelectFolder.TabIndex = 69;
			this.gbSelectFolder.TabStop = false;
			// 
			// lblArchivPath
			// 
			this.lblArchivPath.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblArchivPath.Location = new System.Drawing.Point(8, 12);
			this.lblArchivPath.Name = "lblArchivPath";
			this.lblArchivPath.Size = new System.Drawing.Size(132, 20);
			this.lblArchivPath.TabIndex = 62;
			this.lblArchivPath.Text = "Archivierungspfad:";
			this.lblArchivPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtArchivPath
			// 
			this.txtArchivPath.Location = new System.Drawing.Point(8, 32);
			this.txtArchivPath.Name = "txtArchivPath";
			this.txtArchivPath.Size = new System.Drawing.Size(316, 20);
			this.txtArchivPath.TabIndex = 60;
			this.txtArchivPath.TextChanged += new System.EventHandler(this.txtArchivPath_TextChanged);
			// 
			// picSelectFolder
			// 
			this.picSelectFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picSelectFolder.Image = ((System.Drawing.Image)(resources.GetObject("picSelectFolder.Image")));
			this.picSelectFolder.Location = new System.Drawing.Point(328, 29);
			this.picSelectFolder.Name = "picSelectFolder";
			this.picSelectFolder.Size = new System.Drawing.Size(24, 24);
			this.picSelectFolder.TabIndex = 61;
			this.picSelectFolder.TabStop = false;
			this.picSelectFolder.Click += new System.EventHandler(this.picSelectFolder_Click);
			// 
			// lblSelectetElements
			// 
			this.lblSelectetElements.Location = new System.Drawing.Point(8, 336);
			this.lblSelectetElements.Name = "lblSelectetElements";
			this.lblSelectetElements.Size = new System.Drawing.Size(236, 20);
			this.lblSelectetElements.TabIndex = 72;
			this.lblSelectetElements.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmBulkSelect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(492, 363);
			this.Controls.Add(this.lblSelectetElements);
			this.Controls.Add(this.picHeader);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.panSelectArchivPath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBulkSelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Bulk Select";
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.panSelectArchivPath.ResumeLayout(false);
            this.gbEmailFolder.ResumeLayout(false);
            this.gbEmailFolder.PerformLayout();
            this.gbArchivingType.ResumeLayout(false);
            this.gbCategory.ResumeLayout(false);
            this.gbCategory.PerformLayout();
            this.gbSelectFolder.ResumeLayout(false);
            this.gbSelectFolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolder)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region control events
		/// <summary>
		/// Each radio button handler reruns the panel switch before validation, so checkValidation
		/// tests the template that fits the new mode.
		/// </summary>
		private void rbCategory_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				checkArchivPathSelection();
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].rbCategory_CheckedChanged", ex);
			}
		
		}

		private void rbSelectFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				checkArchivPathSelection();
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].rbSelectFolder_CheckedChanged", ex);
			}
		}
		
		private void rbCDBurning_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				checkArchivPathSelection();
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].rbCDBurning_CheckedChanged", ex);
			}
		}

		private void ddCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// SelectedIndex is -1 when nothing is chosen. In that case only validation runs,
				// and it leaves OK disabled.
				if(ddArchivingTemplates.SelectedIndex > -1)
				{
					archivingTemplate = (ArchivingTemplate)ddArchivingTemplates.SelectedItem;

					emailPath = archivingTemplate.EmailPath;
					emailFileName = archivingTemplate.EmailFileName;
					attachmentPath = archivingTemplate.AttachmentPath;

					// für "ddVariable" wird die Ausgangsvariable gesetzt, wenn dies für die Archivierungsvorlage bestimmt ist  
					if(emailPath.ToUpper().IndexOf("<@VARIABLE@>") > -1 || emailFileName.ToUpper().IndexOf("<@VARIABLE@>") > -1 || attachmentPath.ToUpper().IndexOf("<@VARIABLE@>") > -1 )
					{	
						lblVariable.Text = archivingTemplate.VariableCaption + ":";
						lblVariable.Visible = true;
						loadVariableProposedValues(ddVariable, true, "<@VARIABLE@>");

						// The seed for the first variable is the current Outlook folder name.
						// Invalid file-name characters are removed, double spaces collapsed,
						// spaces inside brackets dropped and dots trimmed from both ends. For
						// example, "Projekt  ( Alpha )." becomes "Projekt (Alpha)" when none of
						// its characters is in the invalid list.
						string emailFolderPath = txtEmailFolder.Text.Trim();
						
						foreach (char invalidChar in Options.invalidFileNameChars)
						{
							while(emailFolderPath.IndexOf(invalidChar) > -1) 
								emailFolderPath = emailFolderPath.Remove(emailFolderPath.IndexOf(invalidChar), 1);
						}
						
						// mehrfach Leerzeichen entfernen
						while(emailFolderPath.IndexOf("  ") > 0) 
							emailFolderPath = emailFolderPath.Replace("  ", " ");
						
						// Leerzeichen um Klammern entfernen 
						emailFolderPath = emailFolderPath.Replace("( ", "(");
						emailFolderPath = emailFolderPath.Replace(" )", ")");
						emailFolderPath = emailFolderPath.Replace("[ ", "[");
						emailFolderPath = emailFolderPath.Replace(" ]", "]");

						// Assigning Text raises TextChanged, so ddVariable_TextChanged writes the
						// value into archivingTemplate.Variable and reruns validation right away.
						ddVariable.Text = emailFolderPath.Trim(new char[]{'.'}).Trim();
						ddVariable.SelectAll();
						ddVariable.Visible = true;
						ddVariable.Focus();

						// soll eine 2. Variable genutzt werden, werden die Daten eingetragen und die ddVariable2 sichtbar gemacht
						if(archivingTemplate.UsesVariable("<@VARIABLE2@>"))
						{ 
							// ddVariable2 laden und sichtbar machen
							loadVariableProposedValues(ddVariable2, false, "<@VARIABLE2@>");
							ddVariable2.Visible = true;
						}
						else
						{
							ddVariable2.Visible = false;
						}
					}
					else
					{
						lblVariable.Visible = false;
						ddVariable.Visible = false;
					}
				}
				
				// Runs after either branch so that OK reflects the newly chosen template.
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].ddCategory_SelectedIndexChanged", ex);
			}
		
		}

		/// <summary>
		/// Keeps archivingTemplate.Variable in step with the combo text. The second variable list
		/// is reloaded only when ddVariable does not have focus, so typing into it does not pull
		/// focus over to ddVariable2.
		/// </summary>
		private void ddVariable_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Variable setzen 
				archivingTemplate.Variable = ddVariable.Text.Trim();
				
				// soll eine 2. Variable genutzt werden, werden die Daten geladen
				if(!ddVariable.Focused && (emailPath.ToUpper().IndexOf("<@VARIABLE2@>") > -1 || emailFileName.ToUpper().IndexOf("<@VARIABLE2@>") > -1 || attachmentPath.ToUpper().IndexOf("<@VARIABLE2@>") > -1))
				{ 
					// ddVariable2 laden und setzen
					loadVariableProposedValues(ddVariable2, false, "<@VARIABLE2@>");
					ddVariable2.Focus();
				}

				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].ddVariable_TextChanged", ex);
			}
		}

		/// <summary>
		/// Feeds archivingTemplate.Variable2 from ddVariable2 in the same way.
		/// </summary>
		private void ddVariable2_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Variable2 setzen 
				archivingTemplate.Variable2 = ddVariable2.Text.Trim();
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].ddVariable2_TextChanged", ex);
			}
		}
		
		/// <summary>
		/// Any edit of the folder path, including the clear done by the folder browser on cancel,
		/// re-evaluates OK.
		/// </summary>
		private void txtArchivPath_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				checkValidation();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].txtArchivPath_TextChanged", ex);
			}
		}

		/// <summary>
		/// Builds the final template for the caller. Template mode substitutes the variables into
		/// the saved originals. Folder mode and CD mode start from a clone of the default template
		/// rather than the shared instance that checkArchivPathSelection assigned.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(rbCategory.Checked)
				{
					// Variablen setzen
					if(archivingTemplate.UsesVariable("<@VARIABLE@>"))
					{
						archivingTemplate.Variable = ddVariable.Text.Trim();
					}
					else if(archivingTemplate.UsesVariable("<@VARIABLE2@>"))
					{
						archivingTemplate.Variable2 = ddVariable2.Text.Trim();
					}
					else
					{
						archivingTemplate.Variable = string.Empty;
					}
					
					// Pfade und Dateinamen ersetzen
					if(emailPath.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					{
						// Replacement starts from the saved original, and the VARIABLE2 steps
						// below continue on the partly replaced result. For example,
						// "D:\Archiv\<@VARIABLE@>\<@VARIABLE2@>" with "Kunde" and "Rechnungen"
						// becomes "D:\Archiv\Kunde\Rechnungen".
						archivingTemplate.EmailPath = emailPath.Replace("<@VARIABLE@>", ddVariable.Text.Trim());
					}
					if(emailFileName.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					{
						archivingTemplate.EmailFileName = emailFileName.Replace("<@VARIABLE@>", ddVariable.Text.Trim());
					}
					if(attachmentPath.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					{
						archivingTemplate.AttachmentPath = attachmentPath.Replace("<@VARIABLE@>", ddVariable.Text.Trim());
					}
					if(emailPath.ToUpper().IndexOf("<@VARIABLE2@>") > -1)
					{
						archivingTemplate.EmailPath = archivingTemplate.EmailPath.Replace("<@VARIABLE2@>", ddVariable2.Text.Trim());
					}
					if(emailFileName.ToUpper().IndexOf("<@VARIABLE2@>") > -1)
					{
						archivingTemplate.EmailFileName = archivingTemplate.EmailFileName.Replace("<@VARIABLE2@>", ddVariable2.Text.Trim());
					}
					if(attachmentPath.ToUpper().IndexOf("<@VARIABLE2@>") > -1)
					{
						archivingTemplate.AttachmentPath = archivingTemplate.AttachmentPath.Replace("<@VARIABLE2@>", ddVariable2.Text.Trim());
					}
				}
				else if(rbSelectFolder.Checked)
				{
					archivingTemplate = Options.defaultArchivingTemplate.Clone();
					archivingTemplate.EmailPath = txtArchivPath.Text.Trim();
				}
				else if(rbCDBurning.Checked)
				{
					// CD mode takes the global burn path and index setting in place of any
					// template values.
					archivingTemplate = Options.defaultArchivingTemplate.Clone();
					archivingTemplate.EmailPath = Options.burningPath;
					archivingTemplate.CreateIndex = Options.index;
				}

				// Appends the folder placeholder once, so "D:\Archiv\" becomes
				// "D:\Archiv\<@FOLDERPATH@>". Paths that already contain it are left as they are.
				if(cbUseOutlookFolders.Checked && archivingTemplate.EmailPath.IndexOf("<@FOLDERPATH@>") == -1)
					archivingTemplate.EmailPath = archivingTemplate.EmailPath + "<@FOLDERPATH@>";
				
				if(cbUseOutlookFolders.Checked && archivingTemplate.AttachmentPath.IndexOf("<@FOLDERPATH@>") == -1)
					archivingTemplate.AttachmentPath = archivingTemplate.AttachmentPath + "<@FOLDERPATH@>";
				
				// Hide rather than Close keeps the form and its public fields readable. The
				// button's DialogResult of OK ends a modal ShowDialog with OK.
				this.Hide();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].btnOk_Click", ex);
			}
		}

		/// <summary>
		/// Cancel only hides the form, and archivingTemplate keeps whatever the last selection set,
		/// so the dialog result, not that field, tells whether the user confirmed.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Hide();
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].btnCancel_Click", ex);
			}

		}


		/// <summary>
		/// The folder browser is rooted at the desktop. Cancelling clears the path, which disables
		/// OK in folder mode.
		/// </summary>
		private void picSelectFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
				folderDialog.Description = Options.resourceManager.GetString("selectFolderDescription"); 
				folderDialog.RootFolder = System.Environment.SpecialFolder.Desktop;
				if(folderDialog.ShowDialog() == DialogResult.OK)
				{
					txtArchivPath.Text = folderDialog.SelectedPath;
				}
				else
				{
					txtArchivPath.Text = string.Empty;
				}
				
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].picSelectFolder_Click", ex);
			}
		}
		#endregion
		
		private void localizePage()
		{
			try
			{
				// Sets the UI culture of the whole calling thread and replaces the shared
				// Options.resourceManager, so code that reads it afterwards uses this language
				// too.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Options.languageCode);
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());
				
				// The active explorer's current folder name fills the disabled email folder box
				// and later seeds the first variable.
				txtEmailFolder.Text = Connect.ApplicationObject.ActiveExplorer().CurrentFolder.Name;
				
				this.Text = Options.resourceManager.GetString("frmBulkSelect");
				gbEmailFolder.Text = Options.resourceManager.GetString("gbEmailFolder");
				// TrimEnd followed by ":" leaves exactly one trailing colon, so "Vorlage",
				// "Vorlage:" and "Vorlage::" all become "Vorlage:".
				lbCategory.Text = Options.resourceManager.GetString("lblArchivingTemplate").TrimEnd(new char[]{':'}) + ":";
				lblArchivPath.Text = Options.resourceManager.GetString("lblArchivPath");
				gbArchivingType.Text = Options.resourceManager.GetString("gbArchivingType");
				cbIncludeSubFolders.Text = Options.resourceManager.GetString("cbIncludeSubFolders");
				cbUseOutlookFolders.Text = Options.resourceManager.GetString("cbUseOutlookFolders");
				rbCategory.Text = Options.resourceManager.GetString("rbCategory");
				rbSelectFolder.Text = Options.resourceManager.GetString("rbSelectFolder");
				rbCDBurning.Text = Options.resourceManager.GetString("rbCDBurning");
				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");
				
				// Shows the panel for the default mode. archivingTemplate stays null here because
				// the template list is still empty.
				checkArchivPathSelection();
				
				cbIncludeSubFolders.Checked = false;
				cbUseOutlookFolders.Checked = false;
						
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].localizePage", ex);
			}
		}

		/// <summary>
		/// F1 or the title bar help button opens this topic in Options.helpFileName.
		/// </summary>
		public void setHelp()
		{
			try
			{
				helpProvider.HelpNamespace = Options.helpFileName;
				helpProvider.SetShowHelp(this, true);
				helpProvider.SetHelpKeyword(this, "archiveEmails.htm#topic4");
				helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			}
			catch(Exception ex)
			{
				Log.writeError("[frmBulkSelect].setHelp", ex);
			}
		}

		/// <summary>
		/// Only templates with Visible set are added, each as the result of its Clone call. These
		/// combo box items are what archivingTemplate later points to in template mode.
		/// </summary>
		public void loadCategories()
		{
			try
			{
				ddArchivingTemplates.Items.Clear();
				foreach(ArchivingTemplate archTemplate in Options.archivingTemplates)
				{
					if(archTemplate.Visible)
					{
						ddArchivingTemplates.Items.Add(archTemplate.Clone());
					}
				}
			}
			catch(Exception e)
			{
				Log.writeError("[frmBulkSelect].loadCategories", e);
			}
		}
		
		/// <summary>
		/// Both mode panels share one location, so only the one matching the checked radio button
		/// is shown. Outside template mode the working template becomes the shared
		/// Options.defaultArchivingTemplate, which OK then replaces with a clone.
		/// </summary>
		private void checkArchivPathSelection()
		{
			try
			{
				gbCategory.Visible = rbCategory.Checked;
				if(!rbCategory.Checked){archivingTemplate = Options.defaultArchivingTemplate;}
				else if(ddArchivingTemplates.SelectedIndex > -1){archivingTemplate = (ArchivingTemplate)ddArchivingTemplates.SelectedItem;}
				
				gbSelectFolder.Visible = rbSelectFolder.Checked;
			}
			catch(Exception e)
			{
				Log.writeError("[frmBulkSelect].checkArchivPathSelection", e);
			}
		}

		/// <summary>
		/// OK starts disabled and is re-enabled only when the checked mode has what it needs.
		/// Template mode needs a selection plus non-empty text for each placeholder the template
		/// uses, folder mode needs a non-empty path, and CD mode needs nothing.
		/// </summary>
		private void checkValidation()
		{
			try
			{
				btnOK.Enabled = false;
				
				if(rbCategory.Checked)
				{
					if(ddArchivingTemplates.SelectedIndex > -1 && !archivingTemplate.UsesVariable("<@VARIABLE@>"))
					{
						// Es muss nur eine Archivierungsvorlage ausgewählt sein
						btnOK.Enabled = true;
					}
					else if(ddArchivingTemplates.SelectedIndex > -1 && archivingTemplate.UsesVariable("<@VARIABLE@>") && ddVariable.Text != string.Empty && !archivingTemplate.UsesVariable("<@VARIABLE2@>"))
					{
						// Es müssen nur eine Archivierungsvorlage, sowie die Variable "varaible" ausgewählt sein
						btnOK.Enabled = true;
					}
					else if(ddArchivingTemplates.SelectedIndex > -1 && archivingTemplate.UsesVariable("<@VARIABLE@>") && ddVariable.Text != string.Empty && archivingTemplate.UsesVariable("<@VARIABLE2@>") && ddVariable2.Text != string.Empty)
					{
						// Es müssen eine Archivierungsvorlage und beide Variablen "varaible" und "variable2" ausgewählt sein
						btnOK.Enabled = true;
					}
				}
				else if(rbSelectFolder.Checked && txtArchivPath.Text != string.Empty)
				{
					btnOK.Enabled = true;
				}
				else if(rbCDBurning.Checked)
				{
					btnOK.Enabled = true;
				}
				
			}
			catch(Exception e)
			{
				Log.writeError("[frmBulkSelect].checkValidation", e);
			}
		}

		/// <summary>
		/// Fills a variable combo from two sources. The first is the template's ProposedValues,
		/// used only when usePropValues is true, as it is for the first variable. The second is the
		/// names of the folders that already exist where the placeholder sits in EmailPath.
		/// </summary>
		private void loadVariableProposedValues(ComboBox comboBox, bool usePropValues, string variable)
		{
			try
			{
				comboBox.Items.Clear();

				// ComboBox für "ddVariable" und "ddVariable2" mit den werten aus "ProposedValues" füllen
				if(usePropValues && archivingTemplate.ProposedValues != string.Empty)
				{
					// Entries may be separated by newline, ';' or ','. For example, "A;B\r\nC"
					// splits into "A", "B\r" and "C", and the trim yields "A", "B" and "C". Two
					// separators in a row add an empty item.
					string[] proposedValues = archivingTemplate.ProposedValues.Split(new char[]{'\n', ';', ','});
					
					foreach(string proposedValue in proposedValues)
					{
						comboBox.Items.Add(proposedValue.Trim(new char[]{'\r', '\n', ';', ',', ' '}));
					}
				}

				// Ordner im Archivierungspfad (bis zur ersten Variablen) auslesen und der ComboBox für die erste Variable hinzufügen
				if(archivingTemplate.ProposedValuesAddArchivingFolder && archivingTemplate.EmailPath.ToUpper().IndexOf(variable) > -1)
				{
					// Takes the part of EmailPath before the placeholder:
					// "D:\Archiv\<@VARIABLE@>\Mails" gives "D:\Archiv\", trimmed to "D:\Archiv".
					// If that folder exists, each direct subfolder name is offered. The match runs
					// on the upper-cased path, so the variable name passed in must be upper case.
					string fistVariablePath = archivingTemplate.EmailPath.Substring(0, archivingTemplate.EmailPath.ToUpper().IndexOf(variable));
					DirectoryInfo fistVariableDirPath = new DirectoryInfo(fistVariablePath.TrimEnd(new char[]{'\\'}));

					// den Pfad auslesen
					if(fistVariableDirPath.Exists)
					{
						// def verschiedenen Ordnernamen zur Combobox hinzufügen
						foreach(DirectoryInfo folder in fistVariableDirPath.GetDirectories())
						{
							comboBox.Items.Add(folder.Name);
						}
					}
				}
			}
			catch(Exception e)
			{
				Log.writeError("[frmBulkSelect].loadVariableProposedValues", e);
			}
		}


	}
}
