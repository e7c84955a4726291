using System;
using System.Windows.Forms;

namespace talveren
{
	/// <summary>
	/// Summary description for frmInfo.
	/// </summary>
	public class frmInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel lineWhite;
		private System.Windows.Forms.Panel lineGray;
		private System.Windows.Forms.PictureBox picHeader;
		private System.Windows.Forms.Label lblCopyRight;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.Panel panRegister;
		private System.Windows.Forms.Button btnRegistration;
		private System.Windows.Forms.Label lblEvaluationPeriod;
		private System.Windows.Forms.TextBox txtProductID;
		private System.Windows.Forms.TextBox txtLicenceOwner;
		private System.Windows.Forms.Label lblLicenceOwner;
		private System.Windows.Forms.Label lblProductID;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Errors while disposing are logged instead of thrown, so closing the dialog cannot take
		/// down the host process.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if (disposing)
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch(Exception  ex) 
			{
				Log.writeError("[frmInfo].Dispose", ex );
			}
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmInfo));
			this.btnOK = new System.Windows.Forms.Button();
			this.lineWhite = new System.Windows.Forms.Panel();
			this.lineGray = new System.Windows.Forms.Panel();
			this.picHeader = new System.Windows.Forms.PictureBox();
			this.lblCopyRight = new System.Windows.Forms.Label();
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblWarning = new System.Windows.Forms.Label();
			this.panRegister = new System.Windows.Forms.Panel();
			this.btnRegistration = new System.Windows.Forms.Button();
			this.lblEvaluationPeriod = new System.Windows.Forms.Label();
			this.txtProductID = new System.Windows.Forms.TextBox();
			this.txtLicenceOwner = new System.Windows.Forms.TextBox();
			this.lblLicenceOwner = new System.Windows.Forms.Label();
			this.lblProductID = new System.Windows.Forms.Label();
			this.panRegister.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(412, 334);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lineWhite
			// 
			this.lineWhite.BackColor = System.Drawing.Color.White;
			this.lineWhite.Location = new System.Drawing.Point(8, 326);
			this.lineWhite.Name = "lineWhite";
			this.lineWhite.Size = new System.Drawing.Size(480, 1);
			this.lineWhite.TabIndex = 14;
			// 
			// lineGray
			// 
			this.lineGray.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lineGray.Location = new System.Drawing.Point(8, 325);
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
			// lblCopyRight
			// 
			this.lblCopyRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblCopyRight.Location = new System.Drawing.Point(116, 30);
			this.lblCopyRight.Name = "lblCopyRight";
			this.lblCopyRight.Size = new System.Drawing.Size(368, 20);
			this.lblCopyRight.TabIndex = 32;
			this.lblCopyRight.Text = "CopyRight 2006 All rights reserved.";
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblProduct.Location = new System.Drawing.Point(116, 10);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(368, 20);
			this.lblProduct.TabIndex = 31;
			this.lblProduct.Text = "Nortemex     talveren    (2.0.0)";
			// 
			// lblWarning
			// 
			this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblWarning.Location = new System.Drawing.Point(116, 70);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(368, 116);
			this.lblWarning.TabIndex = 30;
			// 
			// panRegister
			// 
			this.panRegister.Controls.Add(this.btnRegistration);
			this.panRegister.Controls.Add(this.lblEvaluationPeriod);
			this.panRegister.Location = new System.Drawing.Point(114, 189);
			this.panRegister.Name = "panRegister";
			this.panRegister.Size = new System.Drawing.Size(378, 130);
			this.panRegister.TabIndex = 33;
			// 
			// btnRegistration
			// 
			this.btnRegistration.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRegistration.Location = new System.Drawing.Point(67, 62);
			this.btnRegistration.Name = "btnRegistration";
			this.btnRegistration.Size = new System.Drawing.Size(244, 23);
			this.btnRegistration.TabIndex = 9;
			this.btnRegistration.Text = "register software now...";
			this.btnRegistration.Click += new System.EventHandler(this.btnRegistration_Click);
			// 
			// lblEvaluationPeriod
			// 
			this.lblEvaluationPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEvaluationPeriod.ForeColor = System.Drawing.Color.Red;
			this.lblEvaluationPeriod.Location = new System.Drawing.Point(13, 15);
			this.lblEvaluationPeriod.Name = "lblEvaluationPeriod";
			this.lblEvaluationPeriod.Size = new System.Drawing.Size(353, 20);
			this.lblEvaluationPeriod.TabIndex = 8;
			this.lblEvaluationPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtProductID
			// 
			this.txtProductID.BackColor = System.Drawing.Color.White;
			this.txtProductID.Location = new System.Drawing.Point(119, 269);
			this.txtProductID.Multiline = true;
			this.txtProductID.Name = "txtProductID";
			this.txtProductID.ReadOnly = true;
			this.txtProductID.Size = new System.Drawing.Size(365, 47);
			this.txtProductID.TabIndex = 53;
			this.txtProductID.Text = "";
			this.txtProductID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtLicenceOwner
			// 
			this.txtLicenceOwner.BackColor = System.Drawing.Color.White;
			this.txtLicenceOwner.Location = new System.Drawing.Point(119, 219);
			this.txtLicenceOwner.Name = "txtLicenceOwner";
			this.txtLicenceOwner.ReadOnly = true;
			this.txtLicenceOwner.Size = new System.Drawing.Size(365, 20);
			this.txtLicenceOwner.TabIndex = 52;
			this.txtLicenceOwner.Text = "";
			this.txtLicenceOwner.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblLicenceOwner
			// 
			this.lblLicenceOwner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblLicenceOwner.Location = new System.Drawing.Point(116, 198);
			this.lblLicenceOwner.Name = "lblLicenceOwner";
			this.lblLicenceOwner.Size = new System.Drawing.Size(368, 20);
			this.lblLicenceOwner.TabIndex = 54;
			this.lblLicenceOwner.Text = "This product is licensed to:";
			this.lblLicenceOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblProductID
			// 
			this.lblProductID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblProductID.Location = new System.Drawing.Point(116, 248);
			this.lblProductID.Name = "lblProductID";
			this.lblProductID.Size = new System.Drawing.Size(371, 20);
			this.lblProductID.TabIndex = 55;
			this.lblProductID.Text = "Product ID:";
			this.lblProductID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 363);
			this.ControlBox = false;
			this.Controls.Add(this.panRegister);
			this.Controls.Add(this.lblLicenceOwner);
			this.Controls.Add(this.lblProductID);
			this.Controls.Add(this.txtProductID);
			this.Controls.Add(this.txtLicenceOwner);
			this.Controls.Add(this.picHeader);
			this.Controls.Add(this.lblCopyRight);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.lineGray);
			this.Controls.Add(this.lineWhite);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Info";
			this.panRegister.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The controls must exist before localizePage writes text and visibility into them, so the
		/// order of these two calls matters.
		/// </summary>
		public frmInfo()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				//
				// Localize labels for language
				//
				localizePage();
			}
			catch(Exception  ex) 
			{
				Log.writeError("[frmInfo].frmInfo", ex );
			}
		}

		/// <summary>
		/// The registration dialog is modal, so this dialog is hidden only after the user has
		/// closed it.
		/// </summary>
		private void btnRegistration_Click(object sender, System.EventArgs e)
		{
			try
			{
				frmRegistration frm = new frmRegistration();
				frm.ShowDialog();
				this.Hide();
			}
			catch(Exception  ex) 
			{
				Log.writeError("[frmInfo].btnRegistration_Click", ex );
			}
		}

		/// <summary>
		/// The form is hidden, not closed, so it and its controls stay available to whoever created
		/// it.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.OK;
				this.Hide();
			}
			catch(Exception  ex) 
			{
				Log.writeError("[frmInfo].btnOk_Click", ex );
			}
		}

    private void localizePage()
    {
      try
      {
        // The UI culture is set before the resource manager is read, so GetString returns the
        // strings for Options.languageCode.
        System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(Options.languageCode);
        Options.resourceManager = new System.Resources.ResourceManager("talveren.Localization", System.Reflection.Assembly.GetExecutingAssembly());
        this.Text = Options.resourceManager.GetString("frmInfo") + " " + Options.productName; ;
	
        this.lblProduct.Text = "Nortemex" + "     " + Options.productName + "     (" + Options.productVersion + ")";
        lblCopyRight.Text = "Copyright" + "©" + " " + Options.resourceManager.GetString("CopyRightYear") + " " + Options.resourceManager.GetString("AllRightsReserved");
        
        lblWarning.Text = Options.resourceManager.GetString("CopyRightWarning");
        lblProductID.Text = Options.resourceManager.GetString("lblProductID") + " " + Options.productID;
        lblProductID.Text = Options.resourceManager.GetString("lblProductID");
        lblLicenceOwner.Text = Options.resourceManager.GetString("lblLicenceOwner");

        txtLicenceOwner.Text = Options.licenseOwner;
        // The two line breaks leave an empty line in the multiline box between the product name
        // and the productID-purchaseID pair.
        txtProductID.Text = Options.productName + "\r\n" + "\r\n" + Options.productID + "-" + Options.purchaseID;

        // Licence type 0 shows the evaluation panel with the remaining period and the register
        // button; any other licence type hides the whole panel.
        if (Options.licenseType == 0)
        {
          lblEvaluationPeriod.Text = Options.resourceManager.GetString("lblEvaluationPeriod1") + " " + Options.evaluationPeriod.ToString() + " " + Options.resourceManager.GetString("lblEvaluationPeriod2");
          lblEvaluationPeriod.Visible = true;
          btnRegistration.Visible = true;
          panRegister.Visible = true;
        }
        else
          panRegister.Visible = false;		
        
				// The button captions are set in both branches, so they are already localized if
				// the panel is later shown.
				btnRegistration.Text = Options.resourceManager.GetString("btnRegistration");

        btnOK.Text = Options.resourceManager.GetString("btnOK");

      }
      catch(Exception  ex) 
      {
        Log.writeError("[frmInfo].localizePage",ex );
      };
    }
	}
}
