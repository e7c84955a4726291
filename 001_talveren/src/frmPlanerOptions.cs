/*
 * A dialog that edits the output settings of one PlanerCreation object for appointment, task or
 * journal entries. The constructor builds the controls, localizes their texts, picks the window
 * title and help chapter from the planer type, sets up F1 help, and then copies the object's
 * fields into the controls. OK writes every control back into that same object and reports
 * DialogResult.OK, while Cancel leaves it untouched. Each method catches and logs its own
 * exceptions, so none of them throws to the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace talveren
{
	public class frmPlanerOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only by localizePage, from the planer type; for an unmatched type it stays empty,
		/// and setHelp then builds keywords such as ".htm#topic2".
		/// </summary>
		private string						helpChapter = "";
		private System.Windows.Forms.HelpProvider	helpProvider = new System.Windows.Forms.HelpProvider();
		/// <summary>
		/// The caller's object itself: btnOK_Click changes it in place, so the caller sees the
		/// edits without any copy being returned.
		/// </summary>
		private PlanerCreation				selectedPlanerItem;

		#region "controls"
		private System.Windows.Forms.RadioButton rbUseEmailSubject;
		private System.Windows.Forms.RadioButton rbUseEmailSender;
		private System.Windows.Forms.CheckBox cbShowItem;
		private System.Windows.Forms.CheckBox cbAddEmailAddress;
		private System.Windows.Forms.CheckBox cbAddArchiveFolderLink;
		private System.Windows.Forms.CheckBox cbAddBodyText;
		private System.Windows.Forms.CheckBox cbAddAttachments;
		private System.Windows.Forms.TextBox txtBody;
		private System.Windows.Forms.GroupBox gbSubject;
		private System.Windows.Forms.GroupBox gbBody;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
	
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lineGray = new System.Windows.Forms.Panel();
			this.lineWhite = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbShowItem = new System.Windows.Forms.CheckBox();
			this.gbBody = new System.Windows.Forms.GroupBox();
			this.cbAddAttachments = new System.Windows.Forms.CheckBox();
			this.cbAddBodyText = new System.Windows.Forms.CheckBox();
			this.cbAddEmailAddress = new System.Windows.Forms.CheckBox();
			this.cbAddArchiveFolderLink = new System.Windows.Forms.CheckBox();
			this.txtBody = new System.Windows.Forms.TextBox();
			this.gbSubject = new System.Windows.Forms.GroupBox();
			this.rbUseEmailSubject = new System.Windows.Forms.RadioButton();
			this.rbUseEmailSender = new System.Windows.Forms.RadioButton();
			this.gbBody.SuspendLayout();
			this.gbSubject.SuspendLayout();
			this.SuspendLayout();
			// 
			// lineGray
			// 
			this.lineGray.BackColor = Color.DarkGray;
			this.lineGray.Location = new System.Drawing.Point(4, 292);
			this.lineGray.Name = "lineGray";
			this.lineGray.Size = new System.Drawing.Size(352, 1);
			this.lineGray.TabIndex = 50;
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = Color.White;
			this.lineWhite.Location = new System.Drawing.Point(4, 293);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(352, 1);
			this.lineWhite.TabIndex = 49;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(197, 300);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(277, 300);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cbShowItem
			// 
			this.cbShowItem.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbShowItem.Location = new System.Drawing.Point(16, 260);
			this.cbShowItem.Name = "cbShowItem";
			this.cbShowItem.Size = new System.Drawing.Size(344, 20);
			this.cbShowItem.TabIndex = 53;
			this.cbShowItem.Text = "Aufgabe- / Journaleintrag zur Bearbeitung öffnen";
			// 
			// gbBody
			// 
			this.gbBody.Controls.Add(this.cbAddAttachments);
			this.gbBody.Controls.Add(this.cbAddBodyText);
			this.gbBody.Controls.Add(this.cbAddEmailAddress);
			this.gbBody.Controls.Add(this.cbAddArchiveFolderLink);
			this.gbBody.Controls.Add(this.txtBody);
			this.gbBody.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbBody.Location = new System.Drawing.Point(8, 89);
			this.gbBody.Name = "gbBody";
			this.gbBody.Size = new System.Drawing.Size(344, 162);
			this.gbBody.TabIndex = 52;
			this.gbBody.TabStop = false;
			this.gbBody.Text = "Textbereich";
			// 
			// cbAddAttachments
			// 
			this.cbAddAttachments.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbAddAttachments.Location = new System.Drawing.Point(7, 135);
			this.cbAddAttachments.Name = "cbAddAttachments";
			this.cbAddAttachments.Size = new System.Drawing.Size(330, 20);
			this.cbAddAttachments.TabIndex = 7;
			this.cbAddAttachments.Text = "Email Dateianhänge anfügen";
			// 
			// cbAddBodyText
			// 
			this.cbAddBodyText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbAddBodyText.Location = new System.Drawing.Point(8, 113);
			this.cbAddBodyText.Name = "cbAddBodyText";
			this.cbAddBodyText.Size = new System.Drawing.Size(330, 20);
			this.cbAddBodyText.TabIndex = 6;
			this.cbAddBodyText.Text = "Nachrichtentext anfügen";
			// 
			// cbAddEmailAddress
			// 
			this.cbAddEmailAddress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbAddEmailAddress.Location = new System.Drawing.Point(8, 69);
			this.cbAddEmailAddress.Name = "cbAddEmailAddress";
			this.cbAddEmailAddress.Size = new System.Drawing.Size(330, 20);
			this.cbAddEmailAddress.TabIndex = 5;
			this.cbAddEmailAddress.Text = "Emailadressen anfügen";
			// 
			// cbAddArchiveFolderLink
			// 
			this.cbAddArchiveFolderLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbAddArchiveFolderLink.Location = new System.Drawing.Point(8, 91);
			this.cbAddArchiveFolderLink.Name = "cbAddArchiveFolderLink";
			this.cbAddArchiveFolderLink.Size = new System.Drawing.Size(330, 20);
			this.cbAddArchiveFolderLink.TabIndex = 4;
			this.cbAddArchiveFolderLink.Text = "Link zu Archivordner anfügen";
			// 
			// txtBody
			// 
			this.txtBody.Location = new System.Drawing.Point(8, 18);
			this.txtBody.Multiline = true;
			this.txtBody.Name = "txtBody";
			this.txtBody.Size = new System.Drawing.Size(330, 44);
			this.txtBody.TabIndex = 3;
			// 
			// gbSubject
			// 
			this.gbSubject.Controls.Add(this.rbUseEmailSubject);
			this.gbSubject.Controls.Add(this.rbUseEmailSender);
			this.gbSubject.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbSubject.Location = new System.Drawing.Point(8, 13);
			this.gbSubject.Name = "gbSubject";
			this.gbSubject.Size = new System.Drawing.Size(344, 60);
			this.gbSubject.TabIndex = 51;
			this.gbSubject.TabStop = false;
			this.gbSubject.Text = "Betreff";
			// 
			// rbUseEmailSubject
			// 
			this.rbUseEmailSubject.Checked = true;
			this.rbUseEmailSubject.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbUseEmailSubject.Location = new System.Drawing.Point(8, 16);
			this.rbUseEmailSubject.Name = "rbUseEmailSubject";
			this.rbUseEmailSubject.Size = new System.Drawing.Size(158, 17);
			this.rbUseEmailSubject.TabIndex = 1;
			this.rbUseEmailSubject.TabStop = true;
			this.rbUseEmailSubject.Text = "Betreff der Email verwenden";
			// 
			// rbUseEmailSender
			// 
			this.rbUseEmailSender.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbUseEmailSender.Location = new System.Drawing.Point(7, 39);
			this.rbUseEmailSender.Name = "rbUseEmailSender";
			this.rbUseEmailSender.Size = new System.Drawing.Size(172, 17);
			this.rbUseEmailSender.TabIndex = 0;
			this.rbUseEmailSender.Text = "Absender der Email verwenden";
			// 
			// frmPlanerOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 329);
			this.Controls.Add(this.cbShowItem);
			this.Controls.Add(this.gbBody);
			this.Controls.Add(this.gbSubject);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlanerOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Task-Optionen";
			this.gbBody.ResumeLayout(false);
			this.gbBody.PerformLayout();
			this.gbSubject.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public frmPlanerOptions(PlanerCreation pi, string PlanerType)
		{
			//
			// Required for Windows Form Designer support
			//
			try
			{
				// localizePage must run before setHelp, because setHelp builds its keywords from
				// the helpChapter that localizePage chooses.
				InitializeComponent();
				localizePage(PlanerType);
				setHelp();

				selectedPlanerItem				= pi;
				// Both radio buttons sit in gbSubject, so checking one unchecks the other: if pi
				// has both flags true, the sender option wins because it is set last; if both are
				// false, neither button ends up checked.
				rbUseEmailSubject.Checked		= pi.useEmailSubject;
				rbUseEmailSender.Checked		= pi.useEmailSender;
				cbAddEmailAddress.Checked		= pi.addEmailAddress;
				cbAddArchiveFolderLink.Checked	= pi.addArchiveFolderLink;
				cbAddBodyText.Checked			= pi.addBodyText;
				cbAddAttachments.Checked		= pi.addAttachments;
				txtBody.Text					= pi.bodyText;
				cbShowItem.Checked				= pi.showItem;
			}
			catch(Exception e)
			{
				// A null pi fails here after the controls exist, so the dialog still opens,
				// showing designer defaults.
				Log.writeError("[frmPlanerOptions].frmPlanerOptions",e);
			}
		}

		/// <summary>
		/// Copies every control back into selectedPlanerItem; all fields are overwritten, including
		/// the ones the user did not touch.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				selectedPlanerItem.useEmailSubject		= rbUseEmailSubject.Checked;
				selectedPlanerItem.useEmailSender		= rbUseEmailSender.Checked;
				selectedPlanerItem.addEmailAddress		= cbAddEmailAddress.Checked;
				selectedPlanerItem.addArchiveFolderLink	= cbAddArchiveFolderLink.Checked;
				selectedPlanerItem.addBodyText			= cbAddBodyText.Checked;
				selectedPlanerItem.addAttachments		= cbAddAttachments.Checked;
				selectedPlanerItem.bodyText				= txtBody.Text;
				selectedPlanerItem.showItem				= cbShowItem.Checked;
				// The caller tells OK from Cancel by DialogResult; Hide leaves the form alive, so
				// the caller can still read it and must dispose it.
				this.DialogResult						= DialogResult.OK;
				this.Hide();
			}
			catch(Exception h)
			{
				Log.writeError("[frmPlanerOptions].btnOK_Click",h);
			}
		}

		/// <summary>
		/// Only sets the result, so selectedPlanerItem keeps exactly the values it had when the
		/// dialog opened.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.Cancel;
				this.Hide();
			}
			catch(Exception h)
			{
				Log.writeError("[frmPlanerOptions].btnCancel_Click",h);
			}
		}

		private void localizePage(string PlanerType)
		{
			try
			{
				// Changes the UI culture for the whole current thread, not just this form, so
				// later resource lookups on this thread use frmOptions.languageCode too.
				Thread.CurrentThread.CurrentUICulture	= CultureInfo.CreateSpecificCulture(frmOptions.languageCode);
				// Replaces the shared Options.resourceManager, so other code that reads that field
				// gets this new instance.
				Options.resourceManager				= new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

				// An unmatched type keeps the designer title "Task-Optionen" and leaves
				// helpChapter empty.
				switch(PlanerType)
				{
					case "Appointment":	this.Text	= Options.resourceManager.GetString("frmAppointmentOptions");
										helpChapter	= "optionsActionsCalendar";
										break;
					case "Task":		this.Text	= Options.resourceManager.GetString("frmTaskOptions");
										helpChapter = "optionsActionsTask";
										break;
					case "Journal":		this.Text	= Options.resourceManager.GetString("frmJournalOptions");
										helpChapter = "optionsActionsJournal";
										break;
				}

				gbSubject.Text							= Options.resourceManager.GetString("gbSubject");
				gbBody.Text								= Options.resourceManager.GetString("gbBody");
				rbUseEmailSubject.Text					= Options.resourceManager.GetString("rbUseEmailSubject");
				rbUseEmailSender.Text					= Options.resourceManager.GetString("rbUseEmailSender");
				cbAddEmailAddress.Text					= Options.resourceManager.GetString("cbAddEmailAddress");
				cbAddArchiveFolderLink.Text				= Options.resourceManager.GetString("cbAddArchiveFolderLink");
				cbAddBodyText.Text						= Options.resourceManager.GetString("cbAddBodyText");
				cbAddAttachments.Text					= Options.resourceManager.GetString("cbAddAttachments");
				cbShowItem.Text							= Options.resourceManager.GetString("cbShowItem");
				btnOK.Text								= Options.resourceManager.GetString("btnOK");
				btnCancel.Text							= Options.resourceManager.GetString("btnCancel");
			}
			catch(Exception e) 
			{
				Log.writeError("[frmPlanerOptions].localizePage",e);
			}		
		}		

		//*** OnlineHelp *************************************************************************************************
		//**	Vergabe der HelpKeywords für Fenster und Steuerelemente der jeweils ausgewählten Sprache
		//*** OnlineHelp *************************************************************************************************
		public void setHelp()
		{
			// Each control gets its own anchor in the chapter page; for example, with helpChapter
			// "optionsActionsTask", F1 on txtBody opens "optionsActionsTask.htm#topic2", and F1 on
			// the form opens the page itself.
			try
			{
				//*** HelpProvider für das Fenster an sich ***
				helpProvider.HelpNamespace						= Options.helpFileName;
				helpProvider.SetShowHelp(this,					true);
				helpProvider.SetHelpKeyword(this,					helpChapter + ".htm");
				helpProvider.SetHelpNavigator(this,				HelpNavigator.Topic);
				//*** HelpProvider für die Steuerelemente des Fensters ***
				helpProvider.SetShowHelp(gbSubject,				true);
				helpProvider.SetHelpKeyword(gbSubject,			helpChapter + ".htm#topic1");
				helpProvider.SetHelpNavigator(gbSubject,			HelpNavigator.Topic);

				helpProvider.SetShowHelp(txtBody,					true);
				helpProvider.SetHelpKeyword(txtBody,				helpChapter + ".htm#topic2");
				helpProvider.SetHelpNavigator(txtBody,			HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbAddEmailAddress,		true);
				helpProvider.SetHelpKeyword(cbAddEmailAddress,	helpChapter + ".htm#topic3");
				helpProvider.SetHelpNavigator(cbAddEmailAddress,	HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbAddArchiveFolderLink,	true);
				helpProvider.SetHelpKeyword(cbAddArchiveFolderLink,helpChapter + ".htm#topic4");
				helpProvider.SetHelpNavigator(cbAddArchiveFolderLink,HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbAddBodyText,			true);
				helpProvider.SetHelpKeyword(cbAddBodyText,		helpChapter + ".htm#topic5");
				helpProvider.SetHelpNavigator(cbAddBodyText,		HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbAddAttachments,		true);
				helpProvider.SetHelpKeyword(cbAddAttachments,		helpChapter + ".htm#topic6");
				helpProvider.SetHelpNavigator(cbAddAttachments,	HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbShowItem,				true);
				helpProvider.SetHelpKeyword(cbShowItem,			helpChapter + ".htm#topic7");
				helpProvider.SetHelpNavigator(cbShowItem,			HelpNavigator.Topic);
			}
			catch(Exception e) 
			{
				Log.writeError("[frmPlanerOptions].setHelp",e);
			}		
		}
	}
}
