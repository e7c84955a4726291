/*
 * Edits one ArchivingTemplate in a tabbed dialog. The constructor localizes the controls,
 * registers help topics, copies the template's values into them and turns stored path strings back
 * into radio-button choices. Placeholder tokens such as <@BROWSE@>, <@EMAIL_PATH@> and
 * <@EMAIL_NAME@> stand for those choices inside the path text boxes, and toolbar buttons insert
 * other tokens at the caret through setTextField. On OK, btnOK_Click validates the input and tests
 * real paths through checkPath, which fills tokens with sample values via replaceVariable and
 * replaceDate. Only then does it write every control back into the template.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Globalization;


namespace talveren
{
	/// <summary>
	/// Zusammenfassung für frmCategoryOptions.
	/// </summary>
	public class frmCategoryOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Message texts shown by btnOK_Click and checkPath. They start empty and get their
		/// localized text in localizePage, which the constructor runs before any validation can
		/// happen.
		/// </summary>
		private string errNotValidEmailpath = "";
		private string errNotValidAttachmentpath = "";
		private string errEmptyCategoryWarning = "";
		private string errEmptyVariableWarning = "";
		private string errNoArchivingFunctionSelected = "";
		/// <summary>
		/// The template this dialog edits. btnOK_Click writes every field into it: either the
		/// instance passed to the constructor, or a fresh one when null was passed.
		/// </summary>
		private ArchivingTemplate selectedCategoryItem;
		private System.Windows.Forms.Label lblArchivingTemplate;
		private System.Windows.Forms.Label lblVariableCaption;
		private System.Windows.Forms.Label lblVariableProposedValues;
		private System.Windows.Forms.Label lblProgramParams;
		private System.Windows.Forms.Label lblProgramPath;
		private System.Windows.Forms.Label lblStartProgram;
		private System.Windows.Forms.TextBox txtAttachmentPath;
		private System.Windows.Forms.TextBox txtEmailFileName;
		private System.Windows.Forms.TextBox txtEmailPath;
		private System.Windows.Forms.TextBox txtCategory;
		private System.Windows.Forms.TextBox txtVariableCaption;
		private System.Windows.Forms.TextBox txtVariableProposedValues;
		private System.Windows.Forms.TextBox txtProgramParams;
		private System.Windows.Forms.TextBox txtProgramPath;
		private System.Windows.Forms.CheckBox cbDeleteMessage;
		private System.Windows.Forms.CheckBox cbStartProgram;
		private System.Windows.Forms.CheckBox cbAddArchivingFolder;
		private System.Windows.Forms.CheckBox cbCreateJournal;
		private System.Windows.Forms.CheckBox cbCreateTask;
		private System.Windows.Forms.ComboBox ddStartProgram;
		private System.Windows.Forms.PictureBox picSelectFolderEmail;
		private System.Windows.Forms.PictureBox picSelectFolderAttachment;
		private System.Windows.Forms.PictureBox picSelectProgramPath;
		/// <summary>
		/// The six email toolbar buttons are switched on and off together by the Enter and Leave
		/// handlers of the email path and file name boxes and by cbArchiveEmail_CheckedChanged.
		/// </summary>
		private ToolBarButton tbbVariableEmail;
		private ToolBarButton tbbSubjectEmail;
		private ToolBarButton tbbSenderEmail;
		private ToolBarButton tbbFromEmail;
		private ToolBarButton tbbToEmail;
		private ToolBarButton tbbDateEmail;
		private ToolBarButton tbbVariableAttachment;
		private ToolBarButton tbbFileName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbFilePath;
		private System.Windows.Forms.GroupBox gbFileName;
		private System.Windows.Forms.GroupBox gbAttachment;
		private System.Windows.Forms.GroupBox gbProgram;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabEmail;
		private System.Windows.Forms.TabPage tabAttachment;
		private System.Windows.Forms.TabPage tabVariable;
		private System.Windows.Forms.TabPage tabAfterArchiving;
		private System.Windows.Forms.TabControl tcCategoryOptions;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.ToolTip ttVariableEmail;
		private System.Windows.Forms.ToolTip ttSubjectEmail;
		private System.Windows.Forms.ToolTip ttSenderEmail;
		private System.Windows.Forms.ToolTip ttVariableAttachment;
		private System.Windows.Forms.ToolTip ttSubjectAttachment;
		private System.Windows.Forms.ToolTip ttSenderAttachment;
		/// <summary>
		/// Each radio button stands for either a fixed token or free text in its text box. The
		/// constructor derives the checked button from the stored string, and the CheckedChanged
		/// handlers write the token back.
		/// </summary>
		private System.Windows.Forms.RadioButton rbFilenameStandard;
		private System.Windows.Forms.RadioButton rbFilenameBrowse;
		private System.Windows.Forms.RadioButton rbFilenameSpecial;
		private System.Windows.Forms.RadioButton rbEmailFolderBrowse;
		private System.Windows.Forms.RadioButton rbEmailFolderPredefined;
		private System.Windows.Forms.RadioButton rbAttachmentFolderBrowse;
		private System.Windows.Forms.RadioButton rbAttachmentFolderEmailFilename;
		private System.Windows.Forms.RadioButton rbAttachmentFolderPredefined;
		private System.Windows.Forms.RadioButton rbAttachmentFolderLikeEmail;
		private System.Windows.Forms.CheckBox cbArchiveEmail;
		private System.Windows.Forms.CheckBox cbArchiveAttachment;
		private System.Windows.Forms.CheckBox cbCreateAttachmentLink;
		private ToolBarButton toolBarButton1;
		private System.Windows.Forms.ComboBox ddFileType;
		private System.Windows.Forms.Label lblFileType;
		private System.Windows.Forms.GroupBox gbLog;
		private System.Windows.Forms.LinkLabel llCreateLogFile;
		private System.Windows.Forms.TextBox txtLogFileName;
		private System.Windows.Forms.Label lblLogFileName;
		private System.Windows.Forms.PictureBox picSelectLogFolder;
		/// <summary>
		/// Created with the form; setHelp points it at Options.helpFileName and assigns a topic to
		/// each control.
		/// </summary>
		private HelpProvider helpProvider = new HelpProvider();

		/// <summary>
		/// Container that owns the ToolTip components, so Dispose releases them together with the
		/// form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// ci may be null, which means a new template. Every step runs inside one try block, so an
		/// exception is logged and leaves the form only partly filled.
		/// </summary>
		public frmCategoryOptions(ArchivingTemplate ci)
		{
			try
			{
				//
				// Erforderlich für die Windows Form-Designerunterstützung
				//
				InitializeComponent();

				// localizePage must run before the template values are copied, because it fills
				// ddFileType and ddStartProgram with their items. Setting SelectedIndex on an
				// empty combo box would throw.
				localizePage();
				setHelp();

				selectedCategoryItem = ci;
				if(ci != null)
				{
					txtCategory.Text = ci.Name;
					cbDeleteMessage.Checked = ci.DeleteMail;

					txtVariableCaption.Text = ci.VariableCaption;

					txtEmailPath.Text = ci.EmailPath;
					txtEmailFileName.Text = ci.EmailFileName;
					cbArchiveEmail.Checked = ci.ArchiveEmail;
					cbArchiveAttachment.Checked = ci.ArchiveAttachment;
					txtAttachmentPath.Text = ci.AttachmentPath;
					gbAttachment.Enabled = ci.ArchiveAttachment;
					// FileType, and later ProgramStartType, are stored as list positions, so they
					// only have meaning in the item order set up in localizePage.
					ddFileType.SelectedIndex = ci.FileType;

					txtVariableProposedValues.Text = ci.ProposedValues;
					cbAddArchivingFolder.Checked = ci.ProposedValuesAddArchivingFolder;

					cbCreateTask.Checked = ci.CreateTask;
					cbCreateJournal.Checked = ci.CreateJournal;
					cbStartProgram.Checked = ci.StartProgram;
					txtProgramPath.Text = ci.ProgramPath;
					txtProgramParams.Text = ci.ProgramParams;
					cbCreateAttachmentLink.Checked = ci.CreateAttachmentLink;
					txtLogFileName.Text = ci.LogFileName;
					ddStartProgram.SelectedIndex = ci.ProgramStartType;
				}
				else
				{
					// btnOK_Click writes into this template.
					selectedCategoryItem = new ArchivingTemplate();
					// Fields not set here keep their designer defaults, which are empty text
					// boxes. The radio-button mapping below turns those into the browse,
					// standard-name and same-as-email choices.
					cbDeleteMessage.Checked = false;
					cbArchiveAttachment.Checked = false;
					gbAttachment.Enabled = false;
					// A new template starts with the file type from the global Options.fileType.
					ddFileType.SelectedIndex = Options.fileType;
					cbCreateTask.Checked = false;
					cbCreateJournal.Checked = false;
				}
				// Setting Checked to the value it already has raises no CheckedChanged event. Both
				// handlers are therefore called directly, so the dependent controls match whatever
				// the stored flags were.
				cbArchiveEmail_CheckedChanged(null, null);
				cbArchiveAttachment_CheckedChanged(null, null);

				//Email Verzeichnis          
				if(txtEmailPath.Text == "<@BROWSE@>" || txtEmailPath.Text.Trim() == String.Empty)
				{
					// An empty email path counts as browse mode. Checking the radio button also
					// runs its handler, which writes <@BROWSE@> into the field, so a blank stored
					// path comes back as the token.
					rbEmailFolderBrowse.Checked = true;
					txtEmailPath.Text = "<@BROWSE@>";
					txtEmailPath.Enabled = false;
				}
				else
				{
					rbEmailFolderPredefined.Checked = true;
					txtEmailPath.Enabled = true;
				}
			
				//File Name
				if(txtEmailFileName.Text == Options.standardFileName || txtEmailFileName.Text.Trim() == String.Empty)
				{
					// A blank file name falls back to Options.standardFileName. Only a value equal
					// to neither the standard name nor <@BROWSE@> selects the free-text option and
					// keeps the box editable.
					rbFilenameStandard.Checked = true;
					txtEmailFileName.Text = Options.standardFileName;
					txtEmailFileName.Enabled = false;
				}
				else if(txtEmailFileName.Text == "<@BROWSE@>")
				{
					rbFilenameBrowse.Checked = true;
					txtEmailFileName.Enabled = false;
				}
				else
				{
					rbFilenameSpecial.Checked = true;
					txtEmailFileName.Enabled = true;
				}

				//Dateianhang Verzeichnis
				if(txtAttachmentPath.Text == "<@EMAIL_PATH@>" || txtAttachmentPath.Text.Trim() == String.Empty)
				{
					// Attachment paths map to four choices. Blank or <@EMAIL_PATH@> means the same
					// folder as the email, <@BROWSE@> asks at archiving time, <@EMAIL_NAME@> uses
					// a folder named after the email file, and anything else is a fixed folder.
					rbAttachmentFolderLikeEmail.Checked = true;
					txtAttachmentPath.Text = "<@EMAIL_PATH@>";
					txtAttachmentPath.Enabled = false;
				}
				else if(txtAttachmentPath.Text == "<@BROWSE@>")
				{
					rbAttachmentFolderBrowse.Checked = true;
					txtAttachmentPath.Enabled = false;
				}
				else if(txtAttachmentPath.Text == "<@EMAIL_NAME@>")
				{
					rbAttachmentFolderEmailFilename.Checked = true;
					txtAttachmentPath.Enabled = false;
				}
				else
				{
					rbAttachmentFolderPredefined.Checked = true;
					txtAttachmentPath.Enabled = true;
				}
				
				// The Variable tab is usable only while one of the two paths contains
				// <@VARIABLE@>. The test runs after ToUpper, so lower-case tokens count too, and
				// the TextChanged handlers repeat it on every edit.
				if(txtEmailPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					tabVariable.Enabled = true;
				else
					tabVariable.Enabled = false;
				
			}
			catch (Exception e)
			{
				Log.writeError("[frmCategoryOptions].frmCategoryOptions", e);
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the tooltip container first, then lets the base form dispose its child
			// controls.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Builds the controls with built-in captions, which localizePage later replaces. gbProgram
		/// starts disabled and is enabled only through cbStartProgram_CheckedChanged. The order in
		/// which tabs are added to tcCategoryOptions fixes the indices that
		/// tcCategoryOptions_SelectedIndexChanged switches on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCategoryOptions));
            this.lineGray = new System.Windows.Forms.Panel();
            this.lineWhite = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tcCategoryOptions = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.cbArchiveAttachment = new System.Windows.Forms.CheckBox();
            this.cbArchiveEmail = new System.Windows.Forms.CheckBox();
            this.lblArchivingTemplate = new System.Windows.Forms.Label();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.tabEmail = new System.Windows.Forms.TabPage();
            this.ddFileType = new System.Windows.Forms.ComboBox();
            this.lblFileType = new System.Windows.Forms.Label();
            this.tbbDateEmail = new ToolBarButton();
            this.tbbToEmail = new ToolBarButton();
            this.tbbFromEmail = new ToolBarButton();
            this.tbbSenderEmail = new ToolBarButton();
            this.tbbSubjectEmail = new ToolBarButton();
            this.tbbVariableEmail = new ToolBarButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbFileName = new System.Windows.Forms.GroupBox();
            this.rbFilenameBrowse = new System.Windows.Forms.RadioButton();
            this.rbFilenameSpecial = new System.Windows.Forms.RadioButton();
            this.rbFilenameStandard = new System.Windows.Forms.RadioButton();
            this.txtEmailFileName = new System.Windows.Forms.TextBox();
            this.gbFilePath = new System.Windows.Forms.GroupBox();
            this.picSelectFolderEmail = new System.Windows.Forms.PictureBox();
            this.rbEmailFolderBrowse = new System.Windows.Forms.RadioButton();
            this.rbEmailFolderPredefined = new System.Windows.Forms.RadioButton();
            this.txtEmailPath = new System.Windows.Forms.TextBox();
            this.tabAttachment = new System.Windows.Forms.TabPage();
            this.cbCreateAttachmentLink = new System.Windows.Forms.CheckBox();
            this.tbbVariableAttachment = new ToolBarButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.gbAttachment = new System.Windows.Forms.GroupBox();
            this.picSelectFolderAttachment = new System.Windows.Forms.PictureBox();
            this.rbAttachmentFolderBrowse = new System.Windows.Forms.RadioButton();
            this.rbAttachmentFolderLikeEmail = new System.Windows.Forms.RadioButton();
            this.rbAttachmentFolderEmailFilename = new System.Windows.Forms.RadioButton();
            this.rbAttachmentFolderPredefined = new System.Windows.Forms.RadioButton();
            this.txtAttachmentPath = new System.Windows.Forms.TextBox();
            this.tabVariable = new System.Windows.Forms.TabPage();
            this.cbAddArchivingFolder = new System.Windows.Forms.CheckBox();
            this.lblVariableProposedValues = new System.Windows.Forms.Label();
            this.txtVariableProposedValues = new System.Windows.Forms.TextBox();
            this.lblVariableCaption = new System.Windows.Forms.Label();
            this.txtVariableCaption = new System.Windows.Forms.TextBox();
            this.tabAfterArchiving = new System.Windows.Forms.TabPage();
            this.cbCreateJournal = new System.Windows.Forms.CheckBox();
            this.cbCreateTask = new System.Windows.Forms.CheckBox();
            this.gbProgram = new System.Windows.Forms.GroupBox();
            this.tbbFileName = new ToolBarButton();
            this.picSelectProgramPath = new System.Windows.Forms.PictureBox();
            this.lblStartProgram = new System.Windows.Forms.Label();
            this.ddStartProgram = new System.Windows.Forms.ComboBox();
            this.lblProgramPath = new System.Windows.Forms.Label();
            this.lblProgramParams = new System.Windows.Forms.Label();
            this.txtProgramParams = new System.Windows.Forms.TextBox();
            this.txtProgramPath = new System.Windows.Forms.TextBox();
            this.cbStartProgram = new System.Windows.Forms.CheckBox();
            this.cbDeleteMessage = new System.Windows.Forms.CheckBox();
            this.toolBarButton1 = new ToolBarButton();
            this.ttVariableEmail = new System.Windows.Forms.ToolTip(this.components);
            this.ttSubjectEmail = new System.Windows.Forms.ToolTip(this.components);
            this.ttSenderEmail = new System.Windows.Forms.ToolTip(this.components);
            this.ttVariableAttachment = new System.Windows.Forms.ToolTip(this.components);
            this.ttSubjectAttachment = new System.Windows.Forms.ToolTip(this.components);
            this.ttSenderAttachment = new System.Windows.Forms.ToolTip(this.components);
            this.gbLog = new System.Windows.Forms.GroupBox();
            this.llCreateLogFile = new System.Windows.Forms.LinkLabel();
            this.txtLogFileName = new System.Windows.Forms.TextBox();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.picSelectLogFolder = new System.Windows.Forms.PictureBox();
            this.tcCategoryOptions.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabEmail.SuspendLayout();
            this.gbFileName.SuspendLayout();
            this.gbFilePath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolderEmail)).BeginInit();
            this.tabAttachment.SuspendLayout();
            this.gbAttachment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolderAttachment)).BeginInit();
            this.tabVariable.SuspendLayout();
            this.tabAfterArchiving.SuspendLayout();
            this.gbProgram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectProgramPath)).BeginInit();
            this.gbLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectLogFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // lineGray
            // 
            this.lineGray.BackColor = System.Drawing.Color.DarkGray;
            this.lineGray.Location = new System.Drawing.Point(4, 344);
            this.lineGray.Name = "lineGray";
            this.lineGray.Size = new System.Drawing.Size(400, 1);
            this.lineGray.TabIndex = 50;
            // 
            // lineWhite
            // 
            this.lineWhite.BackColor = System.Drawing.Color.White;
            this.lineWhite.Location = new System.Drawing.Point(4, 345);
            this.lineWhite.Name = "lineWhite";
            this.lineWhite.Size = new System.Drawing.Size(400, 1);
            this.lineWhite.TabIndex = 49;
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(248, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(328, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tcCategoryOptions
            // 
            this.tcCategoryOptions.Controls.Add(this.tabGeneral);
            this.tcCategoryOptions.Controls.Add(this.tabEmail);
            this.tcCategoryOptions.Controls.Add(this.tabAttachment);
            this.tcCategoryOptions.Controls.Add(this.tabVariable);
            this.tcCategoryOptions.Controls.Add(this.tabAfterArchiving);
            this.tcCategoryOptions.Location = new System.Drawing.Point(4, 8);
            this.tcCategoryOptions.Name = "tcCategoryOptions";
            this.tcCategoryOptions.SelectedIndex = 0;
            this.tcCategoryOptions.Size = new System.Drawing.Size(400, 328);
            this.tcCategoryOptions.TabIndex = 0;
            this.tcCategoryOptions.SelectedIndexChanged += new System.EventHandler(this.tcCategoryOptions_SelectedIndexChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.gbLog);
            this.tabGeneral.Controls.Add(this.cbArchiveAttachment);
            this.tabGeneral.Controls.Add(this.cbArchiveEmail);
            this.tabGeneral.Controls.Add(this.lblArchivingTemplate);
            this.tabGeneral.Controls.Add(this.txtCategory);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(392, 302);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "Allgemein";
            // 
            // cbArchiveAttachment
            // 
            this.cbArchiveAttachment.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbArchiveAttachment.Location = new System.Drawing.Point(8, 92);
            this.cbArchiveAttachment.Name = "cbArchiveAttachment";
            this.cbArchiveAttachment.Size = new System.Drawing.Size(376, 24);
            this.cbArchiveAttachment.TabIndex = 51;
            this.cbArchiveAttachment.Text = "Dateianhänge archivieren";
            this.cbArchiveAttachment.CheckedChanged += new System.EventHandler(this.cbArchiveAttachment_CheckedChanged);
            // 
            // cbArchiveEmail
            // 
            this.cbArchiveEmail.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbArchiveEmail.Location = new System.Drawing.Point(8, 68);
            this.cbArchiveEmail.Name = "cbArchiveEmail";
            this.cbArchiveEmail.Size = new System.Drawing.Size(376, 24);
            this.cbArchiveEmail.TabIndex = 50;
            this.cbArchiveEmail.Text = "Email archivieren";
            this.cbArchiveEmail.CheckedChanged += new System.EventHandler(this.cbArchiveEmail_CheckedChanged);
            // 
            // lblArchivingTemplate
            // 
            this.lblArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblArchivingTemplate.Location = new System.Drawing.Point(8, 16);
            this.lblArchivingTemplate.Name = "lblArchivingTemplate";
            this.lblArchivingTemplate.Size = new System.Drawing.Size(376, 20);
            this.lblArchivingTemplate.TabIndex = 47;
            this.lblArchivingTemplate.Text = "Name";
            this.lblArchivingTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCategory
            // 
            this.txtCategory.Location = new System.Drawing.Point(8, 36);
            this.txtCategory.Name = "txtCategory";
            this.txtCategory.Size = new System.Drawing.Size(376, 20);
            this.txtCategory.TabIndex = 0;
            // 
            // tabEmail
            // 
            this.tabEmail.Controls.Add(this.ddFileType);
            this.tabEmail.Controls.Add(this.lblFileType);
            this.tabEmail.Controls.Add(this.tbbDateEmail);
            this.tabEmail.Controls.Add(this.tbbToEmail);
            this.tabEmail.Controls.Add(this.tbbFromEmail);
            this.tabEmail.Controls.Add(this.tbbSenderEmail);
            this.tabEmail.Controls.Add(this.tbbSubjectEmail);
            this.tabEmail.Controls.Add(this.tbbVariableEmail);
            this.tabEmail.Controls.Add(this.panel1);
            this.tabEmail.Controls.Add(this.panel2);
            this.tabEmail.Controls.Add(this.gbFileName);
            this.tabEmail.Controls.Add(this.gbFilePath);
            this.tabEmail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabEmail.Location = new System.Drawing.Point(4, 22);
            this.tabEmail.Name = "tabEmail";
            this.tabEmail.Size = new System.Drawing.Size(392, 302);
            this.tabEmail.TabIndex = 1;
            this.tabEmail.Text = "Email";
            // 
            // ddFileType
            // 
            this.ddFileType.Location = new System.Drawing.Point(8, 60);
            this.ddFileType.Name = "ddFileType";
            this.ddFileType.Size = new System.Drawing.Size(208, 21);
            this.ddFileType.TabIndex = 76;
            // 
            // lblFileType
            // 
            this.lblFileType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblFileType.Location = new System.Drawing.Point(8, 40);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new System.Drawing.Size(376, 20);
            this.lblFileType.TabIndex = 77;
            this.lblFileType.Text = "Dateiformat für Archivierung";
            this.lblFileType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbbDateEmail
            // 
            this.tbbDateEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbDateEmail.ButtonEnabled = true;
            this.tbbDateEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbDateEmail.ImageDisabled")));
            this.tbbDateEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbDateEmail.ImageEnabled")));
            this.tbbDateEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbDateEmail.ImageHover")));
            this.tbbDateEmail.Location = new System.Drawing.Point(134, 6);
            this.tbbDateEmail.Name = "tbbDateEmail";
            this.tbbDateEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbDateEmail.TabIndex = 75;
            this.tbbDateEmail.ToolTipText = "";
            this.tbbDateEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbDateEmail_ToolBarButtonClicked);
            // 
            // tbbToEmail
            // 
            this.tbbToEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbToEmail.ButtonEnabled = true;
            this.tbbToEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbToEmail.ImageDisabled")));
            this.tbbToEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbToEmail.ImageEnabled")));
            this.tbbToEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbToEmail.ImageHover")));
            this.tbbToEmail.Location = new System.Drawing.Point(110, 6);
            this.tbbToEmail.Name = "tbbToEmail";
            this.tbbToEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbToEmail.TabIndex = 74;
            this.tbbToEmail.ToolTipText = "";
            this.tbbToEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbToEmail_ToolBarButtonClicked);
            // 
            // tbbFromEmail
            // 
            this.tbbFromEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbFromEmail.ButtonEnabled = true;
            this.tbbFromEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbFromEmail.ImageDisabled")));
            this.tbbFromEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbFromEmail.ImageEnabled")));
            this.tbbFromEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbFromEmail.ImageHover")));
            this.tbbFromEmail.Location = new System.Drawing.Point(86, 6);
            this.tbbFromEmail.Name = "tbbFromEmail";
            this.tbbFromEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbFromEmail.TabIndex = 73;
            this.tbbFromEmail.ToolTipText = "";
            this.tbbFromEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbFromEmail_ToolBarButtonClicked);
            // 
            // tbbSenderEmail
            // 
            this.tbbSenderEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbSenderEmail.ButtonEnabled = true;
            this.tbbSenderEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbSenderEmail.ImageDisabled")));
            this.tbbSenderEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbSenderEmail.ImageEnabled")));
            this.tbbSenderEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbSenderEmail.ImageHover")));
            this.tbbSenderEmail.Location = new System.Drawing.Point(62, 6);
            this.tbbSenderEmail.Name = "tbbSenderEmail";
            this.tbbSenderEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbSenderEmail.TabIndex = 72;
            this.tbbSenderEmail.ToolTipText = "";
            this.tbbSenderEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbSenderEmail_ToolBarButtonClicked);
            // 
            // tbbSubjectEmail
            // 
            this.tbbSubjectEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbSubjectEmail.ButtonEnabled = true;
            this.tbbSubjectEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbSubjectEmail.ImageDisabled")));
            this.tbbSubjectEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbSubjectEmail.ImageEnabled")));
            this.tbbSubjectEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbSubjectEmail.ImageHover")));
            this.tbbSubjectEmail.Location = new System.Drawing.Point(38, 6);
            this.tbbSubjectEmail.Name = "tbbSubjectEmail";
            this.tbbSubjectEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbSubjectEmail.TabIndex = 71;
            this.tbbSubjectEmail.ToolTipText = "";
            this.tbbSubjectEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbSubjectEmail_ToolBarButtonClicked);
            // 
            // tbbVariableEmail
            // 
            this.tbbVariableEmail.BackColor = System.Drawing.SystemColors.Control;
            this.tbbVariableEmail.ButtonEnabled = true;
            this.tbbVariableEmail.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbVariableEmail.ImageDisabled")));
            this.tbbVariableEmail.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbVariableEmail.ImageEnabled")));
            this.tbbVariableEmail.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbVariableEmail.ImageHover")));
            this.tbbVariableEmail.Location = new System.Drawing.Point(14, 6);
            this.tbbVariableEmail.Name = "tbbVariableEmail";
            this.tbbVariableEmail.Size = new System.Drawing.Size(20, 20);
            this.tbbVariableEmail.TabIndex = 70;
            this.tbbVariableEmail.ToolTipText = "";
            this.tbbVariableEmail.ToolBarButtonClicked += new System.EventHandler(this.tbbVariableEmail_ToolBarButtonClicked);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkGray;
            this.panel1.Location = new System.Drawing.Point(8, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(376, 1);
            this.panel1.TabIndex = 64;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Location = new System.Drawing.Point(8, 33);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(376, 1);
            this.panel2.TabIndex = 63;
            // 
            // gbFileName
            // 
            this.gbFileName.Controls.Add(this.rbFilenameBrowse);
            this.gbFileName.Controls.Add(this.rbFilenameSpecial);
            this.gbFileName.Controls.Add(this.rbFilenameStandard);
            this.gbFileName.Controls.Add(this.txtEmailFileName);
            this.gbFileName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbFileName.Location = new System.Drawing.Point(8, 184);
            this.gbFileName.Name = "gbFileName";
            this.gbFileName.Size = new System.Drawing.Size(376, 112);
            this.gbFileName.TabIndex = 6;
            this.gbFileName.TabStop = false;
            this.gbFileName.Text = "Dateiname";
            // 
            // rbFilenameBrowse
            // 
            this.rbFilenameBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbFilenameBrowse.Location = new System.Drawing.Point(8, 16);
            this.rbFilenameBrowse.Name = "rbFilenameBrowse";
            this.rbFilenameBrowse.Size = new System.Drawing.Size(360, 20);
            this.rbFilenameBrowse.TabIndex = 10;
            this.rbFilenameBrowse.Text = "Name vor Speicherung abfragen";
            this.rbFilenameBrowse.CheckedChanged += new System.EventHandler(this.rbFilenameBrowse_CheckedChanged);
            // 
            // rbFilenameSpecial
            // 
            this.rbFilenameSpecial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbFilenameSpecial.Location = new System.Drawing.Point(8, 64);
            this.rbFilenameSpecial.Name = "rbFilenameSpecial";
            this.rbFilenameSpecial.Size = new System.Drawing.Size(360, 20);
            this.rbFilenameSpecial.TabIndex = 8;
            this.rbFilenameSpecial.Text = "Individuell";
            this.rbFilenameSpecial.CheckedChanged += new System.EventHandler(this.rbFilenameSpecial_CheckedChanged);
            // 
            // rbFilenameStandard
            // 
            this.rbFilenameStandard.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbFilenameStandard.Location = new System.Drawing.Point(8, 40);
            this.rbFilenameStandard.Name = "rbFilenameStandard";
            this.rbFilenameStandard.Size = new System.Drawing.Size(360, 20);
            this.rbFilenameStandard.TabIndex = 7;
            this.rbFilenameStandard.Text = "Standard";
            this.rbFilenameStandard.CheckedChanged += new System.EventHandler(this.rbFilenameStandard_CheckedChanged);
            // 
            // txtEmailFileName
            // 
            this.txtEmailFileName.Location = new System.Drawing.Point(24, 84);
            this.txtEmailFileName.Name = "txtEmailFileName";
            this.txtEmailFileName.Size = new System.Drawing.Size(344, 20);
            this.txtEmailFileName.TabIndex = 9;
            this.txtEmailFileName.Leave += new System.EventHandler(this.txtEmailFileName_Leave);
            this.txtEmailFileName.Enter += new System.EventHandler(this.txtEmailFileName_Enter);
            // 
            // gbFilePath
            // 
            this.gbFilePath.Controls.Add(this.picSelectFolderEmail);
            this.gbFilePath.Controls.Add(this.rbEmailFolderBrowse);
            this.gbFilePath.Controls.Add(this.rbEmailFolderPredefined);
            this.gbFilePath.Controls.Add(this.txtEmailPath);
            this.gbFilePath.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbFilePath.Location = new System.Drawing.Point(8, 88);
            this.gbFilePath.Name = "gbFilePath";
            this.gbFilePath.Size = new System.Drawing.Size(376, 88);
            this.gbFilePath.TabIndex = 3;
            this.gbFilePath.TabStop = false;
            this.gbFilePath.Text = "Dateiordner";
            // 
            // picSelectFolderEmail
            // 
            this.picSelectFolderEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSelectFolderEmail.Image = ((System.Drawing.Image)(resources.GetObject("picSelectFolderEmail.Image")));
            this.picSelectFolderEmail.Location = new System.Drawing.Point(344, 56);
            this.picSelectFolderEmail.Name = "picSelectFolderEmail";
            this.picSelectFolderEmail.Size = new System.Drawing.Size(24, 24);
            this.picSelectFolderEmail.TabIndex = 59;
            this.picSelectFolderEmail.TabStop = false;
            this.picSelectFolderEmail.Click += new System.EventHandler(this.picSelectFolderEmail_Click);
            // 
            // rbEmailFolderBrowse
            // 
            this.rbEmailFolderBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbEmailFolderBrowse.Location = new System.Drawing.Point(8, 16);
            this.rbEmailFolderBrowse.Name = "rbEmailFolderBrowse";
            this.rbEmailFolderBrowse.Size = new System.Drawing.Size(360, 20);
            this.rbEmailFolderBrowse.TabIndex = 61;
            this.rbEmailFolderBrowse.Text = "Ordner vor Archivierung  abfragen";
            this.rbEmailFolderBrowse.CheckedChanged += new System.EventHandler(this.rbEmailFolderBrowse_CheckedChanged);
            // 
            // rbEmailFolderPredefined
            // 
            this.rbEmailFolderPredefined.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbEmailFolderPredefined.Location = new System.Drawing.Point(8, 40);
            this.rbEmailFolderPredefined.Name = "rbEmailFolderPredefined";
            this.rbEmailFolderPredefined.Size = new System.Drawing.Size(360, 20);
            this.rbEmailFolderPredefined.TabIndex = 60;
            this.rbEmailFolderPredefined.Text = "Vordefinierten Ordner verwenden";
            this.rbEmailFolderPredefined.CheckedChanged += new System.EventHandler(this.rbEmailFolderPredefined_CheckedChanged);
            // 
            // txtEmailPath
            // 
            this.txtEmailPath.Location = new System.Drawing.Point(24, 60);
            this.txtEmailPath.Name = "txtEmailPath";
            this.txtEmailPath.Size = new System.Drawing.Size(316, 20);
            this.txtEmailPath.TabIndex = 4;
            this.txtEmailPath.TextChanged += new System.EventHandler(this.txtEmailPath_TextChanged);
            this.txtEmailPath.Leave += new System.EventHandler(this.txtEmailPath_Leave);
            this.txtEmailPath.Enter += new System.EventHandler(this.txtEmailPath_Enter);
            // 
            // tabAttachment
            // 
            this.tabAttachment.Controls.Add(this.cbCreateAttachmentLink);
            this.tabAttachment.Controls.Add(this.tbbVariableAttachment);
            this.tabAttachment.Controls.Add(this.panel5);
            this.tabAttachment.Controls.Add(this.panel6);
            this.tabAttachment.Controls.Add(this.gbAttachment);
            this.tabAttachment.Location = new System.Drawing.Point(4, 22);
            this.tabAttachment.Name = "tabAttachment";
            this.tabAttachment.Size = new System.Drawing.Size(392, 302);
            this.tabAttachment.TabIndex = 2;
            this.tabAttachment.Text = "Dateianhang";
            // 
            // cbCreateAttachmentLink
            // 
            this.cbCreateAttachmentLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbCreateAttachmentLink.Location = new System.Drawing.Point(8, 184);
            this.cbCreateAttachmentLink.Name = "cbCreateAttachmentLink";
            this.cbCreateAttachmentLink.Size = new System.Drawing.Size(376, 24);
            this.cbCreateAttachmentLink.TabIndex = 72;
            this.cbCreateAttachmentLink.Text = "Link mit archivierten Dateianhang in der Email erstellen";
            // 
            // tbbVariableAttachment
            // 
            this.tbbVariableAttachment.BackColor = System.Drawing.SystemColors.Control;
            this.tbbVariableAttachment.ButtonEnabled = true;
            this.tbbVariableAttachment.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbVariableAttachment.ImageDisabled")));
            this.tbbVariableAttachment.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbVariableAttachment.ImageEnabled")));
            this.tbbVariableAttachment.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbVariableAttachment.ImageHover")));
            this.tbbVariableAttachment.Location = new System.Drawing.Point(14, 6);
            this.tbbVariableAttachment.Name = "tbbVariableAttachment";
            this.tbbVariableAttachment.Size = new System.Drawing.Size(20, 20);
            this.tbbVariableAttachment.TabIndex = 71;
            this.tbbVariableAttachment.ToolTipText = "";
            this.tbbVariableAttachment.ToolBarButtonClicked += new System.EventHandler(this.tbbVariableAttachment_ToolBarButtonClicked);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.DarkGray;
            this.panel5.Location = new System.Drawing.Point(8, 32);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(376, 1);
            this.panel5.TabIndex = 70;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.Location = new System.Drawing.Point(8, 32);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(376, 1);
            this.panel6.TabIndex = 69;
            // 
            // gbAttachment
            // 
            this.gbAttachment.Controls.Add(this.picSelectFolderAttachment);
            this.gbAttachment.Controls.Add(this.rbAttachmentFolderBrowse);
            this.gbAttachment.Controls.Add(this.rbAttachmentFolderLikeEmail);
            this.gbAttachment.Controls.Add(this.rbAttachmentFolderEmailFilename);
            this.gbAttachment.Controls.Add(this.rbAttachmentFolderPredefined);
            this.gbAttachment.Controls.Add(this.txtAttachmentPath);
            this.gbAttachment.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbAttachment.Location = new System.Drawing.Point(8, 40);
            this.gbAttachment.Name = "gbAttachment";
            this.gbAttachment.Size = new System.Drawing.Size(376, 135);
            this.gbAttachment.TabIndex = 11;
            this.gbAttachment.TabStop = false;
            this.gbAttachment.Text = "Dateiordner";
            // 
            // picSelectFolderAttachment
            // 
            this.picSelectFolderAttachment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSelectFolderAttachment.Image = ((System.Drawing.Image)(resources.GetObject("picSelectFolderAttachment.Image")));
            this.picSelectFolderAttachment.Location = new System.Drawing.Point(344, 104);
            this.picSelectFolderAttachment.Name = "picSelectFolderAttachment";
            this.picSelectFolderAttachment.Size = new System.Drawing.Size(24, 24);
            this.picSelectFolderAttachment.TabIndex = 59;
            this.picSelectFolderAttachment.TabStop = false;
            this.picSelectFolderAttachment.Click += new System.EventHandler(this.picSelectFolderAttachment_Click);
            // 
            // rbAttachmentFolderBrowse
            // 
            this.rbAttachmentFolderBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbAttachmentFolderBrowse.Location = new System.Drawing.Point(8, 16);
            this.rbAttachmentFolderBrowse.Name = "rbAttachmentFolderBrowse";
            this.rbAttachmentFolderBrowse.Size = new System.Drawing.Size(360, 20);
            this.rbAttachmentFolderBrowse.TabIndex = 65;
            this.rbAttachmentFolderBrowse.Text = "Ordner vor Archivierung  abfragen";
            this.rbAttachmentFolderBrowse.CheckedChanged += new System.EventHandler(this.rbAttachmentFolderBrowse_CheckedChanged);
            // 
            // rbAttachmentFolderLikeEmail
            // 
            this.rbAttachmentFolderLikeEmail.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbAttachmentFolderLikeEmail.Location = new System.Drawing.Point(8, 40);
            this.rbAttachmentFolderLikeEmail.Name = "rbAttachmentFolderLikeEmail";
            this.rbAttachmentFolderLikeEmail.Size = new System.Drawing.Size(360, 20);
            this.rbAttachmentFolderLikeEmail.TabIndex = 64;
            this.rbAttachmentFolderLikeEmail.Text = "Selben Ordner wie bei der Email verwenden";
            this.rbAttachmentFolderLikeEmail.CheckedChanged += new System.EventHandler(this.rbAttachmentFolderLikeEmail_CheckedChanged);
            // 
            // rbAttachmentFolderEmailFilename
            // 
            this.rbAttachmentFolderEmailFilename.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbAttachmentFolderEmailFilename.Location = new System.Drawing.Point(8, 64);
            this.rbAttachmentFolderEmailFilename.Name = "rbAttachmentFolderEmailFilename";
            this.rbAttachmentFolderEmailFilename.Size = new System.Drawing.Size(360, 20);
            this.rbAttachmentFolderEmailFilename.TabIndex = 63;
            this.rbAttachmentFolderEmailFilename.Text = "Ordner mit Dateinamen der Email anlegen";
            this.rbAttachmentFolderEmailFilename.CheckedChanged += new System.EventHandler(this.rbAttachmentFolderEmailFilename_CheckedChanged);
            // 
            // rbAttachmentFolderPredefined
            // 
            this.rbAttachmentFolderPredefined.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbAttachmentFolderPredefined.Location = new System.Drawing.Point(8, 88);
            this.rbAttachmentFolderPredefined.Name = "rbAttachmentFolderPredefined";
            this.rbAttachmentFolderPredefined.Size = new System.Drawing.Size(360, 20);
            this.rbAttachmentFolderPredefined.TabIndex = 62;
            this.rbAttachmentFolderPredefined.Text = "Vordefinierten Ordner verwenden";
            this.rbAttachmentFolderPredefined.CheckedChanged += new System.EventHandler(this.rbAttachmentFolderPredefined_CheckedChanged);
            // 
            // txtAttachmentPath
            // 
            this.txtAttachmentPath.Location = new System.Drawing.Point(24, 108);
            this.txtAttachmentPath.Name = "txtAttachmentPath";
            this.txtAttachmentPath.Size = new System.Drawing.Size(316, 20);
            this.txtAttachmentPath.TabIndex = 12;
            this.txtAttachmentPath.TextChanged += new System.EventHandler(this.txtAttachmentPath_TextChanged);
            // 
            // tabVariable
            // 
            this.tabVariable.Controls.Add(this.cbAddArchivingFolder);
            this.tabVariable.Controls.Add(this.lblVariableProposedValues);
            this.tabVariable.Controls.Add(this.txtVariableProposedValues);
            this.tabVariable.Controls.Add(this.lblVariableCaption);
            this.tabVariable.Controls.Add(this.txtVariableCaption);
            this.tabVariable.Location = new System.Drawing.Point(4, 22);
            this.tabVariable.Name = "tabVariable";
            this.tabVariable.Size = new System.Drawing.Size(392, 302);
            this.tabVariable.TabIndex = 3;
            this.tabVariable.Text = "Variable";
            // 
            // cbAddArchivingFolder
            // 
            this.cbAddArchivingFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAddArchivingFolder.Location = new System.Drawing.Point(8, 272);
            this.cbAddArchivingFolder.Name = "cbAddArchivingFolder";
            this.cbAddArchivingFolder.Size = new System.Drawing.Size(376, 24);
            this.cbAddArchivingFolder.TabIndex = 68;
            this.cbAddArchivingFolder.Text = "Existierende Archivierungsordner zu Auswahlliste hinzufügen";
            // 
            // lblVariableProposedValues
            // 
            this.lblVariableProposedValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVariableProposedValues.Location = new System.Drawing.Point(8, 68);
            this.lblVariableProposedValues.Name = "lblVariableProposedValues";
            this.lblVariableProposedValues.Size = new System.Drawing.Size(360, 16);
            this.lblVariableProposedValues.TabIndex = 67;
            this.lblVariableProposedValues.Text = "Vorschlagswerte für Auswahlliste";
            // 
            // txtVariableProposedValues
            // 
            this.txtVariableProposedValues.Location = new System.Drawing.Point(8, 88);
            this.txtVariableProposedValues.Multiline = true;
            this.txtVariableProposedValues.Name = "txtVariableProposedValues";
            this.txtVariableProposedValues.Size = new System.Drawing.Size(236, 176);
            this.txtVariableProposedValues.TabIndex = 66;
            // 
            // lblVariableCaption
            // 
            this.lblVariableCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVariableCaption.Location = new System.Drawing.Point(8, 16);
            this.lblVariableCaption.Name = "lblVariableCaption";
            this.lblVariableCaption.Size = new System.Drawing.Size(360, 16);
            this.lblVariableCaption.TabIndex = 65;
            this.lblVariableCaption.Text = "Bezeichnung für variablen Part";
            // 
            // txtVariableCaption
            // 
            this.txtVariableCaption.Location = new System.Drawing.Point(8, 36);
            this.txtVariableCaption.Name = "txtVariableCaption";
            this.txtVariableCaption.Size = new System.Drawing.Size(148, 20);
            this.txtVariableCaption.TabIndex = 64;
            // 
            // tabAfterArchiving
            // 
            this.tabAfterArchiving.Controls.Add(this.cbCreateJournal);
            this.tabAfterArchiving.Controls.Add(this.cbCreateTask);
            this.tabAfterArchiving.Controls.Add(this.gbProgram);
            this.tabAfterArchiving.Controls.Add(this.cbStartProgram);
            this.tabAfterArchiving.Controls.Add(this.cbDeleteMessage);
            this.tabAfterArchiving.Location = new System.Drawing.Point(4, 22);
            this.tabAfterArchiving.Name = "tabAfterArchiving";
            this.tabAfterArchiving.Size = new System.Drawing.Size(392, 302);
            this.tabAfterArchiving.TabIndex = 4;
            this.tabAfterArchiving.Text = "Nach Archivierung";
            // 
            // cbCreateJournal
            // 
            this.cbCreateJournal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbCreateJournal.Location = new System.Drawing.Point(12, 64);
            this.cbCreateJournal.Name = "cbCreateJournal";
            this.cbCreateJournal.Size = new System.Drawing.Size(376, 20);
            this.cbCreateJournal.TabIndex = 17;
            this.cbCreateJournal.Text = "Neuen Journaleintrag anlegen";
            // 
            // cbCreateTask
            // 
            this.cbCreateTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbCreateTask.Location = new System.Drawing.Point(12, 38);
            this.cbCreateTask.Name = "cbCreateTask";
            this.cbCreateTask.Size = new System.Drawing.Size(376, 20);
            this.cbCreateTask.TabIndex = 16;
            this.cbCreateTask.Text = "Neue Aufgabe anlegen";
            // 
            // gbProgram
            // 
            this.gbProgram.Controls.Add(this.tbbFileName);
            this.gbProgram.Controls.Add(this.picSelectProgramPath);
            this.gbProgram.Controls.Add(this.lblStartProgram);
            this.gbProgram.Controls.Add(this.ddStartProgram);
            this.gbProgram.Controls.Add(this.lblProgramPath);
            this.gbProgram.Controls.Add(this.lblProgramParams);
            this.gbProgram.Controls.Add(this.txtProgramParams);
            this.gbProgram.Controls.Add(this.txtProgramPath);
            this.gbProgram.Enabled = false;
            this.gbProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbProgram.Location = new System.Drawing.Point(12, 108);
            this.gbProgram.Name = "gbProgram";
            this.gbProgram.Size = new System.Drawing.Size(372, 147);
            this.gbProgram.TabIndex = 15;
            this.gbProgram.TabStop = false;
            // 
            // tbbFileName
            // 
            this.tbbFileName.BackColor = System.Drawing.SystemColors.Control;
            this.tbbFileName.ButtonEnabled = true;
            this.tbbFileName.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("tbbFileName.ImageDisabled")));
            this.tbbFileName.ImageEnabled = ((System.Drawing.Image)(resources.GetObject("tbbFileName.ImageEnabled")));
            this.tbbFileName.ImageHover = ((System.Drawing.Image)(resources.GetObject("tbbFileName.ImageHover")));
            this.tbbFileName.Location = new System.Drawing.Point(344, 76);
            this.tbbFileName.Name = "tbbFileName";
            this.tbbFileName.Size = new System.Drawing.Size(20, 20);
            this.tbbFileName.TabIndex = 62;
            this.tbbFileName.ToolTipText = "Pfad des Dateianhanges";
            this.tbbFileName.ToolBarButtonClicked += new System.EventHandler(this.tbbFileName_ToolBarButtonClicked);
            // 
            // picSelectProgramPath
            // 
            this.picSelectProgramPath.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSelectProgramPath.Image = ((System.Drawing.Image)(resources.GetObject("picSelectProgramPath.Image")));
            this.picSelectProgramPath.Location = new System.Drawing.Point(340, 28);
            this.picSelectProgramPath.Name = "picSelectProgramPath";
            this.picSelectProgramPath.Size = new System.Drawing.Size(24, 24);
            this.picSelectProgramPath.TabIndex = 59;
            this.picSelectProgramPath.TabStop = false;
            this.picSelectProgramPath.Click += new System.EventHandler(this.picSelectProgramPath_Click);
            // 
            // lblStartProgram
            // 
            this.lblStartProgram.Location = new System.Drawing.Point(8, 100);
            this.lblStartProgram.Name = "lblStartProgram";
            this.lblStartProgram.Size = new System.Drawing.Size(352, 20);
            this.lblStartProgram.TabIndex = 71;
            this.lblStartProgram.Text = "Der Programmaufruf erfolgt";
            this.lblStartProgram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ddStartProgram
            // 
            this.ddStartProgram.Location = new System.Drawing.Point(8, 120);
            this.ddStartProgram.Name = "ddStartProgram";
            this.ddStartProgram.Size = new System.Drawing.Size(356, 21);
            this.ddStartProgram.TabIndex = 70;
            // 
            // lblProgramPath
            // 
            this.lblProgramPath.Location = new System.Drawing.Point(8, 12);
            this.lblProgramPath.Name = "lblProgramPath";
            this.lblProgramPath.Size = new System.Drawing.Size(328, 20);
            this.lblProgramPath.TabIndex = 68;
            this.lblProgramPath.Text = "Programm Pfad";
            this.lblProgramPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProgramParams
            // 
            this.lblProgramParams.Location = new System.Drawing.Point(8, 56);
            this.lblProgramParams.Name = "lblProgramParams";
            this.lblProgramParams.Size = new System.Drawing.Size(328, 20);
            this.lblProgramParams.TabIndex = 61;
            this.lblProgramParams.Text = "Programm Parameter";
            this.lblProgramParams.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtProgramParams
            // 
            this.txtProgramParams.Location = new System.Drawing.Point(8, 76);
            this.txtProgramParams.Name = "txtProgramParams";
            this.txtProgramParams.Size = new System.Drawing.Size(334, 20);
            this.txtProgramParams.TabIndex = 60;
            // 
            // txtProgramPath
            // 
            this.txtProgramPath.Location = new System.Drawing.Point(8, 32);
            this.txtProgramPath.Name = "txtProgramPath";
            this.txtProgramPath.Size = new System.Drawing.Size(328, 20);
            this.txtProgramPath.TabIndex = 12;
            // 
            // cbStartProgram
            // 
            this.cbStartProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbStartProgram.Location = new System.Drawing.Point(12, 88);
            this.cbStartProgram.Name = "cbStartProgram";
            this.cbStartProgram.Size = new System.Drawing.Size(376, 20);
            this.cbStartProgram.TabIndex = 14;
            this.cbStartProgram.Text = "Programm starten";
            this.cbStartProgram.CheckedChanged += new System.EventHandler(this.cbStartProgram_CheckedChanged);
            // 
            // cbDeleteMessage
            // 
            this.cbDeleteMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbDeleteMessage.Location = new System.Drawing.Point(12, 16);
            this.cbDeleteMessage.Name = "cbDeleteMessage";
            this.cbDeleteMessage.Size = new System.Drawing.Size(376, 20);
            this.cbDeleteMessage.TabIndex = 13;
            this.cbDeleteMessage.Text = "Nachrichten aus Outlookordner löschen";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.BackColor = System.Drawing.SystemColors.Control;
            this.toolBarButton1.ButtonEnabled = true;
            this.toolBarButton1.ImageDisabled = null;
            this.toolBarButton1.ImageEnabled = null;
            this.toolBarButton1.ImageHover = null;
            this.toolBarButton1.Location = new System.Drawing.Point(0, 0);
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Size = new System.Drawing.Size(20, 20);
            this.toolBarButton1.TabIndex = 0;
            this.toolBarButton1.ToolTipText = "";
            // 
            // gbLog
            // 
            this.gbLog.Controls.Add(this.llCreateLogFile);
            this.gbLog.Controls.Add(this.txtLogFileName);
            this.gbLog.Controls.Add(this.lblLogFileName);
            this.gbLog.Controls.Add(this.picSelectLogFolder);
            this.gbLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbLog.Location = new System.Drawing.Point(8, 132);
            this.gbLog.Name = "gbLog";
            this.gbLog.Size = new System.Drawing.Size(376, 88);
            this.gbLog.TabIndex = 52;
            this.gbLog.TabStop = false;
            // 
            // llCreateLogFile
            // 
            this.llCreateLogFile.ActiveLinkColor = System.Drawing.Color.Orange;
            this.llCreateLogFile.Location = new System.Drawing.Point(8, 60);
            this.llCreateLogFile.Name = "llCreateLogFile";
            this.llCreateLogFile.Size = new System.Drawing.Size(328, 20);
            this.llCreateLogFile.TabIndex = 20;
            this.llCreateLogFile.TabStop = true;
            this.llCreateLogFile.Text = "Neue Logdatei anlegen...";
            this.llCreateLogFile.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(128)))));
            this.llCreateLogFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCreateLogFile_LinkClicked);
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.Location = new System.Drawing.Point(8, 32);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(328, 20);
            this.txtLogFileName.TabIndex = 2;
            // 
            // lblLogFileName
            // 
            this.lblLogFileName.Location = new System.Drawing.Point(8, 12);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Size = new System.Drawing.Size(300, 20);
            this.lblLogFileName.TabIndex = 19;
            this.lblLogFileName.Text = "Logdateiname:";
            this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picSelectLogFolder
            // 
            this.picSelectLogFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSelectLogFolder.Image = ((System.Drawing.Image)(resources.GetObject("picSelectLogFolder.Image")));
            this.picSelectLogFolder.Location = new System.Drawing.Point(344, 28);
            this.picSelectLogFolder.Name = "picSelectLogFolder";
            this.picSelectLogFolder.Size = new System.Drawing.Size(24, 24);
            this.picSelectLogFolder.TabIndex = 17;
            this.picSelectLogFolder.TabStop = false;
            this.picSelectLogFolder.Click += new System.EventHandler(this.picSelectLogFolder_Click);
            // 
            // frmCategoryOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 382);
            this.Controls.Add(this.tcCategoryOptions);
            this.Controls.Add(this.lineGray);
            this.Controls.Add(this.lineWhite);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCategoryOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kategorie-Optionen";
            this.Activated += new System.EventHandler(this.frmCategoryOptions_Activated);
            this.tcCategoryOptions.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabEmail.ResumeLayout(false);
            this.gbFileName.ResumeLayout(false);
            this.gbFileName.PerformLayout();
            this.gbFilePath.ResumeLayout(false);
            this.gbFilePath.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolderEmail)).EndInit();
            this.tabAttachment.ResumeLayout(false);
            this.gbAttachment.ResumeLayout(false);
            this.gbAttachment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectFolderAttachment)).EndInit();
            this.tabVariable.ResumeLayout(false);
            this.tabVariable.PerformLayout();
            this.tabAfterArchiving.ResumeLayout(false);
            this.gbProgram.ResumeLayout(false);
            this.gbProgram.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectProgramPath)).EndInit();
            this.gbLog.ResumeLayout(false);
            this.gbLog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectLogFolder)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Each email toolbar button inserts its token at the caret of whichever path or name box
		/// has focus. Exceptions are logged, so a click never surfaces an error.
		/// </summary>
		private void tbbVariableEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@VARIABLE@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbVariableEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbSubjectEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@SUBJECT@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbSubjectEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbSenderEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@SENDER@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbSenderEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbFromEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@FROM@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbFromEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbToEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@TO@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbToEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbDateEmail_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@DATE@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbDateEmail_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbVariableAttachment_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				setTextField("<@VARIABLE@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbVariableAttachment_ToolBarButtonClicked", ex);
			}		
		}

		private void tbbFileName_ToolBarButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				if(!txtProgramParams.Focused)
				{
					txtProgramParams.Focus();
				}
				setTextField("<@FILENAME@>");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].tbbFileName_ToolBarButtonClicked", ex);
			}		
		}

		/// <summary>
		/// Keeps the Variable tab in step with both paths. The same check runs in
		/// txtAttachmentPath_TextChanged, since a token in either field enables the tab.
		/// </summary>
		private void txtEmailPath_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(txtEmailPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					tabVariable.Enabled = true;
				else
					tabVariable.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].txtEmailPath_TextChanged", ex);
			}
		}

		private void txtAttachmentPath_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(txtEmailPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1)
					tabVariable.Enabled = true;
				else
					tabVariable.Enabled = false;	
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].txtAttachmentPath_TextChanged", ex);
			}		
		}

		/// <summary>
		/// Token buttons are enabled only while an email path or file name box has focus; the Leave
		/// handlers turn them off again.
		/// </summary>
		private void txtEmailPath_Enter(object sender, System.EventArgs e)
		{
			tbbVariableEmail.ButtonEnabled = true;
			tbbSubjectEmail.ButtonEnabled = true;
			tbbSenderEmail.ButtonEnabled = true;
			tbbFromEmail.ButtonEnabled = true;
			tbbToEmail.ButtonEnabled = true;
			tbbDateEmail.ButtonEnabled = true;
		}

		private void txtEmailPath_Leave(object sender, System.EventArgs e)
		{
			tbbVariableEmail.ButtonEnabled = false;
			tbbSubjectEmail.ButtonEnabled = false;
			tbbSenderEmail.ButtonEnabled = false;
			tbbFromEmail.ButtonEnabled = false;
			tbbToEmail.ButtonEnabled = false;
			tbbDateEmail.ButtonEnabled = false;
		}

		private void txtEmailFileName_Enter(object sender, System.EventArgs e)
		{
			tbbVariableEmail.ButtonEnabled = true;
			tbbSubjectEmail.ButtonEnabled = true;
			tbbSenderEmail.ButtonEnabled = true;
			tbbFromEmail.ButtonEnabled = true;
			tbbToEmail.ButtonEnabled = true;
			tbbDateEmail.ButtonEnabled = true;
		}

		private void txtEmailFileName_Leave(object sender, System.EventArgs e)
		{
			tbbVariableEmail.ButtonEnabled = false;
			tbbSubjectEmail.ButtonEnabled = false;
			tbbSenderEmail.ButtonEnabled = false;
			tbbFromEmail.ButtonEnabled = false;
			tbbToEmail.ButtonEnabled = false;
			tbbDateEmail.ButtonEnabled = false;
		}

		private void rbEmailFolderBrowse_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				txtEmailPath.Text = "<@BROWSE@>";
				txtEmailPath.Enabled = false;
				picSelectFolderEmail.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbEmailFolderBrowse_CheckedChanged", ex);
			}		
		}

		private void rbEmailFolderPredefined_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(txtEmailPath.Text == "<@BROWSE@>")
				{
					txtEmailPath.Text = "";
				}
				txtEmailPath.Enabled = true;
				picSelectFolderEmail.Enabled = true;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbEmailFolderPredefined_CheckedChanged", ex);
			}		
		}

		private void rbFilenameBrowse_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(rbFilenameBrowse.Checked)
				{
					txtEmailFileName.Text = "<@BROWSE@>";
					txtEmailFileName.Enabled = false;
				}
				else if(txtEmailFileName.Text == "<@BROWSE@>")
				{
					txtEmailFileName.Text = "";
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbFilenameBrowse_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Does not test Checked, so it writes the standard name on both transitions. Choosing the
		/// free-text option afterward therefore starts from the standard name, which
		/// rbFilenameSpecial_CheckedChanged makes editable.
		/// </summary>
		private void rbFilenameStandard_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				txtEmailFileName.Text = Options.standardFileName;
				txtEmailFileName.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbFilenameStandard_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Only enables and focuses the box; its text is whatever the previous choice left there.
		/// </summary>
		private void rbFilenameSpecial_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				txtEmailFileName.Enabled = true;
				txtEmailFileName.Focus();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbFilenameSpecial_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Same pattern as the file name browse button: a check writes the token and locks the
		/// field, and an uncheck clears the token if it is still there.
		/// </summary>
		private void rbAttachmentFolderBrowse_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(rbAttachmentFolderBrowse.Checked)
				{
					txtAttachmentPath.Text = "<@BROWSE@>";
					txtAttachmentPath.Enabled = false;
					picSelectFolderAttachment.Enabled = false;
				}
				else if(txtAttachmentPath.Text == "<@BROWSE@>")
				{
					txtAttachmentPath.Text = "";
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbAttachmentFolderBrowse_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Acts only on check; the option that becomes checked next rewrites the text itself.
		/// </summary>
		private void rbAttachmentFolderLikeEmail_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(rbAttachmentFolderLikeEmail.Checked)
				{
					txtAttachmentPath.Text = "<@EMAIL_PATH@>";
					txtAttachmentPath.Enabled = false;
					picSelectFolderAttachment.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbAttachmentFolderLikeEmail_CheckedChanged", ex);
			}		
		}

		private void rbAttachmentFolderEmailFilename_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(rbAttachmentFolderEmailFilename.Checked)
				{
					txtAttachmentPath.Text = "<@EMAIL_NAME@>";
					txtAttachmentPath.Enabled = false;
					picSelectFolderAttachment.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbAttachmentFolderLikeEmail_CheckedChanged", ex);
			}		
		}
		private void rbAttachmentFolderPredefined_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(txtAttachmentPath.Text.Trim() == String.Empty || txtAttachmentPath.Text == "<@EMAIL_PATH@>" || txtAttachmentPath.Text == "<@EMAIL_NAME@>")
				{
					if(txtEmailPath.Text.Trim() != String.Empty && txtEmailPath.Text != "<@BROWSE@>")
					{
						txtAttachmentPath.Text = txtEmailPath.Text;
					}
				}
				txtAttachmentPath.Enabled = true;
				picSelectFolderAttachment.Enabled = true;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].rbFilenameSpecial_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Enables or disables everything that matters only for archiving the email: the token
		/// buttons, the file type, the folder and file name groups, and the folder picker.
		/// </summary>
		private void cbArchiveEmail_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				tbbVariableEmail.ButtonEnabled = cbArchiveEmail.Checked;
				tbbSubjectEmail.ButtonEnabled = cbArchiveEmail.Checked;
				tbbSenderEmail.ButtonEnabled = cbArchiveEmail.Checked;
				tbbFromEmail.ButtonEnabled = cbArchiveEmail.Checked;
				tbbToEmail.ButtonEnabled = cbArchiveEmail.Checked;
				tbbDateEmail.ButtonEnabled = cbArchiveEmail.Checked;
				ddFileType.Enabled = cbArchiveEmail.Checked;
				gbFilePath.Enabled = cbArchiveEmail.Checked;
				gbFileName.Enabled = cbArchiveEmail.Checked;
				picSelectFolderEmail.Visible = cbArchiveEmail.Checked;

				// The same-as-email and email-name choices need an archived email. When email
				// archiving is switched off while one of them is chosen, the attachment text is
				// emptied and both buttons are disabled, though the radio button itself stays
				// checked.
				if(!cbArchiveEmail.Checked && (rbAttachmentFolderEmailFilename.Checked || rbAttachmentFolderLikeEmail.Checked))
				{
					txtAttachmentPath.Text = "";
				}
				rbAttachmentFolderEmailFilename.Enabled = cbArchiveEmail.Checked;
				rbAttachmentFolderLikeEmail.Enabled = cbArchiveEmail.Checked;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].cbArchiveEmail_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// Enables the attachment group, its folder picker and the link option together with the
		/// checkbox.
		/// </summary>
		private void cbArchiveAttachment_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				tbbVariableAttachment.ButtonEnabled = cbArchiveAttachment.Checked;
				gbAttachment.Enabled = cbArchiveAttachment.Checked;
				picSelectFolderAttachment.Visible = cbArchiveAttachment.Checked;
				cbCreateAttachmentLink.Enabled = cbArchiveAttachment.Checked;

				// When attachments are switched on with email archiving also on and no attachment
				// path yet, the same-as-email choice is preselected. Its handler then writes
				// <@EMAIL_PATH@>.
				if(cbArchiveAttachment.Checked && cbArchiveEmail.Checked && txtAttachmentPath.Text == String.Empty)
				{
					if(cbArchiveEmail.Checked)
					{
						rbAttachmentFolderLikeEmail.Checked = true;
					}
					else
					{
						rbAttachmentFolderBrowse.Checked = true;
					}
				}

				// Puts the caret at the end of the attachment path whenever attachments are
				// switched on.
				if(cbArchiveAttachment.Checked)
				{
					txtAttachmentPath.Focus();
					txtAttachmentPath.SelectionStart = txtAttachmentPath.Text.Length;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].cbArchiveAttachment_CheckedChanged", ex);
			}		
		}

		/// <summary>
		/// The program group follows the checkbox. This also runs when the constructor loads a
		/// template with StartProgram set.
		/// </summary>
		private void cbStartProgram_CheckedChanged(object sender, System.EventArgs e)
		{
			gbProgram.Enabled = cbStartProgram.Checked;
		}

		/// <summary>
		/// Fills the email path with the folder picked under the desktop root; cancelling leaves
		/// the text as it was.
		/// </summary>
		private void picSelectFolderEmail_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog fol = new FolderBrowserDialog();
				fol.Description = "Wählen Sie das Verzeichnis für den Export aus.";
				fol.RootFolder = Environment.SpecialFolder.Desktop;

				if(fol.ShowDialog() == DialogResult.OK)
				{
					txtEmailPath.Text = fol.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].picSelectFolderEmail_Click", ex);
			}		
		}

		private void picSelectFolderAttachment_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog fol = new FolderBrowserDialog();
				fol.Description = "Wählen Sie das Verzeichnis für den Export aus.";
				fol.RootFolder = Environment.SpecialFolder.Desktop;

				if(fol.ShowDialog() == DialogResult.OK)
				{
					txtAttachmentPath.Text = fol.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].picSelectFolderAttachment_Click", ex);
			}		
		}

		/// <summary>
		/// The filter text comes from the localized resource fileFilterExe; a chosen file replaces
		/// the program path.
		/// </summary>
		private void picSelectProgramPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog fil = new OpenFileDialog();

				fil.Filter = Options.resourceManager.GetString("fileFilterExe");
				fil.Title = "";
				fil.FilterIndex = 0;
				fil.RestoreDirectory = true; 

				if(fil.ShowDialog() == DialogResult.OK)
				{
					txtProgramPath.Text = fil.FileName;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].picSelectProgramPath_Click", ex);
			}		
		}

		/// <summary>
		/// Lets the user pick an existing log file. The current text box value preselects the
		/// dialog only when Options.appLogFileName is non-empty.
		/// </summary>
		private void picSelectLogFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlgFileName = new OpenFileDialog();
				if(Options.appLogFileName != String.Empty)
				{
					dlgFileName.FileName = txtLogFileName.Text;
				}
				dlgFileName.Filter = frmOptions.defaultLogFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;

				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					txtLogFileName.Text = dlgFileName.FileName;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].picSelectLogFolder_Click", ex);
			}		
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Stays false after every failed check, so nothing is written into the template unless
			// the path branch sets it.
			Boolean pathCheck = false; 
			try
			{
				if(txtCategory.Text.Trim() == String.Empty)
				{
					tcCategoryOptions.SelectedTab = tabGeneral;
					txtCategory.Focus();
					MessageBox.Show(this.errEmptyCategoryWarning, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if(!cbArchiveEmail.Checked && !cbArchiveAttachment.Checked)
				{
					tcCategoryOptions.SelectedTab = tabGeneral;
					cbArchiveEmail.Focus();
					MessageBox.Show(this.errNoArchivingFunctionSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if(((txtEmailPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@VARIABLE@>") > -1) && txtVariableCaption.Text.Trim() == String.Empty))
				{
					tcCategoryOptions.SelectedTab = tabVariable;
					MessageBox.Show(this.errEmptyVariableWarning, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					// A path that still holds a browse, same-as-email or email-name token can't be
					// tested on disk, so it is accepted as it is. IndexOf looks for substrings
					// after ToUpper, so such a token anywhere in either path skips the disk check
					// for both paths.
					if(txtEmailPath.Text.ToUpper().IndexOf("<@BROWSE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@BROWSE@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@EMAIL_PATH@>") > -1 || txtAttachmentPath.Text.ToUpper().IndexOf("<@EMAIL_NAME@>") > -1)
					{
						pathCheck = true;
					}
					else
					{
						// The email path is tested first. The attachment path is tested only when
						// attachments are archived and the email path passed. checkPath shows its
						// own message and switches tab when a path fails.
						pathCheck = checkPath(txtEmailPath.Text.Trim(), true);

						if(pathCheck && cbArchiveAttachment.Checked)
						{
							pathCheck = checkPath(txtAttachmentPath.Text.Trim(), false);
						}
					}
				}

				if(pathCheck)
				{
					selectedCategoryItem.Name = txtCategory.Text;
					selectedCategoryItem.DeleteMail = cbDeleteMessage.Checked;

					selectedCategoryItem.VariableCaption = txtVariableCaption.Text;

					selectedCategoryItem.EmailPath = txtEmailPath.Text;
					// The standard name is also stored when the free-text box was left blank, so a
					// saved template never keeps an empty file name.
					if(this.rbFilenameStandard.Checked || txtEmailFileName.Text.Trim() == String.Empty)
					{
						selectedCategoryItem.EmailFileName = Options.standardFileName;
					}
					else
					{
						selectedCategoryItem.EmailFileName = txtEmailFileName.Text;
					}
					selectedCategoryItem.ArchiveEmail = cbArchiveEmail.Checked;
					selectedCategoryItem.ArchiveAttachment = cbArchiveAttachment.Checked;
					selectedCategoryItem.AttachmentPath = txtAttachmentPath.Text;
					selectedCategoryItem.FileType = ddFileType.SelectedIndex;

					// The proposed values and the log file name are trimmed; the other texts are
					// stored as typed.
					selectedCategoryItem.ProposedValues = txtVariableProposedValues.Text.Trim();
					selectedCategoryItem.ProposedValuesAddArchivingFolder = cbAddArchivingFolder.Checked;

					selectedCategoryItem.CreateTask = cbCreateTask.Checked;
					selectedCategoryItem.CreateJournal = cbCreateJournal.Checked;
					selectedCategoryItem.StartProgram = cbStartProgram.Checked;
					selectedCategoryItem.ProgramPath = txtProgramPath.Text;
					selectedCategoryItem.ProgramParams = txtProgramParams.Text;
					selectedCategoryItem.ProgramStartType = ddStartProgram.SelectedIndex;
					selectedCategoryItem.CreateAttachmentLink = cbCreateAttachmentLink.Checked;
					selectedCategoryItem.LogFileName = txtLogFileName.Text.Trim();

					// The caller reads the outcome from DialogResult; the template has already
					// been updated in place at this point.
					this.DialogResult = DialogResult.OK;
					this.Hide();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].btnOK_Click", ex);
			}
		}

		/// <summary>
		/// Cancel leaves the template untouched, since values are only copied in btnOK_Click.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.Cancel;
				this.Hide();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].btnCancel_Click", ex);
			}		
		}

		/// <summary>
		/// The indices follow the order in which InitializeComponent adds the tabs: 0 General, 1
		/// Email, 2 Attachment. The Variable and after-archiving tabs get no focus handling, and
		/// reordering the tabs changes which field gets focus.
		/// </summary>
		private void tcCategoryOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (tcCategoryOptions.SelectedIndex)
			{
				case 0:
					txtCategory.Focus();
					txtCategory.SelectionStart = txtCategory.Text.Length;
					break;
				case 1:
					txtEmailPath.Focus();
					txtEmailPath.SelectionStart = txtEmailPath.Text.Length;
					break;
				case 2:
					if(cbArchiveAttachment.Checked)
					{
						txtAttachmentPath.Focus();
						txtAttachmentPath.SelectionStart = txtAttachmentPath.Text.Length;
					}
					break;
			}
		}

		/// <summary>
		/// Each time the form is activated on the first tab, the name box gets focus with the caret
		/// after its text.
		/// </summary>
		private void frmCategoryOptions_Activated(object sender, System.EventArgs e)
		{
			if(tcCategoryOptions.SelectedIndex == 0)
			{
				txtCategory.Focus();
				txtCategory.SelectionStart = txtCategory.Text.Length;
			}
		}

		/// <summary>
		/// Creates a new log file at the chosen location through frmOptions.createLogDatabase and
		/// shows the path that call returns; cancelling changes nothing.
		/// </summary>
		private void llCreateLogFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				SaveFileDialog saf = new SaveFileDialog();
				saf.FileName = frmOptions.defaultLogFileName;
				saf.Filter = frmOptions.defaultLogFileFilter;
				saf.FilterIndex = 0;
				saf.RestoreDirectory = true;

				if(saf.ShowDialog() == DialogResult.OK)
				{
					txtLogFileName.Text = frmOptions.createLogDatabase(saf.FileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].llCreateLogFile_LinkClicked", ex);
			}		
		}

		/// <summary>
		/// Loads all captions, messages, combo items and tooltips from the talveren.Localization
		/// resources for frmOptions.languageCode. Any failure is logged, and the captions not yet
		/// reached keep their designer text.
		/// </summary>
		private void localizePage()
		{
			try
			{
				// Changes the UI culture of the whole current thread, not just this form, so later
				// resource lookups on the thread use the same language.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(frmOptions.languageCode); 
				// Replaces the shared static Options.resourceManager, which checkPath, replaceDate
				// and picSelectProgramPath_Click read later.
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

				this.Text = Options.resourceManager.GetString("frmCategoryOptions");
				this.tabGeneral.Text = Options.resourceManager.GetString("tabGeneral");
				this.tabEmail.Text = Options.resourceManager.GetString("tabEmail");
				this.tabAttachment.Text = Options.resourceManager.GetString("tabAttachment");
				this.tabVariable.Text = Options.resourceManager.GetString("tabVariable");
				this.tabAfterArchiving.Text = Options.resourceManager.GetString("tabAfterArchiving");
				this.lblArchivingTemplate.Text = Options.resourceManager.GetString("lblArchivingTemplate");
				this.lblFileType.Text = Options.resourceManager.GetString("lblFileType");
				this.lblVariableCaption.Text = Options.resourceManager.GetString("lblVariableCaption");
				this.lblVariableProposedValues.Text = Options.resourceManager.GetString("lblVariableProposedValues");
				this.lblProgramPath.Text = Options.resourceManager.GetString("lblProgramPath");
				this.lblProgramParams.Text = Options.resourceManager.GetString("lblProgramParams");
				this.lblStartProgram.Text = Options.resourceManager.GetString("lblStartProgram");

				this.gbFilePath.Text = Options.resourceManager.GetString("gbFilePath");
				this.gbFileName.Text = Options.resourceManager.GetString("gbFileName");
				// The attachment group reuses the gbFilePath caption, and both folder groups share
				// the rbFolderBrowse and rbFolderPredefined texts.
				this.gbAttachment.Text = Options.resourceManager.GetString("gbFilePath");

				this.rbEmailFolderBrowse.Text = Options.resourceManager.GetString("rbFolderBrowse");
				this.rbEmailFolderPredefined.Text = Options.resourceManager.GetString("rbFolderPredefined");
				this.rbFilenameBrowse.Text = Options.resourceManager.GetString("rbFilenameBrowse");
				this.rbFilenameSpecial.Text = Options.resourceManager.GetString("rbFilenameSpecial");
				this.rbFilenameStandard.Text = Options.resourceManager.GetString("rbFilenameStandard");
				this.rbAttachmentFolderBrowse.Text = Options.resourceManager.GetString("rbFolderBrowse");
				this.rbAttachmentFolderLikeEmail.Text = Options.resourceManager.GetString("rbAttachmentFolderLikeEmail");
				this.rbAttachmentFolderEmailFilename.Text = Options.resourceManager.GetString("rbAttachmentFolderEmailFilename");
				this.rbAttachmentFolderPredefined.Text = Options.resourceManager.GetString("rbFolderPredefined");

				this.cbAddArchivingFolder.Text = Options.resourceManager.GetString("cbAddArchivingFolder");
				this.cbDeleteMessage.Text = Options.resourceManager.GetString("cbDeleteMessage");
				this.cbCreateTask.Text = Options.resourceManager.GetString("cbCreateTask");
				this.cbCreateJournal.Text = Options.resourceManager.GetString("cbCreateJournal");
				this.cbStartProgram.Text = Options.resourceManager.GetString("cbStartProgram");
				this.cbArchiveEmail.Text = Options.resourceManager.GetString("cbArchiveEmail");
				this.cbArchiveAttachment.Text = Options.resourceManager.GetString("cbArchiveAttachment");
				this.cbCreateAttachmentLink.Text = Options.resourceManager.GetString("cbCreateAttachmentLink");
				this.btnOK.Text = Options.resourceManager.GetString("btnOK");
				this.btnCancel.Text = Options.resourceManager.GetString("btnCancel");
				this.llCreateLogFile.Text = Options.resourceManager.GetString("llCreateLogFile");
				this.lblLogFileName.Text = Options.resourceManager.GetString("lblLogFileName");

				this.errNotValidEmailpath = Options.resourceManager.GetString("errNotValidEmailpath");
				this.errNotValidAttachmentpath = Options.resourceManager.GetString("errNotValidAttachmentpath");
				this.errEmptyCategoryWarning = Options.resourceManager.GetString("errEmptyCategoryWarning");
				this.errEmptyVariableWarning = Options.resourceManager.GetString("errEmptyVariableWarning");
				this.errNoArchivingFunctionSelected = Options.resourceManager.GetString("errNoArchivingFunctionSelected");

				// The position of each entry is what ArchivingTemplate.FileType stores, from 0 for
				// the MSG entry to 7 for the second XML entry. Adding or reordering items changes
				// the meaning of saved templates.
				this.ddFileType.Items.Clear();
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeMSG"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeTXT"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeHTML"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeRTF"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeDOC"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypePDF"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeXML"));
				this.ddFileType.Items.Add(Options.resourceManager.GetString("FiletypeXML2"));

				// The same rule holds for ProgramStartType: positions 0 to 3 follow the keys
				// programStartTypeOnce, programStartTypeEmail, programStartTypeAttachment and
				// programStartTypeAll.
				this.ddStartProgram.Items.Clear();
				this.ddStartProgram.Items.Add(Options.resourceManager.GetString("programStartTypeOnce"));
				this.ddStartProgram.Items.Add(Options.resourceManager.GetString("programStartTypeEmail"));
				this.ddStartProgram.Items.Add(Options.resourceManager.GetString("programStartTypeAttachment"));
				this.ddStartProgram.Items.Add(Options.resourceManager.GetString("programStartTypeAll"));

				this.tbbVariableEmail.ToolTipText = Options.resourceManager.GetString("ttVariable");
				this.tbbSubjectEmail.ToolTipText = Options.resourceManager.GetString("ttSubject");
				this.tbbSenderEmail.ToolTipText = Options.resourceManager.GetString("ttSender");
				this.tbbFromEmail.ToolTipText = Options.resourceManager.GetString("ttFrom");
				this.tbbToEmail.ToolTipText = Options.resourceManager.GetString("ttTo");
				this.tbbDateEmail.ToolTipText = Options.resourceManager.GetString("ttDate");
				this.tbbVariableAttachment.ToolTipText = Options.resourceManager.GetString("ttVariable");
				this.tbbFileName.ToolTipText = Options.resourceManager.GetString("tbbFilename");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].localizePage", ex);
			}		
		}

		/// <summary>
		/// Ties the form and each listed control to a topic in the help file named by
		/// Options.helpFileName, shown as a topic page. The email toolbar buttons all share one
		/// topic.
		/// </summary>
		public void setHelp()
		{
			try
			{
				helpProvider.HelpNamespace = Options.helpFileName;

				//Eintrag zu Hauptoberfläche
				helpProvider.SetShowHelp(this, true);
				helpProvider.SetHelpKeyword(this, "optionsTemplate2.htm");
				helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);

				helpProvider.SetShowHelp(this.txtCategory, true);
				helpProvider.SetHelpKeyword(this.txtCategory, "optionsTemplate2.htm#topic1");
				helpProvider.SetHelpNavigator(this.txtCategory, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbArchiveEmail, true);
				helpProvider.SetHelpKeyword(this.cbArchiveEmail, "optionsTemplate2.htm#topic2");
				helpProvider.SetHelpNavigator(this.cbArchiveEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbArchiveAttachment, true);
				helpProvider.SetHelpKeyword(this.cbArchiveAttachment, "optionsTemplate2.htm#topic2");
				helpProvider.SetHelpNavigator(this.cbArchiveAttachment, HelpNavigator.Topic);

				helpProvider.SetShowHelp(this.ddFileType, true);
				helpProvider.SetHelpKeyword(this.ddFileType, "optionsTemplate3.htm#topic1");
				helpProvider.SetHelpNavigator(this.ddFileType, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.gbFilePath, true);
				helpProvider.SetHelpKeyword(this.gbFilePath, "optionsTemplate3.htm#topic2");
				helpProvider.SetHelpNavigator(this.gbFilePath, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.picSelectFolderEmail, true);
				helpProvider.SetHelpKeyword(this.picSelectFolderEmail, "optionsTemplate3.htm#topic2");
				helpProvider.SetHelpNavigator(this.picSelectFolderEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.gbFileName, true);
				helpProvider.SetHelpKeyword(this.gbFileName, "optionsTemplate3.htm#topic3");
				helpProvider.SetHelpNavigator(this.gbFileName, HelpNavigator.Topic);

				helpProvider.SetShowHelp(this.gbAttachment, true);
				helpProvider.SetHelpKeyword(this.gbAttachment, "optionsTemplate4.htm#topic1");
				helpProvider.SetHelpNavigator(this.gbAttachment, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.picSelectFolderAttachment, true);
				helpProvider.SetHelpKeyword(this.picSelectFolderAttachment, "optionsTemplate4.htm#topic1");
				helpProvider.SetHelpNavigator(this.picSelectFolderAttachment, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbCreateAttachmentLink, true);
				helpProvider.SetHelpKeyword(this.cbCreateAttachmentLink, "optionsTemplate4.htm#topic2");
				helpProvider.SetHelpNavigator(this.cbCreateAttachmentLink, HelpNavigator.Topic);

				helpProvider.SetShowHelp(this.txtVariableCaption, true);
				helpProvider.SetHelpKeyword(this.txtVariableCaption, "optionsTemplate5.htm#topic1");
				helpProvider.SetHelpNavigator(this.txtVariableCaption, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.txtVariableProposedValues, true);
				helpProvider.SetHelpKeyword(this.txtVariableProposedValues, "optionsTemplate5.htm#topic2");
				helpProvider.SetHelpNavigator(this.txtVariableProposedValues, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbAddArchivingFolder, true);
				helpProvider.SetHelpKeyword(this.cbAddArchivingFolder, "optionsTemplate5.htm#topic3");
				helpProvider.SetHelpNavigator(this.cbAddArchivingFolder, HelpNavigator.Topic);

				helpProvider.SetShowHelp(this.cbDeleteMessage, true);
				helpProvider.SetHelpKeyword(this.cbDeleteMessage, "optionsTemplate6.htm#topic1");
				helpProvider.SetHelpNavigator(this.cbDeleteMessage, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbCreateTask, true);
				helpProvider.SetHelpKeyword(this.cbCreateTask, "optionsTemplate6.htm#topic2");
				helpProvider.SetHelpNavigator(this.cbCreateTask, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbCreateJournal, true);
				helpProvider.SetHelpKeyword(this.cbCreateJournal, "optionsTemplate6.htm#topic3");
				helpProvider.SetHelpNavigator(this.cbCreateJournal, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.cbStartProgram, true);
				helpProvider.SetHelpKeyword(this.cbStartProgram, "optionsTemplate6.htm#topic4");
				helpProvider.SetHelpNavigator(this.cbStartProgram, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.gbProgram, true);
				helpProvider.SetHelpKeyword(this.gbProgram, "optionsTemplate6.htm#topic4");
				helpProvider.SetHelpNavigator(this.gbProgram, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(this.tbbVariableEmail, true);
				helpProvider.SetHelpKeyword(this.tbbVariableEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbVariableEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbSubjectEmail, true);
				helpProvider.SetHelpKeyword(this.tbbSubjectEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbSubjectEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbSenderEmail, true);
				helpProvider.SetHelpKeyword(this.tbbSenderEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbSenderEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbFromEmail, true);
				helpProvider.SetHelpKeyword(this.tbbFromEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbFromEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbToEmail, true);
				helpProvider.SetHelpKeyword(this.tbbToEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbToEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbDateEmail, true);
				helpProvider.SetHelpKeyword(this.tbbDateEmail, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbDateEmail, HelpNavigator.Topic);
				helpProvider.SetShowHelp(this.tbbVariableAttachment, true);
				helpProvider.SetHelpKeyword(this.tbbVariableAttachment, "optionsTemplate5.htm#topic4");
				helpProvider.SetHelpNavigator(this.tbbVariableAttachment, HelpNavigator.Topic);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].setHelp", ex);
			}		
		}

		/// <summary>
		/// Inserts a token at the caret of the focused box among the email path, file name,
		/// attachment path and program parameters. If none has focus, tb stays the detached TextBox
		/// created at the start, so the insertion has no visible effect.
		/// </summary>
		private void setTextField(string textField)
		{
			TextBox tb = new TextBox();
			try
			{
				if(txtEmailPath.Focused)
				{
					tb = txtEmailPath;
				}
				if(txtEmailFileName.Focused)
				{
					tb = txtEmailFileName;
				}
				if(txtAttachmentPath.Focused)
				{
					tb = txtAttachmentPath;
				}
				if(txtProgramParams.Focused)
				{
					tb = txtProgramParams;
				}

				if(tb != null)
				{
					// Example: with C:\Archiv\ in the box and the caret at 10, inserting <@DATE@>
					// gives C:\Archiv\<@DATE@> and moves the caret to 18, just after the token.
					// Only SelectionStart is used, so selected text is not replaced.
					int pos = tb.SelectionStart + textField.Length;
					tb.Text = tb.Text.Substring(0,tb.SelectionStart) + textField + tb.Text.Substring(tb.SelectionStart);
					tb.SelectionStart =  pos;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].setTextField", ex);
			}		
		}

		private Boolean checkPath(string filePath, Boolean email)
		{
			try
			{
				// An existing folder passes at once, without any token handling.
				if(System.IO.Directory.Exists(filePath))
				{
					return true;
				}
				else
				{
					// Each replaceVariable call touches only its exact token, because the pattern
					// requires [ or @> right after the name. So <@SENDER@> and <@SENDER-EMAIL@>
					// don't collide despite their shared prefix.
					try
					{
						//Standard Variabelen ersetzen (ohne @BROWSE@)
						filePath = replaceVariable("VARIABLE", filePath, "TEST");
						filePath = replaceVariable("SUBJECT", filePath, "TEST");
						filePath = replaceVariable("SENDER", filePath, "TEST");
						filePath = replaceVariable("SENDER-EMAIL", filePath, "TEST");
						filePath = replaceVariable("SENDER-NAME", filePath, "TEST");
						filePath = replaceVariable("FROM", filePath, "TEST");
						filePath = replaceVariable("FROM-EMAIL", filePath, "TEST");
						filePath = replaceVariable("FROM-NAME", filePath, "TEST");
						filePath = replaceVariable("TO", filePath, "TEST");
						filePath = replaceVariable("TO-EMAIL", filePath, "TEST");
						filePath = replaceVariable("TO-NAME", filePath, "TEST");
						filePath = replaceVariable("DOMAIN", filePath, "TEST");
						filePath = replaceVariable("CATEGORIES", filePath, "TEST");
						filePath = replaceDate("DATE", filePath, DateTime.Now);
						// For example, D:\Archiv\TEST\ becomes D:\Archiv\TEST before the folder is
						// created and deleted.
						filePath = filePath.TrimEnd('\\');

						// An empty path throws here and lands in the catch below, which reports
						// the path as invalid.
						System.IO.Directory.CreateDirectory(filePath);
						if(System.IO.Directory.Exists(filePath))
						{
							System.IO.Directory.Delete(filePath);
							return true;
						}
						// Reached only when creation returned without an error but no folder
						// exists; this is reported like any other invalid path.
						if(email)
						{
							tcCategoryOptions.SelectedTab = tabEmail;
							txtEmailPath.Focus();
							txtEmailPath.SelectAll();
							MessageBox.Show(this.errNotValidEmailpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							tcCategoryOptions.SelectedTab = tabAttachment;
							txtAttachmentPath.Focus();
							txtAttachmentPath.SelectAll();
							MessageBox.Show(this.errNotValidAttachmentpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						return false;
					}
					catch
					{
						// Any error while filling tokens or creating the folder, such as illegal
						// characters in the path, is shown with a warning icon instead of
						// propagating.
						if(email)
						{
							tcCategoryOptions.SelectedTab = tabEmail;
							txtEmailPath.Focus();
							txtEmailPath.SelectAll();
							MessageBox.Show(this.errNotValidEmailpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						else
						{
							tcCategoryOptions.SelectedTab = tabAttachment;
							txtAttachmentPath.Focus();
							txtAttachmentPath.SelectAll();
							MessageBox.Show(this.errNotValidAttachmentpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				// Outer fallback; unlike the inner catch, it also writes the exception to the log.
				if(email)
				{
					tcCategoryOptions.SelectedTab = tabEmail;
					txtEmailPath.Focus();
					txtEmailPath.SelectAll();
					MessageBox.Show(this.errNotValidEmailpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					tcCategoryOptions.SelectedTab = tabAttachment;
					txtAttachmentPath.Focus();
					txtAttachmentPath.SelectAll();
					MessageBox.Show(this.errNotValidAttachmentpath, Options.resourceManager.GetString("msgWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				Log.writeError("[frmCategoryOptions].checkPath", ex);
				return false;
			}
		}

		private string replaceVariable(string Variable, string Source, string Value)
		{
			string result = Source;

			Regex rg;
			Match mt;
			MatchCollection mtc;

			int maxLength = 0;
			try
			{
				Boolean direction = false;
				// Variable goes into the pattern unescaped, so names must not contain regex
				// metacharacters; the hyphen in SENDER-EMAIL is literal outside a character class.
				rg = new Regex("<@" + Variable + @"(\[\d+(R|L)?\])?@>");
				mtc = rg.Matches(result);
				foreach (Match m in mtc)
				{
					if(m.Value != String.Empty)
					{
						//Länge setzen
						rg = new Regex(@"\[?\d+(R|L)?\]");
						// Pulls out the bracket part, for example [3R] from <@SUBJECT[3R]@>. A
						// bare token yields no match and skips the length step.
						mt = rg.Match(m.Value);
						if(mt.Value != String.Empty)
						{
							if(mt.Value.IndexOf("R") > -1)
							{
								direction = true;
							}
							rg = new Regex(@"\d+");
							mt = rg.Match(mt.Value);
							try
							{
								// A number outside the Int16 range throws and is ignored, which
								// leaves maxLength unchanged.
								maxLength = Convert.ToInt16(mt.Value);
							}
							catch
							{
							}
						}
						
						// A length of zero, or one at or above Value.Length, means no cut.
						// String.Replace swaps every identical occurrence at once, so repeated
						// tokens are all handled by their first match.
						if(maxLength > 0 && maxLength < Value.Length)
						{
							if(direction)
							{
								result = result.Replace(m.Value, Value.Substring(Value.Length - maxLength));
							}
							else
							{
								result = result.Replace(m.Value, Value.Substring(0, maxLength));
							}
						}
						else
						{
							result =  result.Replace(m.Value, Value);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].replaceVariable", ex);
			}
			return result;
		}

		private string replaceDate(string Variable, string Source, DateTime Value)
		{
			string result = Source;

			Regex rg;
			Match mt;
			MatchCollection mtc;

			String strDateFormat = Options.resourceManager.GetString("shortDateFormat");
			try
			{
				// The bracket may hold any characters except @ and >, so formats such as
				// [yyyy-MM-dd HH.mm] are accepted.
				rg = new Regex("<@" + Variable + @"(\[[^@>]+\])?@>");
				mtc = rg.Matches(result);
				foreach (Match m in mtc)
				{
					if(m.Value != String.Empty)
					{
						rg = new Regex(@"\[.+\]");
						mt = rg.Match(m.Value);
						if(mt.Value != String.Empty)
						{
							strDateFormat = mt.Value;
							strDateFormat = strDateFormat.Replace("[", "");
							strDateFormat = strDateFormat.Replace("]", "").Trim();
							// Slash, backslash and colon have special meaning in format strings
							// and can put folder separators or colons into a path, so they become
							// literal underscores.
							strDateFormat = strDateFormat.Replace("/", "_");
							strDateFormat = strDateFormat.Replace(@"\", "_");
							strDateFormat = strDateFormat.Replace(":", "_");
						}
						// An invalid format string makes ToString throw a FormatException. It is
						// logged, and the text is returned as replaced so far.
						result =  result.Replace(m.Value, Value.ToString(strDateFormat));
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmCategoryOptions].replaceDate", ex);
			}
			return result;
		}
	}
}
