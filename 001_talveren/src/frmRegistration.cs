using System;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace talveren
{
	/// <summary>
	/// Form for registration.
	/// </summary>
	public class frmRegistration : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.PictureBox picHeader;
		private System.Windows.Forms.Label lblLicenceOwner;
		private System.Windows.Forms.Label lblRegistrationInformation2;
		private System.Windows.Forms.Label lblRegistrationInformation1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Label lblProductID;
		/// <summary>
		/// Covers the area where the registration controls sit. It is added to Controls first, so
		/// it lies on top of them while visible.
		/// </summary>
		private System.Windows.Forms.Panel panStart;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.TextBox txtDisclaimer;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.CheckBox cbAgree;
		private System.Windows.Forms.TextBox txtProductID;
		private System.Windows.Forms.TextBox txtLicenceOwner;
		/// <summary>
		/// Created at field initialization so setHelp, called from the constructor, can configure
		/// it.
		/// </summary>
		private HelpProvider helpProvider = new HelpProvider();
		private System.Windows.Forms.Label lblCopyRight;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.LinkLabel linkOrder;
		private System.ComponentModel.IContainer components;

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// constructor
		/// </summary>
		public frmRegistration()
		{
			// These visibility settings come after the designer code and localization, so they
			// decide the start state whatever the designer set.
			try
			{
				//
				// Required designer support
				//
				InitializeComponent();
				//
				localizePage();
				//
				setHelp();
				//
				panStart.Visible = true;
				btnBack.Visible = false;
				btnNext.Enabled = false;
				lblWarning.Visible = false;
			}
			catch (Exception e)
			{
				Log.writeError("[frmRegistration].frmRegistration", e);
			}
			finally
			{
			}
		}
	
		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Dispose all used managed resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			try
			{
				// Owned components are released only on an explicit dispose; base.Dispose runs in
				// both cases.
				if( disposing )
				{
					if (components != null) 
						components.Dispose();
				}
				base.Dispose( disposing );
			}
			catch (Exception e)
			{
				Log.writeError("[frmRegistration].Dispose", e);
			}
			finally
			{
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRegistration));
            this.btnCancel = new System.Windows.Forms.Button();
            this.lineWhite = new System.Windows.Forms.Panel();
            this.lineGray = new System.Windows.Forms.Panel();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblLicenceOwner = new System.Windows.Forms.Label();
            this.lblRegistrationInformation2 = new System.Windows.Forms.Label();
            this.lblRegistrationInformation1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.lblProductID = new System.Windows.Forms.Label();
            this.panStart = new System.Windows.Forms.Panel();
            this.cbAgree = new System.Windows.Forms.CheckBox();
            this.txtDisclaimer = new System.Windows.Forms.TextBox();
            this.lblCopyRight = new System.Windows.Forms.Label();
            this.lblProduct = new System.Windows.Forms.Label();
            this.linkOrder = new System.Windows.Forms.LinkLabel();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.txtProductID = new System.Windows.Forms.TextBox();
            this.txtLicenceOwner = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.panStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(413, 334);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lineWhite
            // 
            this.lineWhite.BackColor = System.Drawing.Color.White;
            this.lineWhite.Location = new System.Drawing.Point(8, 327);
            this.lineWhite.Name = "lineWhite";
            this.lineWhite.Size = new System.Drawing.Size(480, 1);
            this.lineWhite.TabIndex = 14;
            // 
            // lineGray
            // 
            this.lineGray.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lineGray.Location = new System.Drawing.Point(8, 326);
            this.lineGray.Name = "lineGray";
            this.lineGray.Size = new System.Drawing.Size(480, 1);
            this.lineGray.TabIndex = 15;
            // 
            // picHeader
            // 
            this.picHeader.BackColor = System.Drawing.Color.White;
            this.picHeader.Image = ((System.Drawing.Image)(resources.GetObject("picHeader.Image")));
            this.picHeader.Location = new System.Drawing.Point(8, 8);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(100, 310);
            this.picHeader.TabIndex = 29;
            this.picHeader.TabStop = false;
            // 
            // lblLicenceOwner
            // 
            this.lblLicenceOwner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblLicenceOwner.Location = new System.Drawing.Point(116, 198);
            this.lblLicenceOwner.Name = "lblLicenceOwner";
            this.lblLicenceOwner.Size = new System.Drawing.Size(355, 20);
            this.lblLicenceOwner.TabIndex = 34;
            this.lblLicenceOwner.Text = "This product is licensed to:";
            this.lblLicenceOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRegistrationInformation2
            // 
            this.lblRegistrationInformation2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblRegistrationInformation2.Location = new System.Drawing.Point(116, 108);
            this.lblRegistrationInformation2.Name = "lblRegistrationInformation2";
            this.lblRegistrationInformation2.Size = new System.Drawing.Size(372, 46);
            this.lblRegistrationInformation2.TabIndex = 32;
            this.lblRegistrationInformation2.Text = "You have already received your license key, then click at the button \"Enter licen" +
                "se key\" to license your product.";
            // 
            // lblRegistrationInformation1
            // 
            this.lblRegistrationInformation1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblRegistrationInformation1.Location = new System.Drawing.Point(116, 10);
            this.lblRegistrationInformation1.Name = "lblRegistrationInformation1";
            this.lblRegistrationInformation1.Size = new System.Drawing.Size(372, 46);
            this.lblRegistrationInformation1.TabIndex = 31;
            this.lblRegistrationInformation1.Text = "If you do not own a product key, you can order one from us with the link further " +
                "down.";
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(412, 333);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBack.Location = new System.Drawing.Point(250, 334);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 39;
            this.btnBack.Text = "Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // lblProductID
            // 
            this.lblProductID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblProductID.Location = new System.Drawing.Point(116, 248);
            this.lblProductID.Name = "lblProductID";
            this.lblProductID.Size = new System.Drawing.Size(355, 20);
            this.lblProductID.TabIndex = 40;
            this.lblProductID.Text = "Product ID:";
            this.lblProductID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panStart
            // 
            this.panStart.Controls.Add(this.cbAgree);
            this.panStart.Controls.Add(this.txtDisclaimer);
            this.panStart.Controls.Add(this.lblCopyRight);
            this.panStart.Controls.Add(this.lblProduct);
            this.panStart.Location = new System.Drawing.Point(108, 0);
            this.panStart.Name = "panStart";
            this.panStart.Size = new System.Drawing.Size(387, 324);
            this.panStart.TabIndex = 41;
            // 
            // cbAgree
            // 
            this.cbAgree.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAgree.Location = new System.Drawing.Point(8, 300);
            this.cbAgree.Name = "cbAgree";
            this.cbAgree.Size = new System.Drawing.Size(368, 17);
            this.cbAgree.TabIndex = 1;
            this.cbAgree.Text = "I accept the license agreement";
            this.cbAgree.CheckedChanged += new System.EventHandler(this.cbAgree_CheckedChanged);
            // 
            // txtDisclaimer
            // 
            this.txtDisclaimer.BackColor = System.Drawing.Color.White;
            this.txtDisclaimer.Location = new System.Drawing.Point(8, 65);
            this.txtDisclaimer.Multiline = true;
            this.txtDisclaimer.Name = "txtDisclaimer";
            this.txtDisclaimer.ReadOnly = true;
            this.txtDisclaimer.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDisclaimer.Size = new System.Drawing.Size(371, 230);
            this.txtDisclaimer.TabIndex = 35;
            // 
            // lblCopyRight
            // 
            this.lblCopyRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblCopyRight.Location = new System.Drawing.Point(8, 30);
            this.lblCopyRight.Name = "lblCopyRight";
            this.lblCopyRight.Size = new System.Drawing.Size(371, 20);
            this.lblCopyRight.TabIndex = 34;
            this.lblCopyRight.Text = "CopyRight 2008 All rights reserved.";
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblProduct.Location = new System.Drawing.Point(8, 10);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(371, 20);
            this.lblProduct.TabIndex = 33;
            this.lblProduct.Text = "Nortemex     talveren    (3.0.0)";
            // 
            // linkOrder
            // 
            this.linkOrder.Location = new System.Drawing.Point(116, 58);
            this.linkOrder.Name = "linkOrder";
            this.linkOrder.Size = new System.Drawing.Size(372, 20);
            this.linkOrder.TabIndex = 42;
            this.linkOrder.TabStop = true;
            this.linkOrder.Text = "Order product now...";
            this.linkOrder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOrder_LinkClicked);
            // 
            // btnRegister
            // 
            this.btnRegister.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRegister.Location = new System.Drawing.Point(213, 157);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(177, 23);
            this.btnRegister.TabIndex = 43;
            this.btnRegister.Text = "Enter license key";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnNext
            // 
            this.btnNext.Enabled = false;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnNext.Location = new System.Drawing.Point(332, 334);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Location = new System.Drawing.Point(8, 333);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(236, 20);
            this.lblWarning.TabIndex = 45;
            this.lblWarning.Text = "Your product key is wrong!";
            this.lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWarning.Visible = false;
            // 
            // txtProductID
            // 
            this.txtProductID.BackColor = System.Drawing.Color.White;
            this.txtProductID.Location = new System.Drawing.Point(119, 269);
            this.txtProductID.Multiline = true;
            this.txtProductID.Name = "txtProductID";
            this.txtProductID.ReadOnly = true;
            this.txtProductID.Size = new System.Drawing.Size(365, 47);
            this.txtProductID.TabIndex = 49;
            this.txtProductID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLicenceOwner
            // 
            this.txtLicenceOwner.BackColor = System.Drawing.Color.White;
            this.txtLicenceOwner.Location = new System.Drawing.Point(119, 219);
            this.txtLicenceOwner.Name = "txtLicenceOwner";
            this.txtLicenceOwner.ReadOnly = true;
            this.txtLicenceOwner.Size = new System.Drawing.Size(365, 20);
            this.txtLicenceOwner.TabIndex = 48;
            this.txtLicenceOwner.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // frmRegistration
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(496, 363);
            this.Controls.Add(this.panStart);
            this.Controls.Add(this.txtProductID);
            this.Controls.Add(this.txtLicenceOwner);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.linkOrder);
            this.Controls.Add(this.lblProductID);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lblLicenceOwner);
            this.Controls.Add(this.picHeader);
            this.Controls.Add(this.lblRegistrationInformation2);
            this.Controls.Add(this.lblRegistrationInformation1);
            this.Controls.Add(this.lineGray);
            this.Controls.Add(this.lineWhite);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRegistration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Registration";
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.panStart.ResumeLayout(false);
            this.panStart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		#region events

		///////////////////////////////////////////////////////////////////////////////
		private void cbAgree_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Next tracks the checkbox both ways, so unchecking the box disables Next again.
				if (cbAgree.Checked) btnNext.Enabled = true;
				else btnNext.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].cbAgree_CheckedChanged", ex);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void linkOrder_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Options.orderURL is handed to the shell to open; if no handler exists, the
				// exception is logged and the dialog stays.
				System.Diagnostics.Process.Start(Options.orderURL);
			}
			catch (System.Exception ex)
			{
				Log.writeError("[frmRegistration].linkOrder_LinkClicked", ex);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Stays empty when the dialog is cancelled, so File.Exists below fails and nothing
				// else happens.
				String licenceFileName = "";
				OpenFileDialog fdlg = new OpenFileDialog();
				fdlg.Filter = "Key Files (*.gf)|*.gf|All files (*.*)|*.*";
				fdlg.FilterIndex = 0;
				fdlg.RestoreDirectory = true;
				if(fdlg.ShowDialog() == DialogResult.OK)
					licenceFileName = fdlg.FileName;
				// Repaints the area the file dialog covered before the registration call, which
				// shows a wait cursor.
				this.Refresh();
				if (File.Exists(licenceFileName))
				{
					this.Cursor = Cursors.WaitCursor;
					// On success the product box reads productName, a blank line, then
					// productID-purchaseID, e.g. "X\r\n\r\nA-B" for name X, ID A, purchase B.
					// Cancel sits almost exactly over OK and is added to Controls earlier, so
					// hiding it uncovers OK.
					if (VersionCheck.register(licenceFileName))
					{
						txtLicenceOwner.Text = Options.licenseOwner;
						txtProductID.Text = Options.productName + "\r\n" + "\r\n" + Options.productID + "-" + Options.purchaseID;
						lblWarning.Visible = false;
						btnBack.Visible = false;
						btnNext.Visible = false;
						btnCancel.Visible = false;
						btnOK.Enabled = true;
					}
					else
					{
						// The warning stays shown until a later successful registration hides it.
						lblWarning.Visible = true;
					}
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].btnRegister_Click", ex);
			}
			finally
			{
				// Runs even if registration throws, so the wait cursor never sticks.
				this.Cursor = Cursors.Default;
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Hiding the panel reveals the registration controls; Next is disabled so only
				// Back can return.
				panStart.Visible = false;
				btnNext.Enabled = false;
				btnBack.Enabled = true;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].btnNext_Click", ex);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Back re-enables Next because the agreement was already accepted to get here.
				panStart.Visible = true;
				btnNext.Enabled = true;
				btnBack.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].btnBack_Click", ex);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void btnOK_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Both OK and Cancel close the modal form, which hides it without disposing, so the
				// same instance and its state stay available to the caller (Hide alone left the
				// owner windows disabled under Mono).
				this.Close();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].btnOK_Click", ex);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Closes the form the same way OK does.
				this.Close();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmRegistration].btnCancel_Click", ex);
			}
			finally
			{
			}
		}

		#endregion

		#region methods

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Loads the languages a localizes all form elements.
		/// </summary>
		private void localizePage()
		{
			try
			{
				// Sets the UI culture before any GetString call so lookups use
				// Options.languageCode. An unknown code throws here, which skips every assignment
				// below and leaves the designer's English texts.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Options.languageCode);
				// Replaces the shared resource manager in Options, so other code reading it
				// afterwards gets this instance.
				Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());
				this.Text = Options.resourceManager.GetString("frmRegistration");
				// The product line is built from Options values and not from resources, so it is
				// the same in every language.
				lblProduct.Text = "Nortemex" + "     " + Options.productName + "     " + "(" + Options.productVersion + ")";
				lblCopyRight.Text = "Copyright" + "©" + " " + Options.resourceManager.GetString("CopyRightYear") + " " + Options.resourceManager.GetString("AllRightsReserved");
				lblWarning.Text = Options.resourceManager.GetString("errProductKey");
				lblProductID.Text = Options.resourceManager.GetString("lblProductID");
				lblLicenceOwner.Text = Options.resourceManager.GetString("lblLicenceOwner");
				lblRegistrationInformation1.Text = Options.resourceManager.GetString("lblRegistrationInformation1");
				lblRegistrationInformation2.Text = Options.resourceManager.GetString("lblRegistrationInformation2");
				txtDisclaimer.Text = Options.resourceManager.GetString("txtDisclaimer");
				cbAgree.Text = Options.resourceManager.GetString("cbAgree");
				linkOrder.Text = Options.resourceManager.GetString("linkOrder");
				btnNext.Text = Options.resourceManager.GetString("btnNext");
				btnBack.Text = Options.resourceManager.GetString("btnBack");
				btnRegister.Text = Options.resourceManager.GetString("btnRegister");
				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");
			}
			catch (Exception e)
			{
				Log.writeError("[frmRegistration].localizePage", e);
			}
			finally
			{
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Sets the help for this class.
		/// </summary>
		public void setHelp()
		{
			try
			{
				// With this set, pressing F1 on the form opens the register.htm topic of the help
				// file named in Options.
				helpProvider.HelpNamespace = Options.helpFileName;
				helpProvider.SetShowHelp(this, true);
				helpProvider.SetHelpKeyword(this, "register.htm");
				helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			}
			catch (Exception e)
			{
				Log.writeError("[frmRegistration].setHelp", e);
			}
			finally
			{
			}
		}

		#endregion
	}
}
