/*
 * Asks for one value in a fixed-size dialog whose OK button stays disabled until the text box
 * holds something other than white space, so OK can only close it on a non-blank value. The
 * constructor builds the German-labelled controls first and then swaps in localized texts from
 * Options.resourceManager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace talveren
{
	/// <summary>
	/// Asks for the category of an item that has none when a template uses &lt;@CATEGORIES@&gt;.
	/// The caller reads Variable and UseAsDefault after ShowDialog returned OK.
	/// </summary>
	public class frmVariables : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblVariableDescription;
		private System.Windows.Forms.TextBox txtVariable;
		private System.Windows.Forms.CheckBox cbUseAsDefault;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmVariables()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it overwrites the texts set there.
			localizePage();
		}

		/// <summary>
		/// The value entered, trimmed.
		/// </summary>
		public string Variable
		{
			get { return txtVariable.Text.Trim(); }
		}

		/// <summary>
		/// True when the value is to become the template's default category.
		/// </summary>
		public bool UseAsDefault
		{
			get { return cbUseAsDefault.Checked; }
		}

		private void InitializeComponent()
		{
			this.lblVariableDescription = new System.Windows.Forms.Label();
			this.txtVariable = new System.Windows.Forms.TextBox();
			this.cbUseAsDefault = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblVariableDescription
			// 
			this.lblVariableDescription.Location = new System.Drawing.Point(8, 8);
			this.lblVariableDescription.Name = "lblVariableDescription";
			this.lblVariableDescription.Size = new System.Drawing.Size(316, 20);
			this.lblVariableDescription.Text = "Bitte geben Sie einen Wert für die Variable ein:";
			this.lblVariableDescription.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txtVariable
			// 
			this.txtVariable.Location = new System.Drawing.Point(8, 30);
			this.txtVariable.Name = "txtVariable";
			this.txtVariable.Size = new System.Drawing.Size(316, 20);
			this.txtVariable.TabIndex = 0;
			this.txtVariable.TextChanged += new System.EventHandler(this.txtVariable_TextChanged);
			// 
			// cbUseAsDefault
			// 
			this.cbUseAsDefault.Location = new System.Drawing.Point(8, 56);
			this.cbUseAsDefault.Name = "cbUseAsDefault";
			this.cbUseAsDefault.Size = new System.Drawing.Size(316, 20);
			this.cbUseAsDefault.TabIndex = 1;
			this.cbUseAsDefault.Text = "Als Standard verwenden";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(168, 88);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(249, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Abbrechen";
			// 
			// frmVariables
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(332, 120);
			this.Controls.Add(this.lblVariableDescription);
			this.Controls.Add(this.txtVariable);
			this.Controls.Add(this.cbUseAsDefault);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmVariables";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "talveren - <@CATEGORIES@>";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void localizePage()
		{
			// Any exception is only logged: controls assigned before it keep the localized text,
			// and the rest keep their German defaults.
			try
			{
				lblVariableDescription.Text = Options.resourceManager.GetString("lblVariableDescription");
				cbUseAsDefault.Text = Options.resourceManager.GetString("cbUseAsDefault");
				btnOK.Text = Options.resourceManager.GetString("btnOK");
				btnCancel.Text = Options.resourceManager.GetString("btnCancel");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmVariables].localizePage", ex);
			}
		}

		private void txtVariable_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// OK needs a category; an empty one would leave the placeholder empty.
				btnOK.Enabled = (txtVariable.Text.Trim() != string.Empty);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmVariables].txtVariable_TextChanged", ex);
			}
		}
	}
}
