/*
 * A modal dialog that edits one ArchivingRule in place: a name, a template chosen from a supplied
 * list, and either "archive everything" or a filter made of text patterns, item types and read
 * state. The constructor localizes the texts, wires up help, stores the rule, fills the template
 * list and then copies the rule's fields into the controls. OK runs verify and, only if it passes,
 * writes every control back into the same rule object before hiding the form. Cancel just hides
 * it, leaving the rule untouched. The checkbox handlers keep at least one item type and one read
 * state ticked.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace talveren {
	public class frmRuleOptions : System.Windows.Forms.Form {


		#region "Vars"

		/// <summary>
		/// Configured in setHelp so F1 opens a topic of Options.helpFileName for the form and for
		/// selected controls.
		/// </summary>
		HelpProvider helpProvider = new HelpProvider();
		/// <summary>
		/// The caller's rule object; it is only written in btnOK_Click after verify succeeds, so a
		/// cancelled dialog leaves it as it was.
		/// </summary>
		ArchivingRule selectedArchivingRule;
		private System.Windows.Forms.Label lblRuleName;
		private System.Windows.Forms.TextBox txtRuleName;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton rbArchiveAll;
		private System.Windows.Forms.RadioButton rbArchiveFiltered;
		private System.Windows.Forms.Label lblArchivingTemplate;
		private System.Windows.Forms.ComboBox ddArchivingTemplates;
		private System.Windows.Forms.TabControl tcRuleProperties;
		private System.Windows.Forms.TabPage tabStringPattern;
		private System.Windows.Forms.Label lblAttachmentPattern;
		private System.Windows.Forms.TextBox txtAttachmentPattern;
		private System.Windows.Forms.Label lblBodyPattern;
		private System.Windows.Forms.TextBox txtBodyPattern;
		private System.Windows.Forms.Label lblRecipientPattern;
		private System.Windows.Forms.TextBox txtRecipientPattern;
		private System.Windows.Forms.Label lblSenderPattern;
		private System.Windows.Forms.TextBox txtSenderPattern;
		private System.Windows.Forms.Label lblSubjectPattern;
		private System.Windows.Forms.TextBox txtSubjectPattern;
		private System.Windows.Forms.TabPage tabMessageProperties;
		private System.Windows.Forms.GroupBox gbItemType;
		private System.Windows.Forms.CheckBox cbPostItem;
		private System.Windows.Forms.CheckBox cbMailItem;
		private System.Windows.Forms.CheckBox cbMeetingItem;
		private System.Windows.Forms.CheckBox cbReportItem;
		private System.Windows.Forms.GroupBox gbReadState;
		private System.Windows.Forms.CheckBox cbRead;
		private System.Windows.Forms.CheckBox cbUnRead;
		private IContainer components;

		#region "Resources"

		/// <summary>
		/// Defaults only; localizePage overwrites both from the resource manager,
		/// errTemplateNotSelected from the key "errSelectCategoryWarning".
		/// </summary>
		string errEmptyRuleWarning = "Please enter a rule name!";
		string errTemplateNotSelected = "Please select a template!";


		#endregion

		#endregion


		#region "Methods"
		/// <summary>
		/// Order matters here: selectedArchivingRule must be set before loadArchivingTemplates,
		/// which reads its ArchivingTemplate to preselect an entry.
		/// </summary>
		public frmRuleOptions(ArchivingRule ar,ArrayList archivingTemplates)	{
			try {
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				localizePage();

				//Help
				setHelp();

				selectedArchivingRule = ar;

				loadArchivingTemplates(archivingTemplates);

				txtRuleName.Text = selectedArchivingRule.Name;


				// For an archive-all rule the pattern boxes stay empty and the item-type and
				// read-state boxes keep their designer state, which is unchecked.
				if (selectedArchivingRule.ExecuteAll) {
					rbArchiveAll.Checked = true;
				} else {
					rbArchiveFiltered.Checked = true;
					txtSubjectPattern.Text = selectedArchivingRule.SubjectPattern;
					txtSenderPattern.Text = selectedArchivingRule.SenderPattern;
					txtRecipientPattern.Text = selectedArchivingRule.RecipientPattern;
					txtBodyPattern.Text = selectedArchivingRule.BodyPattern;
					txtAttachmentPattern.Text = selectedArchivingRule.AttachmentPattern;
					// An empty pattern is read as "all types", so all four boxes are ticked.
					if (selectedArchivingRule.ItemTypePattern == string.Empty) {
						cbMailItem.Checked = true;
						cbPostItem.Checked = true;
						cbMeetingItem.Checked = true;
						cbReportItem.Checked = true;
					} else {
						// Plain case-insensitive substring tests, so the separator does not
						// matter; for example " PostItem MeetingItem" ticks Post and Meeting and
						// unticks Mail and Report.
						if (selectedArchivingRule.ItemTypePattern.IndexOf("MailItem",StringComparison.InvariantCultureIgnoreCase) > -1) {
							cbMailItem.Checked = true;
						} else {
							cbMailItem.Checked = false;
						}
						if (selectedArchivingRule.ItemTypePattern.IndexOf("PostItem",StringComparison.InvariantCultureIgnoreCase) > -1) {
							cbPostItem.Checked = true;
						} else {
							cbPostItem.Checked = false;
						}
						if (selectedArchivingRule.ItemTypePattern.IndexOf("MeetingItem",StringComparison.InvariantCultureIgnoreCase) > -1) {
							cbMeetingItem.Checked = true;
						} else {
							cbMeetingItem.Checked = false;
						}
						if (selectedArchivingRule.ItemTypePattern.IndexOf("ReportItem",StringComparison.InvariantCultureIgnoreCase) > -1) {
							cbReportItem.Checked = true;
						} else {
							cbReportItem.Checked = false;
						}
					}				

					// ReadState 0 means both, 1 unread only, 2 read only; any other value leaves
					// both boxes unchecked.
					if (selectedArchivingRule.ReadState == 0 || selectedArchivingRule.ReadState == 1) {
						cbUnRead.Checked = true;
					} else {
						cbUnRead.Checked = false;
					}
					if (selectedArchivingRule.ReadState == 0 || selectedArchivingRule.ReadState == 2) {
						cbRead.Checked = true;
					} else {
						cbRead.Checked = false;
					}
				}

				// The designer already checks rbArchiveAll, and setting it true again raises no
				// CheckedChanged, so the handler is called directly to set the tab control's
				// enabled state for the loaded rule.
				rbArchiveAll_CheckedChanged(null,null);

			} catch (Exception ex) {
				// A failure is only logged; the dialog still opens with whatever was filled in so
				// far.
				Log.writeError("[frmRuleOptions].frmRuleOptions",ex);
			} 
		}

        
		protected override void Dispose( bool disposing ) {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            } 
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout with German default captions; localizePage replaces most of them right
		/// after this call.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.lineGray = new System.Windows.Forms.Panel();
			this.lineWhite = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblRuleName = new System.Windows.Forms.Label();
			this.txtRuleName = new System.Windows.Forms.TextBox();
			this.rbArchiveAll = new System.Windows.Forms.RadioButton();
			this.rbArchiveFiltered = new System.Windows.Forms.RadioButton();
			this.lblArchivingTemplate = new System.Windows.Forms.Label();
			this.ddArchivingTemplates = new System.Windows.Forms.ComboBox();
			this.tcRuleProperties = new System.Windows.Forms.TabControl();
			this.tabStringPattern = new System.Windows.Forms.TabPage();
			this.lblAttachmentPattern = new System.Windows.Forms.Label();
			this.txtAttachmentPattern = new System.Windows.Forms.TextBox();
			this.lblBodyPattern = new System.Windows.Forms.Label();
			this.txtBodyPattern = new System.Windows.Forms.TextBox();
			this.lblRecipientPattern = new System.Windows.Forms.Label();
			this.txtRecipientPattern = new System.Windows.Forms.TextBox();
			this.lblSenderPattern = new System.Windows.Forms.Label();
			this.txtSenderPattern = new System.Windows.Forms.TextBox();
			this.lblSubjectPattern = new System.Windows.Forms.Label();
			this.txtSubjectPattern = new System.Windows.Forms.TextBox();
			this.tabMessageProperties = new System.Windows.Forms.TabPage();
			this.gbReadState = new System.Windows.Forms.GroupBox();
			this.cbRead = new System.Windows.Forms.CheckBox();
			this.cbUnRead = new System.Windows.Forms.CheckBox();
			this.gbItemType = new System.Windows.Forms.GroupBox();
			this.cbMeetingItem = new System.Windows.Forms.CheckBox();
			this.cbReportItem = new System.Windows.Forms.CheckBox();
			this.cbPostItem = new System.Windows.Forms.CheckBox();
			this.cbMailItem = new System.Windows.Forms.CheckBox();
			this.tcRuleProperties.SuspendLayout();
			this.tabStringPattern.SuspendLayout();
			this.tabMessageProperties.SuspendLayout();
			this.gbReadState.SuspendLayout();
			this.gbItemType.SuspendLayout();
			this.SuspendLayout();
			// 
			// lineGray
			// 
			this.lineGray.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray.Location = new System.Drawing.Point(4, 393);
			this.lineGray.Name = "lineGray";
			this.lineGray.Size = new System.Drawing.Size(404, 1);
			this.lineGray.TabIndex = 50;
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = System.Drawing.Color.White;
			this.lineWhite.Location = new System.Drawing.Point(4, 394);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(404, 1);
			this.lineWhite.TabIndex = 49;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(249, 401);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(329, 401);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblRuleName
			// 
			this.lblRuleName.Location = new System.Drawing.Point(8, 11);
			this.lblRuleName.Name = "lblRuleName";
			this.lblRuleName.Size = new System.Drawing.Size(380, 14);
			this.lblRuleName.TabIndex = 54;
			this.lblRuleName.Text = "Name";
			// 
			// txtRuleName
			// 
			this.txtRuleName.Location = new System.Drawing.Point(8, 26);
			this.txtRuleName.Name = "txtRuleName";
			this.txtRuleName.Size = new System.Drawing.Size(396, 20);
			this.txtRuleName.TabIndex = 1;
			// 
			// rbArchiveAll
			// 
			this.rbArchiveAll.AutoSize = true;
			this.rbArchiveAll.Checked = true;
			this.rbArchiveAll.Location = new System.Drawing.Point(8, 97);
			this.rbArchiveAll.Name = "rbArchiveAll";
			this.rbArchiveAll.Size = new System.Drawing.Size(158, 17);
			this.rbArchiveAll.TabIndex = 2;
			this.rbArchiveAll.TabStop = true;
			this.rbArchiveAll.Text = "Alle Nachrichten archivieren";
			this.rbArchiveAll.UseVisualStyleBackColor = true;
			this.rbArchiveAll.CheckedChanged += new System.EventHandler(this.rbArchiveAll_CheckedChanged);
			// 
			// rbArchiveFiltered
			// 
			this.rbArchiveFiltered.AutoSize = true;
			this.rbArchiveFiltered.Location = new System.Drawing.Point(8, 120);
			this.rbArchiveFiltered.Name = "rbArchiveFiltered";
			this.rbArchiveFiltered.Size = new System.Drawing.Size(100, 17);
			this.rbArchiveFiltered.TabIndex = 3;
			this.rbArchiveFiltered.Text = "Filter anwenden";
			this.rbArchiveFiltered.UseVisualStyleBackColor = true;
			// 
			// lblArchivingTemplate
			// 
			this.lblArchivingTemplate.Location = new System.Drawing.Point(8, 53);
			this.lblArchivingTemplate.Name = "lblArchivingTemplate";
			this.lblArchivingTemplate.Size = new System.Drawing.Size(380, 14);
			this.lblArchivingTemplate.TabIndex = 57;
			this.lblArchivingTemplate.Text = "Archivierungs Vorlage";
			// 
			// ddArchivingTemplates
			// 
			this.ddArchivingTemplates.FormattingEnabled = true;
			this.ddArchivingTemplates.Location = new System.Drawing.Point(8, 70);
			this.ddArchivingTemplates.Name = "ddArchivingTemplates";
			this.ddArchivingTemplates.Size = new System.Drawing.Size(396, 21);
			this.ddArchivingTemplates.TabIndex = 9;
			// 
			// tcRuleProperties
			// 
			this.tcRuleProperties.Controls.Add(this.tabStringPattern);
			this.tcRuleProperties.Controls.Add(this.tabMessageProperties);
			this.tcRuleProperties.Location = new System.Drawing.Point(25, 143);
			this.tcRuleProperties.Name = "tcRuleProperties";
			this.tcRuleProperties.SelectedIndex = 0;
			this.tcRuleProperties.Size = new System.Drawing.Size(379, 241);
			this.tcRuleProperties.TabIndex = 58;
			// 
			// tabStringPattern
			// 
			this.tabStringPattern.Controls.Add(this.lblAttachmentPattern);
			this.tabStringPattern.Controls.Add(this.txtAttachmentPattern);
			this.tabStringPattern.Controls.Add(this.lblBodyPattern);
			this.tabStringPattern.Controls.Add(this.txtBodyPattern);
			this.tabStringPattern.Controls.Add(this.lblRecipientPattern);
			this.tabStringPattern.Controls.Add(this.txtRecipientPattern);
			this.tabStringPattern.Controls.Add(this.lblSenderPattern);
			this.tabStringPattern.Controls.Add(this.txtSenderPattern);
			this.tabStringPattern.Controls.Add(this.lblSubjectPattern);
			this.tabStringPattern.Controls.Add(this.txtSubjectPattern);
			this.tabStringPattern.Location = new System.Drawing.Point(4, 22);
			this.tabStringPattern.Name = "tabStringPattern";
			this.tabStringPattern.Padding = new System.Windows.Forms.Padding(3);
			this.tabStringPattern.Size = new System.Drawing.Size(371, 215);
			this.tabStringPattern.TabIndex = 0;
			this.tabStringPattern.Text = "Textvergleich";
			this.tabStringPattern.UseVisualStyleBackColor = true;
			// 
			// lblAttachmentPattern
			// 
			this.lblAttachmentPattern.Location = new System.Drawing.Point(9, 171);
			this.lblAttachmentPattern.Name = "lblAttachmentPattern";
			this.lblAttachmentPattern.Size = new System.Drawing.Size(359, 14);
			this.lblAttachmentPattern.TabIndex = 22;
			this.lblAttachmentPattern.Text = "Dateianhang Name";
			// 
			// txtAttachmentPattern
			// 
			this.txtAttachmentPattern.Location = new System.Drawing.Point(9, 186);
			this.txtAttachmentPattern.Name = "txtAttachmentPattern";
			this.txtAttachmentPattern.Size = new System.Drawing.Size(353, 20);
			this.txtAttachmentPattern.TabIndex = 19;
			// 
			// lblBodyPattern
			// 
			this.lblBodyPattern.Location = new System.Drawing.Point(9, 131);
			this.lblBodyPattern.Name = "lblBodyPattern";
			this.lblBodyPattern.Size = new System.Drawing.Size(359, 14);
			this.lblBodyPattern.TabIndex = 21;
			this.lblBodyPattern.Text = "Nachrichtentext";
			// 
			// txtBodyPattern
			// 
			this.txtBodyPattern.Location = new System.Drawing.Point(9, 146);
			this.txtBodyPattern.Name = "txtBodyPattern";
			this.txtBodyPattern.Size = new System.Drawing.Size(353, 20);
			this.txtBodyPattern.TabIndex = 18;
			// 
			// lblRecipientPattern
			// 
			this.lblRecipientPattern.Location = new System.Drawing.Point(9, 91);
			this.lblRecipientPattern.Name = "lblRecipientPattern";
			this.lblRecipientPattern.Size = new System.Drawing.Size(359, 14);
			this.lblRecipientPattern.TabIndex = 20;
			this.lblRecipientPattern.Text = "Empfänger";
			// 
			// txtRecipientPattern
			// 
			this.txtRecipientPattern.Location = new System.Drawing.Point(9, 106);
			this.txtRecipientPattern.Name = "txtRecipientPattern";
			this.txtRecipientPattern.Size = new System.Drawing.Size(353, 20);
			this.txtRecipientPattern.TabIndex = 16;
			// 
			// lblSenderPattern
			// 
			this.lblSenderPattern.Location = new System.Drawing.Point(9, 51);
			this.lblSenderPattern.Name = "lblSenderPattern";
			this.lblSenderPattern.Size = new System.Drawing.Size(359, 14);
			this.lblSenderPattern.TabIndex = 17;
			this.lblSenderPattern.Text = "Absender";
			// 
			// txtSenderPattern
			// 
			this.txtSenderPattern.Location = new System.Drawing.Point(9, 66);
			this.txtSenderPattern.Name = "txtSenderPattern";
			this.txtSenderPattern.Size = new System.Drawing.Size(353, 20);
			this.txtSenderPattern.TabIndex = 15;
			// 
			// lblSubjectPattern
			// 
			this.lblSubjectPattern.Location = new System.Drawing.Point(9, 11);
			this.lblSubjectPattern.Name = "lblSubjectPattern";
			this.lblSubjectPattern.Size = new System.Drawing.Size(359, 14);
			this.lblSubjectPattern.TabIndex = 13;
			this.lblSubjectPattern.Text = "Betreff";
			// 
			// txtSubjectPattern
			// 
			this.txtSubjectPattern.Location = new System.Drawing.Point(9, 26);
			this.txtSubjectPattern.Name = "txtSubjectPattern";
			this.txtSubjectPattern.Size = new System.Drawing.Size(353, 20);
			this.txtSubjectPattern.TabIndex = 14;
			// 
			// tabMessageProperties
			// 
			this.tabMessageProperties.Controls.Add(this.gbReadState);
			this.tabMessageProperties.Controls.Add(this.gbItemType);
			this.tabMessageProperties.Location = new System.Drawing.Point(4, 22);
			this.tabMessageProperties.Name = "tabMessageProperties";
			this.tabMessageProperties.Padding = new System.Windows.Forms.Padding(3);
			this.tabMessageProperties.Size = new System.Drawing.Size(371, 215);
			this.tabMessageProperties.TabIndex = 1;
			this.tabMessageProperties.Text = "Nachrichtenmerkmale";
			this.tabMessageProperties.UseVisualStyleBackColor = true;
			// 
			// gbReadState
			// 
			this.gbReadState.Controls.Add(this.cbRead);
			this.gbReadState.Controls.Add(this.cbUnRead);
			this.gbReadState.Location = new System.Drawing.Point(189, 11);
			this.gbReadState.Name = "gbReadState";
			this.gbReadState.Size = new System.Drawing.Size(173, 67);
			this.gbReadState.TabIndex = 1;
			this.gbReadState.TabStop = false;
			this.gbReadState.Text = "Nachrichtenstatus";
			// 
			// cbRead
			// 
			this.cbRead.AutoSize = true;
			this.cbRead.Location = new System.Drawing.Point(16, 42);
			this.cbRead.Name = "cbRead";
			this.cbRead.Size = new System.Drawing.Size(63, 17);
			this.cbRead.TabIndex = 1;
			this.cbRead.Text = "gelesen";
			this.cbRead.UseVisualStyleBackColor = true;
			this.cbRead.CheckedChanged += new System.EventHandler(this.cbReadState_CheckedChanged);
			// 
			// cbUnRead
			// 
			this.cbUnRead.AutoSize = true;
			this.cbUnRead.Location = new System.Drawing.Point(16, 19);
			this.cbUnRead.Name = "cbUnRead";
			this.cbUnRead.Size = new System.Drawing.Size(75, 17);
			this.cbUnRead.TabIndex = 0;
			this.cbUnRead.Text = "ungelesen";
			this.cbUnRead.UseVisualStyleBackColor = true;
			this.cbUnRead.CheckedChanged += new System.EventHandler(this.cbReadState_CheckedChanged);
			// 
			// gbItemType
			// 
			this.gbItemType.Controls.Add(this.cbMeetingItem);
			this.gbItemType.Controls.Add(this.cbReportItem);
			this.gbItemType.Controls.Add(this.cbPostItem);
			this.gbItemType.Controls.Add(this.cbMailItem);
			this.gbItemType.Location = new System.Drawing.Point(9, 11);
			this.gbItemType.Name = "gbItemType";
			this.gbItemType.Size = new System.Drawing.Size(173, 114);
			this.gbItemType.TabIndex = 0;
			this.gbItemType.TabStop = false;
			this.gbItemType.Text = "Nachrichtentyp";
			// 
			// cbMeetingItem
			// 
			this.cbMeetingItem.AutoSize = true;
			this.cbMeetingItem.Location = new System.Drawing.Point(16, 88);
			this.cbMeetingItem.Name = "cbMeetingItem";
			this.cbMeetingItem.Size = new System.Drawing.Size(64, 17);
			this.cbMeetingItem.TabIndex = 3;
			this.cbMeetingItem.Text = "Meeting";
			this.cbMeetingItem.UseVisualStyleBackColor = true;
			this.cbMeetingItem.CheckedChanged += new System.EventHandler(this.cbItemType_CheckedChanged);
			// 
			// cbReportItem
			// 
			this.cbReportItem.AutoSize = true;
			this.cbReportItem.Location = new System.Drawing.Point(16, 65);
			this.cbReportItem.Name = "cbReportItem";
			this.cbReportItem.Size = new System.Drawing.Size(58, 17);
			this.cbReportItem.TabIndex = 2;
			this.cbReportItem.Text = "Report";
			this.cbReportItem.UseVisualStyleBackColor = true;
			this.cbReportItem.CheckedChanged += new System.EventHandler(this.cbItemType_CheckedChanged);
			// 
			// cbPostItem
			// 
			this.cbPostItem.AutoSize = true;
			this.cbPostItem.Location = new System.Drawing.Point(16, 42);
			this.cbPostItem.Name = "cbPostItem";
			this.cbPostItem.Size = new System.Drawing.Size(47, 17);
			this.cbPostItem.TabIndex = 1;
			this.cbPostItem.Text = "Post";
			this.cbPostItem.UseVisualStyleBackColor = true;
			this.cbPostItem.CheckedChanged += new System.EventHandler(this.cbItemType_CheckedChanged);
			// 
			// cbMailItem
			// 
			this.cbMailItem.AutoSize = true;
			this.cbMailItem.Location = new System.Drawing.Point(16, 19);
			this.cbMailItem.Name = "cbMailItem";
			this.cbMailItem.Size = new System.Drawing.Size(51, 17);
			this.cbMailItem.TabIndex = 0;
			this.cbMailItem.Text = "Email";
			this.cbMailItem.UseVisualStyleBackColor = true;
			this.cbMailItem.CheckedChanged += new System.EventHandler(this.cbItemType_CheckedChanged);
			// 
			// frmRuleOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 430);
			this.Controls.Add(this.tcRuleProperties);
			this.Controls.Add(this.ddArchivingTemplates);
			this.Controls.Add(this.lblArchivingTemplate);
			this.Controls.Add(this.rbArchiveFiltered);
			this.Controls.Add(this.rbArchiveAll);
			this.Controls.Add(this.lblRuleName);
			this.Controls.Add(this.txtRuleName);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRuleOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Regel-Optionen";
			this.tcRuleProperties.ResumeLayout(false);
			this.tabStringPattern.ResumeLayout(false);
			this.tabStringPattern.PerformLayout();
			this.tabMessageProperties.ResumeLayout(false);
			this.gbReadState.ResumeLayout(false);
			this.gbReadState.PerformLayout();
			this.gbItemType.ResumeLayout(false);
			this.gbItemType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region "Events"

		/// <summary>
		/// Nothing is written unless verify passes; on failure the dialog simply stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			try {
				if (verify()) {
					selectedArchivingRule.Name = txtRuleName.Text.Trim();
					// The pattern fields are saved in both modes; in archive-all mode clearFilter
					// has already emptied the text boxes.
					selectedArchivingRule.ExecuteAll = rbArchiveAll.Checked;
					selectedArchivingRule.SubjectPattern = txtSubjectPattern.Text;
					selectedArchivingRule.SenderPattern = txtSenderPattern.Text;
					selectedArchivingRule.RecipientPattern = txtRecipientPattern.Text;
					selectedArchivingRule.BodyPattern = txtBodyPattern.Text;
					selectedArchivingRule.AttachmentPattern = txtAttachmentPattern.Text;

					// Builds a space-separated list, e.g. Mail and Meeting give "MailItem
					// MeetingItem", while Post alone gives " PostItem" with a leading space, which
					// the constructor's IndexOf test still matches.
					selectedArchivingRule.ItemTypePattern = "";
					if (cbMailItem.Checked) {
						selectedArchivingRule.ItemTypePattern = selectedArchivingRule.ItemTypePattern + "MailItem";
					}
					if (cbPostItem.Checked) {
						selectedArchivingRule.ItemTypePattern = selectedArchivingRule.ItemTypePattern + " PostItem";
					}
					if (cbMeetingItem.Checked) {
						selectedArchivingRule.ItemTypePattern = selectedArchivingRule.ItemTypePattern + " MeetingItem";
					}
					if (cbReportItem.Checked) {
						selectedArchivingRule.ItemTypePattern = selectedArchivingRule.ItemTypePattern + " ReportItem";
					}
					// If neither box is checked, ReadState keeps its previous value.
					if (cbUnRead.Checked && cbRead.Checked) {
						selectedArchivingRule.ReadState = 0;
					} else if (cbUnRead.Checked) {
						selectedArchivingRule.ReadState = 1;
					} else if (cbRead.Checked) {
						selectedArchivingRule.ReadState = 2;
					}

					// verify has already rejected SelectedIndex -1, so a template is assigned
					// here.
					if (ddArchivingTemplates.SelectedIndex != -1) {
						selectedArchivingRule.ArchivingTemplate = (ArchivingTemplate)ddArchivingTemplates.SelectedItem;
					}


					// Setting DialogResult lets the caller's ShowDialog return OK; the form is
					// hidden rather than disposed.
					DialogResult = DialogResult.OK;
					this.Hide();
				}
			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].btnOK_Click",ex);
			} 
		}

		


		private void btnCancel_Click(object sender, System.EventArgs e) {
			try {
				this.DialogResult = DialogResult.Cancel;
				this.Hide();
			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].btnCancel_Click",ex);
			} 
		}

		/// <summary>
		/// Only rbArchiveAll has this handler, but since the two radio buttons are grouped,
		/// choosing rbArchiveFiltered also raises it. Switching to archive-all erases the pattern
		/// texts.
		/// </summary>
		private void rbArchiveAll_CheckedChanged(object sender, System.EventArgs e) {
			if (rbArchiveAll.Checked) {
				clearFilter();
				tcRuleProperties.Enabled = false;
			} else {
				tcRuleProperties.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps at least one item type ticked: unticking the last box re-ticks Post when it was
		/// Mail, and Mail otherwise. The nested Checked change re-enters this handler, but the
		/// condition is then false.
		/// </summary>
		private void cbItemType_CheckedChanged(object sender, System.EventArgs e) {
			if (!cbMailItem.Checked && !cbPostItem.Checked && !cbMeetingItem.Checked && !cbReportItem.Checked) {
				if (sender == cbMailItem) {
					cbPostItem.Checked = true;
				} else {
					cbMailItem.Checked = true;
				}
			}
		}

		/// <summary>
		/// Same rule for read state: unticking the last box ticks the other one.
		/// </summary>
		private void cbReadState_CheckedChanged(object sender, System.EventArgs e) {
			if (!cbUnRead.Checked && ! cbRead.Checked) {
				if (sender == cbUnRead) {
					cbRead.Checked = true;
				} else {
					cbUnRead.Checked = true;
				}
			}
		}
		

		#endregion


		#region "Helper Methods"

		/// <summary>
		/// Changes the current thread's UI culture and replaces the shared Options.resourceManager,
		/// both of which outlive this dialog.
		/// </summary>
		private void localizePage() {
			try {
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(frmOptions.languageCode);
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

				this.Text = Options.resourceManager.GetString("frmRuleOptions");

				lblRuleName.Text = Options.resourceManager.GetString("lblRuleName");
				lblArchivingTemplate.Text = Options.resourceManager.GetString("lblArchivingTemplate");
				rbArchiveAll.Text = Options.resourceManager.GetString("rbArchiveAll");
				rbArchiveFiltered.Text = Options.resourceManager.GetString("rbArchiveFiltered");

				tabStringPattern.Text = Options.resourceManager.GetString("tabStringPattern");
				tabMessageProperties.Text = Options.resourceManager.GetString("tabMessageProperties");

				lblSubjectPattern.Text = Options.resourceManager.GetString("lblSubjectPattern");
				lblSenderPattern.Text = Options.resourceManager.GetString("lblSenderPattern");
				lblRecipientPattern.Text = Options.resourceManager.GetString("lblRecipientPattern");
				lblBodyPattern.Text = Options.resourceManager.GetString("lblBodyPattern");
				lblAttachmentPattern.Text = Options.resourceManager.GetString("lblAttachmentPattern");

				gbItemType.Text = Options.resourceManager.GetString("gbItemType");
				gbReadState.Text = Options.resourceManager.GetString("gbReadState");
				cbMailItem.Text = Options.resourceManager.GetString("cbMailItem");
				cbPostItem.Text = Options.resourceManager.GetString("cbPostItem");
				cbReportItem.Text = Options.resourceManager.GetString("cbReportItem");
				cbMeetingItem.Text = Options.resourceManager.GetString("cbMeetingItem");
				cbUnRead.Text = Options.resourceManager.GetString("cbUnRead");
				cbRead.Text = Options.resourceManager.GetString("cbRead");

				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");

				errEmptyRuleWarning = Options.resourceManager.GetString("errEmptyRuleWarning");
				// The template warning is loaded under the key "errSelectCategoryWarning".
				errTemplateNotSelected = Options.resourceManager.GetString("errSelectCategoryWarning");

			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].localizePage",ex);
			} 
		}

		/// <summary>
		/// Each control gets an anchor within the same help page; the form itself opens the page
		/// without an anchor.
		/// </summary>
		public void setHelp() {
				try {
					helpProvider.HelpNamespace = Options.helpFileName;

					helpProvider.SetShowHelp(this,true);
					helpProvider.SetHelpKeyword(this,"optionsRules.htm");
					helpProvider.SetHelpNavigator(this,HelpNavigator.Topic);

					helpProvider.SetShowHelp(txtRuleName,true);
					helpProvider.SetHelpKeyword(txtRuleName,"optionsRules.htm#topic4");
					helpProvider.SetHelpNavigator(txtRuleName,HelpNavigator.Topic);

					helpProvider.SetShowHelp(rbArchiveAll,true);
					helpProvider.SetHelpKeyword(rbArchiveAll,"optionsRules.htm#topic5");
					helpProvider.SetHelpNavigator(rbArchiveAll,HelpNavigator.Topic);

					helpProvider.SetShowHelp(ddArchivingTemplates,true);
					helpProvider.SetHelpKeyword(ddArchivingTemplates,"optionsRules.htm#topic5");
					helpProvider.SetHelpNavigator(ddArchivingTemplates,HelpNavigator.Topic);

					helpProvider.SetShowHelp(rbArchiveFiltered,true);
					helpProvider.SetHelpKeyword(rbArchiveFiltered,"optionsRules.htm#topic6");
					helpProvider.SetHelpNavigator(rbArchiveFiltered,HelpNavigator.Topic);

					helpProvider.SetShowHelp(tabStringPattern,true);
					helpProvider.SetHelpKeyword(tabStringPattern,"optionsRules.htm#topic7");
					helpProvider.SetHelpNavigator(tabStringPattern,HelpNavigator.Topic);

					helpProvider.SetShowHelp(tabMessageProperties,true);
					helpProvider.SetHelpKeyword(tabMessageProperties,"optionsRules.htm#topic8");
					helpProvider.SetHelpNavigator(tabMessageProperties,HelpNavigator.Topic);


				} catch (Exception ex) {
					Log.writeError("[frmRuleOptions].setHelp",ex);
				} 
		}

		/// <summary>
		/// Entries are shown through each template's ToString. Preselection compares by Name, so if
		/// several templates share a name, the last one wins.
		/// </summary>
		public void loadArchivingTemplates(ArrayList archivingTemplates) {
			try {
				ddArchivingTemplates.Items.Clear();
				foreach ( ArchivingTemplate archivingTemplate in archivingTemplates) {
					ddArchivingTemplates.Items.Add(archivingTemplate);
					// A rule without a template leaves nothing selected, and verify will then
					// demand a choice.
					if (selectedArchivingRule.ArchivingTemplate != null) {
						if (selectedArchivingRule.ArchivingTemplate.Name == archivingTemplate.Name) {
							ddArchivingTemplates.SelectedItem = archivingTemplate;
						}
					}
				}
			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].loadArchivingTemplates",ex);
			} 
		}


		/// <summary>
		/// Only the five text boxes are cleared; the item-type and read-state boxes are left as
		/// they are.
		/// </summary>
		public void clearFilter() {
			try {
				txtSubjectPattern.Text = "";
				txtSenderPattern.Text = "";
				txtRecipientPattern.Text = "";
				txtBodyPattern.Text = "";
				txtAttachmentPattern.Text = "";

			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].clearFilter",ex);
			} 
		}


		/// <summary>
		/// Checks the name first and stops at the first failure, showing one message; a name made
		/// only of spaces counts as empty. An exception yields false, so OK then does nothing.
		/// </summary>
		private bool verify() {
			bool verificationPassed = true;

			try {
				if (txtRuleName.Text.Trim() == string.Empty) {
					verificationPassed = false;
					MessageBox.Show(errEmptyRuleWarning,"",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					txtRuleName.Select();
				} else if (ddArchivingTemplates.SelectedIndex == -1) {
					verificationPassed = false;
					MessageBox.Show(errTemplateNotSelected,"",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return verificationPassed;
			} catch (Exception ex) {
				Log.writeError("[frmRuleOptions].verify",ex);
				return false;
			}
		}

		#endregion

	}
}
