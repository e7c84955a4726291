/*
 * Shows and edits the add-in's settings in a tabbed dialog. The constructor localizes the controls
 * and sets help topics. It then fills the container, rule and auto-archive folder lists with
 * clones of the static Options collections, so edits stay inside the dialog until OK. Handlers
 * write changes straight into the selected clone: template edits are copied into the selected
 * container by updateArchivingTemplatesContainer, and trigger and folder settings go into the
 * selected AutoArchiveFolder. OK checks the log file, then saveOptions copies the controls and
 * lists into Options and calls Options.Save. The backup tab writes these dialog values to XML and
 * reads them back through the same load methods.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace talveren
{		
	public class frmOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.Label lblLogFileName;
		private System.Windows.Forms.Label lblArchivingTemplatesContainers;
		private System.Windows.Forms.Label lblDefaultArchivingTemplate;
		private System.Windows.Forms.Label lblArchivingTemplates;
		private System.Windows.Forms.Label lblRules;
		private System.Windows.Forms.Label lblAutoArchiveFolders;
		private System.Windows.Forms.Label lblAppointmentOptions;
		private System.Windows.Forms.Label lblTaskOptions;
		private System.Windows.Forms.Label lblJournalOptions;
		private System.Windows.Forms.Label lblContactOptions;
		private System.Windows.Forms.Label lblIndexFileType;
		private System.Windows.Forms.TextBox txtLogFileName;
		private System.Windows.Forms.ListBox lstArchivingTemplatesContainers;
		private System.Windows.Forms.ListBox lstRules;
		private System.Windows.Forms.ListBox lstAutoArchiveFolders;
		private System.Windows.Forms.ComboBox ddLanguage;
		private System.Windows.Forms.ComboBox ddIndexFileType;
		private System.Windows.Forms.ComboBox ddDefaultArchivingTemplate;
		private System.Windows.Forms.CheckBox cbSetEmailDate;  
		private System.Windows.Forms.CheckBox cbFlagStatus;
		private System.Windows.Forms.CheckBox cbCheckIdentity;
		private System.Windows.Forms.CheckBox cbLog;
		private System.Windows.Forms.CheckBox cbIndex;
		private System.Windows.Forms.RadioButton rbCreateFolder;
		private System.Windows.Forms.RadioButton rbFolderWarning;
		private System.Windows.Forms.LinkLabel llCreateLogFile;
		private System.Windows.Forms.LinkLabel llExportOptions;
		private System.Windows.Forms.LinkLabel llExportSelectedArchivingTemplates;
		private System.Windows.Forms.LinkLabel llImportOptions;
		private System.Windows.Forms.PictureBox picHeader;
		private System.Windows.Forms.PictureBox picSelectLogFolder;
		private System.Windows.Forms.PictureBox picCalendar;
		private System.Windows.Forms.PictureBox picContact;
		private System.Windows.Forms.PictureBox picJournal;
		private System.Windows.Forms.PictureBox picTask; private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNewArchivingTemplatesContainer;
		private System.Windows.Forms.Button btnAddArchivingTemplatesContainer;
		private System.Windows.Forms.Button btnRemoveArchivingTemplatesContainer;
		private System.Windows.Forms.Button btnNewArchivingTemplate;
		private System.Windows.Forms.Button btnEditArchivingTemplate;
		private System.Windows.Forms.Button btnMoveUpArchivingTemplate;
		private System.Windows.Forms.Button btnMoveDownArchivingTemplate;
		private System.Windows.Forms.Button btnRemoveArchivingTemplate;
		private System.Windows.Forms.Button btnNewRule;
		private System.Windows.Forms.Button btnEditRule;
		private System.Windows.Forms.Button btnRemoveRule;
		private System.Windows.Forms.Button btnNewAutoArchiveFolder;
		private System.Windows.Forms.Button btnRemoveAutoArchiveFolder;
		private System.Windows.Forms.Button btnOpenAppointmentOptions;
		private System.Windows.Forms.Button btnOpenTaskOptions;
		private System.Windows.Forms.Button btnOpenJournalOptions;
		private System.Windows.Forms.Button btnOpenContactOptions;
		private System.Windows.Forms.GroupBox gbFolderNotExisting;
		private System.Windows.Forms.GroupBox gbLog;
		private System.Windows.Forms.GroupBox gbImport;
		private System.Windows.Forms.GroupBox gbExport;
		private System.Windows.Forms.GroupBox gbIndex;
		private System.Windows.Forms.TabPage tabOptionsCommon;
		private System.Windows.Forms.TabPage tabOptionsArchiving;
		private System.Windows.Forms.TabPage tabOptionsArchivingTemplates;
		private System.Windows.Forms.TabPage tabOptionsRules;
		private System.Windows.Forms.TabPage tabOptionsAutoArchiving;
		private System.Windows.Forms.TabPage tabOptionsActions;
		private System.Windows.Forms.TabPage tabOptionsBackUp;
		private System.Windows.Forms.TabControl tcOptions;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Panel lineGray2;
		private System.Windows.Forms.Panel lineWhite2;
		private System.Windows.Forms.Panel lineGray3;
		private System.Windows.Forms.Panel lineWhite3;
		private System.Windows.Forms.Panel lineGray4;
		private System.Windows.Forms.Panel lineWhite4;
		private System.Windows.Forms.Panel lineGray5;
		private System.Windows.Forms.Panel lineWhite5;
		private System.Windows.Forms.ImageList ilIcons;
		private System.Windows.Forms.LinkLabel llExportAllArchivingTemplates;
		private System.Windows.Forms.GroupBox gbArchivingTrigger;
		private System.Windows.Forms.RadioButton rbArchivingTrigger_OutlookEnd;
		private System.Windows.Forms.RadioButton rbArchivingTrigger_Schedule;
		private System.Windows.Forms.RadioButton rbArchivingTrigger_ItemAdd;
		private System.Windows.Forms.ComboBox ddArchivingTriggerWeekDay;
		private System.Windows.Forms.NumericUpDown nddArchivingTriggerMinutes;
		private System.Windows.Forms.NumericUpDown nddArchivingTriggerHours;
		private System.Windows.Forms.GroupBox gbRules;
		private System.Windows.Forms.CheckedListBox clstArchivingRules;
		private System.Windows.Forms.ComboBox ddActionsDefaultSource;
		private System.Windows.Forms.Label lblActionsDefaultSource;
		private System.Windows.Forms.CheckedListBox lstArchivingTemplates;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.GroupBox gbFolder;
		public System.Windows.Forms.CheckBox cbUseOutlookFolders;
		public System.Windows.Forms.CheckBox cbIncludeSubFolders;
		private System.Windows.Forms.CheckBox cbLogBody;
		private System.Windows.Forms.Button btnCopyArchivingTemplate;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Starts as an English filter and is overwritten by localizePage with the localized filter
		/// text. It is public and static, so code elsewhere that reads it after the dialog has
		/// localized sees the new value. Both the create and the select log file dialogs here use
		/// it.
		/// </summary>
		public static string defaultLogFileFilter = "Log Files (*.mdb)|*.mdb";
		/// <summary>
		/// Filled by localizePage from the resources and used by the container and template export
		/// dialogs. Until localizePage succeeds, those dialogs get an empty filter.
		/// </summary>
		private string defaultTemplateFileFilter = "";
		/// <summary>
		/// These names and the rule warning are likewise empty until localizePage reads them. The
		/// options filter serves both the options export and the import. The container file name is
		/// the suggested name for new containers and for template exports.
		/// </summary>
		private string defaultOptionsFileFilter = "";
		private string defaultOptionsFileName = "";
		private string defaultTemplateContainerFileName = "";
		private string errSelectRuleWarning = ""; 

		/// <summary>
		/// A bare file name. cbLog_CheckedChanged joins it to the Documents folder, and
		/// llCreateLogFile_LinkClicked offers it as the suggested name.
		/// </summary>
		public const string defaultLogFileName = "talveren.mdb";
		/// <summary>
		/// Seeded from Options.languageCode in the constructor and updated on each language pick.
		/// saveOptions and exportOptions do not read it; they derive the code again from
		/// ddLanguage.
		/// </summary>
		public static string languageCode = "en";
		
		/// <summary>
		/// Holds the template last handed to frmCategoryOptions. A new or copied template is added
		/// to the list only when that dialog returns OK. For an edit it is the list item itself.
		/// </summary>
		private ArchivingTemplate archivingTemplate;
		/// <summary>
		/// Same role for frmRuleOptions: a new rule joins lstRules only on OK, and an edited rule
		/// is the selected list item.
		/// </summary>
		private ArchivingRule archivingRule;
		/// <summary>
		/// Set from Options in setControls and passed to the creation dialogs. exportOptions writes
		/// them, importOptions overwrites their fields, and saveOptions stores them back in
		/// Options.
		/// </summary>
		private PlanerCreation appointmentCreation;
		private PlanerCreation taskCreation;
		private PlanerCreation journalCreation;
		private ContactCreation contactCreation;
		
		// Helptexte anzeigen
		private System.Windows.Forms.HelpProvider helpProvider = new System.Windows.Forms.HelpProvider();
		/// <summary>
		/// The default template is tracked by name: loadDefaultArchivingTemplate selects the combo
		/// entry whose Name equals this object's Name. Only a user pick in the combo replaces the
		/// object.
		/// </summary>
		private ArchivingTemplate defaultArchivingTemplate;

		/// <summary>
		/// The call order matters. localizePage must run before setHelp, because it sets
		/// Options.helpFileName. It must also run before setControls, because it fills the index
		/// type, weekday and default source combos that setControls selects in. Containers must be
		/// loaded before setControls, whose loadDefaultArchivingTemplate walks
		/// lstArchivingTemplatesContainers. Rules must be loaded before folders, because the folder
		/// selection handler builds its rule checklist from lstRules.
		/// </summary>
		public frmOptions()
		{
			try
			{
				InitializeComponent();

				// Die aktuelle Sprache
				languageCode = Options.languageCode;
				
				// Die Seite an die Sprache anpassen
				localizePage(languageCode);

				// Hilfeeinstellungen
				setHelp();

				loadArchivingTemplateContainers(Options.archivingTemplateContainers);
				loadRules(Options.archivingRules);
				loadAutoArchivFolders(Options.autoArchiveFolders);

				// Steuerelemente aktualisieren
				setControls(false);
			}
			catch(Exception ex)
			{
				// An exception stops the remaining setup steps and is only logged, so the dialog
				// can still open with lists or controls left unfilled.
				Log.writeError("[frmOptions].frmOptions", ex);
			}
		}
			
		/// <summary>
		/// components owns the ImageList created in InitializeComponent, so disposing it releases
		/// the image list together with the form.
		/// </summary>
		protected override void Dispose( bool disposing ){
			
			if( disposing ){
				if( components != null ){
					components.Dispose();
				}
			}
			base.Dispose( disposing );

		}
		
		/// <summary>
		/// Designer layout. localizePage replaces the German captions set here at start-up, and it
		/// clears and refills the weekday combo in the same order. The hour and minute spinners
		/// stop at 23 and 59 and keep the default minimum of 0, which bounds a folder's trigger
		/// time. The rule and trigger group boxes and both move buttons start disabled until a
		/// selection handler enables them. A double click on lstRules runs the edit handler, and
		/// btnCancel carries DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
			this.tcOptions = new System.Windows.Forms.TabControl();
			this.tabOptionsCommon = new System.Windows.Forms.TabPage();
			this.gbIndex = new System.Windows.Forms.GroupBox();
			this.ddIndexFileType = new System.Windows.Forms.ComboBox();
			this.lblIndexFileType = new System.Windows.Forms.Label();
			this.cbIndex = new System.Windows.Forms.CheckBox();
			this.gbLog = new System.Windows.Forms.GroupBox();
			this.cbLogBody = new System.Windows.Forms.CheckBox();
			this.llCreateLogFile = new System.Windows.Forms.LinkLabel();
			this.txtLogFileName = new System.Windows.Forms.TextBox();
			this.lblLogFileName = new System.Windows.Forms.Label();
			this.picSelectLogFolder = new System.Windows.Forms.PictureBox();
			this.cbLog = new System.Windows.Forms.CheckBox();
			this.ddLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.tabOptionsArchiving = new System.Windows.Forms.TabPage();
			this.cbCheckIdentity = new System.Windows.Forms.CheckBox();
			this.gbFolderNotExisting = new System.Windows.Forms.GroupBox();
			this.rbCreateFolder = new System.Windows.Forms.RadioButton();
			this.rbFolderWarning = new System.Windows.Forms.RadioButton();
			this.cbFlagStatus = new System.Windows.Forms.CheckBox();
			this.cbSetEmailDate = new System.Windows.Forms.CheckBox();
			this.tabOptionsArchivingTemplates = new System.Windows.Forms.TabPage();
			this.lstArchivingTemplates = new System.Windows.Forms.CheckedListBox();
			this.lblDefaultArchivingTemplate = new System.Windows.Forms.Label();
			this.ddDefaultArchivingTemplate = new System.Windows.Forms.ComboBox();
			this.lstArchivingTemplatesContainers = new System.Windows.Forms.ListBox();
			this.lblArchivingTemplatesContainers = new System.Windows.Forms.Label();
			this.btnNewArchivingTemplatesContainer = new System.Windows.Forms.Button();
			this.btnRemoveArchivingTemplatesContainer = new System.Windows.Forms.Button();
			this.btnAddArchivingTemplatesContainer = new System.Windows.Forms.Button();
			this.btnEditArchivingTemplate = new System.Windows.Forms.Button();
			this.btnRemoveArchivingTemplate = new System.Windows.Forms.Button();
			this.btnNewArchivingTemplate = new System.Windows.Forms.Button();
			this.btnMoveUpArchivingTemplate = new System.Windows.Forms.Button();
			this.btnMoveDownArchivingTemplate = new System.Windows.Forms.Button();
			this.lblArchivingTemplates = new System.Windows.Forms.Label();
			this.tabOptionsRules = new System.Windows.Forms.TabPage();
			this.btnEditRule = new System.Windows.Forms.Button();
			this.btnRemoveRule = new System.Windows.Forms.Button();
			this.btnNewRule = new System.Windows.Forms.Button();
			this.lblRules = new System.Windows.Forms.Label();
			this.lstRules = new System.Windows.Forms.ListBox();
			this.tabOptionsAutoArchiving = new System.Windows.Forms.TabPage();
			this.gbFolder = new System.Windows.Forms.GroupBox();
			this.cbUseOutlookFolders = new System.Windows.Forms.CheckBox();
			this.cbIncludeSubFolders = new System.Windows.Forms.CheckBox();
			this.gbRules = new System.Windows.Forms.GroupBox();
			this.clstArchivingRules = new System.Windows.Forms.CheckedListBox();
			this.gbArchivingTrigger = new System.Windows.Forms.GroupBox();
			this.ddArchivingTriggerWeekDay = new System.Windows.Forms.ComboBox();
			this.nddArchivingTriggerMinutes = new System.Windows.Forms.NumericUpDown();
			this.nddArchivingTriggerHours = new System.Windows.Forms.NumericUpDown();
			this.rbArchivingTrigger_OutlookEnd = new System.Windows.Forms.RadioButton();
			this.rbArchivingTrigger_Schedule = new System.Windows.Forms.RadioButton();
			this.rbArchivingTrigger_ItemAdd = new System.Windows.Forms.RadioButton();
			this.lbl = new System.Windows.Forms.Label();
			this.btnRemoveAutoArchiveFolder = new System.Windows.Forms.Button();
			this.btnNewAutoArchiveFolder = new System.Windows.Forms.Button();
			this.lblAutoArchiveFolders = new System.Windows.Forms.Label();
			this.lstAutoArchiveFolders = new System.Windows.Forms.ListBox();
			this.tabOptionsActions = new System.Windows.Forms.TabPage();
			this.ddActionsDefaultSource = new System.Windows.Forms.ComboBox();
			this.lblActionsDefaultSource = new System.Windows.Forms.Label();
			this.lineGray5 = new System.Windows.Forms.Panel();
			this.lineWhite5 = new System.Windows.Forms.Panel();
			this.lblContactOptions = new System.Windows.Forms.Label();
			this.picContact = new System.Windows.Forms.PictureBox();
			this.btnOpenContactOptions = new System.Windows.Forms.Button();
			this.lblJournalOptions = new System.Windows.Forms.Label();
			this.lineGray4 = new System.Windows.Forms.Panel();
			this.lineWhite4 = new System.Windows.Forms.Panel();
			this.picJournal = new System.Windows.Forms.PictureBox();
			this.btnOpenJournalOptions = new System.Windows.Forms.Button();
			this.lblTaskOptions = new System.Windows.Forms.Label();
			this.lineGray3 = new System.Windows.Forms.Panel();
			this.lineWhite3 = new System.Windows.Forms.Panel();
			this.picTask = new System.Windows.Forms.PictureBox();
			this.btnOpenTaskOptions = new System.Windows.Forms.Button();
			this.lblAppointmentOptions = new System.Windows.Forms.Label();
			this.lineGray2 = new System.Windows.Forms.Panel();
			this.lineWhite2 = new System.Windows.Forms.Panel();
			this.picCalendar = new System.Windows.Forms.PictureBox();
			this.btnOpenAppointmentOptions = new System.Windows.Forms.Button();
			this.tabOptionsBackUp = new System.Windows.Forms.TabPage();
			this.gbImport = new System.Windows.Forms.GroupBox();
			this.llImportOptions = new System.Windows.Forms.LinkLabel();
			this.gbExport = new System.Windows.Forms.GroupBox();
			this.llExportAllArchivingTemplates = new System.Windows.Forms.LinkLabel();
			this.llExportSelectedArchivingTemplates = new System.Windows.Forms.LinkLabel();
			this.llExportOptions = new System.Windows.Forms.LinkLabel();
			this.ilIcons = new System.Windows.Forms.ImageList(this.components);
			this.lineGray = new System.Windows.Forms.Panel();
			this.lineWhite = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.picHeader = new System.Windows.Forms.PictureBox();
			this.btnCopyArchivingTemplate = new System.Windows.Forms.Button();
			this.tcOptions.SuspendLayout();
			this.tabOptionsCommon.SuspendLayout();
			this.gbIndex.SuspendLayout();
			this.gbLog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSelectLogFolder)).BeginInit();
			this.tabOptionsArchiving.SuspendLayout();
			this.gbFolderNotExisting.SuspendLayout();
			this.tabOptionsArchivingTemplates.SuspendLayout();
			this.tabOptionsRules.SuspendLayout();
			this.tabOptionsAutoArchiving.SuspendLayout();
			this.gbFolder.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.gbArchivingTrigger.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nddArchivingTriggerMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nddArchivingTriggerHours)).BeginInit();
			this.tabOptionsActions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picContact)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picJournal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picTask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picCalendar)).BeginInit();
			this.tabOptionsBackUp.SuspendLayout();
			this.gbImport.SuspendLayout();
			this.gbExport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
			this.SuspendLayout();
			// 
			// tcOptions
			// 
			this.tcOptions.Controls.Add(this.tabOptionsCommon);
			this.tcOptions.Controls.Add(this.tabOptionsArchiving);
			this.tcOptions.Controls.Add(this.tabOptionsArchivingTemplates);
			this.tcOptions.Controls.Add(this.tabOptionsRules);
			this.tcOptions.Controls.Add(this.tabOptionsAutoArchiving);
			this.tcOptions.Controls.Add(this.tabOptionsActions);
			this.tcOptions.Controls.Add(this.tabOptionsBackUp);
			this.tcOptions.Location = new System.Drawing.Point(116, 8);
			this.tcOptions.Multiline = true;
			this.tcOptions.Name = "tcOptions";
			this.tcOptions.SelectedIndex = 0;
			this.tcOptions.Size = new System.Drawing.Size(368, 381);
			this.tcOptions.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.tcOptions.TabIndex = 25;
			// 
			// tabOptionsCommon
			// 
			this.tabOptionsCommon.BackColor = System.Drawing.Color.White;
			this.tabOptionsCommon.Controls.Add(this.gbIndex);
			this.tabOptionsCommon.Controls.Add(this.cbIndex);
			this.tabOptionsCommon.Controls.Add(this.gbLog);
			this.tabOptionsCommon.Controls.Add(this.cbLog);
			this.tabOptionsCommon.Controls.Add(this.ddLanguage);
			this.tabOptionsCommon.Controls.Add(this.lblLanguage);
			this.tabOptionsCommon.Location = new System.Drawing.Point(4, 40);
			this.tabOptionsCommon.Name = "tabOptionsCommon";
			this.tabOptionsCommon.Size = new System.Drawing.Size(360, 337);
			this.tabOptionsCommon.TabIndex = 1;
			this.tabOptionsCommon.Text = "Allgemein";
			this.tabOptionsCommon.UseVisualStyleBackColor = true;
			// 
			// gbIndex
			// 
			this.gbIndex.Controls.Add(this.ddIndexFileType);
			this.gbIndex.Controls.Add(this.lblIndexFileType);
			this.gbIndex.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbIndex.Location = new System.Drawing.Point(8, 250);
			this.gbIndex.Name = "gbIndex";
			this.gbIndex.Size = new System.Drawing.Size(343, 55);
			this.gbIndex.TabIndex = 22;
			this.gbIndex.TabStop = false;
			// 
			// ddIndexFileType
			// 
			this.ddIndexFileType.Location = new System.Drawing.Point(8, 28);
			this.ddIndexFileType.Name = "ddIndexFileType";
			this.ddIndexFileType.Size = new System.Drawing.Size(300, 21);
			this.ddIndexFileType.TabIndex = 19;
			// 
			// lblIndexFileType
			// 
			this.lblIndexFileType.Location = new System.Drawing.Point(8, 8);
			this.lblIndexFileType.Name = "lblIndexFileType";
			this.lblIndexFileType.Size = new System.Drawing.Size(172, 20);
			this.lblIndexFileType.TabIndex = 20;
			this.lblIndexFileType.Text = "Dateityp";
			this.lblIndexFileType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbIndex
			// 
			this.cbIndex.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbIndex.Location = new System.Drawing.Point(8, 231);
			this.cbIndex.Name = "cbIndex";
			this.cbIndex.Size = new System.Drawing.Size(344, 24);
			this.cbIndex.TabIndex = 21;
			this.cbIndex.Text = "Index erstellen bei Archivierung auf CD";
			this.cbIndex.CheckedChanged += new System.EventHandler(this.cbIndex_CheckedChanged);
			// 
			// gbLog
			// 
			this.gbLog.Controls.Add(this.cbLogBody);
			this.gbLog.Controls.Add(this.llCreateLogFile);
			this.gbLog.Controls.Add(this.txtLogFileName);
			this.gbLog.Controls.Add(this.lblLogFileName);
			this.gbLog.Controls.Add(this.picSelectLogFolder);
			this.gbLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbLog.Location = new System.Drawing.Point(8, 84);
			this.gbLog.Name = "gbLog";
			this.gbLog.Size = new System.Drawing.Size(344, 124);
			this.gbLog.TabIndex = 20;
			this.gbLog.TabStop = false;
			// 
			// cbLogBody
			// 
			this.cbLogBody.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbLogBody.Location = new System.Drawing.Point(8, 94);
			this.cbLogBody.Name = "cbLogBody";
			this.cbLogBody.Size = new System.Drawing.Size(328, 24);
			this.cbLogBody.TabIndex = 22;
			this.cbLogBody.Text = "Nachrichtentext ins Log aufnehmen";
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
			this.llCreateLogFile.VisitedLinkColor = System.Drawing.Color.Purple;
			this.llCreateLogFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCreateLogFile_LinkClicked);
			// 
			// txtLogFileName
			// 
			this.txtLogFileName.Location = new System.Drawing.Point(8, 32);
			this.txtLogFileName.Name = "txtLogFileName";
			this.txtLogFileName.Size = new System.Drawing.Size(300, 20);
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
			this.picSelectLogFolder.Location = new System.Drawing.Point(312, 28);
			this.picSelectLogFolder.Name = "picSelectLogFolder";
			this.picSelectLogFolder.Size = new System.Drawing.Size(24, 24);
			this.picSelectLogFolder.TabIndex = 17;
			this.picSelectLogFolder.TabStop = false;
			this.picSelectLogFolder.Click += new System.EventHandler(this.picSelectLogFolder_Click);
			// 
			// cbLog
			// 
			this.cbLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbLog.Location = new System.Drawing.Point(8, 65);
			this.cbLog.Name = "cbLog";
			this.cbLog.Size = new System.Drawing.Size(344, 24);
			this.cbLog.TabIndex = 1;
			this.cbLog.Text = "Archivierung aufzeichnen";
			this.cbLog.CheckedChanged += new System.EventHandler(this.cbLog_CheckedChanged);
			// 
			// ddLanguage
			// 
			this.ddLanguage.Location = new System.Drawing.Point(8, 33);
			this.ddLanguage.Name = "ddLanguage";
			this.ddLanguage.Size = new System.Drawing.Size(172, 21);
			this.ddLanguage.TabIndex = 0;
			this.ddLanguage.SelectedIndexChanged += new System.EventHandler(this.ddLanguage_SelectedIndexChanged);
			// 
			// lblLanguage
			// 
			this.lblLanguage.Location = new System.Drawing.Point(8, 13);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(172, 20);
			this.lblLanguage.TabIndex = 18;
			this.lblLanguage.Text = "Landesprache:";
			this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabOptionsArchiving
			// 
			this.tabOptionsArchiving.BackColor = System.Drawing.Color.White;
			this.tabOptionsArchiving.Controls.Add(this.cbCheckIdentity);
			this.tabOptionsArchiving.Controls.Add(this.gbFolderNotExisting);
			this.tabOptionsArchiving.Controls.Add(this.cbFlagStatus);
			this.tabOptionsArchiving.Controls.Add(this.cbSetEmailDate);
			this.tabOptionsArchiving.Location = new System.Drawing.Point(4, 22);
			this.tabOptionsArchiving.Name = "tabOptionsArchiving";
			this.tabOptionsArchiving.Size = new System.Drawing.Size(360, 355);
			this.tabOptionsArchiving.TabIndex = 2;
			this.tabOptionsArchiving.Text = "Archivierung";
			this.tabOptionsArchiving.UseVisualStyleBackColor = true;
			// 
			// cbCheckIdentity
			// 
			this.cbCheckIdentity.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbCheckIdentity.Location = new System.Drawing.Point(8, 72);
			this.cbCheckIdentity.Name = "cbCheckIdentity";
			this.cbCheckIdentity.Size = new System.Drawing.Size(348, 20);
			this.cbCheckIdentity.TabIndex = 23;
			this.cbCheckIdentity.Text = "Duplikate vermeiden.";
			// 
			// gbFolderNotExisting
			// 
			this.gbFolderNotExisting.BackColor = System.Drawing.Color.White;
			this.gbFolderNotExisting.Controls.Add(this.rbCreateFolder);
			this.gbFolderNotExisting.Controls.Add(this.rbFolderWarning);
			this.gbFolderNotExisting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbFolderNotExisting.Location = new System.Drawing.Point(8, 98);
			this.gbFolderNotExisting.Name = "gbFolderNotExisting";
			this.gbFolderNotExisting.Size = new System.Drawing.Size(344, 68);
			this.gbFolderNotExisting.TabIndex = 22;
			this.gbFolderNotExisting.TabStop = false;
			this.gbFolderNotExisting.Text = "Wenn Archivierungsfolder nicht vorhanden";
			// 
			// rbCreateFolder
			// 
			this.rbCreateFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCreateFolder.Location = new System.Drawing.Point(8, 34);
			this.rbCreateFolder.Name = "rbCreateFolder";
			this.rbCreateFolder.Size = new System.Drawing.Size(330, 28);
			this.rbCreateFolder.TabIndex = 13;
			this.rbCreateFolder.Text = "Archivierungsfolder anlegen";
			// 
			// rbFolderWarning
			// 
			this.rbFolderWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbFolderWarning.Location = new System.Drawing.Point(8, 12);
			this.rbFolderWarning.Name = "rbFolderWarning";
			this.rbFolderWarning.Size = new System.Drawing.Size(330, 28);
			this.rbFolderWarning.TabIndex = 12;
			this.rbFolderWarning.Text = "Warnung ausgeben";
			// 
			// cbFlagStatus
			// 
			this.cbFlagStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbFlagStatus.Location = new System.Drawing.Point(8, 45);
			this.cbFlagStatus.Name = "cbFlagStatus";
			this.cbFlagStatus.Size = new System.Drawing.Size(348, 20);
			this.cbFlagStatus.TabIndex = 11;
			this.cbFlagStatus.Text = "Email als archiviert kennzeichnen.";
			// 
			// cbSetEmailDate
			// 
			this.cbSetEmailDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbSetEmailDate.Location = new System.Drawing.Point(8, 16);
			this.cbSetEmailDate.Name = "cbSetEmailDate";
			this.cbSetEmailDate.Size = new System.Drawing.Size(348, 20);
			this.cbSetEmailDate.TabIndex = 10;
			this.cbSetEmailDate.Text = "Aktualisierungsdatum der Datei auf Empfangsdatum der Email setzen.";
			// 
			// tabOptionsArchivingTemplates
			// 
			this.tabOptionsArchivingTemplates.BackColor = System.Drawing.Color.White;
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnCopyArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.lstArchivingTemplates);
			this.tabOptionsArchivingTemplates.Controls.Add(this.lblDefaultArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.ddDefaultArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.lstArchivingTemplatesContainers);
			this.tabOptionsArchivingTemplates.Controls.Add(this.lblArchivingTemplatesContainers);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnNewArchivingTemplatesContainer);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnRemoveArchivingTemplatesContainer);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnAddArchivingTemplatesContainer);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnEditArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnRemoveArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnNewArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnMoveUpArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.btnMoveDownArchivingTemplate);
			this.tabOptionsArchivingTemplates.Controls.Add(this.lblArchivingTemplates);
			this.tabOptionsArchivingTemplates.Location = new System.Drawing.Point(4, 40);
			this.tabOptionsArchivingTemplates.Name = "tabOptionsArchivingTemplates";
			this.tabOptionsArchivingTemplates.Size = new System.Drawing.Size(360, 337);
			this.tabOptionsArchivingTemplates.TabIndex = 9;
			this.tabOptionsArchivingTemplates.Text = "Vorlagen";
			this.tabOptionsArchivingTemplates.UseVisualStyleBackColor = true;
			// 
			// lstArchivingTemplates
			// 
			this.lstArchivingTemplates.FormattingEnabled = true;
			this.lstArchivingTemplates.Location = new System.Drawing.Point(8, 129);
			this.lstArchivingTemplates.Name = "lstArchivingTemplates";
			this.lstArchivingTemplates.Size = new System.Drawing.Size(248, 154);
			this.lstArchivingTemplates.TabIndex = 53;
			this.lstArchivingTemplates.SelectedIndexChanged += new System.EventHandler(this.lstArchivingTemplates_SelectedIndexChanged);
			this.lstArchivingTemplates.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstArchivingTemplates_ItemCheck);
			// 
			// lblDefaultArchivingTemplate
			// 
			this.lblDefaultArchivingTemplate.Location = new System.Drawing.Point(8, 289);
			this.lblDefaultArchivingTemplate.Name = "lblDefaultArchivingTemplate";
			this.lblDefaultArchivingTemplate.Size = new System.Drawing.Size(348, 20);
			this.lblDefaultArchivingTemplate.TabIndex = 52;
			this.lblDefaultArchivingTemplate.Text = "Standard Archivierungsvorlage:";
			this.lblDefaultArchivingTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ddDefaultArchivingTemplate
			// 
			this.ddDefaultArchivingTemplate.Location = new System.Drawing.Point(8, 309);
			this.ddDefaultArchivingTemplate.Name = "ddDefaultArchivingTemplate";
			this.ddDefaultArchivingTemplate.Size = new System.Drawing.Size(248, 21);
			this.ddDefaultArchivingTemplate.TabIndex = 51;
			this.ddDefaultArchivingTemplate.SelectionChangeCommitted += new System.EventHandler(this.ddDefaultArchivingTemplate_SelectionChangeCommitted);
			// 
			// lstArchivingTemplatesContainers
			// 
			this.lstArchivingTemplatesContainers.HorizontalScrollbar = true;
			this.lstArchivingTemplatesContainers.Location = new System.Drawing.Point(9, 33);
			this.lstArchivingTemplatesContainers.Name = "lstArchivingTemplatesContainers";
			this.lstArchivingTemplatesContainers.Size = new System.Drawing.Size(248, 69);
			this.lstArchivingTemplatesContainers.TabIndex = 35;
			this.lstArchivingTemplatesContainers.SelectedIndexChanged += new System.EventHandler(this.lstArchivingTemplatesContainers_SelectedIndexChanged);
			// 
			// lblArchivingTemplatesContainers
			// 
			this.lblArchivingTemplatesContainers.Location = new System.Drawing.Point(8, 13);
			this.lblArchivingTemplatesContainers.Name = "lblArchivingTemplatesContainers";
			this.lblArchivingTemplatesContainers.Size = new System.Drawing.Size(107, 20);
			this.lblArchivingTemplatesContainers.TabIndex = 50;
			this.lblArchivingTemplatesContainers.Text = "Vorlagen Dateien:";
			this.lblArchivingTemplatesContainers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnNewArchivingTemplatesContainer
			// 
			this.btnNewArchivingTemplatesContainer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewArchivingTemplatesContainer.Location = new System.Drawing.Point(263, 31);
			this.btnNewArchivingTemplatesContainer.Name = "btnNewArchivingTemplatesContainer";
			this.btnNewArchivingTemplatesContainer.Size = new System.Drawing.Size(90, 23);
			this.btnNewArchivingTemplatesContainer.TabIndex = 47;
			this.btnNewArchivingTemplatesContainer.Text = "neu";
			this.btnNewArchivingTemplatesContainer.Click += new System.EventHandler(this.btnNewArchivingTemplatesContainer_Click);
			// 
			// btnRemoveArchivingTemplatesContainer
			// 
			this.btnRemoveArchivingTemplatesContainer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveArchivingTemplatesContainer.Location = new System.Drawing.Point(263, 79);
			this.btnRemoveArchivingTemplatesContainer.Name = "btnRemoveArchivingTemplatesContainer";
			this.btnRemoveArchivingTemplatesContainer.Size = new System.Drawing.Size(90, 23);
			this.btnRemoveArchivingTemplatesContainer.TabIndex = 49;
			this.btnRemoveArchivingTemplatesContainer.Text = "entfernen";
			this.btnRemoveArchivingTemplatesContainer.Click += new System.EventHandler(this.btnRemoveArchivingTemplatesContainer_Click);
			// 
			// btnAddArchivingTemplatesContainer
			// 
			this.btnAddArchivingTemplatesContainer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAddArchivingTemplatesContainer.Location = new System.Drawing.Point(263, 55);
			this.btnAddArchivingTemplatesContainer.Name = "btnAddArchivingTemplatesContainer";
			this.btnAddArchivingTemplatesContainer.Size = new System.Drawing.Size(90, 23);
			this.btnAddArchivingTemplatesContainer.TabIndex = 48;
			this.btnAddArchivingTemplatesContainer.Text = "importieren";
			this.btnAddArchivingTemplatesContainer.Click += new System.EventHandler(this.btnAddArchivingTemplatesContainer_Click);
			// 
			// btnEditArchivingTemplate
			// 
			this.btnEditArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnEditArchivingTemplate.Location = new System.Drawing.Point(262, 152);
			this.btnEditArchivingTemplate.Name = "btnEditArchivingTemplate";
			this.btnEditArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnEditArchivingTemplate.TabIndex = 44;
			this.btnEditArchivingTemplate.Text = "bearbeiten";
			this.btnEditArchivingTemplate.Click += new System.EventHandler(this.btnEditArchivingTemplate_Click);
			// 
			// btnRemoveArchivingTemplate
			// 
			this.btnRemoveArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveArchivingTemplate.Location = new System.Drawing.Point(262, 200);
			this.btnRemoveArchivingTemplate.Name = "btnRemoveArchivingTemplate";
			this.btnRemoveArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnRemoveArchivingTemplate.TabIndex = 46;
			this.btnRemoveArchivingTemplate.Text = "entfernen";
			this.btnRemoveArchivingTemplate.Click += new System.EventHandler(this.btnRemoveArchivingTemplate_Click);
			// 
			// btnNewArchivingTemplate
			// 
			this.btnNewArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewArchivingTemplate.Location = new System.Drawing.Point(262, 128);
			this.btnNewArchivingTemplate.Name = "btnNewArchivingTemplate";
			this.btnNewArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnNewArchivingTemplate.TabIndex = 45;
			this.btnNewArchivingTemplate.Text = "neu";
			this.btnNewArchivingTemplate.Click += new System.EventHandler(this.btnNewArchivingTemplate_Click);
			// 
			// btnMoveUpArchivingTemplate
			// 
			this.btnMoveUpArchivingTemplate.Enabled = false;
			this.btnMoveUpArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveUpArchivingTemplate.Location = new System.Drawing.Point(262, 236);
			this.btnMoveUpArchivingTemplate.Name = "btnMoveUpArchivingTemplate";
			this.btnMoveUpArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnMoveUpArchivingTemplate.TabIndex = 31;
			this.btnMoveUpArchivingTemplate.Text = "nach oben";
			this.btnMoveUpArchivingTemplate.Click += new System.EventHandler(this.btnMoveUpArchivingTemplate_Click);
			// 
			// btnMoveDownArchivingTemplate
			// 
			this.btnMoveDownArchivingTemplate.Enabled = false;
			this.btnMoveDownArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveDownArchivingTemplate.Location = new System.Drawing.Point(262, 260);
			this.btnMoveDownArchivingTemplate.Name = "btnMoveDownArchivingTemplate";
			this.btnMoveDownArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnMoveDownArchivingTemplate.TabIndex = 33;
			this.btnMoveDownArchivingTemplate.Text = "nach unten";
			this.btnMoveDownArchivingTemplate.Click += new System.EventHandler(this.btnMoveDownArchivingTemplate_Click);
			// 
			// lblArchivingTemplates
			// 
			this.lblArchivingTemplates.Location = new System.Drawing.Point(8, 109);
			this.lblArchivingTemplates.Name = "lblArchivingTemplates";
			this.lblArchivingTemplates.Size = new System.Drawing.Size(248, 20);
			this.lblArchivingTemplates.TabIndex = 34;
			this.lblArchivingTemplates.Text = "Archivierungs Vorlagen:";
			this.lblArchivingTemplates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabOptionsRules
			// 
			this.tabOptionsRules.BackColor = System.Drawing.Color.White;
			this.tabOptionsRules.Controls.Add(this.btnEditRule);
			this.tabOptionsRules.Controls.Add(this.btnRemoveRule);
			this.tabOptionsRules.Controls.Add(this.btnNewRule);
			this.tabOptionsRules.Controls.Add(this.lblRules);
			this.tabOptionsRules.Controls.Add(this.lstRules);
			this.tabOptionsRules.Location = new System.Drawing.Point(4, 22);
			this.tabOptionsRules.Name = "tabOptionsRules";
			this.tabOptionsRules.Size = new System.Drawing.Size(360, 355);
			this.tabOptionsRules.TabIndex = 8;
			this.tabOptionsRules.Text = "Regeln";
			this.tabOptionsRules.UseVisualStyleBackColor = true;
			// 
			// btnEditRule
			// 
			this.btnEditRule.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnEditRule.Location = new System.Drawing.Point(218, 57);
			this.btnEditRule.Name = "btnEditRule";
			this.btnEditRule.Size = new System.Drawing.Size(90, 23);
			this.btnEditRule.TabIndex = 31;
			this.btnEditRule.Text = "ändern";
			this.btnEditRule.Click += new System.EventHandler(this.btnEditRule_Click);
			// 
			// btnRemoveRule
			// 
			this.btnRemoveRule.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveRule.Location = new System.Drawing.Point(218, 81);
			this.btnRemoveRule.Name = "btnRemoveRule";
			this.btnRemoveRule.Size = new System.Drawing.Size(90, 23);
			this.btnRemoveRule.TabIndex = 33;
			this.btnRemoveRule.Text = "löschen";
			this.btnRemoveRule.Click += new System.EventHandler(this.btnRemoveRule_Click);
			// 
			// btnNewRule
			// 
			this.btnNewRule.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewRule.Location = new System.Drawing.Point(218, 33);
			this.btnNewRule.Name = "btnNewRule";
			this.btnNewRule.Size = new System.Drawing.Size(90, 23);
			this.btnNewRule.TabIndex = 32;
			this.btnNewRule.Text = "hinzufügen";
			this.btnNewRule.Click += new System.EventHandler(this.btnNewRule_Click);
			// 
			// lblRules
			// 
			this.lblRules.Location = new System.Drawing.Point(8, 13);
			this.lblRules.Name = "lblRules";
			this.lblRules.Size = new System.Drawing.Size(192, 20);
			this.lblRules.TabIndex = 34;
			this.lblRules.Text = "Regeln:";
			this.lblRules.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lstRules
			// 
			this.lstRules.Location = new System.Drawing.Point(8, 33);
			this.lstRules.Name = "lstRules";
			this.lstRules.Size = new System.Drawing.Size(204, 264);
			this.lstRules.TabIndex = 30;
			this.lstRules.SelectedIndexChanged += new System.EventHandler(this.lstRules_SelectedIndexChanged);
			this.lstRules.DoubleClick += new System.EventHandler(this.btnEditRule_Click);
			// 
			// tabOptionsAutoArchiving
			// 
			this.tabOptionsAutoArchiving.BackColor = System.Drawing.Color.White;
			this.tabOptionsAutoArchiving.Controls.Add(this.gbFolder);
			this.tabOptionsAutoArchiving.Controls.Add(this.gbRules);
			this.tabOptionsAutoArchiving.Controls.Add(this.gbArchivingTrigger);
			this.tabOptionsAutoArchiving.Controls.Add(this.btnRemoveAutoArchiveFolder);
			this.tabOptionsAutoArchiving.Controls.Add(this.btnNewAutoArchiveFolder);
			this.tabOptionsAutoArchiving.Controls.Add(this.lblAutoArchiveFolders);
			this.tabOptionsAutoArchiving.Controls.Add(this.lstAutoArchiveFolders);
			this.tabOptionsAutoArchiving.Location = new System.Drawing.Point(4, 22);
			this.tabOptionsAutoArchiving.Name = "tabOptionsAutoArchiving";
			this.tabOptionsAutoArchiving.Size = new System.Drawing.Size(360, 355);
			this.tabOptionsAutoArchiving.TabIndex = 4;
			this.tabOptionsAutoArchiving.Text = "Autoarchivierung";
			this.tabOptionsAutoArchiving.UseVisualStyleBackColor = true;
			// 
			// gbFolder
			// 
			this.gbFolder.Controls.Add(this.cbUseOutlookFolders);
			this.gbFolder.Controls.Add(this.cbIncludeSubFolders);
			this.gbFolder.Location = new System.Drawing.Point(8, 268);
			this.gbFolder.Name = "gbFolder";
			this.gbFolder.Size = new System.Drawing.Size(344, 64);
			this.gbFolder.TabIndex = 81;
			this.gbFolder.TabStop = false;
			this.gbFolder.Text = "Ordner";
			// 
			// cbUseOutlookFolders
			// 
			this.cbUseOutlookFolders.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbUseOutlookFolders.Location = new System.Drawing.Point(7, 38);
			this.cbUseOutlookFolders.Name = "cbUseOutlookFolders";
			this.cbUseOutlookFolders.Size = new System.Drawing.Size(331, 20);
			this.cbUseOutlookFolders.TabIndex = 76;
			this.cbUseOutlookFolders.Text = "Outlook Ordnerstruktur für Archivierung beibehalten";
			this.cbUseOutlookFolders.CheckedChanged += new System.EventHandler(this.cbUseOutlookFolders_CheckedChanged);
			// 
			// cbIncludeSubFolders
			// 
			this.cbIncludeSubFolders.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbIncludeSubFolders.Location = new System.Drawing.Point(7, 18);
			this.cbIncludeSubFolders.Name = "cbIncludeSubFolders";
			this.cbIncludeSubFolders.Size = new System.Drawing.Size(331, 20);
			this.cbIncludeSubFolders.TabIndex = 75;
			this.cbIncludeSubFolders.Text = "Unterordner einbeziehen";
			this.cbIncludeSubFolders.CheckedChanged += new System.EventHandler(this.cbIncludeSubFolders_CheckedChanged);
			// 
			// gbRules
			// 
			this.gbRules.Controls.Add(this.clstArchivingRules);
			this.gbRules.Enabled = false;
			this.gbRules.Location = new System.Drawing.Point(8, 94);
			this.gbRules.Name = "gbRules";
			this.gbRules.Size = new System.Drawing.Size(344, 76);
			this.gbRules.TabIndex = 80;
			this.gbRules.TabStop = false;
			this.gbRules.Text = "Regeln";
			// 
			// clstArchivingRules
			// 
			this.clstArchivingRules.FormattingEnabled = true;
			this.clstArchivingRules.Location = new System.Drawing.Point(7, 19);
			this.clstArchivingRules.Name = "clstArchivingRules";
			this.clstArchivingRules.Size = new System.Drawing.Size(235, 49);
			this.clstArchivingRules.TabIndex = 79;
			this.clstArchivingRules.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clstArchivingRules_ItemCheck);
			// 
			// gbArchivingTrigger
			// 
			this.gbArchivingTrigger.Controls.Add(this.ddArchivingTriggerWeekDay);
			this.gbArchivingTrigger.Controls.Add(this.nddArchivingTriggerMinutes);
			this.gbArchivingTrigger.Controls.Add(this.nddArchivingTriggerHours);
			this.gbArchivingTrigger.Controls.Add(this.rbArchivingTrigger_OutlookEnd);
			this.gbArchivingTrigger.Controls.Add(this.rbArchivingTrigger_Schedule);
			this.gbArchivingTrigger.Controls.Add(this.rbArchivingTrigger_ItemAdd);
			this.gbArchivingTrigger.Controls.Add(this.lbl);
			this.gbArchivingTrigger.Enabled = false;
			this.gbArchivingTrigger.Location = new System.Drawing.Point(8, 174);
			this.gbArchivingTrigger.Name = "gbArchivingTrigger";
			this.gbArchivingTrigger.Size = new System.Drawing.Size(344, 90);
			this.gbArchivingTrigger.TabIndex = 79;
			this.gbArchivingTrigger.TabStop = false;
			this.gbArchivingTrigger.Text = "Die Archivierung erfolgt";
			// 
			// ddArchivingTriggerWeekDay
			// 
			this.ddArchivingTriggerWeekDay.FormattingEnabled = true;
			this.ddArchivingTriggerWeekDay.Items.AddRange(new object[] {
            "Täglich",
            "Montag",
            "Dienstag",
            "Mittwoch",
            "Donnerstag",
            "Freitag",
            "Samstag",
            "Sonntag"});
			this.ddArchivingTriggerWeekDay.Location = new System.Drawing.Point(140, 42);
			this.ddArchivingTriggerWeekDay.Name = "ddArchivingTriggerWeekDay";
			this.ddArchivingTriggerWeekDay.Size = new System.Drawing.Size(104, 21);
			this.ddArchivingTriggerWeekDay.TabIndex = 3;
			this.ddArchivingTriggerWeekDay.SelectionChangeCommitted += new System.EventHandler(this.ddArchivingTriggerWeekDay_SelectionChangeCommitted);
			// 
			// nddArchivingTriggerMinutes
			// 
			this.nddArchivingTriggerMinutes.Location = new System.Drawing.Point(299, 43);
			this.nddArchivingTriggerMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.nddArchivingTriggerMinutes.Name = "nddArchivingTriggerMinutes";
			this.nddArchivingTriggerMinutes.Size = new System.Drawing.Size(38, 20);
			this.nddArchivingTriggerMinutes.TabIndex = 5;
			this.nddArchivingTriggerMinutes.ValueChanged += new System.EventHandler(this.nddArchivingTriggerMinutes_ValueChanged);
			// 
			// nddArchivingTriggerHours
			// 
			this.nddArchivingTriggerHours.Location = new System.Drawing.Point(253, 43);
			this.nddArchivingTriggerHours.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
			this.nddArchivingTriggerHours.Name = "nddArchivingTriggerHours";
			this.nddArchivingTriggerHours.Size = new System.Drawing.Size(38, 20);
			this.nddArchivingTriggerHours.TabIndex = 4;
			this.nddArchivingTriggerHours.ValueChanged += new System.EventHandler(this.nddArchivingTriggerHours_ValueChanged);
			// 
			// rbArchivingTrigger_OutlookEnd
			// 
			this.rbArchivingTrigger_OutlookEnd.AutoSize = true;
			this.rbArchivingTrigger_OutlookEnd.Location = new System.Drawing.Point(7, 64);
			this.rbArchivingTrigger_OutlookEnd.Name = "rbArchivingTrigger_OutlookEnd";
			this.rbArchivingTrigger_OutlookEnd.Size = new System.Drawing.Size(154, 17);
			this.rbArchivingTrigger_OutlookEnd.TabIndex = 2;
			this.rbArchivingTrigger_OutlookEnd.TabStop = true;
			this.rbArchivingTrigger_OutlookEnd.Text = "beim Beenden von Outlook";
			this.rbArchivingTrigger_OutlookEnd.UseVisualStyleBackColor = true;
			this.rbArchivingTrigger_OutlookEnd.CheckedChanged += new System.EventHandler(this.rbArchivingTrigger_CheckedChanged);
			// 
			// rbArchivingTrigger_Schedule
			// 
			this.rbArchivingTrigger_Schedule.AutoSize = true;
			this.rbArchivingTrigger_Schedule.Location = new System.Drawing.Point(7, 42);
			this.rbArchivingTrigger_Schedule.Name = "rbArchivingTrigger_Schedule";
			this.rbArchivingTrigger_Schedule.Size = new System.Drawing.Size(90, 17);
			this.rbArchivingTrigger_Schedule.TabIndex = 1;
			this.rbArchivingTrigger_Schedule.TabStop = true;
			this.rbArchivingTrigger_Schedule.Text = "nach Zeitplan";
			this.rbArchivingTrigger_Schedule.UseVisualStyleBackColor = true;
			this.rbArchivingTrigger_Schedule.CheckedChanged += new System.EventHandler(this.rbArchivingTrigger_CheckedChanged);
			// 
			// rbArchivingTrigger_ItemAdd
			// 
			this.rbArchivingTrigger_ItemAdd.AutoSize = true;
			this.rbArchivingTrigger_ItemAdd.Location = new System.Drawing.Point(7, 20);
			this.rbArchivingTrigger_ItemAdd.Name = "rbArchivingTrigger_ItemAdd";
			this.rbArchivingTrigger_ItemAdd.Size = new System.Drawing.Size(185, 17);
			this.rbArchivingTrigger_ItemAdd.TabIndex = 0;
			this.rbArchivingTrigger_ItemAdd.TabStop = true;
			this.rbArchivingTrigger_ItemAdd.Text = "beim eintreffen neuer Nachrichten";
			this.rbArchivingTrigger_ItemAdd.UseVisualStyleBackColor = true;
			this.rbArchivingTrigger_ItemAdd.CheckedChanged += new System.EventHandler(this.rbArchivingTrigger_CheckedChanged);
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl.Location = new System.Drawing.Point(290, 46);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(11, 13);
			this.lbl.TabIndex = 6;
			this.lbl.Text = ":";
			// 
			// btnRemoveAutoArchiveFolder
			// 
			this.btnRemoveAutoArchiveFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveAutoArchiveFolder.Location = new System.Drawing.Point(256, 56);
			this.btnRemoveAutoArchiveFolder.Name = "btnRemoveAutoArchiveFolder";
			this.btnRemoveAutoArchiveFolder.Size = new System.Drawing.Size(90, 23);
			this.btnRemoveAutoArchiveFolder.TabIndex = 33;
			this.btnRemoveAutoArchiveFolder.Text = "löschen";
			this.btnRemoveAutoArchiveFolder.Click += new System.EventHandler(this.btnRemoveAutoArchiveFolder_Click);
			// 
			// btnNewAutoArchiveFolder
			// 
			this.btnNewAutoArchiveFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewAutoArchiveFolder.Location = new System.Drawing.Point(256, 32);
			this.btnNewAutoArchiveFolder.Name = "btnNewAutoArchiveFolder";
			this.btnNewAutoArchiveFolder.Size = new System.Drawing.Size(90, 23);
			this.btnNewAutoArchiveFolder.TabIndex = 32;
			this.btnNewAutoArchiveFolder.Text = "hinzufügen";
			this.btnNewAutoArchiveFolder.Click += new System.EventHandler(this.btnNewAutoArchiveFolder_Click);
			// 
			// lblAutoArchiveFolders
			// 
			this.lblAutoArchiveFolders.Location = new System.Drawing.Point(8, 13);
			this.lblAutoArchiveFolders.Name = "lblAutoArchiveFolders";
			this.lblAutoArchiveFolders.Size = new System.Drawing.Size(192, 20);
			this.lblAutoArchiveFolders.TabIndex = 34;
			this.lblAutoArchiveFolders.Text = "Autoarchivierungs Ordner:";
			this.lblAutoArchiveFolders.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lstAutoArchiveFolders
			// 
			this.lstAutoArchiveFolders.Location = new System.Drawing.Point(8, 33);
			this.lstAutoArchiveFolders.Name = "lstAutoArchiveFolders";
			this.lstAutoArchiveFolders.Size = new System.Drawing.Size(242, 56);
			this.lstAutoArchiveFolders.TabIndex = 30;
			this.lstAutoArchiveFolders.SelectedIndexChanged += new System.EventHandler(this.lstAutoArchiveFolders_SelectedIndexChanged);
			// 
			// tabOptionsActions
			// 
			this.tabOptionsActions.BackColor = System.Drawing.Color.White;
			this.tabOptionsActions.Controls.Add(this.ddActionsDefaultSource);
			this.tabOptionsActions.Controls.Add(this.lblActionsDefaultSource);
			this.tabOptionsActions.Controls.Add(this.lineGray5);
			this.tabOptionsActions.Controls.Add(this.lineWhite5);
			this.tabOptionsActions.Controls.Add(this.lblContactOptions);
			this.tabOptionsActions.Controls.Add(this.picContact);
			this.tabOptionsActions.Controls.Add(this.btnOpenContactOptions);
			this.tabOptionsActions.Controls.Add(this.lblJournalOptions);
			this.tabOptionsActions.Controls.Add(this.lineGray4);
			this.tabOptionsActions.Controls.Add(this.lineWhite4);
			this.tabOptionsActions.Controls.Add(this.picJournal);
			this.tabOptionsActions.Controls.Add(this.btnOpenJournalOptions);
			this.tabOptionsActions.Controls.Add(this.lblTaskOptions);
			this.tabOptionsActions.Controls.Add(this.lineGray3);
			this.tabOptionsActions.Controls.Add(this.lineWhite3);
			this.tabOptionsActions.Controls.Add(this.picTask);
			this.tabOptionsActions.Controls.Add(this.btnOpenTaskOptions);
			this.tabOptionsActions.Controls.Add(this.lblAppointmentOptions);
			this.tabOptionsActions.Controls.Add(this.lineGray2);
			this.tabOptionsActions.Controls.Add(this.lineWhite2);
			this.tabOptionsActions.Controls.Add(this.picCalendar);
			this.tabOptionsActions.Controls.Add(this.btnOpenAppointmentOptions);
			this.tabOptionsActions.Location = new System.Drawing.Point(4, 40);
			this.tabOptionsActions.Name = "tabOptionsActions";
			this.tabOptionsActions.Size = new System.Drawing.Size(360, 337);
			this.tabOptionsActions.TabIndex = 7;
			this.tabOptionsActions.Text = "Aktionen";
			this.tabOptionsActions.UseVisualStyleBackColor = true;
			// 
			// ddActionsDefaultSource
			// 
			this.ddActionsDefaultSource.Location = new System.Drawing.Point(200, 277);
			this.ddActionsDefaultSource.Name = "ddActionsDefaultSource";
			this.ddActionsDefaultSource.Size = new System.Drawing.Size(152, 21);
			this.ddActionsDefaultSource.TabIndex = 61;
			// 
			// lblActionsDefaultSource
			// 
			this.lblActionsDefaultSource.Location = new System.Drawing.Point(8, 271);
			this.lblActionsDefaultSource.Name = "lblActionsDefaultSource";
			this.lblActionsDefaultSource.Size = new System.Drawing.Size(186, 32);
			this.lblActionsDefaultSource.TabIndex = 62;
			this.lblActionsDefaultSource.Text = "Standard Datenquelle für Aktionen:";
			this.lblActionsDefaultSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lineGray5
			// 
			this.lineGray5.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray5.Location = new System.Drawing.Point(8, 264);
			this.lineGray5.Name = "lineGray5";
			this.lineGray5.Size = new System.Drawing.Size(344, 1);
			this.lineGray5.TabIndex = 60;
			// 
			// lineWhite5
			// 
			this.lineWhite5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lineWhite5.Location = new System.Drawing.Point(8, 265);
			this.lineWhite5.Name = "lineWhite5";
			this.lineWhite5.Size = new System.Drawing.Size(344, 1);
			this.lineWhite5.TabIndex = 59;
			// 
			// lblContactOptions
			// 
			this.lblContactOptions.AutoSize = true;
			this.lblContactOptions.Location = new System.Drawing.Point(49, 212);
			this.lblContactOptions.Name = "lblContactOptions";
			this.lblContactOptions.Size = new System.Drawing.Size(209, 13);
			this.lblContactOptions.TabIndex = 58;
			this.lblContactOptions.Text = "Einstellungen zur Erstellung von Kontakten";
			// 
			// picContact
			// 
			this.picContact.Image = ((System.Drawing.Image)(resources.GetObject("picContact.Image")));
			this.picContact.Location = new System.Drawing.Point(8, 221);
			this.picContact.Name = "picContact";
			this.picContact.Size = new System.Drawing.Size(29, 29);
			this.picContact.TabIndex = 55;
			this.picContact.TabStop = false;
			// 
			// btnOpenContactOptions
			// 
			this.btnOpenContactOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOpenContactOptions.Location = new System.Drawing.Point(200, 231);
			this.btnOpenContactOptions.Name = "btnOpenContactOptions";
			this.btnOpenContactOptions.Size = new System.Drawing.Size(152, 23);
			this.btnOpenContactOptions.TabIndex = 54;
			this.btnOpenContactOptions.Text = "Kontaktoptionen...";
			this.btnOpenContactOptions.Click += new System.EventHandler(this.btnOpenContactOptions_Click);
			// 
			// lblJournalOptions
			// 
			this.lblJournalOptions.AutoSize = true;
			this.lblJournalOptions.Location = new System.Drawing.Point(49, 144);
			this.lblJournalOptions.Name = "lblJournalOptions";
			this.lblJournalOptions.Size = new System.Drawing.Size(238, 13);
			this.lblJournalOptions.TabIndex = 53;
			this.lblJournalOptions.Text = "Einstellungen zur Erstellung von Journaleinträgen";
			// 
			// lineGray4
			// 
			this.lineGray4.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray4.Location = new System.Drawing.Point(8, 196);
			this.lineGray4.Name = "lineGray4";
			this.lineGray4.Size = new System.Drawing.Size(344, 1);
			this.lineGray4.TabIndex = 52;
			// 
			// lineWhite4
			// 
			this.lineWhite4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lineWhite4.Location = new System.Drawing.Point(8, 197);
			this.lineWhite4.Name = "lineWhite4";
			this.lineWhite4.Size = new System.Drawing.Size(344, 1);
			this.lineWhite4.TabIndex = 51;
			// 
			// picJournal
			// 
			this.picJournal.Image = ((System.Drawing.Image)(resources.GetObject("picJournal.Image")));
			this.picJournal.Location = new System.Drawing.Point(8, 153);
			this.picJournal.Name = "picJournal";
			this.picJournal.Size = new System.Drawing.Size(29, 29);
			this.picJournal.TabIndex = 50;
			this.picJournal.TabStop = false;
			// 
			// btnOpenJournalOptions
			// 
			this.btnOpenJournalOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOpenJournalOptions.Location = new System.Drawing.Point(200, 163);
			this.btnOpenJournalOptions.Name = "btnOpenJournalOptions";
			this.btnOpenJournalOptions.Size = new System.Drawing.Size(152, 23);
			this.btnOpenJournalOptions.TabIndex = 49;
			this.btnOpenJournalOptions.Text = "Journaloptionen...";
			this.btnOpenJournalOptions.Click += new System.EventHandler(this.btnOpenJournalOptions_Click);
			// 
			// lblTaskOptions
			// 
			this.lblTaskOptions.AutoSize = true;
			this.lblTaskOptions.Location = new System.Drawing.Point(49, 78);
			this.lblTaskOptions.Name = "lblTaskOptions";
			this.lblTaskOptions.Size = new System.Drawing.Size(206, 13);
			this.lblTaskOptions.TabIndex = 48;
			this.lblTaskOptions.Text = "Einstellungen zur Erstellung von Aufgaben";
			// 
			// lineGray3
			// 
			this.lineGray3.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray3.Location = new System.Drawing.Point(8, 130);
			this.lineGray3.Name = "lineGray3";
			this.lineGray3.Size = new System.Drawing.Size(344, 1);
			this.lineGray3.TabIndex = 47;
			// 
			// lineWhite3
			// 
			this.lineWhite3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lineWhite3.Location = new System.Drawing.Point(8, 131);
			this.lineWhite3.Name = "lineWhite3";
			this.lineWhite3.Size = new System.Drawing.Size(344, 1);
			this.lineWhite3.TabIndex = 46;
			// 
			// picTask
			// 
			this.picTask.Image = ((System.Drawing.Image)(resources.GetObject("picTask.Image")));
			this.picTask.Location = new System.Drawing.Point(8, 87);
			this.picTask.Name = "picTask";
			this.picTask.Size = new System.Drawing.Size(29, 29);
			this.picTask.TabIndex = 45;
			this.picTask.TabStop = false;
			// 
			// btnOpenTaskOptions
			// 
			this.btnOpenTaskOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOpenTaskOptions.Location = new System.Drawing.Point(200, 97);
			this.btnOpenTaskOptions.Name = "btnOpenTaskOptions";
			this.btnOpenTaskOptions.Size = new System.Drawing.Size(152, 23);
			this.btnOpenTaskOptions.TabIndex = 44;
			this.btnOpenTaskOptions.Text = "Aufgabenoptionen...";
			this.btnOpenTaskOptions.Click += new System.EventHandler(this.btnOpenTaskOptions_Click);
			// 
			// lblAppointmentOptions
			// 
			this.lblAppointmentOptions.AutoSize = true;
			this.lblAppointmentOptions.Location = new System.Drawing.Point(49, 13);
			this.lblAppointmentOptions.Name = "lblAppointmentOptions";
			this.lblAppointmentOptions.Size = new System.Drawing.Size(246, 13);
			this.lblAppointmentOptions.TabIndex = 43;
			this.lblAppointmentOptions.Text = "Einstellungen zur Erstellung von Kalendereinträgen";
			// 
			// lineGray2
			// 
			this.lineGray2.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray2.Location = new System.Drawing.Point(8, 65);
			this.lineGray2.Name = "lineGray2";
			this.lineGray2.Size = new System.Drawing.Size(344, 1);
			this.lineGray2.TabIndex = 42;
			// 
			// lineWhite2
			// 
			this.lineWhite2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lineWhite2.Location = new System.Drawing.Point(8, 66);
			this.lineWhite2.Name = "lineWhite2";
			this.lineWhite2.Size = new System.Drawing.Size(344, 1);
			this.lineWhite2.TabIndex = 41;
			// 
			// picCalendar
			// 
			this.picCalendar.Image = ((System.Drawing.Image)(resources.GetObject("picCalendar.Image")));
			this.picCalendar.Location = new System.Drawing.Point(8, 22);
			this.picCalendar.Name = "picCalendar";
			this.picCalendar.Size = new System.Drawing.Size(29, 29);
			this.picCalendar.TabIndex = 1;
			this.picCalendar.TabStop = false;
			// 
			// btnOpenAppointmentOptions
			// 
			this.btnOpenAppointmentOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOpenAppointmentOptions.Location = new System.Drawing.Point(200, 32);
			this.btnOpenAppointmentOptions.Name = "btnOpenAppointmentOptions";
			this.btnOpenAppointmentOptions.Size = new System.Drawing.Size(152, 23);
			this.btnOpenAppointmentOptions.TabIndex = 0;
			this.btnOpenAppointmentOptions.Text = "Kalenderoptionen...";
			this.btnOpenAppointmentOptions.Click += new System.EventHandler(this.btnOpenAppointmentOptions_Click);
			// 
			// tabOptionsBackUp
			// 
			this.tabOptionsBackUp.BackColor = System.Drawing.Color.White;
			this.tabOptionsBackUp.Controls.Add(this.gbImport);
			this.tabOptionsBackUp.Controls.Add(this.gbExport);
			this.tabOptionsBackUp.Location = new System.Drawing.Point(4, 40);
			this.tabOptionsBackUp.Name = "tabOptionsBackUp";
			this.tabOptionsBackUp.Size = new System.Drawing.Size(360, 337);
			this.tabOptionsBackUp.TabIndex = 3;
			this.tabOptionsBackUp.Text = "Sicherung";
			// 
			// gbImport
			// 
			this.gbImport.Controls.Add(this.llImportOptions);
			this.gbImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbImport.Location = new System.Drawing.Point(8, 131);
			this.gbImport.Name = "gbImport";
			this.gbImport.Size = new System.Drawing.Size(344, 54);
			this.gbImport.TabIndex = 1;
			this.gbImport.TabStop = false;
			this.gbImport.Text = "Importieren";
			// 
			// llImportOptions
			// 
			this.llImportOptions.ActiveLinkColor = System.Drawing.Color.Orange;
			this.llImportOptions.Location = new System.Drawing.Point(8, 25);
			this.llImportOptions.Name = "llImportOptions";
			this.llImportOptions.Size = new System.Drawing.Size(328, 20);
			this.llImportOptions.TabIndex = 3;
			this.llImportOptions.TabStop = true;
			this.llImportOptions.Text = "Einstellungen importieren...";
			this.llImportOptions.VisitedLinkColor = System.Drawing.Color.Purple;
			this.llImportOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llImportOptions_LinkClicked);
			// 
			// gbExport
			// 
			this.gbExport.Controls.Add(this.llExportAllArchivingTemplates);
			this.gbExport.Controls.Add(this.llExportSelectedArchivingTemplates);
			this.gbExport.Controls.Add(this.llExportOptions);
			this.gbExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbExport.Location = new System.Drawing.Point(8, 16);
			this.gbExport.Name = "gbExport";
			this.gbExport.Size = new System.Drawing.Size(344, 104);
			this.gbExport.TabIndex = 0;
			this.gbExport.TabStop = false;
			this.gbExport.Text = "Exportieren";
			// 
			// llExportAllArchivingTemplates
			// 
			this.llExportAllArchivingTemplates.ActiveLinkColor = System.Drawing.Color.Orange;
			this.llExportAllArchivingTemplates.Location = new System.Drawing.Point(8, 75);
			this.llExportAllArchivingTemplates.Name = "llExportAllArchivingTemplates";
			this.llExportAllArchivingTemplates.Size = new System.Drawing.Size(328, 20);
			this.llExportAllArchivingTemplates.TabIndex = 5;
			this.llExportAllArchivingTemplates.TabStop = true;
			this.llExportAllArchivingTemplates.Text = "Alle Archivierungsvorlagen  exportieren...";
			this.llExportAllArchivingTemplates.VisitedLinkColor = System.Drawing.Color.Purple;
			this.llExportAllArchivingTemplates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llExportAllArchivingTemplates_LinkClicked);
			// 
			// llExportSelectedArchivingTemplates
			// 
			this.llExportSelectedArchivingTemplates.ActiveLinkColor = System.Drawing.Color.Orange;
			this.llExportSelectedArchivingTemplates.Location = new System.Drawing.Point(8, 50);
			this.llExportSelectedArchivingTemplates.Name = "llExportSelectedArchivingTemplates";
			this.llExportSelectedArchivingTemplates.Size = new System.Drawing.Size(328, 20);
			this.llExportSelectedArchivingTemplates.TabIndex = 4;
			this.llExportSelectedArchivingTemplates.TabStop = true;
			this.llExportSelectedArchivingTemplates.Text = "Ausgewählte Archivierungsvorlagen  exportieren...";
			this.llExportSelectedArchivingTemplates.VisitedLinkColor = System.Drawing.Color.Purple;
			this.llExportSelectedArchivingTemplates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llExportSelectedArchivingTemplates_LinkClicked);
			// 
			// llExportOptions
			// 
			this.llExportOptions.ActiveLinkColor = System.Drawing.Color.Orange;
			this.llExportOptions.Location = new System.Drawing.Point(8, 25);
			this.llExportOptions.Name = "llExportOptions";
			this.llExportOptions.Size = new System.Drawing.Size(328, 20);
			this.llExportOptions.TabIndex = 3;
			this.llExportOptions.TabStop = true;
			this.llExportOptions.Text = "Einstellungen exportieren...";
			this.llExportOptions.VisitedLinkColor = System.Drawing.Color.Purple;
			this.llExportOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llExportOptions_LinkClicked);
			// 
			// ilIcons
			// 
			this.ilIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lineGray
			// 
			this.lineGray.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray.Location = new System.Drawing.Point(8, 393);
			this.lineGray.Name = "lineGray";
			this.lineGray.Size = new System.Drawing.Size(476, 1);
			this.lineGray.TabIndex = 40;
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = System.Drawing.Color.White;
			this.lineWhite.Location = new System.Drawing.Point(8, 394);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(476, 1);
			this.lineWhite.TabIndex = 39;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(328, 401);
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
			this.btnCancel.Location = new System.Drawing.Point(409, 401);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 37;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// picHeader
			// 
			this.picHeader.BackColor = System.Drawing.Color.White;
			this.picHeader.Image = ((System.Drawing.Image)(resources.GetObject("picHeader.Image")));
			this.picHeader.Location = new System.Drawing.Point(8, 8);
			this.picHeader.Name = "picHeader";
			this.picHeader.Size = new System.Drawing.Size(100, 380);
			this.picHeader.TabIndex = 41;
			this.picHeader.TabStop = false;
			// 
			// btnCopyArchivingTemplate
			// 
			this.btnCopyArchivingTemplate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCopyArchivingTemplate.Location = new System.Drawing.Point(262, 176);
			this.btnCopyArchivingTemplate.Name = "btnCopyArchivingTemplate";
			this.btnCopyArchivingTemplate.Size = new System.Drawing.Size(90, 23);
			this.btnCopyArchivingTemplate.TabIndex = 54;
			this.btnCopyArchivingTemplate.Text = "kopieren";
			this.btnCopyArchivingTemplate.Click += new System.EventHandler(this.btnCopyArchivingTemplate_Click);
			// 
			// frmOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(492, 429);
			this.Controls.Add(this.picHeader);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tcOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Optionen";
			this.tcOptions.ResumeLayout(false);
			this.tabOptionsCommon.ResumeLayout(false);
			this.gbIndex.ResumeLayout(false);
			this.gbLog.ResumeLayout(false);
			this.gbLog.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSelectLogFolder)).EndInit();
			this.tabOptionsArchiving.ResumeLayout(false);
			this.gbFolderNotExisting.ResumeLayout(false);
			this.tabOptionsArchivingTemplates.ResumeLayout(false);
			this.tabOptionsRules.ResumeLayout(false);
			this.tabOptionsAutoArchiving.ResumeLayout(false);
			this.gbFolder.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.gbArchivingTrigger.ResumeLayout(false);
			this.gbArchivingTrigger.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nddArchivingTriggerMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nddArchivingTriggerHours)).EndInit();
			this.tabOptionsActions.ResumeLayout(false);
			this.tabOptionsActions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picContact)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picJournal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picTask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picCalendar)).EndInit();
			this.tabOptionsBackUp.ResumeLayout(false);
			this.gbImport.ResumeLayout(false);
			this.gbExport.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
			this.ResumeLayout(false);

		}
		//*******************************************************************************
		//									EVENTS
		//*******************************************************************************
		private void btnOk_Click(object sender, System.EventArgs e)
		{	
			// OK is refused while logging is on and the name does not point to an existing file.
			// The general tab is shown, the name is selected for correction and a warning explains
			// why. DialogResult stays unset in that case, so the modal dialog remains open.
			try
			{
				if(cbLog.Checked && !File.Exists(txtLogFileName.Text))
				{
					tcOptions.SelectedTab = tabOptionsCommon;
					txtLogFileName.Focus();
					txtLogFileName.SelectAll();
					// The message is built from two localized parts with the file name between
					// them.
					MessageBox.Show(
						Options.resourceManager.GetString("FileNotFound1") +	
						txtLogFileName.Text + 
						Options.resourceManager.GetString("FileNotFound2"),
						Options.resourceManager.GetString("msgWarning"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
				}
				else
				{
					// saveOptions copies every control and list into Options and persists them.
					// Setting DialogResult then ends the caller's ShowDialog call.
					saveOptions();
					DialogResult = DialogResult.OK;
					this.Hide();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnOk_Click", ex);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{			
			try
			{
				// Options is not touched, so the cloned lists edited in the dialog are simply left
				// behind. The designer also gives this button DialogResult.Cancel.
				// The creation settings, the language and an import changed Options' own objects:
				// they are read back from the registry.
				Options.Load();
				this.Hide();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnCancel_Click", ex);
			}
		}

		/// <summary>
		/// This runs on a user pick, and also when setControls first selects the language and when
		/// importOptions sets one. Each of those paths therefore localizes the page a second time.
		/// </summary>
		private void ddLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				int indexFileTypeIndex = ddIndexFileType.SelectedIndex;
				int weekDayIndex = ddArchivingTriggerWeekDay.SelectedIndex;
				int defaultSourceIndex = ddActionsDefaultSource.SelectedIndex;
				languageCode = getLanguageCode(ddLanguage.SelectedIndex);
				localizePage(languageCode);
				// localizePage refills these combos, so their selections are restored.
				ddIndexFileType.SelectedIndex = indexFileTypeIndex;
				ddArchivingTriggerWeekDay.SelectedIndex = weekDayIndex;
				ddActionsDefaultSource.SelectedIndex = defaultSourceIndex;
				// setControls(true) skips its whole body, so values already loaded are not read
				// again from Options; only captions and combo texts change.
				setControls(true);
				this.Refresh();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].ddLanguage_SelectedIndexChanged", ex);
			}
		}

		private void cbLog_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The group box follows the check box. This handler also runs when setControls or
				// importOptions set Checked. So loading with logging on and a non-empty name whose
				// file is gone replaces that name with the default log path at once.
				gbLog.Enabled = cbLog.Checked;
			
				// Only a non-empty name that points to a missing file is replaced; an empty box
				// stays empty. The replacement is talveren.mdb in the user's Personal (Documents)
				// folder. TrimEnd keeps the separator single, so "C:\Docs\" gives
				// "C:\Docs\talveren.mdb".
				if(!File.Exists(txtLogFileName.Text.Trim()) && (txtLogFileName.Text.Trim() != string.Empty) && gbLog.Enabled)
				{
					txtLogFileName.Text = 
						createLogDatabase(Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd('\\') + 
						"\\" + 
						defaultLogFileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].cbLog_CheckedChanged", ex);
			}
		}

		private void llCreateLogFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// A fresh log is built under the chosen name. An existing file there is deleted
				// first, because createLogDatabase leaves any existing file untouched and would
				// keep the old log.
				SaveFileDialog dlgFileName = new SaveFileDialog();
				dlgFileName.FileName = defaultLogFileName;
				dlgFileName.Filter = defaultLogFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;
				
				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					if(File.Exists(dlgFileName.FileName))
					{
						File.Delete(dlgFileName.FileName);
					}

					// The box gets the name that createLogDatabase returns, which can differ from
					// the dialog's name by an appended .mdb.
					txtLogFileName.Text = createLogDatabase(dlgFileName.FileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].llCreateLogFile_LinkClicked", ex);
			}
		}

		private void cbIndex_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The index settings can be edited only while indexing is turned on.
				gbIndex.Enabled = cbIndex.Checked;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].cbIndex_CheckedChanged", ex);
			}
		}

		private void picSelectLogFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlgFileName = new OpenFileDialog();

				// The name stored in Options, not the text box, decides whether the dialog opens
				// on the box's current text. With nothing stored, it opens without a preset name.
				if(Options.appLogFileName != string.Empty)
				{
					dlgFileName.FileName = txtLogFileName.Text;
				}

				dlgFileName.Filter = defaultLogFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;

				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					txtLogFileName.Text = dlgFileName.FileName;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].picSelectLogFolder_Click", ex);
			}
		}

		private void lstArchivingTemplatesContainers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// With a container selected, its templates fill the checked list, each checked by
				// its Visible flag. These are the same template objects the container holds, so
				// edits to them change the container directly.
				if(lstArchivingTemplatesContainers.SelectedIndex > -1)
				{
					lstArchivingTemplates.Items.Clear();

					ArchivingTemplateContainer act = (ArchivingTemplateContainer)lstArchivingTemplatesContainers.SelectedItem;

					foreach(ArchivingTemplate tmpat in act.ArchivingTemplates)
					{
						lstArchivingTemplates.Items.Add(tmpat, tmpat.Visible);
					}

					// Selecting the first template raises the template selection handler. An empty
					// container has no item to select, so the handler is called directly to
					// disable the edit buttons.
					if(lstArchivingTemplates.Items.Count > 0)
					{
						lstArchivingTemplates.SelectedIndex = 0;
					}
					else
					{
						lstArchivingTemplates_SelectedIndexChanged(null, null);
					}

					// A read-only container locks the list, and the block at the end disables
					// every template button to match.
					lstArchivingTemplates.Enabled = !act.ReadOnly;
				}
				else
				{
					lstArchivingTemplates.Items.Clear();
				}

				// The container buttons depend only on whether any container exists. Under the
				// demo license the import button is disabled once one container is listed,
				// matching loadArchivingTemplateContainers, which keeps only the first container.
				if(lstArchivingTemplatesContainers.Items.Count > 0)
				{
					btnRemoveArchivingTemplatesContainer.Enabled = true;
					btnNewArchivingTemplate.Enabled = true;

					if(Options.licenseType == (int)LicenseTypes.demo)
					{
						btnAddArchivingTemplatesContainer.Enabled = false;
					}
				}
				else
				{
					// With no containers there is nothing to add templates to. The new template
					// button is turned off, the template buttons are reset through the handler,
					// and importing a container is allowed again.
					btnRemoveArchivingTemplatesContainer.Enabled = false;
					btnNewArchivingTemplate.Enabled = false;
					lstArchivingTemplates_SelectedIndexChanged(null, null);
					btnAddArchivingTemplatesContainer.Enabled = true;
				}

				if(!lstArchivingTemplates.Enabled)
				{
					btnNewArchivingTemplate.Enabled = false;
					btnEditArchivingTemplate.Enabled = false;
					btnCopyArchivingTemplate.Enabled = false;
					btnRemoveArchivingTemplate.Enabled = false;
					btnMoveUpArchivingTemplate.Enabled = false;
					btnMoveDownArchivingTemplate.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].lstArchivingTemplatesContainer_SelectedIndexChanged", ex);
			}
		}

		private void btnNewArchivingTemplatesContainer_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog dlgTemplateFile = new SaveFileDialog();
				dlgTemplateFile.Filter = defaultTemplateFileFilter;
				dlgTemplateFile.FileName = defaultTemplateContainerFileName;
				dlgTemplateFile.FilterIndex = 0;
				dlgTemplateFile.RestoreDirectory = true;

				if(dlgTemplateFile.ShowDialog() == DialogResult.OK)
				{
					// The new container gets the count plus one as text for its first argument.
					// With two containers listed it gets "3" and is selected at index 2, which
					// shows its templates through the selection handler.
					int range = lstArchivingTemplatesContainers.Items.Count + 1;

					ArchivingTemplateContainer act = new ArchivingTemplateContainer(range.ToString(), dlgTemplateFile.FileName);
					
					lstArchivingTemplatesContainers.Items.Add(act);
					lstArchivingTemplatesContainers.SelectedIndex = range - 1;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnNewArchivingTemplatesContainer_Click", ex);
			}
		}

		private void btnAddArchivingTemplatesContainer_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlgTemplateFile = new OpenFileDialog();

				dlgTemplateFile.Filter = defaultTemplateFileFilter;
				dlgTemplateFile.FilterIndex = 0;
				dlgTemplateFile.RestoreDirectory = true;

				if(dlgTemplateFile.ShowDialog() == DialogResult.OK)
				{
					int range = lstArchivingTemplatesContainers.Items.Count + 1;
					
					ArchivingTemplateContainer act = new ArchivingTemplateContainer(range.ToString(), dlgTemplateFile.FileName);
					// An imported container reads its templates from the chosen file before it is
					// listed; a new container from the save dialog is listed without loading. The
					// default template combo is then rebuilt so the imported templates can be
					// chosen.
					act.Load();
					lstArchivingTemplatesContainers.Items.Add(act);
					lstArchivingTemplatesContainers.SelectedIndex = lstArchivingTemplatesContainers.Items.Count - 1;

					loadDefaultArchivingTemplate();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnAddArchivingTemplatesContainer_Click", ex);
			}
		}

		private void btnRemoveArchivingTemplatesContainer_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstArchivingTemplatesContainers.SelectedIndex > -1)
				{
					// The selection stays at the same position, clamped to the new last index.
					// Removing index 2 of three leaves two items, so index 1 is selected. Removing
					// the only container gives -1, which clears the selection and the template
					// list.
					int lastIndex = lstArchivingTemplatesContainers.SelectedIndex;
					lstArchivingTemplatesContainers.Items.Remove(lstArchivingTemplatesContainers.SelectedItem);
				
					if(lastIndex > (lstArchivingTemplatesContainers.Items.Count - 1))
					{
						lastIndex = lstArchivingTemplatesContainers.Items.Count - 1;
					}
					
					lstArchivingTemplatesContainers.SelectedIndex = lastIndex;

					// The default template combo is rebuilt without the removed container's
					// templates.
					loadDefaultArchivingTemplate();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnRemoveArchivingTemplatesContainer_Click", ex);
			}
		}

		private void lstArchivingTemplates_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The edit, copy and remove buttons depend only on whether the list has items.
				if(lstArchivingTemplates.Items.Count > 0)
				{
					btnEditArchivingTemplate.Enabled = true;
					btnCopyArchivingTemplate.Enabled = true;
					btnRemoveArchivingTemplate.Enabled = true;
				}
				else
				{
					btnEditArchivingTemplate.Enabled = false;
					btnCopyArchivingTemplate.Enabled = false;
					btnRemoveArchivingTemplate.Enabled = false;
				}

				// The move buttons follow the position. With four items, index 0 allows only down,
				// index 3 only up, and indexes 1 and 2 allow both. With one item, or with no
				// selection (index -1), both are off.
				if(lstArchivingTemplates.SelectedIndex == 0 && lstArchivingTemplates.Items.Count > 1)
				{
					btnMoveUpArchivingTemplate.Enabled = false;
					btnMoveDownArchivingTemplate.Enabled = true;
				}
				else if(lstArchivingTemplates.SelectedIndex == (lstArchivingTemplates.Items.Count - 1) && lstArchivingTemplates.Items.Count > 1)
				{
					btnMoveUpArchivingTemplate.Enabled = true;
					btnMoveDownArchivingTemplate.Enabled = false;
				}
				else if(lstArchivingTemplates.SelectedIndex > 0 && lstArchivingTemplates.SelectedIndex < (lstArchivingTemplates.Items.Count - 1))
				{
					btnMoveUpArchivingTemplate.Enabled = true;
					btnMoveDownArchivingTemplate.Enabled = true;
				}
				else
				{
					btnMoveUpArchivingTemplate.Enabled = false;
					btnMoveDownArchivingTemplate.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].lstArchivingTemplates_SelectedIndexChanged", ex);
			}
		}

		private void lstArchivingTemplates_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Acts only while a template is selected. The list's own state has not changed yet, so
			// the new state comes from e.NewValue and is written to the template's Visible flag.
			// The list is then copied into the container, which keeps the change.
			if(lstArchivingTemplates.SelectedIndex > -1)
			{
				if(e.NewValue == CheckState.Checked)
				{
					((ArchivingTemplate)lstArchivingTemplates.Items[e.Index]).Visible = true;
				}
				else
				{
					((ArchivingTemplate)lstArchivingTemplates.Items[e.Index]).Visible = false;
				}

				updateArchivingTemplatesContainer();
			}
		}

		private void btnNewArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A fresh template is edited in frmCategoryOptions and appended only on OK. The
				// container update runs either way and copies the list as it stands into the
				// selected container.
				archivingTemplate = new ArchivingTemplate();
				
				frmCategoryOptions dlgCategoryOptions = new frmCategoryOptions(archivingTemplate);
				
				if(dlgCategoryOptions.ShowDialog() == DialogResult.OK)
				{
					lstArchivingTemplates.Items.Add(archivingTemplate, archivingTemplate.Visible);
				}

				updateArchivingTemplatesContainer();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnNewArchivingTemplate_Click", ex);
			}
		}

		private void btnEditArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstArchivingTemplates.SelectedIndex > -1)
				{
					// The list item itself is handed to the dialog. On OK it is assigned back into
					// its own slot, so the list redraws its text, and then the container is
					// refreshed.
					archivingTemplate = (ArchivingTemplate)lstArchivingTemplates.SelectedItem;

					frmCategoryOptions dlgCategoryOptions = new frmCategoryOptions(archivingTemplate);
				
					if(dlgCategoryOptions.ShowDialog() == DialogResult.OK)
					{
						lstArchivingTemplates.Items[lstArchivingTemplates.SelectedIndex] = archivingTemplate;
					}

					updateArchivingTemplatesContainer();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnEditArchivingTemplate_Click", ex);
			}
		}

		private void btnCopyArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstArchivingTemplates.SelectedIndex > -1)
				{
					// The copy is a clone of the selected template. Its name gets a space and the
					// localized word for copy appended, so "Invoices" becomes "Invoices" plus that
					// word. It is edited in the dialog and appended at the end only on OK.
					archivingTemplate = ((ArchivingTemplate)lstArchivingTemplates.SelectedItem).Clone();
					archivingTemplate.Name = archivingTemplate.Name + " " + Options.resourceManager.GetString("Copy");

					frmCategoryOptions dlgCategoryOptions = new frmCategoryOptions(archivingTemplate);
				
					if(dlgCategoryOptions.ShowDialog() == DialogResult.OK)
					{
						lstArchivingTemplates.Items.Add(archivingTemplate, archivingTemplate.Visible);
					}

					updateArchivingTemplatesContainer();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnCopyArchivingTemplate_Click", ex);
			}
		}

		private void btnRemoveArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstArchivingTemplates.SelectedIndex > -1)
				{
					// Same clamped reselection as for containers: removing the last of three
					// templates selects the new last one, index 1.
					int lastIndex = lstArchivingTemplates.SelectedIndex;
					lstArchivingTemplates.Items.Remove(lstArchivingTemplates.SelectedItem);
				
					if(lastIndex > (lstArchivingTemplates.Items.Count - 1))
					{
						lastIndex = lstArchivingTemplates.Items.Count - 1;
					}
					
					lstArchivingTemplates.SelectedIndex = lastIndex;
					
					updateArchivingTemplatesContainer();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnRemoveArchivingTemplate_Click", ex);
			}
		}

		private void btnMoveUpArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A second reference to the selected item is inserted one slot higher, and then
				// the original, now pushed one place down, is removed. For example, [A, B, C] with
				// C at index 2 becomes [A, C, B, C]. Removing index 3 gives [A, C, B], and index 1
				// is selected. The selection handler keeps this button off at index 0.
				int selIndex = lstArchivingTemplates.SelectedIndex;
				lstArchivingTemplates.Items.Insert(selIndex - 1, lstArchivingTemplates.Items[selIndex]);
				lstArchivingTemplates.Items.RemoveAt(selIndex + 1);
			
				if(selIndex > 0)
				{
					lstArchivingTemplates.SelectedIndex = selIndex - 1;
				}

				updateArchivingTemplatesContainer();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnMoveUpArchivingTemplate_Click", ex);
			}
		}

		private void btnMoveDownArchivingTemplate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The item below is inserted above the selected one, and its old copy, now two
				// places down, is removed. [A, B, C] with A at index 0 becomes [B, A, B, C] and
				// then [B, A, C]. No index is set here; the handler is called directly to update
				// the move buttons.
				int selIndex = lstArchivingTemplates.SelectedIndex;
				lstArchivingTemplates.Items.Insert(selIndex, lstArchivingTemplates.Items[selIndex + 1]);
				lstArchivingTemplates.Items.RemoveAt(selIndex + 2);
				
				lstArchivingTemplates_SelectedIndexChanged(null, null);

				updateArchivingTemplatesContainer();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnMoveDownArchivingTemplate_Click", ex);
			}
		}

		private void ddDefaultArchivingTemplate_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			try
			{
				// SelectionChangeCommitted is raised only by user picks, not by the SelectedItem
				// assignments in loadDefaultArchivingTemplate, so this field changes only when the
				// user chooses.
				defaultArchivingTemplate = (ArchivingTemplate)ddDefaultArchivingTemplate.SelectedItem;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].ddDefaultArchivingTemplate_SelectionChangeCommitted", ex);
			}
		}

		private void lstRules_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Edit and remove depend on the list having items, not on a selection; both
				// handlers check the selection themselves.
				if(lstRules.Items.Count > 0)
				{
					btnEditRule.Enabled = true;
					btnRemoveRule.Enabled = true;
				}
				else
				{
					btnEditRule.Enabled = false;
					btnRemoveRule.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].lstRules_SelectedIndexChanged", ex);
			}
		}

		private void btnNewRule_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The rule dialog is offered every template from every container listed in this
				// dialog, in container order, including templates not yet saved.
				ArrayList archivingTemplates = new ArrayList();

				foreach(ArchivingTemplateContainer act in lstArchivingTemplatesContainers.Items)
				{
					archivingTemplates.AddRange(act.ArchivingTemplates);
				}

				archivingRule = new ArchivingRule();

				frmRuleOptions dlgRuleOptions = new frmRuleOptions(archivingRule, archivingTemplates);

				if(dlgRuleOptions.ShowDialog() == DialogResult.OK)
				{
					lstRules.Items.Add(archivingRule);

					// Ggf. bei geöffneten AutoArchivierungs Eigenschaften die Regelchekbox aktualisieren
					lstAutoArchiveFolders_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnNewRule_Click", ex);
			}
		}

		private void btnEditRule_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstRules.SelectedIndex > -1)
				{
					ArrayList archivingTemplates = new ArrayList();
				
					foreach(ArchivingTemplateContainer container in lstArchivingTemplatesContainers.Items)
					{
						archivingTemplates.AddRange(container.ArchivingTemplates);
					}

					// The selected rule object itself is edited. On OK it is reassigned into its
					// slot so the list shows its new text. Auto-archive folders match rules by
					// Name when their checklist is built.
					archivingRule = (ArchivingRule)lstRules.SelectedItem;
				
					frmRuleOptions dlgRuleOptions = new frmRuleOptions(archivingRule, archivingTemplates);
				
					if(dlgRuleOptions.ShowDialog() == DialogResult.OK)
					{
						lstRules.Items[lstRules.SelectedIndex] = archivingRule;
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnEditRule_Click", ex);
			}
		}

		private void btnRemoveRule_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstRules.SelectedIndex > -1)
				{
					// Removal reselects the same position, clamped to the new end as for
					// templates. With no selection, the localized warning read by localizePage is
					// shown.
					int lastIndex = lstRules.SelectedIndex;
					lstRules.Items.Remove(lstRules.SelectedItem);
				
					if(lastIndex > (lstRules.Items.Count - 1))
					{
						lastIndex = lstRules.Items.Count - 1;
					}
				
					lstRules.SelectedIndex = lastIndex;

					// Ggf. bei geöffneten AutoArchivierungs Eigenschaften die Regelchekbox aktualisieren
					lstAutoArchiveFolders_SelectedIndexChanged(null, null);
				}
				else
				{
					MessageBox.Show(errSelectRuleWarning);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnRemoveRule_Click", ex);
			}
		}

		private void lstAutoArchiveFolders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Selecting a folder loads its settings into the auto-archive controls. Each
				// listed rule is added to the checklist and is checked when the folder holds a
				// rule with the same Name. For example, folder rules named "Spam" and "Bills"
				// check exactly those two entries.
				if(lstAutoArchiveFolders.SelectedIndex > -1)
				{
					btnRemoveAutoArchiveFolder.Enabled = true;
					gbRules.Enabled = true;
					gbArchivingTrigger.Enabled = true;

					CheckState cs = CheckState.Unchecked;

					clstArchivingRules.Items.Clear();
				
					foreach(ArchivingRule listedRule in lstRules.Items)
					{
						cs = CheckState.Unchecked;
					
						foreach(ArchivingRule folderRule in ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).Rules)
						{
							if(listedRule.Name == folderRule.Name)
							{
								cs = CheckState.Checked;
								break;
							}
						}

						clstArchivingRules.Items.Add(listedRule, cs);
					}
				
					// Setting a radio raises rbArchivingTrigger_CheckedChanged, which writes the
					// trigger back to this folder and enables the schedule and folder controls. A
					// stored value that matches no case leaves the radios as they were.
					switch(((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTrigger)
					{
						case (int)ArchivingTriggers.itemAdd:
							rbArchivingTrigger_ItemAdd.Checked = true;
							break;
						case (int)ArchivingTriggers.outLookEnd:
							rbArchivingTrigger_OutlookEnd.Checked = true;
							break;
						case (int)ArchivingTriggers.schedule:
							rbArchivingTrigger_Schedule.Checked = true;
							break;
					}

					// A trigger can be chosen only once at least one rule is checked for the
					// folder.
					if(clstArchivingRules.CheckedItems.Count > 0)
					{
						gbArchivingTrigger.Enabled = true;
					}
					else
					{
						gbArchivingTrigger.Enabled = false;
					}
				
					// The spinner and check box assignments can raise handlers that write into the
					// selected folder, which is already this folder, so its own values are written
					// back. Weekday index 0 is every day, and 1 to 7 are Monday to Sunday. An hour
					// above 23 or a minute above 59 makes NumericUpDown throw; the catch logs it
					// and the later lines are skipped.
					ddArchivingTriggerWeekDay.SelectedIndex = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerWeekDay;
					nddArchivingTriggerHours.Value = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerHours;
					nddArchivingTriggerMinutes.Value = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerMinutes;
					cbIncludeSubFolders.Checked = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).IncludeSubFolders;
					cbUseOutlookFolders.Checked = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).UseOutlookFolders;
				}
				else
				{
					// Without a selection the folder controls are off and the checklist is empty.
					// This also covers the empty list after loading or removal.
					btnRemoveAutoArchiveFolder.Enabled = false;
					gbRules.Enabled = false;
					clstArchivingRules.Items.Clear();
					gbArchivingTrigger.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].lstAutoArchiveFolders_SelectedIndexChanged", ex);
			}
		}

		private void btnNewAutoArchiveFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Outlook's folder picker returns null when the user cancels. A chosen folder is
				// recorded by its name and by its EntryID and StoreID, which identify it in its
				// store. Selecting the new entry loads its initial settings into the controls.
				Microsoft.Office.Interop.Outlook.MAPIFolder folder = 
					((Microsoft.Office.Interop.Outlook._NameSpace)((Microsoft.Office.Interop.Outlook._Application)Connect.ApplicationObject).GetNamespace("MAPI")).PickFolder();
			
				// Ordner auswählen
				if(folder != null)
				{
					AutoArchiveFolder newAutoAF = new AutoArchiveFolder();
					newAutoAF.Name = folder.Name;
					newAutoAF.EntryID = folder.EntryID;
					newAutoAF.StoreID = folder.StoreID;

					lstAutoArchiveFolders.Items.Add(newAutoAF);
					lstAutoArchiveFolders.SelectedIndex = lstAutoArchiveFolders.Items.Count - 1;

					newAutoAF = null;
					folder = null;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnNewAutoArchiveFolder_Click", ex);
			}
		}

		private void btnRemoveAutoArchiveFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(lstAutoArchiveFolders.SelectedIndex > -1)
				{
					// Same clamped reselection as the other lists. With no folder selected, a
					// localized warning is shown.
					int lastIndex = lstAutoArchiveFolders.SelectedIndex;
					lstAutoArchiveFolders.Items.Remove(lstAutoArchiveFolders.SelectedItem);

					if(lastIndex > (lstAutoArchiveFolders.Items.Count - 1))
					{
						lastIndex = lstAutoArchiveFolders.Items.Count - 1;
					}

					lstAutoArchiveFolders.SelectedIndex = lastIndex;
				}
				else
				{
					MessageBox.Show(Options.resourceManager.GetString("errSelectAutoArchivFolderWarning"));
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnRemoveAutoArchiveFolder_Click", ex);
			}
		}

		/// <summary>
		/// gbRules is enabled only while a folder is selected, so SelectedItem is set whenever the
		/// user can reach this handler. ItemCheck fires before the check state changes, so the
		/// changed rule is taken from e: it leaves the folder's rule list and, when checked, joins
		/// it again. Rules are matched by Name, as in lstAutoArchiveFolders_SelectedIndexChanged.
		/// </summary>
		private void clstArchivingRules_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				ArrayList folderRules = ((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).Rules;
				// The loop walks a copy from ToArray, because folderRules changes while it runs.
				// For example, with folder rules [R1, R2], unchecking R2 removes it and leaves
				// [R1], and checking R3 then gives [R1, R3]. Removing by name first keeps a rule
				// from being stored twice.
				foreach(ArchivingRule folderRule in folderRules.ToArray())
				{
					if(folderRule.Name == ((ArchivingRule)clstArchivingRules.Items[e.Index]).Name) folderRules.Remove(folderRule);
				}
				if(e.NewValue == CheckState.Checked) folderRules.Add(clstArchivingRules.Items[e.Index]);

				// As in the selection handler, the trigger group is enabled only while the folder
				// has at least one rule.
				if(folderRules.Count > 0)
				{
					gbArchivingTrigger.Enabled = true;
				}
				else
				{
					gbArchivingTrigger.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].clstArchivingRules_ItemCheck", ex);
			}

		}

		private void rbArchivingTrigger_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Both the cleared and the set radio raise this handler, so it reads the checked
				// state of all three rather than the sender. Archiving on new messages uses
				// neither the time nor the folder options. Archiving when Outlook closes uses only
				// the folder options, and the schedule uses all of them. It writes into the
				// selected folder, so it relies on a selection.
				if(rbArchivingTrigger_ItemAdd.Checked)
				{
					((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTrigger = (int)ArchivingTriggers.itemAdd;
					ddArchivingTriggerWeekDay.Enabled = false;
					nddArchivingTriggerHours.Enabled = false;
					nddArchivingTriggerMinutes.Enabled = false;
					gbFolder.Enabled = false;
				}
				else if(rbArchivingTrigger_OutlookEnd.Checked)
				{
					((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTrigger = (int)ArchivingTriggers.outLookEnd;
					ddArchivingTriggerWeekDay.Enabled = false;
					nddArchivingTriggerHours.Enabled = false;
					nddArchivingTriggerMinutes.Enabled = false;
					gbFolder.Enabled = true;
				}
				else if(rbArchivingTrigger_Schedule.Checked)
				{
					((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTrigger = (int)ArchivingTriggers.schedule;
					ddArchivingTriggerWeekDay.Enabled = true;
					nddArchivingTriggerHours.Enabled = true;
					nddArchivingTriggerMinutes.Enabled = true;
					gbFolder.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].rbArchivingTrigger_CheckedChanged", ex);
			}
		}

		/// <summary>
		/// Stores the combo index: 0 for every day and 1 to 7 for Monday to Sunday, in the order
		/// localizePage fills the combo. Programmatic selection does not raise this event.
		/// </summary>
		private void ddArchivingTriggerWeekDay_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerWeekDay = ddArchivingTriggerWeekDay.SelectedIndex;
		}

		/// <summary>
		/// The spinner's decimal becomes an int from 0 to 23, the designer's range.
		/// </summary>
		private void nddArchivingTriggerHours_ValueChanged(object sender, System.EventArgs e)
		{
			((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerHours = Convert.ToInt32(nddArchivingTriggerHours.Value);
		}

		/// <summary>
		/// The minute spinner's range is 0 to 59.
		/// </summary>
		private void nddArchivingTriggerMinutes_ValueChanged(object sender, System.EventArgs e)
		{
			((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).ArchivingTriggerMinutes = Convert.ToInt32(nddArchivingTriggerMinutes.Value);
		}

		/// <summary>
		/// Like the trigger handlers, this writes straight into the selected folder clone. It also
		/// runs when the selection handler loads a folder's value.
		/// </summary>
		private void cbIncludeSubFolders_CheckedChanged(object sender, System.EventArgs e)
		{
			((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).IncludeSubFolders = cbIncludeSubFolders.Checked;
		}

		/// <summary>
		/// Same pattern for keeping the Outlook folder structure when archiving.
		/// </summary>
		private void cbUseOutlookFolders_CheckedChanged(object sender, System.EventArgs e)
		{
			((AutoArchiveFolder)lstAutoArchiveFolders.SelectedItem).UseOutlookFolders = cbUseOutlookFolders.Checked;
		}

		private void btnOpenAppointmentOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The appointment settings object and a type name go to the shared planer dialog.
				// Its result is not read here, and saveOptions later stores appointmentCreation in
				// Options.
				frmPlanerOptions dlgNewAppointmentOptions = 
					new frmPlanerOptions(appointmentCreation, "Appointment");

				dlgNewAppointmentOptions.ShowDialog();
				dlgNewAppointmentOptions = null;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnOpenAppointmentOptions_Click", ex);
			}
		}

		private void btnOpenTaskOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same dialog for tasks, with the type name Task.
				frmPlanerOptions dlgNewTaskOptions = 
					new frmPlanerOptions(taskCreation, "Task");

				dlgNewTaskOptions.ShowDialog();
				dlgNewTaskOptions = null;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnOpenTaskOptions_Click", ex);
			}
		}

		private void btnOpenJournalOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same dialog for journal entries, with the type name Journal.
				frmPlanerOptions dlgNewJournalOptions = 
					new frmPlanerOptions(journalCreation, "Journal");

				dlgNewJournalOptions.ShowDialog();
				dlgNewJournalOptions = null;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnOpenJournalOptions_Click", ex);
			}
		}

		private void btnOpenContactOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Contact settings use their own dialog, and its result is likewise not read.
				frmContactOptions dlgNewContactOptions = 
					new frmContactOptions(contactCreation);

				dlgNewContactOptions.ShowDialog();
				dlgNewContactOptions = null;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].btnOpenContactOptions_Click", ex);
			}
		}

		private void llExportOptions_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// fileName stays empty when the dialog is cancelled, so nothing is exported.
				string fileName = "";

				SaveFileDialog dlgFileName = new SaveFileDialog();

				dlgFileName.FileName = defaultOptionsFileName;
				dlgFileName.Filter = defaultOptionsFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;
				
				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					fileName = dlgFileName.FileName;
				}

				if(fileName != string.Empty)
				{
					exportOptions(fileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].llExportOptions_LinkClicked", ex);
			}
		}

		private void llExportSelectedArchivingTemplates_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The export runs only after OK with a non-empty name, and its return value is not
				// used.
				string fileName = "";
				SaveFileDialog dlgFileName = new SaveFileDialog();

				dlgFileName.FileName = defaultTemplateContainerFileName;
				dlgFileName.Filter = defaultTemplateFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;
				
				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					fileName = dlgFileName.FileName;
					
					if(fileName != string.Empty)
					{
						exportSelectedArchivingTemplates(fileName);
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].llExportSelectedArchivingTemplates_LinkClicked", ex);
			}
		}

		private void llExportAllArchivingTemplates_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Same flow as the selected-templates export, but the templates of every container
				// are written.
				string fileName = "";
				
				SaveFileDialog dlgFileName = new SaveFileDialog();

				dlgFileName.FileName = defaultTemplateContainerFileName;
				dlgFileName.Filter = defaultTemplateFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;
				
				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					fileName = dlgFileName.FileName;
					
					if(fileName != string.Empty)
					{
						exportAllArchivingTemplates(fileName);
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].llExportAllArchivingTemplates_LinkClicked", ex);
			}
		}

		private void llImportOptions_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The import runs only for a chosen file that exists.
				string fileName = "";				
				OpenFileDialog dlgFileName = new OpenFileDialog();
				dlgFileName.Filter = defaultOptionsFileFilter;
				dlgFileName.FilterIndex = 0;
				dlgFileName.RestoreDirectory = true;
				
				if(dlgFileName.ShowDialog() == DialogResult.OK)
				{
					fileName = dlgFileName.FileName;

					if(File.Exists(fileName))
					{
						importOptions(fileName);
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].llImportOptions_LinkClicked", ex);
			}
		}
		//*******************************************************************************
		//									PRIVATE
		//*******************************************************************************
		private void localizePage(string languageCode)
		{
			// Setting the UI culture makes the ResourceManager look up strings for that language.
			// CreateSpecificCulture turns a neutral code such as "de" into a specific culture such
			// as "de-DE", and lookups fall back through the neutral to the invariant resources.
			// The manager is stored in Options, so every later GetString call uses the new
			// language.
			FileInfo fileInfo;

			try
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(languageCode);
				// The base name must match the embedded resource "talveren.Localization".
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

				fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
				
				// The help file lies beside the add-in assembly, with a per-language file name
				// taken from the resources.
				Options.helpFileName = fileInfo.Directory.ToString() + "\\" + Options.resourceManager.GetString("helpFileName");
				
				// frmOptions
				this.Text = Options.resourceManager.GetString("frmOptions");

				// defaultLogFileFilter is static, so its new value is also seen outside this
				// instance.
				defaultLogFileFilter = Options.resourceManager.GetString("defaultLogFileFilter");
				defaultTemplateFileFilter = Options.resourceManager.GetString("defaultTemplateFileFilter");
				defaultOptionsFileFilter = Options.resourceManager.GetString("defaultOptionsFileFilter");
				defaultOptionsFileName = Options.resourceManager.GetString("defaultOptionsFileName");
				defaultTemplateContainerFileName = Options.resourceManager.GetString("defaultTemplateContainerFileName");

				errSelectRuleWarning = Options.resourceManager.GetString("errSelectRuleWarning");

				// Buttons
				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");

				// tabOptionsCommon
				tabOptionsCommon.Text = Options.resourceManager.GetString("tabOptionsCommon");
				
				// Language
				lblLanguage.Text = Options.resourceManager.GetString("lblLanguage");
				
				// Log
				cbLog.Text = Options.resourceManager.GetString("cbLog");
				lblLogFileName.Text = Options.resourceManager.GetString("lblLogFileName");
				llCreateLogFile.Text = Options.resourceManager.GetString("llCreateLogFile");
				cbLogBody.Text = Options.resourceManager.GetString("cbLogBody");
				
				// Index
				cbIndex.Text = Options.resourceManager.GetString("cbIndex");

				// Filetype
				lblIndexFileType.Text = Options.resourceManager.GetString("lblIndexFileType");
				
				// ddIndexFileType
				ddIndexFileType.Items.Clear();
				// Item order defines the index stored in Options.indexFileType: 0 text, 1 CSV, 2
				// HTML, 3 XML. Clearing the items drops the selection, which callers restore.
				ddIndexFileType.Items.Add(Options.resourceManager.GetString("FiletypeTXT"));
				ddIndexFileType.Items.Add(Options.resourceManager.GetString("FiletypeCSV"));
				ddIndexFileType.Items.Add(Options.resourceManager.GetString("FiletypeHTML"));
				ddIndexFileType.Items.Add(Options.resourceManager.GetString("FiletypeXML"));
				
				// tabOptionsArchiving
				tabOptionsArchiving.Text = Options.resourceManager.GetString("tabOptionsArchiving");
				cbSetEmailDate.Text = Options.resourceManager.GetString("cbSetEmailDate");
				cbFlagStatus.Text = Options.resourceManager.GetString("cbFlagStatus");
				cbCheckIdentity.Text = Options.resourceManager.GetString("cbCheckIdentity");  
				gbFolderNotExisting.Text = Options.resourceManager.GetString("gbFolderNotExisting");
				rbFolderWarning.Text = Options.resourceManager.GetString("rbFolderWarning");
				rbCreateFolder.Text = Options.resourceManager.GetString("rbCreateFolder");

				// tabOptionsArchivingTemplates
				tabOptionsArchivingTemplates.Text = Options.resourceManager.GetString("tabOptionsArchivingTemplates");
				lblArchivingTemplatesContainers.Text = Options.resourceManager.GetString("lblArchivingTemplatesContainers");
				lblArchivingTemplates.Text = Options.resourceManager.GetString("lblArchivingTemplates");
				lblDefaultArchivingTemplate.Text = Options.resourceManager.GetString("lblDefaultArchivingTemplate");
				btnNewArchivingTemplatesContainer.Text = Options.resourceManager.GetString("btnNewArchivingTemplatesContainer");
				btnAddArchivingTemplatesContainer.Text = Options.resourceManager.GetString("btnAddArchivingTemplatesContainer");
				btnRemoveArchivingTemplatesContainer.Text = Options.resourceManager.GetString("btnRemoveArchivingTemplatesContainer");
				lblDefaultArchivingTemplate.Text = Options.resourceManager.GetString("lblDefaultArchivingTemplate");
				btnNewArchivingTemplate.Text = Options.resourceManager.GetString("btnNewArchivingTemplate");
				btnEditArchivingTemplate.Text = Options.resourceManager.GetString("btnEditArchivingTemplate");
				btnCopyArchivingTemplate.Text = Options.resourceManager.GetString("btnCopyArchivingTemplate");
				btnRemoveArchivingTemplate.Text = Options.resourceManager.GetString("btnRemoveArchivingTemplate");
				btnMoveUpArchivingTemplate.Text = Options.resourceManager.GetString("btnMoveUpArchivingTemplate");
				btnMoveDownArchivingTemplate.Text = Options.resourceManager.GetString("btnMoveDownArchivingTemplate");

				// tabOptionsRules
				tabOptionsRules.Text = Options.resourceManager.GetString("tabOptionsRules");
				lblRules.Text = Options.resourceManager.GetString("lblRules");
				btnNewRule.Text = Options.resourceManager.GetString("btnNewRule");
				btnEditRule.Text = Options.resourceManager.GetString("btnEditRule");
				btnRemoveRule.Text = Options.resourceManager.GetString("btnRemoveRule");					
				
				// tabOptionsAutoArchiving
				tabOptionsAutoArchiving.Text = Options.resourceManager.GetString("tabOptionsAutoArchiving");
				lblAutoArchiveFolders.Text = Options.resourceManager.GetString("lblAutoArchiveFolders");
				btnNewAutoArchiveFolder.Text = Options.resourceManager.GetString("btnNewAutoArchiveFolder");
				btnRemoveAutoArchiveFolder.Text = Options.resourceManager.GetString("btnRemoveAutoArchiveFolder");
				// The rules group reuses the rules tab caption.
				gbRules.Text = Options.resourceManager.GetString("tabOptionsRules");
				gbArchivingTrigger.Text = Options.resourceManager.GetString("gbArchivingTrigger");
				rbArchivingTrigger_ItemAdd.Text = Options.resourceManager.GetString("rbArchivingTrigger_ItemAdd");
				rbArchivingTrigger_Schedule.Text = Options.resourceManager.GetString("rbArchivingTrigger_Schedule");
				rbArchivingTrigger_OutlookEnd.Text = Options.resourceManager.GetString("rbArchivingTrigger_OutlookEnd");

				// The order must match the stored ArchivingTriggerWeekDay: index 0 is every day,
				// then Monday to Sunday.
				ddArchivingTriggerWeekDay.Items.Clear();
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Everyday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Monday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Tuesday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Wednesday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Thursday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Friday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Saturday"));
				ddArchivingTriggerWeekDay.Items.Add(Options.resourceManager.GetString("Sunday"));

				cbIncludeSubFolders.Text = Options.resourceManager.GetString("cbIncludeSubFolders");
				cbUseOutlookFolders.Text = Options.resourceManager.GetString("cbUseOutlookFolders");
				
				// tabOptionsActions
				tabOptionsActions.Text = Options.resourceManager.GetString("tabOptionsActions");
				lblAppointmentOptions.Text = Options.resourceManager.GetString("lblAppointmentOptions");
				lblTaskOptions.Text = Options.resourceManager.GetString("lblTaskOptions");
				lblJournalOptions.Text = Options.resourceManager.GetString("lblJournalOptions");
				lblContactOptions.Text = Options.resourceManager.GetString("lblContactOptions");
				btnOpenAppointmentOptions.Text = Options.resourceManager.GetString("btnOpenAppointmentOptions");
				btnOpenTaskOptions.Text = Options.resourceManager.GetString("btnOpenTaskOptions");
				btnOpenJournalOptions.Text = Options.resourceManager.GetString("btnOpenJournalOptions");
				btnOpenContactOptions.Text = Options.resourceManager.GetString("btnOpenContactOptions");

				lblActionsDefaultSource.Text = Options.resourceManager.GetString("lblActionsDefaultSource");
				ddActionsDefaultSource.Items.Clear();
				// Index 0 is e-mail and index 1 is the clipboard, as stored in
				// Options.actionsDefaultSource.
				ddActionsDefaultSource.Items.Add(Options.resourceManager.GetString("actionsDefaultSource_Email"));
				ddActionsDefaultSource.Items.Add(Options.resourceManager.GetString("actionsDefaultSource_Clipboard"));
				
				// tabOptionsBackup
				tabOptionsBackUp.Text = Options.resourceManager.GetString("tabOptionsBackUp");
				gbExport.Text = Options.resourceManager.GetString("gbExport");
				llExportOptions.Text = Options.resourceManager.GetString("llExportOptions");
				llExportSelectedArchivingTemplates.Text = Options.resourceManager.GetString("llExportSelectedArchivingTemplates");
				llExportAllArchivingTemplates.Text = Options.resourceManager.GetString("llExportAllArchivingTemplates");
				gbImport.Text = Options.resourceManager.GetString("gbImport");
				llImportOptions.Text = Options.resourceManager.GetString("llImportOptions");

			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].localizePage", ex);
			}
			finally
			{
				fileInfo = null;
			}
		}

		public void setHelp()
		{
			try
			{
				// HelpNamespace takes Options.helpFileName at this moment, so setHelp must follow
				// localizePage, and importOptions calls it again after relocalizing. Pressing F1
				// on a control with a keyword opens that topic; elsewhere the form's index topic
				// is used.
				helpProvider.HelpNamespace = Options.helpFileName;
				helpProvider.SetShowHelp(this, true);
				helpProvider.SetHelpKeyword(this, "options_index.htm");
				helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);

				// tabOptionsCommon
				// Language
				helpProvider.SetShowHelp(ddLanguage, true);
				helpProvider.SetHelpKeyword(ddLanguage, "optionsGeneral.htm#topic1");
				helpProvider.SetHelpNavigator(ddLanguage, HelpNavigator.Topic);
			
				// Log
				helpProvider.SetShowHelp(cbLog, true);
				helpProvider.SetHelpKeyword(cbLog, "optionsGeneral.htm#topic2");
				helpProvider.SetHelpNavigator(cbLog, HelpNavigator.Topic);

				helpProvider.SetShowHelp(gbLog, true);
				helpProvider.SetHelpKeyword(gbLog, "optionsGeneral.htm#topic2");
				helpProvider.SetHelpNavigator(gbLog, HelpNavigator.Topic);

				// Index
				helpProvider.SetShowHelp(cbIndex, true);
				helpProvider.SetHelpKeyword(cbIndex, "optionsGeneral.htm#topic3");
				helpProvider.SetHelpNavigator(cbIndex, HelpNavigator.Topic);

				helpProvider.SetShowHelp(gbIndex, true);
				helpProvider.SetHelpKeyword(gbIndex, "optionsGeneral.htm#topic3");
				helpProvider.SetHelpNavigator(gbIndex, HelpNavigator.Topic);


				// tabOptionsArchiving
				helpProvider.SetShowHelp(cbSetEmailDate, true);
				helpProvider.SetHelpKeyword(cbSetEmailDate, "optionsArchiving.htm#topic1");
				helpProvider.SetHelpNavigator(cbSetEmailDate, HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbFlagStatus, true);
				helpProvider.SetHelpKeyword(cbFlagStatus, "optionsArchiving.htm#topic2");
				helpProvider.SetHelpNavigator(cbFlagStatus, HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbCheckIdentity, true);
				helpProvider.SetHelpKeyword(cbCheckIdentity, "optionsArchiving.htm#topic3");
				helpProvider.SetHelpNavigator(cbCheckIdentity, HelpNavigator.Topic);  

				helpProvider.SetShowHelp(gbFolderNotExisting, true);
				helpProvider.SetHelpKeyword(gbFolderNotExisting, "optionsArchiving.htm#topic4");
				helpProvider.SetHelpNavigator(gbFolderNotExisting, HelpNavigator.Topic);

				// tabOptionsArchivingTemplates
				helpProvider.SetShowHelp(lstArchivingTemplatesContainers, true);
				helpProvider.SetHelpKeyword(lstArchivingTemplatesContainers, "optionsTemplate1.htm");
				helpProvider.SetHelpNavigator(lstArchivingTemplatesContainers, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(btnNewArchivingTemplatesContainer, true);
				helpProvider.SetHelpKeyword(btnNewArchivingTemplatesContainer, "optionsTemplate1.htm#topic1");
				helpProvider.SetHelpNavigator(btnNewArchivingTemplatesContainer, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnAddArchivingTemplatesContainer, true);
				helpProvider.SetHelpKeyword(btnAddArchivingTemplatesContainer, "optionsTemplate1.htm#topic2");
				helpProvider.SetHelpNavigator(btnAddArchivingTemplatesContainer, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnRemoveArchivingTemplatesContainer, true);
				helpProvider.SetHelpKeyword(btnRemoveArchivingTemplatesContainer, "optionsTemplate1.htm#topic3");
				helpProvider.SetHelpNavigator(btnRemoveArchivingTemplatesContainer, HelpNavigator.Topic);

				helpProvider.SetShowHelp(lstArchivingTemplates, true);
				helpProvider.SetHelpKeyword(lstArchivingTemplates, "optionsTemplate1.htm#topic7");
				helpProvider.SetHelpNavigator(lstArchivingTemplates, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnNewArchivingTemplate, true);
				helpProvider.SetHelpKeyword(btnNewArchivingTemplate, "optionsTemplate1.htm#topic4");
				helpProvider.SetHelpNavigator(btnNewArchivingTemplate, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnEditArchivingTemplate, true);
				helpProvider.SetHelpKeyword(btnEditArchivingTemplate, "optionsTemplate1.htm#topic5");
				helpProvider.SetHelpNavigator(btnEditArchivingTemplate, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnRemoveArchivingTemplate, true);
				helpProvider.SetHelpKeyword(btnRemoveArchivingTemplate, "optionsTemplate1.htm#topic6");
				helpProvider.SetHelpNavigator(btnRemoveArchivingTemplate, HelpNavigator.Topic);

				// Both move buttons share one help topic.
				helpProvider.SetShowHelp(btnMoveUpArchivingTemplate, true);
				helpProvider.SetHelpKeyword(btnMoveUpArchivingTemplate, "optionsTemplate1.htm#topic8");
				helpProvider.SetHelpNavigator(btnMoveUpArchivingTemplate, HelpNavigator.Topic);
			
				helpProvider.SetShowHelp(btnMoveDownArchivingTemplate, true);
				helpProvider.SetHelpKeyword(btnMoveDownArchivingTemplate, "optionsTemplate1.htm#topic8");
				helpProvider.SetHelpNavigator(btnMoveDownArchivingTemplate, HelpNavigator.Topic);

				helpProvider.SetShowHelp(ddDefaultArchivingTemplate, true);
				helpProvider.SetHelpKeyword(ddDefaultArchivingTemplate, "optionsTemplate1.htm#topic9");
				helpProvider.SetHelpNavigator(ddDefaultArchivingTemplate, HelpNavigator.Topic);
			
				// tabOptionsRules
				helpProvider.SetShowHelp(lstRules, true);
				helpProvider.SetHelpKeyword(lstRules, "optionsRules.htm");
				helpProvider.SetHelpNavigator(lstRules, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnNewRule, true);
				helpProvider.SetHelpKeyword(btnNewRule, "optionsRules.htm#topic1");
				helpProvider.SetHelpNavigator(btnNewRule, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnEditRule, true);
				helpProvider.SetHelpKeyword(btnEditRule, "optionsRules.htm#topic2");
				helpProvider.SetHelpNavigator(btnEditRule, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnRemoveRule, true);
				helpProvider.SetHelpKeyword(btnRemoveRule, "optionsRules.htm#topic3");
				helpProvider.SetHelpNavigator(btnRemoveRule, HelpNavigator.Topic);

				// tabOptionsAutoArchiving
				helpProvider.SetShowHelp(lstAutoArchiveFolders, true);
				helpProvider.SetHelpKeyword(lstAutoArchiveFolders, "optionsAutoarchiving.htm");
				helpProvider.SetHelpNavigator(lstAutoArchiveFolders, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnNewAutoArchiveFolder, true);
				helpProvider.SetHelpKeyword(btnNewAutoArchiveFolder, "optionsAutoarchiving.htm#topic1");
				helpProvider.SetHelpNavigator(btnNewAutoArchiveFolder, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnRemoveAutoArchiveFolder, true);
				helpProvider.SetHelpKeyword(btnRemoveAutoArchiveFolder, "optionsAutoarchiving.htm#topic3");
				helpProvider.SetHelpNavigator(btnRemoveAutoArchiveFolder, HelpNavigator.Topic);

				helpProvider.SetShowHelp(clstArchivingRules, true);
				helpProvider.SetHelpKeyword(clstArchivingRules, "optionsAutoarchiving.htm#topic4");
				helpProvider.SetHelpNavigator(clstArchivingRules, HelpNavigator.Topic);

				helpProvider.SetShowHelp(gbArchivingTrigger, true);
				helpProvider.SetHelpKeyword(gbArchivingTrigger, "optionsAutoarchiving.htm#topic5");
				helpProvider.SetHelpNavigator(gbArchivingTrigger, HelpNavigator.Topic);

				// tabOptionsActions
				helpProvider.SetShowHelp(btnOpenAppointmentOptions, true);
				helpProvider.SetHelpKeyword(btnOpenAppointmentOptions, "optionsActionsCalendar.htm");
				helpProvider.SetHelpNavigator(btnOpenAppointmentOptions, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(btnOpenTaskOptions, true);
				helpProvider.SetHelpKeyword(btnOpenTaskOptions, "optionsActionsTask.htm");
				helpProvider.SetHelpNavigator(btnOpenTaskOptions, HelpNavigator.Topic);

				helpProvider.SetShowHelp(btnOpenJournalOptions, true);
				helpProvider.SetHelpKeyword(btnOpenJournalOptions, "optionsActionsJournal.htm");
				helpProvider.SetHelpNavigator(btnOpenJournalOptions, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(btnOpenContactOptions, true);
				helpProvider.SetHelpKeyword(btnOpenContactOptions, "optionsActionsContact.htm");
				helpProvider.SetHelpNavigator(btnOpenContactOptions, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(ddActionsDefaultSource, true);
				helpProvider.SetHelpKeyword(ddActionsDefaultSource, "optionsActionsDefaultSource.htm");
				helpProvider.SetHelpNavigator(ddActionsDefaultSource, HelpNavigator.Topic);

				// tabOptionsBackup
				helpProvider.SetShowHelp(gbExport, true);
				// The export group and the options export link share one topic. The import group
				// and its link share another.
				helpProvider.SetHelpKeyword(gbExport, "optionsBackUp.htm#topic1");
				helpProvider.SetHelpNavigator(gbExport, HelpNavigator.Topic);

				helpProvider.SetShowHelp(gbImport, true);
				helpProvider.SetHelpKeyword(gbImport, "optionsBackUp.htm#topic4");
				helpProvider.SetHelpNavigator(gbImport, HelpNavigator.Topic);
			
				helpProvider.SetShowHelp(llExportOptions, true);
				helpProvider.SetHelpKeyword(llExportOptions, "optionsBackUp.htm#topic1");
				helpProvider.SetHelpNavigator(llExportOptions, HelpNavigator.Topic);
			
				helpProvider.SetShowHelp(llExportSelectedArchivingTemplates, true);
				helpProvider.SetHelpKeyword(llExportSelectedArchivingTemplates, "optionsBackUp.htm#topic2");
				helpProvider.SetHelpNavigator(llExportSelectedArchivingTemplates, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(llExportAllArchivingTemplates, true);
				helpProvider.SetHelpKeyword(llExportAllArchivingTemplates, "optionsBackUp.htm#topic3");
				helpProvider.SetHelpNavigator(llExportAllArchivingTemplates, HelpNavigator.Topic);
				
				helpProvider.SetShowHelp(llImportOptions, true);
				helpProvider.SetHelpKeyword(llImportOptions, "optionsBackUp.htm#topic4");
				helpProvider.SetHelpNavigator(llImportOptions, HelpNavigator.Topic);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].setHelp", ex);
			}
		}
		
		private void setControls(bool languageChanged)
		{
			try
			{
				// All work is inside this branch, so only the constructor's call with false loads
				// values. Language changes pass true and leave the edited controls as they are.
				if(!languageChanged)
				{
					// tabOptionsCommon
					// Languages
					ddLanguage.Items.Clear();
					ddLanguage.Items.Add("English");
					ddLanguage.Items.Add("Deutsch");
					ddLanguage.Items.Add("Français");
					// Setting the index raises ddLanguage_SelectedIndexChanged, which localizes
					// the page again.
					ddLanguage.SelectedIndex = getLanguageIndex(languageCode);
				
					if(Options.licenseType == (int)LicenseTypes.demo)
					{
						// The demo license forces logging and indexing off and locks their
						// controls.
						cbLog.Checked = false;
						cbLog.Enabled = false;
						cbLog.Checked = false;
						cbLogBody.Enabled = false;
						gbLog.Enabled = false;
						txtLogFileName.Text = "";
						gbIndex.Enabled = false;
						cbIndex.Enabled = false;
						cbIndex.Checked = false;
					}
					else
					{
						cbLog.Checked = Options.log;
						cbLog.Enabled = true;
						cbLogBody.Checked = Options.logBody;
						cbLogBody.Enabled = true;
						gbLog.Enabled = Options.log;
						txtLogFileName.Text = Options.appLogFileName;

						// Indexing is offered only when CD burning is enabled in Options.
						if(Options.cdBurning)
						{
							gbIndex.Enabled = Options.index;
							cbIndex.Enabled = true;
							cbIndex.Checked = Options.index;
						}
						else
						{
							gbIndex.Enabled = false;
							cbIndex.Enabled = false;
							cbIndex.Checked = false;
						}
					}

					// Filetype
					if(Options.indexFileType > -1)
					{
						// A value of -1 means no type is stored, and the first entry, text, is
						// used.
						ddIndexFileType.SelectedIndex = Options.indexFileType;
					}
					else
					{
						ddIndexFileType.SelectedIndex = 0;
					}
			
					// tabOptionsArchiving
					cbSetEmailDate.Checked = Options.setEmailDate;
					cbFlagStatus.Checked = Options.setFlagStatus;
					cbCheckIdentity.Checked = Options.checkIdentity;

					if(Options.createArchiveFolder)
					{
						// The two radios form one setting: create the folder when true, otherwise
						// warn.
						rbCreateFolder.Checked = true;
					}
					else
					{
						rbFolderWarning.Checked = true;
					}

					// tabOptionsActions
					// Default Erstellungsoptionen
					appointmentCreation = Options.appointmentCreation;
					// The creation settings come from Options here and go back there in
					// saveOptions.
					taskCreation = Options.taskCreation;
					journalCreation = Options.journalCreation;					  
					contactCreation = Options.contactCreation;

					// Valid values are 0 and 1, the two items localizePage adds. Any other value
					// makes the combo throw; the catch logs it and the rest of this method is
					// skipped.
					ddActionsDefaultSource.SelectedIndex = Options.actionsDefaultSource;
					
					// The default must be set before loadDefaultArchivingTemplate runs, because it
					// compares each template's Name with it.
					defaultArchivingTemplate = Options.defaultArchivingTemplate;
					loadDefaultArchivingTemplate();

					// Für die Demoversion frame blockieren wenn Regeln, Autoarchiv, Aktionen
					// nicht unterstützt werden
					if(Options.licenseType == (int)LicenseTypes.demo)
					{
						// Demo users see only the general, archiving and template tabs.
						tcOptions.TabPages.Remove(tabOptionsRules);
						tcOptions.TabPages.Remove(tabOptionsAutoArchiving);
						tcOptions.TabPages.Remove(tabOptionsActions);
						tcOptions.TabPages.Remove(tabOptionsBackUp);
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].setControls", ex);
			}
		}
		
		private string getLanguageCode(int Index)
		{
			string languageCode = "";

			try
			{
				// Index to code: 0 en, 1 de, 2 fr, 3 es, 4 it, and anything else en. ddLanguage
				// lists three languages, so an unselected combo, index -1, also gives en.
				switch(Index)
				{
					case 0:
						languageCode = "en";
						break;
					case 1:
						languageCode = "de";
						break;
					case 2:
						languageCode = "fr";
						break;
					case 3:
						languageCode = "es";
						break;
					case 4:
						languageCode = "it";
						break;
					default:
						languageCode = "en";
						break;
				}
			
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].getLanguageCode", ex);
			}

			return languageCode;
		}

		private int getLanguageIndex(string languageCode)
		{
			int index = 0;

			try
			{
				// The inverse of getLanguageCode: "fr" gives 2, and an unknown code such as "pt"
				// gives 0, English.
				switch(languageCode)
				{
					case "en":
						index = 0;
						break;
					case "de":
						index = 1;
						break;
					case "fr":
						index = 2;
						break;
					case "es":
						index = 3;
						break;
					case "it":
						index = 4;
						break;
					default:
						index = 0;
						break;
				}
			
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].getLanguageIndex", ex);
			}

			return index;
		}

		private void saveOptions()
		{
			try
			{
				// The language and the single-value settings come straight from the controls.
				Options.languageCode = getLanguageCode(ddLanguage.SelectedIndex);
				Options.log = cbLog.Checked;
				Options.logBody = cbLogBody.Checked;
				Options.appLogFileName = txtLogFileName.Text;
				Options.index = cbIndex.Checked;
				Options.indexFileType = ddIndexFileType.SelectedIndex;
				Options.setEmailDate = cbSetEmailDate.Checked;
				Options.setFlagStatus = cbFlagStatus.Checked;
				Options.checkIdentity = cbCheckIdentity.Checked;
				Options.createArchiveFolder = rbCreateFolder.Checked;
	
				// Both lists are rebuilt from the dialog's containers, so Options now holds the
				// dialog's edited clones. archivingTemplates is the flat concatenation of every
				// container's templates, in list order.
				Options.archivingTemplateContainers.Clear();
				Options.archivingTemplates.Clear();

				foreach(ArchivingTemplateContainer act in lstArchivingTemplatesContainers.Items)
				{
					Options.archivingTemplateContainers.Add(act);
					Options.archivingTemplates.AddRange(act.ArchivingTemplates);
				}

				// Default Vorlage speichern
				Options.defaultArchivingTemplate = defaultArchivingTemplate;

				// Rules and auto-archive folders are likewise replaced as a whole by the dialog's
				// objects.
				Options.archivingRules.Clear();

				foreach(ArchivingRule rule in lstRules.Items)
				{
					Options.archivingRules.Add(rule);
				}

				Options.autoArchiveFolders.Clear();
				
				foreach(AutoArchiveFolder autoAF in lstAutoArchiveFolders.Items)
				{
					Options.autoArchiveFolders.Add(autoAF);
				}

				// Default Erstellungsoptionen
				Options.appointmentCreation = appointmentCreation;
				Options.taskCreation = taskCreation;
				Options.journalCreation = journalCreation;
				Options.contactCreation = contactCreation;

				Options.actionsDefaultSource = ddActionsDefaultSource.SelectedIndex;
				
				// Persisting is left to Options.Save, once every field is assigned.
				Options.Save();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].saveOptions", ex);
			}
		}

		public void updateArchivingTemplatesContainer()
		{
			try
			{
				// Copies the template list, in its current order, into the selected container, so
				// additions, removals, moves and check changes reach the container. The default
				// combo is then rebuilt to match. With no container selected, nothing is copied.
				if(lstArchivingTemplatesContainers.SelectedIndex > -1)
				{
					((ArchivingTemplateContainer)lstArchivingTemplatesContainers.SelectedItem).ArchivingTemplates.Clear();
					((ArchivingTemplateContainer)lstArchivingTemplatesContainers.SelectedItem).ArchivingTemplates.AddRange(lstArchivingTemplates.Items);
					
					loadDefaultArchivingTemplate();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].updateArchivingTemplatesContainer", ex);
			}
		}

		public void loadDefaultArchivingTemplate()
		{
			try
			{
				// The combo is refilled from every container. The selection moves to each template
				// whose Name equals the default's Name, so with two templates of that name the
				// later one is selected. defaultArchivingTemplate is read for each template, so it
				// must be set whenever any template exists.
				ddDefaultArchivingTemplate.Items.Clear();
				ddDefaultArchivingTemplate.Text = "";

				foreach(ArchivingTemplateContainer act in lstArchivingTemplatesContainers.Items)
				{
					foreach(ArchivingTemplate at in act.ArchivingTemplates)
					{
						ddDefaultArchivingTemplate.Items.Add(at);

						if(at.Name == defaultArchivingTemplate.Name)
						{
							ddDefaultArchivingTemplate.SelectedItem = at;
						}
					}
				}

				// An empty combo is disabled rather than left selectable.
				if(ddDefaultArchivingTemplate.Items.Count > 0)
				{
					ddDefaultArchivingTemplate.Enabled = true;
				}
				else
				{
					ddDefaultArchivingTemplate.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].loadDefaultArchivingTemplate", ex);
			}
		}

		public void loadArchivingTemplateContainers(ArrayList archivingTemplateContainers)
		{
			try
			{
				// Each container is cloned, so dialog edits leave the Options objects alone until
				// saveOptions puts the clones in their place. Under the demo license the loop
				// stops after the first container.
				lstArchivingTemplatesContainers.Items.Clear();

				foreach(ArchivingTemplateContainer act in archivingTemplateContainers)
				{
					lstArchivingTemplatesContainers.Items.Add(act.Clone());

					if(Options.licenseType == (int)LicenseTypes.demo)
					{
						break;
					}
				}

				if(lstArchivingTemplatesContainers.Items.Count > 0)
				{
					// Selecting the first container fills the template list through its selection
					// handler.
					lstArchivingTemplatesContainers.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].loadArchivingTemplateContainers", ex);
			}
		}

		public void loadRules(ArrayList ruleItems)
		{
			try
			{
				// Rules are cloned for the same reason as containers.
				lstRules.Items.Clear();

				foreach(ArchivingRule rule in ruleItems)
				{
					lstRules.Items.Add(rule.Clone());
				}

				if(lstRules.Items.Count > 0)
				{
					lstRules.SelectedIndex = 0;
				}

				// Called directly because an empty list raises no selection event, yet the edit
				// buttons still need updating.
				lstRules_SelectedIndexChanged(null, null);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].loadRules", ex);
			}
		}

		private void loadAutoArchivFolders(ArrayList autoArchiveFolders)
		{
			try
			{
				// Folders are cloned too. The handler call at the end covers the empty case; with
				// a non-empty list the handler runs twice with the same result.
				lstAutoArchiveFolders.Items.Clear();

				foreach(AutoArchiveFolder autoAF in autoArchiveFolders)
				{
					lstAutoArchiveFolders.Items.Add(autoAF.Clone());
				}

				if(lstAutoArchiveFolders.Items.Count > 0)
				{
					lstAutoArchiveFolders.SelectedIndex = 0;
				}

				lstAutoArchiveFolders_SelectedIndexChanged(null, null);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].loadAutoArchivFolders", ex);
			}
		}

		private void addTreeNode(TreeNodeCollection treeNode, Microsoft.Office.Interop.Outlook.Folders folders)
		{
			TreeNode newTreeNode;
			int childTreeNodeIndex;

			try
			{
				// Outlook folder collections are indexed from 1, so the loop runs from 1 to Count.
				// Only mail folders become nodes, tagged with their EntryID and using images 0 and
				// 1 of the tree's image list. Subfolders of a folder that holds another item type
				// are not visited.
				for(int a = 1; a <= folders.Count; a ++)
				{
					if(folders[a].DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
					{
						newTreeNode = new TreeNode(folders[a].Name);
						newTreeNode.Tag = folders[a].EntryID.ToString();
						newTreeNode.ImageIndex = 0;
						newTreeNode.SelectedImageIndex = 1;
						
						treeNode.Add(newTreeNode);
						
						// The new node's index is taken right after it is added, so the recursion
						// fills that node's children.
						childTreeNodeIndex = treeNode.Count - 1;

						if(folders[a].Folders.Count > 0)
						{
							addTreeNode(treeNode[childTreeNodeIndex].Nodes, folders[a].Folders);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// An exception ends the current level. It is logged, and the nodes added so far
				// remain.
				Log.writeError("[frmOptions].addTreeNode", ex);
			}
		}

		/// <summary>
		/// Appends ".mdb" only when the lower-cased name contains no ".mdb" at all. For example,
		/// "C:\Logs\archive" becomes "C:\Logs\archive.mdb" and "Log.MDB" stays as it is. A new log
		/// is a copy of talveren.mdx from Options.applicationPath. An existing file is kept
		/// unchanged, so a caller that wants an empty log must delete the old file first. The name
		/// is returned even if the copy failed, so it can point to a file that does not exist.
		/// </summary>
		public static string createLogDatabase(string fileName)
		{
			try
			{
				// LastIndexOf on the lower-cased name returns -1 only when ".mdb" appears nowhere,
				// so "my.mdb.bak" is also left unchanged.
				if(fileName.ToLower().LastIndexOf(".mdb") == -1)
				{
					fileName = fileName + ".mdb";
				}

				// File.Copy without overwrite is reached only for a name that does not exist yet,
				// and a failed copy is logged.
				if(!File.Exists(fileName))
				{
					// erstelle eine neue mdb logdatei
					File.Copy(Options.applicationPath + "\\" + "talveren.mdx", fileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].createLogDatabase", ex);
			}

			return fileName;
		}

		public void exportOptions(string fileName)
		{
			try
			{
				// The values come from the dialog's controls and lists rather than from Options,
				// so edits not yet saved are exported. Booleans are written by ToString as True or
				// False, which Convert.ToBoolean in importOptions reads back.
				XmlTextWriter xmlTW = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
				xmlTW.Formatting = System.Xml.Formatting.Indented;
				xmlTW.WriteStartDocument();
				xmlTW.WriteStartElement("talveren");
				xmlTW.WriteElementString("LanguageCode", getLanguageCode(ddLanguage.SelectedIndex));
				xmlTW.WriteElementString("Log", cbLog.Checked.ToString());
				xmlTW.WriteElementString("LogBody", cbLogBody.Checked.ToString());
				xmlTW.WriteElementString("Logfile", txtLogFileName.Text.Trim());
				xmlTW.WriteElementString("Index", cbIndex.Checked.ToString());
				xmlTW.WriteElementString("IndexFileType", ddIndexFileType.SelectedIndex.ToString());
				xmlTW.WriteElementString("ActionsDefaultSource", ddActionsDefaultSource.SelectedIndex.ToString());
				xmlTW.WriteElementString("SetEmaildate", cbSetEmailDate.Checked.ToString());
				xmlTW.WriteElementString("SetFlag", cbFlagStatus.Checked.ToString());
				xmlTW.WriteElementString("CheckIdentity", cbCheckIdentity.Checked.ToString());
				xmlTW.WriteElementString("CreateArchiveFolder", rbCreateFolder.Checked.ToString());

				// Each creation block uses the element names that importOptions switches on.
				xmlTW.WriteStartElement("Appointment");
				xmlTW.WriteElementString("UseEmailSubjectForSubject", appointmentCreation.useEmailSubject.ToString());
				xmlTW.WriteElementString("UseEmailSenderForSubject", appointmentCreation.useEmailSender.ToString());
				xmlTW.WriteElementString("Body", appointmentCreation.bodyText);
				xmlTW.WriteElementString("AddEmailAddressToBody", appointmentCreation.addEmailAddress.ToString());
				xmlTW.WriteElementString("AddArchiveFolderLinkToBody", appointmentCreation.addArchiveFolderLink.ToString());
				xmlTW.WriteElementString("AddEmailBodyToBody", appointmentCreation.addBodyText.ToString());
				xmlTW.WriteElementString("AddAttachments", appointmentCreation.addAttachments.ToString());
				xmlTW.WriteElementString("ShowItem", appointmentCreation.showItem.ToString());
				xmlTW.WriteEndElement();
				
				xmlTW.WriteStartElement("Task");
				xmlTW.WriteElementString("UseEmailSubjectForSubject", taskCreation.useEmailSubject.ToString());
				xmlTW.WriteElementString("UseEmailSenderForSubject", taskCreation.useEmailSender.ToString());
				xmlTW.WriteElementString("Body", taskCreation.bodyText);
				xmlTW.WriteElementString("AddEmailAddressToBody", taskCreation.addEmailAddress.ToString());
				xmlTW.WriteElementString("AddArchiveFolderLinkToBody", taskCreation.addArchiveFolderLink.ToString());
				xmlTW.WriteElementString("AddEmailBodyToBody", taskCreation.addBodyText.ToString());
				xmlTW.WriteElementString("AddAttachments", taskCreation.addAttachments.ToString());
				xmlTW.WriteElementString("ShowItem", taskCreation.showItem.ToString());
				xmlTW.WriteEndElement();
				
				xmlTW.WriteStartElement("Journal");
				xmlTW.WriteElementString("UseEmailSubjectForSubject", journalCreation.useEmailSubject.ToString());
				xmlTW.WriteElementString("UseEmailSenderForSubject", journalCreation.useEmailSender.ToString());
				xmlTW.WriteElementString("Body", journalCreation.bodyText);
				xmlTW.WriteElementString("AddEmailAddressToBody", journalCreation.addEmailAddress.ToString());
				xmlTW.WriteElementString("AddArchiveFolderLinkToBody", journalCreation.addArchiveFolderLink.ToString());
				xmlTW.WriteElementString("AddEmailBodyToBody", journalCreation.addBodyText.ToString());
				xmlTW.WriteElementString("AddAttachments", journalCreation.addAttachments.ToString());
				xmlTW.WriteElementString("ShowItem", journalCreation.showItem.ToString());
				xmlTW.WriteEndElement();

				xmlTW.WriteStartElement("Contact");
				xmlTW.WriteElementString("PhoneTags", contactCreation.PhoneTags);
				xmlTW.WriteElementString("MobileTags", contactCreation.MobileTags);
				xmlTW.WriteElementString("FaxTags", contactCreation.FaxTags);
				xmlTW.WriteElementString("EmailTags", contactCreation.EmailTags);
				xmlTW.WriteElementString("WebTags", contactCreation.WebTags);
				xmlTW.WriteElementString("ShowItem", contactCreation.showItem.ToString());
				xmlTW.WriteEndElement();

				// Every container is written with its FileName and its full templates, including
				// Visible and LogFileName.
				xmlTW.WriteStartElement("Container");

				foreach(ArchivingTemplateContainer act in lstArchivingTemplatesContainers.Items)
				{
					xmlTW.WriteStartElement("ArchivingTemplatesContainer");
					xmlTW.WriteElementString("FileName", act.FileName);

					xmlTW.WriteStartElement("ArchivingTemplates");

					foreach(ArchivingTemplate at in act.ArchivingTemplates)
					{
						xmlTW.WriteStartElement("ArchivingTemplate");
						xmlTW.WriteElementString("Name", at.Name);
						xmlTW.WriteElementString("Visible", at.Visible.ToString());
						xmlTW.WriteElementString("ArchiveFiletype", at.FileType.ToString());
						// Trailing backslashes are dropped from paths, so "C:\Archive\" is written
						// as "C:\Archive".
						xmlTW.WriteElementString("Path", at.EmailPath.TrimEnd('\\'));
						xmlTW.WriteElementString("Filename", at.EmailFileName.Trim());
						xmlTW.WriteElementString("VariableCaption", at.VariableCaption.Trim());
						xmlTW.WriteElementString("ArchiveEmail", at.ArchiveEmail.ToString());
						xmlTW.WriteElementString("ArchiveAttachment", at.ArchiveAttachment.ToString());
						xmlTW.WriteElementString("AttachmentPath", at.AttachmentPath.Trim());
						xmlTW.WriteElementString("LogFileName", at.LogFileName.Trim());
						xmlTW.WriteElementString("CreateAttachmentLink", at.CreateAttachmentLink.ToString());
						xmlTW.WriteElementString("ProposedValues", at.ProposedValues.TrimEnd('\\'));
						xmlTW.WriteElementString("AddArchivingFoldersToProposedValues", at.ProposedValuesAddArchivingFolder.ToString());
						xmlTW.WriteElementString("DeleteMail", at.DeleteMail.ToString());
						xmlTW.WriteElementString("CreateTask", at.CreateTask.ToString());
						xmlTW.WriteElementString("CreateJournal", at.CreateJournal.ToString());
						xmlTW.WriteElementString("StartProgram", at.StartProgram.ToString());
						xmlTW.WriteElementString("ProgramPath", at.ProgramPath.Trim());
						xmlTW.WriteElementString("ProgramParams", at.ProgramParams.Trim());
						xmlTW.WriteElementString("ProgramStartType", at.ProgramStartType.ToString());
						xmlTW.WriteEndElement();
					}
					
					xmlTW.WriteEndElement();
					xmlTW.WriteEndElement();
				}

				xmlTW.WriteEndElement();

				xmlTW.WriteStartElement("ArchivingRules");
				
				foreach(ArchivingRule ar in lstRules.Items)
				{
					xmlTW.WriteStartElement("ArchivingRule");
					xmlTW.WriteElementString("Name", ar.Name);
					xmlTW.WriteElementString("ExecuteAll", ar.ExecuteAll.ToString());
					xmlTW.WriteElementString("SenderPattern", ar.SenderPattern);
					xmlTW.WriteElementString("RecipientPattern", ar.RecipientPattern);
					xmlTW.WriteElementString("SubjectPattern", ar.SubjectPattern);
					xmlTW.WriteElementString("BodyPattern", ar.BodyPattern);
					xmlTW.WriteElementString("AttachmentPattern", ar.AttachmentPattern);
					xmlTW.WriteElementString("ItemTypePattern", ar.ItemTypePattern);
					xmlTW.WriteElementString("ReadState", ar.ReadState.ToString());

					// A rule refers to its template by Name, or by an empty string when it has
					// none. importOptions looks the name up among the imported templates.
					if(ar.ArchivingTemplate != null)
					{
						xmlTW.WriteElementString("ArchivingTemplate", ar.ArchivingTemplate.Name);
					}
					else
					{
						xmlTW.WriteElementString("ArchivingTemplate", "");
					}
				
					xmlTW.WriteEndElement();
				}

				xmlTW.WriteEndElement();

				xmlTW.WriteStartElement("AutoArchiveFolders");

				foreach(AutoArchiveFolder autoAF in lstAutoArchiveFolders.Items)
				{
					xmlTW.WriteStartElement("AutoArchiveFolder");
					xmlTW.WriteElementString("Name", autoAF.Name);
					xmlTW.WriteElementString("EntryID", autoAF.EntryID);
					xmlTW.WriteElementString("StoreID", autoAF.StoreID);
					xmlTW.WriteElementString("ArchivingTrigger", autoAF.ArchivingTrigger.ToString());
					xmlTW.WriteElementString("ArchivingTriggerWeekDay", autoAF.ArchivingTriggerWeekDay.ToString());
					xmlTW.WriteElementString("ArchivingTriggerHours", autoAF.ArchivingTriggerHours.ToString());
					xmlTW.WriteElementString("ArchivingTriggerMinutes", autoAF.ArchivingTriggerMinutes.ToString());
					xmlTW.WriteElementString("IncludeSubFolders", autoAF.IncludeSubFolders.ToString());
					xmlTW.WriteElementString("UseOutlookFolders", autoAF.UseOutlookFolders.ToString());

					// A folder lists its rules by Name only, and the import resolves them against
					// the imported rules.
					xmlTW.WriteStartElement("ArchivingRules");

					foreach(ArchivingRule rule in autoAF.Rules)
					{
						xmlTW.WriteElementString("ArchivingRule", rule.Name);
					}

					xmlTW.WriteEndElement();

					xmlTW.WriteEndElement();
				}

				xmlTW.WriteEndElement();

				// Closes the root element before the writer is closed.
				xmlTW.WriteEndElement();

				xmlTW.Close();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].exportOptions", ex);
			}
		}
			
		/// <summary>
		/// Writes only the templates of the selected container, as a flat list under
		/// talveren/ArchivingTemplates with no container FileName. With no container selected, the
		/// loop throws, the localized error is shown and false is returned.
		/// </summary>
		public bool exportSelectedArchivingTemplates(string fileName)
		{
			bool exportOK = true;

			try
			{
				XmlTextWriter xmlTW = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
				xmlTW.Formatting = System.Xml.Formatting.Indented;
				xmlTW.WriteStartDocument();
				xmlTW.WriteStartElement("talveren");

				xmlTW.WriteStartElement("ArchivingTemplates");

				// Unlike exportOptions, this list has no Visible and no LogFileName element.
				foreach(ArchivingTemplate at in ((ArchivingTemplateContainer)lstArchivingTemplatesContainers.SelectedItem).ArchivingTemplates)
				{
					xmlTW.WriteStartElement("ArchivingTemplate");
					xmlTW.WriteElementString("Name", at.Name);
					xmlTW.WriteElementString("ArchiveFiletype", at.FileType.ToString());
					xmlTW.WriteElementString("Path", at.EmailPath.TrimEnd('\\'));
					xmlTW.WriteElementString("Filename", at.EmailFileName.Trim());
					xmlTW.WriteElementString("VariableCaption", at.VariableCaption.Trim());
					xmlTW.WriteElementString("ArchiveEmail", at.ArchiveEmail.ToString());
					xmlTW.WriteElementString("ArchiveAttachment", at.ArchiveAttachment.ToString());
					xmlTW.WriteElementString("AttachmentPath", at.AttachmentPath.Trim());
					xmlTW.WriteElementString("CreateAttachmentLink", at.CreateAttachmentLink.ToString());
					xmlTW.WriteElementString("ProposedValues", at.ProposedValues.TrimEnd('\\'));
					xmlTW.WriteElementString("AddArchivingFoldersToProposedValues", at.ProposedValuesAddArchivingFolder.ToString());
					xmlTW.WriteElementString("DeleteMail", at.DeleteMail.ToString());
					xmlTW.WriteElementString("CreateTask", at.CreateTask.ToString());
					xmlTW.WriteElementString("CreateJournal", at.CreateJournal.ToString());
					xmlTW.WriteElementString("StartProgram", at.StartProgram.ToString());
					xmlTW.WriteElementString("ProgramPath", at.ProgramPath.Trim());
					xmlTW.WriteElementString("ProgramParams", at.ProgramParams.Trim());
					xmlTW.WriteElementString("ProgramStartType", at.ProgramStartType.ToString());
					xmlTW.WriteEndElement();
				}
	
				xmlTW.WriteEndElement();
				xmlTW.Close();
			}
			catch
			{
				// Any failure, including a missing selection, is reported with a localized message
				// instead of being logged.
				exportOK = false;
				MessageBox.Show(Options.resourceManager.GetString("exportSelectedArchivingTemplates"));
			}

			return exportOK;
		}

		public bool exportAllArchivingTemplates(string fileName)
		{
			bool exportOK = true;

			try
			{
				XmlTextWriter xmlTW = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
				xmlTW.Formatting = System.Xml.Formatting.Indented;
				xmlTW.WriteStartDocument();
				xmlTW.WriteStartElement("talveren");

				xmlTW.WriteStartElement("ArchivingTemplates");

				// The templates of all containers are written in container order into one flat
				// list. LogFileName is included here, Visible is not.
				foreach(ArchivingTemplateContainer act in lstArchivingTemplatesContainers.Items)
				{
					foreach(ArchivingTemplate at in act.ArchivingTemplates)
					{
						xmlTW.WriteStartElement("ArchivingTemplate");
						xmlTW.WriteElementString("Name", at.Name);
						xmlTW.WriteElementString("ArchiveFiletype", at.FileType.ToString());
						xmlTW.WriteElementString("Path", at.EmailPath.TrimEnd('\\'));
						xmlTW.WriteElementString("Filename", at.EmailFileName.Trim());
						xmlTW.WriteElementString("VariableCaption", at.VariableCaption.Trim());
						xmlTW.WriteElementString("ArchiveEmail", at.ArchiveEmail.ToString());
						xmlTW.WriteElementString("ArchiveAttachment", at.ArchiveAttachment.ToString());
						xmlTW.WriteElementString("AttachmentPath", at.AttachmentPath.Trim());
						xmlTW.WriteElementString("LogFileName", at.LogFileName.Trim());
						xmlTW.WriteElementString("CreateAttachmentLink", at.CreateAttachmentLink.ToString());
						xmlTW.WriteElementString("ProposedValues", at.ProposedValues.TrimEnd('\\'));
						xmlTW.WriteElementString("AddArchivingFoldersToProposedValues", at.ProposedValuesAddArchivingFolder.ToString());
						xmlTW.WriteElementString("DeleteMail", at.DeleteMail.ToString());
						xmlTW.WriteElementString("CreateTask", at.CreateTask.ToString());
						xmlTW.WriteElementString("CreateJournal", at.CreateJournal.ToString());
						xmlTW.WriteElementString("StartProgram", at.StartProgram.ToString());
						xmlTW.WriteElementString("ProgramPath", at.ProgramPath.Trim());
						xmlTW.WriteElementString("ProgramParams", at.ProgramParams.Trim());
						xmlTW.WriteElementString("ProgramStartType", at.ProgramStartType.ToString());
						xmlTW.WriteEndElement();
					}
				}
			
				xmlTW.WriteEndElement();
				xmlTW.WriteEndElement();
				xmlTW.Close();
			}
			catch
			{
				// The link handler ignores the returned flag, so this message is the only sign of
				// failure.
				exportOK = false;
				MessageBox.Show(Options.resourceManager.GetString("exportAllArchivingTemplates"));
			}

			return exportOK;
		}

		public void importOptions(string fileName)
		{
			try
			{
				// XML Datei für die Import öffnen
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, external resources that the file refers to, such as a DTD, are
				// not fetched.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(fileName);
				XmlNodeList nodes;
				// Each single-value setting is applied only when its element is present.
				// GetElementsByTagName searches the whole tree, and the first match is used.
				// Convert.ToBoolean accepts True or False in any case; other text throws, and the
				// catch logs it and skips everything after.
				XmlElement xmlElemRoot = xmlDoc.DocumentElement;

				ArrayList importedTemplates = new ArrayList();
				

				// allgemeine Einstellungen
				// Sprache
				nodes = xmlElemRoot.GetElementsByTagName("LanguageCode");
							
				if(nodes.Count > 0)
				{
					// Setting the index raises the language handler. localizePage then runs again
					// with the imported language, and setHelp rebinds the help file.
					ddLanguage.SelectedIndex = getLanguageIndex(nodes[0].InnerText.Trim());
				}
				
				// Sprache aktualisieren
				localizePage(getLanguageCode(ddLanguage.SelectedIndex));
				// Hilfeeinstellungen
				setHelp();

				// Log
				nodes = xmlElemRoot.GetElementsByTagName("Log");
							
				if(nodes.Count > 0)
				{
					cbLog.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}

				nodes = xmlElemRoot.GetElementsByTagName("LogBody");
			
				if(nodes.Count > 0)
				{
					cbLogBody.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}

				nodes = xmlElemRoot.GetElementsByTagName("Logfile");
							
				if(nodes.Count > 0)
				{
					txtLogFileName.Text = nodes[0].InnerText.Trim();
				}
				
				// Index
				nodes = xmlElemRoot.GetElementsByTagName("Index");
							
				if(nodes.Count > 0)
				{
					cbIndex.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}

				// Index Filetype
				nodes = xmlElemRoot.GetElementsByTagName("IndexFileType");
							
				if(nodes.Count > 0)
				{
					// The number is used as a combo index, so a value outside the combo's range
					// throws.
					ddIndexFileType.SelectedIndex = Convert.ToInt32(nodes[0].InnerText.Trim());
				}
				
				// Default Aktion
				nodes = xmlElemRoot.GetElementsByTagName("ActionsDefaultSource");
							
				if(nodes.Count > 0)
				{
					ddActionsDefaultSource.SelectedIndex = Convert.ToInt32(nodes[0].InnerText.Trim());
				}

				// Datei aktualisieren
				nodes = xmlElemRoot.GetElementsByTagName("SetEmaildate");
							
				if(nodes.Count > 0)
				{
					cbSetEmailDate.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}

				// Status als Archiviert kennzeichnen
				nodes = xmlElemRoot.GetElementsByTagName("SetFlag");
							
				if(nodes.Count > 0)
				{
					cbFlagStatus.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}
				
				// Duplikate vermeiden
				nodes = xmlElemRoot.GetElementsByTagName("CheckIdentity");
			
				if(nodes.Count > 0)
				{
					cbCheckIdentity.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
				}

				// Wenn Folder nicht vorhanden
				nodes = xmlElemRoot.GetElementsByTagName("CreateArchiveFolder");
							
				if(nodes.Count > 0)
				{
					// Both radios are set explicitly from the one stored flag.
					rbCreateFolder.Checked = Convert.ToBoolean(nodes[0].InnerText.Trim());
					rbFolderWarning.Checked = !rbCreateFolder.Checked;
				}

				// Erstellungsoptionen
				// Kalendereintrag
				nodes = xmlElemRoot.GetElementsByTagName("Appointment");

				if(nodes.Count > 0)
				{
					// Child elements are matched by name in file order. Subject and sender are
					// kept opposite, so the later of the two elements decides. Subject True
					// followed by Sender True leaves sender True and subject False.
					foreach(XmlNode node in nodes[0].ChildNodes)
					{
						switch(node.Name)
						{
							case "UseEmailSubjectForSubject":
								appointmentCreation.useEmailSubject = Convert.ToBoolean(node.InnerText.Trim());
								appointmentCreation.useEmailSender = !appointmentCreation.useEmailSubject;
								break;
							case "UseEmailSenderForSubject":
								appointmentCreation.useEmailSender = Convert.ToBoolean(node.InnerText.Trim());
								appointmentCreation.useEmailSubject = !appointmentCreation.useEmailSender;
								break;
							case "Body":
								appointmentCreation.bodyText = node.InnerText.Trim();
								break;
							case "AddEmailAddressToBody":
								appointmentCreation.addEmailAddress = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddArchiveFolderLinkToBody":
								appointmentCreation.addArchiveFolderLink = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddEmailBodyToBody":
								appointmentCreation.addBodyText = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddAttachments":
								appointmentCreation.addAttachments = Convert.ToBoolean(node.InnerText.Trim());
								break;

							case "ShowItem":
								appointmentCreation.showItem = Convert.ToBoolean(node.InnerText.Trim());
								break;
						}
					}
				}

				// Aufgabe
				nodes = xmlElemRoot.GetElementsByTagName("Task");

				if(nodes.Count > 0)
				{
					foreach(XmlNode node in nodes[0].ChildNodes)
					{
						switch(node.Name)
						{
							case "UseEmailSubjectForSubject":
								taskCreation.useEmailSubject = Convert.ToBoolean(node.InnerText.Trim());
								taskCreation.useEmailSender = !taskCreation.useEmailSubject;
								break;
							case "UseEmailSenderForSubject":
								taskCreation.useEmailSender = Convert.ToBoolean(node.InnerText.Trim());
								taskCreation.useEmailSubject = !taskCreation.useEmailSender;
								break;

							case "Body":
								taskCreation.bodyText = node.InnerText.Trim();
								break;
							case "AddEmailAddressToBody":
								taskCreation.addEmailAddress = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddArchiveFolderLinkToBody":
								taskCreation.addArchiveFolderLink = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddEmailBodyToBody":
								taskCreation.addBodyText = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddAttachments":
								taskCreation.addAttachments = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "ShowItem":
								taskCreation.showItem = Convert.ToBoolean(node.InnerText.Trim());
								break;
						}
					}
				}
				
				// Journaleintrag
				nodes = xmlElemRoot.GetElementsByTagName("Journal");

				if(nodes.Count > 0)
				{
					foreach(XmlNode node in nodes[0].ChildNodes)
					{
						switch(node.Name)
						{
							case "UseEmailSubjectForSubject":
								journalCreation.useEmailSubject = Convert.ToBoolean(node.InnerText.Trim());
								journalCreation.useEmailSender = !journalCreation.useEmailSubject;
								break;
							case "UseEmailSenderForSubject":
								journalCreation.useEmailSender = Convert.ToBoolean(node.InnerText.Trim());
								journalCreation.useEmailSubject = !journalCreation.useEmailSender;
								break;
							case "Body":
								journalCreation.bodyText = node.InnerText.Trim();
								break;
							case "AddEmailAddressToBody":
								journalCreation.addEmailAddress = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddArchiveFolderLinkToBody":
								journalCreation.addArchiveFolderLink = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddEmailBodyToBody":
								journalCreation.addBodyText = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "AddAttachments":
								journalCreation.addAttachments = Convert.ToBoolean(node.InnerText.Trim());
								break;
							case "ShowItem":
								journalCreation.showItem = Convert.ToBoolean(node.InnerText.Trim());
								break;
						}
					}
				}

				// Kontakt
				nodes = xmlElemRoot.GetElementsByTagName("Contact");

				if(nodes.Count > 0)
				{
					foreach(XmlNode node in nodes[0].ChildNodes)
					{
						switch(node.Name)
						{
							case "PhoneTags":
								contactCreation.PhoneTags = node.InnerText.Trim();
								break;
							case "MobileTags":
								contactCreation.MobileTags = node.InnerText.Trim();
								break;
							case "FaxTags":
								contactCreation.FaxTags = node.InnerText.Trim();
								break;
							case "EmailTags":
								contactCreation.EmailTags = node.InnerText.Trim();
								break;
							case "WebTags":
								contactCreation.WebTags = node.InnerText.Trim();
								break;
							case "ShowItem":
								contactCreation.showItem = Convert.ToBoolean(node.InnerText.Trim());
								break;
						}
					}
				}

				// Container aus der Importdatei laden
				ArrayList archivingTemplateContainers = new ArrayList();
				ArchivingTemplateContainer archivingTemplateContainer;
								
				foreach(XmlNode node in xmlElemRoot.GetElementsByTagName("ArchivingTemplatesContainer"))
				{
					// LoadFromXML reads the container's child nodes, its FileName and its
					// templates.
					archivingTemplateContainer = new ArchivingTemplateContainer();
					archivingTemplateContainer.LoadFromXML(node.ChildNodes);
					archivingTemplateContainers.Add(archivingTemplateContainer);
					// importedTemplates gathers the templates of every imported container, so each rule is
					// handed the full set to look up its template name.
					importedTemplates.AddRange(archivingTemplateContainer.ArchivingTemplates);
				}
				
				// The imported containers are cloned into the list in the same way as loaded ones.
				loadArchivingTemplateContainers(archivingTemplateContainers);

				// Regeln
				ArrayList rules = new ArrayList();
				ArchivingRule rule;

				// The path is limited to the root's own ArchivingRules child, because
				// GetElementsByTagName would also return the name-only ArchivingRule entries
				// inside auto-archive folders. The root must have that child; otherwise the call
				// throws, the import stops after the containers and the error is logged.
				foreach(XmlNode node in xmlElemRoot.SelectSingleNode("ArchivingRules").SelectNodes("ArchivingRule"))
				{
					rule = new ArchivingRule();
					// LoadFromXML looks up the rule's template by name among importedTemplates. A
					// rule that comes back without a Name is dropped.
					rule.LoadFromXML(node.ChildNodes, importedTemplates);
					
					// Erst wenn die ArchivingTemplateConainer zugeordnet werden können
					if(rule.Name != string.Empty)
					{
						rules.Add(rule);
					}
				}

				loadRules(rules);
					
				// Autoarchiv ordner
				ArrayList autoArchiveFolders = new ArrayList();
				AutoArchiveFolder autoAF;

				foreach(XmlNode node in xmlElemRoot.GetElementsByTagName("AutoArchiveFolder"))
				{
					autoAF = new AutoArchiveFolder();
					// Folder rules are resolved by name against the imported rules. Only entries
					// with a name, both IDs and at least one rule are kept.
					autoAF.LoadFromXML(node.ChildNodes, rules);

					// Es werden nur vollständige Einträge angelegt
					if(autoAF.Name != string.Empty && autoAF.EntryID != string.Empty && autoAF.StoreID != string.Empty && autoAF.Rules.Count > 0)
					{
						autoArchiveFolders.Add(autoAF);
					}
				}

				loadAutoArchivFolders(autoArchiveFolders);
					
				// Speicher freigeben
				importedTemplates = null;
				nodes = null;
				xmlElemRoot = null;
				xmlDoc = null;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmOptions].importOptions", ex);
			}
		}
	}
}
