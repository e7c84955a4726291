/*
 * Dialog that edits the keyword lists and the open-after-creation flag of one ContactCreation
 * action. The constructor builds the controls, replaces the designer's German texts with resource
 * strings for frmOptions.languageCode, attaches help, and then copies the action's five tag
 * strings and showItem into the controls. OK writes every control back to the same action and
 * hides the form with DialogResult.OK. Cancel hides it without writing anything. Reset only
 * refills the text boxes from the action's Default* values, so its result is kept only if OK
 * follows. Each step catches its exceptions and passes them to Log.writeError instead of letting
 * them escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Reflection;
using System.Resources;

namespace talveren
{
	/// <summary>
	/// Options dialog for New Contact actions
	/// </summary>
	public class frmContactOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Action given to the constructor: read to fill the controls, read again by Reset for its
		/// defaults, and written only by OK.
		/// </summary>
		private ContactCreation selectedContactItem;

		#region UI declaration

		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.Label lblFax;
		private System.Windows.Forms.Label lblMobile;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.Label lblWeb;
		private System.Windows.Forms.TextBox txtKeywordsPhone;
		private System.Windows.Forms.TextBox txtKeywordsMobile;
		private System.Windows.Forms.TextBox txtKeywordsFax;
		private System.Windows.Forms.TextBox txtKeywordsEmail;
		private System.Windows.Forms.TextBox txtKeywordsWeb;
		/// <summary>
		/// Mirrors selectedContactItem.showItem; Reset does not touch it.
		/// </summary>
		private System.Windows.Forms.CheckBox cbShowItem;
		private System.Windows.Forms.GroupBox gbKeywords;
		/// <summary>
		/// lineGray and lineWhite are one-pixel panels at y 308 and 309 that together draw an
		/// etched separator above the OK and Cancel buttons.
		/// </summary>
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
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
			this.gbKeywords = new System.Windows.Forms.GroupBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.lblWeb = new System.Windows.Forms.Label();
			this.txtKeywordsWeb = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.txtKeywordsEmail = new System.Windows.Forms.TextBox();
			this.lblFax = new System.Windows.Forms.Label();
			this.txtKeywordsFax = new System.Windows.Forms.TextBox();
			this.lblMobile = new System.Windows.Forms.Label();
			this.txtKeywordsMobile = new System.Windows.Forms.TextBox();
			this.lblPhone = new System.Windows.Forms.Label();
			this.txtKeywordsPhone = new System.Windows.Forms.TextBox();
			this.gbKeywords.SuspendLayout();
			this.SuspendLayout();
			// 
			// lineGray
			// 
			this.lineGray.BackColor = System.Drawing.Color.DarkGray;
			this.lineGray.Location = new System.Drawing.Point(4, 308);
			this.lineGray.Name = "lineGray";
			this.lineGray.Size = new System.Drawing.Size(404, 1);
			this.lineGray.TabIndex = 50;
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = System.Drawing.Color.White;
			this.lineWhite.Location = new System.Drawing.Point(4, 309);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(404, 1);
			this.lineWhite.TabIndex = 49;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(249, 316);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(329, 316);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cbShowItem
			// 
			this.cbShowItem.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbShowItem.Location = new System.Drawing.Point(16, 276);
			this.cbShowItem.Name = "cbShowItem";
			this.cbShowItem.Size = new System.Drawing.Size(344, 20);
			this.cbShowItem.TabIndex = 53;
			this.cbShowItem.Text = "Neuen Kontakt zur Bearbeitung öffnen";
			// 
			// gbKeywords
			// 
			this.gbKeywords.Controls.Add(this.btnReset);
			this.gbKeywords.Controls.Add(this.lblWeb);
			this.gbKeywords.Controls.Add(this.txtKeywordsWeb);
			this.gbKeywords.Controls.Add(this.lblEmail);
			this.gbKeywords.Controls.Add(this.txtKeywordsEmail);
			this.gbKeywords.Controls.Add(this.lblFax);
			this.gbKeywords.Controls.Add(this.txtKeywordsFax);
			this.gbKeywords.Controls.Add(this.lblMobile);
			this.gbKeywords.Controls.Add(this.txtKeywordsMobile);
			this.gbKeywords.Controls.Add(this.lblPhone);
			this.gbKeywords.Controls.Add(this.txtKeywordsPhone);
			this.gbKeywords.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbKeywords.Location = new System.Drawing.Point(8, 13);
			this.gbKeywords.Name = "gbKeywords";
			this.gbKeywords.Size = new System.Drawing.Size(396, 257);
			this.gbKeywords.TabIndex = 52;
			this.gbKeywords.TabStop = false;
			this.gbKeywords.Text = "Schlüsselwörter";
			// 
			// btnReset
			// 
			this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnReset.Location = new System.Drawing.Point(8, 220);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(170, 23);
			this.btnReset.TabIndex = 55;
			this.btnReset.Text = "Standard wiederherstellen";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// lblWeb
			// 
			this.lblWeb.Location = new System.Drawing.Point(8, 180);
			this.lblWeb.Name = "lblWeb";
			this.lblWeb.Size = new System.Drawing.Size(380, 14);
			this.lblWeb.TabIndex = 12;
			this.lblWeb.Text = "Webadresse";
			// 
			// txtKeywordsWeb
			// 
			this.txtKeywordsWeb.Location = new System.Drawing.Point(8, 195);
			this.txtKeywordsWeb.Name = "txtKeywordsWeb";
			this.txtKeywordsWeb.Size = new System.Drawing.Size(380, 20);
			this.txtKeywordsWeb.TabIndex = 11;
			this.txtKeywordsWeb.Text = "";
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(8, 140);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(380, 14);
			this.lblEmail.TabIndex = 10;
			this.lblEmail.Text = "Emailadresse";
			// 
			// txtKeywordsEmail
			// 
			this.txtKeywordsEmail.Location = new System.Drawing.Point(8, 155);
			this.txtKeywordsEmail.Name = "txtKeywordsEmail";
			this.txtKeywordsEmail.Size = new System.Drawing.Size(380, 20);
			this.txtKeywordsEmail.TabIndex = 9;
			this.txtKeywordsEmail.Text = "";
			// 
			// lblFax
			// 
			this.lblFax.Location = new System.Drawing.Point(8, 100);
			this.lblFax.Name = "lblFax";
			this.lblFax.Size = new System.Drawing.Size(380, 14);
			this.lblFax.TabIndex = 8;
			this.lblFax.Text = "Fax";
			// 
			// txtKeywordsFax
			// 
			this.txtKeywordsFax.Location = new System.Drawing.Point(8, 115);
			this.txtKeywordsFax.Name = "txtKeywordsFax";
			this.txtKeywordsFax.Size = new System.Drawing.Size(380, 20);
			this.txtKeywordsFax.TabIndex = 7;
			this.txtKeywordsFax.Text = "";
			// 
			// lblMobile
			// 
			this.lblMobile.Location = new System.Drawing.Point(8, 60);
			this.lblMobile.Name = "lblMobile";
			this.lblMobile.Size = new System.Drawing.Size(380, 14);
			this.lblMobile.TabIndex = 6;
			this.lblMobile.Text = "Mobiltelefon";
			// 
			// txtKeywordsMobile
			// 
			this.txtKeywordsMobile.Location = new System.Drawing.Point(8, 75);
			this.txtKeywordsMobile.Name = "txtKeywordsMobile";
			this.txtKeywordsMobile.Size = new System.Drawing.Size(380, 20);
			this.txtKeywordsMobile.TabIndex = 5;
			this.txtKeywordsMobile.Text = "";
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(8, 20);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(380, 14);
			this.lblPhone.TabIndex = 4;
			this.lblPhone.Text = "Telefon";
			// 
			// txtKeywordsPhone
			// 
			this.txtKeywordsPhone.Location = new System.Drawing.Point(8, 35);
			this.txtKeywordsPhone.Name = "txtKeywordsPhone";
			this.txtKeywordsPhone.Size = new System.Drawing.Size(380, 20);
			this.txtKeywordsPhone.TabIndex = 3;
			this.txtKeywordsPhone.Text = "";
			// 
			// frmContactOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 345);
			this.Controls.Add(this.cbShowItem);
			this.Controls.Add(this.gbKeywords);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmContactOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Kontakt-Optionen";
			this.gbKeywords.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Created when the field is initialized, so it already exists when the constructor calls
		/// setHelp.
		/// </summary>
		private System.Windows.Forms.HelpProvider helpProvider = new HelpProvider();

		/// <summary>
		/// For localized help
		/// </summary>

		public void setHelp()
		{
			// F1 on the form opens the topic page, while the keyword group box and the check box
			// jump to anchors topic1 and topic2 of it; a failure is only logged and the form stays
			// usable.
			try
			{
				// HelpProvider for context sensitive help
				helpProvider.HelpNamespace = Options.helpFileName;
				helpProvider.SetShowHelp(this, true);
				helpProvider.SetHelpKeyword(this, "optionsActionsContact.htm");
				helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);

				helpProvider.SetShowHelp(gbKeywords, true);
				helpProvider.SetHelpKeyword(gbKeywords, "optionsActionsContact.htm#topic1");
				helpProvider.SetHelpNavigator(gbKeywords, HelpNavigator.Topic);

				helpProvider.SetShowHelp(cbShowItem, true);
				helpProvider.SetHelpKeyword(cbShowItem, "optionsActionsContact.htm#topic2");
				helpProvider.SetHelpNavigator(cbShowItem, HelpNavigator.Topic);
			}
			catch (System.Exception setHelpException)
			{
				Log.writeError("[frmContactOptions].setHelp", setHelpException);
			}
		}
		
		/// <summary>
		/// Init with member(s)
		/// </summary>
		/// <param name="ci">Contact creation action to edit</param>

		public frmContactOptions(ContactCreation ci):base()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				// Must follow InitializeComponent, because it overwrites the Text of controls that
				// only exist after that call.
				localizePage();
				setHelp();

				//
				// Getting container's data and displaying the form
				//
				// keep it for after OK
				//
				selectedContactItem = ci;
				// If ci is null, this line throws and the exception is logged, leaving the fields
				// empty; a later OK then throws again at its first assignment, so it neither sets
				// DialogResult nor hides the form.
				txtKeywordsPhone.Text = selectedContactItem.PhoneTags;
				txtKeywordsMobile.Text = selectedContactItem.MobileTags;
				txtKeywordsFax.Text = selectedContactItem.FaxTags;
				txtKeywordsEmail.Text = selectedContactItem.EmailTags;
				txtKeywordsWeb.Text = selectedContactItem.WebTags;
				cbShowItem.Checked = selectedContactItem.showItem;
			}
			catch (Exception exception)
			{
				Log.writeError("[frmContactOptions].frmContactOptions", exception);
			}
		} // frmContactOptions

		/* ---------- UI events */


		private void btnOK_Click(object sender, System.EventArgs e)
		{
			
			try
			{
				selectedContactItem.PhoneTags = txtKeywordsPhone.Text;
				selectedContactItem.MobileTags = txtKeywordsMobile.Text;
				selectedContactItem.FaxTags = txtKeywordsFax.Text;
				selectedContactItem.EmailTags= txtKeywordsEmail.Text;
				selectedContactItem.WebTags= txtKeywordsWeb.Text;
				selectedContactItem.showItem = cbShowItem.Checked;
				// DialogResult is set before Hide so that a caller reading it after the dialog
				// returns sees OK.
				DialogResult = DialogResult.OK;
				this.Hide();
			}
			catch (System.Exception h)
			{
				Log.writeError("[frmContactOptions].btnOK_Click", h);
			}
		} // btnOK_Click

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			
			try
			{
				// Nothing is written to selectedContactItem, so edits in the text boxes are
				// discarded.
				this.DialogResult = DialogResult.Cancel;
				this.Hide();
			}
			catch (System.Exception h)
			{
				Log.writeError("[frmContactOptions].btnCancel_Click", h);
			}

		} // btnCancel_Click

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			
			// Only the five keyword boxes are restored, not cbShowItem, and nothing reaches the
			// action until OK copies the boxes back.
			try
			{
				// Reseting to initial
				txtKeywordsPhone.Text = selectedContactItem.DefaultPhoneTags;
				txtKeywordsMobile.Text = selectedContactItem.DefaultMobileTags;
				txtKeywordsFax.Text = selectedContactItem.DefaultFaxTags;
				txtKeywordsEmail.Text = selectedContactItem.DefaultEmailTags;
				txtKeywordsWeb.Text = selectedContactItem.DefaultWebTags;
			}
			catch (System.Exception h)
			{
				Log.writeError("[frmContactOptions].btnReset_Click", h);
			}

		} // btnReset_Click
		
		#region Localized method(s)

		/// <summary>
		/// Initialize all text instances with the appropriate International version
		/// </summary>
		private void localizePage()
		{
			try
			{
				// Changes the UI culture of the whole calling thread, not just this form, and
				// later resource lookups use that culture; if the language code is rejected, this
				// throws and every designer text stays in German.
				System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(frmOptions.languageCode);
				// Assigns a new manager to Options.resourceManager each time a dialog is built,
				// replacing the previous one.
				Options.resourceManager = new System.Resources.ResourceManager("talveren.Localization", System.Reflection.Assembly.GetExecutingAssembly());
				this.Text = Options.resourceManager.GetString("ContactOptions");
				gbKeywords.Text = Options.resourceManager.GetString("gbKeywords");
				lblPhone.Text = Options.resourceManager.GetString("lblPhone");
				lblFax.Text = Options.resourceManager.GetString("lblFax");
				lblMobile.Text = Options.resourceManager.GetString("lblMobile");
				lblEmail.Text = Options.resourceManager.GetString("lblEmail");
				lblWeb.Text = Options.resourceManager.GetString("lblWeb");
				cbShowItem.Text = Options.resourceManager.GetString("cbShowItem");

				btnReset.Text = Options.resourceManager.GetString("btnReset");
				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");
			}
			catch (System.Exception localizePageException)
			{
				Log.writeError("[frmContactOptions].localizePage", localizePageException);
			}
		} // localizePage
		#endregion

	} // class
} // namespace
